/*
 * Lists resource folder prefixes, built by joining constants, so AUDIO + "Music/" gives
 * "Audio/Music/".
 */
using UnityEngine;

public class ResPath {
	/// <summary>
	/// Every path ends with "/", so a file name can be appended directly.
	/// </summary>
	public const string AUDIO = "Audio/";
	public const string MUSIC = AUDIO + "Music/";
	public const string SOUND = AUDIO + "Sound/";

	public const string CSV = "CSV/";
	public const string UI = "UI/";
	public const string UI_DIALOG = UI + "Dialog/";
	public const string UI_PANEL = UI + "Panel/";
	public const string UI_WIDGET = UI + "Widget/";
	public const string UI_EFFECT = UI + "Effect/";

	public const string TEXTURE = "Texture/";

	/// <summary>
	/// These four repeat "Game/" as literals instead of using GAME, so changing GAME would not
	/// update them.
	/// </summary>
	public const string PREFAB = "Game/Prefab/";
	public const string LEVEL = "Game/Level/";
	public const string EFFECT = "Game/Effect/";
	public const string GAME = "Game/";
	public const string CHARACTER = "Game/Character/";
	public const string DISPLAY = GAME + "Display/";
	public const string SCENE = GAME + "Scene/";
}
