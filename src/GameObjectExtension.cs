/*
 * Chainable GameObject helpers that return the same object so calls can be strung together:
 * activation, layer, static flags, collider toggling, tag checks, and adding a child from a prefab
 * loaded by path.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static GameObject Active(this GameObject go, bool active = true)
    {
        // SetActive is called only when the state actually differs.
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
        return go;
    }
    public static GameObject SetLayer(this GameObject go, int layer)
    {
        go.layer = layer;
        return go;
    }
    public static GameObject Reset(this GameObject go)
    {
        // Activates the object first, then resets its transform through the Transform extension.
        go.Active(true).transform.Reset();
        return go;
    }
    public static GameObject ToStatic(this GameObject go, bool staticState)
    {
        go.isStatic = staticState;
        return go;
    }
    public static GameObject ToStaticAll(this GameObject go, bool staticState)
    {
        go.isStatic = staticState;
        Transform trans = go.transform;
        for (int i = 0, l = trans.childCount; i < l; i++)
        {
            // Recurses depth first, so every descendant gets the same static flag.
            ToStaticAll(trans.GetChild(i).gameObject, staticState);
        }
        return go;
    }
    public static GameObject EnableCollider(this GameObject go, bool enabled)
    {
        go.collider.enabled = enabled;
        return go;
    }
    public static bool IsTagOf(this GameObject go, string tag)
    {
        // A null or empty tag returns false without reading go.tag.
        return !string.IsNullOrEmpty(tag) && tag.Equals(go.tag);
    }
    public static GameObject AddChild(this GameObject go, string resPath)
    {
        // The prefab is loaded by path through ResCenter and instantiated under go by
        // NGUITools.AddChild.
        return NGUITools.AddChild(go, ResCenter.LoadPrefab(resPath));
    }
}
