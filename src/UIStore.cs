/*
 * Runs the store panel: it shows the player's gold, starts purchases and rewarded video ads, and
 * animates earned coins into the gold counter. Opening the panel pauses the game with
 * Time.timeScale 0, so every tween uses SetUpdate(true) to keep running. Back restores the time
 * scale and clears the callbacks. Ad rewards go through Platform.videoAdsClosed, which each button
 * assigns to its own handler just before the video is shown. The gold flow is PrefsManager.gold,
 * then mGold, then the label. UpdateGold animates the label between the old and new values.
 */
using DG.Tweening;
using UnityEngine;

public class UIStore : MonoBehaviour
{
	public Transform panel;
	public UILabel gold;
	public UISprite goldSprite;

	public EffectGold goldEffect;
	public Transform goldTab;

	public Transform freeCoins;

	int mGold;

	private bool mHasInit;
	private PrefsManager mPrefs;
	private GameMain mGameMain;
	private UIMain mUIMain;
	private UIManager mUI;
	private Tweener mGoldTween;
	/// <summary>
	/// Set to false while the coin effect is flying, so a second reward cannot start an overlapping
	/// effect.
	/// </summary>
	private bool mCanPlayTween = true;

	void OnEnable()
	{
		if (!mHasInit)
		{
			mHasInit = true;
			mPrefs = PrefsManager.Instance;
			mGameMain = GameMain.Instance;
			mUIMain = UIMain.Instance;
			mUI = UIManager.Instance;
		}

		if (mUI && mGameMain)
		{
			mGameMain.TryShowBanner();
		}

		if (mPrefs)
		{
			mGold = mPrefs.gold;
		}

		// Reset on each open, because Back can kill the tween before its OnComplete has set the
		// flag back.
		mCanPlayTween = true;

		gold.SetText(mGold);
		// A purchase reported while the store is open refreshes its gold label.
		Platform.onPurchaseSuccess = index => ChangeGold();
		panel.DOScaleBig(0.4f).SetUpdate(true);

		// Time is frozen only after the scale tween is started, and that tween runs on unscaled
		// time.
		Time.timeScale = 0;
	}

	public void Back()
	{
		Time.timeScale = 1;
		Platform.onPurchaseSuccess = null;

		if (mUI)
		{
			Platform.ForceHideAdsBanner();
		}

		// Killing the tween also skips its OnComplete, so the label and mGold are then only
		// updated the next time the panel opens.
		Tools.KillTweens(mGoldTween);
		goldEffect.Clear();

		gameObject.Active(false);
	}

	/// <summary>
	/// Snaps the label straight to the stored gold, with no animation.
	/// </summary>
	public void ChangeGold()
	{
		if (mPrefs)
		{
			mGold = mPrefs.gold;
			gold.SetText(mGold);
		}
	}

	void UpdateGold()
	{
		int cur = 0;
		if (mPrefs)
		{
			cur = mPrefs.gold;
		}

		if (mGold == cur)
		{
			gold.SetText(mGold);
			return;
		}

		// Example: a change of 40 gives 8, clamped to 0.4 s. A change of 1 gives 0.2 s. That
		// length divided by the 0.06 s pulse sets the loop count of the yoyo tab pulse.
		float len = Mathf.Clamp(Mathf.Abs(cur - mGold) * 0.2f, 0.1f, 0.4f);
		goldTab.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops(
			(len / 0.06f).ToEven(), LoopType.Yoyo).SetUpdate(true);
		gold.DONumber(mGold, cur, 0.5f).SetUpdate(true);
		// mGold is updated at once, so a later UpdateGold sees no change until the stored gold
		// changes again.
		mGold = cur;
	}

	// The purchase buttons pass their product's index into Platform.skuIDs.
	public void OnBtnPurchaseClick(int index)
	{
		Platform.Billing(Platform.skuIDs[index]);
	}

	public void OnBtnFreeCoinsClick()
	{
		Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.COIN_VIDEO_SHOULD_SHOW);

		if (Platform.IsVideoAdsReady())
		{
			Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.COIN_TAP);

			// The last button pressed decides the reward: this handler replaces any earlier one.
			Platform.videoAdsClosed = OnVideoADClosed;
			if (mGameMain)
			{
				mGameMain.ShowVideoAD();
			}
		}
		else if (mUIMain)
		{
			mUIMain.ShowUIVideo();
		}
		else if (mUI)
		{
			mUI.ShowUIVideo();
		}
	}

	void OnVideoADClosed()
	{
		if (mPrefs)
		{
			// Gold is stored first. The label catches up only when the flying coin effect finishes
			// and calls UpdateGold.
			mPrefs.AddGold(40);

			PlayGoldEffect(freeCoins);

			Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.COIN_SUCCESS);
        }
	}

	void PlayGoldEffect(Component source)
	{
		if (!mCanPlayTween)
		{
			return;
		}

		mCanPlayTween = false;

		goldEffect.lifeTime = 1.4f;
		goldEffect.delay = 1f;
		goldEffect.PlayIgnoreTimeScale();

		if (mUIMain)
		{
			// The coins fly from the source widget to the gold icon after a 1 s delay. UIMain is
			// preferred over UIManager for the position conversion.
			mGoldTween = goldEffect.transform.DOLocalMoveXYNew(mUIMain.GetUILocalPos(source),
				mUIMain.GetUILocalPos(goldSprite), 0.4f).SetDelay(1).SetEase(Ease.InQuad).SetUpdate(true).OnComplete(() =>
				{
					goldEffect.StopIgnorePlay();
					UpdateGold();

					mCanPlayTween = true;
				});
		}
		else if (mUI)
		{
			mGoldTween = goldEffect.transform.DOLocalMoveXYNew(mUI.GetUILocalPos(source),
				mUI.GetUILocalPos(goldSprite), 0.4f).SetDelay(1).SetEase(Ease.InQuad).SetUpdate(true).OnComplete(() =>
				{
					goldEffect.StopIgnorePlay();
					UpdateGold();

					mCanPlayTween = true;
				});
		}
	}

	public void OnBtnTryLuckClick()
	{
		Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_VIDEO_SHOULD_SHOW);

		if (Platform.IsVideoAdsReady())
		{
			Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_TAP);

			// A finished video here opens the spin screen instead of granting gold.
			Platform.videoAdsClosed = OnTryLuckSuccess;
			if (mGameMain)
			{
				mGameMain.ShowVideoAD();
			}
		}
		else if (mUIMain)
		{
			mUIMain.ShowUIVideo();
		}
		else if (mUI)
		{
			mUI.ShowUIVideo();
		}
	}

	void OnTryLuckSuccess()
	{
		if (mUIMain)
		{
			mUIMain.ShowUISpin();
			mUIMain.uiSpin.ForceStart();
        }
		else if (mUI)
		{
			mUI.ShowUISpin();
			mUI.uiSpin.ForceStart();
		}
	}
}
