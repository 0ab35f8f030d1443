/*
 * After Play, fades the renderer's alpha up and down on every frame.
 */
using UnityEngine;

/// <summary>
/// α点滅アニメーション
/// </summary>
public class AlphaBlinkAnimation : MonoBehaviour {

	// 点滅周期（秒）
	private const float PERIOD = 1f;

	private bool playing;

	private float time;

	public void Play() {
		playing = true;
		time = 0f;
	}

	void Update() {
		if (playing) {
			time += Time.deltaTime;
			Color color = renderer.material.color;
			// One PERIOD runs the alpha 0→1→0; for example, at 0.5 s the alpha is 1.
			color.a = Mathf.PingPong(time * 2f / PERIOD, 1f);
			renderer.material.color = color;
		}
	}
}
