/*
 * Scales the object between closed (0) and open (1) by moving rate toward targetRate each frame,
 * and deactivates the object while it is fully closed.
 */
using UnityEngine;

/// <summary>
/// 開閉アニメーションオブジェクト（閉じると非表示）
/// </summary>
public class AnimationObject : MonoBehaviour {

	// 開閉にかかる秒数
	private const float DURATION = 0.5f;

	// 開き具合（0:閉 ～ 1:開）
	protected float rate = 1f;

	protected float targetRate = 1f;

	public void Open() {
		gameObject.SetActive(true);
		targetRate = 1f;
	}

	public void Close() {
		// The object is reactivated first, because Update must run for the animation to play.
		gameObject.SetActive(true);
		targetRate = 0f;
	}

	public void CloseImmediately() {
		rate = targetRate = 0f;
		Apply();
	}

	public bool IsOpened() {
		return rate == 1f;
	}

	public bool IsAnimating() {
		return rate != targetRate;
	}

	void Update() {
		// A full swing takes DURATION. A 1/60 s frame moves rate by (1/60)/0.5 = 1/30.
		rate = Mathf.MoveTowards(rate, targetRate, Time.deltaTime / DURATION);
		Apply();
	}

	protected virtual void Apply() {
		transform.localScale = new Vector3(rate, rate, 1f);
		gameObject.SetActive(rate > 0f);
	}
}
