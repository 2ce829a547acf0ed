/*
 * Exit confirmation popup: scales in on enable, quits on yes, closes on back.
 */
using UnityEngine;

public class UIExit : MonoBehaviour
{
  public Transform panel;

  private void OnEnable()
  {
    panel.DOScaleBig(0.4f);
  }

  public void OnBtnYesClick()
  {
    Application.Quit();
  }

  public void Back()
  {
    gameObject.Active(false);
  }
}
