/*
 * Runs one play session over a sequence of levels. Each Spawn in spawns is one level, indexed by
 * mCount, and InitLevel activates that level and binds the player, camera, shadow and scores to
 * it. Levels 0 to 5 make up a normal run. Moving past 5 switches to a final run, which restarts at
 * 0 and completes the scene after its level 5. Trigger scripts such as Hole report events here,
 * which are forwarded to a SpecialMission component, and touch input is relayed to the current
 * player.
 */
using UnityEngine;

public class GameManager : SceneSingleton<GameManager>
{
#region unity variables
    public Spawn[] spawns;
    public CameraFollow cam;
    public Shadow shadow;
    public bool testBTest;//test for b test scene
    public ForBTest bTest;
#endregion
#region private variables
    private UIManager mUI;
    private GameMain mGameMain;
    private PrefsManager mPrefs;
    private AudioManager mAudio;

    private Player mCurPlayer;

    /// <summary>
    /// False when no GameMain exists; prefs, music, stop counts, analytics and scene completion are
    /// then all skipped.
    /// </summary>
    private bool mIsNormal = true;
    /// <summary>
    /// Records whether a press was forwarded, so the current player never receives two TouchDown or
    /// two TouchUp calls in a row.
    /// </summary>
    private bool mIsDown = false;
    /// <summary>
    /// Index into spawns: 0 to 5 during a run, 6 when a run is ending, and kept at 6 for the B test
    /// final level.
    /// </summary>
    private int mCount;
    private bool mIsFinal = false;
    private SpecialMission mMission;
#endregion

    void Start()
    {
        mUI = UIManager.Instance;
        mGameMain = GameMain.Instance;

        if (mGameMain) {
        mPrefs = PrefsManager.Instance;
        mAudio = AudioManager.Instance;
        } else {
            mIsNormal = false;
        }
        
        if (mIsNormal) {
        mCount = mGameMain.curLevel;
        mAudio.PlayMusic(Audio.BGMs[mPrefs.curStage], 1f);
        }

        mMission = gameObject.AddComponent<SpecialMission>();
        
        InitLevel();
        mUI.uiGame.InitMission();
    }

    protected override void OnDestroy()
    {
        AudioManager.TryStopMusic();
        AudioManager.TryStopAllSounds();
        base.OnDestroy();
    }

    public Color addColor = Color.white;

    private bool isBTest {
        get {
        // True when GameMain reports a B test and bTest is assigned, or when no GameMain exists
        // and testBTest is set.
        return GameMain.IsBTest && bTest || !GameMain.Instance && testBTest;
        }
    }

    public int curLevel {
        get {
            return mCount;
        }
    }

    public bool is3Missions {
        get {
            return mIsFinal && !(GameMain.IsBTest && bTest);
        }
    }

    public bool isFinal {
        get {
            return mIsFinal;
        }
    }

    public Player curPlayer {
        get {
            return mCurPlayer;
        }
    }

    public int ninja = 1;
    public void TouchDown()
    {
        if (!mIsDown)
        {
            mCurPlayer.TouchDown();
            mIsDown = true;
        }
    }

    public void TouchUp()
    {
        if (mIsDown)
        {
            mCurPlayer.TouchUp();
            mIsDown = false;
        }
    }

    public void NextLevel()
    {
        // In the final run the last spawn (5) is left active, because the following InitLevel ends
        // the scene rather than showing another level.
        if (!mIsFinal || mCount < 5 || isBTest)
        {
            spawns[mCount].ActiveGO(false);
        }

        mCount++;

        // Mission state is not re-initialized between final-run levels.
        if (!mIsFinal || isBTest)
        {
            mMission.Init();
        }

        InitLevel();
        mUI.uiGame.InitMission();

        if (mIsFinal)
        {
            // Trace: from normal level 5, mCount becomes 6, InitLevel switches to the final run
            // and resets mCount to 0, so the hint shows on entering it; in B test mCount stays 6
            // instead.
            if (!isBTest && mCount == 0 || isBTest && mCount == 6)
            {
                mUI.TryShowUIHint();
            }
        }
    }

    public void SkipLevel()
    {
        if (mIsFinal)
        {
            if (mIsNormal)
            {
                mUI.ShowUILoading();
                mGameMain.FirstCompleteScene();
            }
        }
        else
        {
            NextLevel();
        }
    }

    void InitLevel()
    {
        // Reaching 6 either completes the scene (final run, no spawn is activated) or starts the
        // final run.
        if (mCount >= 6)
        {
            if (mIsFinal)
            {
                if (mIsNormal)
                {
                    mUI.ShowUILoading();
                    mGameMain.FirstCompleteScene();
                }
                return;
            }
            else 
            {
                mIsFinal = true;

                if (!isBTest)
                {
                    mCount = 0;
                }
                else
                {
                    bTest.ShowBounce();
                }
            }
        }

        if (mIsNormal)
        {
            if (mIsFinal)
            {
                // The final run stores level 6 in prefs, written only on its first level unless in
                // B test.
                if (mCount == 0 || isBTest)
                {
                    mPrefs.SetCurLevel(6);
                }
            }
            else
            {
                mPrefs.SetCurLevel(mCount);
            }
        }

        spawns[mCount].ActiveGO(true);
        spawns[mCount].Init();
        InitReference();
    }

