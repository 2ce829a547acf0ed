/*
 * Shows one selectable character in a menu. Init builds a private camera and RenderTexture that
 * draw a ninja model on the Display layer into the UI texture. Each display's model and camera sit
 * at their own height, 128 units apart, and the far clip plane is 20. InitGoldGet must run after
 * Init, because Init fetches the singletons it reads; it sets the button to Selected, Select,
 * Locked or a gold price. OnBtnClick then buys or selects through changeCharacter, and Show and
 * Hide switch the camera and model on and off.
 */
using System;
using UnityEngine;

public class CharacterDisplay : MonoBehaviour
{
	public Action<int> changeCharacter;

	public UITexture display;

	public UILabel ninjaName;
	public UILabel btnText;
	public UISprite btnBg;
	
	public GameObject gold;
	public UILabel goldNum;

	public GameObject redPoint;

	private GameObject mCam;
	private GameObject mNinja;

	private int mI;
	private int mGold;

	private bool mHasInit;
	private PrefsManager mPrefs;
	private AudioManager mAudio;
	private UIMain mUIMain;

	/// <summary>
	/// i is zero-based. After the increment it is one-based, so each display gets its own camera
	/// name and is stacked 128 units apart in Y.
	/// </summary>
	public void Init(int i, UIEventListener target)
	{
		if (!mHasInit)
		{
			mHasInit = true;
			mPrefs = PrefsManager.Instance;
			mAudio = AudioManager.Instance;
			mUIMain = UIMain.Instance;
		}

		mI = i;
		i++;

		// A new texture and camera are made on every call, sized to the display widget, with a
		// 16-bit depth buffer.
		var rt = new RenderTexture(display.width, display.height, 16, RenderTextureFormat.ARGB32);
		rt.useMipMap = false;
		mCam = new GameObject("DisplayCamera_" + i);
		var cam = mCam.AddComponent<Camera>();
		cam.clearFlags = CameraClearFlags.Color;
		// (1,1,1,0) times 0.3 gives grey (0.3,0.3,0.3) with alpha 0, so the model's background
		// stays transparent.
		cam.backgroundColor = new Color(1, 1, 1, 0) * 0.3f;
		cam.cullingMask = LayerMask.GetMask("Display");
		cam.fieldOfView = 10;
		cam.farClipPlane = 20;
		cam.depth = -2;
		cam.targetTexture = rt;
		cam.useOcclusionCulling = false;
		cam.ResetAspect();
		// i was incremented above, so i - 1 is the original zero-based index; for i = 0 this loads
		// NinjaList[0], placed at Y 128, with the camera at Y 129.2 and Z -6.
		mNinja = ResCenter.InstantiateRes(ResPath.DISPLAY + Name.NINJA + Data.NinjaList[i - 1].id.ToD2());
		mNinja.transform.SetEulerAngles(180 * Vector3.up).SetPosY(i * 128);
		mCam.transform.SetPos(new Vector3(0, i * 128 + 1.2f, -6));
		if (Phone.IsLittlePhone)
		{
			mNinja.GetComponent<Animator>().enabled = false;
		}

		display.mainTexture = rt;
		GetComponent<EventTransmiter>().target = target;
		btnBg.GetComponent<EventTransmiter>().target = target;

		// Every display starts hidden until Show is called.
		Hide();
	}

	private void OnClick()
	{
		// Only characters 1 and 2 open the locked panel; while they are locked, InitGoldGet
		// disables their button collider and shows no price.
		if (mI == 1 || mI == 2)
		{
			if (!mPrefs.characterUnlock[mI])
			{
				mUIMain.uiCharacter.ShowUILocked(mI);
			}
		}
	}

	public void InitGoldGet()
	{
		redPoint.Active(false);
		// The current character is dimmed to half alpha, and its button is disabled so it can't be
		// picked again.
		if (mI == mPrefs.curCharacter)
		{
			display.alpha = 0.5f;
			btnBg.SetSprite("BT_gray");
			btnBg.collider.enabled = false;
			btnText.ActiveGO(true);
			btnText.SetText("Selected");
			gold.Active(false);
		}
		else
		{
			display.alpha = 1;
			btnBg.SetSprite("button_green");
			btnBg.collider.enabled = true;
			if (mPrefs.characterUnlock[mI])
			{
				// The red point marks an unlocked character 1 or 2 whose clicked flag is still
				// false.
				if (mI == 1 && !mPrefs.hasNinja1Clicked)
				{
					redPoint.Active(true);
				}
				else if (mI == 2 && !mPrefs.hasNinja2Clicked)
				{
					redPoint.Active(true);
				}
				btnText.ActiveGO(true);
				btnText.SetText("Select");
				gold.Active(false);
			}
			else
			{
				if (mI == 1 || mI == 2)
				{
					btnBg.SetSprite("button_jiesuan01");
					btnBg.collider.enabled = false;
					btnText.ActiveGO(true);
					btnText.SetText("Locked");
					gold.Active(false);
				}
				else
				{
					btnText.ActiveGO(false);
					gold.Active(true);
					// The cost is cached in mGold, so Buy charges exactly the amount shown.
					mGold = Data.NinjaList[mI].cost;
					goldNum.SetText(mGold);
				}
			}
		}

		ninjaName.SetText(Data.NinjaList[mI].name);
	}

	public void OnBtnClick()
	{
		// Whether the gold price is visible alone decides between buying and selecting.
		if (gold.activeInHierarchy)
		{
			Buy();
		}
		else
		{
			redPoint.Active(false);
			Tools.ExecuteAction(changeCharacter, mI);
		}
	}

	private void Buy()
	{
		// AddGold gets a negative amount; when it returns false, nothing is unlocked and the store
		// opens.
		if (mPrefs.AddGold(-mGold))
		{
			// mI + 1 logs the one-based character number.
			Flurry.LogOnceEvent(FlurryKey.PURCHASE, FlurryKey.PURCHASE_NINJA, mI+1);
			mPrefs.UnlockCharacter(mI);
			// Hiding the price makes the next OnBtnClick select instead of buy.
			gold.Active(false);
			Tools.ExecuteAction(changeCharacter, mI);
			mAudio.PlaySound(Audio.UNLOCK);
		}
		else
		{
			mUIMain.ShowUIStore();
		}
	}

	public void Hide()
	{
		Tools.Active(mCam, false);
		Tools.Active(mNinja, false);
	}

	public void Show()
	{
		Tools.Active(mCam, true);
		Tools.Active(mNinja, true);
	}
}
