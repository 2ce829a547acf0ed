/*
 * Extension methods over IList for batches of Unity components and GameObjects, plus a few general
 * list helpers. Most loop by index with Count read once and act on each element in order. Methods
 * that return the input list allow calls to be chained, while the collecting methods build and
 * return a new List.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class IListExtension
{
    public static void ActiveGOs<T>(this IList<T> list, bool activeState) where T : Component
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            list[i].ActiveGO(activeState);
        }
    }

    public static void Active(this IList<GameObject> list, bool activeState)
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            list[i].Active(activeState);
        }
    }

    // Active the first num and disactive the rest
    public static void ActivePart<T>(this IList<T> list, int num) where T : Component
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            // Index decides the state. For a list of 5 with num 3, indices 0 to 2 get true and 3
            // and 4 get false. A num of 0 or less turns every element off, and a num of Count or
            // more turns every element on.
            list[i].ActiveGO(i < num);
        }
    }

    public static void ActivePart(this IList<GameObject> list, int num)
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            list[i].Active(i < num);
        }
    }

    public static bool HasElement<T>(this IList<T> list, T t)
    {
        // Thin wrappers over the list's own Contains and IndexOf, so matching follows T's
        // equality; GetIndex returns -1 when t is absent.
        return list.Contains(t);
    }

    public static int GetIndex<T>(this IList<T> list, T t)
    {
        return list.IndexOf(t);
    }

    ///////////////////////// Calculation //////////////////////

    public static int Sum(this IList<int> list)
    {
        int sum = 0;

        for (int i = 0, count = list.Count; i < count; i++)
        {
            // Addition is unchecked unless the project compiles with checked arithmetic, so a
            // total past int.MaxValue wraps to a negative value; an empty list returns 0.
            sum += list[i];
        }
        
        return sum;
    }

    public static float Sum(this IList<float> list)
    {
        float sum = 0;

        for (int i = 0, count = list.Count; i < count; i++)
        {
            // Adds in index order, so rounding can differ slightly from other orders; an empty
            // list returns 0.
            sum += list[i];
        }

        return sum;
    }

    /////////////////////////////// String //////////////////////////////
    public static string Join<T>(this IList<T> list, string separator)
    {
        int count = list.Count;
        // An empty list returns an empty string. Otherwise the first item is appended alone so the
        // separator falls only between items: [1, 2, 3] with ", " gives "1, 2, 3". Every element
        // must be non-null for its ToString call.
        if (count <= 0)
        {
            return string.Empty;
        }

        var builder = new StringBuilder();
        builder.Append(list[0].ToString());

        for (int i = 1; i < count; i++)
        {
            builder.Append(separator);
            builder.Append(list[i].ToString());
        }

        return builder.ToString();
    }

    ////////////////////// Transform //////////////////////

    public static List<Transform> GetFirstChildList<T>(this IList<T> list) where T : Component
    {
        List<Transform> returnList = new List<Transform>();

        for (int i = 0, count = list.Count; i < count; i++)
        {
            // GetChild(0) needs each element to have at least one child, or Unity throws for an
            // out-of-range index; the new list keeps input order.
            returnList.Add(list[i].transform.GetChild(0));
        }

        return returnList;
    }

    public static List<Transform> GetFirstChildList(this IList<GameObject> list)
    {
        List<Transform> returnList = new List<Transform>();

        for (int i = 0, count = list.Count; i < count; i++)
        {
            returnList.Add(list[i].transform.GetChild(0));
        }

        return returnList;
    }

    public static IList<GameObject> SetScale(this IList<GameObject> list, float scale)
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            // Each element's localScale becomes (scale, scale, scale) through
            // TransformExtension.SetScale, and the same list is returned.
            list[i].transform.SetScale(scale);
        }

        return list;
    }

    public static IList<T> SetScale<T>(this IList<T> list, float scale) where T : Component
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            list[i].transform.SetScale(scale);
        }

        return list;
    }

    //////////////////////// Name ///////////////////////

    public static T FindElement<T>(this IList<T> list, string eName) where T : Object
    {
        foreach (var t in list)
        {
            // Returns the first element whose name equals eName under ordinal, case-sensitive
            // comparison, or null when none matches.
            if (t.name.Equals(eName))
            {
                return t;
            }
        }
        
        return null;
    }

    public static List<T> FindElements<T>(this IList<T> list, string prefix) where T : Object
    {
        List<T> returnList = new List<T>();

        foreach (var t in list)
        {
            // StartsWith without a comparison argument is culture-sensitive; an empty prefix
            // matches every element, and matches keep list order.
            if (t.name.StartsWith(prefix))
            {
                returnList.Add(t);
            }
        }

        return returnList;
    }

    public static bool HasSameNameElement<T>(this IList<T> list, string tName) where T : Object
    {
        // True only when FindElement returns a non-null match.
        return list.FindElement(tName) != null;
    }

    ////////////////////// Convert //////////////////////

    public static List<T> ToTList<S, T>(this IList<S> list) where S : Component where T : Component
    {
        List<T> returnList = new List<T>();

        for (int i = 0, count = list.Count; i < count; i++)
        {
            // GetComponent yields null when a GameObject lacks T, so the result keeps one entry
            // per input in the same order, some possibly null.
            returnList.Add(list[i].GetComponent<T>());
        }

        return returnList;
    }

    public static List<T> ToTList<T>(this IList<GameObject> list) where T : Component
    {
        List<T> returnList = new List<T>();

        for (int i = 0, count = list.Count; i < count; i++)
        {
            returnList.Add(list[i].GetComponent<T>());
        }

        return returnList;
    }

    public static List<GameObject> ToGOList<T>(this IList<T> list) where T : Component
    {
        List<GameObject> returnList = new List<GameObject>();

        for (int i = 0, count = list.Count; i < count; i++)
        {
            returnList.Add(list[i].gameObject);
        }

        return returnList;
    }

    /////////////////////////////////////////////
    /// Collider

    public static IList<GameObject> EnableAllCollider(this IList<GameObject> list, bool enabled)
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            // Reads the collider property directly, so every element must carry a Collider; the
            // same list is returned for chaining.
            list[i].collider.enabled = enabled;
        }

        return list;
    }

    /// <summary>
    /// 设置list中所有拥有Collider的组件的可用状态
    /// </summary>
    public static IList<T> EnableAllCollider<T>(this IList<T> list, bool enabled) where T : Component
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            list[i].collider.enabled = enabled;
        }

        return list;
    }
}
