/*
 * Names the game's audio clips as string constants: eight background music tracks plus the
 * sound-effect names, with BGMs giving index-based access to the music tracks.
 */
using UnityEngine;

public class Audio {
	/// <summary>
	/// The eight tracks appear twice, so entries i and i+8 give the same clip; for example, index 9
	/// yields BGM_2 ("BGM2-Shrine"). Because the BGM_n fields are compile-time constants, the array
	/// sees their values even though they are declared below it.
	/// </summary>
	public static readonly string[] BGMs = new string[]{ BGM_1, BGM_2, BGM_3, BGM_4, BGM_5, BGM_6, BGM_7, BGM_8, BGM_1, BGM_2, BGM_3, BGM_4, BGM_5, BGM_6, BGM_7, BGM_8 };
	public const string BGM_1 = "BGM1-Ninja";
	public const string BGM_2 = "BGM2-Shrine";
	public const string BGM_3 = "BGM3-Skatepark";
	public const string BGM_4 = "BGM4-Camp";
	public const string BGM_5 = "BGM5-Cruise";
	public const string BGM_6 = "BGM6-Onsen";
	public const string BGM_7 = "BGM7-Snow";
	public const string BGM_8 = "BGM8-Castle";

	public const string AWARD = "award";
	public const string BEST = "best";
	public const string BUTTON1 = "button_click";
	public const string BUTTON2 = "button_click2";
	public const string CHANGE = "change";
	public const string CHECK = "check";
	public const string COIN = "coin";
	public const string DOWN = "down";
	public const string JUMP = "jump";
	public const string LUCK = "luck";
	public const string NICE_TRY = "nice_try";
	public const string PASSED = "passed";
	public const string PERFECT = "perfect";
	public const string ROLL = "roll";
	public const string SCORE_UP = "score_up";
	public const string SCREAM_FEMALE = "scream_female-01";
	public const string SCREAM_MALE = "scream_male";
	public const string SWAP = "swap";
	public const string UNLOCK = "unlock";
	public const string BOUNCE = "Bounce";
}
