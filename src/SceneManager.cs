/*
 * Holds the shared managers and the running scene. ChangeScene only records a request. Proc,
 * called every frame, performs the switch at its start: it releases the old scene, begins
 * unloading unused assets, and starts the new scene before running it. As a result, a scene never
 * switches partway through its own Run.
 */
using UnityEngine;

/// <summary>
/// シーン管理クラス
/// </summary>
public class SceneManager {

	public readonly GameScreen gameScreen;

	public readonly DataManager dataManager;

	public readonly SoundManager soundManager;

	public readonly InputManager inputManager;

	public readonly AdManager adManager;

	private AbstractScene currentScene;

	private AbstractScene nextScene;

	// 未使用アセットの解放
	private AsyncOperation unloadOperation;

	public SceneManager(GameScreen gameScreen, DataManager dataManager, SoundManager soundManager, InputManager inputManager, AdManager adManager) {
		this.gameScreen = gameScreen;
		this.dataManager = dataManager;
		this.soundManager = soundManager;
		this.inputManager = inputManager;
		this.adManager = adManager;
	}

	/// <summary>
	/// 前のシーンの未使用アセットを解放中か
	/// </summary>
	public bool IsUnloading {
		get { return unloadOperation != null && !unloadOperation.isDone; }
	}

	/// <summary>
	/// 次のフレームの始めにシーンを切り替える
	/// </summary>
	public void ChangeScene(AbstractScene nextScene) {
		// A second call before the next Proc replaces the first.
		this.nextScene = nextScene;
	}

	/// <summary>
	/// フレーム処理
	/// </summary>
	public void Proc() {
		if (nextScene != null) {
			if (currentScene != null) {
				currentScene.Release();
				unloadOperation = Resources.UnloadUnusedAssets();
			}
			currentScene = nextScene;
			nextScene = null;
			currentScene.Start(this);
		}
		// This throws if no scene has ever been queued, so ChangeScene must come before the first
		// Proc.
		currentScene.Run();
	}
}
