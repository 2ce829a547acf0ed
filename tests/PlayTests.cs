/*
 * Plays levels through the game's real flow and checks the jump, result, skip and pause screens
 * along with the rules behind them. The jobs press the shared Ctrl input with timed holds, wait on
 * the host clock, and then check the player, HUD text, gold and the stored LevelInfo strings.
 * Shape and Set write a finished jump's private outcome fields on the current player through
 * reflection, so mission and result logic can be driven without a physical jump. The stored
 * LevelInfo format is unlocked flag, best score and three special-mission flags, as the round-trip
 * test shows.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 5-10 (a jump, result screen, missions, level flow, skip page, pause page) and the rules
// they rest on: unlock order, saved level info, score tiers, mission checks, final-round counting.
public class PlayTests : GameTest {

	// Sets a finished jump's outcome on the current ninja, as Player keeps it.
	static void Shape(int flips, float mul, bool land) {
		// These private fields are what the mission checks and the final-round TryEnd read, so
		// they have to be set before calling Record, IsMissionSuccess or TryEnd.
		Set("mFlipCount", flips);
		Set("mMul", mul);
		Set("mIsCrashed", !land);
	}

	static void Set(string field, object v) {
		typeof(Player).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.curPlayer, v);
	}

	// Banks a score on the HUD as a landing at x1 does.
	static void SetScore(UIGame g, int sc) {
		// The score is reset and then multiplied by 1, so the banked total equals sc exactly.
		g.ResetTotalScore();
		g.ResetScore();
		g.AddScore(sc);
		g.MulScore(1f);
	}

	static UIFinal Result(UIManager ui) {
		// The screen must appear within 5 seconds; the extra 5 seconds let the result screen
		// finish updating gold and saved data before anything is checked.
		Assert.True(Host.RunUntil(() => ui.uiFinal.gameObject.activeSelf, 5f));
		Host.Run(5f);
		return ui.uiFinal;
	}

	static void HoldUntilCrash() {
		Scenes.Press(Ctrl, true);
		Host.Run(2.2f);
		Scenes.Press(Ctrl, false);
	}

	[Fact]
	public void Job05_PlayAJump() {
		UIManager ui = EnterLevel(0, 0);
		UIGame g = ui.uiGame;
		Player p = Game.curPlayer;
		Scenes.Press(Ctrl, true);
		Host.Run(0.88f);
		// After 0.88 seconds of holding, no jump has happened yet; the jump only happens after the
		// release.
		Assert.False(p.hasJumped);
		Scenes.Press(Ctrl, false);
		Host.Run(1.06f);
		Assert.True(p.hasJumped);
		Assert.True(int.Parse(g.score.text) > 0);
		Scenes.Press(Ctrl, true);
		Host.Run(0.6f);
		Scenes.Press(Ctrl, false);
		Assert.True(Host.RunUntil(() => Scenes.Contact(p), 5f));
		Host.Run(0.1f);
		Assert.True(p.isLand);
		Assert.Equal(2, p.flipCount);
		Assert.Equal("Flip +20", g.flip.text);
		int air = int.Parse(g.score.text);
		Assert.True(air > 30);
		Assert.True(g.land.gameObject.activeSelf);
		Assert.Equal("Land x2", g.land.text);
		// Landing applies the x2 shown in "Land x2", so the banked score is twice the air score,
		// and the label only shows the doubled value after the 1.8 second wait.
		Assert.Equal(air * 2, g.GetScore());
		Host.Run(1.8f);
		Assert.Equal((air * 2).ToString(), g.score.text);
		Assert.False(ui.uiFinal.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => ui.uiFinal.gameObject.activeSelf, 0.5f));

		// Tucked earlier or longer, it comes down on the outer rings or beyond them.
		float[] airs = { 0.55f, 0.5f, 0.9f }, tucks = { 0.55f, 0.6f, 0.85f }, muls = { 1.5f, 1.2f, 1f };
		for (int i = 0; i < 3; i++) {
			ui.uiFinal.OnBtnRetryClick();
			Host.Run(1.5f);
			Assert.True(Jump(0.88f, airs[i], tucks[i]));
			Assert.Equal(2, Game.curPlayer.flipCount);
			Assert.Equal(muls[i], Game.curPlayer.mul);
			Result(ui);
		}
	}

	[Fact]
	public void Job06_ResultScreen() {
		UIManager ui = EnterLevel(0, 0);
		Assert.True(Jump());
		int sc = ui.uiGame.GetScore();
		UIFinal f = Result(ui);
		// A score of at least 40 earns the "perfect" tier and 49 gold, and the next level is saved
		// as unlocked with no score.
		Assert.True(sc >= 40);
		Assert.Equal("perfect", f.level.spriteName);
		Assert.Equal("SCORE:  " + sc, f.score.text);
		Assert.Equal("BEST:  " + sc, f.best.text);
		Assert.Equal("Land with exactly 1 flip", f.missionTexts[0].text);
		Assert.True(f.unCompletes[0].activeSelf);
		Assert.Equal(49, Prefs.gold);
		Assert.Equal("49", ui.uiGame.goldNum.text);
		Assert.Equal("1," + sc + ",0,0,0", PlayerPrefs.GetString("LevelInfo_0_0"));
		Assert.Equal("1,0,0,0,0", PlayerPrefs.GetString("LevelInfo_0_1"));
		Assert.Equal("BT_next", f.btnNext.spriteName);
		f.OnBtnNextClick();
		Assert.True(ui.uiAnim.gameObject.activeSelf);
		Host.Run(1.5f);
		Assert.False(f.gameObject.activeSelf);
		Assert.Equal("1-2", ui.uiGame.levelDsp.text);
		Assert.Equal(1, Prefs.curLevel);
		Assert.Equal(0, ui.uiGame.GetScore());
	}

	[Fact]
	public void Job07_Missions() {
		// 1-1 is unlocked by hand first so its saved string can be checked afterwards.
		PlayerPrefs.SetString("LevelInfo_1_0", "1,0,0,0,0");
		UIManager ui = EnterLevel(1, 0);
		HoldUntilCrash();
		UIFinal f = Result(ui);
		Assert.False(Game.curPlayer.isLand);
		Assert.Equal("crashed", f.level.spriteName);
		Assert.Equal("Crash", f.missionTexts[0].text);
		Assert.True(f.completes[0].activeSelf);
		Assert.False(f.unCompletes[0].activeSelf);
		Assert.False(f.missions[1].activeSelf);
		// The crash tier gives no gold, so the 16 comes from completing the Crash mission, which
		// also sets the first special flag in the saved string.
		Assert.Equal(16, Prefs.gold);
		Assert.Equal("1,0,1,0,0", PlayerPrefs.GetString("LevelInfo_1_0"));
		Assert.Equal("BT_tiaoguan", f.btnNext.spriteName);

		// 1-1's: a jump without a tuck turns once and lands.
		ui = Enter(0, 0);
		Assert.True(Jump(0.88f, 0f, 0f));
		Assert.Equal(1, Game.curPlayer.flipCount);
		f = Result(ui);
		Assert.Equal("Land with exactly 1 flip", f.missionTexts[0].text);
		Assert.True(f.completes[0].activeSelf);
	}

	[Fact]
	public void Job08_LevelFlow() {
		UIManager ui = EnterLevel(0, 5);
		// Gainer mode: the ninja turns the other way round from a normal jump; its landing is rated.
		ui.uiGame.Switch();
		Host.Run(1.5f);
		Player p = Game.curPlayer;
		Assert.True(p.isGainer);
		Scenes.Press(Ctrl, true);
		Host.Run(0.1f);
		Assert.True(p.pelvis_rb.position.y > 0.9f);
		Scenes.Press(Ctrl, false);
		Host.Run(1f);
		Assert.True(p.pelvis_rb.position.y > 3f);
		// A positive component of angular velocity along the player's right axis is the rotation
		// sense that marks a gainer.
		Assert.True(Vector3.Dot(p.pelvis_rb.angularVelocity, p.transform.right) > 0f);
		Host.Run(0.9f);
		Scenes.Press(Ctrl, true);
		Host.Run(0.1f);
		Scenes.Press(Ctrl, false);
		Assert.True(Host.RunUntil(() => Scenes.Contact(p), 5f));
		Host.Run(0.1f);
		Assert.True(p.isLand);
		Assert.Equal(1, p.flipCount);
		UIFinal f = Result(ui);
		Assert.Equal("nicetry", f.level.spriteName);
		f.OnBtnRetryClick();
		Host.Run(1.5f);
		ui.uiGame.Switch();
		Host.Run(1.5f);

		Assert.True(Jump());
		Result(ui);
		// Gold follows the best tier: the earlier "nicetry" paid 8, and the perfect retry tops the
		// level's total up to 49.
		Assert.Equal(49, Prefs.gold);
		f.OnBtnNextClick();
		Host.Run(1.5f);
		Assert.True(Game.isFinal);
		Assert.Equal("1-Final", ui.uiGame.levelDsp.text);
		Assert.True(ui.uiHint.gameObject.activeSelf);
		ui.uiHint.OnBtnOKClick();
		// In the final round, curLevel counts rounds 0 to 5 within level 6, and the result screen
		// must stay hidden until all six are done.
		for (int i = 0; i < 6; i++) {
			Assert.Equal(i, Game.curLevel);
			Assert.False(f.gameObject.activeSelf);
			Assert.True(Jump());
			Host.Run(2.2f);
		}
		Result(ui);
		for (int i = 0; i < 3; i++) {
			Assert.True(f.completes[i].activeSelf);
		}
		// 49 from level 1-6, 49 from the final round's perfect tier, and 25 for each of its three
		// missions.
		Assert.Equal(49 + 49 + 3 * 25, Prefs.gold);
		Assert.EndsWith(",1,1,1", PlayerPrefs.GetString("LevelInfo_0_6"));
		f.OnBtnNextClick();
		Assert.True(ui.uiRate.gameObject.activeSelf);
		ui.uiRate.Back();
		// Leaving the rate dialog loads build index 2, with progress moved to stage 1, level 0,
		// and the new scene marked.
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 10f));
		Assert.Equal(1, Prefs.curStage);
		Assert.Equal(0, Prefs.curLevel);
		Assert.True(Prefs.IsSceneUnlock(1));
		Assert.Equal(1, Main.newScene);
	}

	[Fact]
	public void Job09_SkipPage() {
		UIManager ui = EnterLevel(0, 0);
		Assert.True(ui.uiGame.btnSkip.activeSelf);
		ui.uiGame.Skip();
		Assert.True(ui.uiSkip.gameObject.activeSelf);
		ui.uiSkip.OnBtnSkipFreeClick();
		Host.Run(0.5f);
		Assert.False(ui.uiSkip.gameObject.activeSelf);
		Assert.Equal("1,0,0,0,0", PlayerPrefs.GetString("LevelInfo_0_1"));
		// The free skip is spent once: its preference drops from the default of 1 to 0, while the
		// skip button still shows for the next level.
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.SKIP_FREE, 1));
		Assert.Equal("1-2", ui.uiGame.levelDsp.text);
		Assert.Equal(1, Game.curLevel);
		Assert.True(ui.uiGame.btnSkip.activeSelf);
	}

	[Fact]
	public void Job10_PausePage() {
		// A best of 30 with the first special flag set; the pause page has to reflect both.
		PlayerPrefs.SetString("LevelInfo_0_0", "1,30,1,0,0");
		UIManager ui = EnterLevel(0, 0);
		UIBack b = ui.uiBack;
		ui.uiGame.GoToMainMenu();
		Assert.True(b.gameObject.activeSelf);
		// Opening the pause page stops game time, and both Back and Yes set it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("20", b.score1.text);
		Assert.Equal("40", b.score2.text);
		Assert.True(b.rank1.activeSelf);
		Assert.False(b.rank2.activeSelf);
		Assert.True(b.medal1.activeSelf);
		Assert.Equal("icon_score03", b.medal1.GetComponent<UISprite>().spriteName);
		Assert.Equal("Land with exactly 1 flip", b.mission1.text);
		Assert.True(b.complete1.activeSelf);
		Assert.True(b.medal2.activeSelf);
		Assert.False(b.mission2.gameObject.activeSelf);
		b.Back();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(b.gameObject.activeSelf);
		ui.uiGame.GoToMainMenu();
		b.OnBtnYesClick();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 10f));
	}

	[Fact]
	public void PrefsManager_UnlockOrder() {
		Launch();
		PrefsManager pm = Prefs;
		Assert.True(pm.IsSceneUnlock(0));
		Assert.False(pm.IsSceneUnlock(1));
		pm.SetCurLevel(0, 0);
		Assert.True(pm.isLastUnlock);
		pm.UnlockNextLevel();
		Assert.False(pm.isLastUnlock);
		Assert.Equal("1,0,0,0,0", PlayerPrefs.GetString("LevelInfo_0_1"));
		Assert.Equal(1, pm.maxUnlockLevel.level);
		// Unlocking inside a stage leaves newScene at -1; only unlocking past level 6 opens the
		// next scene and sets newScene to it.
		Assert.Equal(-1, Main.newScene);
		pm.SetCurLevel(0, 6);
		Assert.True(pm.isLastUnlock);
		pm.UnlockNextLevel();
		Assert.True(pm.IsSceneUnlock(1));
		Assert.False(pm.isLastUnlock);
		Assert.Equal(1, Main.newScene);
		// Crossing into stage 1 does not touch stage 0's later entries.
		Assert.False(pm.levelInfos[0, 2].hasUnlocked);
		// At (11, 6) the level is not the last unlocked one, and UnlockNextLevel leaves newScene
		// at 1.
		pm.SetCurLevel(11, 6);
		Assert.False(pm.isLastUnlock);
		pm.UnlockNextLevel();
		Assert.Equal(1, Main.newScene);
	}

	[Fact]
	public void LevelInfo_StringRoundTrip() {
		LevelInfo li = LevelInfo.ConstructFromString("1,250,1,0,1");
		Assert.True(li.hasUnlocked);
		Assert.Equal(250, li.maxScore);
		Assert.True(li.GetSpecial(0) && !li.GetSpecial(1) && li.GetSpecial(2));
		Assert.Equal("1,250,1,0,1", li.ToString());
		// Strings with fewer than five fields, including an empty one, give an all-zero LevelInfo
		// instead of a partial one.
		Assert.Equal("0,0,0,0,0", LevelInfo.ConstructFromString("1,250,1").ToString());
		Assert.Equal("0,0,0,0,0", LevelInfo.ConstructFromString(string.Empty).ToString());
	}

	[Fact]
	public void Level_GetLevelTiers() {
		Level l = Data.GetLevel(0, 0);
		// Tier thresholds are inclusive: exactly score1 gives tier 1, and one point below it gives
		// tier 0.
		Assert.Equal(0, l.GetLevel(l.score1 - 1));
		Assert.Equal(1, l.GetLevel(l.score1));
		Assert.Equal(2, l.GetLevel(l.score2));
		Assert.Equal(3, l.GetLevel(l.score3));
	}

	[Fact]
	public void SpecialMission_ChecksAndTallies() {
		EnterLevel(0, 6);
		SpecialMission m = Game.GetComponent<SpecialMission>();
		Assert.True(m.IsMissionSuccess(2));
		// A x2 landing counts in the blue, red and yellow zones, while x1.5 counts only in blue
		// and red, giving the tallies of 3, 3 and 2.
		Shape(2, 2f, true);
		m.Record();
		m.Record();
		Shape(2, 1.5f, true);
		m.Record();
		Assert.Equal(3, m.insideBlueZoneCount);
		Assert.Equal(3, m.insideRedZoneCount);
		Assert.Equal(2, m.insideYellowZoneCount);
		Assert.True(m.IsMissionSuccess(1));
		Assert.False(m.IsMissionSuccess(3));
		// A x1.1 landing adds to no zone count but is not counted as outside the target, and with
		// it mission 3 passes.
		Shape(2, 1.1f, true);
		m.Record();
		Assert.Equal(3, m.insideBlueZoneCount);
		Assert.Equal(0, m.outsideTargetCount);
		Assert.True(m.IsMissionSuccess(3));
		// A crashed double flip still raises the double-flip and blue counts to 4, yet fails
		// mission 2 and clears wait2SecondsAndLandPerJump.
		Shape(2, 2f, false);
		m.Record();
		Assert.Equal(4, m.doubleFlipLandCount);
		Assert.Equal(4, m.insideBlueZoneCount);
		Assert.False(m.IsMissionSuccess(2));
		Assert.False(m.wait2SecondsAndLandPerJump);
		// Init resets the tallies: mission 2 passes again, and mission 1, which needs the zone
		// counts, fails.
		m.Init();
		Assert.True(m.IsMissionSuccess(2));
		Assert.False(m.IsMissionSuccess(1));

		Enter(2, 0);
		m = Game.GetComponent<SpecialMission>();
		Assert.False(m.IsMissionSuccess(1));
		Game.HeadShot();
		Assert.True(m.IsMissionSuccess(1));
		Enter(0, 0);
		m = Game.GetComponent<SpecialMission>();
		Shape(1, 1f, true);
		Assert.True(m.IsMissionSuccess(1));
		Shape(1, 1f, false);
		Assert.False(m.IsMissionSuccess(1));
	}

	[Fact]
	public void SpecialMission_BTestFinal() {
		AndroidActivity.testType = 2;
		UIManager ui = EnterLevel(0, 6);
		Assert.True(GameMain.IsBTest);
		Assert.True(Game.isFinal);
		Assert.Equal(6, Game.curLevel);
		Assert.False(Game.is3Missions);
		Assert.True(Game.bTest.bounce.activeSelf);
		Assert.True(Game.IsMissionSuccess(3));
		// In the B test a crash fails the single mission, while a landing followed by TryEnd
		// finishes the final round straight away.
		Shape(0, 1f, false);
		Assert.False(Game.IsMissionSuccess(1));
		Shape(0, 1f, true);
		Game.TryEnd();
		UIFinal f = Result(ui);
		Assert.False(f.missions[1].activeSelf);
		Assert.True(f.completes[0].activeSelf);
		// No jump scored, so the gold comes only from the completed mission's 16.
		Assert.Equal(16, Prefs.gold);
	}

	[Fact]
	public void GameManager_FinalRoundCounting() {
		UIManager ui = EnterLevel(0, 6);
		UIGame g = ui.uiGame;
		Assert.True(Game.isFinal && Game.is3Missions);
		// Prefs keeps the level at 6 while Game.curLevel counts rounds from 0.
		Assert.Equal(0, Game.curLevel);
		Assert.Equal(6, Prefs.curLevel);
		Assert.True(ui.uiHint.gameObject.activeSelf);
		ui.uiHint.OnBtnOKClick();

		Player before = Game.curPlayer;
		g.Switch();
		Assert.True(Prefs.isGainer);
		Assert.Equal("BT_zheng", g.btnSwitch.spriteName);
		Host.Frame();
		// The switch saves the mode at once, but the current player is only replaced, by a gainer,
		// after a frame.
		Assert.NotSame(before, Game.curPlayer);
		Assert.True(Game.curPlayer.isGainer);
		g.Switch();
		Assert.False(Prefs.isGainer);

		for (int i = 0; i < 3; i++) {
			g.AddScore(10);
			g.MulScore(1f);
			Game.TryEnd();
			// Each TryEnd hides the finished round's spawn and shows the next; the three rounds'
			// 10 points add up to 30, and each counts as an outside-target landing.
			Assert.False(Game.spawns[i].gameObject.activeSelf);
			Assert.True(Game.spawns[i + 1].gameObject.activeSelf);
		}
		Assert.Equal(3, Game.curLevel);
		Assert.Equal(30, g.GetScore());
		Assert.Equal(3, Game.GetComponent<SpecialMission>().outsideTargetCount);
		// Retry resets the round, score and tally but keeps Prefs.curLevel at 6.
		g.Retry();
		Assert.True(ui.uiAnim.gameObject.activeSelf);
		Host.Run(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Game.curLevel);
		Assert.Equal(0, g.GetScore());
		Assert.Equal(0, Game.GetComponent<SpecialMission>().outsideTargetCount);
		Assert.False(Game.spawns[3].gameObject.activeSelf);
		Assert.True(Game.spawns[0].gameObject.activeSelf);
		Assert.Equal(6, Prefs.curLevel);

		for (int i = 0; i < 6; i++) {
			Assert.False(ui.uiFinal.gameObject.activeSelf);
			Shape(0, 1f, false);
			Game.TryEnd();
		}
		// Six ended rounds stop at curLevel 5 instead of 6, and the result screen opens only after
		// the sixth.
		Assert.Equal(5, Game.curLevel);
		Assert.True(ui.uiFinal.gameObject.activeSelf);
		Assert.False(ui.uiSkip.gameObject.activeSelf);

		// A free skip taken from the final round's result finishes the stage and loads build index
		// 2.
		g.Skip();
		ui.uiSkip.OnBtnSkipFreeClick();
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 10f));
		Assert.True(Prefs.IsSceneUnlock(1));
		Assert.Equal(1, Prefs.curStage);
	}

	[Fact]
	public void UIFinal_GoldByTier() {
		UIManager ui = EnterLevel(0, 0);
		UIFinal f = ui.uiFinal;
		int[] scores = { 5, 12, 30, 35, 50 };
		string[] sprites = { "crashed", "nicetry", "passed", "passed", "perfect" };
		// Gold is cumulative by best tier: crashed 0, nicetry 8, passed 24, perfect 49; a second
		// "passed" adds nothing.
		int[] gold = { 0, 8, 24, 24, 49 };
		for (int i = 0; i < scores.Length; i++) {
			SetScore(ui.uiGame, scores[i]);
			ui.ShowUIFinal(true);
			Host.Run(5f);
			Assert.Equal(sprites[i], f.level.spriteName);
			Assert.Equal(gold[i], Prefs.gold);
			Assert.Contains("," + scores[i] + ",", PlayerPrefs.GetString("LevelInfo_0_0"));
			// The new-best mark and the unlock of 1-2 appear together from the first "passed"
			// score onward, not for 12 over 5.
			Assert.Equal(i >= 2, f.newBest.activeSelf);
			Assert.Equal(i >= 2, Prefs.levelInfos[0, 1].hasUnlocked);
			f.Back();
		}
		Assert.Equal(50, Prefs.levelInfos[0, 0].maxScore);

		ui = Enter(0, 1);
		for (int i = 0; i < 2; i++) {
			// Level 1-2's mission completes without a jump, and its 16 gold is paid on the first
			// showing only, so the total stays 65.
			ui.ShowUIFinal(true);
			Host.Run(5f);
			Assert.True(ui.uiFinal.completes[0].activeSelf);
			Assert.Equal(49 + 16, Prefs.gold);
			ui.uiFinal.Back();
		}
	}

	[Fact]
	public void UISkip_PaidAndStoredSkips() {
		UIManager ui = EnterLevel(0, 0);
		UISkip s = ui.uiSkip;
		ui.ShowUISkip();
		// With no gold, the triple skip opens the store and changes nothing.
		s.OnBtnSkipX3Click();
		Assert.True(ui.uiStore.gameObject.activeSelf);
		Assert.Equal(0, Prefs.gold);
		Assert.Equal(0, Game.curLevel);
		ui.uiStore.Back();
		Prefs.AddGold(300);
		s.OnBtnSkipX3Click();
		// With 300 gold, the triple skip costs 288, uses one skip at once and stores the other 2.
		Assert.Equal(12, Prefs.gold);
		Assert.Equal(2, Prefs.skipCount);
		Assert.Equal(1, Game.curLevel);
		Assert.True(Prefs.levelInfos[0, 1].hasUnlocked);
		ui.ShowUISkip();
		s.OnBtnSkipClick();
		Assert.Equal(1, Prefs.skipCount);
		Assert.Equal(2, Game.curLevel);
		ui.ShowUISkip();
		// The single-skip button calls the video ad and then skips, unlocking 1-4.
		s.OnBtnSkipX1Click();
		Assert.Contains("internalShowVideoAds", AndroidActivity.calls);
		Assert.Equal(3, Game.curLevel);
		Assert.True(Prefs.levelInfos[0, 3].hasUnlocked);
		Assert.False(s.gameObject.activeSelf);
		ui.ShowUISkip();
		s.OnBtnSkipFreeClick();
		Assert.False(Prefs.skipFree);
		Assert.Equal(4, Game.curLevel);
		ui.ShowUISkip();
		s.OnBtnSkipClick();
		Assert.Equal(5, Game.curLevel);
		ui.ShowUISkip();
		// With no stored skips left and the free skip used, neither button does anything: the
		// level stays at 5, 1-7 stays locked and the page stays open.
		s.OnBtnSkipClick();
		s.OnBtnSkipFreeClick();
		Assert.Equal(0, Prefs.skipCount);
		Assert.Equal(5, Game.curLevel);
		Assert.False(Prefs.levelInfos[0, 6].hasUnlocked);
		Assert.True(s.gameObject.activeSelf);
	}
}
