/*
 * Main screen. Init creates the scene fade, closed and therefore opaque, and the main menu, and
 * stacks both for release. Proc waits for the previous scene's asset unload to finish, starts the
 * BGM and fades in. It then waits until the menu supplies a next scene, fades out, and asks
 * SceneManager to switch.
 */
using UnityEngine;
using System;

/// <summary>
/// メインシーンクラス
/// </summary>
public class MainScene : AbstractScene {

	enum State {
		FADE_OPEN,
		MAIN,
		CHANGE_SCENE
	}

	// フェード制御オブジェクト
	private FadeObject sceneFade;

	// 次の画面
	private AbstractScene nextScene;

	/// <summary>
	/// 開始時処理
	/// </summary>
	protected override void Init() {
		sceneFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/SceneFade", "Layers/Layer1");
		sceneFade.CloseImmediately();
		StackAutoRelease(sceneFade);

		MainMenu mainMenu = Utils.InstantiatePrefabComponent<MainMenu>("Commons/MainMenu", "Layers/Layer6");
		mainMenu.SetInfo(dataManager, soundManager);
		mainMenu.RegisterEventHandler(MainMenuEventHandler);
		mainMenu.SetPage(MainMenu.Page.MAIN);
		StackAutoRelease(mainMenu);

		SetNextState(State.FADE_OPEN);
	}

	private void MainMenuEventHandler(AbstractScene nextScene) {
		this.nextScene = nextScene;
	}

	/// <summary>
	/// 内部処理
	/// </summary>
	protected override void Proc(Enum state) {
		debugState = ((State)state).ToString();

		switch ((State)state) {

		case State.FADE_OPEN:
			// The state stays FADE_OPEN, checked every frame, until SceneManager's unload is done.
			if (!sceneManager.IsUnloading) {
				soundManager.PlayBgmJgl(BgmJglId.BGM_MAIN, false);
				sceneFade.Open(true);
				EnqueueWait(sceneFade);
				SetNextState(State.MAIN);
			}
			break;

		case State.MAIN:
			// nextScene is set by MainMenuEventHandler during input processing.
			if (nextScene != null) {
				sceneFade.Close();
				EnqueueWait(sceneFade);
				SetNextState(State.CHANGE_SCENE);
			}
			break;

		case State.CHANGE_SCENE:
			// This runs once, because SceneManager releases this scene at the start of the next
			// frame, before it would run again.
			sceneManager.ChangeScene(nextScene);
			break;
		}
	}
}
