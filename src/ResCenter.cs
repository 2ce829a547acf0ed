/*
 * Caches Resources.Load results by path in a static dictionary, so each path is loaded once until
 * Clear empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理器
/// </summary>
public static class ResCenter
{
    static Dictionary<string, Object> _dict = new Dictionary<string, Object>();

    /// <summary>
    /// 清除缓存
    /// </summary>
    public static void Clear()
    {
        _dict.Clear();
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    public static T LoadRes<T>(string path) where T : Object
    {
        Object go;
        if (_dict.TryGetValue(path, out go))
        {
            // An asset cached under another type fails this cast; a cached null comes back as
            // null.
            return (T)go;
        }
        T t = Resources.Load<T>(path);
        // A missing asset is cached as null too, so later calls return null without trying to load
        // it again.
        _dict.Add(path, t);
        return t;
    }

    /// <summary>
    /// 加载预置体
    /// </summary>
    public static GameObject LoadPrefab(string path)
    {
        return LoadRes<GameObject>(path);
    }

    /// <summary>
    /// 通过资源路径克隆物体（复制预制体时使用）
    /// </summary>
    public static GameObject InstantiateRes(string path)
    {
        return Tools.Instantiate(LoadPrefab(path));
    }
}
