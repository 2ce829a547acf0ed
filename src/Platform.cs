/*
 * Bridges the game to the Android activity through JNI calls for billing, ads, toasts,
 * notifications and device queries, and relays callbacks to static delegates. All native calls are
 * guarded by currentActivity, which Init leaves null in debug builds, so there every call does
 * nothing and the query methods return their built-in fallbacks. One persistent instance is kept
 * alive across scenes.
 */
using UnityEngine;
using System;

public class Platform : MonoBehaviour {
	public static Action<int> onPurchaseSuccess;

	private static Platform _instance;
	public static AndroidJavaClass jc;
	public static AndroidJavaObject currentActivity;

	/// <summary>
	/// These three arrays are parallel by index: skuIDs[i] grants golds[i] coins and adFree[i]
	/// marks ad removal. OnPurchaseSuccess relies on this order.
	/// </summary>
	public static string[] skuIDs = new string[] {"gold_99", "gold_499", "gold_999", "gold_1999", "ad_free", "time_limited"};
	public static int[] golds = new int[]{ 440, 2320, 5120, 10560, 0, 0};
	public static bool[] adFree = new bool[]{ false, false, false, false, true, false};

	/// <summary>
	/// SKUs are sent as one string joined with "#", for example
	/// "gold_99#gold_499#...#time_limited".
	/// </summary>
	public void CreateBilling ()  {
		if (currentActivity != null) {
			currentActivity.Call("internalCreateBilling", string.Join ("#", skuIDs));
		}
	}

	public static void Billing (string skuid) {
		if (currentActivity != null) {
			currentActivity.Call("internalBilling", skuid);
		}
	}

	/// <summary>
	/// Looks up the SKU's position and rewards by index. Indexes below 4 are coin packs (for
	/// example, "gold_499" is index 1, giving 2320 gold and logging 2). Index 4 removes ads. Index
	/// 5 removes ads, sets the special flag, adds 900 gold and unlocks character 6. Listeners then
	/// receive the same index.
	/// </summary>
	public void OnPurchaseSuccess (string skuId) {
		int index = skuIDs.GetIndex (skuId);
		if (index < 4) {
			GlobalSingleton<PrefsManager>.Instance.AddGold (golds [index]);
			Flurry.LogEvent (FlurryKey.PURCHASE, FlurryKey.PURCHASE_COIN, index + 1);
		}
		else if (index == 4) {
			GlobalSingleton<PrefsManager>.Instance.SetADFree ();
			ForceHideAdsBanner ();
			Flurry.LogOnceEvent (FlurryKey.PURCHASE, FlurryKey.PURCHASE_OTHER, FlurryKey.AD_FREE);
		}
		else if (index == 5) {
			GlobalSingleton<PrefsManager>.Instance.SetADFree ();
			ForceHideAdsBanner ();
			GlobalSingleton<PrefsManager>.Instance.PurchasedSpecial ();
			GlobalSingleton<PrefsManager>.Instance.AddGold (900);
			GlobalSingleton<PrefsManager>.Instance.UnlockCharacter (6);
			Flurry.LogOnceEvent (FlurryKey.PURCHASE, FlurryKey.PURCHASE_OTHER, FlurryKey.PACKAGE);
		}
		Tools.ExecuteAction (onPurchaseSuccess, index);
	}

