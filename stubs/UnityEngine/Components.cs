// Stand-in for Unity's built-in components and assets; what reaches the host (sound) is printed.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Material {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture2D mainTexture;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		// Takes PNG data: reads its size from the header, draws nothing.
		public bool LoadImage(byte[] data) {
			if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') {
				return false;
			}
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour {
		public float orthographicSize = 400f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main {
			// Looks up the object named Main Camera, whereas Unity uses the MainCamera tag.
			get { return GameObject.Find("Main Camera").GetComponent<Camera>(); }
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
	}

	public class TextMesh : Component {
		public string text;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
	}

	public class AudioClip : Object { }

	public class TextAsset : Object {
		public byte[] bytes;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// Stays true until Stop is called, whereas in Unity it turns false once a non-looping clip
		/// ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("sound: play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() {
			Console.WriteLine("sound: stop" + (isPlaying ? " " + clip.name : ""));
			isPlaying = false;
		}
	}
}
