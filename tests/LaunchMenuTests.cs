/*
 * Each test boots the game through the host from scene 0 and checks prefs, the loaded scene index,
 * UI state, the activity's recorded calls and the analytics lines printed to the console. The
 * indices the tests rely on are 1 for the tutorial, 2 for the main menu, 3 for loading and stage
 * plus 4 for a stage's play scene. Private helpers capture console output, count exact analytics
 * lines and activity calls, press keys for one frame and relaunch the game without clearing its
 * prefs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Launch, tutorial, level select, loading, back key, ad pacing and analytics.
public class LaunchMenuTests : GameTest {

	// What the analytics calls printed while a ran.
	static string Log(Action a) {
		// The previous writer is restored in finally, so a failing action still leaves later
		// output going to the real console.
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try {
			a();
		} finally {
			Console.SetOut(old);
		}
		return w.ToString();
	}

	static int Count(string log, string line) {
		// The pattern must end in a line break, so "Level_new level_start_1 5" does not also count
		// a line ending in "50".
		return Regex.Matches(log, Regex.Escape("[analytics] " + line) + "\r?\n").Count;
	}

	static int Calls(string method) {
		// Only whole-name matches are counted, so "internalShowAdsBanner" is not also counted
		// under a longer call name.
		return AndroidActivity.calls.FindAll(c => c == method).Count;
	}

	static void Key(KeyCode key) {
		Host.PressKey(key);
		// One frame lets the scripts' Update see the key press before the test asserts.
		Host.Frame();
	}

	static bool Shows(TutorialUI ui, string text) {
		return ui.hint.activeSelf && ui.hint1.gameObject.activeSelf && ui.hint1.text == text;
	}

	static void Restart() {
		// Prefs survive this reset, as the gold check in Job01 shows. Only the activity log is
		// cleared, and FIRST_OPEN is left as the last run saved it.
		Host.Reset(true);
		AndroidActivity.calls.Clear();
		Host.LoadScene(0);
		Host.Frame();
	}

	[Fact]
	public void Job01_Launch() {
		// Without Launch, FIRST_OPEN is unset, so this is a first open and the game goes straight
		// to the tutorial scene.
		Host.LoadScene(0);
		Host.Run(0.25f);
		Assert.Equal(1, Host.loadedLevel);
		Assert.True(Prefs.isFirstOpen);
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.FIRST_OPEN, 1));
		Assert.NotNull(GlobalSingleton<AudioManager>.Instance.GetComponent<AudioSource>());
		Assert.True(Object.FindObjectOfType<Platform>());
		Assert.DoesNotContain("internalHideFakeLoading", AndroidActivity.calls);
		Host.Run(0.1f);
		// The fake loading screen is hidden only after more than 0.25 s have run.
		Assert.Contains("internalHideFakeLoading", AndroidActivity.calls);
		Assert.True(Main.isGameStart);
		TutorialUI ui = SceneSingleton<TutorialUI>.Instance;
		Assert.True(Host.RunUntil(() => Shows(ui, "Welcome to Ninja Class!"), 1f));
		// The gold is added in the first session so the menu after the relaunch can show that it
		// was saved.
		Prefs.AddGold(30);

		Restart();
		// On a later open the loading scene comes first and gives way to the main menu within 2 s.
		Assert.Equal(3, Host.loadedLevel);
		Assert.False(Prefs.isFirstOpen);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 2f));
		Host.Run(0.5f);
		Assert.Equal("30", SceneSingleton<UIMain>.Instance.gold.text);
	}

	[Fact]
	public void Job02_Tutorial() {
		Launch(true);
		TutorialUI ui = SceneSingleton<TutorialUI>.Instance;
		GameObject ctrl = ui.ctrl.gameObject;
		Assert.False(ui.btnBack.activeSelf);
		Assert.True(Host.RunUntil(() => Shows(ui, "First, press and hold anywhere."), 10f));
		Player ninja = Object.FindObjectOfType<Player>();
		Assert.StartsWith("Ninja_17", ninja.name);
		Scenes.Press(ctrl, true);
		Assert.True(Host.RunUntil(() => Shows(ui, "Release to jump!"), 2f));
		Assert.Equal(0f, Time.timeScale);
		// Holding while time is frozen does not make the ninja jump.
		Host.Run(1f);
		Assert.False(ninja.hasJumped);
		Scenes.Press(ctrl, false);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.hint.activeSelf);
		Host.Run(0.3f);
		Assert.True(ninja.hasJumped);
		// A press while the ninja is in the air freezes time and shows the warning until it is
		// released.
		Scenes.Press(ctrl, true);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Don't touch now!", ui.hint2.text);
		Assert.True(ui.hint2.gameObject.activeSelf);
		Scenes.Press(ctrl, false);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Host.RunUntil(() => Shows(ui, "Press and hold to tuck."), 2f));
		Scenes.Press(ctrl, true);
		Assert.True(Host.RunUntil(() => Shows(ui, "Release and land!"), 2f));
		Scenes.Press(ctrl, false);
		Assert.True(Host.RunUntil(() => Shows(ui, "Well done!"), 2f));
		Assert.True(Host.RunUntil(() => ui.uiComplete.activeSelf, 5f));
		Assert.True(PlayerPrefs.HasKey("firstEnter_step_4"));

		ui.GotoMainMenu();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 1f));
		Assert.True(Main.isTutorialBack);
		Assert.True(PlayerPrefs.HasKey("firstEnter_end"));

		// Back from a frozen step restores time.
		Host.Run(0.5f);
		SceneSingleton<UIMain>.Instance.uiMainMenu.OnClickTutorial();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 1, 1f));
		ui = SceneSingleton<TutorialUI>.Instance;
		Assert.True(Host.RunUntil(() => Shows(ui, "First, press and hold anywhere."), 10f));
		Scenes.Press(ui.ctrl.gameObject, true);
		Assert.True(Host.RunUntil(() => Shows(ui, "Release to jump!"), 2f));
		Assert.Equal(0f, Time.timeScale);
		// This leaves from the step that set the time scale to 0.
		ui.GotoMainMenu();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 1f));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job03_LevelSelect() {
		// In the level's info string, a second field of 45 gives icon_score02, 30 gives
		// icon_score03 and 0 hides the score. A third field of 1 shows the mission mark.
		PlayerPrefs.SetString("LevelInfo_0_0", "1,45,1,0,0");
		PlayerPrefs.SetString("LevelInfo_0_1", "1,30,0,0,0");
		for (int i = 2; i < 7; i++) {
			PlayerPrefs.SetString("LevelInfo_0_" + i, "1,0,0,0,0");
		}
		PlayerPrefs.SetString("LevelInfo_1_0", "1,0,0,0,0");
		// Stage index 1 is saved as current, so the menu opens on its page.
		PlayerPrefs.SetInt(PrefsKey.CUR_STAGE, 1);
		Launch();
		UIMainMenu menu = SceneSingleton<UIMain>.Instance.uiMainMenu;
		SceneDisplay[] pages = menu.sceneDisplays;
		Assert.True(pages[2].gameObject.activeSelf);
		Assert.False(pages[3].gameObject.activeSelf);
		Assert.Equal("Graffiti Skatepark", pages[2].title.text);
		LevelDisplay perfect = pages[0].levels[0], passed = pages[0].levels[1], locked = pages[1].levels[1];
		Assert.Equal("1-1", perfect.lv.text);
		Assert.Equal("icon_score02", perfect.score.spriteName);
		Assert.True(perfect.mission.gameObject.activeSelf);
		Assert.Equal("icon_score03", passed.score.spriteName);
		Assert.False(passed.mission.gameObject.activeSelf);
		Assert.False(pages[0].levels[2].score.gameObject.activeSelf);
		Assert.Equal("1-Final", pages[0].levels[6].lv.text);
		Assert.True(locked.loc.activeSelf);
		Assert.Equal("2-2", locked.locLv.text);
		Assert.False(locked.collider.enabled);

		// A stage page's preview shows that stage's scene.
		GameObject stagePage = SceneSingleton<UIMain>.Instance.transform.Find("UILevel").gameObject;
		stagePage.SetActive(true);
		stagePage.GetComponent<UILevel>().Init(2);
		Assert.NotNull(GameObject.Find("Scene_03(Clone)"));

		// Saved stage 1 is shown; the locked stage 3 page can't be reached.
		Assert.Equal("fanyedian01", menu.points[1].spriteName);
		Drag(pages[1].levels[0].gameObject, -200f);
		Host.Run(0.5f);
		Assert.Equal("fanyedian01", menu.points[1].spriteName);
		// Pages are 1280 units wide, so page 1 sits at x = -1280. The -200 drag toward locked page
		// 2 leaves it there.
		Assert.Equal(-1280f, menu.scenes.localPosition.x, 1);
		Drag(pages[1].levels[0].gameObject, 200f);
		Host.Run(0.5f);
		Assert.Equal("fanyedian01", menu.points[0].spriteName);
		Assert.Equal(0f, menu.scenes.localPosition.x, 1);
		menu.dragger.SendMessage("OnDrag", new Vector2(100f, 0f));
		menu.dragger.SendMessage("OnDragEnd");
		Assert.Equal(-1280f, menu.scenes.localPosition.x, 1);
		Assert.Equal("fanyedian01", menu.points[1].spriteName);

		menu.OnClickTutorial();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 1, 1f));
		Host.Run(0.5f);
		Assert.True(SceneSingleton<TutorialUI>.Instance.btnBack.activeSelf);
		SceneSingleton<TutorialUI>.Instance.GotoMainMenu();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 1f));
		Host.Run(0.5f);
		menu = SceneSingleton<UIMain>.Instance.uiMainMenu;
		Assert.Equal("fanyedian01", menu.points[0].spriteName);

		// Level index 1 of stage 0 loads scene 0 + 4 = 4 and saves 1 as the current level.
		Scenes.Tap(menu.sceneDisplays[0].levels[1].gameObject);
		Assert.True(SceneSingleton<UIMain>.Instance.uiLoading.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 4 && SceneSingleton<UIManager>.Instance, 2f));
		Host.Run(0.5f);
		Assert.Equal("1-2", SceneSingleton<UIManager>.Instance.uiGame.levelDsp.text);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.CUR_LEVEL));
	}

	[Fact]
	public void Job04_Loading() {
		PlayerPrefs.SetInt(PrefsKey.FIRST_OPEN, 0);
		Host.LoadScene(0);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 3, 1f));
		float t = Time.time;
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 2f));
		// On the first pass the loading scene lasts about 0.6 s.
		Assert.InRange(Time.time - t, 0.58f, 0.65f);
		Host.Run(0.5f);
		Main.EnterLevel(5, 0);
		// The target is stage 5 + 4 = 9.
		Assert.Equal(9, Main.targetLevel);
		Host.Frame();
		// After the first load, the loading scene is shown for a single frame before the target.
		Assert.Equal(3, Host.loadedLevel);
		Host.Frame();
		Assert.Equal(9, Host.loadedLevel);
		Assert.False(Main.isFirstLoading);
	}

	[Fact]
	public void Job16_BackKey() {
		UIManager game = EnterLevel(0, 0);
		// The first Escape opens the back dialog and pauses the game.
		Key(KeyCode.Escape);
		Assert.True(game.uiBack.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		game.ShowUIStore();
		// With the store open over it, Escape closes only the store.
		Key(KeyCode.Escape);
		Assert.False(game.uiStore.gameObject.activeSelf);
		Assert.True(game.uiBack.gameObject.activeSelf);
		Key(KeyCode.Escape);
		Assert.False(game.uiBack.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Main.GoToMainMenu();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 2f));
		Host.Run(1f);
		UIMain ui = SceneSingleton<UIMain>.Instance;
		ui.uiMainMenu.OnBtnSettingsClick();
		ui.uiMainMenu.OnBtnStoreClick();
		// The menu closes its dialogs from the top down: store, then settings, and only then does
		// Escape open the exit dialog.
		Key(KeyCode.Escape);
		Assert.False(ui.uiStore.gameObject.activeSelf);
		Assert.True(ui.uiSettings.gameObject.activeSelf);
		Key(KeyCode.Escape);
		Assert.False(ui.uiSettings.gameObject.activeSelf);
		Assert.False(ui.uiExit.gameObject.activeSelf);
		Key(KeyCode.Escape);
		Assert.True(ui.uiExit.gameObject.activeSelf);
		Key(KeyCode.Escape);
		Assert.False(ui.uiExit.gameObject.activeSelf);
		Key(KeyCode.Escape);
		// Escape reopened the exit dialog, so its Yes button quits.
		ui.uiExit.OnBtnYesClick();
		Assert.True(Host.quit);
	}

	[Fact]
	public void Job17_AdsPacing() {
		Launch();
		// No banner has been shown 28 s after the menu came up, and one has been shown 2 s later.
		Host.Run(28f);
		Assert.Equal(0, Calls("internalShowAdsBanner"));
		Host.Run(2f);
		Assert.Equal(1, Calls("internalShowAdsBanner"));
		Main.EnterLevel(0, 0);
		Assert.True(Host.RunUntil(() => SceneSingleton<UIManager>.Instance, 2f));
		// The unscaled clock must pass 61 s before leaving a stage shows an interstitial.
		Host.RunUntil(() => Time.unscaledTime > 61f, 40f);
		UIManager ui = SceneSingleton<UIManager>.Instance;
		ui.ShowUIBack();
		ui.uiBack.OnBtnYesClick();
		Assert.Equal(1, Calls("internalShowAdsInterstitial"));
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 2f));
	}

	[Fact]
	public void Job18_Analytics() {
		Launch();
		UIMain ui = SceneSingleton<UIMain>.Instance;
		string log = Log(() => {
			Scenes.Tap(ui.uiMainMenu.sceneDisplays[0].levels[0].gameObject);
			Host.RunUntil(() => SceneSingleton<GameManager>.Instance, 2f);
			Host.Run(0.5f);
		});
		// The first entry into level 1 logs both its start and its first play once, and it saves
		// the first-play key.
		Assert.Equal(1, Count(log, "Level_new level_start_1 1"));
		Assert.Equal(1, Count(log, "Level_new level_firstPlay_1 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_firstPlay_1"));
		Assert.Contains("flurryLogEventMap", AndroidActivity.calls);
	}

	[Fact]
	public void PrefsManager_CoverFix() {
		// 1-Final passed but stage 2 not unlocked, and a final flag without the final reached.
		for (int i = 0; i < 6; i++) {
			PlayerPrefs.SetString("LevelInfo_0_" + i, "1,0,0,0,0");
		}
		// A score of 130 on stage 0's final marks 1-Final as passed.
		PlayerPrefs.SetString("LevelInfo_0_6", "1,130,0,0,0");
		PlayerPrefs.SetInt(PrefsKey.CUR_LEVEL, 6);
		PlayerPrefs.SetInt(PrefsKey.HAS_ENTER_FINAL, 1);
		// An old B-test install: the finals of stages 9 and 10 are rescaled once.
		AndroidActivity.testType = 2;
		PlayerPrefs.SetString("LevelInfo_8_6", "1,800,1,1,0");
		PlayerPrefs.SetString("LevelInfo_9_6", "1,450,1,1,1");
		Launch();
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.HAS_ENTER_FINAL));
		Assert.Equal("1,0,0,0,0", PlayerPrefs.GetString("LevelInfo_1_0"));
		// The fix changes 800 to 530 and clears the fourth field of stage 8's final, and it
		// changes 450 to 448 on stage 9's final.
		Assert.Equal("1,530,0,1,0", PlayerPrefs.GetString("LevelInfo_8_6"));
		Assert.Equal("1,448,1,1,1", PlayerPrefs.GetString("LevelInfo_9_6"));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.IS_New_B));
		// The new stage's intro: the menu steps from stage 1 to stage 2.
		UIMainMenu menu = SceneSingleton<UIMain>.Instance.uiMainMenu;
		Assert.Equal("fanyedian01", menu.points[1].spriteName);
		Assert.Equal("fanyedian02", menu.points[0].spriteName);
		Assert.Equal(-1, Main.newScene);

		// A fresh B-test install is only marked; every level unlocked sets the final flag.
		Host.Reset();
		for (int s = 0; s < PrefsManager.MAX_STAGE; s++) {
			for (int l = 0; l < PrefsManager.MAX_LEVEL; l++) {
				PlayerPrefs.SetString("LevelInfo_" + s + "_" + l, "1,0,0,0,0");
			}
		}
		PlayerPrefs.SetString("LevelInfo_8_6", "1,800,1,1,0");
		// Launch(true) leaves FIRST_OPEN unset, so this counts as a fresh install.
		Launch(true);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.HAS_ENTER_FINAL));
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.IS_New_B));
		// A fresh install keeps its stage 8 final unchanged.
		Assert.Equal("1,800,1,1,0", PlayerPrefs.GetString("LevelInfo_8_6"));
	}

	[Fact]
	public void GameMain_AdPacing() {
		Launch();
		for (int i = 0; i < 4; i++) {
			Main.AddStopCount();
		}
		// Four stops are already counted, but nothing is shown before 30 s.
		Assert.False(Main.TryShowAD());
		Assert.False(Main.TryShowBanner());
		Host.Run(30f);
		// Stops counted before the first 30 s still count.
		Assert.True(Main.TryShowAD());
		// Showing an interstitial resets the count, so a second try at once fails.
		Assert.False(Main.TryShowAD());
		for (int i = 0; i < 3; i++) {
			Main.AddStopCount();
		}
		// Three stops are not enough. The fourth makes the next try succeed, with no wait between
		// interstitials.
		Assert.False(Main.TryShowAD());
		Main.AddStopCount();
		Assert.True(Main.TryShowAD());
		Assert.Equal(2, Calls("internalShowAdsInterstitial"));

		// A video ad resets the stops and holds the next interstitial for 75 s.
		Main.AddStopCount();
		Main.ShowVideoAD();
		Assert.Equal(1, Calls("internalShowVideoAds"));
		Host.Run(70f);
		// At 70 s after the video, the interstitial is still held. At 75.5 s it is allowed.
		Assert.False(Main.TryShowAD());
		Host.Run(5.5f);
		Assert.True(Main.TryShowAD());

		Prefs.SetADFree();
		for (int i = 0; i < 4; i++) {
			Main.AddStopCount();
		}
		Host.Run(61f);
		Assert.False(Main.TryShowAD());
		Assert.False(Main.TryShowBanner());
		// Once ad-free, neither the interstitial nor the banner shows, so the count stays at the 3
		// from before.
		Assert.Equal(3, Calls("internalShowAdsInterstitial"));
	}

	[Fact]
	public void Flurry_OnceKeysAndLayers() {
		Launch(true);
		string log = Log(() => {
			Prefs.ChangeCharacter(0);
			Prefs.ChangeCharacter(3);
			Prefs.ChangeCharacter(3);
		});
		// Choosing character 0 logs nothing. Character 3 is logged as "4" once, even though it is
		// chosen twice.
		Assert.Equal(0, Count(log, "Ninja firstUse 1"));
		Assert.Equal(1, Count(log, "Ninja firstUse 4"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstUse_4"));
		Restart();
		// The saved firstUse_4 key stops the log after the relaunch.
		log = Log(() => Prefs.ChangeCharacter(3));
		Assert.Equal(0, Count(log, "Ninja firstUse 4"));

		// Level 50 is the last of layer 1, 51 the first of layer 2.
		Prefs.SetCurLevel(7, 0);
		log = Log(() => {
			Prefs.SetCurLevel(0);
			Prefs.SetCurLevel(1);
			Prefs.SetCurLevel(0);
		});
		// Entering levels 50, 51 and 50 logs a start each time, so 50 counts twice. First play is
		// logged once for each level.
		Assert.Equal(2, Count(log, "Level_new level_start_1 50"));
		Assert.Equal(1, Count(log, "Level_new level_start_2 51"));
		Assert.Equal(1, Count(log, "Level_new level_firstPlay_1 50"));
		Assert.Equal(1, Count(log, "Level_new level_firstPlay_2 51"));
	}
}