    public void TryAddStopCount()
    {
        // A stop is counted only once jumpPassedTime has reached 1.
        if (mCurPlayer.jumpPassedTime >= 1f && mIsNormal)
        {
            mGameMain.AddStopCount();
        }
    }

    public void TryRetry()
    {
        if (mIsFinal && !isBTest)
        {
            // mCount can be 6 after a final run ends; clamping keeps the spawns index valid before
            // that level is deactivated.
            if (mCount > 5)
            {
                mCount = 5;
            }

            spawns[mCount].ActiveGO(false);
            // A final-run retry restarts the whole run from its first level.
            mCount = 0;
            InitLevel();
        }
        else
        {
            Retry();
        }

        mMission.Init();
        mUI.uiGame.InitMission();
    }

    public void TryEnd()
    {
        if (mIsNormal)
        {
            mGameMain.AddStopCount();
        }

        mMission.Record();

        // In the final run a finished level advances automatically until level 5; ending level 5
        // shows the final UI.
        if (mIsFinal && mCount < 5 && !isBTest)
        {
            NextLevel();
        }
        else
        {
            // Analytics cover normal-run levels and B test only, logging survive when the player
            // landed and fail otherwise.
            if (mIsNormal && (!mIsFinal || isBTest))
            {
                if (mCurPlayer.isLand)
                {
                    Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_SURVIVE, mPrefs.curLevelID, mPrefs.curLevelID);
                }
                else
                {
                    Flurry.LogLayerEvent(FlurryKey.LEVEL, FlurryKey.LEVEL_FAIL, mPrefs.curLevelID, mPrefs.curLevelID);
                }
            }

            // The final run always passes success; a normal level passes whether the player
            // landed.
            mUI.ShowUIFinal(mIsFinal || mCurPlayer.isLand);
            mUI.uiGame.InitMission();
        }
    }

    public void Retry()
    {
        spawns[mCount].RecreatePlayer();
        InitReference();
    }

    void InitReference()
    {
        mCurPlayer = spawns[mCount].player;
        // Tints the player's mesh with addColor through the shader's _SceneColor property.
        mCurPlayer.GetComponentInChild<SkinnedMeshRenderer>().material.SetColor("_SceneColor", addColor);
        shadow.target = mCurPlayer.pelvis_rb.transform;

        cam.Init(spawns[mCount]);
        // Clears any press held by the previous player so the new one starts from a released
        // state.
        mIsDown = false;
        
        // The total score accumulates across final-run levels and is cleared only at the first of
        // them.
        if (!mIsFinal || mCount == 0 || isBTest)
        {
            mUI.uiGame.ResetTotalScore();
        }
        mUI.uiGame.ResetScore();
    }

    public float GetMultiplier(Vector3 pos)
    {
        return spawns[mCount].GetMultiplier(pos);
    }

    public bool IsMissionSuccess(int id = 1)
    {
        return mMission.IsMissionSuccess(id);
    }

    public void HeadShot()
    {
        mMission.HeadShot();
    }

    public void PassHole()
    {
        mMission.PassHole();
    }

    public void CrashOutsideTarget()
    {
        mMission.CrashOutsideTarget();
    }

    public void CrashOnTheRoof()
    {
        mMission.CrashOnTheRoof();
    }

    public void InFrontOfTarget(Vector3 pos)
    {
        if (spawns[mCount].InFront(pos))
        {
            mMission.InFrontOfTarget();
        }
    }

    public void BehindTarget(Vector3 pos)
    {
        if (spawns[mCount].IsBehind(pos))
        {
            mMission.BehindTarget();
        }
    }

    public void CrashBehindTarget(Vector3 pos)
    {
        if (spawns[mCount].IsBehind(pos))
        {
            mMission.CrashBehindTarget();
        }
    }

    public void LandOnThePlatform()
    {
        mMission.LandOnThePlatform();
    }

    public void CrashOnSteps()
    {
        mMission.CrashOnSteps();
    }

    public void LandOnSteps()
    {
        mMission.LandOnSteps();
    }

    public void LandOnTheRoof()
    {
        mMission.LandOnTheRoof();
    }

    public void LandOnTheChair()
    {
        mMission.LandOnTheChair();
    }

    public void LandOnThePurpleFloor()
    {
        mMission.LandOnThePurpleFloor();
    }

    public void BounceOnTheParasol()
    {
        mMission.BounceOnTheParasol();
    }

    public void InShadow(Vector3 pos)
    {
        if (spawns[mCount].InShadow(mCount, pos))
        {
            mMission.AddInShadowCount();
        }
    }

    public bool CanChangeGainer()
    {
        // Returns false when there is no player or it has been destroyed.
        return mCurPlayer && mCurPlayer.canChangeGainer;
    }

    public int GetScore()
    {
        return mUI.uiGame.GetScore();
    }
}
