/*
 * Builds the managers and queues the title scene in Start. Each Update polls input before the
 * scene steps, so touch handlers run before Proc reads their results.
 */
using UnityEngine;

/// <summary>
/// 起動クラス
/// </summary>
public class GameMain : MonoBehaviour {

	private InputManager inputManager;

	private SceneManager sceneManager;

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		inputManager = new InputManager();
		sceneManager = new SceneManager(new GameScreen(), new DataManager(), new SoundManager(), inputManager, new AdManager());
		sceneManager.ChangeScene(new TitleScene());
	}

	/// <summary>
	/// フレーム処理
	/// </summary>
	void Update() {
		inputManager.Proc();
		sceneManager.Proc();
	}
}
