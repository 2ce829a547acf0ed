/*
 * Tracks a player's jumps in the current scene and decides whether the active mission is met.
 * Per-jump values such as flips, tucks, landing and the multiplier mul are read live from
 * GameManager.Instance.curPlayer. Record folds each finished jump into running counters and into
 * flags that must hold for every jump, and the event methods (HeadShot, LandOnTheRoof and the
 * rest) latch one-way flags. IsMissionSuccess picks a scene-specific check from GameMain.curScene:
 * when GameManager.isFinal is set it tests the accumulated state against a mission id, otherwise
 * it tests the current jump against the goal for GameManager.curLevel. Init clears all accumulated
 * state, and Start calls it once after caching the singletons.
 */
using UnityEngine;

public class SpecialMission : MonoBehaviour
{
    /// <summary>
    /// Multiplier bands, used with strict comparisons. Above THRESHOLD_1 counts as the blue zone,
    /// above THRESHOLD_2 also as red, and above THRESHOLD_3 also as yellow. Below THRESHOLD_1
    /// counts as outside the target, so mul of exactly 1.1 is in neither group. For example, mul
    /// 1.5 counts as blue and red but not yellow.
    /// </summary>
    private const float THRESHOLD_1 = 1.1f;
    private const float THRESHOLD_2 = 1.4f;
    private const float THRESHOLD_3 = 1.9f;
    /// <summary>
    /// These are null until Start runs, so every live property such as flipCount or score throws a
    /// NullReferenceException if read earlier.
    /// </summary>
    private GameManager mGame;
    private PrefsManager mPrefs;
    private GameMain mGameMain;

    private void Start()
    {
        mGame = GameManager.Instance;
        mPrefs = PrefsManager.Instance;
        mGameMain = GameMain.Instance;
        Init();
    }

    /// <summary>
    /// Counters are reset to zero and event flags to false, because the event methods only ever set
    /// them. The four per-jump flags (oneFlipPerJump, wait2SecondsAndLandPerJump,
    /// atLeast2FlipsPerJump, only2FlipsPerJump) start as true, because Record can only clear them.
    /// Call it again to start a new run.
    /// </summary>
    public void Init()
    {
        doubleFlipLandCount = 0;
        insideBlueZoneCount = 0;
        crashCount = 0;
        tuck4TimeAndLand = false;
        totalLandTuckCount = 0;
        insideRedZoneCount = 0;
        insideYellowZoneCount = 0;
        totalLandFlipCount = 0;
        outsideTargetCount = 0;
        oneFlipPerJump = true;
        headShot = false;
        passHole = false;
        crashOutsideTarget = false;
        crashOnTheRoof = false;
        inFrontOfTarget = false;
        landOnThePlatform = false;
        crashOnSteps = false;
        landOnTheRoof = false;
        landOnThePurpleFloor = false;
        crashBehindTarget = false;
        behindTarget = false;
        landOnSteps = false;
        bounceOnTheParasol = false;
        totalFlipCount = 0;
        wait2SecondsAndLandPerJump = true;
        inShadowCount = 0;
        landOnTheChair = false;
        landOnTheDeckCount = 0;
        atLeast2FlipsPerJump = true;
        only2FlipsPerJump = true;
        gainerLandCount = 0;
        inBlueNotInRedCount = 0;
        totalTuckCount = 0;
    }

    /// <summary>
    /// Properties with private setters change only through Init, Record and the event methods.
    /// Expression-bodied ones such as tuckCount store nothing and return the current player's value
    /// at the moment they are read.
    /// </summary>
    public int doubleFlipLandCount { get; private set; }

    public int insideBlueZoneCount { get; private set; }

    public int crashCount { get; private set; }

    public bool tuck4TimeAndLand { get; private set; }

    public int totalLandTuckCount { get; private set; }

    public int insideRedZoneCount { get; private set; }

    public int insideYellowZoneCount { get; private set; }

    public int tuckCount { get { return mGame.curPlayer.tuckCount; } }

    public int flipCount { get { return mGame.curPlayer.flipCount; } }

