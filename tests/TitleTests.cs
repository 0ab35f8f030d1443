using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests {

	[Fact]
	public void StartOpensTitle() {
		Play play = new Play(Play.ALL_READ);
		string output = play.Output();
		Assert.Contains("sound: stop", output);
		Assert.Contains("setAPViewVisibility(True)", output);
		// The fade starts fully transparent.
		Assert.Equal(0f, Player.Find("SceneFade").renderer.material.color.a);
		float alpha = Player.Find("TouchToStart").renderer.material.color.a;
		Player.Run(5);
		// The prompt blinks, so its alpha must change within 5 frames.
		Assert.NotEqual(alpha, Player.Find("TouchToStart").renderer.material.color.a);
	}

	[Fact]
	public void TapOnScreenStartsMainScene() {
		Play play = new Play(Play.ALL_READ);
		play.Tap("TitleButton");
		Assert.Contains("sound: play SE_DECIDE", play.Output());
		Assert.Null(Player.Find("TitleButton"));
		Assert.NotNull(Player.Find("MAIN"));
	}

	[Fact]
	public void NewPackagesShownInTurnUntilRead() {
		// Empty prefs mean no package has been read, so the dialog appears.
		Play play = new Play("");
		Assert.Equal("新しいキットが\n発売されました！", Play.Text("SystemDialog"));
		Assert.Equal(0.5f, Player.Find("SystemDialog").GetComponent<TextMesh>().characterSize);
		Assert.Equal(1.2f, Player.Find("SystemDialog").GetComponent<TextMesh>().lineSpacing);
		// The AP view stays hidden until the last dialog is closed.
		Assert.DoesNotContain("setAPViewVisibility", play.Output());

		// the unreleased second package is skipped
		play.Tap("CloseButton");
		Assert.Equal("追加パック\n好評発売中", Play.Text("SystemDialog"));
		play.Tap("CloseButton");
		Assert.Null(Player.Find("SystemDialog"));
		Assert.Contains("setAPViewVisibility(True)", play.Output());
		Assert.Contains(TitleScene.PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1 + "=5", File.ReadAllText(play.prefsPath));

		// Loading the saved prefs again must show no dialog.
		new Play(File.ReadAllText(play.prefsPath));
		Assert.Null(Player.Find("SystemDialog"));
	}

	[Fact]
	public void MenuButtonsReachAndroidAndTwitter() {
		Play play = new Play(Play.ALL_READ);
		play.Output();
		play.Tap("TitleMenuButton", 1);
		play.Tap("TitleMenuButton", 2);
		play.Tap("TitleMenuButton", 3);
		play.Tap("GameFeatButton");
		// One line per tap, in tap order; TrimEnd drops the final newline so Split yields no empty
		// entry.
		Assert.Equal(new[] {
			"android: com.unity3d.player.UnityPlayer.currentActivity.openGooglePlayList(株式会社リイカ)",
			"android: com.unity3d.player.UnityPlayer.currentActivity.openGooglePlayDetail(jp.co.lanvivia.oyajikit)",
			"url: https://twitter.com/example_user",
			"android: com.amoad.amoadsdk.unity.WallPlugin.showWall(com.unity3d.player.UnityPlayer.currentActivity)",
		}, play.Output().TrimEnd().Split('\n'));
	}
}
