/*
 * Shows the quest list as a clipped, scrollable column of quest buttons filtered by a two-tab
 * menu, and opens a quest detail dialog when a button is tapped. Init builds everything once,
 * including a second camera whose Scissor rect clips the list, and sets inputManager's scissor
 * dialog flag, which Dispose clears. Event handlers only record what happened (nextScene,
 * nextType, selectedQuestId, touched); Proc's state machine acts on those fields on each pass, and
 * PostProc clears touched and repositions the scroll bar. Fades come in pairs, one per layer, and
 * are always opened or closed together.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// クエストシーンクラス
/// </summary>
public class QuestScene : AbstractScene {

	enum State {
		INIT,
		FADE_OPEN,
		MAIN_INIT,
		MAIN,
		SHOW_DIALOG_INIT,
		SHOW_DIALOG,
		SHOW_DIALOG_FINAL,
		CHANGE_SCENE_INIT,
		CHANGE_SCENE
	}

	enum Button {
		NONE,
		ITEM,
		CLOSE
	}

	// クリップ領域
	private const float SCISSOR_X = 0f;
	/// <summary>
	/// The clip region in game-screen units is 476 tall, starting at y = -169; Init turns it into a
	/// Rect in fractions of the visible height for the scissor camera.
	/// </summary>
	private const float SCISSOR_Y = 241f - 410f;
	private const float SCISSOR_WIDTH = 480f;
	private const float SCISSOR_HEIGHT = 476f;

	// スクロールコンテンツ
	private const float SCROLL_CONTENTS_HEIGHT = 118f;
	/// <summary>
	/// Each quest button takes 118 + 10 = 128 units of scroll height.
	/// </summary>
	private const float SCROLL_CONTENTS_LINE_SPACE = 10f;

	// スクロールバー
	private const float SCROLL_BAR_X = 480f - 8.5f;
	/// <summary>
	/// The scroll bar track is at x = 471.5 with its top at y = -180 and 454 units of travel, which
	/// UpdateScrollBar maps onto the scroll range.
	/// </summary>
	private const float SCROLL_BAR_Y = 231f - 411f;
	private const float SCROLL_BAR_MOVABLE_HEIGHT = 454f;

	private GameData gameData;

	// フェード制御オブジェクト
	private FadeObject sceneFade;

	private FadeObject scissorSceneFade;

	// フェード制御オブジェクト
	private FadeObject dialogFade;

	private FadeObject scissorDialogFade;

	// スクロールコントローラ
	private SmoothScrollObject scroller = null;

	// スクロールバー
	private ScrollBar scrollBar = null;

	// クエストダイアログ
	private QuestDialog questDialog;

	// メニューボタン
	private Button touched;

	// 次の画面
	private AbstractScene nextScene;

	// 表示状態
	private const int TYPE_NOT_CLEARED = 0;

	private const int TYPE_CLEARED = 1;

	/// <summary>
	/// The filter currently shown, TYPE_NOT_CLEARED or TYPE_CLEARED; nextType is the tab most
	/// recently chosen, and MAIN rebuilds the list whenever the two differ.
	/// </summary>
	private int type;

	// 次表示状態
	private int nextType;

	// 選択したクエストID
	private int selectedQuestId;

	/// <summary>
	/// 開始時処理
	/// </summary>
	protected override void Init() {
		// debugStep is bumped after each construction step, so its value shows how far Init got.
		debugStep = 90000;


		//クエストシーンのみ
		inputManager.SetScissorDialogFlg(true);

		gameData = dataManager.gameData;

		debugStep++;
		// シーンフェード生成
		sceneFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/SceneFade", "Layers/Layer1");
		sceneFade.CloseImmediately();
		StackAutoRelease(sceneFade);

		//! スクロール部分
		debugStep++;
		// シーンフェード生成
		scissorSceneFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/SceneFade", "Layers/Layer1");
		// This second scene fade is moved to the scissor dialog layer so the clipped scroll area
		// fades along with the rest of the screen.
		Utils.SetRenderersLayer(scissorSceneFade.transform, InputManager.SCISSOR_DIALOG_LAYER);
		scissorSceneFade.CloseImmediately();
		StackAutoRelease(scissorSceneFade);

		debugStep++;
		// ダイアログフェード生成
		dialogFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/DialogFade", "Layers/Layer5");
		StackAutoRelease(dialogFade);

		//! スクロールコンテンツ
		debugStep++;
		// ダイアログフェード生成
		scissorDialogFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/DialogFade", "Layers/Layer5");
		// Same pairing for the dialog dim: this copy covers the scissor dialog layer.
		Utils.SetRenderersLayer(scissorDialogFade.transform, InputManager.SCISSOR_DIALOG_LAYER);
		StackAutoRelease(scissorDialogFade);

		debugStep++;
		// シーンタイトル表示
		GameObject questSceneTitle = Utils.InstantiatePrefab("SceneTitles/QuestSceneTitle", "Layers/Layer8");
		StackAutoRelease(questSceneTitle);

		debugStep++;
		// メインメニュー表示
		MainMenu mainMenu = Utils.InstantiatePrefabComponent<MainMenu>("Commons/MainMenu", "Layers/Layer6");
		mainMenu.SetInfo(dataManager, soundManager);
		mainMenu.RegisterEventHandler(MainMenuEventHandler);
		mainMenu.SetPage(MainMenu.Page.QUEST);
		StackAutoRelease(mainMenu);

		debugStep++;
		// ラボラトリー背景生成
		GameObject laboratoryBg = Utils.InstantiatePrefab("Bg/LaboratoryBg", "Layers/Layer15");
		laboratoryBg.renderer.material.mainTexture = Utils.CreateTextureFromImgFile("bg_labo_01.img");
		StackAutoRelease(laboratoryBg);

		debugStep++;
		// クエストウィンドウ生成
		GameObject questWindow = Utils.InstantiatePrefab("QuestScene/QuestWindow", "Layers/Layer10");
		StackAutoRelease(questWindow);

		debugStep++;
		// フィルタメニュー生成
		TabMenu tabMenu = Utils.InstantiatePrefabComponent<TabMenu>("QuestScene/QuestTabMenu", "Layers/Layer8");
		tabMenu.SetInfo(soundManager);
		tabMenu.RegisterCollectEventHandler(TabMenuEventHandler);
		StackAutoRelease(tabMenu);

		debugStep++;
		//! クエストタレント制御変数初期化
		type = nextType = TYPE_NOT_CLEARED;

		debugStep++;
		// スクロール生成
		scroller = Utils.InstantiatePrefabComponent<SmoothScrollObject>("QuestScene/QuestScroller", "Layers/Layer9");
		// The plain scroll event disables the button colliders when a drag begins, and the
		// smooth-scroll event turns them back on when the movement finishes.
		scroller.RegisterEventHandler(ScrollEventHandler);
		scroller.RegisterEventHandler(SmoothScrollEventHandler);
		StackAutoRelease(scroller);

		debugStep++;
		// スクロールコンテンツ生成
		SetScrollContents(scroller, type);

		debugStep++;
		// A bar exists only when the list is taller than the clip area, so maxLimitY is above 0
		// whenever scrollBar is non-null, which UpdateScrollBar's division relies on.
		if (0 < scroller.maxLimitY) {
			scrollBar = CreateScrollBar(scroller);
		}

		debugStep++;
		Camera scissorScrollerCamera = Utils.InstantiatePrefabComponent<Camera>("Commons/ScissorScrollerCamera");
		scissorScrollerCamera.transform.position = Camera.main.transform.position;
		scissorScrollerCamera.orthographicSize = Camera.main.orthographicSize;
		Scissor scissor = scissorScrollerCamera.GetComponent<Scissor>();
		// This is the visible game height for the current aspect ratio; for example, if
		// gameScreen.width is 480 on a 1080 by 1920 screen, it is 853.3, and h = 476 / 853.3 ≈
		// 0.558.
		float gameScreenHeight = (float)Screen.height / (float)Screen.width * gameScreen.width;
		float x = SCISSOR_X;
		// The rect spans the full width (w = 1); y and h are fractions of gameScreenHeight, with y
		// placing the 476-unit region from SCISSOR_Y, gameScreen.height and
		// gameScreen.requireHeight.
		float y = (gameScreenHeight - (gameScreen.height - gameScreen.requireHeight - SCISSOR_Y + SCISSOR_HEIGHT)) / gameScreenHeight;
		float w = 1f;
		float h = SCISSOR_HEIGHT / gameScreenHeight;
		scissor.scissorRect = new Rect(x, y, w, h);
		scissor.PreRender();
		StackAutoRelease(scissorScrollerCamera);

		debugStep++;
		// ボタン選択情報初期化
		touched = Button.NONE;


		SetNextState(State.INIT);

		debugStep++;
	}

	/// <summary>
	/// スクロールコンテンツ作成
	/// </summary>
	/// <param name="scroller">Scroller.</param>
	/// <param name="type">表示状態</param>
	private void SetScrollContents(SmoothScrollObject scroller, int type) {

		// Walks the quest index table in order and keeps only quests whose state matches the tab
		// (1 for not cleared, 2 for cleared), stacking one QuestButton per kept quest under
		// scroller.target.
		int[] questIndexTable = dataManager.GetQuestIndexTable();
		float questButtonHeight = SCROLL_CONTENTS_HEIGHT + SCROLL_CONTENTS_LINE_SPACE;
		int questButtonCount = 0;

		for (int i = 0; i < questIndexTable.Length; i++) {

			int id = questIndexTable[i];
			int state = gameData.GetQuestState(id);

			//! ゲーム状態に応じてクエストリストをフィルタする
			if (type == TYPE_NOT_CLEARED) {

				if (state != 1) {
					continue;
				}

			} else {

				if (state != 2) {
					continue;
				}

			}

			QuestInfo questInfo = dataManager.GetQuestInfo(id);
			QuestButton questButton = Utils.InstantiatePrefabComponent<QuestButton>("QuestScene/QuestButton", scroller.target);
			string[] description = questInfo.GetSubDescriptions();
			// A quest with sub-descriptions shows those; otherwise it shows the descriptions built
			// through dataManager.
			if (description != null) {
				questButton.SetInfo(id, questInfo.title, description, questInfo.GetAllRewardText(dataManager));
			} else {
				questButton.SetInfo(id, questInfo.title, questInfo.GetDescriptions(dataManager), questInfo.GetAllRewardText(dataManager));
			}

			questButton.RegisterEventHandler(ContentsEventHandler);
			// Button n is placed at y = -(5 + 128n): button 0 at -5, button 1 at -133, button 2 at
			// -261.
			questButton.transform.Translate(
				0f,
				-(SCROLL_CONTENTS_LINE_SPACE / 2 + questButtonHeight * questButtonCount),
				0f
			);
			questButtonCount++;

		}

		// The scroll range is the list height minus the clip height, floored at 0: 5 buttons give
		// 640 - 476 = 164, while 3 buttons give 0 and the scroller's collider is switched off.
		scroller.maxLimitY = Mathf.Max(0f, questButtonCount * questButtonHeight - SCISSOR_HEIGHT);
		scroller.gameObject.collider.enabled = (scroller.maxLimitY > 0);
	}
	#region //!scroller 

	// スクロールバー生成
	private ScrollBar CreateScrollBar(SmoothScrollObject scroller) {
		// The bar is not passed to StackAutoRelease, so Dispose and the tab rebuild destroy it
		// explicitly.
		ScrollBar scrollBar = Utils.InstantiatePrefabComponent<ScrollBar>("Commons/ScrollBar", "Layers/Layer8");
		scrollBar.transform.Translate(SCROLL_BAR_X, SCROLL_BAR_Y, 0f);
		// Thumb length is the visible fraction of the list times the track length: with maxLimitY
		// 164, 454 × 476 / 640 ≈ 337.7.
		scrollBar.SetHeight(SCROLL_BAR_MOVABLE_HEIGHT * SCISSOR_HEIGHT / (scroller.maxLimitY + SCISSOR_HEIGHT));
		return scrollBar;
	}
	#endregion

	/// <summary>
	/// 終了時処理
	/// </summary>
	protected override void Dispose() {
		Utils.Destroy(scrollBar);
		// Undoes the scissor dialog flag set at the start of Init.
		inputManager.SetScissorDialogFlg(false);

	}

	/// <summary>
	/// メインメニューボタンイベントハンドラ
	/// </summary>
	/// <param name="nextScene">次に遷移するシーン。</param>
	private void MainMenuEventHandler(AbstractScene nextScene) {

		// The scene is only recorded here; MAIN sees the non-null nextScene on its next pass and
		// starts the fade-out.
		this.nextScene = nextScene;
	}

	/// <summary>
	/// フィルタメニューボタンイベントハンドラ
	/// </summary>
	/// <param name="index">タブ番号。</param>
	private void TabMenuEventHandler(int index) {

		//! タブ状態を更新
		nextType = index;
	}

	/// <summary>
	/// コンテンツ選択イベントハンドラ
	/// </summary>
	/// <param name="id">クエスト ID。</param>
	private void ContentsEventHandler(int id) {

		// The id is kept for SHOW_DIALOG_INIT, and touched = ITEM is the signal that MAIN acts on.
		selectedQuestId = id;

		//! クエストダイアログを開く
		touched = Button.ITEM;
	}
	#region //! スクロール状態制御

	/// <summary>
	/// スクロールイベントハンドラ
	/// </summary>
	/// <param name="scrollObject">スクロールオブジェクト</param>
	/// <param name="scrollEvent">スクロールイベント</param>
	private void ScrollEventHandler(ScrollObject scrollObject, ScrollObject.ScrollEvent scrollEvent) {

		switch (scrollEvent) {

		// Colliders go off when a drag begins; ScrollEvent.ENDED leaves them off, and they come
		// back only with SmoothScrollEvent.ENDED in SmoothScrollEventHandler.
		case ScrollObject.ScrollEvent.BEGAN:

			// コンテンツのコライダを無効にする
			SetContentsCollidersEnabled(false);

			break;

		case ScrollObject.ScrollEvent.ENDED:

			// 何もしない
			break;
		}
	}

	/// <summary>
	/// スムーズスクロールイベントハンドラ
	/// </summary>
	/// <param name="smoothScrollEvent">スムーズスクロールイベント</param>
	private void SmoothScrollEventHandler(SmoothScrollObject.SmoothScrollEvent smoothScrollEvent) {

		switch (smoothScrollEvent) {

		case SmoothScrollObject.SmoothScrollEvent.ENDED:

			// コンテンツのコライダを有効にする
			SetContentsCollidersEnabled(true);

			break;
		}
	}
	#endregion

	/// <summary>
	/// ボタンイベントハンドラ
	/// </summary>
	/// <param name="buttonObject">ボタンオブジェクト</param>
	/// <param name="touchEvent">タッチイベント</param>
	private void ButtonEventHandler(ButtonObject buttonObject, ButtonObject.TouchEvent touchEvent) {

		switch (touchEvent) {

		case ButtonObject.TouchEvent.ENDED:

			// The button's id is its Button value; the quest dialog's close button is given
			// (int)Button.CLOSE.
			touched = (Button)buttonObject.id;
			break;
		}
	}
	#region// state				

	/// <summary>
	/// 内部処理
	/// </summary>
	/// <param name="state">StateMachineに登録されている状態値。</param>
	protected override void Proc(Enum state) {

		debugState = ((State)state).ToString();

		// Each state reads the fields the handlers set and moves on with SetNextState; a state
		// that sets none is repeated on the next call.
		switch ((State)state) {

		// 初期化
		case State.INIT:

			SetNextState(State.FADE_OPEN);
			break;

		// フェードオープン
		case State.FADE_OPEN:

			// Stays in FADE_OPEN for as many passes as sceneManager reports that it is unloading.
			if (!sceneManager.IsUnloading) {

				//! BGM再生
				soundManager.PlayBgmJgl(BgmJglId.BGM_MAIN, false);
				sceneFade.Open(true);
				EnqueueWait(sceneFade);

				scissorSceneFade.Open(true);
				EnqueueWait(scissorSceneFade);

				SetNextState(State.MAIN_INIT);
			}
			break;

		// メイン初期化
		case State.MAIN_INIT:

			SetNextState(State.MAIN);
			// Falls straight into MAIN within the same call, so after the dialog closes, input is
			// checked without an extra pass.
			goto case State.MAIN;

		// メイン
		case State.MAIN:
			// A pending scene change takes priority over tab changes and quest taps in this pass.
			if (nextScene != null) {

				// シーン遷移
				SetNextState(State.CHANGE_SCENE_INIT);

			} else {

				//! スクロールコンテンツの更新
				if (type != nextType) {

					type = nextType;

					//! リセットしないと前の位置で表示される
					scroller.Reset();

					//! 既存のスクロール部品を削除
					foreach (Transform t in scroller.target) {
						// Destroys every existing quest button before SetScrollContents adds the
						// new set.
						Utils.Destroy(t);
					}

					//! スクロール部品再生成
					SetScrollContents(scroller, type);

					//! スクロールバー再生成
					Utils.Destroy(scrollBar);
					// Set to null so that PostProc skips UpdateScrollBar when the new list fits
					// without scrolling.
					scrollBar = null;
					if (0 < scroller.maxLimitY) {
						scrollBar = CreateScrollBar(scroller);
					}
				}

				// ダイアログを開く
				switch (touched) {

				// クエストボタン
				case Button.ITEM:

					// ダイアログを開く音を演出する
					soundManager.PlaySeVo(SeVoId.SE_OPEN, false);

					// 選択状態に遷移
					SetNextState(State.SHOW_DIALOG_INIT);
					break;
				}
			}
			break;
		#region dialog
		// クエストダイアログ表示初期化
		case State.SHOW_DIALOG_INIT:

			// ダイアログ背景を暗転
			dialogFade.Close();
			EnqueueWait(dialogFade);

			scissorDialogFade.Close();
			EnqueueWait(scissorDialogFade);

			// クエストダイアログ表示
			questDialog = Utils.InstantiatePrefabComponent<QuestDialog>("Commons/QuestDialog", "Layers/Layer4");
			// The close button gets id Button.CLOSE and reports through ButtonEventHandler; the
			// flag passed is true only on the cleared tab.
			questDialog.SetInfo(dataManager, selectedQuestId, "SystemButtons/CloseButton", (int)Button.CLOSE, ButtonEventHandler, type == TYPE_CLEARED, true);

			if (type == TYPE_CLEARED) //! クリア済みのクエストであればスタンプを非表示にする
			{
				questDialog.stamp.CloseImmediately();
			}

			// The dialog is placed on the same scissor dialog layer as the second fades.
			Utils.SetRenderersLayer(questDialog.transform, InputManager.SCISSOR_DIALOG_LAYER);
			questDialog.Open();
			EnqueueWait(questDialog);

			SetNextState(State.SHOW_DIALOG);
			break;

		// クエストダイアログ表示中
		case State.SHOW_DIALOG:

			// 詳細ダイアログを閉じる
			switch (touched) {

			// 詳細ダイアログクローズボタン
			case Button.CLOSE:

				// ダイアログを閉じる音を演出する
				soundManager.PlaySeVo(SeVoId.SE_CLOSE, false);

				// ダイアログ背景を明転
				dialogFade.Open(true);
				EnqueueWait(dialogFade);

				scissorDialogFade.Open(true);
				EnqueueWait(scissorDialogFade);

				// 詳細ダイアログを閉じる
				questDialog.Close();
				EnqueueWait(questDialog);

				// Any other touch is ignored, so SHOW_DIALOG repeats until the close button is
				// tapped; the dialog itself is destroyed one state later.
				SetNextState(State.SHOW_DIALOG_FINAL);
				break;
			}
			break;

		// クエストダイアログ表示終了
		case State.SHOW_DIALOG_FINAL:

			// 詳細ダイアログ破棄
			Utils.Destroy(questDialog);

			// Goes back through MAIN_INIT, which falls into MAIN.
			SetNextState(State.MAIN_INIT);
			break;
		#endregion

		// シーン遷移初期化
		case State.CHANGE_SCENE_INIT:

			// シーンフェードクローズ
			sceneFade.Close();
			EnqueueWait(sceneFade);

			scissorSceneFade.Close();
			EnqueueWait(scissorSceneFade);

			SetNextState(State.CHANGE_SCENE);
			break;

		// シーン遷移
		case State.CHANGE_SCENE:

			// No next state is set here; the scene stored by MainMenuEventHandler is handed to
			// sceneManager.
			sceneManager.ChangeScene(nextScene);
			break;
		}
	}
	#endregion
	/// <summary>
	/// 後始末
	/// </summary>
	protected override void PostProc() {
		base.PostProc();

		// スクロールバー位置を更新
		if (scrollBar != null) {
			// Runs after every Proc call, so the thumb follows both drags and the scroller reset
			// done on a tab change.
			UpdateScrollBar();
		}

		// Clearing touched means a tap counts only in the Proc pass right after it; a tap that
		// arrives in a state that does not read touched is dropped.
		touched = Button.NONE;
	}


	// スクロールバー位置を更新
	private void UpdateScrollBar() {
		// Maps scroll offset 0..maxLimitY to thumb y from -180 down to -180 - (454 - height); with
		// height 337.7 and offset 82 of 164, y ≈ -180 - 116.3 × 0.5 ≈ -238.2.
		float y = SCROLL_BAR_Y - (SCROLL_BAR_MOVABLE_HEIGHT - scrollBar.height) * scroller.target.localPosition.y / scroller.maxLimitY;
		scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, y, scrollBar.transform.position.z);
	}

	// Collidables

	private void SetContentsCollidersEnabled(bool enabled) {
		// Applies to every direct child of scroller.target, which are the quest buttons.
		foreach (Transform transform in scroller.target) {
			Utils.SetCollidersEnabled(transform, enabled);
		}
	}
}
