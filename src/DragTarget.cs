/*
 * Relays the click, press and drag messages this object receives to the matching delegates on
 * target, passing this object as the sender; any delegate left unset is skipped.
 */
using UnityEngine;

public class DragTarget : MonoBehaviour
{
	public UIEventListener target;

	private void OnClick()
	{
		if (target.onClick != null)
		{
			target.onClick(gameObject);
		}
	}

	private void OnPress(bool isPressed)
	{
		if (target.onPress != null)
		{
			target.onPress(gameObject, isPressed);
		}
	}

	private void OnDragStart()
	{
		if (target.onDragStart != null)
		{
			target.onDragStart(gameObject);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (target.onDrag != null)
		{
			target.onDrag(gameObject, delta);
		}
	}

	private void OnDragEnd()
	{
		if (target.onDragEnd != null)
		{
			target.onDragEnd(gameObject);
		}
	}
}
