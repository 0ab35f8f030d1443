// Stand-in for Unity's runtime services: resources, saved values, input, physics, screen, time, math.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	// Loads from the Resources folder beside the program: .prefab text, .bytes data, anything else a clip.
	public static class Resources {
		public static Object Load(string path) {
			string full = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string file = Directory.GetFiles(System.IO.Path.GetDirectoryName(full), System.IO.Path.GetFileName(full) + ".*").FirstOrDefault();
			string name = System.IO.Path.GetFileName(path);
			switch (file == null ? null : System.IO.Path.GetExtension(file)) {
			case null: return null;
			case ".prefab": return new GameObject(name, false) { prefab = File.ReadAllLines(file) };
			case ".bytes": return new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			default: return new AudioClip { name = name };
			}
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// A prefab's first line is the root, each line starting with a space a child of it:
		// "Name Component … field=value …"; a value names an object of the prefab, or is a number, bool or text.
		internal static GameObject Build(string[] lines) {
			string[] rows = lines.Where(l => l.Trim() != "").ToArray();
			List<GameObject> objects = new List<GameObject>();
			foreach (string line in rows) {
				GameObject gameObject = new GameObject(line.Trim().Split(' ')[0]);
				if (line.StartsWith(" ")) gameObject.transform.parent = objects[0].transform;
				objects.Add(gameObject);
			}
			for (int i = 0; i < objects.Count; i++) {
				foreach (string word in rows[i].Trim().Split(' ').Skip(1).Where(w => !w.Contains('='))) {
					objects[i].AddComponent(AppDomain.CurrentDomain.GetAssemblies()
						.Select(a => a.GetType(word) ?? a.GetType("UnityEngine." + word)).First(t => t != null));
				}
			}
			for (int i = 0; i < objects.Count; i++) {
				foreach (string[] pair in rows[i].Split(' ').Where(w => w.Contains('=')).Select(w => w.Split('='))) {
					Component component = objects[i].components.First(c => c.GetType().GetField(pair[0]) != null);
					System.Reflection.FieldInfo field = component.GetType().GetField(pair[0]);
					GameObject named = objects.Find(o => o.name == pair[1]);
					field.SetValue(component, field.FieldType == typeof(GameObject) ? named
						: typeof(Component).IsAssignableFrom(field.FieldType) ? named.GetComponent(field.FieldType)
						: Convert.ChangeType(pair[1], field.FieldType, CultureInfo.InvariantCulture));
				}
			}
			return objects[0];
		}
	}

	// Done from the next frame on.
	public class AsyncOperation {
		private int frame = Time.frameCount;
		public bool isDone { get { return Time.frameCount > frame; } }
	}

	// Keeps its values in a text file of key=value lines.
	public static class PlayerPrefs {
		// Set by the host: the file of this run.
		public static string path = "playerprefs.txt";
		private static string loadedPath;
		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values() {
			if (loadedPath != path) {
				loadedPath = path;
				values = !File.Exists(path) ? new Dictionary<string, int>() : File.ReadAllLines(path)
					.Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0].Trim(), l => int.Parse(l.Split('=')[1]));
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	// The host sets the button and position of each frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool buttonDown, button, buttonUp;

		public static bool GetMouseButtonDown(int index) { return buttonDown; }
		public static bool GetMouseButton(int index) { return button; }
		public static bool GetMouseButtonUp(int index) { return buttonUp; }
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	// No geometry: a ray hits the collider the host points at, if it is in the scene, active, enabled and in the mask.
	public static class Physics {
		public static Collider pointed;

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit { collider = pointed };
			return pointed != null && pointed.enabled && Engine.objects.Contains(pointed.gameObject)
				&& pointed.gameObject.activeInHierarchy && (layerMask & 1 << pointed.gameObject.layer) != 0;
		}
	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public static class Time {
		public static float deltaTime = 1f / 30f;
		public static int frameCount;
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float PingPong(float t, float length) { return length - Math.Abs(t % (2f * length) - length); }

		public static float MoveTowards(float current, float target, float maxDelta) {
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	// A device build: not the editor. Opened URLs are printed.
	public static class Application {
		public static bool isEditor = false;
		public static string streamingAssetsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static void OpenURL(string url) { Console.WriteLine("url: " + url); }
	}
}
