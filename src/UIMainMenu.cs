/*
 * Runs the main-menu level picker, a horizontal strip of scene pages 1280 units apart. The player
 * pages through it by swiping the background or by dragging the page-dot indicator. Start picks
 * the opening page from the tutorial flag, a pending new scene or the saved stage, then wires the
 * drag callbacks and may play an intro that reveals the menu and steps onto a newly reached scene.
 * mScene holds the current page, and each path that changes it swaps the dot sprites, puts the
 * dragger on the current dot and tweens the strip to mScene * -1280.
 */
using DG.Tweening;
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
#region inspector

    public SceneDisplay[] sceneDisplays;
    public UISprite[] points;

    public UIEventListener bg;
    public Transform scenes;
    public GameObject redPoint;

#endregion

#region private members

    /// <summary>
    /// Display names by scene number; Start reads SCENE_NAMES[i] for each display it initializes,
    /// so this needs at least that many entries.
    /// </summary>
    public static readonly string[] SCENE_NAMES =
    {
        "Ninja Courtyard",
        "Bamboo Shrine",
        "Graffiti Skatepark",
        "Camp Cactus",
        "Moonlight Cruiser",
        "Rooftop Onsen",
        "Misty Valley",
        "Sun Castle",
        "KOI SQUARE",
        "ZEN GARDEN",
        "Parkour Academy",
        "Blizzard Village",
        "??",
        "??",
        "??",
        "??",
        "??",
    };

    /// <summary>
    /// Highest unlocked scene index from saved progress; swiping, dragging and the intro step never
    /// move the current page past it.
    /// </summary>
    private int mMaxScene;

    private PrefsManager mPrefs;
    private GameMain mGameMain;
    private UIMain mUIMain;
    private AudioManager mAudio;

    /// <summary>
    /// Horizontal distance summed over one background drag, zeroed at drag start and compared with
    /// ±128 at drag end.
    /// </summary>
    private float mOffset;
    private int mScene;
    private Tweener mScenesTweener;

#endregion

#region life cycle

    // Use this for initialization
    void Start ()
    {
        mPrefs = PrefsManager.Instance;
        mGameMain = GameMain.Instance;
        mUIMain = UIMain.Instance;
        mAudio = AudioManager.Instance;

        var level = mPrefs.maxUnlockLevel;
        mMaxScene = level.scene;

        // Unlocked scenes plus the next one get a display: with mMaxScene 2, displays 0 to 3 are
        // initialized and the rest hidden, though paging still stops at page 2.
        for (int i = 0; i < sceneDisplays.Length; i++)
        {
            if (i <= mMaxScene + 1)
            {
                sceneDisplays[i].Init(i, SCENE_NAMES[i], bg, OnClickLevel);
            }
            else
            {
                sceneDisplays[i].ActiveGO(false);
            }
        }
        
        bg.onDragStart = OnDragBgStart;
		bg.onDrag = OnDragBg;
		bg.onDragEnd = OnDragBgEnd;
		
		dragger.onDrag = OnDragDragger;
		dragger.onDragEnd = OnDragDraggerEnd;

        // Returning from the tutorial opens on page 0. Otherwise a pending newScene opens one page
        // before it so the intro can step forward onto it, and with none the saved stage is used.
        if (mGameMain.isTutorialBack)
        {
            mScene = 0;
        }
        else
        {
            if (mGameMain.newScene > 0)
            {
                mScene = mGameMain.newScene - 1;
            }
            else
            {
                mScene = mPrefs.curStage;
            }
        }

        // Places the strip without a tween, e.g. page 2 puts it at x = -2560; the first sprite
        // name marks the current dot and the second the others.
        scenes.SetLocalPosX(mScene*-1280);
        points[mScene].ChangeSprite("fanyedian01");
        dragger.transform.SetLocalPos(points[mScene].transform.localPosition);
        redPoint.Active(mPrefs.hasNewNinja);

        // The intro plays only at game start and not after the tutorial, and the first load also
        // nudges the loading cover.
        if (mGameMain.isGameStart && !mGameMain.isTutorialBack)
        {
            if(mGameMain.isFirstLoading)
                PlayFirstAnim();
            else
            {
                PlayAnim();
            }
        }
        mGameMain.TryShowBanner();
    }

    /// <summary>
    /// Also runs when the menu is re-enabled after ShowUICharacter hid it, refreshing the badge;
    /// the Instance check is needed because on the first enable Start has not cached mPrefs yet.
    /// </summary>
    private void OnEnable()
    {
        if (PrefsManager.Instance)
        {
            redPoint.Active(PrefsManager.Instance.hasNewNinja);
        }
    }

