/*
 * Loads saved progress and settings from PlayerPrefs when the singleton wakes, and most methods
 * write their change back as soon as they make it. Per-level progress is kept in a 12 by 7 grid of
 * LevelInfo, stored as one string per cell. These cells are compared with the design thresholds
 * from Data.GetLevel to decide unlocks, analytics events and hints. curStage and curLevel select
 * the cell that curLevelInfo, UpdateCurLevelInfo and UnlockNextLevel act on, so SetCurLevel has to
 * come first. CoverFix brings the stored flags and unlocks into line with the grid, and GameMain
 * calls it at startup.
 */
using UnityEngine;
using System;

public class PrefsManager : GlobalSingleton<PrefsManager> {

	// 关卡信息
	public LevelInfo[,] levelInfos { get; private set; }
	// 当前角色
	public int curCharacter { get; private set; }
	// 当前的stage，默认是0，逐次递增，最大应为11
	public int curStage { get; private set; }
	// 当前的level，默认是0，逐次递增，最大应为6
	public int curLevel { get; private set; }
	// 是否解锁角色列表
	public bool[] characterUnlock { get; private set; }

	// 玩家金钱数量
	public int gold { get; private set; }
	// 是否自动吞噬
	public bool isGainer { get; private set; }
	// 是否第一次打开
	public bool isFirstOpen { get; private set; }
	// 是否购买了去广告选项
	public bool isADFree { get; private set; }
	// 现在有多少跳过关卡
	public int skipCount { get; private set; }
	// 使用自由跳过关卡
	public bool skipFree { get; private set; }
	//是否给评分过
	public bool hasRated { get; private set; }
	/// <summary>
	/// These bounds size the save grid; curLevelID counts MAX_LEVEL levels per stage.
	/// </summary>
	public const int MAX_STAGE = 12;
	public const int MAX_LEVEL = 7;
	public const int MAX_CHARACTER = 16;
	// 特殊条件
	public bool hasPurchasedSpecial { get; private set; }

	// 是否已经点击过新人物
	public bool hasNinja1Clicked { get; private set; }
	public bool hasNinja2Clicked { get; private set; }

	// 是否已经进入过最后一关
	public bool hasEnterFinal { get; private set; }

	// 是否需要修复B组的NewData
	public bool isNewB { get; private set; }

	// 全局单例的初始化化操作，放在Awake里操作
	protected override void InitOnAwake() {

		// Each cell is read from its own key, LEVEL_INFO plus "stage_level". A missing key gives
		// an empty string, which ConstructFromString turns into a locked entry with score 0.
		levelInfos = new LevelInfo[MAX_STAGE,MAX_LEVEL];
		for (int i = 0; i < MAX_STAGE; i++) {
			for (int j = 0; j < MAX_LEVEL; j++) {
				levelInfos[i,j] = LevelInfo.ConstructFromString(PlayerPrefs.GetString(PrefsKey.LEVEL_INFO + i + "_" + j));
			}
		}
		// Level 0,0 is unlocked in memory on every start, but this is not written back here.
		levelInfos[0,0].SetUnlock(true);

		curStage = PlayerPrefs.GetInt(PrefsKey.CUR_STAGE);
		curLevel = PlayerPrefs.GetInt(PrefsKey.CUR_LEVEL);


		InitCharacter();

		gold = PlayerPrefs.GetInt(PrefsKey.GOLD);
		isGainer = Tools.GetBool(PrefsKey.IS_GAINER);
		// FIRST_OPEN defaults to true and is stored as false straight away, so isFirstOpen is true
		// only during the first session.
		isFirstOpen = Tools.GetBool(PrefsKey.FIRST_OPEN, true);
		Tools.SetBool(PrefsKey.FIRST_OPEN, false);

		isADFree = Tools.GetBool("AdFree");
		skipCount = PlayerPrefs.GetInt(PrefsKey.SKIP_COUNT);
		skipFree = Tools.GetBool(PrefsKey.SKIP_FREE, true);
		hasRated = Tools.GetBool(PrefsKey.HAS_RATED);
		hasPurchasedSpecial = Tools.GetBool("HasPurchasedSpecial");

		// Both flags default to true, so no new-character badge shows until TryUnlockSpecialNinja
		// stores false.
		hasNinja1Clicked = Tools.GetBool(PrefsKey.HAS_NINJA_1_CLICKED, true);
		hasNinja2Clicked = Tools.GetBool(PrefsKey.HAS_NINJA_2_CLICKED, true);

		hasEnterFinal = Tools.GetBool(PrefsKey.HAS_ENTER_FINAL);

		isNewB = Tools.GetBool(PrefsKey.IS_New_B);
	}

