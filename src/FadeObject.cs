/*
 * Drives a full-screen cover's alpha from AnimationObject's rate instead of scaling the cover.
 */
using UnityEngine;

/// <summary>
/// フェード制御オブジェクト（閉じると不透明）
/// </summary>
public class FadeObject : AnimationObject {

	/// <param name="animation">false ならすぐに開く。</param>
	public void Open(bool animation) {
		Open();
		if (!animation) {
			// Skips the fade: the next Apply shows the cover fully clear, and IsAnimating is
			// already false.
			rate = 1f;
		}
	}

	/// <summary>
	/// This replaces the base scaling and deactivation, so the cover stays active even when it is
	/// fully open.
	/// </summary>
	protected override void Apply() {
		Color color = renderer.material.color;
		color.a = 1f - rate;
		renderer.material.color = color;
	}
}
