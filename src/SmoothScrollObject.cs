/*
 * Keeps a released drag gliding. On each frame after release it moves by velocity and then
 * multiplies velocity by 0.8. Once the step falls below 1, it stops and notifies its own handlers.
 * A new touch or Reset cancels the glide.
 */
using UnityEngine;

/// <summary>
/// スムーズスクロールオブジェクト（離した後も惰性で進む）
/// </summary>
public class SmoothScrollObject : ScrollObject {

	public enum SmoothScrollEvent {
		ENDED
	}

	public delegate void SmoothEventHandler(SmoothScrollEvent smoothScrollEvent);

	// 1 フレームごとの減速率
	private const float DECELERATION = 0.8f;

	// 惰性の終わる速さ
	private const float STOP_VELOCITY = 1f;

	private bool gliding;

	private SmoothEventHandler smoothEventHandler;

	public void RegisterEventHandler(SmoothEventHandler smoothEventHandler) {
		this.smoothEventHandler += smoothEventHandler;
	}

	public override void Reset() {
		base.Reset();
		gliding = false;
	}

	protected override void OnTouchBegan() {
		gliding = false;
		base.OnTouchBegan();
	}

	protected override void OnTouchEnded() {
		base.OnTouchEnded();
		gliding = true;
	}

	void Update() {
		if (!gliding) {
			return;
		}
		Move(velocity);
		velocity *= DECELERATION;
		// A last step of 10 glides for 11 frames, about 45.7 units in total, before stopping.
		if (Mathf.Abs(velocity) < STOP_VELOCITY) {
			gliding = false;
			if (smoothEventHandler != null) {
				smoothEventHandler(SmoothScrollEvent.ENDED);
			}
		}
	}
}
