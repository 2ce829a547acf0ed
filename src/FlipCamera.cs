/*
 * Mirrors a camera's image horizontally while enabled, by flipping the projection's x axis each
 * frame and reversing back-face culling during rendering.
 */
using UnityEngine;

public class FlipCamera : MonoBehaviour {
	private Camera mCam;
	private Matrix4x4 mMat;
	private bool mIsEnabled;

	void Awake () {
		mCam = GetComponent<Camera>();
		mMat = Matrix4x4.Scale (new Vector3 (-1, 1, 1));
	}

	/// <summary>
	/// The matrices are reset before the scale is applied, so the flip never builds up across
	/// frames; applying it a second time would undo the mirror.
	/// </summary>
	void OnPreCull () {
		if (mIsEnabled) {
			mCam.ResetWorldToCameraMatrix ();
			mCam.ResetProjectionMatrix ();
			mCam.projectionMatrix *= mMat;
		}
	}

	void OnPreRender () {
		if (mIsEnabled) {
			// Mirroring reverses triangle winding, so culling is inverted here and restored in
			// OnPostRender.
			GL.SetRevertBackfacing (true);
		}
	}

	void OnPostRender () {
		if (mIsEnabled) {
			GL.SetRevertBackfacing (false);
		}
	}

	/// <summary>
	/// Disabling resets the matrices at once instead of waiting for the next frame.
	/// </summary>
	public void Enable (bool flag)
	{
		if (!flag) {
			mCam.ResetWorldToCameraMatrix ();
			mCam.ResetProjectionMatrix ();
		}
		mIsEnabled = flag;
	}
}