	// 属性 当前关卡的数据
	public LevelInfo curLevelInfo { get { return levelInfos[curStage, curLevel]; } }
	// 属性 当前关卡的设计数据
	public Level curLevelData { get { return Data.GetLevel(curStage, curLevel); } }
	// 属性 当前关卡的编号，把每关都当一个level去计数
	public int curLevelID { 
		get {
			// Counts from 1 across stages: stage 2, level 3 gives 2 * 7 + 3 + 1 = 18.
			return curStage * MAX_LEVEL + curLevel + 1;
		}
	}
	// 当前角色
	public Ninja curNinja { 
		get {
			return Data.NinjaList[curCharacter];
		}
	}


	// 返回当前最高解锁level的编号
	public Level maxUnlockLevel {
		// Scans forward from curStage rather than from stage 0, and stops at the first locked
		// level. For example, with curStage 1 and levels 1,0 to 1,3 unlocked but 1,4 locked, it
		// returns 1,3. If the first cell checked is locked, the result keeps Level's defaults of
		// 0, 0.
		get {
			Level lvl = new Level();
			for (int i = curStage; i < MAX_STAGE; i++) {
				for (int j = 0; j < MAX_LEVEL; j++) {
					if (levelInfos[i, j].hasUnlocked) {
						lvl.scene = i;
						lvl.level = j;
					} else {
						return lvl;
					}
				}
			}
			return lvl;
		}
	}

	// 当前关卡是否可以解锁下一个
	public bool isLastUnlock {
		get {
			// True when the level after the current one is still locked; at stage 11, level 6
			// there is no next level, so it returns false.
			if (curLevel < MAX_LEVEL - 1) {
				return !levelInfos[curStage, curLevel + 1].hasUnlocked;
			} else if (curStage < MAX_STAGE - 1) {
				return !levelInfos[curStage + 1, 0].hasUnlocked;
			}
			return false;
		}
	}

	public bool hasNewNinja {
		get {
			return !hasNinja1Clicked || !hasNinja2Clicked;
		}
	}

	// 更新当前关卡数据，在关卡结束后更新
	public void UpdateCurLevelInfo() {
		// Changes made through curLevelInfo stay in memory until this call writes the current cell
		// back.
		PlayerPrefs.SetString(PrefsKey.LEVEL_INFO + curStage + "_" + curLevel, levelInfos[curStage, curLevel].ToString());
	}

