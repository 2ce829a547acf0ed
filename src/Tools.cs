/*
 * Static helpers for parsing, PlayerPrefs storage, GameObject activation and destruction, tween
 * killing and easing, and timers. The timers are DOTween sequences: untagged ones sit in
 * _invokeList and tagged ones in _invokeDict, each removing itself when done. CancelInvoke can
 * therefore kill everything still pending, or a single tag. The Destroy overloads return null so
 * the caller can assign the result back to its variable.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Tools
{
    #region 数据持久化

    /// <summary>
    /// 从字符串解析整数 若为空返回0
    /// </summary>
	public static int ParseInt(string val)
    {
        // Null or empty input returns 0 without reaching DataExtension.ParseInt.
        if (String.IsNullOrEmpty(val))
            return 0;
        return DataExtension.ParseInt(val);
    }

    /// <summary>
    /// 从字符串解析浮点 若为空返回0
    /// </summary>
	public static float ParseFloat(string val)
    {
        if (String.IsNullOrEmpty(val))
            return 0;
        return DataExtension.ParseFloat(val);
    }

    /// <summary>
    /// 从字符串解析布尔 若为空返回false
    /// </summary>
	public static bool ParseBool(string val)
    {
        // "0" and empty strings are false; any other integer, negative included, is true.
        return ParseInt(val) != 0;
    }

    /// <summary>
    /// 随机范围数 包含边界
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        // Unity's integer Range excludes max, hence the +1: (1, 3) yields 1, 2 or 3.
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// 获取当前时间 单位:秒
    /// </summary>
    public static long GetNowSecond()
    {
        // A tick is 100 nanoseconds, so dividing by ten million counts whole seconds of local time
        // from DateTime.MinValue.
        return System.DateTime.Now.Ticks / 10000000;
    }

    /// <summary>
    /// 通过rgb获取颜色
    /// </summary>
    public static Color NewColor(int r, int g, int b)
    {
        // Each channel is multiplied by about 1/255: 255 gives about 1.0001 and 128 about 0.502.
        return new Color(r * 0.003922f, g * 0.003922f, b * 0.003922f);
    }
    /// <summary>
    /// 通过rgba获取颜色
    /// </summary>
    public static Color NewColor(int r, int g, int b, int a)
    {
        return new Color(r * 0.003922f, g * 0.003922f, b * 0.003922f, a * 0.003922f);
    }
    /// <summary>
    /// The ExecuteAction overloads call the delegate only when it is not null.
    /// </summary>
    public static void ExecuteAction(this Action action)
    {
        if (action != null)
            action();
    }
    public static void ExecuteAction<T>(Action<T> action, T t)
    {
        if (action != null)
            action(t);
    }
    public static void ExecuteAction<T, S>(Action<T, S> action, T t, S s)
    {
        if (action != null)
            action(t, s);
    }
    #endregion

    #region 资源加载
    /// <summary>
    /// 通过资源路径克隆物体
    /// </summary>
    public static GameObject InstantiateRes(string path)
    {
        // Unlike ResCenter, this does no caching and loads the prefab again on each call.
        return Instantiate(LoadPrefab(path));
    }

    /// <summary>
    /// 加载Prefab
    /// </summary>
    public static GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }
    #endregion

    #region 键值对
	public static void AddKey(string key){
		// Marks a key with 1, which GetBool reads as true and Flurry uses as its logged-once
		// marker.
		PlayerPrefs.SetInt(key,1);
	}
	
    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 counts as true; a missing key yields defaultValue.
        return PlayerPrefs.GetInt(key,defaultValue?1:0) == 1;
    }
	public static void SetBool(string key, bool flag){
		PlayerPrefs.SetInt(key, flag ? 1 : 0);
	}

    //formatter存储list
    public static void SetList<T>(string key, IList<T> list)
    {
        // GetIntArr reads such a value back by splitting on ','.
        PlayerPrefs.SetString(key, list.Join(","));
    }
    public static int[] GetIntArr(string key)
    {
        string[] strs = PlayerPrefs.GetString(key).Split(',');
        int length = strs.Length;
        if (length <= 0)
            return null;

        int[] array = new int[length];
        // A missing key or an empty stored string splits into one empty element and returns null
        // rather than an empty array; "3,5" gives [3, 5].
        if (string.IsNullOrEmpty(strs[0]))
        {
            return null;
        }
        for (int ii = 0; ii < length; ++ii)
        {
            array[ii] = DataExtension.ParseInt(strs[ii]);
        }
        return array;
    }
    
    public static void SetArr<T>(string key, IList<T> arr)
    {
        PlayerPrefs.SetString(key, arr.Join(","));
    }

    public static List<int> GetIntList(string key)
    {
        int[] ints = GetIntArr(key);
        if (ints == null)
            return null;
        return new List<int>(ints);
    }
    
    public static void SetBoolArr(string key, bool[] arr)
    {
        int length = arr.Length;
        string[] strs = new string[length];
        for (int ii = 0; ii < length; ++ii)
        {
            // Stored as "1" and "0" so that GetBoolArr can parse them through GetIntArr, where any
            // value above 0 is true.
            strs[ii] = arr[ii] ? "1" : "0";
        }
        PlayerPrefs.SetString(key, String.Join(",", strs));
    }
    public static bool[] GetBoolArr(string key)
    {
        int[] ints = GetIntArr(key);
        if (ints == null)
            return null;
        int length = ints.Length;
        bool[] bools = new bool[length];
        for (int ii = 0; ii < length; ++ii)
        {
            bools[ii] = ints[ii] > 0;
        }
        return bools;
    }
    /// <summary>
    /// 获取固定长度的bool 不足取默认false, 多余截断
    /// </summary>
    public static bool[] GetBoolArr(string key, int length)
    {
        int[] ints = GetIntArr(key);
        bool[] bools = new bool[length];
        if (ints == null)
            return bools;
        // A stored "1,0,1" read with length 5 gives true, false, true, false, false; read with
        // length 2 it gives true, false.
        int ll = DataExtension.Clamp(ints.Length, 0, length);
        for (int ii = 0; ii < ll; ++ii)
        {
            bools[ii] = ints[ii] > 0;
        }
        return bools;
    }
    #endregion

    #region GameObject/Component
    /// <summary>
    /// 通过激活性 设置
    /// </summary>
    public static void Active(GameObject go, bool active)
    {
        // SetActive is called only when activeSelf differs, and a null or destroyed object is
        // skipped.
        if (go && go.activeSelf != active)
            go.SetActive(active);
    }
    /// <summary>
    /// 通过激活性 设置
    /// </summary>
    public static void ActiveGO<T>(T com, bool active) where T : Component
    {
        if (com)
        {
            GameObject go = com.gameObject;
            if (go.activeSelf != active)
                go.SetActive(active);
        }
    }
    public static GameObject Instantiate(GameObject go, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(go, position, rotation) as GameObject;
    }
	
    public static GameObject Instantiate(GameObject go)
    {
        return Object.Instantiate(go) as GameObject;
    }
	
    public static GameObject Destroy(GameObject go)
    {
        // Object.Destroy takes effect at the end of the frame; returning null lets a caller write
        // go = Tools.Destroy(go).
        if (go)
            Object.Destroy(go);
        return null;
    }

    public static GameObject Destroy(GameObject go, float t)
    {
        if (go)
            Object.Destroy(go, t);
        return null;
    }
    /// <summary>
    /// 通过组件销毁其所在go
    /// </summary>
    public static T DestroyGO<T>(T com) where T : Component
    {
        if (com)
            Object.Destroy(com.gameObject);
        return default(T);
    }
    public static T DestroyGO<T>(T com, float t) where T : Component
    {
        if (com)
            Object.Destroy(com.gameObject, t);
        return default(T);
    }
    /// <summary>
    /// 销毁所有的go,并返回null
    /// </summary>
    public static IList<GameObject> Destroy(IList<GameObject> gos)
    {
        if (gos != null)
        {
            // Each element goes through the single-object overload, so null entries are skipped.
            for (int ii = 0; ii < gos.Count; ++ii)
            {
                Tools.Destroy(gos[ii]);
            }
        }
        return null;
    }
    /// <summary>
    /// 销毁所有的go,并返回null
    /// </summary>
    public static IList<GameObject> Destroy(IList<GameObject> gos, float t)
    {
        if (gos != null)
        {
            for (int ii = 0; ii < gos.Count; ++ii)
            {
                Tools.Destroy(gos[ii], t);
            }
        }
        return null;
    }
    #endregion

    #region Tween
    public static void KillTweens(params Tween[] tweens)
    {
        if (tweens != null && tweens.Length > 0)
        {
            for (int ii = 0, length = tweens.Length; ii < length; ++ii)
            {
                // Null entries are skipped; Kill(false) stops each tween without completing it, so
                // its completion callbacks do not run.
                if (tweens[ii] != null)
                    tweens[ii].Kill(false);
            }
        }
    }
    public static float GetEaseVal(Ease ease, float t)
    {
        // A duration of 1 makes t the fraction of the ease from 0 to 1; this overload passes
        // 1.70158 as the overshoot or amplitude and 0 as the period.
        return DG.Tweening.Core.Easing.EaseManager.Evaluate(ease, null, t, 1, 1.70158f, 0);
    }
    public static float GetEaseVal(Ease ease, float t, float a, float p)
    {
        return DG.Tweening.Core.Easing.EaseManager.Evaluate(ease, null, t, 1, a, p);
    }

    #endregion

    #region 类似Unity的Invoke延时方法
    /// <summary>
    /// 延时delay秒
    /// </summary>
    public static void Invoke(System.Action action, float delay, bool ignoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        // Registering in _invokeList lets CancelInvoke() kill the timer before it fires; the
        // callback unregisters it afterwards.
        _invokeList.Add(seq);
        // With ignoreTimeScale true the sequence runs on unscaled time.
        seq.SetUpdate(ignoreTimeScale);
        seq.AppendInterval(delay);
        seq.AppendCallback(() =>
        {
            Tools.ExecuteAction(action);
            _invokeList.Remove(seq);
        });
    }

    /// <summary>
    /// 延时delay秒后触发action,loops为循环次数
    /// </summary>
    public static void InvokeRepeating(System.Action action, float delay, float period, int loops = -1, bool ignoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        _invokeList.Add(seq);
        seq.SetUpdate(ignoreTimeScale);
        seq.AppendCallback(() =>
        {
            Tools.ExecuteAction(action);
        });
        // Each loop fires the action and waits period seconds; the sequence waits paused until
        // delay has passed once.
        seq.AppendInterval(period);
        // loops -1 repeats forever, so such a sequence leaves _invokeList only through
        // CancelInvoke(). With delay 2, period 1 and loops 3, the action runs at 2, 3 and 4
        // seconds and the sequence completes at 5.
        seq.SetLoops(loops);
        seq.OnComplete(() =>
        {
            _invokeList.Remove(seq);
        });
        seq.Pause();
        // The starting timer is itself an untagged Invoke, so it also sits in _invokeList until it
        // fires.
        Invoke(() => seq.Play(), delay, ignoreTimeScale);
    }

    /// <summary>
    /// 延时delay秒  传入标记tag 通过标记tag取消计时器
    /// </summary>
    public static void Invoke(string tag, System.Action action, float delay, bool ignoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        // Dictionary.Add throws if the tag is already pending. Call CancelInvoke(tag) first. The
        // tag is released before the action runs, so the action may schedule it again.
        _invokeDict.Add(tag, seq);
        seq.SetUpdate(ignoreTimeScale);
        seq.AppendInterval(delay);
        seq.AppendCallback(() =>
        {
            _invokeDict.Remove(tag);
            Tools.ExecuteAction(action);
        });
    }

    /// <summary>
    /// 延时delay秒后触发action 传入标记tag 通过标记tag取消计时器 loops为循环次数
    /// </summary>
    public static void InvokeRepeating(string tag, System.Action action, float delay, float period, int loops = -1, bool ignoreTimeScale = false)
    {
        Sequence seq = DOTween.Sequence();
        // As in the tagged Invoke, a tag that is still pending makes Add throw; with loops -1 the
        // tag stays registered until it is cancelled.
        _invokeDict.Add(tag, seq);
        seq.SetUpdate(ignoreTimeScale);
        seq.AppendCallback(() =>
        {
            Tools.ExecuteAction(action);
        });
        seq.AppendInterval(period);
        seq.SetLoops(loops);
        seq.OnComplete(() =>
        {
            _invokeDict.Remove(tag);
        });
        seq.Pause();
        Invoke(() => seq.Play(), delay, ignoreTimeScale);
    }

    static List<Sequence> _invokeList = new List<Sequence>();
    static Dictionary<string, Sequence> _invokeDict = new Dictionary<string, Sequence>();

    #region InvokeRepeating
    /// <summary>
    /// 是否正在计时
    /// </summary>
    /// <param name="tag">计时器标记tag</param>
    public static bool IsInvoking(string tag)
    {
        // True from scheduling until a one-shot fires, a repeating timer completes or the tag is
        // cancelled.
        return _invokeDict.ContainsKey(tag);
    }

    /// <summary>
    /// 取消所有的计时器
    /// </summary>
    public static void CancelInvoke()
    {
        foreach (Sequence seq in _invokeDict.Values)
        {
            seq.Kill(false);
        }
        // Killed sequences fire no callbacks, so the collections are cleared here rather than by
        // their own removal code.
        _invokeDict.Clear();

        for (int ii = 0; ii < _invokeList.Count; ++ii)
        {
            _invokeList[ii].Kill(false);
        }
        _invokeList.Clear();
    }

    /// <summary>
    /// 取消标记为tag的计时器
    /// </summary>
    /// <param name="tag">计时器标记tag</param>
    public static void CancelInvoke(string tag)
    {
        Sequence seq;
        // An unknown tag leaves seq null, and nothing happens.
        _invokeDict.TryGetValue(tag, out seq);
        if (seq != null)
        {
            seq.Kill(false);
            _invokeDict.Remove(tag);
        }
    }
    #endregion
    #endregion
}
