/*
 * Character selection screen: a two-page grid of CharacterDisplay entries beside a live 3D preview
 * of the chosen ninja. Init builds an off-screen camera that renders the Display layer into a
 * RenderTexture shown by the character UITexture, together with the preview model and its plane,
 * which OnEnable and OnDisable then show and hide. Picking an entry calls ChangeCharacter, which
 * saves the choice and rebuilds the model.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class UICharacter : MonoBehaviour
{
  public UITexture character;

  public Transform scroller;

  public UIEventListener scrollBg;

  public UISprite[] points;

  public Transform left;

  public Transform right;

  public Transform topLeft;

  public Transform topRight;

  public GameObject uiLocked;

  public Transform lockedPanel;

  public UILabel lockedText;

  private CharacterDisplay[] mDisplays;

  private Transform mCharacter;

  private Transform mPlane;

  private GameObject mCam;

  private int mI;

  private float mOffset;

  /// <summary>
  /// Current grid page, 0 or 1; the matching entry in points uses the highlighted sprite.
  /// </summary>
  private int mIndex;

  private float mRightOffset;

  private float mLeftOffset;

  private Animator mAnim;

  public bool isTweening { get; private set; }

  private void Start()
  {
    // OnEnable runs before Start, so the displays may already exist here; InitDisplays builds them
    // only once.
    InitDisplays();
    for (int i = 0; i < mDisplays.Length; i++)
    {
      mDisplays[i].changeCharacter = ChangeCharacter;
    }
    character.GetComponent<UIEventListener>().onDrag = OnCharacterDrag;
    scrollBg.onDragStart = OnDragScrollBgStart;
    scrollBg.onDrag = OnDragScrollBg;
    scrollBg.onDragEnd = OnDragScrollBgEnd;
  }

  private void OnEnable()
  {
    if (mCharacter)
    {
      // On each opening the model is turned to face the camera and the idle-animation timer
      // restarts, and CancelInvoke keeps a single PlayAnim loop running.
      mCharacter.SetLocalEulerAngles(180f * Vector3.up);
      CancelInvoke("PlayAnim");
      Invoke("PlayAnim", 0.5f);
    }
    PlayShowAnim();
    mIndex = 0;
    points[mIndex].SetSprite("fanye02");
    scroller.SetLocalPosX(0f);
    mCam.Active(true);
    mPlane.ActiveGO(true);
    mCharacter.ActiveGO(true);
    InitDisplays();
    for (int i = 0; i < mDisplays.Length; i++)
    {
      mDisplays[i].Show();
      mDisplays[i].InitGoldGet();
    }
  }

  private void OnDisable()
  {
    Tools.Active(mCam, false);
    Tools.ActiveGO(mPlane, false);
    Tools.ActiveGO(mCharacter, false);
    // These null checks cover a disable that happens before the displays exist.
    if (points != null && points[mIndex])
    {
      points[mIndex].SetSprite("fanye01");
    }
    if (mDisplays != null)
    {
      for (int i = 0; i < mDisplays.Length; i++)
      {
        if (mDisplays[i])
        {
          mDisplays[i].Hide();
        }
      }
    }
  }

  public void Init()
  {
    mRightOffset = (Phone.ScaledWidth - Phone.MAX) * 0.5f;
    mI = PrefsManager.Instance.curCharacter;
    InitDisplays();
    for (int i = 0; i < mDisplays.Length; i++)
    {
      mDisplays[i].Init(i, scrollBg);
    }
    RenderTexture renderTexture = new RenderTexture(character.width, character.height, 16, RenderTextureFormat.ARGB32)
    {
      useMipMap = false
    };
    mCam = new GameObject("SkinCamera");
    Camera cam = mCam.AddComponent<Camera>();
    cam.clearFlags = CameraClearFlags.SolidColor;
    // (1,1,1,0) times 0.3 has zero alpha, so the texture is transparent around the model.
    cam.backgroundColor = new Color(1f, 1f, 1f, 0f) * 0.3f;
    cam.cullingMask = LayerMask.GetMask("Display");
    cam.fieldOfView = 20f;
    cam.farClipPlane = 20f;
    cam.depth = -2f;
    cam.targetTexture = renderTexture;
    cam.useOcclusionCulling = false;
    cam.ResetAspect();
    mCam.transform.SetPos(new Vector3(0f, 1.5f, -7.55f)).SetEulerAngles(new Vector3(5f, 0f, 0f));
    CreateCharacter();
    character.mainTexture = renderTexture;
    mCam.Active(false);
    mCharacter.ActiveGO(false);
    mPlane = ResCenter.InstantiateRes(ResPath.DISPLAY + Name.Display.PLANE).transform;
    mPlane.SetScale(new Vector3(1.2f, 1f, 1.2f));
    mPlane.ActiveGO(false);
  }

  private void InitDisplays()
  {
    if (mDisplays == null)
    {
      mDisplays = new CharacterDisplay[Data.NinjaList.Count];
      GameObject prefab = ResCenter.LoadPrefab(ResPath.UI + Name.UI.NINJA);
      for (int i = 0; i < mDisplays.Length; i++)
      {
        GameObject obj = NGUITools.AddChild(scroller.gameObject, prefab);
        // Entries fill pages of eight, four columns by two rows, with each page four columns (760
        // units) further right: i=9 gives column 5 and row 0, placed at x 666, y 120.
        int column = i % 4 + i / 8 * 4;
        int row = i / 4 % 2;
        obj.transform.SetLocalPos(new Vector3(-284 + 190 * column, 120 - 230 * row, 0f));
        mDisplays[i] = obj.GetComponent<CharacterDisplay>();
      }
    }
  }

  private void CreateCharacter()
  {
    mCharacter = ResCenter.InstantiateRes(ResPath.DISPLAY + Name.NINJA + Data.NinjaList[mI].id.ToD2()).transform;
    // Reading .material gives this renderer its own material instance, which ChangeCharacter
    // destroys along with the model.
    mCharacter.GetComponentInChild<SkinnedMeshRenderer>().material.SetFloat("_IsOpen", 1f);
    mCharacter.SetLocalEulerAngles(180f * Vector3.up);
    mAnim = mCharacter.GetComponent<Animator>();
    // On small phones the animator is disabled and mAnim cleared, so PlayAnim never triggers it.
    if (Phone.IsLittlePhone)
    {
      mAnim.enabled = false;
      mAnim = null;
    }
    else
    {
      CancelInvoke("PlayAnim");
      PlayAnim();
    }
  }

  private void PlayAnim()
  {
    if (mAnim && mAnim.isActiveAndEnabled)
    {
      mAnim.SetTrigger("DoPlay");
    }
    // It reschedules itself; the integer Range overload gives a delay of 15 to 19 whole seconds.
    Invoke("PlayAnim", UnityEngine.Random.Range(15, 20));
  }

  public void Back()
  {
    // With the lock popup open, Back only closes the popup; otherwise it hides the screen unless a
    // slide is still running.
    if (uiLocked.activeInHierarchy)
    {
      UILockedBack();
    }
    else if (!isTweening)
    {
      PlayHideAnim();
    }
  }

  private void ChangeCharacter(int i)
  {
    PrefsManager.Instance.ChangeCharacter(i);
    // The old and new entries both refresh their gold state once the saved choice changes.
    mDisplays[mI].InitGoldGet();
    mDisplays[i].InitGoldGet();
    mI = i;
    UnityEngine.Object.Destroy(mCharacter.GetComponentInChild<SkinnedMeshRenderer>().material);
    UnityEngine.Object.Destroy(mCharacter.gameObject);
    CreateCharacter();
    if (AudioManager.Instance)
    {
      AudioManager.Instance.PlaySound(Audio.CHANGE);
    }
  }

  public void OnCharacterDrag(GameObject go, Vector2 v)
  {
    // The model and its plane turn together about the Y axis, opposite to the horizontal drag.
    mCharacter.localEulerAngles -= v.x * Vector3.up;
    mPlane.localEulerAngles -= v.x * Vector3.up;
  }

  public void OnDragScrollBgStart(GameObject go)
  {
    mOffset = 0f;
  }

  public void OnDragScrollBg(GameObject go, Vector2 delta)
  {
    mOffset += delta.x;
    scroller.LocalMoveX(delta.x);
  }

  public void OnDragScrollBgEnd(GameObject go)
  {
    // A drag beyond 128 units turns the page, rightward to the previous and leftward to the next,
    // limited to pages 0 and 1; the scroller then snaps to the page, for example x -760 for page
    // 1.
    if (mOffset > 128f)
    {
      if (mIndex > 0)
      {
        points[mIndex].SetSprite("fanye01");
        mIndex--;
        points[mIndex].SetSprite("fanye02");
      }
    }
    else if (mOffset < -128f && mIndex < 1)
    {
      points[mIndex].SetSprite("fanye01");
      mIndex++;
      points[mIndex].SetSprite("fanye02");
    }
    scroller.DOLocalMoveX(mIndex * -760, 0.4f);
  }

  public void PlayShowAnim()
  {
    isTweening = true;
    float time = 0.35f;
    left.DOLocalMoveXNew(-640f, 0f, time);
    right.DOLocalMoveXNew(900f + mRightOffset, mRightOffset, time);
    topLeft.DOLocalMoveXNew(-300f, 0f, time);
    // isTweening clears when the topRight tween, the last of the four equal-length tweens to
    // start, completes.
    topRight.DOLocalMoveXNew(300f, 0f, time).OnComplete(delegate
    {
      isTweening = false;
    });
  }

  public void PlayHideAnim()
  {
    isTweening = true;
    float duration = 0.3f;
    left.DOLocalMoveX(-640f, duration);
    right.DOLocalMoveX(900f + mRightOffset, duration);
    topLeft.DOLocalMoveX(-300f, duration);
    topRight.DOLocalMoveX(300f, duration).OnComplete(delegate
    {
      isTweening = false;
      // Once the panels have slid out, control passes to the main menu and this screen
      // deactivates.
      UIMain.Instance.GoToMainMenu();
      gameObject.Active(false);
    });
  }

  public void ShowUILocked(int id)
  {
    uiLocked.Active(true);
    lockedPanel.DOScaleBig(0.4f);
    // An id of 1 asks for level 1-3, and any other id asks for 1-Final.
    lockedText.SetText("Pass level 1-" + ((id == 1) ? "3" : "Final") + " to unlock this ninja.");
  }

  public void UILockedBack()
  {
    uiLocked.Active(false);
  }
}