    public bool isLand { get { return mGame.curPlayer.isLand; } }

    public float mul { get { return mGame.curPlayer.mul; } }

    public int totalLandFlipCount { get; private set; }

    public int outsideTargetCount { get; private set; }

    public bool oneFlipPerJump { get; private set; }

    public bool headShot { get; private set; }

    public bool passHole { get; private set; }

    public bool crashOutsideTarget { get; private set; }

    public bool crashOnTheRoof { get; private set; }

    public float waitTime { get { return mGame.curPlayer.waitTime; } }

    public bool inFrontOfTarget { get; private set; }

    public bool landOnThePlatform { get; private set; }

    public bool crashOnSteps { get; private set; }

    public bool landOnTheRoof { get; private set; }

    public bool landOnThePurpleFloor { get; private set; }

    public bool crashBehindTarget { get; private set; }

    public bool behindTarget { get; private set; }

    public bool isGainer { get { return mGame.curPlayer.isGainer; } }

    public bool hasJumped { get { return mGame.curPlayer.hasJumped; } }

    public float flipInterval { get { return mGame.curPlayer.flipInterval; } }

    public bool landOnSteps { get; private set; }

    public bool bounceOnTheParasol { get; private set; }

    public int totalFlipCount { get; private set; }

    public bool wait2SecondsAndLandPerJump { get; private set; }

    public int inShadowCount { get; private set; }

    public bool landOnTheChair { get; private set; }

    public bool landOnTheDeck { get { return mGame.curPlayer.landOnTheDeck; } }

    public int landOnTheDeckCount { get; private set; }

    public bool atLeast2FlipsPerJump { get; private set; }

    public bool only2FlipsPerJump { get; private set; }

    public int gainerLandCount { get; private set; }

    public bool landOnTheGate { get { return mGame.curPlayer.landOnTheGate; } }

    public bool onlyUseFoot { get { return mGame.curPlayer.onlyUseFoot; } }

    public int inBlueNotInRedCount { get; private set; }

    public bool hitCarp { get { return mGame.curPlayer.hitCarp; } }

    /// <summary>
    /// Taken from GameManager.GetScore on each read, not from the recorded jumps.
    /// </summary>
    public int score { get { return mGame.GetScore(); } }

    public int totalTuckCount { get; private set; }

    public bool landOnGrass { get { return mGame.curPlayer.landOnGrass; } }

    public float landDst { get { return mGame.curPlayer.landDst; } }

    public bool landOnPile { get { return mGame.curPlayer.landOnPile; } }

    /// <summary>
    /// Call it exactly once per finished jump; a second call for the same jump counts it twice.
    /// Example: a landed jump with flipCount 2, mul 1.5, tuckCount 0 and waitTime 2.5 adds 2 to
    /// totalFlipCount and totalLandFlipCount, adds 1 each to the blue, red and doubleFlipLand
    /// counters, and clears no flag. inBlueNotInRedCount stays unchanged because 1.5 is not below
    /// 1.4.
    /// </summary>
    public void Record()
    {
        totalFlipCount += flipCount;
        // These flags only go from true to false, so one jump that breaks a rule clears it for the
        // rest of the run. oneFlipPerJump is cleared only by a jump with zero flips, so any jump
        // with one or more flips keeps it.
        if (flipCount == 0) { oneFlipPerJump = false; }
        if (flipCount < 2) { atLeast2FlipsPerJump = false; }
        if (flipCount != 2) { only2FlipsPerJump = false; }
        // The bands nest, so insideBlueZoneCount counts every jump above THRESHOLD_1, and red and
        // yellow count subsets of those. The zones are counted whether or not the jump landed. For
        // example, mul 2.0 adds to all three counters, while 1.2 adds to blue only.
        if (mul > THRESHOLD_3) { insideBlueZoneCount++; insideRedZoneCount++; insideYellowZoneCount++; }
        else if (mul > THRESHOLD_2) { insideRedZoneCount++; insideBlueZoneCount++; }
        else if (mul > THRESHOLD_1) { insideBlueZoneCount++; }
        // Tucks are counted for every jump, crashes included; the landed-only total is kept
        // separately below.
        totalTuckCount += tuckCount;
        if (isLand)
        {
            if (flipCount == 2) { doubleFlipLandCount++; }
            if (tuckCount == 4) { tuck4TimeAndLand = true; }
            // This uses the same strict bound as the zone bands, so mul of exactly 1.1 counts
            // neither as outside the target nor as blue.
            if (mul < THRESHOLD_1) { outsideTargetCount++; }
            totalLandFlipCount += flipCount;
            totalLandTuckCount += tuckCount;
            // A landed jump with waitTime under 2 clears this flag, and so does any crash below.
            if (waitTime < 2) { wait2SecondsAndLandPerJump = false; }
            if (landOnTheDeck) { landOnTheDeckCount++; }
            if (isGainer) { gainerLandCount++; }
            // Both bounds are exclusive and only landed jumps count, unlike the zone counters
            // above. For example, 1.3 counts, while 1.4 and 1.1 do not.
            if (mul > THRESHOLD_1 && mul < THRESHOLD_2) { inBlueNotInRedCount++; }
        }
        else
        {
            // Any jump without a landing counts as a crash.
            crashCount++;
            wait2SecondsAndLandPerJump = false;
        }
    }

