/*
 * Hooks every child ButtonObject. On each release it plays the decide sound and passes the
 * button's ID to the registered handler as the tab index.
 */
using UnityEngine;

/// <summary>
/// タブメニュー（タブボタンの ID がタブ番号）
/// </summary>
public class TabMenu : MonoBehaviour {

	public delegate void CollectEventHandler(int index);

	private SoundManager soundManager;

	private CollectEventHandler collectEventHandler;

	public void SetInfo(SoundManager soundManager) {
		this.soundManager = soundManager;
		foreach (ButtonObject button in GetComponentsInChildren<ButtonObject>()) {
			button.RegisterEventHandler(ButtonEventHandler);
		}
	}

	public void RegisterCollectEventHandler(CollectEventHandler collectEventHandler) {
		this.collectEventHandler += collectEventHandler;
	}

	private void ButtonEventHandler(ButtonObject button, ButtonObject.TouchEvent touchEvent) {
		// Unlike MainMenu, this does not filter out the tab that is already shown.
		if (touchEvent == ButtonObject.TouchEvent.ENDED) {
			soundManager.PlaySeVo(SeVoId.SE_DECIDE, false);
			// This call has no null check, so a handler must be registered before any release.
			collectEventHandler(button.id);
		}
	}
}