	// 判断是否解锁下一关
	public void UnlockNextLevel() {
		int nextStage = curStage;
		int nextLevel = curLevel;
		// Inside a stage the next level is just curLevel + 1. Finishing level 6 instead logs the
		// stage results and moves to level 0 of the next stage.
		if (curLevel < MAX_LEVEL - 1) {
			nextLevel = curLevel + 1;
		} else if (curStage < MAX_STAGE) {
			Flurry.LogOnceEvent(FlurryKey.PROGRESS, FlurryKey.PROGRESS_EASY, curStage + 1);
			// 通关发送消息
			Level levelData;
			LevelInfo level;
			bool perfect = true;
			bool standard = true;
			bool special = true;
			for (int i = 0; i < MAX_LEVEL; i++) {
				levelData = Data.GetLevel(curStage, i);
				level = levelInfos[curStage, i];
				// perfect stays true only if every level reaches score2, and standard only if
				// every level reaches score3.
				if (level.maxScore < levelData.score2) {
					perfect = false;
					standard = false;
				} else if (level.maxScore < levelData.score3) {
					standard = false;
				}
				// Once special turns false it stays false. Levels 0 to 5 need only special1, and
				// level 6 needs all three flags, except in the B test below stage 8, where
				// special1 alone counts.
				if (special) {
					if (i < MAX_LEVEL - 1 || GameMain.IsBTest && curStage < 8) {
						special = level.special1;
					} else {
						special = level.special1 && level.special2 && level.special3;
					}
				}
			}
			if (perfect) {
				Flurry.LogOnceEvent(FlurryKey.PROGRESS, FlurryKey.PROGRESS_STANDARD, curStage + 1);
			}
			if (standard) {
				Flurry.LogOnceEvent(FlurryKey.PROGRESS, FlurryKey.PROGRESS_PERFECT, curStage + 1);
			}
			if (special) {
				Flurry.LogOnceEvent(FlurryKey.PROGRESS, FlurryKey.PROGRESS_MISSION, curStage + 1);
			}
			if (standard && special) {
				Flurry.LogOnceEvent(FlurryKey.PROGRESS, FlurryKey.PROGRESS_ALL, curStage + 1);
			}

			// 由于最后一个场景，不在最后选择列表内，所以可以不考虑
			nextStage = curStage + 1;
			nextLevel = 0;
		}
		// Finishing stage 11, level 6 gives stage 12, which is outside the grid, so nothing is
		// unlocked.
		if (nextStage >= MAX_STAGE) {
			return;
		}
		// Only a first unlock does anything. Opening level 0 of a stage tells GameMain about the
		// new scene, and the cell is saved at once.
		if (!levelInfos[nextStage, nextLevel].hasUnlocked) {
			if (nextLevel == 0) {
				GameMain.Instance.ChangeNewScene(nextStage);
			}
			levelInfos[nextStage, nextLevel].SetUnlock(true);
			PlayerPrefs.SetString(PrefsKey.LEVEL_INFO + nextStage + "_" + nextLevel, levelInfos[nextStage, nextLevel].ToString());
		}
	}

	// 设置当前关卡
	public void SetCurLevel(int stage, int level) {
		curStage = stage;
		curLevel = level;
		PlayerPrefs.SetInt(PrefsKey.CUR_STAGE, curStage);
		PlayerPrefs.SetInt(PrefsKey.CUR_LEVEL, curLevel);

		TestEnterFinal();
	}

