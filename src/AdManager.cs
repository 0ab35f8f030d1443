/*
 * Passes the app ad view's visibility to the current Android activity, and calls across only when
 * the state changes.
 */
using UnityEngine;

/// <summary>
/// 広告管理クラス
/// </summary>
public class AdManager {

	// アプリ広告ビューの表示状態
	private bool apViewVisible;

	/// <summary>
	/// アプリ広告ビューの表示を切り替える（変わるときだけ Android 側へ渡す）
	/// </summary>
	public void setAPViewVisibility(bool visible) {
		// The field starts false, so a first call with false sends nothing.
		if (visible == apViewVisible) {
			return;
		}
		apViewVisible = visible;
		AndroidJavaClass activityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activityObj = activityCls.GetStatic<AndroidJavaObject>("currentActivity");
		activityObj.Call("setAPViewVisibility", new System.Object[] { visible });
		activityObj.Dispose();
		activityCls.Dispose();
	}
}