#endregion

#region scene changer

    private void OnDragBgStart(GameObject go)
    {
        // Stops a running snap tween so it does not fight the finger during the new drag.
        Tools.KillTweens(mScenesTweener);
        mOffset = 0;
    }

    private void OnDragBg(GameObject go, Vector2 delta)
    {
        mOffset += delta.x;
        scenes.LocalMoveX(delta.x);
    }

    /// <summary>
    /// A swipe right of more than 128 goes to the previous page and left of more than 128 to the
    /// next, within 0..mMaxScene. The closing tween always runs, so it both finishes a page change
    /// and snaps back a short drag, e.g. offset -90 returns to the same page.
    /// </summary>
    private void OnDragBgEnd(GameObject go)
    {
        if (mOffset > 128f)
        {
            if (mScene > 0)
            {
                points[mScene].ChangeSprite("fanyedian02");
                mScene--;
                points[mScene].ChangeSprite("fanyedian01");
                dragger.transform.SetLocalPos(points[mScene].transform.localPosition);
                mAudio.PlaySound(Audio.SWAP);
            }
        }
        else if (mOffset < -128f)
        {
            if (mScene < mMaxScene)
            {
                points[mScene].ChangeSprite("fanyedian02");
                mScene++;
                points[mScene].ChangeSprite("fanyedian01");
                dragger.transform.SetLocalPos(points[mScene].transform.localPosition);
                mAudio.PlaySound(Audio.SWAP);
            }
        }

        mScenesTweener = scenes.DOLocalMoveX(mScene * -1280, 0.4f);
    }

#endregion

#region callbacks

    /// <summary>
    /// Scene 0 with level -1 means the tutorial entry, and any other pair loads that level; the
    /// banner is hidden and the loading screen shown first either way.
    /// </summary>
    private void OnClickLevel(int scene, int level)
    {
        Platform.ForceHideAdsBanner();
        mUIMain.ShowUILoading();
        if (scene == 0 && level == -1)
        {
            mGameMain.GoToTutorial();
        }
        else
        {
            mUIMain.ShowUILoading();
            mGameMain.EnterLevel(scene, level);
        }
    }

    public void OnClickTutorial()
    {
        mGameMain.GoToTutorial();
    }

    public void OnBtnCharacterClick()
    {
        ShowUICharacter();
    }

    public void OnBtnStoreClick()
    {
        mUIMain.ShowUIStore();
    }

    public void OnBtnSettingsClick()
    {
        mUIMain.ShowUISettings();
    }

	public void OnBtnSpinClick()
	{
        Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_SHOULD_SHOW);
        // Opens the spin wheel only when a video ad is ready, otherwise the video popup.
        if (Platform.IsVideoAdsReady())
        {
            Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_VIDEO, FlurryKey.SPIN_SHOW);
            mUIMain.ShowUISpin();
        }
        else
        {
            mUIMain.ShowUIVideo();
        }
	}

#endregion

