/*
 * Handles one stage's page of level buttons together with a live preview of that stage's scene.
 * Init locks unavailable levels and spawns the scene together with a dedicated camera that renders
 * it into a RenderTexture shown on the page. Button clicks report the level index to onLevelClick,
 * and drags are forwarded to the drag callbacks. The owner then calls Choose to highlight the
 * clicked level or Clear to remove the highlight. The preview camera is switched off while the
 * page is disabled and back on when it is re-enabled.
 */
using UnityEngine;
using System;

public class UILevel : MonoBehaviour
{
    public UIEventListener[] btns;
    public UITexture scene;
    public Action<UILevel,int> onLevelClick;
    /// <summary>
    /// Label of the highlighted level, reset to white when another button is clicked or Clear runs.
    /// </summary>
    private UILabel mLastNum;
    /// <summary>
    /// Button last clicked; Choose reads it, so Choose needs a prior click.
    /// </summary>
    private GameObject mCur;
    /// <summary>
    /// Preview camera created by Init; null until then, which the enable and disable handlers
    /// check.
    /// </summary>
    private GameObject mCam;

    public Action<GameObject> onDragLevelStart;               //开始拖动时执行的方法
    public Action<GameObject, Vector2> onDragLevel;           //拖动中持续执行的方法
    public Action<GameObject> onDragLevelEnd;               //拖动结束时执行的方法

    void Start()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].onClick = OnBtnClick;
            btns[i].onDragStart = go =>
            {
                Tools.ExecuteAction(onDragLevelStart, go);
            };
            btns[i].onDrag = (go, v) =>
            {
                Tools.ExecuteAction(onDragLevel, go, v);
            };
            btns[i].onDragEnd = go =>
            {
                Tools.ExecuteAction(onDragLevelEnd, go);
            };
        }
    }

    void OnEnable()
    {
        if (mHasDisabled)
        {
            if (mCam)
            {
                mCam.Active(true);
            }
            mHasDisabled = false;
        }
    }

    /// <summary>
    /// Lets OnEnable skip the first enable and only restore the camera after an actual disable.
    /// </summary>
    private bool mHasDisabled = false;
    void OnDisable()
    {
        if (mCam)
        {
            mCam.Active(false);
        }
        mHasDisabled = true;
    }

    void OnBtnClick(GameObject go)
    {
        if (mLastNum != null)
        {
            mLastNum.SetColor(Color.white);
        }
        mCur = go;
        // The reported level index is the position of the clicked button's listener in btns.
        int i = btns.GetIndex(go.GetComponent<UIEventListener>());
        Tools.ExecuteAction(onLevelClick, this, i);
    }

    public void Choose()
    {
        mLastNum = mCur.GetComponentInChildren<UILabel>();
        mLastNum.SetColor(Color.yellow);
    }

    public void Clear()
    {
        if (mLastNum != null)
        {
            mLastNum.SetColor(Color.white);
            mLastNum = null;
        }
    }

    public void Init(int id)
    {
        LevelInfo[,] infos = PrefsManager.Instance.levelInfos;
        // Walks every level of stage id; a locked level has its button's collider disabled and its
        // label turned red, so it cannot be clicked.
        for (int i = 0; i < PrefsManager.MAX_LEVEL; i++)
        {
            if (infos[id, i].hasUnlocked)
            {
                for (int j = 0; j < btns.Length; j++)
                {
                    btns[j].onClick = OnBtnClick;
                    btns[j].onDragStart = go =>
                    {
                        Tools.ExecuteAction(onDragLevelStart, go);
                    };
                    btns[j].onDrag = (go, v) =>
                    {
                        Tools.ExecuteAction(onDragLevel, go, v);
                    };
                    btns[j].onDragEnd = go =>
                    {
                        Tools.ExecuteAction(onDragLevelEnd, go);
                    };
                }
            }
            else
            {
                btns[i].collider.enabled = false;
                btns[i].GetComponentInChildren<UILabel>().SetColor(Color.red);
            }
        }
        // Texture matches the preview widget's size with a 16-bit depth buffer; the camera renders
        // into it and it becomes the widget's texture.
        RenderTexture rt = new RenderTexture(scene.width, scene.height, 16, RenderTextureFormat.ARGB32);
        rt.useMipMap = false;
        mCam = new GameObject("SceneCamera_"+(id+1));
        Camera cam = mCam.AddComponent<Camera>();

        cam.clearFlags = CameraClearFlags.SolidColor;
        // Background is white scaled by 0.3 with zero alpha.
        cam.backgroundColor = new Color(1f, 1f, 1f, 0) * 0.3f;

        // The camera draws only the Display layer, so it shows the preview scene rather than the
        // rest of the game.
        cam.cullingMask = LayerMask.GetMask("Display");

        cam.orthographic = true;
        cam.orthographicSize = 24;
        cam.farClipPlane = 128;
        cam.depth = -2f;
        cam.targetTexture = rt;
        cam.useOcclusionCulling = false;
        cam.ResetAspect();
        GameObject go = ResCenter.InstantiateRes(ResPath.SCENE + Name.SCENE + (id + 1).ToD2());
        // Each stage's scene is offset by 1024 units per stage on X; for id 0 the scene sits at x
        // 1024 and the camera at 994.2, so previews stay apart.
        go.transform.SetPosX((id + 1) * 1024);
        mCam.transform.SetEulerAngles(new Vector3(37.74619f, 144.5234f, -0.003448486f)).SetPos(
            new Vector3((id + 1) * 1024 + -29.8f, 40f, 41.9f));
        scene.mainTexture = rt;

    }
}
