/*
 * Plays a transition while the game is paused. Enabling it stops game time and slides a and b in
 * from opposite corners to the centre, then fires onMid. It then carries them on out the far side
 * and fires onComplete, restores time and hides itself. Every tween is set to update independently
 * of timeScale, so it still runs while timeScale is 0.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class UIAnim : MonoBehaviour
{
  public Action onMid;

  public Action onComplete;

  public float animTime = 0.6f;

  public Transform a;

  public Transform b;

  public Material scenePass;

  private Vector3 mPosA;

  private Vector3 mPosB;

  private bool mHasInit;

  private bool mIsOpen = true;

  private void OnEnable()
  {
    if (!mHasInit)
    {
      mHasInit = true;
      float scale = Mathf.Max(Phone.ScaledWidth / Phone.MAX, Phone.ScaledHeight / Phone.MIN);
      a.SetScale(scale);
      b.SetScale(scale);
      // The corner offsets are computed once, on first enable, from the screen-fit scale, and
      // later enables reuse them.
      mPosA = new Vector3(-1280f, 1280f, 0f) * scale;
      mPosB = new Vector3(1280f, -1280f, 0f) * scale;
      scenePass.SetVector("_ScreenPos", new Vector4(0.9561f, 1.1658f, 1f, 1f) * Phone.ScaledHeight / Phone.MIN);
    }
    mIsOpen = true;
    Time.timeScale = 0f;
    a.SetLocalPos(mPosA);
    b.SetLocalPos(mPosB);
    a.DOLocalMove(Vector3.zero, animTime).SetUpdate(true);
    b.DOLocalMove(Vector3.zero, animTime).SetUpdate(true).OnComplete(delegate
    {
      Tools.ExecuteAction(onMid);
      mIsOpen = false;
      DoBack();
    });
  }

  public void DoBack()
  {
    // mIsOpen starts true and is cleared only at the midpoint, so calls before then are ignored,
    // and a second call cannot start another exit.
    if (!mIsOpen)
    {
      mIsOpen = true;
      a.DOLocalMove(mPosB, animTime).SetUpdate(true).SetEase(Ease.InQuad);
      b.DOLocalMove(mPosA, animTime).SetUpdate(true).SetEase(Ease.InQuad)
        .OnComplete(delegate
        {
          Tools.ExecuteAction(onComplete);
          Time.timeScale = 1f;
          gameObject.Active(false);
        });
    }
  }
}
