/*
 * Gives a dialog a lifecycle of start, show, hide, close and destroy. Each stage is announced
 * through its public Action fields with the dialog as the argument, and subclasses extend it
 * through virtual Before* hooks. Awake wires the serialized click and drag listeners to the
 * virtual OnChild* handlers. Start, and later Show, set mCanClose; Hide and Close require it and
 * clear it, so each runs once per opening. Drag deltas are scaled by Phone before they reach
 * OnChildDragWithScale, and the Find* helpers search the serialized widget arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseUIDialog : BaseMonoBehaviour
{
    #region 向外暴露的主要接口

    //开始、显示、开启、返回、隐藏、隐藏完成、关闭、析构
    public Action<BaseUIDialog> onStart, onShow, onOpened, onBack, onHide, onHided, onClose, onDestroy;
    //按钮
    public UIEventListener[] clickEventListeners;
    //拖拽
    public UIEventListener[] dragEventListeners;
    //icon
    public UISprite[] icons;
    //label
    public UILabel[] labels;
    //GO
    public GameObject[] gos;

    /// <summary>
    /// 当前是否处于激活状态
    /// </summary>
    public bool canClose
    {
        get { return mCanClose; }
    }

    /// <summary>
    /// 做一个布尔变量是为了保证在未关闭对话框时，不重复响应请求对话框
    /// </summary>
    protected bool mCanClose;

    #endregion

    #region 对话框的虚函数

    protected override void Awake()
    {
        base.Awake();
        UIEventListener listener;
        for (int ii = 0, length = clickEventListeners.Length; ii < length; ++ii)
        {
            listener = clickEventListeners[ii];
            listener.onPress += OnChildPress;
            listener.onClick += OnChildClick;
        }
        for (int ii = 0, length = dragEventListeners.Length; ii < length; ++ii)
        {
            listener = dragEventListeners[ii];
            // A listener that is in both arrays would otherwise get OnChildPress subscribed twice
            // and call it twice per press.
            if (!clickEventListeners.HasElement(listener))
                listener.onPress += OnChildPress;
            listener.onDrag += OnChildDrag;
            listener.onDragEnd += OnChildDragEnd;
        }
        // onStart fires inside Awake, so when an active object is instantiated, a handler assigned
        // after Instantiate returns misses it; subclass setup follows in InitOnAwake.
        ExecuteAction(onStart);

        InitOnAwake();
    }

    protected virtual void InitOnAwake()
    {

    }

    //显示回调
    protected virtual void Start()
    {
        // Start fires onShow before BeforeStart, while Show runs BeforeShow first; mCanClose
        // becomes true just before onOpened, so an onOpened handler can already Hide or Close the
        // dialog.
        ExecuteAction(onShow);
        BeforeStart();
        mCanClose = true;
        ExecuteAction(onOpened);
    }

    protected virtual void BeforeStart()
    {
    }

    /// <summary>
    /// 显示
    /// </summary>
    public virtual void Show()
    {
        // Show only reactivates a dialog that was hidden, where mCanClose is false, and opens it
        // again as Start does.
        if (!mGO.activeInHierarchy && !mCanClose)
        {
            mGO.Active(true);
            BeforeShow();
            ExecuteAction(onShow);
            mCanClose = true;
            ExecuteAction(onOpened);
        }
    }

    protected virtual void BeforeShow()
    {
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void Hide()
    {
        // Hide does not change mGO's active state itself, while Show proceeds only once mGO is
        // inactive in the hierarchy and mCanClose is false.
        if (mCanClose)
        {
            BeforeHide();
            mCanClose = false;
            ExecuteAction(onHide);
            ExecuteAction(onHided);
        }
    }

    /// <summary>
    /// 隐藏前执行
    /// </summary>
    protected virtual void BeforeHide()
    {
    }

    //菜单键返回操作
    public virtual void Back()
    {
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public virtual void Close()
    {
        if (mCanClose)
        {
            BeforeClose();
            mCanClose = false;
            // Tools.Destroy skips a null mGO; Unity destroys at the end of the frame, so onClose
            // still runs on a live object, and OnDestroy with onDestroy follows later.
            Tools.Destroy(mGO);
            ExecuteAction(onClose);
        }
    }

    protected virtual void BeforeClose()
    {
    }

    //析构回调
    protected virtual void OnDestroy()
    {
        BeforeDestroy();
        ExecuteAction(onDestroy);
    }

    protected virtual void BeforeDestroy()
    {
    }

    protected virtual void OnChildPress(GameObject go, bool isPressed)
    {
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    protected virtual void OnChildDrag(GameObject go, Vector2 delta)
    {
        // Phone.XScale and YScale are 1 until Phone.Init runs; after it, a 10-pixel horizontal
        // drag on a 1920-wide landscape screen arrives here as about 6.67.
        OnChildDragWithScale(go, new Vector2(delta.x * Phone.XScale, delta.y * Phone.YScale));
    }

    /// <summary>
    /// 已与屏幕分辨率坐缩放的方法
    /// </summary>
    protected virtual void OnChildDragWithScale(GameObject go, Vector2 delta)
    {
    }

    protected virtual void OnChildDragEnd(GameObject go)
    {
    }

    protected virtual void OnChildClick(GameObject go)
    {
    }

    #endregion


    #region 对象的查找、属性的获取

    protected UISprite FindIcon(string iName)
    {
        return icons.FindElement(iName);
    }

    protected List<UISprite> FindIcons(string prefix)
    {
        return icons.FindElements(prefix);
    }

    protected UILabel FindLabel(string lName)
    {
        return labels.FindElement(lName);
    }

    protected List<UILabel> FindLabels(string prefix)
    {
        return labels.FindElements(prefix);
    }

    protected UIEventListener FindBtn(string bName)
    {
        return clickEventListeners.FindElement(bName);
    }

    protected List<UIEventListener> FindBtns(string prefix)
    {
        return clickEventListeners.FindElements(prefix);
    }

    protected GameObject FindGO(string gName)
    {
        return gos.FindElement(gName);
    }

    protected List<GameObject> FindGOs(string prefix)
    {
        return gos.FindElements(prefix);
    }

    protected void ExecuteAction(Action<BaseUIDialog> action)
    {
        Tools.ExecuteAction(action, this);
    }
    #endregion
}
