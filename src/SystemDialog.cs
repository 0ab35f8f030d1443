using UnityEngine;

/// <summary>
/// システムダイアログ
/// </summary>
public class SystemDialog : AnimationObject {

	public void SetContents(string[] lines, float characterSize, float lineSpace) {
		TextMesh textMesh = GetComponent<TextMesh>();
		textMesh.text = string.Join("\n", lines);
		textMesh.characterSize = characterSize;
		textMesh.lineSpacing = lineSpace;
	}

	/// <summary>
	/// ボタン生成
	/// </summary>
	/// <param name="parent">親（null ならダイアログ）。</param>
	/// <param name="path">ボタンのプレハブ。</param>
	/// <param name="x">X 座標。</param>
	/// <param name="id">ボタン ID。</param>
	/// <param name="eventHandler">イベントハンドラ。</param>
	public void SetButton(Transform parent, string path, float x, int id, ButtonObject.EventHandler eventHandler) {
		ButtonObject button = Utils.InstantiatePrefabComponent<ButtonObject>(path, parent ?? transform);
		button.id = id;
		button.RegisterEventHandler(eventHandler);
		button.transform.Translate(x, 0f, 0f);
	}
}
