/*
 * Builds the end-of-level result panel and routes its buttons. Init fills in the panel state, then
 * queues one DOTween sequence that fills the score bar, reveals the grade sprite, the new-best
 * badge and mission checks, and flies gold to the counter. Along the way it updates the saved best
 * score, mission flags and gold, and unlocks the next level. The Next, Retry and Home handlers can
 * first show a rating prompt or an interstitial ad, passing on the same continuation. ClearPart
 * stops the sequence and gold effects for a transition, and ClearAll, run from OnDisable, also
 * stops the looping button and badge tweens.
 */
using UnityEngine;
using DG.Tweening;

public class UIFinal : MonoBehaviour
{
	public UISprite level;
	public Transform progressAll;
	public UIProgressBar progress;
	public UILabel score;
	public Transform[] levels;
	public UILabel best;
	public GameObject newBest;
	public GameObject[] missions;
	public UILabel[] missionTexts;
	public GameObject[] completes;
	public GameObject[] unCompletes;
	public ParticleSystem effect;
	public UISprite btnNext;
	public GameObject hint;
	public Transform hintArrow;
	public Transform btnRetry;
	public EffectGold gold1;
	public EffectGold gold2;
	public Transform mid;
	public TweenScale[] levelTweens;
	public UISprite[] starTweens;
	public ParticleSystem[] starParticles;
	public GameObject redPoint;
	public GameObject unlockHint;
	public Transform bottom;

	/// <summary>
	/// Bar fractions for the first two score thresholds. mPosXs holds the matching marker x
	/// positions, and mHasShowed marks thresholds whose tweens have already fired during the fill.
	/// </summary>
	private float[] mVals;
	private bool[] mHasShowed;
	private float[] mPosXs;

	private Sequence mSequence;
	private Tweener mBtnNextTween;
	private Tweener mBtnRetryTween;
	private Tweener mHintTween;
	private Tweener mBestTween;
	private Tweener mUnlockTween;

	private bool mShouldShowUIRate;
	
	/// <summary>
	/// Singletons are cached on the first Init only; later calls reuse them.
	/// </summary>
	private bool mHasInit = false;
    private AudioManager mAudio;
    private PrefsManager mPrefs;
    private UIManager mUI;
    private GameManager mGame;
    private GameMain mGameMain;

	private void OnDisable()
	{
		ClearAll();
	}

