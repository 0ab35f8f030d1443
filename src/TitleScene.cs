/*
 * Runs the title screen. Init builds the fades, background, a screen-wide title button, a blinking
 * prompt and several menu buttons, all handed to StackAutoRelease. Proc runs a state machine
 * driven by touched, which ButtonEventHandler sets and PostProc clears after every pass. After the
 * opening fade, each released new-package notice whose bit is still clear in a PlayerPrefs bitmask
 * is shown in a system dialog, one after another, before the main loop starts. In the main loop, a
 * title tap moves to MainScene, and the other buttons call into the Android activity or open a
 * URL. The ad view is shown from MAIN_INIT on and hidden while notices are displayed.
 */
using UnityEngine;

using System;
using System.Collections;


/// <summary>
/// タイトル画面クラス
/// </summary>
public class TitleScene : AbstractScene
{

    /// <summary>
    /// PlayerPrefs key for an int bitmask: bit i is set once the notice for package i has been
    /// closed; HasNewPackage reads it and NEW_PACKAGE_MESSAGE writes it.
    /// </summary>
    public const String PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1 = "jp.co.lanvivia.oyaji.newpackageflg1";

    // PLAY MORE ボタン X 座標
    private const float PLAY_MORE_BUTTON_POSITION_X = 160f / 2;

    // PLAY MORE ボタン Y 座標
    private const float PLAY_MORE_BUTTON_POSITION_Y = -585f;

    // REVIEWボタン X 座標
    private const float REVIEW_BUTTON_POSITION_X = 480f / 2;

    // REVIEWボタン Y 座標
    private const float REVIEW_BUTTON_POSITION_Y = -585f;

    // TWITTERボタン X 座標
    private const float TWITTER_BUTTON_POSITION_X = (480f - 160f / 2);

    // TWITTERボタン Y 座標
    private const float TWITTER_BUTTON_POSITION_Y = -585f;

    // タイトルボタン X 座標
    private const float TITLE_BUTTON_POSITION_X = 250f;

    // タイトルボタン Y 座標
    private const float TITLE_BUTTON_POSITION_Y = -250f;

    // どっち？ボタン X 座標
    private const float DOCCHI_BUTTON_POSITION_X = 245f;

    // どっち？ボタン Y 座標
    private const float DOCCHI_BUTTON_POSITION_Y = -395f;

    // VSボタン X 座標
    private const float VS_BUTTON_POSITION_X = 293f;

    // VSボタン Y 座標
    private const float VS_BUTTON_POSITION_Y = -475f;

    private const float TITLE_BACK_SHEET_POSITION_X = 480f / 2;

    private const float TITLE_BACK_SHEET_POSITION_Y = -520f;

    // GameFeaktボタン X 座標
    private const float GAME_FEAT_BUTTON_POSITION_X = 110f;

    // GameFeaktボタン Y 座標
    private const float GAME_FEAT_BUTTON_POSITION_Y = -475f;

    // GameFeaktかのじょボタン X 座標
    private const float GAME_FEAT_KANOJYO_BUTTON_POSITION_X = 373f;

    // GameFeaktかのじょボタン Y 座標
    private const float GAME_FEAT_KANOJYO_BUTTON_POSITION_Y = -475f;

    // メニューボタン
    private Button touched;

    // フェード制御オブジェクト
    private FadeObject sceneFade;

    // フェード制御オブジェクト
    private FadeObject dialogFade;

    // システムダイアログ
    private SystemDialog systemDialog;

    // α点滅アニメーション
    private AlphaBlinkAnimation blinkAnimation;

    // 次の画面
    private AbstractScene nextScene;

    // 現在の新規商品通知情報
    private int currentNewPackage;

    /// <summary>
    /// An enumerator advanced once at the start of every Proc call and dropped once MoveNext
    /// returns false; GetAPWallImageInfo ends immediately, so the first Proc call clears it.
    /// </summary>
    private System.Collections.IEnumerator thread;

    enum State
    {
        INIT,
        FADE_OPEN,
        MAIN_INIT,
        MAIN,
        NEW_PACKAGE_MESSAGE_INIT,
        NEW_PACKAGE_MESSAGE,
        NEW_PACKAGE_MESSAGE_FINAL,
        CHANGE_SCENE_INIT,
        CHANGE_SCENE
    }

