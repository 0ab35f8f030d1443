// Stand-in for the host (the Unity player on the device): builds the boot scene, runs the frames and
// takes typed taps from standard input: tap NAME [N], drag NAME DY, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player {

	// Frames run after each command: enough for fades and glides to finish.
	public const int SETTLE_FRAMES = 90;

	// The boot scene, as the engine would load it, with saved values kept in prefsPath.
	public static void Boot(string prefsPath) {
		Engine.objects.Clear();
		PlayerPrefs.path = prefsPath;
		new GameObject("Main Camera").AddComponent<Camera>();
		Transform layers = new GameObject("Layers").transform;
		for (int i = 1; i <= 15; i++) {
			new GameObject("Layer" + i).transform.parent = layers;
		}
		new GameObject("GameMain").AddComponent<GameMain>();
		Run(SETTLE_FRAMES);
	}

	public static void Run(int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.RunFrame();
		}
	}

	// The nth (from 1) active object of that name.
	public static GameObject Find(string name, int n = 1) {
		return Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
	}

	// A finger put down on the object, moved by dy (if not 0), and lifted: one frame each.
	public static void Touch(string name, int n, float dy) {
		GameObject target = Find(name, n);
		if (target == null) {
			Console.WriteLine("no active object " + name);
		}
		Physics.pointed = target == null ? null : target.GetComponent<Collider>();
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Frame(true, true, false);
		if (dy != 0f) {
			Input.mousePosition.y += dy;
			Frame(false, true, false);
		}
		Frame(false, false, true);
		Input.buttonUp = false;
	}

	private static void Frame(bool down, bool held, bool up) {
		Input.buttonDown = down;
		Input.button = held;
		Input.buttonUp = up;
		Engine.RunFrame();
	}

	// The active objects, indented, with their texts, their y where not 0 and their alpha where not opaque.
	public static void Show(Transform transform, int depth) {
		GameObject gameObject = transform.gameObject;
		if (!gameObject.activeInHierarchy) {
			return;
		}
		TextMesh textMesh = gameObject.GetComponent<TextMesh>();
		Renderer renderer = gameObject.renderer;
		Console.WriteLine(new string(' ', depth * 2) + gameObject.name
			+ (textMesh != null && textMesh.text != null ? " \"" + textMesh.text.Replace("\n", " / ") + "\"" : "")
			+ (transform.localPosition.y != 0f ? " y=" + transform.localPosition.y.ToString("0.#", CultureInfo.InvariantCulture) : "")
			+ (renderer != null && renderer.material.color.a < 1f ? " alpha=" + renderer.material.color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""));
		foreach (Transform child in transform) {
			Show(child, depth + 1);
		}
	}

	static void Main(string[] args) {
		Boot(args.Length > 0 ? args[0] : "playerprefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words.Length == 0 ? "" : words[0]) {
			case "":
				continue;
			case "tap" when words.Length > 1:
				Touch(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, 0f);
				break;
			case "drag" when words.Length > 2:
				Touch(words[1], 1, float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "show":
				foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToArray()) {
					Show(root.transform, 0);
				}
				continue;
			default:
				Console.WriteLine("commands: tap NAME [N], drag NAME DY, show");
				continue;
			}
			Run(SETTLE_FRAMES);
		}
	}
}
