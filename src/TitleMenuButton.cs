/*
 * Sets the label on its own TextMesh and exposes its ButtonObject for wiring.
 */
using UnityEngine;

/// <summary>
/// タイトルメニューボタン
/// </summary>
public class TitleMenuButton : MonoBehaviour {

	public ButtonObject buttonObject;

	public void SetInfo(string text) {
		GetComponent<TextMesh>().text = text;
	}
}
