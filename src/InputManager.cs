/*
 * Turns mouse button 0 into touch messages sent to the object whose collider the press hit. The
 * object is remembered, so the Moved and Ended messages go to it even after the pointer leaves it.
 * A press that hits nothing sends nothing until the next press.
 */
using UnityEngine;

/// <summary>
/// 入力管理クラス
/// </summary>
public class InputManager {

	// シザーカメラで描くダイアログのレイヤー
	public const int SCISSOR_DIALOG_LAYER = 15;

	private bool scissorDialogFlg;

	// タッチ開始時に当たったオブジェクト
	private GameObject touchObject;

	/// <summary>
	/// シザーダイアログ（レイヤー15）へのタッチを有効にする
	/// </summary>
	public void SetScissorDialogFlg(bool flg) {
		scissorDialogFlg = flg;
	}

	/// <summary>
	/// フレーム処理
	/// </summary>
	public void Proc() {
		if (Input.GetMouseButtonDown(0)) {
			// Without the flag, layer 15 is masked out, so the ray passes through a scissor dialog
			// and hits whatever lies behind it.
			int layerMask = scissorDialogFlg ? ~0 : ~(1 << SCISSOR_DIALOG_LAYER);
			RaycastHit hit;
			touchObject = null;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, layerMask)) {
				touchObject = hit.collider.gameObject;
				touchObject.SendMessage("OnTouchBegan");
			}
		} else if (touchObject != null && Input.GetMouseButtonUp(0)) {
			touchObject.SendMessage("OnTouchEnded");
			touchObject = null;
		} else if (touchObject != null && Input.GetMouseButton(0)) {
			touchObject.SendMessage("OnTouchMoved");
		}
	}
}
