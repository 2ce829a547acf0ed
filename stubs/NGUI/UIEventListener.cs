// Stand-in for NGUI's UIEventListener and UICamera: delegates raised from the OnClick/OnPress/OnDrag... messages the host sends; the current touch the host sets.
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate (GameObject go);
	public delegate void BoolDelegate (GameObject go, bool state);
	public delegate void VectorDelegate (GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragEnd;

	void OnClick () { if (onClick != null) onClick(gameObject); }
	void OnPress (bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDragStart () { if (onDragStart != null) onDragStart(gameObject); }
	void OnDrag (Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDragEnd () { if (onDragEnd != null) onDragEnd(gameObject); }
}

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public Vector2 pos;
	}

	// Set by the host before it sends a touch's messages (-1 is the mouse, 0.. fingers).
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
