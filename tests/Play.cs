using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Boots the game through the Player with saved values of its own, and keeps what the stand-ins print.
public class Play {

	// Saved values with every new package read, so that the title shows no notice.
	public static readonly string ALL_READ = TitleScene.PLAYER_PREFS_KEY_NEW_PACKAGE_FLG_1 + "=5\n";

	public readonly string prefsPath = Path.GetTempFileName();

	private readonly StringWriter output = new StringWriter();

	public Play(string prefs) {
		File.WriteAllText(prefsPath, prefs);
		Console.SetOut(output);
		Player.Boot(prefsPath);
	}

	// What was printed since the last call.
	public string Output() {
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	public void Tap(string name, int n = 1) {
		Player.Touch(name, n, 0f);
		Player.Run(Player.SETTLE_FRAMES);
	}

	public static string Text(string name, int n = 1) {
		return Player.Find(name, n).GetComponent<TextMesh>().text;
	}
}
