/*
 * Organizes object and resource name strings into nested groups for panels, widgets, effects, UI
 * and display. Values ending in an underscore, such as SCENE or Effect.HIT, are prefixes that
 * expect a suffix.
 */
using UnityEngine;

public class Name {
	public const string SCENE = "Scene_";
	/// <summary>
	/// This differs from UI.NINJA ("Ninja"), which has no underscore; the two are not
	/// interchangeable.
	/// </summary>
	public const string NINJA = "Ninja_";

	public class Prefab {
	
	}

	public class Panel {
		public const string PAUSE = "Pause";
		public const string EXIT = "Exit";
		public const string LOADING = "Loading";
		public const string MAIN_MENU = "MainMenu";
		public const string SETTING = "Setting";
		public const string DAILY_BONUS = "DailyBonus";
		public const string SPECIAL_OFFER = "SpecialOffer";
		public const string RATE = "Rate";
	}

	public class Dialog {

	}

	public class Widget {
		public const string JUICE = "Juice";
	}

	public class Effect {
		public const string HIT = "Hit_";
		public const string LAND = "Land_";
	}

	public class UI {
		public const string LEVEL = "Level";
		public const string LINE = "Line";
		public const string NINJA = "Ninja";
	}

	public class Display {
		public const string PLANE = "Plane";
	}
}
