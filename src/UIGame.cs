/*
 * Drives the in-level HUD, which shows gold, a running trick score, the level label and two score
 * targets. A coroutine counts the score for the current attempt. AddScore adds flip bonuses to it,
 * and MulScore applies the landing multiplier and adds the result to the running total. Gold
 * changes arrive through the GOLD_CHANGE message, which Start subscribes and OnDestroy
 * unsubscribes; StopListen can pause them, and UpdateGold or JustUpdateGold resync the display
 * from PrefsManager. Retry, Switch and Skip pass the request on to GameManager or UIManager. When
 * PrefsManager is absent, level labels are skipped and gold falls back to 0.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UIGame : MonoBehaviour 
{
	public UILabel goldNum;
    public UILabel score;
    public UILabel flip;
    public UILabel land;
    public GameObject btnSkip;
    public Transform btnRetry;
    public UISprite gold;
    public UILabel levelDsp;
    public UILabel score1;
    public UILabel score2;
    public Transform goldTab;

    /// <summary>
    /// Score of the current attempt, not yet added to the total; kept as a float so the per-frame
    /// time increments accumulate.
    /// </summary>
    private float mScore;
    /// <summary>
    /// Sum of all scores already multiplied and added by MulScore; cleared only by ResetTotalScore.
    /// </summary>
    private float mTotalScore;
    private Coroutine mCoroutine;
    private PrefsManager mPrefs;
    private UIManager mUI;
    private GameManager mGame;
    private GameMain mGameMain;
    /// <summary>
    /// Sequences for the flip popup (mS1) and the delayed score roll-up (mS2), killed before reuse
    /// so a new one does not overlap the old.
    /// </summary>
    private Sequence mS1, mS2;
    private Transform mLandTrans;
    public UISprite btnSwitch;
    private int mGold;
    void Start()
    {
        Platform.ForceHideAdsBanner();
        mPrefs = PrefsManager.Instance;
        mUI = UIManager.Instance;
        mGame = GameManager.Instance;
        mGameMain = GameMain.Instance;
        MsgCenter.AddListener(MsgKey.GOLD_CHANGE, ChangeGold);
        if (mPrefs)
        {
            mGold = mPrefs.gold;
            btnSwitch.SetSprite(mPrefs.isGainer ? "BT_zheng" : "BT_fan");
            btnSkip.Active(mPrefs.isLastUnlock);
            // curLevel 6 is shown as the stage's final level; otherwise levels display 1-based,
            // e.g. stage 0 level 2 reads "1-3".
            if (mPrefs.curLevel == 6)
            {
                levelDsp.SetText((mPrefs.curStage + 1) + "-Final");
            }
            else
            {
                levelDsp.SetText((mPrefs.curStage + 1) + "-" + (mPrefs.curLevel + 1));
            }
            score1.SetText(mPrefs.curLevelData.score2);
            score2.SetText(mPrefs.curLevelData.score3);
        }
        goldNum.SetText(mGold);
        PlayAnim();
    }

    void OnDestroy()
    {
        MsgCenter.RemoveListener(MsgKey.GOLD_CHANGE, ChangeGold);
    }

    public void StartCount()
    {
        // Stopping any earlier coroutine first keeps two counters from adding to mScore at once.
        if(mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }
        mScore = 0;
        mCoroutine = StartCoroutine(Count());
    }

    public void StopCount()
    {
        if(mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }
    }

    IEnumerator Count()
    {
        while (true)
        {
            // Adds 10 points per second of frame time: after 2.5 s mScore is 25 and the label
            // shows 25 plus the banked total.
            mScore += 10 * Time.deltaTime;
            score.SetText(mScore.RoundToInt() + mTotalScore);
            yield return 0;
        }
    }

    public void ResetScore()
    {
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
        }
        mScore = 0;
        // Clears both popup sequences and hides the flip and land labels, so a reset attempt shows
        // only the banked total.
        Tools.KillTweens(mS1, mS2);
        flip.alpha = 0f;
        land.ActiveGO(false);
        score.SetText(mTotalScore);
    }

    public void ResetTotalScore()
    {
        mTotalScore = 0;
    }

    public void AddScore(int add)
    {
        mScore += add;
        flip.SetText("Flip " + "+" + add);
        // Only the flip sequence is replaced, so a pending landing roll-up in mS2 keeps running.
        Tools.KillTweens(mS1);
        mS1 = DOTween.Sequence();
        mS1.Append(flip.transform.DOScaleBig()).AppendInterval(0.5f).
            Append(flip.DOAlpha(1f, 0f, 1f).SetEase(Ease.InQuad));
    }

    public void MulScore(float mul)
    {
        // Rounding before and after the multiply keeps the banked total whole: mScore 37.6 becomes
        // 38; with total 100, oldTotal is 138; times 1.5 gives 57, so total becomes 157.
        mScore = mScore.RoundToInt();
        int oldTotal = (mTotalScore + mScore).RoundToInt();
        mScore *= mul;
        mScore = mScore.RoundToInt();
        mTotalScore += mScore;
        // Multipliers below 1.1 update the label at once; larger ones show the "Land x" popup and
        // roll the number up after a 1.3 s delay.
        if(mul < 1.1f)
        {
            score.SetText(mTotalScore);
        }
        else
        {
            land.ActiveGO();
            land.PlayTween();
            land.SetText("Land x" + mul);
            // Tiers are checked from the highest: above 1.9, above 1.4, then above 1.1, each with
            // its own label color.
            if (mul > 1.9f)
            {
                land.SetColor(Tools.NewColor(255, 239, 0));
            }
            else if (mul > 1.4f)
            {
                land.SetColor(Tools.NewColor(255, 71, 71));
            }
            else if (mul > 1.1f)
            {
                land.SetColor(Tools.NewColor(66, 184, 242));
            }
            Tools.KillTweens(mS2);
            mS2 = DOTween.Sequence();
            mS2.AppendInterval(1.3f);
            mS2.Append(score.DONumber(oldTotal,mTotalScore.RoundToInt(),0.4f));
        }
    }

    public void Retry()
    {
        mGame.TryAddStopCount();
        if (mGameMain)
        {
            // The callback is set before the ad is requested so that, if an ad shows, closing it
            // continues the retry; if none shows, ShowUIAnim runs directly below.
            Platform.interstitialAdClosed = ShowUIAnim;
            if (mGameMain.TryShowAD())
            {
                return;
            }
        }
        ShowUIAnim();
    }

    void ShowUIAnim()
    {
        // StartRetry is passed as the callback, so the retry itself starts only after the UI
        // animation.
        mUI.ShowUIAnim(StartRetry);
    }

    void StartRetry()
    {
        if (mPrefs)
        {
            Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_RETRY, mPrefs.curLevelID, mPrefs.curLevelID);
        }
        StopCount();
        mGame.TryRetry();
    }

    public void Switch()
    {
        if (mGame.CanChangeGainer())
        {
            // Gainer state lives in PrefsManager when it exists, otherwise in UIManager; the
            // button sprite follows whichever owns it.
            if (mPrefs)
            {
                mPrefs.ChangeGainer();
                btnSwitch.SetSprite(mPrefs.isGainer ? "BT_zheng" : "BT_fan");
            }
            else
            {
                mUI.ChangeGainer();
                btnSwitch.SetSprite(mUI.isGainer ? "BT_zheng" : "BT_fan");
            }
            // Stops the counter before GameManager.Retry so the old attempt's coroutine does not
            // keep counting.
            StopCount();
            mGame.Retry();
        }
    }

    public void GoToMainMenu()
    {
        mUI.ShowUIBack();
    }

    public void Skip()
    {
        if (mPrefs)
        {
            mUI.ShowUISkip();
        }
        else
        {
            mGame.SkipLevel();
        }
    }

    public int GetScore()
    {
        return mTotalScore.RoundToInt();
    }

    public void InitMission()
    {
        if (mPrefs)
        {
            btnSkip.Active(mPrefs.isLastUnlock);
            if (mPrefs.curLevel == 6)
            {
                levelDsp.SetText((mPrefs.curStage + 1) + "-Final");
            }
            else
            {
                levelDsp.SetText((mPrefs.curStage + 1) + "-" + (mPrefs.curLevel + 1));
            }
            score1.SetText(mPrefs.curLevelData.score2);
            score2.SetText(mPrefs.curLevelData.score3);
        }
    }

    private void ChangeGold(object obj)
    {
        // While listening is stopped, mGold stays at its old value until UpdateGold or
        // JustUpdateGold resyncs it.
        if(mIsStopListen)
        {
            return;
        }
        // With the store open the value is set directly, with no pulse or count animation.
        if(mUI.uiStore.IsGOActive())
        {
            mGold = (int)obj;
            goldNum.SetText(mGold);    
            return;
        }
        // Duration is 0.2 s per coin of change, clamped to 0.1–0.4 s: a change of 1 takes 0.2 s
        // and a change of 3 or more takes 0.4 s.
        float duration = Mathf.Clamp((((int)obj) - mGold).Abs() * 0.2f, 0.1f,0.4f);
        // The tab pulses in 0.06 s Yoyo steps, with the loop count passed through ToEven; an even
        // Yoyo count ends on the tween's start value.
        goldTab.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops((duration / 0.06f).ToEven(),
            LoopType.Yoyo);
        goldNum.DONumber(mGold, (int)obj, duration);
        // mGold takes the new value right away, so the next change animates from it even if this
        // tween is still running.
        mGold = (int)obj;

    }
    private bool mIsStopListen;
    public void StopListen()
    {
        mIsStopListen = true;
    }

    public void ContinueListen()
    {
        mIsStopListen = false;
    }
    private Tweener mGoldTween;
    private Tweener mGoldTabTween;
    /// <summary>
    /// Returns the number tween so callers can chain on it; the tab pulse is started in OnStart so
    /// it lines up with a delayed or sequenced number tween.
    /// </summary>
    public Tweener UpdateGold()
    {
        Tools.KillTweens(mGoldTween);
        int goal = 0;
        if (mPrefs)
        {
            goal = mPrefs.gold;
        }
        float duration = Mathf.Clamp((goal - mGold).Abs() * 0.2f, 0.1f, 0.4f);
        mGoldTween = goldNum.DONumber(mGold, goal, duration).OnStart(()=>
        {
            mGoldTabTween = goldTab.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops((duration / 0.06f).ToEven(),
            LoopType.Yoyo);
        });
        
        // Set immediately, before the tween plays, so later calls compute their difference from
        // the goal.
        mGold = goal;
        return mGoldTween;
    }

    public void JustUpdateGold()
    {
        // Kills both the number tween and its pulse, then snaps the label and tab scale to their
        // final state.
        Tools.KillTweens(mGoldTween,mGoldTabTween);
        int goal = 0;
        if (mPrefs)
        {
            goal = mPrefs.gold;
        }
        
        mGold = goal;
        goldNum.SetText(mGold);
        goldTab.SetScale(1);
        
        ShowBtn(true);
    }

    public Vector3 GetGoldLocalPos()
    {
        return mUI.GetUILocalPos(gold);
    }
    public Transform topLeft;
    public Transform topRight;
    public Transform bottomLeft;
    public Transform top;
    public Transform bottomRight;
    /// <summary>
    /// Passes an offset of ±300 and a target of 0 for each corner group and the top bar over 0.2 s.
    /// </summary>
    void PlayAnim()
    {
        float duration = 0.2f;
        topLeft.DOLocalMoveXNew(-300, 0, duration);
        topRight.DOLocalMoveXNew(300, 0, duration);
        bottomLeft.DOLocalMoveXNew(-300, 0, duration);
        bottomRight.DOLocalMoveXNew(300, 0, duration);
        top.DOLocalMoveYNew(300, 0, duration);
    }

    public void ShowBtn(bool flag)
    {
        bottomLeft.ActiveGO(flag);
        bottomRight.ActiveGO(flag);
        if(mPrefs)
        {
            // Re-applies the skip button's visibility from the unlock flag after the bottom groups
            // are toggled.
            btnSkip.Active(mPrefs.isLastUnlock);
        }
    }
}
