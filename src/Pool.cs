/*
 * Recycles GameObjects through a scene-scoped list. Objects handed back are reparented under the
 * pool, deactivated and kept up to maxSize. ReuseGO takes the oldest kept object first and falls
 * back to instantiating from path only when the list is empty, so a kept object is returned
 * whatever path is asked for.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : SceneSingleton<Pool>
{
    protected List<GameObject> mGOList;
    public int maxSize = 5;

    protected override void InitOnAwake()
    {
        mTrans.SetPos(new Vector3(0, -1024, 0));

        mGOList = new List<GameObject>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // A destroyed duplicate never ran InitOnAwake, so it has no list.
        if (mGOList != null)
        {
            mGOList.Clear();
        }
        mGOList = null;
    }

    ////////////////////////////

    // 尝试复用GO. 如果仓库中有，取出仓库中的GO并重置，否则实例化新的GO
    public virtual GameObject ReuseGO(string path)
    {
        GameObject go;

        if (mGOList.Count > 0)
        {
            go = mGOList[0];
            mGOList.RemoveAt(0);
            // The oldest kept object is taken from the front of the list, first in, first out.
            go.Reset();
        }
        else
        {
            go = ResCenter.InstantiateRes(path);
        }

        return go;
    }

    /// <summary>
    /// 回收GO. 如果没有达到最大数量，添加到仓库中（设为不可见），否则，直接销毁
    /// </summary>
    public virtual void RecycleGO(GameObject go)
    {
        // When the list is already at maxSize, the incoming object is passed to Tools.Destroy
        // instead of being kept, so adds stop at maxSize.
        if (mGOList.Count >= maxSize)
        {
            Tools.Destroy(go);
        }
        else
        {
            go.transform.SetParentAndReset(mTrans);
            go.Active(false);
            mGOList.Add(go);
        }
    }
}
