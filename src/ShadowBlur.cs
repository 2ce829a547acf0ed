/*
 * Image effect added to the shadow camera that passes each rendered frame through a
 * Custom/BlurEffect material, or copies it plainly without that shader.
 */
using UnityEngine;

public class ShadowBlur : MonoBehaviour
{
	private Material mCurMat;

	private Material mMat
	{
		get
		{
			if (!mCurMat)
			{
				Shader shader = Shader.Find("Custom/BlurEffect");
				mCurMat = new Material(shader);
				mCurMat.hideFlags = HideFlags.HideAndDontSave;
			}
			return mCurMat;
		}
	}

	private void Start()
	{
		// Turns itself off if image effects are unsupported or if the found shader cannot run.
		enabled = SystemInfo.supportsImageEffects && (!mMat.shader || mMat.shader.isSupported);
	}

	private void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (mMat.shader)
		{
			Graphics.Blit(sourceTexture, destTexture, mMat);
		}
		else
		{
			Graphics.Blit(sourceTexture, destTexture);
		}
	}

	private void OnDisable()
	{
		if (mCurMat)
		{
			Object.DestroyImmediate(mCurMat);
		}
	}
}