    /// <summary>
    /// This and the following event methods latch their flag or counter for the run. Nothing here
    /// clears them except Init, so one occurrence at any time stays visible to later checks.
    /// </summary>
    public void HeadShot()
    {
        headShot = true;
    }

    public void PassHole()
    {
        passHole = true;
    }

    public void CrashOutsideTarget()
    {
        crashOutsideTarget = true;
    }

    public void CrashOnTheRoof()
    {
        crashOnTheRoof = true;
    }

    public void InFrontOfTarget()
    {
        inFrontOfTarget = true;
    }

    public void BehindTarget()
    {
        behindTarget = true;
    }

    public void LandOnThePlatform()
    {
        landOnThePlatform = true;
    }

    public void CrashOnSteps()
    {
        crashOnSteps = true;
    }

    public void LandOnSteps()
    {
        landOnSteps = true;
    }

    public void LandOnTheRoof()
    {
        landOnTheRoof = true;
    }

    public void LandOnTheChair()
    {
        landOnTheChair = true;
    }

    public void LandOnThePurpleFloor()
    {
        landOnThePurpleFloor = true;
    }

    public void CrashBehindTarget()
    {
        crashBehindTarget = true;
    }

    public void BounceOnTheParasol()
    {
        bounceOnTheParasol = true;
    }

    /// <summary>
    /// Each call adds one; the final check for scene 8, mission 1 needs at least four.
    /// </summary>
    public void AddInShadowCount()
    {
        inShadowCount++;
    }

    /// <summary>
    /// Returns false when no GameMain exists, using Unity's implicit bool test on the object.
    /// curScene is zero-based, so +1 maps scene 0 to the first set of checks. A scene number
    /// outside 1 to 12 matches no case in either switch and ends in false.
    /// </summary>
    public bool IsMissionSuccess(int id)
    {
        if (!mGameMain) { return false; }

        // Final mode judges the accumulated counters and flags against the mission id. If the
        // scene is unmatched here, control drops to the normal switch below, which also fails to
        // match.
        if(mGame.isFinal)
        {
            switch (mGameMain.curScene + 1)
            {
                case 1: return IsMissionSuccess1(id);
                case 2: return IsMissionSuccess2(id);
                case 3: return IsMissionSuccess3(id);
                case 4: return IsMissionSuccess4(id);
                case 5: return IsMissionSuccess5(id);
                case 6: return IsMissionSuccess6(id);
                case 7: return IsMissionSuccess7(id);
                case 8: return IsMissionSuccess8(id);
                case 9: return IsMissionSuccess9(id);
                case 10: return IsMissionSuccess10(id);
                case 11: return IsMissionSuccess11(id);
                case 12: return IsMissionSuccess12(id);
            }
        }

        switch (mGameMain.curScene + 1)
        {
            case 1: return IsMissionSuccess1();
            case 2: return IsMissionSuccess2();
            case 3: return IsMissionSuccess3();
            case 4: return IsMissionSuccess4();
            case 5: return IsMissionSuccess5();
            case 6: return IsMissionSuccess6();
            case 7: return IsMissionSuccess7();
            case 8: return IsMissionSuccess8();
            case 9: return IsMissionSuccess9();
            case 10: return IsMissionSuccess10();
            case 11: return IsMissionSuccess11();
            case 12: return IsMissionSuccess12();
        }

        return false;
    }

