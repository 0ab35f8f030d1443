/*
 * Drag scroller. Touch messages move target vertically by the pointer's per-frame Y change,
 * clamped to between 0 and maxLimitY, and report the start and end of a drag to handlers. velocity
 * holds the last frame's change so that subclasses can continue the motion.
 */
using UnityEngine;

/// <summary>
/// スクロールオブジェクト（target を 0 ～ maxLimitY の間でドラッグする）
/// </summary>
public class ScrollObject : MonoBehaviour {

	public enum ScrollEvent {
		BEGAN,
		ENDED
	}

	public delegate void EventHandler(ScrollObject scrollObject, ScrollEvent scrollEvent);

	// スクロール対象
	public Transform target;

	public float maxLimitY;

	// 直前フレームの移動量
	protected float velocity;

	private float lastY;

	private EventHandler eventHandler;

	public void RegisterEventHandler(EventHandler eventHandler) {
		this.eventHandler += eventHandler;
	}

	/// <summary>
	/// 先頭に戻す
	/// </summary>
	public virtual void Reset() {
		velocity = 0f;
		target.localPosition = new Vector3(target.localPosition.x, 0f, target.localPosition.z);
	}

	protected void Move(float dy) {
		Vector3 position = target.localPosition;
		// For example, at y 95 with maxLimitY 100, a move of +10 stops at 100.
		position.y = Mathf.Clamp(position.y + dy, 0f, maxLimitY);
		target.localPosition = position;
	}

	protected virtual void OnTouchBegan() {
		lastY = Input.mousePosition.y;
		velocity = 0f;
		Notify(ScrollEvent.BEGAN);
	}

	protected virtual void OnTouchMoved() {
		// The change in screen pixels is applied directly as a local-position change.
		velocity = Input.mousePosition.y - lastY;
		lastY = Input.mousePosition.y;
		Move(velocity);
	}

	protected virtual void OnTouchEnded() {
		Notify(ScrollEvent.ENDED);
	}

	private void Notify(ScrollEvent scrollEvent) {
		if (eventHandler != null) {
			eventHandler(this, scrollEvent);
		}
	}
}