#region animations
    public void PlayFirstAnim()
    {
        if (mGameMain)
        {
            loading.SetLocalPosY(-10f);
        }

        // The texture spans the full scaled width, and its height is 40% of that width, both kept
        // even, with the label placed below it. Example: scaled 1280×720 gives height 512 and
        // label y = -256 - 52 + 10 = -298.
        int height = (Phone.ScaledWidth*0.4f).ToEven();
        tex.SetDimensions((Phone.ScaledWidth).CeilToEven(), height);
        loadingText.SetLocalPosY(-height*0.5f - (Phone.ScaledHeight - height)*0.25f + 10f);

        LoadingAnim();
    }

    public void PlayAnim()
    {
        int height = (Phone.ScaledWidth * 0.4f).ToEven();
        tex.SetDimensions((Phone.ScaledWidth).CeilToEven(), height);
        loadingText.SetLocalPosY(-height * 0.5f - (Phone.ScaledHeight - height) * 0.25f + 10f);

        loading.SetLocalPosY(0f);

        LoadingAnim();
    }

    /// <summary>
    /// Shared tail of both intros, which runs the content slide-in alongside the loading cover.
    /// When the cover finishes it is hidden; if newScene is 0 or more, the menu steps one page
    /// forward where allowed, tweens there after 0.2 s and sets newScene to -1 so the step happens
    /// once.
    /// </summary>
    private void LoadingAnim()
    {
        loading.ActiveGO(true);
        loading.DOLocalMoveYNew(0f, Phone.ScaledHeight, 0.35f).OnComplete(() =>
        {
            loading.ActiveGO(false);
            if (mGameMain.newScene >= 0)
            {
                if (mScene < mMaxScene)
                {
                    points[mScene].ChangeSprite("fanyedian02");
                    mScene++;
                    points[mScene].ChangeSprite("fanyedian01");
                    dragger.transform.SetLocalPos(points[mScene].transform.localPosition);
                    mAudio.PlaySound(Audio.SWAP);
                }

                mScenesTweener = scenes.DOLocalMoveX(mScene * -1280, 0.4f).SetDelay(0.2f);
                mGameMain.ChangeNewScene(-1);
            }
        });
        PlayShowAnim(0.35f);
    }

    /// <summary>
    /// Brings the dots, scenes and both top corners in from the same offsets ShowUICharacter sends
    /// them to.
    /// </summary>
    public void PlayShowAnim(float duration = 0.35f)
    {
        point.DOLocalMoveYNew(-Phone.ScaledHeight, 0f, duration);
        scenes.DOLocalMoveYNew(-Phone.ScaledHeight, 0f, duration);
        topLeft.DOLocalMoveXNew(-300f, 0f, duration);
        topRight.DOLocalMoveXNew(300f, 0f, duration);
    }

#endregion

#region character
    public Transform loading;
    public Transform point;
    public Transform topLeft, topRight;
    public Transform logo;

    public UITexture tex;
    public Transform loadingText;

    /// <summary>
    /// True from the start of the exit slide until it completes.
    /// </summary>
    public bool isTweening { get; private set; }

    /// <summary>
    /// All four tweens last 0.35 s, so topRight finishing marks the end of the slide; only then is
    /// the menu hidden and the character screen shown.
    /// </summary>
    private void ShowUICharacter()
    {
        const float time = 0.35f;
        isTweening = true;
        point.DOLocalMoveY(-Phone.ScaledHeight, time);
        scenes.DOLocalMoveY(-Phone.ScaledHeight, time);
        topLeft.DOLocalMoveX(-300f, time);
        topRight.DOLocalMoveX(300f, time).OnComplete(() =>
        {
            isTweening = false;
            gameObject.Active(false);
            mUIMain.ShowUICharacter();
        });
    }
#endregion

#region dragger

    public UIEventListener dragger;

    /// <summary>
    /// Dragging the dot moves the strip 40 times as far in the opposite direction, with 0 and the
    /// last unlocked page's x passed as bounds. The page is |x| / 1280 rounded and clamped to
    /// 0..mMaxScene, e.g. x -2000 gives 1.5625, page 2; dots swap only when it changes, without
    /// sound.
    /// </summary>
    private void OnDragDragger(GameObject go, Vector2 delta)
    {
        float targetPos = scenes.localPosition.x - delta.x*40f;
        targetPos = DataExtension.Clamp(targetPos, 0f, mMaxScene*-1280f);
        scenes.SetLocalPosX(targetPos);
        int scene = Mathf.Clamp((Mathf.Abs(scenes.localPosition.x/1280f)).RoundToInt(), 0, mMaxScene);
        if (scene != mScene)
        {
            points[mScene].ChangeSprite("fanyedian02");
            mScene = scene;
            points[mScene].ChangeSprite("fanyedian01");
            dragger.transform.SetLocalPos(points[mScene].transform.localPosition);
        }
    }

    private void OnDragDraggerEnd(GameObject go)
    {
        // Snaps the strip onto whichever page the drag left current.
        mScenesTweener = scenes.DOLocalMoveX(mScene * -1280, 0.4f);
    }

#endregion

}
