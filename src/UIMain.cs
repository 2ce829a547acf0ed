/*
 * Acts as the menu scene's root UI, holding its panels and the gold counter. Escape closes the
 * topmost open panel in a fixed priority order, or opens the exit panel when none is open. Gold
 * follows the GOLD_CHANGE message the same way as the in-level HUD. While listening is paused,
 * only UpdateGold resyncs the display from PrefsManager.
 */
using UnityEngine;
using DG.Tweening;
public class UIMain : SceneSingleton<UIMain>
{
    public UIMainMenu uiMainMenu;
    public UICharacter uiCharacter;
    public UIStore uiStore;
    public UISettings uiSettings;
    public UISpin uiSpin;
    public UIExit uiExit;
    public UIVideo uiVideo;
    public UILoading uiLoading;

    private int mGold;


    public UILabel gold;
    public UISprite goldSprite;
    public Transform goldTab;

    void Start()
    {
        MsgCenter.AddListener(MsgKey.GOLD_CHANGE, ChangeGold);
        mGold = PrefsManager.Instance.gold;
        gold.SetText(mGold);
        uiCharacter.Init();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MsgCenter.RemoveListener(MsgKey.GOLD_CHANGE, ChangeGold);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // 如果处于场景过渡中，则不响应返回键(防止因为快速点击返回键而意外退出程序)
            if (uiLoading.IsGOActive())
                return;

            // Priority order is video, spin, store, settings, character, then exit; only the first
            // open panel found receives Back.
            if (uiVideo.IsGOActive())
            {
                uiVideo.Back();
            }
            else if (uiSpin.IsGOActive())
            {
                uiSpin.Back();
            }
            else if (uiStore.IsGOActive())
            {
                uiStore.Back();
            }
            else if (uiSettings.IsGOActive())
            {
                uiSettings.Back();
            }
            else if (uiCharacter.IsGOActive())
            {
                uiCharacter.Back();
            }
            else if (uiExit.IsGOActive())
            {
                uiExit.Back();
            }
            else
            {
                // The exit panel is not opened while the main menu is still tweening.
                if (!uiMainMenu.isTweening)
                    uiExit.ActiveGO();
            }
        }

    }

    void TryShowBanner()
    {
    }

    public void ShowUIVideo()
    {
        uiVideo.ActiveGO();
    }

    public void ShowUICharacter()
    {
        uiCharacter.ActiveGO();
    }

    public void ShowUIStore()
    {
        // The store cannot open over the spin panel.
        if (!uiSpin.IsGOActive())
            uiStore.ActiveGO();
    }

    public void ShowUISettings()
    {
        uiSettings.ActiveGO();
    }

    public void ShowUISpin()
    {
        uiSpin.ActiveGO();
    }

    public void ShowUILoading()
    {
        uiLoading.ActiveGO();
    }

    public void GoToMainMenu()
    {
        uiMainMenu.ActiveGO();
        uiMainMenu.PlayShowAnim();
    }
    /// <summary>
    /// Converts a widget's world position into this root's local space, e.g. as a target point in
    /// the UI.
    /// </summary>
    public Vector3 GetUILocalPos(Component co)
    {
        return transform.InverseTransformPoint(co.transform.position);
    }
    public Vector3 GetUILocalPos(Vector3 pos)
    {
        return transform.InverseTransformPoint(pos);
    }
    private bool mIsStopListen = false;
    private void ChangeGold(object obj)
    {
        if (mIsStopListen)
        {
            return;
        }
        if (uiStore.IsGOActive())
        {
            mGold = (int)obj;
            gold.SetText(mGold);
            return;
        }
        // 0.2 s per coin of change, clamped to 0.1–0.4 s, with an even Yoyo pulse count as in the
        // in-level HUD.
        float duration = Mathf.Clamp((((int)obj) - mGold).Abs() * 0.2f, 0.1f, 0.4f);
        goldTab.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops((duration / 0.06f).ToEven(),
            LoopType.Yoyo);
        gold.DONumber(mGold, (int)obj, duration);
        mGold = (int)obj;

    }

    public void UpdateGold()
    {
        int goal = 0;
        if (PrefsManager.Instance)
        {
            goal = PrefsManager.Instance.gold;
        }
        // With nothing to animate, the label is just refreshed.
        if (mGold == goal)
        {
            gold.SetText(mGold);
        }
        else
        {
            float duration = Mathf.Clamp((goal - mGold).Abs() * 0.2f, 0.1f, 0.4f);
            // SetUpdate(true) makes both tweens ignore Time.timeScale, so they still run while the
            // game time is scaled or paused.
            goldTab.DOScaleNew(1f, 1.1f, 0.06f).SetEase(Ease.Linear).SetLoops((duration / 0.06f).ToEven(),
                LoopType.Yoyo).SetUpdate(true);
            gold.DONumber(mGold, goal, duration).SetUpdate(true);
            // Stored immediately, so a later call animates from the new goal.
            mGold = goal;
        }
    }
    public void StopListen()
    {
        mIsStopListen = true;
    }

    public void ContinueListen()
    {
        mIsStopListen = false;
    }
    public Vector3 GetGoldLocalPos()
    {
        return GetUILocalPos(goldSprite);
    }
}
