/*
 * Serves as the base for camera image effects: it turns the effect off on hardware without
 * image-effect or render-texture support, and it caches the material built from the effect's
 * shader.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
public class MyImageEffectBase : MonoBehaviour {
	
	protected void Start () {
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures) {
			enabled = false;
		}
	}

	/// <summary>
	/// Returns null for a missing or unsupported shader. It reuses the passed material when it
	/// already uses this shader, and otherwise creates one marked DontSave so it is not written
	/// into the scene.
	/// </summary>
	protected Material CheckShaderAndCreateMaterial (Shader shader, Material material) {
		if (shader == null || !shader.isSupported) {
			return null;
		}

		if (material != null && material.shader == shader) {
			return material;
		}
		
		material = new Material (shader);
		material.hideFlags = HideFlags.DontSave;

		return material;
	}
}