	/// <summary>
	/// Keeps the current stage and logs level-start analytics with curLevelID, which the
	/// two-argument overload does not do.
	/// </summary>
	public void SetCurLevel(int level) {
		curLevel = level;
		PlayerPrefs.SetInt(PrefsKey.CUR_LEVEL, curLevel);
		
		int levelId = curLevelID;
		Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_START, levelId, levelId);
		Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_FIRST_PLAY, levelId, levelId);

		TestEnterFinal();
	}

	// 测试是否进入最后Level
	private void TestEnterFinal() {
		if (curStage >= 11 && curLevel >= 6 && !hasEnterFinal) {
			hasEnterFinal = true;
			Flurry.LogOnceEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.ENTER_FINAL);
			Tools.SetBool(PrefsKey.HAS_ENTER_FINAL, hasEnterFinal);
		}
	}

	// 场景是否开启
	public bool IsSceneUnlock(int id) {
		return levelInfos[id, 0].hasUnlocked;
	}

	// 初始化角色库，检测一次是否全部解锁
	private void InitCharacter() {
		characterUnlock = Tools.GetBoolArr(PrefsKey.CHARACTER_UNLOCK, MAX_CHARACTER);
		// Character 0 is forced to unlocked and saved, so it starts unlocked on every load.
		if (!characterUnlock[0]) {
			characterUnlock[0] = true;
			Tools.SetBoolArr(PrefsKey.CHARACTER_UNLOCK, characterUnlock);
		}
		curCharacter = PlayerPrefs.GetInt(PrefsKey.CUR_CHARACTER);
	}

	// 改变角色
	public void ChangeCharacter(int id) {
		curCharacter = id;
		PlayerPrefs.SetInt(PrefsKey.CUR_CHARACTER, curCharacter);
		Flurry.LogOnceEvent(FlurryKey.NINJA, FlurryKey.FIRST_USE, id + 1);
		TryClearNewNinja(id);
	}
	// 解锁角色
	public void UnlockCharacter(int id) {
		characterUnlock[id] = true;
		Tools.SetBoolArr(PrefsKey.CHARACTER_UNLOCK, characterUnlock);
	}

	// 增加金钱，传入负数来表示花费
	public bool AddGold(int add) {
		// Pass a negative amount to spend. With gold at 50, AddGold(-80) returns false and changes
		// nothing. Listeners receive GOLD_CHANGE before the new value is saved.
		if (gold + add < 0) {
			return false;
		}
		gold += add;
		MsgCenter.SendMsg(MsgKey.GOLD_CHANGE, gold);
		PlayerPrefs.SetInt(PrefsKey.GOLD, gold);
		return true;
	}

	// 切换自动吞噬状态
	public void ChangeGainer() {
		isGainer = !isGainer;
		Tools.SetBool(PrefsKey.IS_GAINER, isGainer);
	}

	// 购买去广告服务
	public void SetADFree() {
		isADFree = true;
		Tools.SetBool("AdFree", true);
	}
	
	// 改变跳过状态
	public void UseSkipFree() {
		skipFree = false;
		Tools.SetBool(PrefsKey.SKIP_FREE, false);
	}
	
	// 增加跳过关卡
	public bool AddSkipCount(int i) {
		int skip = skipCount + i;
		if (skip < 0) {
			return false;
		}
		skipCount = skip;
		PlayerPrefs.SetInt(PrefsKey.SKIP_COUNT, skipCount);
		return true;
	}

	// 点击给评分
	public void Rated() {
		hasRated = true;
		Tools.SetBool(PrefsKey.HAS_RATED, hasRated);
	}

	// 购买特殊包
	public void PurchasedSpecial() {
		hasPurchasedSpecial = true;
		Tools.SetBool("HasPurchasedSpecial", hasPurchasedSpecial);
	}

	// 如果是新忍者应该解锁，并且清除new
	public bool TryUnlockSpecialNinja() {
		// Only stage 0 unlocks characters: level 2 gives character 1 and level 6 gives character
		// 2, each only once. Clearing the clicked flag makes hasNewNinja true until
		// TryClearNewNinja runs.
		if (curStage == 0) {
			if (curLevel == 2 && !characterUnlock[1]) {
				UnlockCharacter(1);
				hasNinja1Clicked = false;
				Tools.SetBool(PrefsKey.HAS_NINJA_1_CLICKED, hasNinja1Clicked);
				return true;
			} else if (curLevel == 6 && !characterUnlock[2]) {
				UnlockCharacter(2);
				hasNinja2Clicked = false;
				Tools.SetBool(PrefsKey.HAS_NINJA_2_CLICKED, hasNinja2Clicked);
				return true;
			}
		}
		return false;
	}

	public void TryClearNewNinja(int id) {
		if (id == 1 && !hasNinja1Clicked) {
			hasNinja1Clicked = true;
			Tools.SetBool(PrefsKey.HAS_NINJA_1_CLICKED, hasNinja1Clicked);
		} else if (id == 2 && !hasNinja2Clicked) {
			hasNinja2Clicked = true;
			Tools.SetBool(PrefsKey.HAS_NINJA_2_CLICKED, hasNinja2Clicked);
		}
	}

	// 修复，由于漏洞问题，导致数据异常，在启动时修复
	public void CoverFix() {
		// 如果已经进入过最后一关，但是flag没给，则修复
		Level maxlvl = maxUnlockLevel;
		
		// hasEnterFinal is made to match maxUnlockLevel: it is set if that reaches stage 11, level
		// 6, and cleared otherwise.
		if (maxlvl.scene >= MAX_STAGE - 1 && maxlvl.level >= MAX_LEVEL - 1) {
			if (!hasEnterFinal) {
				hasEnterFinal = true;
				Flurry.LogOnceEvent(FlurryKey.RETENTION, FlurryKey.USER, FlurryKey.ENTER_FINAL);
				Tools.SetBool(PrefsKey.HAS_ENTER_FINAL, hasEnterFinal);
			}
		} else {
			if (hasEnterFinal) {
				hasEnterFinal = false;
				Tools.SetBool(PrefsKey.HAS_ENTER_FINAL, hasEnterFinal);
			}
		}

		if (GameMain.IsBTest) {
			// In the B test, a first open marks the player as new B without touching any data.
			// Older saves are converted once, and isNewB then prevents a second pass.
			if (isFirstOpen) {
				isNewB = true;
				Tools.SetBool(PrefsKey.IS_New_B, isNewB);
			} else if (!isNewB) {
				// 如果是新B，但是present不是新B，则修复
				LevelInfo lastLevel = levelInfos[8,6];
				if (lastLevel.hasUnlocked) {
					// special1 becomes true only if all three flags were set. The best score is
					// moved into a band of the level's thresholds: 790 or more becomes score3 +
					// 10, 495 or more becomes the middle of score2 and score3, any other positive
					// score becomes the middle of score1 and score2, and 0 stays 0. For example,
					// with score2 400 and score3 600, a best of 500 becomes 500.
					lastLevel.SetSpecial(0, lastLevel.special1 && lastLevel.special2 && lastLevel.special3);
					if (lastLevel.maxScore >= 790) {
						lastLevel.SetMaxScore(Data.GetLevel(8, 6).score3 + 10);
					} else if (lastLevel.maxScore >= 495) {
						Level lvl = Data.GetLevel(8, 6);
						lastLevel.SetMaxScore((lvl.score2 + lvl.score3) / 2);
					} else if (lastLevel.maxScore > 0) {
						Level lvl = Data.GetLevel(8, 6);
						lastLevel.SetMaxScore((lvl.score1 + lvl.score2) / 2);
					}
					PlayerPrefs.SetString("LevelInfo_8_6", lastLevel.ToString());

					// Stage 9, level 6 is converted with bands of 600 and 400, but only when stage
					// 8, level 6 is unlocked.
					lastLevel = levelInfos[9,6];
					if (lastLevel.hasUnlocked) {
						lastLevel.SetSpecial(0, lastLevel.special1 && lastLevel.special2 && lastLevel.special3);
						if (lastLevel.maxScore >= 600) {
							lastLevel.SetMaxScore(Data.GetLevel(9, 6).score3 + 10);
						} else if (lastLevel.maxScore >= 400) {
							Level lvl = Data.GetLevel(9, 6);
							lastLevel.SetMaxScore((lvl.score2 + lvl.score3) / 2);
						} else if (lastLevel.maxScore > 0) {
							Level lvl = Data.GetLevel(9, 6);
							lastLevel.SetMaxScore((lvl.score1 + lvl.score2) / 2);
						}
						PlayerPrefs.SetString("LevelInfo_9_6", lastLevel.ToString());
					}
				}
				isNewB = true;
				Tools.SetBool(PrefsKey.IS_New_B, isNewB);
			}
		}

		// 如果已经通过了当前关，并且没有解锁，则修复
		if (levelInfos[maxlvl.scene, maxlvl.level].maxScore >= Data.GetLevel(maxlvl.scene, maxlvl.level).score2) {
			// UnlockNextLevel works from the current level, so it is pointed at the highest one.
			int stage = curStage, level = curLevel;
			curStage = maxlvl.scene;
			curLevel = maxlvl.level;
			UnlockNextLevel();
			curStage = stage;
			curLevel = level;
		}
	}

	public bool CanShowHint() {
		// A hint is offered only on stage 0, level 6, and only while its best score is below
		// score2.
		if (curLevel == 6 && curStage == 0) {
			if (levelInfos[curStage, curLevel].maxScore < Data.GetLevel(curStage, curLevel).score2) {
				return true;
			}
		}
		return false;
	}
}
