/// <summary>
/// Holds the string keys under which settings and progress are stored: sound and music, the
/// selected and unlocked characters, the current stage and level, gold, ad-free and skip state, and
/// one-time flags such as rating, the special purchase and ninja clicks. LEVEL_INFO ends with an
/// underscore, so it is a prefix to which a per-level suffix is appended to form one key per level.
/// </summary>
public class PrefsKey {
	public const string SOUND = "Sound";
	public const string MUSIC = "Music";
	public const string LEVEL_INFO = "LevelInfo_";

	public const string CHARACTER_UNLOCK = "CharacterUnlock";
	public const string CUR_CHARACTER = "CurCharacter";

	public const string CUR_STAGE = "CurStage";
	public const string CUR_LEVEL = "CurLevel";

	public const string GOLD = "Gold";
	public const string IS_GAINER = "isGainer";
	public const string FIRST_OPEN = "FirstOpen";

	public const string AD_FREE = "AdFree";
	public const string SKIP_COUNT = "SkipCount";
	public const string SKIP_FREE = "SkipFree";

	public const string HAS_RATED = "HasRated";
	public const string HAS_PURCHASED_SPECIAL = "HasPurchasedSpecial";
	public const string HAS_NINJA_1_CLICKED = "HasNinja1Clicked";
	public const string HAS_NINJA_2_CLICKED = "HasNinja2Clicked";

	public const string HAS_ENTER_FINAL = "HasEnterFinal";

	public const string IS_New_B = "IsNewB";
}
