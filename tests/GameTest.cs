using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh host with the example's scenes and prefabs, empty prefs, no ad
// callbacks left from an earlier test and the activity's knobs at their defaults, and fails if a
// script threw on the way.
public abstract class GameTest : IDisposable {
	static bool sRegistered;

	protected GameTest() {
		if (!sRegistered) {
			Scenes.Register();
			sRegistered = true;
		}
		Host.Reset();
		Platform.interstitialAdClosed = null;
		Platform.videoAdsClosed = null;
		AndroidActivity.calls.Clear();
		AndroidActivity.testType = 0;
	}

	public void Dispose() {
		Assert.Empty(Host.errors);
	}

	protected static PrefsManager Prefs { get { return GlobalSingleton<PrefsManager>.Instance; } }
	protected static GameMain Main { get { return GlobalSingleton<GameMain>.Instance; } }
	protected static GameManager Game { get { return SceneSingleton<GameManager>.Instance; } }

	// Boots scene 0; unless it is the first launch the tutorial is marked as seen, so the game
	// goes through the loading scene to the main menu.
	protected static void Launch(bool firstOpen = false) {
		if (!firstOpen) {
			PlayerPrefs.SetInt(PrefsKey.FIRST_OPEN, 0);
		}
		Host.LoadScene(0);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == (firstOpen ? 1 : 2), 10f));
		Host.Run(0.5f);
	}

	// Launches to the main menu, then enters the stage scene of a level as the level button does.
	protected static UIManager EnterLevel(int scene, int level) {
		Launch();
		return Enter(scene, level);
	}

	// Enters the stage scene of a level from the scene the game is in.
	protected static UIManager Enter(int scene, int level) {
		Main.EnterLevel(scene, level);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == scene + 4 && SceneSingleton<UIManager>.Instance, 10f));
		Host.Run(0.5f);
		return SceneSingleton<UIManager>.Instance;
	}

	protected static GameObject Ctrl { get { return Object.FindObjectOfType<Ctrl>().gameObject; } }

	// A swipe over a widget: drag start, one move by dx, drag end.
	protected static void Drag(GameObject on, float dx) {
		on.SendMessage("OnDragStart");
		on.SendMessage("OnDrag", new Vector2(dx, 0f));
		on.SendMessage("OnDragEnd");
	}

	// A jump through the stage's press area with the tutorial's timing: squat, jump, tuck (none
	// when 0), land pose, then the landing contact; true when the ninja came down on its feet.
	protected static bool Jump(float squat = 0.88f, float air = 1.06f, float tuck = 0.6f) {
		Player p = Game.curPlayer;
		Scenes.Press(Ctrl, true);
		Host.Run(squat);
		Scenes.Press(Ctrl, false);
		Host.Run(air);
		if (tuck > 0f) {
			Scenes.Press(Ctrl, true);
			Host.Run(tuck);
			Scenes.Press(Ctrl, false);
		}
		Assert.True(Host.RunUntil(() => Scenes.Contact(p), 5f));
		Host.Run(0.1f);
		return p.isLand;
	}
}
