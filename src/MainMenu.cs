/*
 * Menu bar whose child button IDs are Page values. SetInfo hooks every child ButtonObject, and
 * SetPage marks the page being shown. Releasing a button for another page plays the decide sound
 * and hands a new scene for that page to the registered handler.
 */
using UnityEngine;

/// <summary>
/// メインメニュー（ページボタンの ID が Page）
/// </summary>
public class MainMenu : MonoBehaviour {

	public enum Page {
		MAIN,
		QUEST
	}

	public delegate void EventHandler(AbstractScene nextScene);

	private SoundManager soundManager;

	// 表示中のページ
	private Page page;

	private EventHandler eventHandler;

	public void SetInfo(DataManager dataManager, SoundManager soundManager) {
		this.soundManager = soundManager;
		foreach (ButtonObject button in GetComponentsInChildren<ButtonObject>()) {
			button.RegisterEventHandler(ButtonEventHandler);
		}
	}

	public void RegisterEventHandler(EventHandler eventHandler) {
		this.eventHandler += eventHandler;
	}

	public void SetPage(Page page) {
		this.page = page;
	}

	/// <summary>
	/// 別のページのボタンならそのページのシーンを渡す
	/// </summary>
	private void ButtonEventHandler(ButtonObject button, ButtonObject.TouchEvent touchEvent) {
		// Only releases count, and pressing the current page's button does nothing.
		if (touchEvent != ButtonObject.TouchEvent.ENDED || (Page)button.id == page) {
			return;
		}
		soundManager.PlaySeVo(SeVoId.SE_DECIDE, false);
		switch ((Page)button.id) {
		case Page.MAIN:
			// This call has no null check, so a handler must be registered before any button is
			// released.
			eventHandler(new MainScene());
			break;
		case Page.QUEST:
			eventHandler(new QuestScene());
			break;
		}
	}
}
