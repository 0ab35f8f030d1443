/*
 * Helpers over Unity objects. They instantiate prefabs from Resources/Prefabs under a parent given
 * by path or by transform, load textures from StreamingAssets image files, destroy whole
 * GameObjects, and change the layer or collider state across a hierarchy.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// ユーティリティクラス
/// </summary>
public static class Utils {

	/// <summary>
	/// Resources/Prefabs のプレハブを親（パス）の下に生成する
	/// </summary>
	public static GameObject InstantiatePrefab(string path, string parentPath) {
		// GameObject.Find returns null for a missing path, and .transform then throws.
		return InstantiatePrefab(path, GameObject.Find(parentPath).transform);
	}

	public static GameObject InstantiatePrefab(string path, Transform parent = null) {
		// Resources.Load returns null for an unknown path, and Instantiate then throws.
		GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/" + path));
		// Setting parent keeps the world position, and a null parent leaves the object at the
		// root.
		gameObject.transform.parent = parent;
		return gameObject;
	}

	public static T InstantiatePrefabComponent<T>(string path, string parentPath) where T : Component {
		return InstantiatePrefab(path, parentPath).GetComponent<T>();
	}

	public static T InstantiatePrefabComponent<T>(string path, Transform parent = null) where T : Component {
		return InstantiatePrefab(path, parent).GetComponent<T>();
	}

	/// <summary>
	/// StreamingAssets の画像ファイルからテクスチャを作る
	/// </summary>
	public static Texture2D CreateTextureFromImgFile(string fileName) {
		// The 2×2 size is only a starting size, because LoadImage resizes the texture to the
		// image.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, fileName)));
		return texture;
	}

	/// <summary>
	/// オブジェクト（コンポーネントならその GameObject）を破棄する
	/// </summary>
	public static void Destroy(Object obj) {
		// Unity's == treats destroyed objects as null, so a second release is skipped.
		if (obj != null) {
			// A component is replaced by its GameObject, so the whole prefab instance is removed.
			Object.Destroy(obj is Component ? ((Component)obj).gameObject : obj);
		}
	}

	public static void SetRenderersLayer(Transform transform, int layer) {
		// GetComponentsInChildren skips inactive objects by default, so this and
		// SetCollidersEnabled change only active ones.
		foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>()) {
			renderer.gameObject.layer = layer;
		}
	}

	public static void SetCollidersEnabled(Transform transform, bool enabled) {
		foreach (Collider collider in transform.GetComponentsInChildren<Collider>()) {
			collider.enabled = enabled;
		}
	}

	public static void OpenURL(string url) {
		Application.OpenURL(url);
	}
}