	public void Init(bool isLand)
	{
		LevelInfo li;
        if (!mHasInit) {
            mHasInit = true;

            mAudio = AudioManager.Instance;
            mPrefs = PrefsManager.Instance;
            mUI = UIManager.Instance;
            mGame = GameManager.Instance;
            mGameMain = GameMain.Instance;
        }

		// The bottom group sits 68 units higher when only one mission row is shown.
		bottom.SetLocalPosY(mGame.is3Missions ? 0 : 68);

		if (mGameMain) {
			mGameMain.TryShowBanner();
		}

		if (mAudio) {
            mAudio.PauseMusic();
        }

		mShouldShowUIRate = false;

        Level level;
        if (mPrefs) {
            li = mPrefs.curLevelInfo;
            level = mPrefs.curLevelData;
        } else {
            li = new LevelInfo();
            level = new Level();
        }

		mVals = new float[3];
		mPosXs = new float[3];
        mHasShowed = new bool[3];
		// The bar's full value is 1.2 times the top threshold, with a floor of 1 so a zero score3
		// cannot divide by zero. Example: score3 = 100 gives max = 120, so a score of 60 maps to
		// 0.5 and a marker x of 0.5*700-350 = 0.
		float max = Mathf.Max(level.score3 * 1.2f, 1);
		for (int i = 0; i < 2; i++) {
			mVals[i] = (level.GetScore(i + 1) / max).Clamp01();
			mPosXs[i] = mVals[i] * 700 - 350;
			levelTweens[i].ResetTween();
			levels[i].SetLocalPosX(mPosXs[i]);
            // A star is hidden once the saved best already reaches its threshold. Otherwise its
            // position tween is re-aimed to rise from the marker's x to its original y.
            if (li.maxScore >= level.GetScore(i + 1)) {
                starTweens[i].ActiveGO(false);
            } else {
                starTweens[i].ActiveGO(true);
                var tp = starTweens[i].GetComponent<TweenPosition>();
                var posY = tp.to.y;
                tp.from = new Vector3(mPosXs[i], 0, 0);
                tp.to = new Vector3(mPosXs[i], posY, 0);
                starTweens[i].ResetTween();
            }
		}

		btnNext.transform.SetScale(1);
		btnRetry.SetScale(1);
        
        best.ActiveGO(true);
		best.SetText("BEST:  " + li.maxScore);
		this.level.ActiveGO(false);
		newBest.Active(false);
		hint.Active(false);
		hintArrow.ActiveGO(false);

		mSequence = DOTween.Sequence();

		int goldAmount = 0;
		// Stays empty on a crash, but it is only played when sc >= score1, where it has been
		// assigned.
		string audioName = string.Empty;

		bool firstBestLevel = false;
		
		bool hasGold2 = false;
		Vector3 gold2StartPos = Vector3.zero;

		bool isPerfect = false;
		
        if (isLand) {
            int sc = mUI.uiGame.GetScore();
            score.SetText("SCORE:  " + sc);

            float end = (sc / max).Clamp01();
            if (mAudio) {
                mAudio.PlaySound(Audio.SCORE_UP, 0.7f);
            }
            // The pulse loop count comes from end/0.06, so it runs about as long as the bar fill.
            // Example: end = 0.6 gives about 10 loops of 0.06 s.
            mSequence.AppendCallback(() => progressAll.DOScaleNew(1, 1.02f, 0.06f).SetLoops((end / 0.06f).ToEven(), LoopType.Yoyo).SetEase(Ease.Linear));

            mSequence.Append(progress.DOValue(0, end, end).OnUpdate(() => {
                for (int i = 0; i < 2; i ++) {
                    // Each threshold fires once, on the first update where the bar value reaches
                    // it. Stars that were hidden above only play the level tween.
                    if (!mHasShowed[i] && progress.value >= mVals[i]) {
                        if (starTweens[i].gameObject.activeInHierarchy) {
                            starTweens[i].PlayTween(false);
                            starParticles[i].Play(true);
                        }
                        levelTweens[i].PlayTween(false);
                        mHasShowed[i] = true;
                    }
                }
            }));
            mSequence.AppendCallback(() => {
                if (mAudio) {
                    mAudio.StopSound(Audio.SCORE_UP);
                }
            });

            if (sc >= level.score3) {
                isPerfect = true;
                this.level.ChangeSprite("perfect");
                audioName = Audio.PERFECT;

                if (mPrefs) {
                    Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_PERFECT, mPrefs.curLevelID, mPrefs.curLevelID);
                }
            } else if (sc >= level.score2) {
                this.level.ChangeSprite("passed");
                audioName = Audio.PASSED;
            } else if (sc >= level.score1) {
                this.level.ChangeSprite("nicetry");
                audioName = Audio.NICE_TRY;
            } else {
                this.level.ChangeSprite("crashed");
            }

            if (sc >= level.score2) {
                if (mPrefs) {
                    var id = mPrefs.curLevelID;
                    Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_WIN, id, id);
                    Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_FIRST_WIN, id, id);

                    // The rating prompt is armed only on a final-mode win of the last unlocked
                    // level, when the player has not rated yet and the stage is 0, 1, 3 or 6.
                    mShouldShowUIRate = mGame.isFinal && mPrefs.isLastUnlock && !mPrefs.hasRated && (mPrefs.curStage == 0 || mPrefs.curStage == 1 || mPrefs.curStage == 3 || mPrefs.curStage == 6);
                }

