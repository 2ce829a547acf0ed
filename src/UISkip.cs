using UnityEngine;
using DG.Tweening;

public class UISkip : MonoBehaviour
{
    public Transform panel;

    private bool mHasInit;

    private PrefsManager mPrefs;
    private UIManager mUI;
    private GameManager mGame;

    /// <summary>
    /// References are cached on the first activation only; later ones only show the banner and play
    /// the popup.
    /// </summary>
    private void OnEnable()
    {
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
        Platform.ForceHideAdsBannner();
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
        Flurry.LogEvent("Ad", "ad_video", "skipShouldShow");
        if (Platform.IsVideoAdsReady())
        {
            // Skip runs after the video ad closes.
            Platform.videoAdsClosed = Skip;
            if (GameMain.Instance)
            {
                Flurry.LogEvent("Ad", "ad_video", "skipShow");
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
        // 288 gold buys the skip now plus 2 stored skips; AddGold returns false when gold is
        // short, which opens the store instead.
        if (mPrefs && mPrefs.AddGold(-288))
        {
            mPrefs.AddSkipCount(2);
            Flurry.LogEvent("Purchase", "purchase_skip", "x3");
            Skip();
        }
        else
        {
            mUI.ShowUIStore();
        }
    }

    public void OnBtnSkipClick()
    {
        if (mPrefs && !mPrefs.AddSkipCount(-1))
        {
            return;
        }
        Skip();
    }

    /// <summary>
    /// The level is unlocked before the game skips it; on the result screen both pop-ups are left
    /// open.
    /// </summary>
    private void Skip()
    {
        Flurry.LogEvent("Ad", "ad_video", "skipSuccess");
        Platform.ForceHideAdsBannner();
        if (mPrefs)
        {
            Flurry.LogLayerEvent("Level_new", "level_skip", mPrefs.curLevelID, mPrefs.curLevelID);
            mPrefs.UnlockNextLevel();
        }
        if (!mGame.isFinal)
        {
            Back();
            mUI.TryCloseUIFinal();
        }
        mGame.SkipLevel();
    }
}
