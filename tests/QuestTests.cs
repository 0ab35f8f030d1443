using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests {

	// Quests 1 to 5 not cleared, 6 cleared, 7 in a state listed on neither tab.
	private const string STATES = "QUEST_STATE_1=1\nQUEST_STATE_2=1\nQUEST_STATE_3=1\nQUEST_STATE_4=1\nQUEST_STATE_5=1\nQUEST_STATE_6=2\nQUEST_STATE_7=3\n";

	/// <summary>
	/// The quest states are appended to the all-read prefs, so no package dialog is waiting when
	/// the title is tapped.
	/// </summary>
	private static Play OpenQuestScreen(string states) {
		Play play = new Play(Play.ALL_READ + states);
		play.Tap("TitleButton");
		play.Tap("QUEST");
		return play;
	}

	private static string[] ListedTitles() {
		// Only titles under a QuestButton count, so the dialog's own title is never picked up.
		return Engine.objects.Where(o => o.name == "Title" && o.transform.parent.gameObject.name == "QuestButton")
			.Select(o => o.GetComponent<TextMesh>().text).ToArray();
	}

	private static float ScrollY() {
		return Player.Find("Contents").transform.localPosition.y;
	}

	[Fact]
	public void MainMenuLeadsToQuestScreenAndBack() {
		Play play = new Play(Play.ALL_READ);
		play.Tap("TitleButton");
		// Drains earlier output so the next check covers only the MAIN tap, which is silent while
		// already on main.
		play.Output();
		play.Tap("MAIN");
		Assert.Equal("", play.Output());
		play.Tap("QUEST");
		Assert.Contains("sound: play SE_DECIDE", play.Output());
		Assert.NotNull(Player.Find("QuestTabMenu"));
		play.Tap("QUEST");
		Assert.Equal("", play.Output());
		play.Tap("MAIN");
		Assert.Null(Player.Find("QuestTabMenu"));
		Assert.NotNull(Player.Find("MAIN"));
	}

	[Fact]
	public void BgmNotRestartedBetweenMainAndQuest() {
		Play play = OpenQuestScreen("");
		play.Tap("MAIN");
		// Output is never drained, so BGM_MAIN must start exactly once across title, main, quest
		// and back to main.
		Assert.Single(play.Output().Split('\n'), line => line.StartsWith("sound: play BGM_MAIN"));
	}

	[Fact]
	public void QuestsListedByTab() {
		Play play = OpenQuestScreen(STATES);
		// Only quests in state 1 are listed here; quest 7 appears on neither tab.
		Assert.Equal(new[] { "ネジ集め", "歯車の回収", "バネ探し", "コイル巻き", "電池探し" }, ListedTitles());
		Assert.Equal("ネジを10個集める", Play.Text("Description", 1));
		Assert.Equal("古い時計から\n歯車を取り出そう", Play.Text("Description", 2));
		Assert.Equal("ネジ×5 電池×1", Play.Text("Reward", 3));
		Assert.NotNull(Player.Find("ScrollBar"));

		play.Tap("ClearedTab");
		Assert.Equal(new[] { "大発明" }, ListedTitles());
		Assert.Null(Player.Find("ScrollBar"));
	}

	[Fact]
	public void DragScrollsAndQuestsIgnoreTapsWhileGliding() {
		Play play = OpenQuestScreen(STATES);
		play.Output();
		Player.Touch("QuestScroller", 1, 20f);
		// This tap lands while the list is still gliding and must not open a dialog.
		Player.Touch("QuestButton", 1, 0f);
		Player.Run(Player.SETTLE_FRAMES);
		Assert.DoesNotContain("SE_OPEN", play.Output());

		float y = ScrollY();
		// The drag of 20 plus the glide stays below the limit of 164.
		Assert.InRange(y, 20f, 163f);
		ScrollBar scrollBar = Player.Find("ScrollBar").GetComponent<ScrollBar>();
		// The bar travels 454 minus its height over the 164 of scroll range, e.g. at y = 164 it
		// sits at -180 - (454 - height).
		Assert.Equal(-180f - (454f - scrollBar.height) * y / 164f, scrollBar.transform.position.y, 3);

		play.Tap("QuestButton");
		Assert.Contains("sound: play SE_OPEN", play.Output());
	}

	[Fact]
	public void ScrollClampedAtBothEnds() {
		OpenQuestScreen(STATES);
		Player.Touch("QuestScroller", 1, 1000f);
		Player.Run(Player.SETTLE_FRAMES);
		// Five quests give a scroll range of 0 to 164.
		Assert.Equal(164f, ScrollY());
		Player.Touch("QuestScroller", 1, -1000f);
		Player.Run(Player.SETTLE_FRAMES);
		Assert.Equal(0f, ScrollY());
	}

	[Fact]
	public void ThreeQuestsDoNotScroll() {
		// Three quests fit without scrolling, so no bar is shown and drags do nothing.
		OpenQuestScreen("QUEST_STATE_1=1\nQUEST_STATE_2=1\nQUEST_STATE_3=1\n");
		Assert.Null(Player.Find("ScrollBar"));
		Player.Touch("QuestScroller", 1, 50f);
		Player.Run(Player.SETTLE_FRAMES);
		Assert.Equal(0f, ScrollY());
	}

	[Fact]
	public void QuestDialogOpensAndCloses() {
		Play play = OpenQuestScreen(STATES);
		Rect rect = Player.Find("ScissorScrollerCamera").GetComponent<Camera>().rect;
		Assert.Equal(0.19375f, rect.y, 5);
		Assert.Equal(0.595f, rect.height, 5);
		play.Output();

		play.Tap("QuestButton", 2);
		Assert.Contains("sound: play SE_OPEN", play.Output());
		QuestDialog dialog = Player.Find("QuestDialog").GetComponent<QuestDialog>();
		Assert.Equal("歯車の回収", dialog.title.text);
		Assert.Equal("古い時計から\n歯車を取り出そう", dialog.description.text);
		Assert.Equal("バネ×2", dialog.reward.text);
		Assert.NotNull(Player.Find("Stamp"));
		// Layer 15 buttons answer only while the scissor dialog flag is set.
		Assert.Equal(15, Player.Find("CloseButton").layer);

		play.Tap("CloseButton");
		Assert.Contains("sound: play SE_CLOSE", play.Output());
		Assert.Null(Player.Find("QuestDialog"));

		play.Tap("ClearedTab");
		play.Tap("QuestButton");
		Assert.NotNull(Player.Find("QuestDialog"));
		Assert.Null(Player.Find("Stamp"));
	}

	[Fact]
	public void Layer15ButtonAnswersOnlyWithScissorFlag() {
		new Play(Play.ALL_READ);
		GameObject gameObject = new GameObject("Button");
		gameObject.layer = 15;
		Physics.pointed = gameObject.AddComponent<BoxCollider>();
		int touches = 0;
		gameObject.AddComponent<ButtonObject>().RegisterEventHandler((button, touchEvent) => touches++);
		InputManager inputManager = new InputManager();
		// The button stays down for both calls, so only the flag differs between them.
		Input.buttonDown = true;
		inputManager.Proc();
		Assert.Equal(0, touches);
		inputManager.SetScissorDialogFlg(true);
		inputManager.Proc();
		// Input is static and is reset so it does not leak into other tests.
		Input.buttonDown = false;
		Assert.Equal(1, touches);
	}
}
