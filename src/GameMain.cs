/*
 * Handles startup, scene switching and ad pacing. Start sets up services and save data, then opens
 * the tutorial on first launch and the main menu otherwise. Entering a level goes through
 * LoadLevel, which stores targetLevel and opens scene 3. Update marks the game as started 0.3
 * seconds after Start and enables ads 30 seconds after that. Banners and interstitials then show
 * only when ad-free has not been bought, and interstitials are also limited by elapsed time or by
 * AddStopCount calls.
 */
using DG.Tweening;
using UnityEngine;

// GameMain，场景切换与菜单控制，本游戏最顶层
public class GameMain : GlobalSingleton<GameMain> {

	/// <summary>
	/// EnterLevel passes curScene plus this offset to LoadLevel, so scene 0 becomes level 4 and
	/// scene 11 becomes 15.
	/// </summary>
	private int mSceneOffset = 4;		// std, secD, secF, xm 。 4个场景以后才能是目标场景

	// 即将进入的关卡编号，在Loading显示
	public int targetLevel { get; private set; }
	// 选择的关卡编号，用于计算调用，真实应为curScene + mSceneOffset, curLevel
	public int curScene { get; private set; }
	public int curLevel { get; private set; }
	// 游戏是否开始
	public bool isGameStart { get; private set; }


	private float mStartTime;
	public bool isTutorialBack { get; private set; }

	// 控制广告，
	private bool mCanShowAD;
	private float mLastADTime;
	private int mStopCount;
	private PrefsManager mPrefs;

	// 本次启动是否首次进入关卡
	private bool mIsFirstEnter = true;
	// 是否首次尝试切换首次loading状态
	private bool mIsFirstTry = true;

	// 是否首次进入教学
	public bool isFirstTutorial { get; private set; }

	// 是否首次loading，影响广告
	public bool isFirstLoading { get; private set; }

	// 测试方案，0正式，1A，2B
	public int testType { get; private set; }

	// 准备切换到的新场景，用于提示新关卡
	public int newScene { get; private set; }

	/// <summary>
	/// False whenever Instance is null or destroyed; otherwise true only for test type 2.
	/// </summary>
	public static bool IsBTest {
		get {
			return GameMain.Instance && GameMain.Instance.testType == 2;
		}
	}

	// Use this for initialization
	void Start () {
		newScene = -1;
		isGameStart = false;
		isFirstTutorial = false;
		isFirstLoading = true;

		testType = Platform.GetTestType();
		Phone.Init();
		mStartTime = Time.time;

		DOTween.Init();
		Data.Init();
		mPrefs = PrefsManager.Instance;

		// CoverFix reads level data through Data.GetLevel and checks IsBTest, so it has to run
		// after Data.Init and after testType is set.
		mPrefs.CoverFix();
		// 如果进过最后关，说明是老玩家
		if (mPrefs.hasEnterFinal) {
			Flurry.LogEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.RETURN);
			Flurry.LogOnceEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.FIRST_RETURN);
		}
		
		if (mPrefs.isFirstOpen) {
			Flurry.LogOnceEvent(FlurryKey.NINJA, FlurryKey.FIRST_USE, 1);
			isFirstTutorial = true;
			isFirstLoading = false;
			GoToTutorial();
		} else {
			GoToMainMenu();
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs once, on the first frame more than 0.3 seconds after Start; isGameStart then blocks
		// it from running again.
		if (!isGameStart && Time.time - mStartTime > 0.3f) {
			Platform.HideFakeLoading();
			isGameStart = true;

			// Invoke looks up CanShowAD by its name, so renaming that method would stop ads from
			// ever being enabled.
			Invoke("CanShowAD", 30);
			mLastADTime = Time.unscaledTime;

			if (TutorialUI.Instance) {
				TutorialUI.Instance.StartTutorial();
			}
		}
	}

	// 进入教学模式
	public void GoToTutorial() {
		Application.LoadLevel(1);
	}

	// 回到主菜单，与上不同，这个不会Loading，通常用在刚进入主菜单时
	public void GoToMainMenuWithoutLoading() {
		isTutorialBack = false;
		Application.LoadLevel(2);
	}

	// 回到主菜单
	public void GoToMainMenu() {
		isTutorialBack = false;
		LoadLevel(2);
	}

	// 回到主菜单(教学关返回)
	public void GoToMainMenuForTutorial() {
		isTutorialBack = true;
		isFirstTutorial = false;
		Application.LoadLevel(2);
	}
	
	// 进入一个关卡
	public void EnterLevel(int scene, int level) {
		curScene = scene;
		curLevel = level;
		// 存关卡
		mPrefs.SetCurLevel(scene, level);
		if (mPrefs.hasEnterFinal) {
			Flurry.LogEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.PLAY);
			Flurry.LogOnceEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.FIRST_PLAY);
			if (mIsFirstEnter) {
				Flurry.LogEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.RETURN_PLAY);
				mIsFirstEnter = false;
			}
		}
		// For example, EnterLevel(2, 3) saves stage 2, level 3 and requests target level 6 through
		// the loading scene.
		LoadLevel(curScene + mSceneOffset);
	}

	// 完成场景，测试用方法
	public void FirstCompleteScene() {
		curScene++;
		curLevel = 0;
		if (curScene > 11) {
			curScene =  11;
		}
		mPrefs.SetCurLevel(curScene, curLevel);
		GoToMainMenu();
	}

	// 30s后可以正常展示广告
	void CanShowAD() {
		mCanShowAD = true;
		if (UIMain.Instance) {
			TryShowBanner();
		}
	}

	public bool TryShowBanner() {
		if (mCanShowAD && !mPrefs.isADFree) {
			Platform.ForceShowAdsBanner();
			return true;
		}
		return false;
	}

	// 某些场景尝试展示插播广告
	public bool TryShowAD() {
		if (mCanShowAD && !mPrefs.isADFree) {
			// An interstitial needs either 60 unscaled seconds since the last ad or at least four
			// AddStopCount calls, and it also needs a ready ad. Only an ad that is actually shown
			// resets both counters.
			if (Time.unscaledTime - mLastADTime > 60f || mStopCount >= 4) {
				Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_PAGE, FlurryKey.AD_AD);
				if (Platform.HasInterstitialAdsReady()) {
					Flurry.LogEvent(FlurryKey.AD, FlurryKey.AD_PAGE, FlurryKey.AD_READY);
					Platform.ShowAdsInterstitial();
					mLastADTime = Time.unscaledTime;
					mStopCount = 0;
					return true;
				}
			}
		}
		return false;
	}

	public void AddStopCount() {
		mStopCount++;
	}

	public void ShowVideoAD() {
		Platform.ShowVideoAds();
		// Setting the last ad time 15 seconds ahead means a time-based interstitial must wait at
		// least 75 seconds.
		mLastADTime = Time.unscaledTime + 15f;
		mStopCount = 0;
	}

	//Actually load level
	public void LoadLevel(int level) {
		targetLevel = level;
		Application.LoadLevel(3);		// always go to Loading
	}

	// 第一次登陆游戏有广告需求第一次之后不需要了
	public void TryChangeFirstLoading() {
		// The first call only clears mIsFirstTry; isFirstLoading becomes false from the second
		// call on.
		if (mIsFirstTry) {
			mIsFirstTry = false;
			return;
		}
		isFirstLoading = false;
	}

	// 切换到一个新场景时，置为那个场景的id，第一次进入那个场景后，置为-1
	public void ChangeNewScene(int id) {
		newScene = id;
	}
}
