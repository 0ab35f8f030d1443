/*
 * Base class for every screen. SceneManager calls Start when it switches to the scene, Run once
 * per frame, and Release when it switches away. Start copies the shared managers before it calls
 * Init. Run drops finished animations from the wait list and calls Proc with the stored state only
 * when none are left, so a subclass chains steps by queuing an animation and then setting the next
 * state. PostProc runs on every frame, even while animations are pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// シーン抽象クラス
/// </summary>
public abstract class AbstractScene {

	protected GameScreen gameScreen;

	protected DataManager dataManager;

	protected SoundManager soundManager;

	protected InputManager inputManager;

	protected AdManager adManager;

	protected SceneManager sceneManager;

	// デバッグ情報
	public int debugStep;

	public string debugState;

	/// <summary>
	/// This is null until SetNextState is called. Subclasses cast it back to their own enum in
	/// Proc, so Init must set it first.
	/// </summary>
	private Enum state;

	// 完了待ちのアニメーション
	private List<AnimationObject> waits = new List<AnimationObject>();

	// シーン終了時に破棄するオブジェクト
	private List<UnityEngine.Object> autoReleases = new List<UnityEngine.Object>();

	/// <summary>
	/// シーン開始
	/// </summary>
	public void Start(SceneManager sceneManager) {
		this.sceneManager = sceneManager;
		gameScreen = sceneManager.gameScreen;
		dataManager = sceneManager.dataManager;
		soundManager = sceneManager.soundManager;
		inputManager = sceneManager.inputManager;
		adManager = sceneManager.adManager;
		Init();
	}

	/// <summary>
	/// フレーム処理（待ちのアニメーションがなければ状態処理）
	/// </summary>
	public void Run() {
		waits.RemoveAll(wait => !wait.IsAnimating());
		if (waits.Count == 0) {
			Proc(state);
		}
		PostProc();
	}

	/// <summary>
	/// シーン終了
	/// </summary>
	public void Release() {
		Dispose();
		foreach (UnityEngine.Object obj in autoReleases) {
			Utils.Destroy(obj);
		}
	}

	protected abstract void Init();

	protected abstract void Proc(Enum state);

	protected virtual void PostProc() {
	}

	protected virtual void Dispose() {
	}

	protected void SetNextState(Enum state) {
		this.state = state;
	}

	protected void EnqueueWait(AnimationObject animationObject) {
		waits.Add(animationObject);
	}

	protected void StackAutoRelease(UnityEngine.Object obj) {
		autoReleases.Add(obj);
	}
}
