/*
 * Loads GameMain's target level; on first loading it waits 0.6 s with loading moved to Y -10.
 * CloseLoading destroys this object.
 */
using UnityEngine;

public class LoadManager : SceneSingleton<LoadManager>
{
	public Transform loading;

	private void Start()
	{
		GameMain.Instance.TryChangeFirstLoading();

		if (GameMain.Instance.isFirstLoading)
		{
			loading.SetLocalPosY(-10);
			Invoke("LoadLevel", 0.6f);
		}
		else
		{
			LoadLevel();
		}
	}

	private void LoadLevel()
	{
		Application.LoadLevel(GameMain.Instance.targetLevel);
	}

	public void CloseLoading()
	{
		Destroy(gameObject);
	}
}
