/*
 * Asks the attached camera to render depth and depth-normals textures in Awake, in the editor as
 * well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GetDepthTex : MonoBehaviour
{
	void Awake()
	{
		camera.depthTextureMode |= DepthTextureMode.Depth;

		camera.depthTextureMode |= DepthTextureMode.DepthNormals;
	}
}
