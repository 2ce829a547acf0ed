/*
 * Rating popup that scales its panel in on enable; Rate records the rating, opens the platform
 * rating and closes, and Back hides it and runs onBack.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UIRate : MonoBehaviour
{
    public Transform panel;

    public Action onBack;

    private void OnEnable()
    {
        panel.DOScaleBig(0.4f);
    }

    public void Rate()
    {
        if (PrefsManager.Instance)
        {
            PrefsManager.Instance.Rated();
        }
        Platform.Rating();
        Back();
    }

    public void Back()
    {
        gameObject.Active(false);
        onBack.ExecuteAction();
    }
}
