/*
 * Gathers the string constants for analytics events. The capitalized values are the titles passed
 * first, and the lowercase ones are the parameter names and values, as in Platform's calls
 * Flurry.LogEvent(PURCHASE, PURCHASE_COIN, n) and LogOnceEvent(PURCHASE, PURCHASE_OTHER, AD_FREE).
 */
using UnityEngine;

public class FlurryKey {
	public const string LEVEL = "Level_new";
	public const string LEVEL_START = "level_start";
	public const string LEVEL_FIRST_PLAY = "level_firstPlay";
	public const string LEVEL_SURVIVE = "level_survive";
	public const string LEVEL_WIN = "level_win";
	public const string LEVEL_FIRST_WIN = "level_firstWin";
	public const string LEVEL_FAIL = "level_fail";
	public const string LEVEL_SKIP = "level_skip";
	public const string LEVEL_PERFECT = "level_perfect";
	public const string LEVEL_MISSION = "level_mission";
	public const string LEVEL_ALL = "level_all";
	public const string LEVEL_RETRY = "level_retry";

	/// <summary>
	/// These are the names for progress events, split by how fully levels were completed.
	/// </summary>
	public const string PROGRESS = "Progress";
	public const string PROGRESS_EASY = "progress_easy";
	public const string PROGRESS_STANDARD = "progress_standard";
	public const string PROGRESS_PERFECT = "progress_perfect";
	public const string PROGRESS_MISSION = "progress_mission";
	public const string PROGRESS_ALL = "progress_all";

	/// <summary>
	/// In Platform, PURCHASE_COIN is logged with the pack index plus one, while AD_FREE and PACKAGE
	/// are the values logged under PURCHASE_OTHER.
	/// </summary>
	public const string PURCHASE = "Purchase";
	public const string PURCHASE_COIN = "purchase_coin";
	public const string PURCHASE_NINJA = "purchase_ninja";
	public const string PURCHASE_SKIP = "purchase_skip";
	/// <summary>
	/// X1 and X3 are grouped with the purchase keys; the shown code never uses them.
	/// </summary>
	public const string X1 = "x1";
	public const string X3 = "x3";
	public const string PURCHASE_OTHER = "purchase_other";
	public const string AD_FREE = "adfree";
	public const string PACKAGE = "package";

	/// <summary>
	/// These are the names for ad events; the ShouldShow, Show, Tap and Success variants mark the
	/// stages of a coin, spin or skip offer.
	/// </summary>
	public const string AD = "Ad";
	public const string AD_VIDEO = "ad_video";
	public const string COIN_VIDEO_SHOULD_SHOW = "coinVideoShouldShow";
	public const string COIN_TAP = "coinTap";
	public const string COIN_SUCCESS = "coinSuccess";
	public const string SPIN_SHOULD_SHOW = "spinShouldShow";
	public const string SPIN_SHOW = "spinShow";
	public const string SPIN_VIDEO_SHOULD_SHOW = "spinVideoShouldShow";
	public const string SPIN_TAP = "spinTap";
	public const string SPIN_SUCCESS = "spinSuccess";
	public const string SKIP_SHOULD_SHOW = "skipShouldShow";
	public const string SKIP_SHOW = "skipShow";
	public const string SKIP_SUCCESS = "skipSuccess";

	public const string AD_PAGE = "ad_page";
	public const string AD_AD = "ad";
	public const string AD_READY = "adReady";

	public const string TUTORIAL = "Tutorial";
	public const string FIRST_ENTER = "firstEnter";
	public const string START = "start";
	/// <summary>
	/// The trailing underscore lets a step number or name be appended to form one key per step.
	/// </summary>
	public const string STEP = "step_";
	public const string END = "end";

	public const string NINJA = "Ninja";
	public const string FIRST_USE = "firstUse";

	/// <summary>
	/// These are the names for retention events, split by first and returning sessions.
	/// </summary>
	public const string RETENTION = "Retention";
	public const string USER = "user";
	public const string ENTER_FINAL = "enterFinal";
	public const string FIRST_RETURN = "firstReturn";
	public const string FIRST_PLAY = "firstPlay";
	public const string RETURN = "return";
	public const string RETURN_PLAY = "returnPlay";
	public const string PLAY = "play";
}
