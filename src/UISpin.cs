/*
 * Prize wheel of 14 lights with a gold award per light. A spin starts when a video ad closes or
 * via ForceStart, and Update steps the lit position every 0.04 s of unscaled time for 42 to 55
 * steps. The stopping light picks the award, which ShowWin adds to saved gold and animates flying
 * to the counter. mIsSpin and mIsShowWin block new spins and closing until the win panel shows,
 * and tweens use unscaled time so the wheel runs at time scale 0.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UISpin : MonoBehaviour
{
    private float lightness = 1f;

    public Transform panel;
	public Transform[] items;
    public UISprite[] lights;
    public UISprite bg;
    public GameObject win;
	public UILabel winNum;
    public UISprite winGold;
	public TimeIgnoreEffect effect;
	public EffectGold goldEffect;
    public Transform congratulations;

    //变量
    private bool mIsSpin;
    private bool mIsShowWin;
    private float mSpinTime;
    /// <summary>
    /// mTotal is the steps left in a spin and mI the running step count, with mI % 14 the lit
    /// light; mI is never reset, so each spin starts where the last stopped.
    /// </summary>
    private int mTotal, mI;
    private float mStep;
    private Tweener[] mLightTweens;
    private Sequence mSequence;
    private Tweener mConTween;

    //各种奖励
    private int[] mAwards = {
                                15, 140, 30, 2, 18, 180, 1, 70, 35, 60, 10, 65, 8, 90
                            };

    private bool mHasInit;

    private PrefsManager mPrefs;
    private AudioManager mAudio;
    private GameMain mGameMain;
    private UIMain mUIMain;
    private UIManager mUI;

    //Gold
    public UILabel gold;
    public Transform goldSprite;
    private int mGold;

    #region Init

    private void OnEnable()
    {
        if (!mHasInit)
        {
            mHasInit = true;
            mPrefs = PrefsManager.Instance;
            mAudio = AudioManager.Instance;
            mGameMain = GameMain.Instance;
            mUIMain = UIMain.Instance;
            mUI = UIManager.Instance;
        }
        if (mPrefs)
        {
            mGold = mPrefs.gold;
        }
        gold.SetText(mGold);
        panel.DOScaleBig(0.4f).SetUpdate(true);
        // Restores the light the last spin stopped on when the popup reopens.
        for (int i = 0; i < lights.Length; i++)
        {
            if (i == mI%14)
                lights[i].alpha = lightness;
            else
                lights[i].alpha = 0;
        }
    }

    // Use this for initialization
    void Start ()
    {
	    // One fade tween slot per light, killed in OnDisable.
	    mLightTweens = new Tweener[lights.Length];
    }

    private void OnDisable()
    {
        Tools.KillTweens(mLightTweens);
    }
    #endregion

    #region update

    private bool mIsFirstFrame;

    void Update()
    {
        if (mIsSpin)
        {
            //第一帧不算, 对齐帧率
            if (mIsFirstFrame)
            {
                mIsFirstFrame = false;
                return;
            }
            mSpinTime += Time.unscaledDeltaTime;
            // Subtracting mStep keeps the leftover time so steps don't drift with frame length; at
            // most one step happens per frame.
            if (mSpinTime > mStep)
            {
                mSpinTime -= mStep;
                mI++;
                mTotal--;
                // (mI + 13) % 14 is the light just left, e.g. mI 14 gives 13; it fades over 0.3 s
                // while the new one lights at once.
                mLightTweens[(mI + 13) % 14] = lights[(mI + 13) % 14].DOAlpha(lightness, 0, 0.3f).SetEase(Ease.InQuad).SetUpdate(true);
                lights[mI % 14].alpha = lightness;
                if (mAudio)
                {
                    mAudio.PlaySound(Audio.LUCK);
                }
                // On the last step the final light's fade is replaced by six quick blinks, and
                // ShowWin runs one second later. Example: from mI 0 with 50 steps, mI ends at 50,
                // light 8.
                if (mTotal <= 0)
                {
                    mIsSpin = false;
                    mIsShowWin = true;
                    Tools.KillTweens(mLightTweens[mI%14]);
                    mLightTweens[mI % 14] = lights[mI % 14].DOAlpha(lightness, 0, 0.08f).SetEase(Ease.InOutQuad).SetLoops(6, LoopType.Yoyo).SetUpdate(true);
                    mSequence = DOTween.Sequence();
                    mSequence.SetUpdate(true);
                    mSequence.AppendInterval(1f);
                    mSequence.AppendCallback(() =>
                    {
                        ShowWin(); 
                    });
                }
            }
        }
    }

    #endregion

    public void OnBtnStartClick()
    {
        if (!mIsSpin && !mIsShowWin)
        {
            Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_VIDEO_SHOULD_SHOW);
            // With an ad ready the spin starts when it closes; otherwise the video popup opens,
            // from UIMain if present, else from UIManager.
            if (Platform.IsVideoAdsReady())
            {
                Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_TAP);
                Platform.videoAdsClosed = () =>
                {
                    OnVideoADClosed();
                };
                if (mGameMain)
                {
                    mGameMain.ShowVideoAD();
                }
            }
            else
            {
                if (mUIMain)
                {
                    mUIMain.ShowUIVideo();
                }
                else if (mUI)
                {
                    mUI.ShowUIVideo();
                }
            }
        }
    }

    /// <summary>
    /// Starts a spin without an ad, under the same idle check.
    /// </summary>
    public void ForceStart()
    {
        if (!mIsSpin && !mIsShowWin)
        {
            OnVideoADClosed();
        }
    }

    public void Back()
    {
        // Closes the win panel first; the popup itself closes only when idle, never mid-spin.
        if (win.activeInHierarchy)
        {
            WinBack();
        }
        else if (!mIsSpin && !mIsShowWin)
        {
            gameObject.Active(false);
        }
    }

    private void ShowWin()
    {
        mIsShowWin = false;
        effect.PlayIgnoreTime();
        win.Active(true);
        // The award is saved at once, and an open store's gold display is refreshed.
        int award = mAwards[mI%14];
        if (mPrefs)
        {
            mPrefs.AddGold(award);
        }
        if (mUIMain && mUIMain.uiStore.IsGOActive())
        {
            mUIMain.uiStore.ChangeGold();
        }
        else if (mUI && mUI.uiStore.IsGOActive())
        {
            mUI.uiStore.ChangeGold();
        }
        winNum.SetText(award);
        // Draws the background at depth 70 while the win panel is up; WinBack restores 50.
        bg.depth = 70;
        congratulations.SetScale(1f);
        // Scales the win panel in, then starts the gold effect and an endless banner pulse, waits
        // 1 s, flies the effect from the win icon to the counter in 0.4 s, and rolls the counter.
        // Positions go through whichever UI manager is present so both ends share one space.
        mSequence = DOTween.Sequence();
        mSequence.SetUpdate(true);
        mSequence.Append(win.transform.DOScaleBig(0.4f).SetUpdate(true));
        mSequence.AppendCallback(() =>
        {
            goldEffect.lifeTime = 1.4f;
            goldEffect.delay = 1f;
            goldEffect.PlayIgnoreTimeScale();
            mConTween = congratulations.DOScale(1.05f, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        });
        mSequence.AppendInterval(1f);
        if (mUIMain)
        {
            mSequence.Append(goldEffect.transform.DOLocalMoveXYNew(mUIMain.GetUILocalPos(winGold),
                mUIMain.GetUILocalPos(goldSprite), 0.4f).SetEase(Ease.InQuad).SetUpdate(true));
                
        }
        else if (mUI)
        {
            mSequence.Append(goldEffect.transform.DOLocalMoveXYNew(mUI.GetUILocalPos(winGold),
                mUI.GetUILocalPos(goldSprite), 0.4f).SetEase(Ease.InQuad).SetUpdate(true));
        }
        mSequence.AppendCallback(() => 
        {
            UpdateGold();
            goldEffect.StopIgnorePlay();
        });
        if (mAudio)
		{
		    mAudio.PlaySound(Audio.AWARD);
		}
    }

    public void WinBack()
    {
        if (win.activeInHierarchy)
        {
            win.Active(false);
            bg.depth = 50;
            effect.Clear();
            goldEffect.Clear();
            // Killing the sequence can skip UpdateGold, so the counter is set straight from prefs;
            // mConTween loops forever and must be killed here.
            ChangeGold();
            Tools.KillTweens(mSequence, mConTween);
        }
    }

    #region data

    public void OnVideoADClosed()
    {
        Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_SUCCESS);
        mIsSpin = true;
        mSpinTime = 0f;
        mIsFirstFrame = true;
        // Integer Random.Range excludes the maximum, giving 42 to 55 steps, at least 1.68 to 2.2 s
        // at 0.04 s per step.
        mTotal = UnityEngine.Random.Range(42, 56);
        mStep = 0.04f;
    }

    private void UpdateGold()
    {
        int newGold = 0;
        if (mPrefs)
        {
            newGold = mPrefs.gold;
        }
        // An unchanged total only refreshes the label.
        if (mGold == newGold)
        {
            gold.SetText(mGold);
            return;
        }
        // Roll time is 0.2 s per gold changed, clamped to 0.1–0.4 s, so +1 takes 0.2 s and +35
        // takes 0.4 s. The icon pulses in 0.06 s halves for an even loop count, so the yoyo ends
        // at its starting scale.
        var time = Mathf.Clamp((newGold - mGold).Abs()*0.2f, 0.1f, 0.4f);
        goldSprite.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops((time/0.06f).ToEven(), LoopType.Yoyo).SetUpdate(true);
        gold.DONumber(mGold, newGold, time).SetUpdate(true);
        mGold = newGold;
    }

    private void ChangeGold()
    {
        if (mPrefs)
        {
            mGold = mPrefs.gold;
            gold.SetText(mGold);
        }
    }

    #endregion
}
