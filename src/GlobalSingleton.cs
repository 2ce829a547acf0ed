/*
 * Keeps the first instance of T to wake as the shared Instance and marks its GameObject to survive
 * scene loads; later duplicates are logged and passed to Tools.Destroy.
 */
using UnityEngine;

public class GlobalSingleton<T> : BaseMonoBehaviour where T : GlobalSingleton<T>
{
	private static GlobalSingleton<T> _instance;

	public static T Instance
	{
        get
        {
            return _instance ? _instance as T : null;
        }
    }

    protected override void Awake()
    {
        // base.Awake must run first so mGO is set before DontDestroyOnLoad or Tools.Destroy
        // receive it.
        base.Awake();

        if (!_instance)
		{
            _instance = this;
            DontDestroyOnLoad(mGO);
			InitOnAwake();
        }
		else if (_instance != this)
		{
			Debug.LogWarning("There is more than one instance of Singleton of type \"" + typeof(T) + "\". Keeping the first one. Destroying the others.");
            Tools.Destroy(mGO);
        }
    }
	
	protected virtual void InitOnAwake() {}

	protected virtual void OnApplicationQuit()
	{
		_instance = null;
	}
}
