/*
 * Chainable Transform helpers for world and local position, offsets, scale, forward direction,
 * Euler angles, parent resets and searches by child name. Each method writes to the Transform it
 * was called on and returns it. Single-axis setters rebuild a whole Vector3 from the current value
 * for the untouched axes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Transform Extension Methods
/// </summary>
public static class TransformExtension
{
    #region Transform

    public static Transform SetPos(this Transform trans, Vector3 pos)
    {
        trans.position = pos;

        return trans;
    }

    public static Transform SetPosX(this Transform trans, float x)
    {
        // position returns a copy, so one axis is changed by assigning a whole new Vector3;
        // writing trans.position.x directly would not compile.
        trans.position = new Vector3(x, trans.position.y, trans.position.z);

        return trans;
    }

    public static Transform SetPosY(this Transform trans, float y)
    {
        trans.position = new Vector3(trans.position.x, y, trans.position.z);

        return trans;
    }

    public static Transform SetPosZ(this Transform trans, float z)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, z);

        return trans;
    }

    public static Transform SetToAxisX(this Transform trans, float x)
    {
        // Unlike SetPosX, this zeroes the other two axes: SetToAxisX(5) places the transform at
        // world (5, 0, 0) wherever it was before.
        trans.position = new Vector3(x, 0, 0);

        return trans;
    }

    public static Transform SetToAxisY(this Transform trans, float y)
    {
        trans.position = new Vector3(0, y, 0);

        return trans;
    }

    public static Transform SetToAxisZ(this Transform trans, float z)
    {
        trans.position = new Vector3(0, 0, z);

        return trans;
    }

    #endregion


    #region Local

    public static Transform SetLocalPos(this Transform trans, Vector3 localPos)
    {
        trans.localPosition = localPos;

        return trans;
    }

    public static Transform SetLocalPosX(this Transform trans, float x)
    {
        trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);

        return trans;
    }

    public static Transform SetLocalPosY(this Transform trans, float y)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);

        return trans;
    }

    public static Transform SetLocalPosZ(this Transform trans, float z)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);

        return trans;
    }

    public static Transform SetLocalPosXY(this Transform trans, Vector3 localPos)
    {
        // Takes x and y from localPos and keeps the current local z; localPos.z is ignored.
        trans.localPosition = new Vector3(localPos.x, localPos.y, trans.localPosition.z);

        return trans;
    }

    public static Transform SetToLocalAxisX(this Transform trans, float x)
    {
        // The other local axes are zeroed, so the transform lands on the parent's x axis at
        // distance x.
        trans.localPosition = new Vector3(x, 0, 0);

        return trans;
    }

    public static Transform SetToLocalAxisY(this Transform trans, float y)
    {
        trans.localPosition = new Vector3(0, y, 0);

        return trans;
    }

    public static Transform SetToLocalAxisZ(this Transform trans, float z)
    {
        trans.localPosition = new Vector3(0, 0, z);

        return trans;
    }

    #endregion


    #region Move

    public static Transform Move(this Transform trans, Vector3 v)
    {
        // Adds v to the world position. For example, MoveX(2) on a transform at (1, 1, 1) gives
        // (3, 1, 1).
        trans.position += v;

        return trans;
    }

    public static Transform MoveX(this Transform trans, float x)
    {
        trans.position += new Vector3(x, 0, 0);

        return trans;
    }

    public static Transform MoveY(this Transform trans, float y)
    {
        trans.position += new Vector3(0, y, 0);

        return trans;
    }

    public static Transform MoveZ(this Transform trans, float z)
    {
        trans.position += new Vector3(0, 0, z);

        return trans;
    }

    #endregion

    #region Local Move

    public static Transform LocalMove(this Transform trans, Vector3 v)
    {
        // Offsets are in the parent's space because localPosition is relative to the parent;
        // without a parent this matches Move.
        trans.localPosition += v;

        return trans;
    }

    public static Transform LocalMoveX(this Transform trans, float x)
    {
        trans.localPosition += new Vector3(x, 0, 0);

        return trans;
    }

    public static Transform LocalMoveY(this Transform trans, float y)
    {
        trans.localPosition += new Vector3(0, y, 0);

        return trans;
    }

    public static Transform LocalMoveZ(this Transform trans, float z)
    {
        trans.localPosition += new Vector3(0, 0, z);

        return trans;
    }

    #endregion


    public static Transform SetScale(this Transform trans, float scale)
    {
        // Uniform scale: SetScale(2) gives localScale (2, 2, 2), and 0 collapses the object to a
        // point.
        trans.localScale = scale * Vector3.one;

        return trans;
    }

    public static Transform SetScale(this Transform trans, Vector3 scale)
    {
        trans.localScale = scale;

        return trans;
    }

    public static Transform SetForward(this Transform trans, Vector3 forward)
    {
        // Assigning forward rotates the transform so its z axis points along the given vector.
        trans.forward = forward;

        return trans;
    }

    ///////////////////////////////// Euler Angles /////////////////////////

    public static Transform SetEulerAngles(this Transform trans, Vector3 eulerAngles)
    {
        // eulerAngles is world rotation, while SetLocalEulerAngles below sets rotation relative to
        // the parent.
        trans.eulerAngles = eulerAngles;

        return trans;
    }

    public static Transform SetLocalEulerAngles(this Transform trans, Vector3 eulerAngles)
    {
        trans.localEulerAngles = eulerAngles;

        return trans;
    }

    ////////////////////////////// Reset ////////////////////////////////

    /// <summary>
    /// 设置父对象并重置transform
    /// </summary>
    public static Transform SetParentAndReset(this Transform trans, Transform parent)
    {
        // Parent is assigned first because Transform.parent keeps the world pose by rewriting
        // local values. The three local writes then snap the object onto the parent's origin with
        // no rotation and unit scale. Pool.RecycleGO relies on this when it parks objects under
        // the pool.
        trans.parent = parent;

        trans.localPosition = Vector3.zero;
        trans.localEulerAngles = Vector3.zero;
        trans.localScale = Vector3.one;

        return trans;
    }

    public static Transform Reset(this Transform trans)
    {
        // Detaching first makes the world position and rotation writes absolute, and with no
        // parent the unit localScale is also unit world scale.
        trans.parent = null;

        trans.position = Vector3.zero;
        trans.rotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        
        return trans;
    }

    public static Transform ResetParent(this Transform trans)
    {
        // Detaches only; because parent assignment keeps the world pose, the object stays where it
        // was in world space.
        trans.parent = null;

        return trans;
    }

    public static Transform ResetPos(this Transform trans)
    {
        trans.position = Vector3.zero;

        return trans;
    }

    public static Transform ResetLocalPos(this Transform trans)
    {
        trans.localPosition = Vector3.zero;

        return trans;
    }

    public static Transform ResetScale(this Transform trans)
    {
        trans.localScale = Vector3.one;

        return trans;
    }

    public static Transform ResetEulerAngles(this Transform trans)
    {
        // Zeroes world rotation; under a rotated parent, the local angles will not be zero
        // afterwards.
        trans.eulerAngles = Vector3.zero;

        return trans;
    }

    public static Transform ResetLocalEulerAngles(this Transform trans)
    {
        trans.localEulerAngles = Vector3.zero;

        return trans;
    }

    /////////////////////////////// Typical Locate //////////////////////
    
    public static Transform FindInChildren(this Transform trans, string name)
    {
        // Find checks this transform's direct children (or a slash path) first. On a miss, it
        // recurses into each child in index order and returns the first hit, or null. At each
        // level, a direct child match wins over a deeper one.
        Transform child = trans.Find(name);

        if (child)
        {
            return child;
        }
        else
        {
            for (int i = 0, count = trans.childCount; i < count; i++)
            {
                child = trans.GetChild(i).FindInChildren(name);
                if (child)
                {
                    return child;
                }
            }

            return null;
        }
    }

    public static bool HasParent(this Transform trans)
    {
        return trans.parent != null;
    }

    //////////////////////////// Children //////////////////////

    public static List<Transform> GetFirstGenChildren(this Transform trans)
    {
        // Only direct children in sibling order are returned, without grandchildren; a transform
        // with no children gives an empty list.
        var returnList = new List<Transform>();

        for (int i = 0, count = trans.childCount; i < count; i++)
        {
            returnList.Add(trans.GetChild(i));
        }

        return returnList;
    }
}
