/*
 * Forwards press and release on this object's UISinglePress to GameManager TouchDown and TouchUp.
 */
using UnityEngine;

public class Ctrl : MonoBehaviour
{
	private GameManager mGame;
	
	private void Start() 
	{
		mGame = GameManager.Instance;
		GetComponent<UISinglePress>().onPress = OnTouch;
	}

	private void OnTouch(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			mGame.TouchDown();
		}
		else
		{
			mGame.TouchUp();
		}
	}
}