                effect.Play(true);
                mBtnNextTween = btnNext.transform.DOScaleNew(1, 1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
            } else {
                if (mPrefs) {
                    // After a failed attempt on the newest level, a hint and an arrow over the
                    // first threshold marker replace the best label.
                    if (mPrefs.isLastUnlock) {
                        hint.Active(true);
                        hintArrow.ActiveGO(true);
                        best.ActiveGO(false);
                        hintArrow.SetLocalPosX(levels[0].localPosition.x);

                        mHintTween = hint.transform.DOScaleNew(1, 1.05f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
                    }
                }

                mBtnRetryTween = btnRetry.DOScaleNew(1, 1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
            }
				
			if (sc >= level.score1) {
                mSequence.AppendCallback(() => {
                    if (mAudio) {
                        mAudio.PlaySound(audioName);
                    }
                    this.level.ActiveGO(true);
                });
            } else {
				mSequence.AppendCallback(() => {
					this.level.ActiveGO(true);
				});
            }
            mSequence.Append(this.level.transform.DOScaleBig(0.4f));

			// Gold is the difference between the grade reward for the new score and for the old
			// best. Example: old best at grade 1 (8) and new score at grade 2 (24) gives 16.
			// firstBestLevel marks a rise in grade.
			if (sc > li.maxScore) {
				int gold = GetLevelGold(level, sc) - GetLevelGold(level, li.maxScore);
				var oldMaxScore = li.maxScore;
				firstBestLevel = gold > 0;
				goldAmount += gold;
				
				li.SetMaxScore(sc);
				if (mPrefs) {
					mPrefs.UpdateCurLevelInfo();
				}
				best.SetText("BEST:  " + sc);
				
				// The badge is skipped when the old best was 0, so a first recorded score never
				// shows as a new best.
				if (sc >= level.score2 && oldMaxScore > 0) {
					mSequence.AppendCallback(() => {
                        newBest.Active(true);
                        if (li.maxScore > 0 && mAudio) {
                            mAudio.PlaySound(Audio.BEST);
						}
					});
                    mSequence.Append(newBest.transform.DOScaleBig(0.4f).OnComplete(() => {
						mBestTween = newBest.transform.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
					}));
				}
			}
        } else {
            // Without a landing, the bar is emptied and the panel goes straight to the crash
            // sprite.
            progress.value = 0;
            score.SetText(string.Empty);

			this.level.ChangeSprite("crashed");

            mSequence.AppendCallback(() => {
                this.level.ActiveGO(true);
            });
            mSequence.Append(this.level.transform.DOScaleBig(0.4f));

            if (mPrefs) {
                if (mPrefs.isLastUnlock) {
                    hint.Active(true);
                    hintArrow.ActiveGO(true);
                    best.ActiveGO(false);
                    hintArrow.SetLocalPosX(levels[0].localPosition.x);

                    mHintTween = hint.transform.DOScaleNew(1, 1.05f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
                }
            }

            mBtnRetryTween = btnRetry.DOScaleNew(1, 1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        }

		bool missionCheck = false;

		// With three missions, each newly succeeded mission not yet flagged pays 25 gold, gets
		// flagged and animates its check. missionCheck stays true only if every mission is
		// succeeded or already flagged.
		if (mGame.is3Missions) {
			mid.SetLocalPosY(-32);

			// array
			missionCheck = true;
			for (int i = 0; i < 3; i++) {
				missions[i].Active(true);
				missionTexts[i].SetText(level.GetChallenge(i));
				
				var success = mGame.IsMissionSuccess(i + 1);
				var special = li.GetSpecial(i);

				// When several missions are new, gold2 starts from the last one.
				if (success && !special) {
					goldAmount += 25;
					hasGold2 = true;
					
					completes[i].Active(true);
					unCompletes[i].Active(false);
					gold2StartPos = mUI.GetUILocalPos(completes[i]);
					
					li.SetSpecial(i, true);

					mSequence.AppendCallback(() => {
						if (mAudio) {
							mAudio.PlaySound(Audio.CHECK);
						}
					});
					mSequence.Append(completes[i].transform.DOScaleBig(0, 0.4f));
				} else {
					if (!success && !special) {
						missionCheck = false;
					}
					
					completes[i].Active(success || special);
					unCompletes[i].Active(!(success || special));
					completes[i].transform.SetScale(1);
				}
			}

			if (missionCheck) {
				if (mPrefs) {
					Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_MISSION, mPrefs.curLevelID, mPrefs.curLevelID);
				}
			}
		} else {
			mid.SetLocalPosY(-64);

			// index 0
			missions[0].Active(true);
			missionTexts[0].SetText(level.GetChallenge(0));
			var success1 = mGame.IsMissionSuccess(1);

			// In single-mission mode a new completion pays 16 gold and its check appears through
			// the sequence, not right away.
			if (success1 && !li.special1) {
				missionCheck = true;
				goldAmount += 16;
				hasGold2 = true;
				gold2StartPos = mUI.GetUILocalPos(completes[0]);
				li.SetSpecial(0, true);
				
				completes[0].Active(false);
				unCompletes[0].Active(false);

				mSequence.AppendCallback(() => {
					completes[0].Active(true);
					if (mAudio) {
						mAudio.PlaySound(Audio.CHECK);
					}
				});
				mSequence.Append(completes[0].transform.DOScaleBig(0.4f));
			} else {
				missionCheck = success1 || li.special1;
				completes[0].Active(missionCheck);
				unCompletes[0].Active(!missionCheck);
				completes[0].transform.SetScale(1);
			}

			if (missionCheck) {
				if (mPrefs) {
					Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_MISSION, mPrefs.curLevelID, mPrefs.curLevelID);
				}
			}

			// index 1
			missions[1].Active(false);
			// index 2
			missions[2].Active(false);
		}
		
		// Logged once when a perfect grade and mission completion come in the same result.
		if (isPerfect && missionCheck) {
			if (mPrefs) {
				Flurry.LogOnceLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_ALL, mPrefs.curLevelID, mPrefs.curLevelID);
			}
		}

