/*
 * Drives a ragdoll jumper through standing, squatting, jumping, flight and landing by easing
 * hinge-joint spring targets toward pose angles on each physics step. Touch input and collision
 * callbacks only set flags, and FixedUpdate reads them, so pose and force changes all happen on
 * the physics tick. Pose methods write the tp_ target angles and sometimes the tp_*_t rates, and
 * MoveJoints lerps the cached JointSpring copies toward them and writes them back to the hinges.
 * Jump timing is chained through Invoke (Jump, then JumpStepTwo, then JumpStepThree). A landing or
 * a crash ends with a delayed End, which asks the game manager to finish.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Player : BaseMonoBehaviour
{
    public Transform head;

    public Transform spine1;

    public Rigidbody pelvis_rb;

    public Rigidbody foot_l_rb;

    public Rigidbody foot_r_rb;

    private HingeJoint hj_spine1;

    private HingeJoint hj_thigh_l;

    private HingeJoint hj_thigh_r;

    public HingeJoint hj_calf_l;

    public HingeJoint hj_calf_r;

    public HingeJoint hj_foot_l;

    public HingeJoint hj_foot_r;

    private HingeJoint hj_upperArm_l;

    private HingeJoint hj_upperArm_r;

    /// <summary>
    /// Working copies of each hinge's spring. JointSpring is a struct, so the copy is edited and
    /// then assigned back to the hinge in MoveJoints; editing hinge.spring in place would not reach
    /// the joint.
    /// </summary>
    private JointSpring js_spine1;

    private JointSpring js_thigh_l;

    private JointSpring js_thigh_r;

    private JointSpring js_calf_l;

    private JointSpring js_calf_r;

    private JointSpring js_foot_l;

    private JointSpring js_foot_r;

    private JointSpring js_upperArm_l;

    private JointSpring js_upperArm_r;

    /// <summary>
    /// Target angles in degrees for each joint's spring targetPosition. Pose methods set them and
    /// MoveJoints approaches them gradually.
    /// </summary>
    private float tp_spine1;

    private float tp_thigh_l;

    private float tp_thigh_r;

    private float tp_calf_l;

    private float tp_calf_r;

    private float tp_foot_l;

    private float tp_foot_r;

    private float tp_upperArm_l;

    private float tp_upperArm_r;

    /// <summary>
    /// Per-joint approach rates. MoveJoints multiplies each by fixedDeltaTime to get the Lerp
    /// fraction, so a rate of 10 at a 0.02 s step closes 20% of the remaining gap per step.
    /// </summary>
    private float tp_spine1_t = 10f;

    private float tp_thigh_l_t = 5f;

    private float tp_thigh_r_t = 5f;

    private float tp_calf_l_t = 5f;

    private float tp_calf_r_t = 5f;

    private float tp_foot_l_t = 5f;

    private float tp_foot_r_t = 5f;

    private float tp_upperArm_l_t = 10f;

    private float tp_upperArm_r_t = 10f;

    /// <summary>
    /// Scaled by fixedDeltaTime and applied as an impulse in JumpStepThree; Start cuts it by 20%
    /// for the gainer, giving 1360.
    /// </summary>
    private float mJumpForce = 1700f;

    /// <summary>
    /// Becomes the pelvis maxAngularVelocity, but only once Tuck runs.
    /// </summary>
    private float mMaxAngularSpeed = 7.7000003f;

    /// <summary>
    /// Magnitude of the pelvis angular velocity that FixedUpdate sets on every Jumped step. Tuck
    /// raises it to 500 together with the maxAngularVelocity cap, and PrepareForLanding drops it to
    /// 4.
    /// </summary>
    private float mSpinSpeed = 2.5f;

    /// <summary>
    /// True when the player faces along world Z to within 60 degrees. When it is false, Start
    /// freezes pelvis Z movement and X/Y rotation.
    /// </summary>
    private bool mIsX = true;

    /// <summary>
    /// Local-z shifts of the collider centres. Start applies them, and Squat applies the negated
    /// value to take the shift back out.
    /// </summary>
    private float mOffset = 0.071f;

    private float mGainerOffset = 0.03f;

    /// <summary>
    /// Squat crashes the player if the squat is held for more than 2 seconds past this time.
    /// </summary>
    private float mStartSquatTime;

    private PlayerState mState;

    private bool mIsCrashed;

    private bool mLand;

    private bool mIsTouchDown;

    private bool mIsTouchUp;

    private GameObject mSvoosh;

    private UIManager mUI;

    private GameManager mGame;

    private PrefsManager mPrefs;

    private AudioManager mAudio;

    /// <summary>
    /// False when there is no PrefsManager. It gates every sound and the prefs gender lookup in
    /// Crashed.
    /// </summary>
    private bool mIsNormal = true;

    private GameObject mEffect;

    /// <summary>
    /// Stays 0 until Jump, and jumpPassedTime relies on that.
    /// </summary>
    private float mStartJumpTime;

    /// <summary>
    /// A value of -1 means there has been no tuck yet. The first Tuck stores the seconds between
    /// the jump and that tuck.
    /// </summary>
    private float mWaitTime = -1f;

    private int mTuckCount;

    private string mLandObjName;

    private Collision mLandObjCollision;

    /// <summary>
    /// Landing multiplier from the game manager, set only on an upright landing while a GameManager
    /// exists; otherwise it stays 1.
    /// </summary>
    private float mMul = 1f;

    private GameObject mEffectLand;

    private bool mLandOnPile;

    private float mLandDst;

    private bool mLandOnGrass;

    private bool mLandOnTheDeck;

    private bool mLandOnTheGate;

    /// <summary>
    /// Makes sure only the first Crash call of any overload schedules Crashed.
    /// </summary>
    private bool mHasInvoked;

    private bool mIsHit;

    private Vector3 mHitPoint;

    private int mFlipCount;

    private float mLastFlipTime;

    private float mFlipInterval;

    /// <summary>
    /// Hysteresis for flip counting. It is cleared when a flip is counted and set again only once
    /// the body is upright.
    /// </summary>
    private bool mIsUp = true;

    /// <summary>
    /// Cleared by the first bounce contact from a part whose name has neither Foot nor Calf.
    /// </summary>
    private bool mOnlyUseFoot = true;

    private Rigidbody[] mRigidbodies;

    /// <summary>
    /// Last bounce target, so that repeated contacts with the same target do not re-apply velocity.
    /// </summary>
    private Transform mTarget;

    /// <summary>
    /// BounceToTarget ignores contacts once 0.1 s have passed since this time.
    /// </summary>
    private float mCrashTime;

    private bool mHitCarp;

    public bool isGainer { get; private set; }

    /// <summary>
    /// The gainer setting comes from prefs when a PrefsManager exists. Otherwise it comes from the
    /// UI and the normal mode (sounds and prefs lookups) is turned off. Any TutorialManager forces
    /// the gainer off.
    /// </summary>
    private void Start()
    {
        mPrefs = PrefsManager.Instance;
        mGame = GameManager.Instance;
        mUI = UIManager.Instance;
        mAudio = AudioManager.Instance;
        if (mPrefs)
        {
            isGainer = mPrefs.isGainer;
        }
        else
        {
            mIsNormal = false;
            if (mUI)
            {
                isGainer = mUI.isGainer;
            }
        }
        if (TutorialManager.Instance)
        {
            isGainer = false;
        }
        // For the gainer, the Bip001 child is turned round 180 degrees about Y and moved to local
        // z 0.26, and the jump force is reduced.
        if (isGainer)
        {
            Transform bip = transform.Find("Bip001");
            Vector3 localEulerAngles = bip.localEulerAngles;
            localEulerAngles.y = 180f;
            bip.localEulerAngles = localEulerAngles;
            bip.SetLocalPosZ(0.26f);
            mJumpForce *= 0.8f;
        }
        // Creates an empty child with a BoxCollider at local (0, -0.55, 0.48). Squat deactivates
        // it.
        mSvoosh = new GameObject();
        mSvoosh.transform.parent = transform;
        mSvoosh.transform.SetLocalEulerAngles(Vector3.zero).SetLocalPos(new Vector3(0f, -0.55f, 0.48f));
        mSvoosh.AddComponent<BoxCollider>();
        // The absolute dot product is above 0.5 when forward lies within 60 degrees of world +Z or
        // -Z. For example, facing world X gives 0, so mIsX is false.
        mIsX = Vector3.Dot(Vector3.forward, mTrans.forward).Abs() > 0.5f;
        if (!mIsX)
        {
            pelvis_rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        }
        Init();
        if (isGainer)
        {
            ChangeCollider(mGainerOffset);
        }
        else
        {
            ChangeCollider(mOffset);
        }
    }

    /// <summary>
    /// Removes the hit and landing effects that Crashed and HitGround spawned.
    /// </summary>
    private void OnDestroy()
    {
        Tools.Destroy(mEffect);
        Tools.Destroy(mEffectLand);
    }

    /// <summary>
    /// Each touch flag is cleared once it is used, so one touch makes one transition. A flag stays
    /// set until a state that reads it takes it. The Jumping state has no case here, so input waits
    /// until JumpStepTwo switches to Jumped.
    /// </summary>
    private void FixedUpdate()
    {
        switch (mState)
        {
            case PlayerState.Stand:
                if (mIsTouchDown)
                {
                    Squat();
                    mIsTouchDown = false;
                }
                break;
            case PlayerState.Squat:
                if (Time.time - mStartSquatTime > 2f)
                {
                    Crashed();
                    break;
                }
                if (mIsTouchUp)
                {
                    Jump();
                    mIsTouchUp = false;
                }
                break;
            case PlayerState.Jumped:
                // A recorded landing takes priority over input in the same step.
                if (mLand)
                {
                    HitGround();
                    mLand = false;
                    break;
                }
                if (mIsTouchDown)
                {
                    Tuck();
                    mIsTouchDown = false;
                }
                if (mIsTouchUp)
                {
                    PrepareForLanding();
                    mIsTouchUp = false;
                }
                // Forces the pelvis spin every step while airborne. The sign flips for the gainer,
                // so it rotates the other way about the player's right axis.
                pelvis_rb.angularVelocity = mTrans.right * mSpinSpeed * (isGainer ? 1 : -1);
                break;
        }
        // Outside the Jumped state, adds a small upward push of 1000 × fixedDeltaTime, which is 20
        // at a 0.02 s step.
        if (mState != PlayerState.Jumped || (mState == PlayerState.Landed && !mIsCrashed))
        {
            pelvis_rb.AddForce(Vector3.up * Time.fixedDeltaTime * 1000f);
        }
        MoveJoints();
        // Flips stop counting after a landing or crash, since Crashed also sets Landed.
        if (mState != PlayerState.Landed)
        {
            CheckForFlip();
        }
    }

    /// <summary>
    /// Sorts the pelvis hinges by connected-body name into right thigh and left thigh. Any other
    /// pelvis hinge becomes the spine, and the last one wins if there are several. Only the
    /// stiffness is copied into the js_ copies. Their damper and target start at the struct default
    /// of 0, and MoveJoints later overwrites each hinge's whole spring with these copies.
    /// </summary>
    private void Init()
    {
        HingeJoint[] joints = pelvis_rb.GetComponents<HingeJoint>();
        for (int i = 0; i < joints.Length; i++)
        {
            if (joints[i].connectedBody.name.Contains("R Thigh"))
            {
                hj_thigh_r = joints[i];
                continue;
            }
            if (joints[i].connectedBody.name.Contains("L Thigh"))
            {
                hj_thigh_l = joints[i];
                continue;
            }
            hj_spine1 = joints[i];
        }
        // Only the upper-arm hinges on spine1 are kept; any other hinge there is ignored.
        joints = spine1.GetComponents<HingeJoint>();
        for (int j = 0; j < joints.Length; j++)
        {
            if (joints[j].connectedBody.name.Contains("R UpperArm"))
            {
                hj_upperArm_r = joints[j];
            }
            else if (joints[j].connectedBody.name.Contains("L UpperArm"))
            {
                hj_upperArm_l = joints[j];
            }
        }
        js_spine1.spring = hj_spine1.spring.spring;
        js_thigh_l.spring = hj_thigh_l.spring.spring;
        js_thigh_r.spring = hj_thigh_r.spring.spring;
        js_calf_l.spring = hj_calf_l.spring.spring;
        js_calf_r.spring = hj_calf_r.spring.spring;
        js_foot_l.spring = hj_foot_l.spring.spring;
        js_foot_r.spring = hj_foot_r.spring.spring;
        js_upperArm_l.spring = hj_upperArm_l.spring.spring;
        js_upperArm_r.spring = hj_upperArm_r.spring.spring;
        foot_l_rb.mass = 10f;
        foot_r_rb.mass = 10f;
    }

    /// <summary>
    /// Mathf.Lerp clamps the fraction to [0,1]. With a thigh rate of 5 and dt 0.02 the fraction is
    /// 0.1, so a target of 70 moves the value from 0 to 7, then to 13.3, and so on.
    /// </summary>
    private void MoveJoints()
    {
        float dt = 1f * Time.fixedDeltaTime;
        // After a crash the targets freeze, but the springs are still written below, so the
        // softened stiffness from Crashed reaches the hinges.
        if (!mIsCrashed)
        {
            js_spine1.targetPosition = Mathf.Lerp(js_spine1.targetPosition, tp_spine1, tp_spine1_t * dt);
            js_thigh_l.targetPosition = Mathf.Lerp(js_thigh_l.targetPosition, tp_thigh_l, tp_thigh_l_t * dt);
            js_thigh_r.targetPosition = Mathf.Lerp(js_thigh_r.targetPosition, tp_thigh_r, tp_thigh_r_t * dt);
            js_calf_l.targetPosition = Mathf.Lerp(js_calf_l.targetPosition, tp_calf_l, tp_calf_l_t * dt);
            js_calf_r.targetPosition = Mathf.Lerp(js_calf_r.targetPosition, tp_calf_r, tp_calf_r_t * dt);
            js_foot_l.targetPosition = Mathf.Lerp(js_foot_l.targetPosition, tp_foot_l, tp_foot_l_t * dt);
            js_foot_r.targetPosition = Mathf.Lerp(js_foot_r.targetPosition, tp_foot_r, tp_foot_r_t * dt);
            js_upperArm_l.targetPosition = Mathf.Lerp(js_upperArm_l.targetPosition, tp_upperArm_l, tp_upperArm_l_t * dt);
            js_upperArm_r.targetPosition = Mathf.Lerp(js_upperArm_r.targetPosition, tp_upperArm_r, tp_upperArm_r_t * dt);
        }
        hj_spine1.spring = js_spine1;
        hj_thigh_l.spring = js_thigh_l;
        hj_thigh_r.spring = js_thigh_r;
        hj_calf_l.spring = js_calf_l;
        hj_calf_r.spring = js_calf_r;
        hj_foot_l.spring = js_foot_l;
        hj_foot_r.spring = js_foot_r;
        hj_upperArm_l.spring = js_upperArm_l;
        hj_upperArm_r.spring = js_upperArm_r;
    }

    /// <summary>
    /// Moves the pelvis, spine, head and spine1 child capsules by +z along local z, and the calf
    /// child capsules by -z. Calling it again with -z restores them.
    /// </summary>
    private void ChangeCollider(float z)
    {
        SetCenter(pelvis_rb.GetComponent<BoxCollider>(), z);
        SetCenter(spine1.GetComponent<BoxCollider>(), z);
        SetCenter(head.GetComponent<SphereCollider>(), z);
        CapsuleCollider[] capsules = hj_calf_l.GetComponentsInChildren<CapsuleCollider>();
        for (int i = 0; i < capsules.Length; i++)
        {
            SetCenter(capsules[i], -z);
        }
        capsules = hj_calf_r.GetComponentsInChildren<CapsuleCollider>();
        for (int j = 0; j < capsules.Length; j++)
        {
            SetCenter(capsules[j], -z);
        }
        capsules = spine1.GetComponentsInChildren<CapsuleCollider>();
        for (int k = 0; k < capsules.Length; k++)
        {
            SetCenter(capsules[k], z);
        }
    }

    /// <summary>
    /// Collider centres are value types, so each overload copies the centre, adds z to it and
    /// assigns it back.
    /// </summary>
    private void SetCenter(BoxCollider bc, float z)
    {
        Vector3 center = bc.center;
        center.z += z;
        bc.center = center;
    }

    private void SetCenter(SphereCollider sc, float z)
    {
        Vector3 center = sc.center;
        center.z += z;
        sc.center = center;
    }

    private void SetCenter(CapsuleCollider cc, float z)
    {
        Vector3 center = cc.center;
        center.z += z;
        cc.center = center;
    }

    /// <summary>
    /// Hides the mSvoosh object, starts the 2-second squat limit, takes back the Start collider
    /// shift and sets a crouch pose.
    /// </summary>
    private void Squat()
    {
        if (mSvoosh)
        {
            mSvoosh.Active(false);
        }
        mStartSquatTime = Time.time;
        if (isGainer)
        {
            ChangeCollider(-mGainerOffset);
        }
        else
        {
            ChangeCollider(-mOffset);
        }
        mState = PlayerState.Squat;
        if (isGainer)
        {
            tp_thigh_l = 110f;
            tp_thigh_r = 110f;
            tp_calf_l = -75f;
            tp_calf_r = -75f;
            tp_foot_l = 20f;
            tp_foot_r = 20f;
            tp_upperArm_l = -40f;
            tp_upperArm_r = -40f;
            // The gainer is also pushed backward and down. At a 0.02 s step that is 400×0.02×1.8 =
            // 14.4 backward and 300×0.02×1.8 = 10.8 down.
            pelvis_rb.AddForce(-mTrans.forward * 400f * Time.fixedDeltaTime * 1.8f, ForceMode.Impulse);
            pelvis_rb.AddForce(Vector3.down * 300f * Time.fixedDeltaTime * 1.8f, ForceMode.Impulse);
        }
        else
        {
            tp_thigh_l = 70f;
            tp_thigh_r = 70f;
            tp_calf_l = -80f;
            tp_calf_r = -80f;
            tp_foot_l = 20f;
            tp_foot_r = 20f;
            tp_upperArm_l = -40f;
            tp_upperArm_r = -40f;
        }
    }

    /// <summary>
    /// Straightens the calves, points the feet and doubles or quadruples the leg rates so the legs
    /// snap open on take-off. JumpStepTwo calls it.
    /// </summary>
    private void Jumping()
    {
        tp_calf_l = 0f;
        tp_calf_r = 0f;
        tp_foot_l = -45f;
        tp_foot_r = -45f;
        tp_thigh_l_t = 10f;
        tp_thigh_r_t = 10f;
        tp_calf_l_t = 20f;
        tp_calf_r_t = 20f;
        tp_foot_l_t = 10f;
        tp_foot_r_t = 10f;
    }

    /// <summary>
    /// Plants the body after an upright landing. It zeroes the pelvis velocity and turns off the
    /// arm colliders, taking the forearm as the upper arm's first child and the hand as the
    /// forearm's first child. It also unfreezes the pelvis, adds heavy drag and makes the feet
    /// weigh 1000 so they stay put, stiffens the foot springs and eases into a relaxed pose. End
    /// follows 2 s later.
    /// </summary>
    private void Landed()
    {
        if (mIsNormal)
        {
            mAudio.PlaySound(Audio.DOWN);
            mAudio.StopSound(Audio.ROLL);
        }
        if (mUI)
        {
            mUI.uiGame.StopCount();
        }
        mState = PlayerState.Landed;
        pelvis_rb.velocity = Vector3.zero;
        Transform upperArmL = hj_upperArm_l.connectedBody.transform;
        Transform upperArmR = hj_upperArm_r.connectedBody.transform;
        Transform forearmL = upperArmL.GetChild(0);
        Transform forearmR = upperArmR.GetChild(0);
        Transform handL = forearmL.GetChild(0);
        Transform handR = forearmR.GetChild(0);
        upperArmL.collider.enabled = false;
        upperArmR.collider.enabled = false;
        forearmL.collider.enabled = false;
        forearmR.collider.enabled = false;
        handL.collider.enabled = false;
        handR.collider.enabled = false;
        pelvis_rb.constraints = RigidbodyConstraints.None;
        pelvis_rb.drag = 20f;
        foot_l_rb.velocity = Vector3.zero;
        foot_r_rb.velocity = Vector3.zero;
        foot_l_rb.mass = 1000f;
        foot_r_rb.mass = 1000f;
        foot_l_rb.drag = 5f;
        foot_r_rb.drag = 5f;
        js_foot_l.spring = 200f;
        js_foot_r.spring = 200f;
        tp_spine1 = -10f;
        tp_foot_l = 10f;
        tp_foot_r = 10f;
        tp_upperArm_l = 0f;
        tp_upperArm_r = 0f;
        tp_upperArm_l_t = 3f;
        tp_upperArm_r_t = 3f;
        Invoke("End", 2f);
    }

    /// <summary>
    /// Only the first call acts. Setting Landed stops the in-air spin, further Crash calls and flip
    /// counting.
    /// </summary>
    private void Crashed()
    {
        if (mIsCrashed)
        {
            return;
        }
        if (mUI)
        {
            mUI.uiGame.StopCount();
        }
        if (mIsNormal)
        {
            // mPrefs is present here because mIsNormal is true only when a PrefsManager was found.
            if (mPrefs.curNinja.gender == 0)
            {
                mAudio.PlaySound(Audio.SCREAM_MALE, 1f, 0.1f, false);
            }
            else
            {
                mAudio.PlaySound(Audio.SCREAM_FEMALE, 1f, 0.1f, false);
            }
            mAudio.StopSound(Audio.ROLL);
        }
        mIsCrashed = true;
        mCrashTime = Time.time;
        mState = PlayerState.Landed;
        // Set only by the three-argument Crash. Random.Range with ints excludes 4, so one of four
        // hit effects (0 to 3) spawns at the impact point.
        if (mIsHit)
        {
            mEffect = ResCenter.InstantiateRes(ResPath.EFFECT + Name.Effect.HIT + UnityEngine.Random.Range(0, 4));
            mEffect.transform.SetPos(mHitPoint);
            mIsHit = false;
        }
        pelvis_rb.constraints = RigidbodyConstraints.None;
        // Very low stiffness makes the body go limp.
        js_spine1.spring = 5f;
        js_thigh_l.spring = 5f;
        js_thigh_r.spring = 5f;
        js_calf_l.spring = 0.5f;
        js_calf_r.spring = 0.5f;
        js_foot_l.spring = 0.5f;
        js_foot_r.spring = 0.5f;
        js_upperArm_l.spring = 0.5f;
        js_upperArm_r.spring = 0.5f;
        Transform upperArmL = hj_upperArm_l.connectedBody.transform;
        Transform upperArmR = hj_upperArm_r.connectedBody.transform;
        Transform forearmL = upperArmL.GetChild(0);
        Transform forearmR = upperArmR.GetChild(0);
        Transform handL = forearmL.GetChild(0);
        Transform handR = forearmR.GetChild(0);
        // Gives the forearms and hands their own rigidbodies and hinges so they flop. The elbows
        // bend from -135 to 0 degrees about Y and the wrists from -60 to 60 degrees about Z.
        AddHingeJoint(upperArmL, forearmL, 0.7f, Vector3.up, -135f, 0f);
        AddHingeJoint(upperArmR, forearmR, 0.7f, Vector3.up, -135f, 0f);
        AddHingeJoint(forearmL, handL, 0.3f, Vector3.forward, -60f, 60f);
        AddHingeJoint(forearmR, handR, 0.3f, Vector3.forward, -60f, 60f);
        Invoke("End", 2f);
    }

    /// <summary>
    /// Adds a Rigidbody of the given mass to the child and a hinge on the parent connected to it.
    /// The anchor sits at the child's position in the parent's local space. The hinge has a weak
    /// spring toward 0, limits without bounce, infinite break force and no collision between the
    /// pair.
    /// </summary>
    private HingeJoint AddHingeJoint(Transform parent, Transform child, float mass, Vector3 axis, float min, float max)
    {
        HingeJoint joint = parent.gameObject.AddComponent<HingeJoint>();
        Rigidbody body = child.gameObject.AddComponent<Rigidbody>();
        body.mass = mass;
        joint.connectedBody = body;
        joint.anchor = parent.InverseTransformPoint(child.position);
        joint.axis = axis;
        joint.autoConfigureConnectedAnchor = true;
        joint.useSpring = true;
        JointSpring jointSpring = default(JointSpring);
        jointSpring.spring = 0.5f;
        jointSpring.damper = 0f;
        jointSpring.targetPosition = 0f;
        joint.spring = jointSpring;
        joint.useMotor = false;
        joint.useLimits = true;
        joint.limits = new JointLimits
        {
            min = min,
            max = max,
            minBounce = 0f,
            maxBounce = 0f
        };
        joint.breakForce = float.PositiveInfinity;
        joint.breakTorque = float.PositiveInfinity;
        joint.enableCollision = false;
        return joint;
    }

    /// <summary>
    /// Returns 0 before the first jump; values under 0.1 count as unset because the field starts at
    /// 0.
    /// </summary>
    public float jumpPassedTime
    {
        get
        {
            if (mStartJumpTime < 0.1f)
            {
                return 0f;
            }
            return Time.time - mStartJumpTime;
        }
    }

    public bool hasJumped { get; private set; }

    /// <summary>
    /// Starts take-off with the thighs forward, the arms overhead and the feet weighted to 10 as an
    /// anchor. The impulse itself comes 0.25 s later, after JumpStepTwo (0.15 s) and JumpStepThree
    /// (0.1 s more).
    /// </summary>
    private void Jump()
    {
        if (mIsNormal)
        {
            mAudio.PlaySound(Audio.JUMP);
        }
        hasJumped = true;
        mStartJumpTime = Time.time;
        mState = PlayerState.Jumping;
        tp_thigh_l = -10f;
        tp_thigh_r = -10f;
        tp_upperArm_l = 180f;
        tp_upperArm_r = 180f;
        foot_l_rb.mass = 10f;
        foot_r_rb.mass = 10f;
        Invoke("JumpStepTwo", 0.15f);
        if (isGainer)
        {
            // Gainer forward impulse of 900×0.02 = 18 at a 0.02 s step, with the feet flattened.
            pelvis_rb.AddForce(mTrans.forward * 900f * Time.fixedDeltaTime, ForceMode.Impulse);
            tp_foot_r = 0f;
            tp_foot_l = 0f;
        }
    }

    /// <summary>
    /// Switching to Jumped lets FixedUpdate handle tuck, landing and spin, and the UI counter
    /// starts.
    /// </summary>
    private void JumpStepTwo()
    {
        mState = PlayerState.Jumped;
        Jumping();
        if (mUI)
        {
            mUI.uiGame.StartCount();
        }
        Invoke("JumpStepThree", 0.1f);
    }

    /// <summary>
    /// Lightens the feet to 1 and pushes the pelvis away from the midpoint between the feet. With a
    /// 0.02 s step the impulse is 34 normally and 27.2 for the gainer.
    /// </summary>
    private void JumpStepThree()
    {
        foot_l_rb.mass = 1f;
        foot_r_rb.mass = 1f;
        if (isGainer)
        {
            Vector3 dir = (pelvis_rb.position - Vector3.Lerp(foot_l_rb.position, foot_r_rb.position, 0.5f)).normalized;
            pelvis_rb.AddForce(dir * mJumpForce * Time.fixedDeltaTime, ForceMode.Impulse);
        }
        else
        {
            Vector3 dir = (pelvis_rb.position - Vector3.Lerp(foot_l_rb.position, foot_r_rb.position, 0.5f)).normalized;
            pelvis_rb.AddForce(dir * mJumpForce * Time.fixedDeltaTime, ForceMode.Impulse);
        }
    }

    public int tuckCount { get { return mTuckCount; } }

    public float waitTime { get { return mWaitTime; } }

    /// <summary>
    /// Each tuck adds to the count, but only the first one records waitTime. It also raises the
    /// spin and its cap and pulls into a tight pose.
    /// </summary>
    private void Tuck()
    {
        if (mWaitTime < 0f)
        {
            mWaitTime = Time.time - mStartJumpTime;
        }
        mTuckCount++;
        mSpinSpeed = 500f;
        pelvis_rb.maxAngularVelocity = mMaxAngularSpeed;
        tp_spine1 = -45f;
        tp_thigh_l = 100f;
        tp_thigh_r = 100f;
        tp_calf_l = -130f;
        tp_calf_r = -130f;
        tp_foot_l = -20f;
        tp_foot_r = -20f;
        tp_upperArm_l = 45f;
        tp_upperArm_r = 45f;
    }

    /// <summary>
    /// Slows the spin to 4 and opens the body with the arms forward so that it can land.
    /// </summary>
    private void PrepareForLanding()
    {
        mSpinSpeed = 4f;
        tp_spine1 = -20f;
        tp_thigh_l = 10f;
        tp_thigh_r = 10f;
        tp_calf_l = -20f;
        tp_calf_r = -20f;
        tp_foot_l = 10f;
        tp_foot_r = 10f;
        tp_upperArm_l = 120f;
        tp_upperArm_r = 120f;
    }

    /// <summary>
    /// Keeps only the first contact while in Jumped. Later contacts are dropped until FixedUpdate
    /// hands this one to HitGround.
    /// </summary>
    public void Land(string landObjName, Collision col)
    {
        if (!mLand && mState == PlayerState.Jumped)
        {
            mLandObjName = landObjName;
            mLandObjCollision = col;
            mLand = true;
        }
    }

    public float mul { get { return mMul; } }

    private void HitGround()
    {
        // Without contact data, or when the first contact normal is more than 60 degrees from up
        // (a wall or steep face), the landing counts as a crash.
        if (mLandObjCollision == null || mLandObjCollision.contacts == null || mLandObjCollision.contacts.Length <= 0 || Vector3.Angle(Vector3.up, mLandObjCollision.contacts[0].normal) > 60f)
        {
            Crash();
            return;
        }
        Vector3 landPoint = Vector3.Lerp(foot_l_rb.position, foot_r_rb.position, 0.5f);
        Vector3 headToFeet = landPoint - head.position;
        Vector3 forward = transform.forward;
        // Standing straight puts head-to-feet at right angles to the horizontal forward, which
        // gives a tilt of 0.
        float tilt = Vector3.Angle(headToFeet, forward) - 90f;
        Vector3 feetDir = (foot_l_rb.transform.forward + foot_r_rb.transform.forward) * -0.5f;
        float feetAngle = Vector3.Angle(forward, feetDir);
        float maxTilt = 40f;
        float tiltBias = 8f;
        // Normal jumps need a tilt between -32 and 48 with the feet within 60 degrees of forward.
        // The gainer needs a tilt between -48 and 32 with the feet more than 120 degrees away. For
        // example, a tilt of 45 passes for a normal jump and fails for the gainer.
        bool isUpright = isGainer ? (tilt > -maxTilt - tiltBias && tilt < maxTilt - tiltBias && feetAngle > 120f) : (tilt > -maxTilt + tiltBias && tilt < maxTilt + tiltBias && feetAngle < 60f);
        if (isUpright)
        {
            if (isGainer)
            {
                // Nudges the scoring point 1 cm in the facing direction, which is backward for the
                // gainer.
                landPoint -= 0.01f * mTrans.forward;
            }
            else
            {
                landPoint += 0.01f * mTrans.forward;
            }
            if (mGame)
            {
                mGame.InFrontOfTarget(landPoint);
                mGame.BehindTarget(landPoint);
                mGame.InShadow(landPoint);
                mMul = mGame.GetMultiplier(landPoint);
                mLandDst = mTrans.InverseTransformPoint(landPoint).z.Abs();
                mUI.uiGame.MulScore(mMul);
                // Example: a multiplier of 2.0 gives tier 3, 1.5 gives 2, 1.2 gives 1 and 1.0
                // gives 0.
                int tier = mMul > 1.9f ? 3 : mMul > 1.4f ? 2 : mMul > 1.1f ? 1 : 0;
                mEffectLand = ResCenter.InstantiateRes(ResPath.EFFECT + Name.Effect.LAND + tier);
                mEffectLand.transform.SetPos(landPoint);
                // The first name match wins, in the order listed. Deck, Gate, Grass and Pile only
                // set flags that are exposed through properties.
                if (!string.IsNullOrEmpty(mLandObjName))
                {
                    if (mLandObjName.Contains("Platform"))
                    {
                        mGame.LandOnThePlatform();
                    }
                    else if (mLandObjName.Contains("Roof"))
                    {
                        mGame.LandOnTheRoof();
                    }
                    else if (mLandObjName.Contains("PurpleFloor"))
                    {
                        mGame.LandOnThePurpleFloor();
                    }
                    else if (mLandObjName.Contains("Step"))
                    {
                        mGame.LandOnSteps();
                    }
                    else if (mLandObjName.Contains("Chair"))
                    {
                        mGame.LandOnTheChair();
                    }
                    else if (mLandObjName.Contains("Deck"))
                    {
                        mLandOnTheDeck = true;
                    }
                    else if (mLandObjName.Contains("Gate"))
                    {
                        mLandOnTheGate = true;
                    }
                    else if (mLandObjName.Contains("Grass"))
                    {
                        mLandOnGrass = true;
                    }
                    else if (mLandObjName.Contains("Pile"))
                    {
                        mLandOnPile = true;
                    }
                }
            }
            Landed();
            // Drops any Crashed that an earlier Crash call scheduled during this flight.
            CancelInvoke("Crashed");
        }
        else
        {
            Crash();
        }
    }

    public bool landOnPile { get { return mLandOnPile; } }

    public float landDst { get { return mLandDst; } }

    public bool landOnGrass { get { return mLandOnGrass; } }

    public bool landOnTheDeck { get { return mLandOnTheDeck; } }

    public bool landOnTheGate { get { return mLandOnTheGate; } }

    /// <summary>
    /// All three overloads do nothing once Landed or once a crash is already scheduled. Crashed
    /// runs 0.1 s later.
    /// </summary>
    public void Crash()
    {
        if (mState != PlayerState.Landed && !mHasInvoked)
        {
            mHasInvoked = true;
            Invoke("Crashed", 0.1f);
        }
    }

    public void Crash(string part)
    {
        if (mState != PlayerState.Landed && !mHasInvoked)
        {
            if (mGame && part.Contains("Head"))
            {
                mGame.HeadShot();
            }
            mHasInvoked = true;
            Invoke("Crashed", 0.1f);
        }
    }

    /// <summary>
    /// Reports crash scoring events to the game when one exists: a head hit, a multiplier under 1.1
    /// at the point, a crash behind the target and the barrier type. It also keeps the point for
    /// the hit effect.
    /// </summary>
    public void Crash(string part, string barrier, Vector3 point)
    {
        if (mState != PlayerState.Landed && !mHasInvoked)
        {
            if (mGame)
            {
                if (part.Contains("Head"))
                {
                    mGame.HeadShot();
                }
                if (mGame.GetMultiplier(point) < 1.1f)
                {
                    mGame.CrashOutsideTarget();
                }
                mGame.CrashBehindTarget(point);
                if (barrier.Contains("Roof"))
                {
                    mGame.CrashOnTheRoof();
                }
                else if (barrier.Contains("Step"))
                {
                    mGame.CrashOnSteps();
                }
                else if (barrier.Contains("Carp"))
                {
                    mHitCarp = true;
                }
            }
            mIsHit = true;
            mHitPoint = point;
            mHasInvoked = true;
            Invoke("Crashed", 0.1f);
        }
    }

    /// <summary>
    /// Only sets a flag; FixedUpdate acts on it.
    /// </summary>
    public void TouchDown()
    {
        mIsTouchDown = true;
    }

    public void TouchUp()
    {
        mIsTouchUp = true;
    }

    /// <summary>
    /// Ran by Invoke 2 s after Landed or Crashed.
    /// </summary>
    private void End()
    {
        if (mGame)
        {
            mGame.TryEnd();
        }
    }

    public float flipInterval { get { return mFlipInterval; } }

    /// <summary>
    /// A flip counts when the head-from-left-foot direction points down within about 26 degrees of
    /// vertical (y &lt; -0.9). It re-arms at y &gt; 0.9. The score grows with each flip: +10, +20,
    /// +30, so 60 after three flips. The interval is recorded from the second flip on.
    /// </summary>
    private void CheckForFlip()
    {
        Vector3 bodyDir = (head.position - foot_l_rb.position).normalized;
        if (bodyDir.y < -0.9f && mIsUp)
        {
            mIsUp = false;
            mFlipCount++;
            if (mFlipCount > 1)
            {
                mFlipInterval = Time.time - mLastFlipTime;
            }
            mLastFlipTime = Time.time;
            if (mUI)
            {
                mUI.uiGame.AddScore(mFlipCount * 10);
            }
            if (mIsNormal)
            {
                mAudio.PlaySound(Audio.ROLL);
            }
        }
        if (bodyDir.y > 0.9f && !mIsUp)
        {
            mIsUp = true;
        }
    }

    public bool isLand { get { return !mIsCrashed; } }

    public int flipCount { get { return mFlipCount; } }

    public bool canChangeGainer { get { return mState == PlayerState.Stand; } }

    public bool onlyUseFoot { get { return mOnlyUseFoot; } }

    public bool hitCarp { get { return mHitCarp; } }

    /// <summary>
    /// A non-foot, non-calf contact clears onlyUseFoot even when the bounce is then ignored. The
    /// bounce is also ignored for a repeat target, more than 0.1 s after a crash, or arm parts.
    /// </summary>
    public void BounceToTarget(Transform origin, Transform target, GameObject collisionPart, float t)
    {
        string part = collisionPart.name;
        if (mOnlyUseFoot && !part.Contains("Foot") && !part.Contains("Calf"))
        {
            mOnlyUseFoot = false;
        }
        if (mTarget == target || (mIsCrashed && Time.time - mCrashTime >= 0.1f) || part.Contains("UpperArm") || part.Contains("Forearm") || part.Contains("Hand"))
        {
            return;
        }
        if (mAudio)
        {
            mAudio.PlaySound(Audio.BOUNCE);
        }
        // Rigidbodies are gathered on the first bounce and reused afterwards.
        if (mRigidbodies == null)
        {
            mRigidbodies = GetComponentsInChildren<Rigidbody>();
        }
        // Horizontal speed covers the gap in t seconds, and y is replaced by 1.75 × t. For
        // example, a target 3 m ahead with t = 1.5 gives 2 m/s forward and y = 2.625. Every body
        // gets the same velocity so that the ragdoll moves as one.
        Vector3 velocity = (target.position - origin.position) / t;
        velocity.y = 1.75f * t;
        for (int i = 0; i < mRigidbodies.Length; i++)
        {
            mRigidbodies[i].velocity = velocity;
        }
        mTarget = target;
    }
}
