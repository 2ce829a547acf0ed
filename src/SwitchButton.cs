/*
 * Toggles an ON/OFF switch; Init flips only when the flag differs from the state, which starts as
 * on.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour
{
	public Transform thumb;
	public UILabel text;
	public UISprite bg;
	public string onSprite;
	public string offSprite;
	private bool mIsOn = true;

	public void Init(bool flag)
	{
		if (mIsOn != flag)
		{
			mIsOn = flag;
			Switch();
		}
	}

	private void OnClick()
	{
		mIsOn = !mIsOn;
		Switch();
	}

	private void Switch()
	{
		if (mIsOn)
		{
			text.SetText("ON");
			bg.SetSprite(onSprite);
		}
		else
		{
			text.SetText("OFF");
			bg.SetSprite(offSprite);
		}
		// Subtracting 2x negates x, mirroring across the centre: a thumb at 20 moves to -20.
		thumb.localPosition -= new Vector3(2 * thumb.localPosition.x, 0, 0);
		text.transform.localPosition -= new Vector3(2 * text.transform.localPosition.x, 0, 0);
	}
}
