using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh host with the example's scenes and prefabs, empty prefs and the
// activity's knobs at their defaults, and fails if a script threw on the way.
public abstract class GameTest : IDisposable {
	static bool sRegistered;

	protected GameTest() {
		if (!sRegistered) {
			Scenes.Register();
			sRegistered = true;
		}
		Host.Reset();
		AndroidActivity.calls.Clear();
		AndroidActivity.testType = 0;
	}

	public void Dispose() {
		Assert.Empty(Host.errors);
	}

	protected static PrefsManager Prefs { get { return GlobalSingleton<PrefsManager>.Instance; } }
	protected static GameMain Main { get { return GlobalSingleton<GameMain>.Instance; } }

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
		Main.EnterLevel(scene, level);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == scene + 4 && SceneSingleton<UIManager>.Instance, 10f));
		Host.Run(0.5f);
		return SceneSingleton<UIManager>.Instance;
	}

	protected static GameObject Ctrl { get { return Object.FindObjectOfType<Ctrl>().gameObject; } }

	// A jump through the stage's press area with the tutorial's timing: squat, jump, tuck, land
	// pose, then the landing contact; true when the ninja came down on its feet.
	protected static bool Jump(float squat = 0.88f, float air = 1.06f, float tuck = 0.6f) {
		Player p = SceneSingleton<GameManager>.Instance.curPlayer;
		Scenes.Press(Ctrl, true);
		Host.Run(squat);
		Scenes.Press(Ctrl, false);
		Host.Run(air);
		Scenes.Press(Ctrl, true);
		Host.Run(tuck);
		Scenes.Press(Ctrl, false);
		Assert.True(Host.RunUntil(() => Scenes.Contact(p), 5f));
		Host.Run(0.1f);
		return p.isLand;
	}
}
