/*
 * List button for one quest. SetInfo fills its three text meshes and keeps the ID. A touch release
 * passes that ID to the registered handlers.
 */
using UnityEngine;

/// <summary>
/// クエストボタン
/// </summary>
public class QuestButton : MonoBehaviour {

	public delegate void EventHandler(int id);

	public TextMesh title;

	public TextMesh description;

	public TextMesh reward;

	// クエスト ID
	private int id;

	private EventHandler eventHandler;

	public void SetInfo(int id, string title, string[] descriptions, string reward) {
		this.id = id;
		this.title.text = title;
		// string.Join throws on a null array, so descriptions must not be null.
		description.text = string.Join("\n", descriptions);
		this.reward.text = reward;
	}

	public void RegisterEventHandler(EventHandler eventHandler) {
		this.eventHandler += eventHandler;
	}

	void OnTouchEnded() {
		if (eventHandler != null) {
			eventHandler(id);
		}
	}
}
