/*
 * Press swaps this object's UITexture to the assigned texture, and Revert restores the one
 * captured in Start, resizing it pixel-perfect each time.
 */
using UnityEngine;

public class TextureChangeBtn : MonoBehaviour
{
  private UITexture mTex;

  private Texture mOrigin;

  public Texture change;

  private void Start()
  {
    mTex = GetComponent<UITexture>();
    mOrigin = mTex.mainTexture;
  }

  public void Press()
  {
    mTex.mainTexture = change;
    mTex.MakePixelPerfect();
  }

  public void Revert()
  {
    mTex.mainTexture = mOrigin;
    mTex.MakePixelPerfect();
  }
}
