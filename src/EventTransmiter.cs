/*
 * Forwards the click, press and drag events this object receives to the matching delegates on
 * target, passing this object rather than target's as the sender and skipping delegates that are
 * null.
 */
using UnityEngine;

public class EventTransmiter : MonoBehaviour {

	public UIEventListener target;//设置监听器

	void OnClick() {
		if(target.onClick != null)
			target.onClick(this.gameObject);
	}
	
	void OnPress(bool isPressed) {
		if(target.onPress != null)
			target.onPress(this.gameObject, isPressed);
	}
	
	void OnDragStart() {
		if(target.onDragStart != null)
			target.onDragStart(gameObject);
	}

	void OnDrag(Vector2 delta) {
		if(target.onDrag != null)
			target.onDrag(this.gameObject, delta);
	}
	
	void OnDragEnd() {
		if(target.onDragEnd != null)
			target.onDragEnd(this.gameObject);
	}
}
