/*
 * Follows one touch at a time: a second press while one is held is ignored, and only the release
 * and the drags of the touch that pressed are passed on to onPress and onDrag.
 */
using UnityEngine;

public class UISinglePress : UIEventListener
{
	bool mIsPressed = false;
	int mTouchID = 4444;
	
	void OnPress(bool isPressed)
	{
		if(isPressed && !mIsPressed)
		{
			mIsPressed = true;
			mTouchID = UICamera.currentTouchID;
			if(onPress != null)
				onPress(gameObject, isPressed);
		}
		else if(!isPressed && mIsPressed && UICamera.currentTouchID == mTouchID)
		{
			mIsPressed = false;
			mTouchID = 4444;
			if(onPress != null)
				onPress(gameObject, isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(UICamera.currentTouchID == mTouchID)
		{
			if(onDrag != null)
				onDrag(this.gameObject, delta);
		}
	}
}
