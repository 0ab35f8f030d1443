/*
 * Keeps a height and applies it as the Y scale; a height of 0.5 halves the bar.
 */
using UnityEngine;

/// <summary>
/// スクロールバー
/// </summary>
public class ScrollBar : MonoBehaviour {

	public float height;

	public void SetHeight(float height) {
		this.height = height;
		transform.localScale = new Vector3(1f, height, 1f);
	}
}
