/*
 * Back-to-menu confirmation dialog that pauses the game and shows the current level's score
 * thresholds and mission results. Enabling it caches the singletons once and fills the medals,
 * ranks and mission rows from stored progress. It also sizes the background for one or three
 * missions. Confirming may first show an interstitial ad, and the return to the main menu runs
 * either when that ad closes or straight away; Back only unpauses and closes.
 */
using DG.Tweening;
using UnityEngine;

public class UIBack : MonoBehaviour
{
  public Transform panel;

  public UISprite bg1;

  public GameObject medal1;

  public GameObject medal2;

  public UILabel score1;

  public UILabel score2;

  public GameObject rank1;

  public GameObject rank2;

  public UILabel mission1;

  public UILabel mission2;

  public UILabel mission3;

  public GameObject complete1;

  public GameObject complete2;

  public GameObject complete3;

  public GameObject unComplete1;

  public GameObject unComplete2;

  public GameObject unComplete3;

  private bool mHasInit;

  private PrefsManager mPrefs;

  private GameManager mGame;

  private UIManager mUI;

  private GameMain mGameMain;

  private void OnEnable()
  {
    if (!mHasInit)
    {
      mHasInit = true;
      mPrefs = PrefsManager.Instance;
      mGame = GameManager.Instance;
      mUI = UIManager.Instance;
      mGameMain = GameMain.Instance;
    }
    if (mGameMain)
    {
      mGameMain.TryShowBanner();
    }
    Time.timeScale = 0f;
    panel.DOScaleBig(0.4f).SetUpdate(true);
    LevelInfo levelInfo;
    Level level;
    // Without a PrefsManager, new default LevelInfo and Level objects are used so the labels can
    // still be filled.
    if (mPrefs)
    {
      levelInfo = mPrefs.curLevelInfo;
      level = mPrefs.curLevelData;
    }
    else
    {
      levelInfo = new LevelInfo();
      level = new Level();
    }
    score1.SetText(level.score2);
    score2.SetText(level.score3);
    rank1.Active(levelInfo.maxScore >= level.score2);
    rank2.Active(levelInfo.maxScore >= level.score3);
    mission1.SetText(level.challenge1);
    complete1.Active(levelInfo.special1);
    unComplete1.Active(!levelInfo.special1);
    // The medal sprite steps up with the best score: with thresholds of 1000 and 2000, a best of
    // 1500 shows icon_score03, 2000 or more shows icon_score02, and below 1000 the medal is
    // hidden.
    if (levelInfo.maxScore >= level.score2)
    {
      medal1.Active(true);
      string spriteName = "icon_score03";
      if (levelInfo.maxScore >= level.score3)
      {
        spriteName = "icon_score02";
      }
      medal1.GetComponent<UISprite>().SetSprite(spriteName);
    }
    else
    {
      medal1.Active(false);
    }
    if (mGame.is3Missions)
    {
      mission2.ActiveGO(true);
      mission3.ActiveGO(true);
      mission2.SetText(level.challenge2);
      mission3.SetText(level.challenge3);
      complete2.Active(levelInfo.special2);
      complete3.Active(levelInfo.special3);
      unComplete2.Active(!levelInfo.special2);
      unComplete3.Active(!levelInfo.special3);
      medal2.Active(levelInfo.special1 && levelInfo.special2 && levelInfo.special3);
      // The three-mission layout is 64 units taller, and the background and panel each sit 32
      // units lower than in the one-mission layout.
      bg1.SetDimensions(918, 596);
      bg1.transform.SetLocalPosY(40f);
      panel.SetLocalPosY(-42f);
    }
    else
    {
      mission2.ActiveGO(false);
      mission3.ActiveGO(false);
      complete2.Active(false);
      complete3.Active(false);
      unComplete2.Active(false);
      unComplete3.Active(false);
      medal2.Active(levelInfo.special1);
      bg1.SetDimensions(918, 532);
      bg1.transform.SetLocalPosY(72f);
      panel.SetLocalPosY(-74f);
    }
  }

  public void OnBtnYesClick()
  {
    if (mGameMain)
    {
      // The callback is set before the ad is tried so that, if an ad shows, leaving for the menu
      // waits until it closes; otherwise it runs at once.
      Platform.interstitialAdClosed = ShowUIAnim;
      if (mGameMain.TryShowAD())
      {
        return;
      }
    }
    ShowUIAnim();
  }

  private void ShowUIAnim()
  {
    Platform.ForceHideAdsBanner();
    Time.timeScale = 1f;
    mUI.ShowUILoading();
    ToMainMenu();
  }

  private void ToMainMenu()
  {
    if (mGameMain)
    {
      mGameMain.GoToMainMenu();
    }
    else
    {
      Back();
    }
  }

  public void Back()
  {
    // Also called directly when there is no GameMain, so it must undo the pause itself.
    Platform.ForceHideAdsBanner();
    Time.timeScale = 1f;
    gameObject.Active(false);
  }
}