	/// <summary>
	/// This returns the live instance. If there is none, it creates a persistent GameObject named
	/// "Platform".
	/// </summary>
	public static Platform Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Platform)) as Platform;
				if (_instance == null)
				{
					_instance = new GameObject("Platform").AddComponent<Platform>();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance; 
		}
	}

	/// <summary>
	/// The first instance is kept and persists. Later copies destroy themselves before Init, so
	/// native setup runs only for the kept one.
	/// </summary>
	void Awake ()  {
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else 
		{
			if (_instance != this)
			{
				Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
				Destroy (gameObject);
				return;
			}
		}
		Init ();
	}

	/// <summary>
	/// jc and currentActivity are static, so the activity is fetched once and reused by later
	/// instances.
	/// </summary>
	void Init () {
		if (Debug.isDebugBuild) {
			currentActivity = null;
		} else {
			if (currentActivity == null) {
				jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
	}

	public static void ForceShowAdsBanner () {
		if (currentActivity != null) {
			currentActivity.Call("internalShowAdsBanner");
		}
	}

	public static void ForceHideAdsBanner () {
		if (currentActivity != null) {
			currentActivity.Call("internalHideAdsBanner");
		}
	}

	static public Action interstitialAdClosed;

	public static void ShowAdsInterstitial () {
		if (currentActivity != null) {
			currentActivity.Call("internalShowAdsInterstitial");
		}
	}

	public static bool HasInterstitialAdsReady () {
		if (currentActivity != null) {
			return currentActivity.Call<bool>("internalHasInterstitialAdsReady");
		}
		return false;
	}

	/// <summary>
	/// Like the other callback methods here, this takes one string, ignores it, and only forwards
	/// to the matching static delegate.
	/// </summary>
	public void InterstitialAdClosedCallBack (string adsType) {
		Tools.ExecuteAction (interstitialAdClosed);
	}

	public static Action videoAdsClosed;
	public static Action videoAdsSkipped;

	public static void ShowVideoAds () {
		if (currentActivity != null) {
			currentActivity.Call("internalShowVideoAds");
		}
	}

	public static bool IsVideoAdsReady () {
		if (currentActivity != null) {
			return currentActivity.Call<bool>("internalIsVideoAdsReady");
		}
		return false;
	}

	public void VideoAdsReadyCallBack (string adsType) {
	}

	public void VideoAdsClosedCallBack (string adsType) {
		Tools.ExecuteAction (videoAdsClosed);
	}

	public void VideoAdsSkippedCallBack (string adsType) {
		Tools.ExecuteAction (videoAdsSkipped);
	}

	public static void HideFakeLoading () {
		if (currentActivity != null) {
			currentActivity.Call("internalHideFakeLoading");
		}
	}

	public static void Rating () {
		if (currentActivity != null) {
			currentActivity.Call("internalRating");
		}
	}

	/// <summary>
	/// With no activity, the queries below return fallbacks: network true, memory 400, API level
	/// 26, Unity's Screen size, test type 0 and an empty model.
	/// </summary>
	public static bool CheckNetworkAccess ()  {
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("CheckNetworkAccess");
		}
		return true;
	}

	public static string GetPhoneModel () {
		if (currentActivity != null) {
			return currentActivity.Call<string>("getModel");
		}
		return string.Empty;
	}

	public static void ToastLong (string toastString) {
		if (currentActivity != null) {
			currentActivity.Call ("showToastLong", toastString);
		}
	}

	public static void ToastShort (string toastString) {
		if (currentActivity != null) {
			currentActivity.Call ("showToastShort", toastString);
		}
	}

	public static long GetPhoneMemory () {
		if (currentActivity != null) {
			return currentActivity.Call<long> ("getPhoneMemory");
		}
		return 400;
	}

	public static int GetAPILevel ()  {
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getAPILevel");
		}
		return 26;
	}

	public static void Vibrate () {
		if (currentActivity != null) {
			currentActivity.Call ("vibrate");
		}
	}

	public static int GetScreenWidth () {
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getScreenWidth");
		}
		return Screen.width;
	}

	public static int GetScreenHeight () {
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getScreenHeight");
		}
		return Screen.height;
	}

	public static int GetTestType () {
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getTestType");
		}
		return 0;
	}

	public static void FlurryLogEvent (string eventName) {
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEvent", eventName);
		}
	}

	public static void FlurryLogEventMap (string title, string name, string value) {
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEventMap", title, name, value);
		}
	}

	public static void SetNotificationAlarm () {
		if (currentActivity != null) {
			currentActivity.Call ("setNotificationAlarm");
		}
	}

	public static void CancelNotification () {
		if (currentActivity != null) {
			currentActivity.Call ("cancelNotification");
		}
	}

	/// <summary>
	/// It schedules the notification before quitting and clears _instance so a later Instance call
	/// builds a new one.
	/// </summary>
	public void OnApplicationQuit () {
		SetNotificationAlarm ();
		Destroy (gameObject);
		_instance = null;
	}

	void Start () {
		CancelNotification ();
	}

	/// <summary>
	/// Losing focus schedules the notification alarm, and regaining focus or starting cancels it,
	/// so notifications are only pending while the app is in the background.
	/// </summary>
	void OnApplicationFocus (bool hasFocus) {
		if (hasFocus) {
			CancelNotification ();
		} else {
			SetNotificationAlarm ();
		}
	}
}
