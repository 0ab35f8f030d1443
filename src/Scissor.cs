/*
 * Sets its camera's viewport to scissorRect whenever PreRender is called.
 */
using UnityEngine;

/// <summary>
/// シザー（カメラの描画範囲を切り抜く）
/// </summary>
public class Scissor : MonoBehaviour {

	// ビューポート上の範囲
	public Rect scissorRect;

	public void PreRender() {
		GetComponent<Camera>().rect = scissorRect;
	}
}