    /// <summary>
    /// The values double as ButtonObject ids: each button is given (int)Button.X, and
    /// ButtonEventHandler casts the id back.
    /// </summary>
    enum Button
    {
        NONE,
        SCREEN,
        PLAY_MORE,
        REVIEW,
        TWITTER,
        CLOSE,
        GAMEFEAT,
        DOCCHI,
        KANOJYO,
        VS,
        BG_SHEET,
    }


    /// <summary>
    /// 特設インターステーションを生成する
    /// </summary>
    void createPromotionResource()
    {
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    protected override void Init()
    {

        // debugStep counts up from 20000 through the construction steps.
        debugStep = 20000;
        // シーンフェード生成
        sceneFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/SceneFade", "Layers/Layer1");
        // The fade starts fully closed, so the screen appears through FADE_OPEN's fade.
        sceneFade.CloseImmediately();
        StackAutoRelease(sceneFade);

        debugStep++;
        // ダイアログフェード生成
        dialogFade = Utils.InstantiatePrefabComponent<FadeObject>("Commons/DialogFade", "Layers/Layer3");
        StackAutoRelease(dialogFade);

        debugStep++;
        GameObject titleBg = Utils.InstantiatePrefab("TitleScene/TitleBg", "Layers/Layer9");
        titleBg.renderer.material.mainTexture = Utils.CreateTextureFromImgFile("bg_title.img");
        StackAutoRelease(titleBg);

        //! タイトルボタン生成
        debugStep++;
        // A screen-wide button whose SCREEN id makes MAIN start the game.
        ButtonObject titleButton = Utils.InstantiatePrefabComponent<ButtonObject>("TitleScene/TitleButton", "Layers/Layer9");
        titleButton.id = (int)Button.SCREEN;
        titleButton.RegisterEventHandler(new ButtonObject.EventHandler(ButtonEventHandler));
        StackAutoRelease(titleButton);

        //! 点滅アニメーション生成
        debugStep++;
        blinkAnimation = Utils.InstantiatePrefabComponent<AlphaBlinkAnimation>("TitleScene/TouchToStart", "Layers/Layer5");
        StackAutoRelease(blinkAnimation);

        debugStep++;
        // PLAY MOREボタン生成
        TitleMenuButton playMoreButton = Utils.InstantiatePrefabComponent<TitleMenuButton>("TitleScene/TitleMenuButton", "Layers/Layer5");
        playMoreButton.SetInfo("リイカの");
        playMoreButton.buttonObject.id = (int)Button.PLAY_MORE;
        playMoreButton.buttonObject.RegisterEventHandler(new ButtonObject.EventHandler(ButtonEventHandler));
        // The three menu buttons sit at the centres of the thirds of a 480-unit width (x = 80, 240
        // and 400), all at y = -585.
        playMoreButton.transform.Translate(PLAY_MORE_BUTTON_POSITION_X, PLAY_MORE_BUTTON_POSITION_Y, 0f);
        StackAutoRelease(playMoreButton);

        debugStep++;
        // REVIEWボタン生成
        TitleMenuButton reviewButton = Utils.InstantiatePrefabComponent<TitleMenuButton>("TitleScene/TitleMenuButton", "Layers/Layer5");
        reviewButton.SetInfo("レビュー");
        reviewButton.buttonObject.id = (int)Button.REVIEW;
        reviewButton.buttonObject.RegisterEventHandler(new ButtonObject.EventHandler(ButtonEventHandler));
        reviewButton.transform.Translate(REVIEW_BUTTON_POSITION_X, REVIEW_BUTTON_POSITION_Y, 0f);
        StackAutoRelease(reviewButton);

        debugStep++;
        // TWITTERボタン生成
        TitleMenuButton twitterButton = Utils.InstantiatePrefabComponent<TitleMenuButton>("TitleScene/TitleMenuButton", "Layers/Layer5");
        twitterButton.SetInfo("Twitter");
        twitterButton.buttonObject.id = (int)Button.TWITTER;
        twitterButton.buttonObject.RegisterEventHandler(new ButtonObject.EventHandler(ButtonEventHandler));
        twitterButton.transform.Translate(TWITTER_BUTTON_POSITION_X, TWITTER_BUTTON_POSITION_Y, 0f);
        StackAutoRelease(twitterButton);

        debugStep++;

        // アプリ広告表示
        adManager.setAPViewVisibility(false);

        // Stored so that Proc can step it; the ad view hidden just above stays hidden until
        // MAIN_INIT.
        thread = GetAPWallImageInfo();

        // gamefeatボタン生成
        ButtonObject gameFeatButton = Utils.InstantiatePrefabComponent<ButtonObject>("TitleScene/GameFeatButton", "Layers/Layer5");
        gameFeatButton.id = (int)Button.GAMEFEAT;
        gameFeatButton.RegisterEventHandler(new ButtonObject.EventHandler(ButtonEventHandler));
        gameFeatButton.transform.Translate(GAME_FEAT_BUTTON_POSITION_X, GAME_FEAT_BUTTON_POSITION_Y, 0f);
        StackAutoRelease(gameFeatButton);

        debugStep++;

        // メニューボタン選択情報初期化
        touched = Button.NONE;

        SetNextState(State.INIT);

        debugStep++;

    }
    private System.Collections.IEnumerator GetAPWallImageInfo()
    {
        yield break;
    }
    /// <summary>
    /// 終了時処理
    /// </summary>
    protected override void Dispose()
    {

        //reset APview
        adManager.setAPViewVisibility(false);
    }

    /// <summary>
    /// ボタンイベントハンドラ
    /// </summary>
    /// <param name="button">ボタン。</param>
    /// <param name="touchEvent">タッチイベント。</param>
    private void ButtonEventHandler(ButtonObject button, ButtonObject.TouchEvent touchEvent)
    {

        switch (touchEvent)
        {

            //! ボタン上でタップ終了
            case ButtonObject.TouchEvent.ENDED:

                // Only ENDED records a tap; the cast gives the Button value that the current state
                // handles.
                touched = (Button)button.id;
                break;
        }
    }

    /// <summary>
    /// 内部処理
    /// </summary>
    /// <param name="state">StateMachineに登録されている状態値。</param>
    protected override void Proc(Enum state)
    {
        debugState = ((State)state).ToString();

        // Steps the enumerator before the state switch, on every pass and in every state.
        if (thread != null && thread.MoveNext() == false)
        {
            thread = null;
        }

        switch ((State)state)
        {

            // 初期化
            case State.INIT:
                // Stops the current BGM before the fade opens; this scene starts none.
                soundManager.StopBgmJgl();
                SetNextState(State.FADE_OPEN);
                break;

            // フェードオープン
            case State.FADE_OPEN:

                // Stays in FADE_OPEN while sceneManager reports that it is unloading.
                if (!sceneManager.IsUnloading)
                {
                    sceneFade.Open(true);
                    EnqueueWait(sceneFade);

                    //! 新規商品の通知
                    if (this.HasNewPackage(PlayerPrefs.GetInt(PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1, 0)))
                    {
                        // HasNewPackage has also stored the index of the first unseen released
                        // package in currentNewPackage, which NEW_PACKAGE_MESSAGE_INIT reads.
                        SetNextState(State.NEW_PACKAGE_MESSAGE_INIT);
                    }
                    else
                    {
                        SetNextState(State.MAIN_INIT);
                    }
                }
                break;

            // メイン初期化
            case State.MAIN_INIT:

                // Runs on every entry to MAIN_INIT, including after the notices close, and then
                // falls into MAIN within the same call.
                blinkAnimation.Play();
                SetNextState(State.MAIN);
                adManager.setAPViewVisibility(true);
                goto case State.MAIN;

            // メイン
            case State.MAIN:

                switch (touched)
                {

                    //! 通常画面
                    case Button.SCREEN:

                        // タッチ音を演出する
                        soundManager.PlaySeVo(SeVoId.SE_DECIDE, false);

                        // メイン画面に遷移
                        nextScene = new MainScene();
                        // nextScene is kept until CHANGE_SCENE hands it to sceneManager after the
                        // fade has closed.
                        SetNextState(State.CHANGE_SCENE_INIT);

                        break;

                    // PLAY MOREボタン
                    case Button.PLAY_MORE:

                        // The Java calls are skipped in the editor, where there is no Android
                        // activity.
                        if (!UnityEngine.Application.isEditor)
                        {
                            //! DevelopperInfoActivityを表示
                            AndroidJavaClass activityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                            // Gets the current Android activity through UnityPlayer and calls a
                            // Java method on it with one string argument; both JNI wrappers are
                            // disposed right after.
                            AndroidJavaObject activityObj = activityCls.GetStatic<AndroidJavaObject>("currentActivity");
                            activityObj.Call("openGooglePlayList", new System.Object[] { "株式会社リイカ" });
                            activityObj.Dispose();
                            activityCls.Dispose();

                        }

                        break;

                    // REVIEW ボタン
                    case Button.REVIEW:
                        if (!UnityEngine.Application.isEditor)
                        {
                            //! DevelopperInfoActivityを表示
                            AndroidJavaClass activityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                            AndroidJavaObject activityObj = activityCls.GetStatic<AndroidJavaObject>("currentActivity");
                            // Same pattern as PLAY_MORE, with a different Java method and
                            // argument.
                            activityObj.Call("openGooglePlayDetail", new System.Object[] { "jp.co.lanvivia.oyajikit" });
                            activityObj.Dispose();
                            activityCls.Dispose();
                        }
                        break;

                    // TWITTER ボタン
                    case Button.TWITTER:
                        // Opens a fixed address through Utils.OpenURL; there is no editor check in
                        // this case.
                        Utils.OpenURL("https://twitter.com/example_user");
                        break;


                    case Button.KANOJYO:
                        AndroidJavaClass activityCls2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject activityObj2 = activityCls2.GetStatic<AndroidJavaObject>("currentActivity");
                        // Creates a Java controller object with no constructor arguments, calls
                        // its show method with the activity, and then releases all three wrappers.
                        AndroidJavaObject gameFeatController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController", new System.Object[0]);
                        gameFeatController.Call("show", new System.Object[] { activityObj2 });
                        gameFeatController.Dispose();
                        activityCls2.Dispose();
                        activityObj2.Dispose();
                        break;

                    case Button.GAMEFEAT:
                        if (!UnityEngine.Application.isEditor)
                        {
                            AndroidJavaClass activityCls3 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                            AndroidJavaObject activityObj3 = activityCls3.GetStatic<AndroidJavaObject>("currentActivity");
                            // Calls a static showWall method on a Java plugin class, passing the
                            // activity; skipped in the editor like PLAY_MORE.
                            AndroidJavaClass wallPlugin = new AndroidJavaClass("com.amoad.amoadsdk.unity.WallPlugin");
                            wallPlugin.CallStatic("showWall", new System.Object[] { activityObj3 });
                            wallPlugin.Dispose();
                            activityCls3.Dispose();
                            activityObj3.Dispose();
                        }
                        break;
                }
                break;

            // 新規商品通知「初期化」
            case State.NEW_PACKAGE_MESSAGE_INIT:

                // タッチ音を演出する
                soundManager.PlaySeVo(SeVoId.SE_OPEN, false);
                // The ad view is kept hidden in all three notice states.
                adManager.setAPViewVisibility(false);
                // ダイアログ背景を暗転
                if (dialogFade.IsOpened())
                {
                    // The fade is closed only when it is open; for a chained notice, the
                    // background is already dark from the previous one.
                    dialogFade.Close();
                    EnqueueWait(dialogFade);
                }

                // 新規商品通知表示
                NewPackageInfo newPackageInfo = dataManager.GetNewPackageInfo(currentNewPackage);
                // currentNewPackage was set by the HasNewPackage call that led here.
                systemDialog = Utils.InstantiatePrefabComponent<SystemDialog>("Commons/SystemDialog", "Layers/Layer2");
                systemDialog.SetContents(newPackageInfo.GetDescriptions(), newPackageInfo.characterSize, newPackageInfo.lineSpace);
                // The close button reports Button.CLOSE through ButtonEventHandler.
                systemDialog.SetButton(null, "SystemButtons/CloseButton", 0, (int)Button.CLOSE, new ButtonObject.EventHandler(ButtonEventHandler));
                systemDialog.Open();
                EnqueueWait(systemDialog);

                SetNextState(State.NEW_PACKAGE_MESSAGE);
                break;

            // 新規商品通知
            case State.NEW_PACKAGE_MESSAGE:
                adManager.setAPViewVisibility(false);
                // 画面を開く
                switch (touched)
                {

                    //新規商品通知ダイアログクローズボタン
                    case Button.CLOSE:
                        // 新規商品通知フラグの更新
                        int newPackageFlg = PlayerPrefs.GetInt(PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1, 0);

                        // Marks this package as seen: package 2 adds the value 4 (bit 2); the &
                        // 0x1F keeps the shift within 0–31, so index 33 lands on bit 1, like index
                        // 1.
                        newPackageFlg |= (1 << (currentNewPackage & 0x1F));
                        // The updated mask goes straight to HasNewPackage; if another released
                        // package is unseen, the current dialog is destroyed and INIT opens the
                        // next one over the still-dark background; otherwise the background
                        // brightens and the dialog closes.
                        PlayerPrefs.SetInt(PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1, newPackageFlg);

                        // 新規商品通知が残っている場合
                        if (HasNewPackage(newPackageFlg))
                        {
                            // 現新規商品通知ダイアログを破棄
                            Utils.Destroy(systemDialog);

                            // 状態遷移
                            SetNextState(State.NEW_PACKAGE_MESSAGE_INIT);
                        }
                        else
                        {
                            //! 新規商品通知画面を閉じる音を演出する
                            soundManager.PlaySeVo(SeVoId.SE_CLOSE, false);

                            //! ダイアログ背景を明転
                            dialogFade.Open(true);
                            EnqueueWait(dialogFade);

                            //! 新規商品通知表示を閉じる
                            systemDialog.Close();
                            EnqueueWait(systemDialog);

                            // The dialog is destroyed one state later, in
                            // NEW_PACKAGE_MESSAGE_FINAL.
                            SetNextState(State.NEW_PACKAGE_MESSAGE_FINAL);
                        }

                        break;
                }
                break;

            // 新規商品通知終了
            case State.NEW_PACKAGE_MESSAGE_FINAL:
                adManager.setAPViewVisibility(false);
                // 新規商品通知ダイアログ破棄
                Utils.Destroy(systemDialog);
                // Returns to MAIN_INIT, which restarts the blink and shows the ad view.
                SetNextState(State.MAIN_INIT);
                break;

            // シーン遷移初期化
            case State.CHANGE_SCENE_INIT:

                // シーンフェードクローズ
                sceneFade.Close();
                EnqueueWait(sceneFade);
                SetNextState(State.CHANGE_SCENE);
                break;

            // ゲーム開始
            case State.CHANGE_SCENE:
                // Hands over the MainScene built in MAIN.
                sceneManager.ChangeScene(nextScene);
                break;
        }
    }

    /// <summary>
    /// 後始末
    /// </summary>
    protected override void PostProc()
    {

        // touched is cleared after each pass, so a tap is acted on at most once, and only by the
        // state current when Proc next runs.
        base.PostProc();

        // メニューボタン選択情報を破棄
        touched = Button.NONE;
    }

    /// <summary>
    /// ビットフラグから新規商品通知の有無を求める
    /// </summary>
    /// <returns>true 新規フラグがONの商品があった場合。</returns>
    /// <param name="bitFlg">チェックするビットフラグ</param>
    private bool HasNewPackage(int bitFlg)
    {

        // Scans packages in index order and stops at the first released one whose bit is clear,
        // storing its index in currentNewPackage; for example, with mask 0b101 and packages 0–3
        // all released, it returns true with index 1. Unreleased packages are skipped whatever
        // their bit; if none qualifies, currentNewPackage is left unchanged and false is returned.
        int num = dataManager.GetNewPackageInfoNum();
        for (int i = 0; i < num; i++)
        {

            NewPackageInfo newPackageInfo = dataManager.GetNewPackageInfo(i);
            if (newPackageInfo.isReleased == false)  // 発売前の場合
			{
                continue;
            }

            // Uses the same & 0x1F as the writer, so reading and writing use the same bit for each
            // index.
            int flg = (bitFlg >> (i & 0x1F)) & 1;
            if (flg == 0)  // OFFの場合
			{

                currentNewPackage = i;
                return true;
            }
        }

        return false;
    }
}
