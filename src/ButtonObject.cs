/*
 * Turns the OnTouchBegan, OnTouchMoved and OnTouchEnded messages that InputManager sends to a
 * touched object into calls to every registered handler, passing this button and the touch phase.
 */
using UnityEngine;

/// <summary>
/// ボタンオブジェクト
/// </summary>
public class ButtonObject : MonoBehaviour {

	public enum TouchEvent {
		BEGAN,
		MOVED,
		ENDED
	}

	public delegate void EventHandler(ButtonObject button, TouchEvent touchEvent);

	public int id;

	private EventHandler eventHandler;

	public void RegisterEventHandler(EventHandler eventHandler) {
		// Handlers accumulate, and nothing here removes them.
		this.eventHandler += eventHandler;
	}

	void OnTouchBegan() {
		Notify(TouchEvent.BEGAN);
	}

	void OnTouchMoved() {
		Notify(TouchEvent.MOVED);
	}

	void OnTouchEnded() {
		Notify(TouchEvent.ENDED);
	}

	private void Notify(TouchEvent touchEvent) {
		if (eventHandler != null) {
			eventHandler(this, touchEvent);
		}
	}
}
