/*
 * Sets up one level button. It shows the label and the star and mission icons from saved progress,
 * or a grey locked state, and sends the scene and level to onClickLevel when clicked.
 */
using System;
using UnityEngine;

public class LevelDisplay : UIEventListener
{
	public Action<int, int> onClickLevel;

	public UISprite display;
	public UILabel lv;
	public UISprite score;
	public UISprite mission;
	public GameObject loc;
	public UILabel locLv;

	private int mScene;
	private int mLevel;

	public void Init(int scene, int level)
	{
		mScene = scene;
		mLevel = level;

		// Level 6 is labelled Final; other levels are one-based, so scene 0 level 2 reads 1-3.
		if (level == 6)
		{
			lv.SetText((scene + 1) + "-Final");
		}
		else
		{
			lv.SetText((scene + 1) + "-" + (level + 1));
		}

		// Scene 0 level -1 skips the saved progress lookup and shows no icons.
		if (scene == 0 && level == -1)
		{
			score.ActiveGO(false);
			mission.ActiveGO(false);
			loc.Active(false);
		}
		else
		{
			var info = PrefsManager.Instance.levelInfos[scene, level];
			
			if (info.hasUnlocked)
			{
				var levelData = Data.GetLevel(scene, level);
				
				// A star needs a maxScore of at least score2; reaching score3 picks icon_score02
				// instead of icon_score03.
				bool isGotStar = info.maxScore >= levelData.score2;
				bool isGotMission = false;
				
				if (GameMain.IsBTest && scene < 8)
				{
					isGotMission = info.special1;
				}
				else
				{
					if (level != 6)
					{
						isGotMission = info.special1;
					}
					else
					{
						// Outside that test case, level 6 needs all three specials for the mission
						// icon.
						isGotMission = info.special1 && info.special2 && info.special3;
					}
				}

				score.ActiveGO(isGotStar);
				mission.ActiveGO(isGotMission);

				if (isGotStar)
				{
					if (info.maxScore >= levelData.score3)
					{
						score.SetSprite("icon_score02");
					}
					else
					{
						score.SetSprite("icon_score03");
					}
				}

				// Two icons sit at -29 and 29; a single icon is centred.
				if (isGotStar && isGotMission)
				{
					score.transform.SetLocalPosX(-29);
					mission.transform.SetLocalPosX(29);
				}
				else if (isGotStar)
				{
					score.transform.SetLocalPosX(0);
				}
				else if (isGotMission)
				{
					mission.transform.SetLocalPosX(0);
				}

				loc.Active(false);
			}
			else
			{
				lv.ActiveGO(false);
				
				if (level == 6)
				{
					locLv.SetText((scene + 1) + "-Final");
				}
				else
				{
					locLv.SetText((scene + 1) + "-" + (level + 1));
				}
				
				score.ActiveGO(false);
				mission.ActiveGO(false);
				display.color = Color.gray;
				// Turning off the collider keeps a locked level from getting OnClick.
				collider.enabled = false;
			}
		}
	}

	private void OnClick()
	{
		Tools.ExecuteAction(onClickLevel, mScene, mLevel);
	}
}
