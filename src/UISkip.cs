/*
 * Skip-level popup with four routes: a free skip, a video ad, buying skips with gold, or spending
 * a stored skip. Each route that succeeds ends in Skip, which unlocks the next level. On a
 * non-final level Skip also closes this popup and the result screen, then tells the game to skip.
 */
using UnityEngine;
using DG.Tweening;

public class UISkip : MonoBehaviour
{
    public Transform panel;

    private bool mHasInit;

    private PrefsManager mPrefs;
    private UIManager mUI;
    private GameManager mGame;

    private void OnEnable()
    {
        // References are cached on the first enable only.
        if (!mHasInit)
        {
            mHasInit = true;
            mPrefs = PrefsManager.Instance;
            mUI = UIManager.Instance;
            mGame = GameManager.Instance;
        }
        if (GameMain.Instance)
        {
            GameMain.Instance.TryShowBanner();
        }
        panel.DOScaleBig(0.4f);
    }

    public void Back()
    {
        Platform.ForceHideAdsBanner();
        gameObject.Active(false);
    }

    public void OnBtnSkipFreeClick()
    {
        if (mPrefs)
        {
            if (!mPrefs.skipFree)
            {
                return;
            }
            mPrefs.UseSkipFree();
        }
        Skip();
    }

    public void OnBtnSkipX1Click()
    {
        Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SKIP_SHOULD_SHOW);
        // Skip is registered as the ad-closed callback; with no ad ready, the video popup opens
        // instead.
        if (Platform.IsVideoAdsReady())
        {
            Platform.videoAdsClosed = Skip;
            if (GameMain.Instance)
            {
                Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SKIP_SHOW);
                GameMain.Instance.ShowVideoAD();
            }
        }
        else
        {
            mUI.ShowUIVideo();
        }
    }

    public void OnBtnSkipX3Click()
    {
        // 288 gold stores two skips and uses one now; if AddGold reports failure the store opens
        // instead.
        if (mPrefs && mPrefs.AddGold(-288))
        {
            mPrefs.AddSkipCount(2);
            Flurry.LogEvent(FlurryKey.PURCHASE, FlurryKey.PURCHASE_SKIP, FlurryKey.X3);
            Skip();
        }
        else
        {
            mUI.ShowUIStore();
        }
    }

    public void OnBtnSkipClick()
    {
        // Spends one stored skip and stops if that call reports failure; without prefs the skip
        // goes through anyway.
        if (mPrefs && !mPrefs.AddSkipCount(-1))
        {
            return;
        }
        Skip();
    }

    private void Skip()
    {
        Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SKIP_SUCCESS);
        Platform.ForceHideAdsBanner();
        if (mPrefs)
        {
            Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_SKIP, mPrefs.curLevelID, mPrefs.curLevelID);
            mPrefs.UnlockNextLevel();
        }
        // On the final level the popup and result screen are left open.
        if (!mGame.isFinal)
        {
            Back();
            mUI.TryCloseUIFinal();
        }
        mGame.SkipLevel();
    }
}