        // Gold is added while uiGame is not listening. The visible counter catches up later
        // through UpdateGold at the end of the sequence.
        if (mPrefs && goldAmount > 0) {
            mUI.uiGame.StopListen();
            mPrefs.AddGold(goldAmount);

            mUI.uiGame.ContinueListen();

			// because of changing the level state, need to save data manually
			mPrefs.UpdateCurLevelInfo();

			float goldDelay = 1;
			float lifeTime = 1.4f;

			// A grade rise flies gold1 from the progress bar. The 0.4 s and 0.6 s intervals add up
			// to goldDelay (1 s) after gold1.Play, so its 0.4 s move (lifeTime - goldDelay) starts
			// when the effect's delay ends.
			if (firstBestLevel) {
				mSequence.AppendCallback(() => {
					gold1.lifeTime = lifeTime;
					gold1.delay = goldDelay;
					gold1.Play();
				});

                mSequence.AppendInterval(0.4f);
				
                mSequence.AppendCallback(() => {
					if (hasGold2) {
						gold2.lifeTime = lifeTime;
						gold2.delay = goldDelay;
						gold2.Play();

						// This tween is started inside a callback, so it runs apart from the
						// sequence and plays its own coin sound when it lands.
						gold2.transform
							.DOLocalMoveXYNew(gold2StartPos, mUI.uiGame.GetGoldLocalPos(), lifeTime - goldDelay)
							.SetDelay(goldDelay)
							.SetEase(Ease.InQuad).OnComplete(() => {

								if (mAudio) {
									mAudio.PlaySound(Audio.COIN);
								}
							});
					}
				});

                mSequence.AppendInterval(0.6f);

				mSequence.Append(gold1.transform
						.DOLocalMoveXYNew(mUI.GetUILocalPos(progress), mUI.uiGame.GetGoldLocalPos(), lifeTime - goldDelay)
						.SetEase(Ease.InQuad));
			} else {
				if (hasGold2) {
					mSequence.AppendCallback(() => {
						gold2.lifeTime = lifeTime;
						gold2.delay = goldDelay;
						gold2.Play();
					});
					// Without a grade rise, gold2's move is appended to the sequence itself. Its 1
					// s SetDelay matches the effect delay.
					mSequence.Append(gold2.transform
							.DOLocalMoveXYNew(gold2StartPos, mUI.uiGame.GetGoldLocalPos(), lifeTime - goldDelay)
							.SetDelay(goldDelay)
							.SetEase(Ease.InQuad));
				}
			}

            mSequence.AppendCallback(() => {
                if (mAudio) {
                    mAudio.PlaySound(Audio.COIN);
                }
            });
			mSequence.Append(mUI.uiGame.UpdateGold());
        }

		// unlock next level & ninja
        bool isUnlockNinja = false;
        // The stored best was already raised above, so replaying a level that was passed before
        // still reaches this.
        if (li.maxScore >= level.score2 && mPrefs) {
		    isUnlockNinja = mPrefs.TryUnlockSpecialNinja();
            mPrefs.UnlockNextLevel();
        }

		unlockHint.Active(isUnlockNinja);
		if (isUnlockNinja) {
			mUnlockTween = unlockHint.transform.DOScaleNew(1, 1.05f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
		}
        
        if (mPrefs) {
		    redPoint.Active(mPrefs.hasNewNinja);
        }
		btnNext.ChangeSprite(mPrefs && mPrefs.isLastUnlock ? "BT_tiaoguan" : "BT_next");
	}

	/// <summary>
	/// Each action button tries the same steps in order: a special route, the rating prompt, then
	/// an interstitial ad. Its continuation is stored as the ad-closed callback before TryShowAD,
	/// so closing an ad resumes the same action.
	/// </summary>
	public void OnBtnNextClick()
	{
		// From the newest unlocked level there is no next level yet, so Next opens the skip page
		// instead.
		if (mPrefs && mPrefs.isLastUnlock) {
			// jump to a level page
			ClearPart();
			mUI.ShowUISkip();
			return;
		}
		
		if (mShouldShowUIRate) {
			mUI.uiRate.onBack = NextLevelAnim;
			mUI.ShowUIRate();
			
			return;
		}
		
		if (mGameMain) {
			Platform.interstitialAdClosed = NextLevelAnim;
			if (mGameMain.TryShowAD()) {
				return;
			}
		}

		NextLevelAnim();
	}

