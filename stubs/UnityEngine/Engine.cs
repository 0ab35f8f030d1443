// Stand-in for the engine's player loop: the scene's objects and one frame of Start/Update calls, run by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();

		public static void RunFrame() {
			Time.frameCount++;
			foreach (GameObject gameObject in objects.ToArray()) {
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					if (!behaviour.enabled || !gameObject.activeInHierarchy || !objects.Contains(gameObject)) continue;
					if (!behaviour.started) {
						behaviour.started = true;
						Object.Call(behaviour, "Start");
					}
					Object.Call(behaviour, "Update");
				}
			}
		}
	}
}
