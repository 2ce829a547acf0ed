/*
 * Moves thumb with a press and drag on this object, clamped to radius around the object's screen
 * position. The offset is reported as a fraction of radius through onDrag, and isDrag reports
 * press and release. Only the touch that began the press moves the thumb.
 */
using System;
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	//setting
	public Action<Vector2> onDrag;
	public Action<bool> isDrag;
	public Transform thumb;
	public float radius = 64;
	
	//control
	Vector2 mCenterPos = Vector2.zero;
	Vector2 mTouchPos = Vector2.zero;
	int mTouchID = 4444;

	void Awake()
	{
		// The centre is read once, so moving the joystick afterwards keeps the old centre.
		mCenterPos = FindObjectOfType<UICamera>().camera.WorldToScreenPoint(transform.position);
	}

	void OnPress(bool isPressed)
	{
        if (isPressed)
		{
			mTouchID = UICamera.currentTouchID;
			MoveThumb();
		}
		else
		{
			mTouchID = 4444;
			
			thumb.localPosition = Vector2.zero;
		}
		if (isDrag != null)
			isDrag(isPressed);
	}
	
	void OnDrag (Vector2 delta) 
	{
		if (UICamera.currentTouchID == mTouchID)
		{
			MoveThumb();
		}
	}

	void MoveThumb()
	{
		mTouchPos = (UICamera.currentTouch.pos - mCenterPos)*Phone.XScale; 
		if(mTouchPos.sqrMagnitude>radius*radius)
		{
			// With radius 64 and a scaled offset of (100, 0), the thumb stops at (64, 0) and
			// onDrag receives (1, 0).
			mTouchPos = mTouchPos.normalized*radius;
		}
		thumb.localPosition = mTouchPos;
		if (onDrag != null) 
			onDrag.Invoke(mTouchPos/radius);
	}
}
