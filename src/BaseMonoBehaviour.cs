/*
 * Caches the GameObject and Transform once in Awake for subclasses to reuse.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour
{
    protected GameObject mGO;
    protected Transform mTrans;

	protected virtual void Awake()
	{
        mGO = gameObject;
        mTrans = transform;
	}
}
