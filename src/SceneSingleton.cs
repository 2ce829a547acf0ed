/*
 * Keeps the first instance of T to wake as the shared Instance and runs InitOnAwake for it alone.
 * Unlike GlobalSingleton, it does not call DontDestroyOnLoad, so the instance is bound to its
 * scene. Later duplicates go to Tools.Destroy, and the static is cleared when the winner is
 * destroyed.
 */
using UnityEngine;

public class SceneSingleton<T> : BaseMonoBehaviour where T : SceneSingleton<T>
{
	private static SceneSingleton<T> _instance;

	public static T Instance
	{
        get
        {
            return _instance ? _instance as T : null;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (!_instance)
		{
            _instance = this;
			InitOnAwake();
        }
		else if (_instance != this)
		{
			Debug.LogWarning("There is more than one instance of Singleton of type \"" + typeof(T) + "\". Keeping the first one. Destroying the others.");
            Tools.Destroy(mGO);
        }
    }

	protected virtual void InitOnAwake() {}

	/// <summary>
	/// This runs for destroyed duplicates too; only the instance that won clears the static.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
