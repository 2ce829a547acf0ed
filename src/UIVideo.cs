/*
 * Store-style popup that scales its panel in on unscaled time and hides itself in Back.
 */
using DG.Tweening;
using UnityEngine;

public class UIVideo : MonoBehaviour
{
	public Transform panel;

	void OnEnable()
	{
		panel.DOScaleBig(0.4f).SetUpdate(true);
	}

	public void Back()
	{
		if (UIManager.Instance)
		{
		}

		gameObject.Active(false);
	}
}
