/*
 * Provides chainable helpers on Unity components for toggling the GameObject or collider, tag
 * checks, adding children, and driving every UITweener attached to the same object. PlayTween and
 * ResetTween act on all tweeners together, so they start and stop as a group.
 */
using UnityEngine;

public static class ComponentExtension
{
	/// <summary>
	/// SetActive is only called when the state really changes. The component is returned so calls
	/// can be chained.
	/// </summary>
	public static T ActiveGO<T>(this T com, bool active = true) where T : Component
	{
		var go = com.gameObject;
		if (go.activeSelf != active)
		{
			go.SetActive(active);
		}

		return com;
	}

	/// <summary>
	/// Writes through the legacy collider shortcut and returns the component for chaining.
	/// </summary>
	public static T EnableCollider<T>(this T com, bool enabled) where T : Component {
		com.collider.enabled = enabled;

		return com;
	}

	public static GameObject AddChild (this Component com, GameObject prefab) {
		return NGUITools.AddChild (com.gameObject, prefab);
	}

	/// <summary>
	/// Hands the path to the GameObject overload of AddChild.
	/// </summary>
	public static GameObject AddChild (this Component com, string resPath) {
		return com.gameObject.AddChild (resPath);
	}

	/// <summary>
	/// A null or empty tag gives false before any comparison is made.
	/// </summary>
	public static bool IsTagOf (this Component com, string tag)
	{
		return !string.IsNullOrEmpty(tag) && tag.Equals(com.tag);
	}

	public static bool IsGOActive (this Component com) {
		return com.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Each tweener is enabled, rewound and played forward, so a tween that is already running
	/// restarts from its start value.
	/// </summary>
	public static void PlayTween (this Component com, bool ignoreTimeScale = false) {
		var tweens = com.GetComponents<UITweener>();
		if (tweens != null) {
			for (int i = 0; i < tweens.Length; i++) 
			{
				tweens[i].enabled = true;
				tweens[i].ignoreTimeScale = ignoreTimeScale;
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}
		}
	}

	/// <summary>
	/// Rewinds each tweener and then disables it, leaving the object at its starting pose.
	/// </summary>
	public static void ResetTween (this Component com) {
		var tweens = com.GetComponents<UITweener>();
		if (tweens != null)
		{
			for (int i = 0; i < tweens.Length; i++) 
			{
				tweens[i].ResetToBeginning ();
				tweens[i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Only direct children are searched, in child order; the object itself and deeper descendants
	/// are skipped. Returns the first match, or null if none is found.
	/// </summary>
	public static T GetComponentInChild<T> (this Component com) where T : Component {
		Transform t = com.transform;
		T tmp;
		for (int i = 0, max = t.childCount; i < max; i++) {
			tmp = t.GetChild (i).GetComponent<T> ();
			if (tmp) {
				return tmp;
			}
		}

		return default(T);
	}
}
