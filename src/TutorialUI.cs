/*
 * Runs the flip tutorial: a timed intro of hints, a panel that opens to show cam's RenderTexture,
 * then a press-and-release sequence that drives TutorialManager through TouchDown and TouchUp on
 * fixed timers. Each step sets mNeededPressState, and OnTouch checks every touch against it. A
 * wrong touch sets Time.timeScale to 0 with a warning, and a matching one sets it back to 1.
 * Because Invoke runs on scaled time, a freeze also holds back the next step. Hint and hand tweens
 * use SetUpdate(true), so they keep animating while time is frozen.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialUI : SceneSingleton<TutorialUI>
{
	public UIEventListener ctrl;

	public GameObject uiComplete;
	public Transform completeHint;
	public Transform completeBtn;

	public GameObject btnBack;

	private bool mIsTutorial;

	private float mStartTime;

	private bool mHasStart;

	private bool mHasEnd;

	private bool mNeededPressState;
	private bool mCurPressState;

	public Camera cam;
	public UITexture display;
	public UISprite bg2;
	public UIPanel panel;
	public Transform left;
	public Transform right;

	public Transform hand;
	public Transform hand2;

	public GameObject tutorial;

	public GameObject hint;
	public UILabel hint1;
	public UILabel hint2;
	public GameObject hint3;

	private Tweener mScrollTween;
	private Tweener mHandTween;
	private RenderTexture mRT;

	private GameMain mGameMain;
	private TutorialManager mTutorial;

	private int mScreenWidth;
	private int mScreenHeight;
	private int mW;
	private int mH;

	private bool mHasStartTutorial;
	private bool mHasLogged;

	private int mStep = 1;

	private void Start()
	{
		mGameMain = GameMain.Instance;
		mTutorial = TutorialManager.Instance;
		
		ctrl.onPress = OnTouch;
		
		Phone.Init();
		// The panel shows the game view at 74% of screen size, and the full size is 1.38 times
		// that, the same factor ScaleBig tweens to.
		mW = (Phone.ScaledWidth * 0.74f).ToEven();
		mH = (Phone.ScaledHeight * 0.74f).ToEven();
		mScreenWidth = (mW * 1.38f).ToEven();
		mScreenHeight = (mH * 1.38f).ToEven();
		bg2.SetDimensions(64, mH + 50);

		left.GetComponent<UISprite>().SetDimensions(90, mH + 122);
		right.GetComponent<UISprite>().SetDimensions(90, mH + 122);

		display.SetDimensions(mW, mH);
		var rt = mRT = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		rt.useMipMap = false;
		cam.targetTexture = rt;
		cam.ResetAspect();
		display.mainTexture = rt;

		// Without a GameMain, or once the game has started, the intro begins at once; otherwise it
		// waits for a call to the public StartTutorial.
		if (mGameMain == null || mGameMain.isGameStart)
		{
			StartTutorial();
		}

		// The back button appears only when a GameMain exists and this is not the first tutorial.
		btnBack.Active(mGameMain != null && !mGameMain.isFirstTutorial);

		if (PrefsManager.Instance != null)
		{
			if (PrefsManager.Instance.isFirstOpen)
			{
				Flurry.LogOnceEvent(FlurryKey.TUTORIAL, FlurryKey.FIRST_ENTER, FlurryKey.START);
			}
		}
	}

	protected override void OnDestroy()
	{
		Tools.KillTweens(mScrollTween, mHandTween);
		Destroy(mRT);
		base.OnDestroy();
	}

	/// <summary>
	/// Runs only once per instance; mHasStartTutorial blocks a second call (from Start or
	/// elsewhere) from scheduling the intro twice.
	/// </summary>
	public void StartTutorial()
	{
		if (mHasStartTutorial) return;
		mHasStartTutorial = true;

		// The intro fires HintStep1 at 0.5 s, HintStep2 at 3.0 s, Open at 5.5 s, ScaleBig at 6.0 s
		// and TutorialBegin at 6.5 s of scaled time.
		const float _STEP_0 = 0.5f;
		float time = _STEP_0;

		Invoke("HintStep1", time);
		time += 2.5f;

		Invoke("HintStep2", time);
		time += 2.5f;
		
		Invoke("Open", time);
		time += 0.5f;

		Invoke("ScaleBig", time);
		time += 0.5f;

		Invoke("TutorialBegin", time);
	}

	private void HintStep1()
	{
		ShowHint1((mGameMain != null && mGameMain.isFirstTutorial) ? "Welcome to Ninja Class!" : "Welcome back to Ninja Class!");
	}

	private void HintStep2()
	{
		ShowHint1("I'll teach you how to do a perfect flip.");
	}

	private void HintStep3()
	{
		ShowHint1("Now try it by yourself. Take it easy!");
		Invoke("CloseTutorial", 2.5f);
	}

	public void ShowWellDone()
	{
		if (mIsTutorial)
		{
			ShowHint1("Well done!");
		}
	}

	private void TutorialBegin()
	{
		mIsTutorial = true;
		ShowHint1("First, press and hold anywhere.");
		mStep = 1;
		mHasLogged = false;
		HandOn();
	}

	private void Open()
	{
		HideHint();
		var x = 0f;
		panel.ActiveGO(true);
		// x runs linearly from 0 to 1 over 0.3 s. bg2 widens from 64 to mW + 94 and the clip from
		// 2 to mW + 32, while the sides move out from ±32 by half the added width; at the end the
		// clip is set to mW × 1.4.
		mScrollTween = DOTween.To(() => x, a => { x = a; }, 1, 0.3f).SetEase(Ease.Linear)
			.OnUpdate(() => {
				bg2.SetDimensions(DataExtension.ToEven(64f + (mW + 30) * x), mH + 50);
				panel.baseClipRegion = new Vector4(0, 0, 2 + (mW + 30) * x, mScreenHeight);
				left.SetLocalPosX(-32 - (mW + 30) * 0.5f * x);
				right.SetLocalPosX(32 + (mW + 30) * 0.5f * x);
			})
			.OnComplete(() => {
				panel.baseClipRegion = new Vector4(0, 0, (mW * 1.4f).RoundToInt(), mScreenHeight);
			});
	}

	private void ScaleBig()
	{
		tutorial.transform.DOScale(1.38f, 0.5f);
		// display grows from mW × mH to the full size over the same 0.5 s as the scale.
		int wd = mScreenWidth - mW;
		int hd = mScreenHeight - mH;
		float x = 0;
		DOTween.To(() => x, a => { x = a; }, 1, 0.5f)
			.OnUpdate(() => {
				display.SetDimensions((mW + x * wd).ToEven(), (mH + x * hd).ToEven());
			});
	}

	private void Close()
	{
		HideHand();

		var x = 0f;
		// Uses fixed sizes: bg2 shrinks from 1024 to 64, the clip from 962 to 2, and the sides
		// from ±512 to ±32; then the panel hides and HintStep3 follows 0.2 s later.
		mScrollTween = DOTween.To(() => x, a => { x = a; }, 1, 0.3f).SetEase(Ease.Linear)
			.OnUpdate(() => {
				bg2.SetDimensions((1024 - 960 * x).RoundToInt(), 582);
				panel.baseClipRegion = new Vector4(0, 0, 962 - 960 * x, mScreenHeight);
				left.SetLocalPosX(-512 + 480 * x);
				right.SetLocalPosX(512 - 480 * x);
			})
			.OnComplete(() => {
				panel.ActiveGO(false);
				Invoke("HintStep3", 0.2f);
			});
	}

	private void ShowHand()
	{
		hand.ActiveGO(true);
		hand.SetLocalPos(new Vector3(370, -210, 0));
		hand.SetLocalEulerAngles(Vector3.forward * -15);
		mHandTween = hand.DOLocalMoveY(80, 0.5f).SetUpdate(true);
	}

	private void HideHand()
	{
		HandKill();
		hand.ActiveGO(false);
		hand2.ActiveGO(false);
	}

	private void HandOn()
	{
		hand.ActiveGO(true);
		hand2.ActiveGO(false);
		HandKill();
		hand.SetScale(1);
		// HandOn shows hand when a press is needed, and HandOff shows hand2 when a release is;
		// each pulses from scale 1 to 1.04 every 0.4 s.
		mHandTween = hand.DOScale(1.04f, 0.4f).SetUpdate(true).SetEase(Ease.InOutQuad).SetLoops(1024, LoopType.Yoyo);
	}

	private void HandOff()
	{
		hand.ActiveGO(false);
		hand2.ActiveGO(true);
		HandKill();
		hand2.SetScale(1);
		mHandTween = hand2.DOScale(1.04f, 0.4f).SetUpdate(true).SetEase(Ease.InOutQuad).SetLoops(1024, LoopType.Yoyo);
	}

	private void HandKill()
	{
		Tools.KillTweens(mHandTween);
	}

	public void GotoMainMenu()
	{
		// timeScale is reset first, because a wrong touch may have left it at 0.
		Time.timeScale = 1;
		if (mGameMain != null)
		{
			mGameMain.GoToMainMenuForTutorial();
		}
		if (PrefsManager.Instance != null)
		{
			if (PrefsManager.Instance.isFirstOpen)
			{
				Flurry.LogOnceEvent(FlurryKey.TUTORIAL, FlurryKey.FIRST_ENTER, FlurryKey.END);
			}
		}
	}

	private void OnTouch(GameObject go, bool isPressed)
	{
		if (mIsTutorial)
		{
			mCurPressState = isPressed;
			// Touches are ignored until TutorialBegin sets mIsTutorial; the first press logs the
			// step and calls TutorialStep1, whose timers drive every later step.
			if (!mHasStart)
			{
				if (isPressed)
				{
					Flurry.LogOnceEvent(FlurryKey.TUTORIAL, FlurryKey.FIRST_ENTER, FlurryKey.STEP + mStep);
					mHasStart = true;
					TutorialStep1();
				}
			}
			else if (!mHasEnd)
			{
				// A matching touch unfreezes time; once PressEnd sets mHasEnd, touches are no
				// longer checked.
				if (mNeededPressState == isPressed)
				{
					Time.timeScale = 1;
					HideHint();
					// mHasLogged limits step logging to once per step; each step resets it.
					if (!mHasLogged)
					{
						if (PrefsManager.Instance != null)
						{
							if (PrefsManager.Instance.isFirstOpen)
							{
								Flurry.LogOnceEvent(FlurryKey.TUTORIAL, FlurryKey.FIRST_ENTER, FlurryKey.STEP + mStep);
								mHasLogged = true;
							}
						}
					}
				}
				else
				{
					// A wrong touch freezes time, which also stalls the next step's pending Invoke
					// until a matching touch.
					Time.timeScale = 0;
					ShowHint2(mNeededPressState ? "Don't release now!" : "Don't touch now!");
				}
			}
		}
	}

	private Tweener hintTweener;
	private void ShowHint1(string msg)
	{
		Tools.KillTweens(hintTweener);
		// The previous hint tween is killed, so a new message restarts the scale tween instead of
		// overlapping it.
		hintTweener = hint.transform.DOScaleBig(0.4f).SetUpdate(true);
		hint.Active(true);
		hint1.ActiveGO(true);
		hint1.SetText(msg);
		hint2.ActiveGO(false);
		hint3.Active(false);
	}

	private void ShowHint2(string msg)
	{
		Tools.KillTweens(hintTweener);
		hintTweener = hint.transform.DOScaleBig(0.4f).SetUpdate(true);
		hint.Active(true);
		hint1.ActiveGO(false);
		hint2.ActiveGO(true);
		hint2.SetText(msg);
		hint3.Active(true);
	}

	private void HideHint()
	{
		hint.Active(false);
	}

	private void ShowTap()
	{
		HandOn();
	}

	private void HideTap()
	{
		HandOff();
	}

	private void TutorialStep1()
	{
		if (mIsTutorial)
		{
			mNeededPressState = true;
		}
		else
		{
			ShowTap();
		}

		mTutorial.TouchDown();

		// With no freezes, step 2 runs 0.88 s after the first press, step 3 at 1.94 s, step 4 at
		// 2.54 s, PressEnd at 3.14 s and TutorialEnd at 5.54 s.
		Invoke("TutorialStep2", STEP_1);
	}

	private void TutorialStep2()
	{
		if (mIsTutorial)
		{
			mNeededPressState = false;
			// If the player is still holding, time freezes with a prompt; mStep and mHasLogged
			// change only in this case, so the next matching touch logs step 2.
			if (mNeededPressState != mCurPressState)
			{
				Time.timeScale = 0;
				ShowHint1("Release to jump!");
				mStep = 2;
				mHasLogged = false;
				HandOff();
			}
		}
		else
		{
			HideTap();
		}

		mTutorial.TouchUp();

		Invoke("TutorialStep3", STEP_2);
	}

	private void TutorialStep3()
	{
		if (mIsTutorial)
		{
			mNeededPressState = true;
			if (mNeededPressState != mCurPressState)
			{
				Time.timeScale = 0;
				ShowHint1("Press and hold to tuck.");
				mStep = 3;
				mHasLogged = false;
				HandOn();
			}
		}
		else
		{
			ShowTap();
		}

		mTutorial.TouchDown();

		Invoke("TutorialStep4", STEP_3);
	}

	private void TutorialStep4()
	{
		if (mIsTutorial)
		{
			mNeededPressState = false;
			if (mNeededPressState != mCurPressState)
			{
				Time.timeScale = 0;
				ShowHint1("Release and land!");
				mStep = 4;
				mHasLogged = false;
				HandOff();
			}
			// Step 4 also hides the hand after 0.1 s and calls PressEnd 0.6 s later, both on
			// scaled time.
			Invoke("HideHand", 0.1f);
			Invoke("PressEnd", STEP_3);
		}
		else
		{
			HideTap();
		}

		mTutorial.TouchUp();

		Invoke("TutorialEnd", 3);
	}

	private const float STEP_1 = 0.88f;
	private const float STEP_2 = 1.06f;
	private const float STEP_3 = 0.6f;

	private void TutorialEnd()
	{
		if (mIsTutorial)
		{
			uiComplete.Active(true);
			completeHint.DOScaleBig(0.4f);
			// The -1 loop count makes completeBtn's yoyo repeat endlessly.
			completeBtn.DOScaleNew(1, 1.1f, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
			HideHint();
		}
		else
		{
			Close();
		}
	}

	private void PressEnd()
	{
		// Restores normal time in case the last step left it frozen; mHasEnd then stops OnTouch
		// from freezing it again.
		Time.timeScale = 1;
		ShowWellDone();
		mHasEnd = true;
	}
}
