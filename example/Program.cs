using System;
using UnityEngine;
using Object = UnityEngine.Object;

// Plays the engine's part: starts the boot scene and runs a short session the way a player
// would, printing what the screens show. Progress is kept in the PlayerPrefs file in the working
// directory, so a second run skips the tutorial and goes on from there.
public static class Program {

	static void Main() {
		Scenes.Register();
		Host.LoadScene(0);
		Host.RunUntil(() => Host.loadedLevel != 0, 5f);
		if (Host.loadedLevel == 1) {
			PlayTutorial();
		} else {
			Console.WriteLine("== Launch: saved progress found, loading the main menu");
		}
		Host.RunUntil(() => Host.loadedLevel == 2, 10f);
		Host.Run(1f);
		ShowMainMenu();

		// Play the last unlocked level: tap its button on the level select.
		Level lvl = GlobalSingleton<PrefsManager>.Instance.maxUnlockLevel;
		LevelDisplay button = SceneSingleton<UIMain>.Instance.uiMainMenu.sceneDisplays[lvl.scene].levels[lvl.level];
		Console.WriteLine("Tap " + button.lv.text);
		Scenes.Tap(button.gameObject);
		Host.RunUntil(() => Host.loadedLevel == lvl.scene + 4 && SceneSingleton<GameManager>.Instance, 10f);
		PlayLevel();

		// Home, back to the level select.
		SceneSingleton<UIManager>.Instance.uiFinal.OnBtnHomeClick();
		Host.RunUntil(() => Host.loadedLevel == 2, 10f);
		Host.Run(1f);
		ShowMainMenu();
		PlayerPrefs.Save();
	}

	// The tutorial: press and release as the hints ask, then leave from the complete screen.
	static void PlayTutorial() {
		Console.WriteLine("== Tutorial");
		TutorialUI ui = SceneSingleton<TutorialUI>.Instance;
		Player ninja = null;
		bool landed = false;
		string shown = "";
		for (int i = 0; i < 20 && !ui.uiComplete.activeSelf; i++) {
			Host.RunUntil(() => {
				ninja = ninja ? ninja : Object.FindObjectOfType<Player>();
				landed = landed || Scenes.Contact(ninja);
				return Hint(ui) != shown || ui.uiComplete.activeSelf;
			}, 30f);
			if (Hint(ui) == shown) {
				continue;
			}
			shown = Hint(ui);
			if (shown.Length == 0) {
				continue;
			}
			Console.WriteLine("Hint: " + shown + (Time.timeScale == 0f ? " (time stopped)" : ""));
			if (shown.Contains("press and hold") || shown.Contains("Press and hold") || shown.StartsWith("Don't release")) {
				Scenes.Press(ui.ctrl.gameObject, true);
				Console.WriteLine("  press");
			} else if (shown.StartsWith("Release") || shown.StartsWith("Don't touch")) {
				Scenes.Press(ui.ctrl.gameObject, false);
				Console.WriteLine("  release");
			}
		}
		Console.WriteLine("Tutorial complete" + (landed ? (ninja.isLand ? ", the ninja landed on its feet" : ", the ninja crashed") : "") + "; tap the button");
		ui.GotoMainMenu();
	}

	static string Hint(TutorialUI ui) {
		if (!ui.hint.activeSelf) {
			return "";
		}
		return ui.hint1.gameObject.activeSelf ? ui.hint1.text : ui.hint2.text;
	}

	static void ShowMainMenu() {
		UIMain ui = SceneSingleton<UIMain>.Instance;
		PrefsManager prefs = GlobalSingleton<PrefsManager>.Instance;
		Console.WriteLine("== Main menu: gold " + ui.gold.text);
		foreach (SceneDisplay sd in ui.uiMainMenu.sceneDisplays) {
			if (!sd.gameObject.activeSelf) {
				continue;
			}
			string line = sd.title.text + ":";
			foreach (LevelDisplay ld in sd.levels) {
				if (ld.loc.activeSelf) {
					line += "  " + ld.locLv.text + " locked";
					continue;
				}
				line += "  " + ld.lv.text;
				if (ld.score.gameObject.activeSelf) {
					line += ld.score.spriteName == "icon_score02" ? " (perfect" : " (passed";
					line += ld.mission.gameObject.activeSelf ? ", mission)" : ")";
				}
			}
			Console.WriteLine(line);
		}
		for (int i = 0; i < PrefsManager.MAX_LEVEL; i++) {
			int best = prefs.levelInfos[0, i].maxScore;
			if (best > 0) {
				Console.WriteLine("Best of 1-" + (i + 1) + ": " + best);
			}
		}
	}

	// One jump through the stage's press area with the tutorial's timing: press (squat) 0.88 s,
	// release (jump), press (tuck) 1.06 s later for 0.6 s, release (land pose), the landing
	// contact, then the result screen.
	static void PlayLevel() {
		UIManager ui = SceneSingleton<UIManager>.Instance;
		UIGame game = ui.uiGame;
		GameObject ctrl = Object.FindObjectOfType<Ctrl>().gameObject;
		Host.Run(0.5f);
		Console.WriteLine("== Level " + game.levelDsp.text + ": gold " + game.goldNum.text + ", pass " + game.score1.text + ", perfect " + game.score2.text);
		Player p = SceneSingleton<GameManager>.Instance.curPlayer;
		Scenes.Press(ctrl, true);
		Host.Run(0.88f);
		Scenes.Press(ctrl, false);
		Host.Run(1.06f);
		Console.WriteLine("Press, release: jump (score " + game.score.text + ")");
		Scenes.Press(ctrl, true);
		Host.Run(0.6f);
		Scenes.Press(ctrl, false);
		Console.WriteLine("Press, release: tuck (" + game.flip.text + ", score " + game.score.text + ")");
		Host.RunUntil(() => Scenes.Contact(p), 5f);
		Host.Run(0.1f);
		Console.WriteLine("Landing: " + p.flipCount + " flips, " + (p.isLand ? "on the feet" : "crashed") + (game.land.gameObject.activeSelf ? ", " + game.land.text : "") + ", score " + game.score.text);
		Host.RunUntil(() => ui.uiFinal.gameObject.activeSelf, 5f);
		Host.Run(5f);
		UIFinal f = ui.uiFinal;
		Console.WriteLine("== Result: " + f.level.spriteName + ", " + f.score.text + ", " + f.best.text + (f.newBest.activeSelf ? " (new best)" : ""));
		for (int i = 0; i < 3; i++) {
			if (f.missions[i].activeSelf) {
				Console.WriteLine("Mission: " + f.missionTexts[i].text + (f.completes[i].activeSelf ? " - done" : " - not done"));
			}
		}
		PrefsManager prefs = GlobalSingleton<PrefsManager>.Instance;
		Console.WriteLine("Gold " + game.goldNum.text + (f.unlockHint.activeSelf ? ", new ninja unlocked" : "") + (prefs.isLastUnlock ? ", next level still locked" : ", next level unlocked"));
	}
}
