/*
 * Tests drive the running game through its menu panels, preference manager and audio manager, then
 * check UI labels, saved PlayerPrefs keys and the calls recorded on the Android side. Each test
 * starts with Launch, Enter or EnterLevel and moves simulated time forward with Host.Run,
 * Host.Frame or Host.RunUntil, so that delayed label updates and coroutines finish before the
 * checks run. Store purchases are completed by sending the result message to the "Platform"
 * object, as the device would. Host.Reset(true) restarts and keeps saved prefs, while a plain
 * Host.Reset() is expected to start with no saved gold.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 11-15, 19, 20: character select, store, spin wheel, settings, rate prompt, gold, audio;
// then the prefs, character and purchase rules they rest on.
public class ShopTests : GameTest {
	/// <summary>
	/// Gold paid for each wheel slot, indexed like spin.lights, which makes 14 entries for the 14
	/// lights Job13 scans.
	/// </summary>
	static readonly int[] SpinAwards = { 15, 140, 30, 2, 18, 180, 1, 70, 35, 60, 10, 65, 8, 90 };

	/// <summary>
	/// Both properties look up Instance on every use instead of caching it, so after a Host.Reset a
	/// test sees whichever instance is current.
	/// </summary>
	static UIMain Menu { get { return SceneSingleton<UIMain>.Instance; } }
	static AudioManager Audio { get { return GlobalSingleton<AudioManager>.Instance; } }

	// The Android side reporting a finished purchase.
	static void Purchased(string sku) {
		// The sku chooses the reward, as Platform_PurchasePerSku shows for each one.
		GameObject.Find("Platform").SendMessage("OnPurchaseSuccess", sku);
	}

	static AudioSource Source(string clip) {
		// The clip check skips sources that have no clip, and the result is null when no source
		// matches. Job20 relies on that null to show that a muted sound was never started.
		return Audio.GetComponents<AudioSource>().FirstOrDefault(s => s.clip && s.clip.name == clip);
	}

	[Fact]
	public void Job11_CharacterSelect() {
		Launch();
		// Level (0, 2) is the progress that lets TryUnlockSpecialNinja unlock ninja 1, so card 1
		// shows as new.
		Prefs.SetCurLevel(0, 2);
		Assert.True(Prefs.TryUnlockSpecialNinja());
		UICharacter ch = Menu.uiCharacter;
		Menu.uiMainMenu.OnBtnCharacterClick();
		Host.Run(0.5f);
		Assert.True(ch.gameObject.activeSelf);
		Assert.False(Menu.uiMainMenu.gameObject.activeSelf);
		CharacterDisplay[] cards = ch.scroller.GetComponentsInChildren<CharacterDisplay>();
		// One card is built for each entry in Data.NinjaList.
		Assert.Equal(Data.NinjaList.Count, cards.Length);
		Assert.Equal("Selected", cards[0].btnText.text);
		Assert.Equal("Locked", cards[2].btnText.text);
		Assert.True(cards[3].gold.activeSelf);
		Assert.Equal("200", cards[3].goldNum.text);
		Assert.Equal("Hana", cards[1].ninjaName.text);

		// ninja 1 just unlocked: red dot until selected
		Assert.True(cards[1].redPoint.activeSelf);
		Assert.Equal("Select", cards[1].btnText.text);
		cards[1].OnBtnClick();
		Assert.False(cards[1].redPoint.activeSelf);
		Assert.True(Prefs.hasNinja1Clicked);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.CUR_CHARACTER));
		Assert.Equal("Selected", cards[1].btnText.text);
		Assert.Equal("Select", cards[0].btnText.text);

		// ninja 2 locked with its unlock text
		Scenes.Tap(cards[2].gameObject);
		Assert.True(ch.uiLocked.activeSelf);
		Assert.Equal("Pass level 1-Final to unlock this ninja.", ch.lockedText.text);
		ch.Back();
		Assert.False(ch.uiLocked.activeSelf);

		// buying without gold opens the store, with gold it pays, unlocks and selects
		cards[3].OnBtnClick();
		Assert.True(Menu.uiStore.gameObject.activeSelf);
		Assert.False(Prefs.characterUnlock[3]);
		Menu.uiStore.Back();
		Prefs.AddGold(250);
		cards[3].OnBtnClick();
		// 250 added minus the 200 price leaves 50.
		Assert.Equal(50, Prefs.gold);
		Assert.True(Prefs.characterUnlock[3]);
		Assert.Equal(3, Prefs.curCharacter);
		Assert.Equal("Selected", cards[3].btnText.text);
		Assert.False(cards[3].gold.activeSelf);
		Assert.False(Menu.uiStore.gameObject.activeSelf);

		// preview turned by dragging, second card page by a swipe
		Transform plane = GameObject.Find("Plane(Clone)").transform;
		float y = plane.localEulerAngles.y;
		// A drag of -30 on x turns the preview by +30 degrees, and Mathf.Repeat wraps the expected
		// value into the 0 to 360 range that localEulerAngles reports.
		ch.character.gameObject.SendMessage("OnDrag", new Vector2(-30f, 0f));
		Assert.Equal(Mathf.Repeat(y + 30f, 360f), plane.localEulerAngles.y, 2);
		// A 200 unit swipe to the left moves to the second page, which is expected to settle at x
		// = -760 and swap the two page dot sprites.
		Drag(ch.scrollBg.gameObject, -200f);
		Host.Run(0.5f);
		Assert.Equal("fanye02", ch.points[1].spriteName);
		Assert.Equal("fanye01", ch.points[0].spriteName);
		Assert.Equal(-760f, ch.scroller.localPosition.x, 1);

		ch.Back();
		Host.Run(0.5f);
		Assert.False(ch.gameObject.activeSelf);
		Assert.True(Menu.uiMainMenu.gameObject.activeSelf);
	}

	[Fact]
	public void Job12_Store() {
		Launch();
		UIStore store = Menu.uiStore;
		Menu.uiMainMenu.OnBtnStoreClick();
		Host.Frame();
		Assert.True(store.gameObject.activeSelf);
		// The store pauses the game with timeScale 0, and closing it restores 1.
		Assert.Equal(0f, Time.timeScale);

		store.OnBtnFreeCoinsClick();
		Assert.Contains("internalShowVideoAds", AndroidActivity.calls);
		// The reward is added to Prefs at once, but the labels only show it after time passes, so
		// the store label still reads "0" here.
		Assert.Equal(40, Prefs.gold);
		Assert.Equal("0", store.gold.text);
		Host.Run(2f);
		Assert.Equal("40", store.gold.text);
		Assert.Equal("40", Menu.gold.text);

		store.OnBtnPurchaseClick(1);
		Host.Run(1f);
		Assert.Contains("internalBilling", AndroidActivity.calls);
		// Starting billing leaves gold unchanged until the platform reports success; gold_499 then
		// adds 2320, giving 40 + 2320 = 2360.
		Assert.Equal(40, Prefs.gold);
		Purchased("gold_499");
		Assert.Equal(2360, Prefs.gold);
		Assert.Equal("2360", Menu.gold.text);
		Assert.Equal("2360", store.gold.text);

		store.OnBtnTryLuckClick();
		Assert.True(Menu.uiSpin.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => Menu.uiSpin.win.activeSelf, 4f));
		// The first Back closes the win popup and the second closes the wheel.
		Menu.uiSpin.Back();
		Menu.uiSpin.Back();
		Assert.False(Menu.uiSpin.gameObject.activeSelf);

		store.Back();
		Assert.False(store.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job13_SpinWheel() {
		Launch();
		// The seed fixes the spin result, but the award is still read from the lit light and not
		// hard-coded.
		UnityEngine.Random.seed = 7;
		UISpin spin = Menu.uiSpin;
		Menu.uiMainMenu.OnBtnSpinClick();
		Assert.True(spin.gameObject.activeSelf);
		spin.OnBtnStartClick();
		Assert.Contains("internalShowVideoAds", AndroidActivity.calls);
		// 42 steps of 0.04 s and the 1 s pause at least, 55 at most
		Host.Run(2.6f);
		// Worked bounds: 42 × 0.04 + 1 = 2.68 s at least and 55 × 0.04 + 1 = 3.2 s at most. At 2.6
		// s no result can show yet, and 2.6 + 0.7 = 3.3 s covers the longest spin.
		Assert.False(spin.win.activeSelf);
		spin.Back();
		// Back is ignored while the wheel is still turning.
		Assert.True(spin.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => spin.win.activeSelf, 0.7f));
		Host.Run(2.5f);
		// Exactly one light left at full alpha marks the winning slot. Gold started at 0, so the
		// saved total must equal that slot's award.
		int[] lit = Enumerable.Range(0, 14).Where(i => spin.lights[i].alpha == 1f).ToArray();
		Assert.Single(lit);
		int award = SpinAwards[lit[0]];
		Assert.Equal(award.ToString(), spin.winNum.text);
		Assert.Equal(award, Prefs.gold);
		Assert.Equal(award, PlayerPrefs.GetInt(PrefsKey.GOLD));
		Assert.Equal(award.ToString(), spin.gold.text);
		spin.Back();
		Assert.False(spin.win.activeSelf);
		Assert.True(spin.gameObject.activeSelf);
		spin.Back();
		Assert.False(spin.gameObject.activeSelf);
	}

	[Fact]
	public void Job14_Settings() {
		Launch();
		UISettings s = Menu.uiSettings;
		Menu.uiMainMenu.OnBtnSettingsClick();
		Assert.True(s.gameObject.activeSelf);
		// One button switches both music and sound together, along with the sprite and both saved
		// keys.
		Assert.Equal("BT_sound", s.sound.spriteName);
		Audio.PlayMusic("BGM1-Ninja");
		Audio.PlaySound("change");
		s.OnBtnSoundClick();
		Assert.Equal("BT_sound01", s.sound.spriteName);
		Assert.False(Audio.isMusicOn);
		Assert.False(Audio.isSoundOn);
		// The default of 1 means a key that was never written would make this check fail, so it
		// proves the 0 was saved.
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.MUSIC, 1));
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.SOUND, 1));
		Assert.False(Source("BGM1-Ninja").isPlaying);
		Assert.False(Source("change").isPlaying);
		s.OnBtnSoundClick();
		Assert.True(Audio.isMusicOn && Audio.isSoundOn);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.MUSIC));
		Assert.Equal("BT_sound", s.sound.spriteName);

		// Credits replaces the options panel, and the first Back returns to options instead of
		// closing settings.
		s.OnBtnCreditsClick();
		Assert.True(s.credits.activeSelf);
		Assert.False(s.options.activeSelf);
		Assert.Equal("CREDITS", s.title.text);
		s.Back();
		Assert.False(s.credits.activeSelf);
		Assert.True(s.options.activeSelf);
		Assert.Equal("SETTINGS", s.title.text);

		s.OnBtnRemoveAdsClick();
		Assert.Contains("internalBilling", AndroidActivity.calls);
		Assert.False(Prefs.isADFree);
		s.Back();
		Assert.False(s.gameObject.activeSelf);
		Prefs.SetADFree();
		// Earlier billing calls are cleared so the DoesNotContain check can only pass if the
		// second click started nothing.
		AndroidActivity.calls.Clear();
		Menu.uiMainMenu.OnBtnSettingsClick();
		// Once ad-free, the remove-ads button is hidden and clicking it does nothing.
		Assert.False(s.btnRemoveAds.activeSelf);
		s.OnBtnRemoveAdsClick();
		Assert.DoesNotContain("internalBilling", AndroidActivity.calls);
	}

	[Fact]
	public void Job15_RatePrompt() {
		UIManager ui = EnterLevel(0, 6);
		GameManager gm = Game;
		ui.uiHint.OnBtnOKClick();
		// Each jump should end the current player's run, shown by a new curPlayer, or reach the
		// final screen, within 5 s.
		for (int i = 0; i < 6; i++) {
			Player p = gm.curPlayer;
			Jump();
			Assert.True(Host.RunUntil(() => gm.curPlayer != p || ui.uiFinal.gameObject.activeSelf, 5f));
		}
		Assert.True(ui.uiFinal.gameObject.activeSelf);
		Host.Run(5f);
		// Going home from the final screen with no rating saved shows the rate prompt while level
		// 4 loads behind it.
		ui.uiFinal.OnBtnHomeClick();
		Assert.True(ui.uiRate.gameObject.activeSelf);
		Host.Run(0.5f);
		Assert.Equal(4, Host.loadedLevel);

		// Rating saves the flag, asks the platform for the rating page, closes the prompt and lets
		// the load go on to level 2.
		ui.uiRate.Rate();
		Assert.True(Prefs.hasRated);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefsKey.HAS_RATED));
		Assert.Contains("internalRating", AndroidActivity.calls);
		Assert.False(ui.uiRate.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => Host.loadedLevel == 2, 10f));
	}

	[Fact]
	public void Job19_GoldAndMessages() {
		Launch();
		Assert.Equal("0", Menu.gold.text);
		// AddGold returns true and saves at once, while the menu label only catches up after the
		// 0.5 s wait.
		Assert.True(Prefs.AddGold(30));
		Host.Run(0.5f);
		Assert.Equal("30", Menu.gold.text);
		Assert.Equal(30, PlayerPrefs.GetInt(PrefsKey.GOLD));

		UIManager ui = Enter(0, 0);
		Assert.Equal("30", ui.uiGame.goldNum.text);
		Prefs.AddGold(5);
		Host.Run(0.5f);
		Assert.Equal("35", ui.uiGame.goldNum.text);
		// with the store open the label is set at once
		ui.ShowUIStore();
		Prefs.AddGold(5);
		Assert.Equal("40", ui.uiGame.goldNum.text);
		ui.uiStore.Back();
	}

	[Fact]
	public void Job20_Audio() {
		EnterLevel(1, 0);
		AudioSource music = Source("BGM2-Shrine");
		Assert.True(music.isPlaying);
		Assert.True(music.loop);

		int n = Audio.GetComponents<AudioSource>().Length;
		Audio.PlaySound("coin", 0.5f);
		AudioSource coin = Source("coin");
		Assert.True(coin.isPlaying);
		Assert.Equal(0.5f, coin.volume);
		coin.time = 0.3f;
		Audio.PlaySound("coin");
		Assert.Equal(n + 1, Audio.GetComponents<AudioSource>().Length);
		Assert.Equal(0f, coin.time);
		Assert.Equal(1f, coin.volume);
		// A looping sound asked for again while it plays runs on from where it is.
		Audio.PlaySound("wind", 1f, 0f, true);
		Source("wind").time = 0.5f;
		Audio.PlaySound("wind", 1f, 0f, true);
		Assert.Equal(0.5f, Source("wind").time);

		Audio.isMusicOn = false;
		Audio.isSoundOn = false;
		Assert.False(music.isPlaying);
		Assert.False(coin.isPlaying);
		Audio.PlaySound("jump2");
		Assert.Null(Source("jump2"));

		// restart: the saved switches are read back, the stage music stays off
		Host.Reset(true);
		EnterLevel(2, 0);
		Assert.False(Audio.isMusicOn);
		Assert.False(Audio.isSoundOn);
		Assert.DoesNotContain(Audio.GetComponents<AudioSource>(), s => s.isPlaying);
	}

	[Fact]
	public void PrefsManager_RefusesBelowZero() {
		Launch();
		// A change that would leave a negative total is refused and writes nothing, so the key is
		// never created.
		Assert.False(Prefs.AddGold(-1));
		Assert.Equal(0, Prefs.gold);
		Assert.False(PlayerPrefs.HasKey(PrefsKey.GOLD));
		Prefs.AddGold(10);
		Host.Run(0.5f);
		// 10 - 11 would be -1, so the change is refused and the label keeps 10.
		Assert.False(Prefs.AddGold(-11));
		Host.Run(0.5f);
		Assert.Equal("10", Menu.gold.text);
		// Reaching exactly 0 is allowed, and the default of -1 shows that 0 was actually written.
		Assert.True(Prefs.AddGold(-10));
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.GOLD, -1));

		// Skip count follows the same rule: 0 - 1 and 2 - 3 are refused, 2 - 2 is accepted.
		Assert.False(Prefs.AddSkipCount(-1));
		Assert.True(Prefs.AddSkipCount(2));
		Assert.False(Prefs.AddSkipCount(-3));
		Assert.Equal(2, Prefs.skipCount);
		Assert.Equal(2, PlayerPrefs.GetInt(PrefsKey.SKIP_COUNT));
		Assert.True(Prefs.AddSkipCount(-2));
		Assert.Equal(0, PlayerPrefs.GetInt(PrefsKey.SKIP_COUNT, -1));
	}

	[Fact]
	public void PrefsManager_SpecialNinjaRules() {
		Launch();
		Assert.True(Prefs.characterUnlock[0]);
		Assert.False(Prefs.hasNewNinja);
		Prefs.SetCurLevel(0, 3);
		// Only levels (0, 2) and (0, 6) unlock a special ninja, and each unlock returns true just
		// once.
		Assert.False(Prefs.TryUnlockSpecialNinja());
		Prefs.SetCurLevel(1, 2);
		Assert.False(Prefs.TryUnlockSpecialNinja());
		Assert.False(Prefs.characterUnlock[1]);

		Prefs.SetCurLevel(0, 2);
		Assert.True(Prefs.TryUnlockSpecialNinja());
		Assert.False(Prefs.TryUnlockSpecialNinja());
		Prefs.SetCurLevel(0, 6);
		Assert.True(Prefs.TryUnlockSpecialNinja());
		Assert.False(Prefs.TryUnlockSpecialNinja());
		Assert.True(Prefs.characterUnlock[1] && Prefs.characterUnlock[2]);
		Assert.False(Prefs.characterUnlock[3]);
		Assert.False(Prefs.hasNinja1Clicked || Prefs.hasNinja2Clicked);

		// Index 0 changes no flag, and clearing ninja 2 leaves hasNewNinja set because ninja 1 is
		// still unclicked.
		Prefs.TryClearNewNinja(0);
		Prefs.TryClearNewNinja(2);
		Assert.True(Prefs.hasNinja2Clicked);
		Assert.False(Prefs.hasNinja1Clicked);
		Assert.True(Prefs.hasNewNinja);

		// survives a restart
		Host.Reset(true);
		Launch();
		Assert.True(Prefs.characterUnlock[1] && Prefs.characterUnlock[2]);
		Assert.False(Prefs.characterUnlock[3]);
		Assert.False(Prefs.hasNinja1Clicked);
		Assert.True(Prefs.hasNinja2Clicked);
		// Selecting ninja 1 counts as clicking it, which clears the last new-ninja flag.
		Prefs.ChangeCharacter(1);
		Assert.False(Prefs.hasNewNinja);
	}

	[Fact]
	public void Platform_PurchasePerSku() {
		Launch();
		Purchased("gold_1999");
		// Starting from 0 gold, gold_1999 gives 10560.
		Assert.Equal(10560, Prefs.gold);
		Assert.False(Prefs.isADFree);
		// ad_free grants no gold and no special flag, but it asks the platform to hide the banner.
		Purchased("ad_free");
		Assert.True(Prefs.isADFree);
		Assert.Equal(10560, Prefs.gold);
		Assert.False(Prefs.hasPurchasedSpecial);
		Assert.Contains("internalHideAdsBanner", AndroidActivity.calls);

		Host.Reset();
		Launch();
		Purchased("time_limited");
		// The checks run after a restart that keeps prefs, so they show that time_limited saved
		// ad-free, the special flag, 900 gold and ninja 6 but not ninja 5.
		Host.Reset(true);
		Launch();
		Assert.True(Prefs.isADFree);
		Assert.True(Prefs.hasPurchasedSpecial);
		Assert.Equal(900, Prefs.gold);
		Assert.True(Prefs.characterUnlock[6]);
		Assert.False(Prefs.characterUnlock[5]);
	}
}