    #region Normal

    /// <summary>
    /// curLevel is zero-based, so levels 1 to 6 map to cases 1 to 6, and any other level returns
    /// false. Each case judges the current player's jump from the live properties, not the recorded
    /// totals.
    /// </summary>
    private bool IsMissionSuccess1()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && flipCount == 1;
            case 2: return isLand && mul < THRESHOLD_1;
            case 3: return isLand && flipCount == 1 && tuckCount == 1;
            case 4: return isLand && mul < THRESHOLD_1 && behindTarget;
            case 5: return isLand && flipCount == 2;
            // This case passes only when the player has not landed, is not a gainer and has not
            // jumped.
            case 6: return !isLand && !isGainer && !hasJumped;
        }
        return false;
    }

    /// <summary>
    /// When GameMain.IsBTest is set, the id is ignored and a single-jump condition is tested
    /// instead. Otherwise ids 1 to 3 select a goal over the recorded run, and any other id returns
    /// false.
    /// </summary>
    private bool IsMissionSuccess1(int id)
    {
        if (GameMain.IsBTest) { return isLand && onlyUseFoot; }
        switch (id)
        {
            case 1: return insideBlueZoneCount >= 3;
            // The check is equivalent to zero crashes, so it already holds right after Init,
            // before any Record.
            case 2: return crashCount <= 0;
            case 3: return doubleFlipLandCount >= 4;
        }
        return false;
    }

    private bool IsMissionSuccess2()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return !isLand;
            case 2: return isLand && waitTime >= 1;
            case 3: return mul > THRESHOLD_3;
            case 4: return isLand && tuckCount == 4;
            case 5: return isLand && flipCount == 3;
            case 6: return isLand && tuckCount == 0;
        }
        return false;
    }

    private bool IsMissionSuccess2(int id)
    {
        if (GameMain.IsBTest) { return isLand && flipCount <= 3; }
        switch (id)
        {
            case 1: return insideBlueZoneCount >= 5;
            // This requires exact equality, so overshooting fails: eleven landed flips never
            // satisfy it, and crashed jumps add nothing.
            case 2: return totalLandFlipCount == 10;
            case 3: return totalLandTuckCount == 20;
        }
        return false;
    }

    private bool IsMissionSuccess3()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return headShot;
            case 2: return isLand && flipCount == 2;
            case 3: return isLand && flipCount == 1 && behindTarget && mul < THRESHOLD_1;
            case 4: return isLand && !passHole;
            case 5: return isLand && isGainer && flipCount == 1;
            case 6: return landOnThePurpleFloor;
        }
        return false;
    }

    private bool IsMissionSuccess3(int id)
    {
        if (GameMain.IsBTest) { return isLand && flipCount == 5; }
        switch (id)
        {
            case 1: return insideRedZoneCount >= 5;
            case 2: return insideYellowZoneCount >= 3;
            // Both conditions must hold: no crash at all and at most six flips across landed
            // jumps. For example, three landed double flips give 6 and pass.
            case 3: return crashCount <= 0 && totalLandFlipCount <= 6;
        }
        return false;
    }

    private bool IsMissionSuccess4()
    {
        switch (mGame.curLevel + 1)
        {
            // crashBehindTarget comes from the latched CrashBehindTarget event, so it may refer to
            // any earlier moment since Init.
            case 1: return !isLand && crashBehindTarget;
            // flipCount is an int, so this means a landed gainer jump with zero flips.
            case 2: return isLand && isGainer && flipCount <= 0;
            case 3: return isLand && flipCount == 3;
            case 4: return isLand && mul < THRESHOLD_1;
            case 5: return isLand && tuckCount <= 0 && mul > THRESHOLD_1;
            case 6: return landOnTheRoof;
        }
        return false;
    }

    private bool IsMissionSuccess4(int id)
    {
        if (GameMain.IsBTest) { return isLand && isGainer && flipCount >= 5; }
        switch (id)
        {
            case 1: return insideBlueZoneCount >= 4;
            case 2: return outsideTargetCount >= 4;
            case 3: return totalLandFlipCount == 12;
        }
        return false;
    }

    private bool IsMissionSuccess5()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && flipCount == 2;
            case 2: return isLand && landOnTheChair;
            case 3: return isLand && mul > THRESHOLD_1 && tuckCount == 6;
            case 4: return isLand && flipCount == 2 && isGainer;
            case 5: return isLand && flipCount == 2 && flipInterval >= 1;
            case 6: return isLand && !landOnTheDeck;
        }
        return false;
    }

    private bool IsMissionSuccess5(int id)
    {
        if (GameMain.IsBTest) { return isLand && tuckCount == 12 && mul > THRESHOLD_1; }
        switch (id)
        {
            case 1: return landOnTheDeckCount >= 6;
            case 2: return totalLandFlipCount == 15;
            // Both conditions are true right after Init, before any Record. After that, one crash
            // or one jump with fewer than two flips fails it for good.
            case 3: return crashCount <= 0 && atLeast2FlipsPerJump;
        }
        return false;
    }

    private bool IsMissionSuccess6()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && mul < THRESHOLD_1 && behindTarget && flipCount == 0;
            case 2: return landOnSteps;
            case 3: return isLand && tuckCount == 4;
            case 4: return isLand && bounceOnTheParasol;
            case 5: return isLand && tuckCount == 0;
            case 6: return landOnTheRoof;
        }
        return false;
    }

    private bool IsMissionSuccess6(int id)
    {
        if (GameMain.IsBTest) { return isLand && onlyUseFoot; }
        switch (id)
        {
            case 1: return insideBlueZoneCount >= 6;
            case 2: return insideYellowZoneCount >= 3;
            case 3: return totalLandFlipCount <= 3 && crashCount <= 0;
        }
        return false;
    }

    private bool IsMissionSuccess7()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && isGainer && mul > THRESHOLD_1;
            case 2: return isLand && mul > THRESHOLD_2 && flipCount <= 0;
            case 3: return isLand && mul > THRESHOLD_3 && flipCount == 1;
            case 4: return isLand && waitTime >= 3;
            case 5: return isLand && landOnTheGate;
            case 6: return isLand && behindTarget && mul < THRESHOLD_1;
        }
        return false;
    }

    private bool IsMissionSuccess7(int id)
    {
        if (GameMain.IsBTest) { return isLand && flipCount == 0; }
        switch (id)
        {
            case 1: return outsideTargetCount >= 6;
            case 2: return insideYellowZoneCount >= 4;
            case 3: return crashCount <= 0 && only2FlipsPerJump;
        }
        return false;
    }

    private bool IsMissionSuccess8()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return waitTime >= 2 && isLand;
            case 2: return mul > THRESHOLD_2 && flipCount == 0;
            case 3: return isLand && mul < THRESHOLD_1 && behindTarget;
            case 4: return mul > THRESHOLD_2 && tuckCount == 0;
            // The implicit bool test guards against a missing PrefsManager before curNinja is
            // read.
            case 5: return isLand && mPrefs && mPrefs.curNinja.weapon == 0;
            case 6: return landOnTheRoof;
        }
        return false;
    }

    private bool IsMissionSuccess8(int id)
    {
        if (GameMain.IsBTest) { return isLand && tuckCount == 0; }
        switch (id)
        {
            case 1: return inShadowCount >= 4;
            // This stays true only if every recorded jump landed with waitTime of at least 2, and
            // it is also true before any jump is recorded.
            case 2: return wait2SecondsAndLandPerJump;
            // totalFlipCount includes flips from crashed jumps, unlike totalLandFlipCount.
            case 3: return totalFlipCount == 16;
        }
        return false;
    }

    private bool IsMissionSuccess9()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && mul < THRESHOLD_1 && behindTarget;
            case 2: return mul > THRESHOLD_3 && flipCount == 0;
            case 3: return isLand && tuckCount == 5;
            case 4: return hitCarp;
            case 5: return isLand && mul > THRESHOLD_1 && tuckCount == 0;
            case 6: return mul > THRESHOLD_1 && mul < THRESHOLD_2;
        }
        return false;
    }

    private bool IsMissionSuccess9(int id)
    {
        if (GameMain.IsBTest) { return mul > THRESHOLD_3 && flipCount == 4; }
        switch (id)
        {
            case 1: return gainerLandCount >= 5;
            case 2: return inBlueNotInRedCount >= 4;
            // totalFlipCount includes crashed jumps, although a crash already fails the first
            // condition.
            case 3: return crashCount <= 0 && totalFlipCount <= 3;
        }
        return false;
    }

    private bool IsMissionSuccess10()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && isGainer;
            case 2: return isLand && mul < THRESHOLD_1 && behindTarget;
            case 3: return isLand && flipCount == 3;
            case 4: return isLand && landOnTheChair;
            case 5: return isLand && waitTime >= 2;
            case 6: return isLand && mul < THRESHOLD_1 && inFrontOfTarget;
        }
        return false;
    }

    private bool IsMissionSuccess10(int id)
    {
        if (GameMain.IsBTest) { return isGainer && mul > THRESHOLD_2; }
        switch (id)
        {
            case 1: return insideYellowZoneCount >= 4;
            case 2: return totalFlipCount == 14;
            // Compares the live score from GameManager, e.g. 124 passes and 125 fails.
            case 3: return crashCount <= 0 && score < 125;
        }
        return false;
    }

    private bool IsMissionSuccess11()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return mul > THRESHOLD_3 && flipCount == 0;
            // The current score must be odd, e.g. 37 passes and 38 fails.
            case 2: return isLand && score % 2 == 1;
            case 3: return mul > THRESHOLD_1 && flipCount == 2;
            // The landing distance must lie within 4.9 to 5.6 as defined by the IsBetween
            // extension.
            case 4: return isLand && mul < THRESHOLD_1 && landDst.IsBetween(4.9f, 5.6f);
            case 5: return isLand && landOnGrass;
            case 6: return mul > THRESHOLD_1 && flipCount == 1;
        }
        return false;
    }

    private bool IsMissionSuccess11(int id)
    {
        if (GameMain.IsBTest) { return mul > THRESHOLD_1 && tuckCount == 10; }
        switch (id)
        {
            case 1: return insideBlueZoneCount >= 6;
            case 2: return crashCount <= 0 && totalFlipCount <= 1;
            case 3: return insideYellowZoneCount >= 3;
        }
        return false;
    }

    private bool IsMissionSuccess12()
    {
        switch (mGame.curLevel + 1)
        {
            case 1: return isLand && landOnPile;
            case 2: return isLand && waitTime >= 2;
            case 3: return isLand && isGainer && mul > THRESHOLD_3;
            case 4: return isLand && tuckCount <= 0 && mul > THRESHOLD_3;
            case 5: return !isLand && crashOnSteps;
            case 6: return isLand && landOnPile;
        }
        return false;
    }

    private bool IsMissionSuccess12(int id)
    {
        if (GameMain.IsBTest) { return isLand && onlyUseFoot; }
        switch (id)
        {
            case 1: return gainerLandCount >= 6;
            case 2: return outsideTargetCount >= 6;
            // totalTuckCount must match exactly and includes tucks from crashed jumps.
            case 3: return totalTuckCount == 28;
        }
        return false;
    }
    #endregion
}
