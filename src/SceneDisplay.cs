/*
 * Titles a scene panel and inits each LevelDisplay with the scene id and its array index, wiring
 * its event target and click callback.
 */
using System;
using UnityEngine;

public class SceneDisplay : MonoBehaviour
{
	public LevelDisplay[] levels;
	public UILabel title;

	public void Init(int id, string sceneName, UIEventListener target, Action<int, int> onClickLevel)
	{
		title.SetText(sceneName);

		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].Init(id, i);
			levels[i].GetComponent<EventTransmiter>().target = target;
			levels[i].onClickLevel = onClickLevel;
		}
	}
}