	/// <summary>
	/// ClearPart leaves the looping button tweens alone. They are killed by ClearAll once Back
	/// hides the panel.
	/// </summary>
	private void NextLevelAnim()
	{
		ClearPart();

		Platform.ForceHideAdsBanner();

		// In final mode the level changes at once. Otherwise it changes after the transition
		// animation.
		if (mGame.isFinal) {
			NextLevel();
		} else {
			mUI.ShowUIAnim(NextLevel);
		}
	}

	/// <summary>
	/// With prefs present, nothing happens for the newest unlocked level, because OnBtnNextClick
	/// sends that case to the skip page. Without prefs the level always advances.
	/// </summary>
	private void NextLevel()
	{
        if (mPrefs) {
            if (!mPrefs.isLastUnlock) {
                if (!mGame.isFinal) {
                    Back ();
                }
                mGame.NextLevel();
            }
		} else {
            if (!mGame.isFinal) {
                Back ();
            }
            mGame.NextLevel();
        }
	}

	public void OnBtnRetryClick()
	{
		if (mShouldShowUIRate) {
			mUI.uiRate.onBack = RetryAnim;
			mUI.ShowUIRate();
			
			return;
		}
		
		if (mGameMain) {
			Platform.interstitialAdClosed = RetryAnim;
			if (mGameMain.TryShowAD()) {
				return;
			}
		}

		RetryAnim();
	}

	private void RetryAnim()
	{
		Platform.ForceHideAdsBanner();

		ClearPart();

		mUI.ShowUIAnim(Retry);
	}

	private void Retry()
	{
		mGame.TryRetry();
		// A restart is logged as a level start only in single-mission mode.
		if (mPrefs && !mGame.is3Missions) {
			Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_START, mPrefs.curLevelID, mPrefs.curLevelID);
		}
		Back();
	}

	public void OnBtnHomeClick()
	{
		// Leaving clears the new-ninja dot and the unlock hint before any prompt or ad.
		redPoint.Active(false);
		Tools.KillTweens(mUnlockTween);
		unlockHint.Active(false);

		if (mShouldShowUIRate) {
			mUI.uiRate.onBack = GoHomeAnim;
			mUI.ShowUIRate();
			
			return;
		}
		
		if (mGameMain) {
			Platform.interstitialAdClosed = GoHomeAnim;
			if (mGameMain.TryShowAD()) {
				return;
			}
		}

		GoHomeAnim();
	}

	private void GoHomeAnim()
	{
		Platform.ForceHideAdsBanner();

		ClearPart();
		
		mUI.ShowUILoading();
		
		GoHome();
	}

	private void GoHome()
	{
		if (mGameMain) {
			mGameMain.GoToMainMenu();
		}
	}

	/// <summary>
	/// Returns the total gold for the grade that l.GetLevel gives for a score: 0, 8, 24 or 49, and
	/// 0 for any other grade. Rewards for a rise in grade are differences of these: 8, 16 and 25.
	/// </summary>
	private int GetLevelGold(Level l, int score)
	{
		switch (l.GetLevel(score)) {
			case 0 :
				return 0;
			case 1 :
				return 8;
			case 2 :
				return 24;
			case 3 :
				return 49;
		}

		return 0;
	}

	/// <summary>
	/// Restarts music, silences effects and syncs the gold display before hiding the panel. Hiding
	/// it triggers OnDisable and with it ClearAll.
	/// </summary>
	public void Back()
	{
        if (mAudio) {
            mAudio.PlayMusic (null);
            mAudio.StopAllSounds();
        }
		mUI.uiGame.JustUpdateGold();
		gameObject.Active (false);
	}

	/// <summary>
	/// Stops only what belongs to the current result: the gold effects and the main sequence.
	/// </summary>
	private void ClearPart()
	{
		if (gold1) {
			gold1.Clear();
		}

		if (gold2) {
			gold2.Clear();
		}

		Tools.KillTweens(mSequence);
	}

	/// <summary>
	/// Also stops the success particles and every looping tween started in Init.
	/// </summary>
	private void ClearAll()
	{
		ClearPart();

		if (effect) {
			effect.Stop(true);
			effect.Clear(true);
		}

		Tools.KillTweens(mBtnNextTween, mBtnRetryTween, mHintTween, mBestTween, mUnlockTween);
	}
}
