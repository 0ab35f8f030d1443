/*
 * Fixes the width at 480 and scales the height to the screen's aspect ratio; a 1080×1920 screen
 * gives 1920/1080×480 = 853.3.
 */
using UnityEngine;

/// <summary>
/// ゲーム画面サイズ（幅固定、高さは端末の縦横比から）
/// </summary>
public class GameScreen {

	public float width = 480f;

	public float requireHeight = 800f;

	public float height;

	public GameScreen() {
		height = (float)Screen.height / (float)Screen.width * width;
	}
}
