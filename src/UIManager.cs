/*
 * Coordinates the in-game popups: each ShowUI method activates one popup's GameObject, and Update
 * maps Escape to closing the topmost popup in a fixed priority order. ShowUIFinal opens the result
 * screen and counts repeated failures on the newest unlocked level to offer the skip popup.
 * GetUILocalPos turns world positions into this manager's local space for UI effects.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Used for NGUI system
/// </summary>
public class UIManager : SceneSingleton<UIManager> {
	public UIGame uiGame;

	public UIExit uiExit;
    public UIStore uiStore;

	public UIFinal uiFinal;
    public UISkip uiSkip;

	public UIBack uiBack;

    public UIVideo uiVideo;

    public UIRate uiRate;

    public UIHint uiHint;

    public UIAnim uiAnim;

    public UILoading uiLoading;

    public UISpin uiSpin;

    /// <summary>
    /// Starts false and is flipped only by ChangeGainer.
    /// </summary>
    public bool isGainer { get; private set; }

    #region DeadCount

    /// <summary>
    /// Failures in a row on mLastScene/mLastLevel; both start at -1 so the first recorded failure
    /// always begins a new count.
    /// </summary>
    private int mDeadCount;
    private int mLastScene = -1;
    private int mLastLevel = -1;
    private PrefsManager mPrefs;

    #endregion

	#region Main

	// Get instance
	private void Start(){
        mPrefs = PrefsManager.Instance;
		isGainer = false;
        TryShowUIHint();
    }

	// Update is called once per frame
	private void Update () {
        // Escape is ignored while the transition or loading overlay is up. Otherwise the first
        // active popup in this order closes, and with none open and neither the result nor the
        // hint screen showing, the back popup opens.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (uiAnim.IsGOActive() || uiLoading.IsGOActive())
            {
                return;
            }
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
            else if (uiExit.IsGOActive())
            {
                uiExit.Back();
            }
            else if (uiBack.IsGOActive())
            {
                uiBack.Back();
            }
            else if (uiSkip.IsGOActive())
            {
                uiSkip.Back();
            }
            else if (uiRate.IsGOActive())
            {
                uiRate.Back();
            }
            else if (!uiFinal.IsGOActive() && !uiHint.IsGOActive())
            {
                ShowUIBack();
            }
        }
	}

    private void TryShowBanner()
    {
    }

    public void ShowUIVideo()
    {
        TryShowBanner();
        uiVideo.ActiveGO(true);
    }

    #endregion

	public void ShowUIFinal(bool isLand)
    {
		// Only the first call opens the result screen, closing the skip popup before it appears.
		if (!uiFinal.IsGOActive()) 
        {
            if (uiSkip.IsGOActive())
            {
                uiSkip.Back();
            }
            TryShowBanner();
			uiGame.ShowBtn(false);
            uiFinal.ActiveGO(true);
            uiFinal.Init(isLand);
		}

        // Counts only failures on the newest unlocked level. The same level as last time
        // increments the count, and every third failure in a row (counts 3, 6, ...) opens the skip
        // popup; a different level restarts the count at 1.
        if (!isLand && mPrefs && mPrefs.isLastUnlock)
        {
            if (mLastScene == mPrefs.curStage && mLastLevel == mPrefs.curLevel)
            {
                mDeadCount++;
                if (mDeadCount%3 == 0)
                {
                    ShowUISkip();
                }
            }
            else
            {
                mLastScene = mPrefs.curStage;
                mLastLevel = mPrefs.curLevel;
                mDeadCount = 1;
            }
        }
	}

    public void ShowUIStore()
    {
        TryShowBanner();
        uiStore.ActiveGO(true);
    }

    public void ShowUIBack()
    {
        TryShowBanner();
        uiBack.ActiveGO(true);
    }

    public void ShowUISkip()
    {
        TryShowBanner();
        uiSkip.ActiveGO(true);
    }

    public void ShowUIRate()
    {
        TryShowBanner();
        uiRate.ActiveGO(true);
    }

	public void ChangeGainer()
	{
		isGainer = !isGainer;
	}

	public void TryCloseUIFinal()
	{
		if (uiFinal.IsGOActive ()) 
		{
			uiFinal.Back ();
		}
	}

    /// <summary>
    /// Get UI position from a game object
    /// </summary>
    /// <param name="co"></param>
    /// <returns></returns>
    public Vector3 GetUILocalPos(Component co)
    {
        // Maps the component's world position into this manager's local space.
        return transform.InverseTransformPoint(co.transform.position);
    }

    /// <summary>
    /// Overload
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public Vector3 GetUILocalPos(GameObject go)
    {
        return transform.InverseTransformPoint(go.transform.position);
    }

    /// <summary>
    /// Overload
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 GetUILocalPos(Vector3 pos)
    {
        return transform.InverseTransformPoint(pos);
    }

    /// <summary>
    /// 尝试显示UI提示
    /// </summary>
    public void TryShowUIHint()
    {
        // Runs from Start as well, and needs saved prefs for the hint to appear.
        if (mPrefs && mPrefs.CanShowHint())
        {
            uiHint.ActiveGO(true);
        }
    }

    /// <summary>
    /// Both callbacks are set before activation; leaving out onComplete clears any earlier one.
    /// </summary>
    public void ShowUIAnim(Action onMid, Action onComplete = null)
    {
        uiAnim.onMid = onMid;
        uiAnim.onComplete = onComplete;
        uiAnim.ActiveGO(true);
    }

    public void ShowUILoading()
    {
        uiLoading.ActiveGO(true);
    }

    public void ShowUISpin()
    {
        uiSpin.ActiveGO(true);
    }
}
