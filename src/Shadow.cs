/*
 * Fakes a soft shadow by pairing an orthographic camera with a projector on one hidden object. The
 * camera draws caster layers into a white render texture, and a replacement shader paints every
 * caster in the global _ShadowBrightness colour. The projector then multiplies that texture onto
 * receiver layers. OnEnable builds all of this, OnDisable destroys it, and LateUpdate keeps the
 * rig centred on target.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	private const string SHADOW_SHADER = "Shader \"Hidden/ShadowMat\" {\n\t\t\tProperties {\n\t\t\t\t_ShadowBrightness (\"_ShadowBrightness\", Color) = (0,0,0,0)\n\t\t\t}\n\t\t\tSubShader {\n\t\t\t\tPass {\n\t\t\t\t\tCull Off ZWrite Off\n\t\t\t\t\tColor [_ShadowBrightness]\n\t\t\t\t}\n\t\t\t}\n\t\t\tFallback off\n\t}";

	private const string PROJECTOR_SHADER = "Shader \"Hidden/ShadowProjectorMultiply\" { \n\t\tProperties {\n\t\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n\t\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\n\t\t}\n\t\tSubshader {\n\t\t\tPass {\n\t\t\t\tZWrite off\n\t\t\t\tOffset -1, -1\n\t\t\t\tFog { Color (1, 1, 1) }\n\t\t\t\tColorMask RGB\n\t\t\t\tBlend DstColor Zero\n\t\t\t\tSetTexture [_ShadowTex] {\n\t\t\t\t\tcombine texture, ONE - texture\n\t\t\t\t\tMatrix [_Projector]\n\t\t\t\t}\n\t\t\t\tSetTexture [_FalloffTex] {\n\t\t\t\t\tconstantColor (1,1,1,0)\n\t\t\t\t\tcombine previous lerp (texture) constant\n\t\t\t\t\tMatrix [_ProjectorClip]\n\t\t\t\t}\n\t\t\t}\n\t\t}\n\t}";

	private const string PROJECTOR_NO_FALL_OFF_SHADER = "Shader \"Hidden/ShadowProjectorMultiply\" { \n\t\tProperties {\n\t\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n\t\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\n\t\t}\n\t\tSubshader {\n\t\t\tPass {\n\t\t\t\tZWrite off\n\t\t\t\tOffset -1, -1\n\t\t\t\tFog { Color (1, 1, 1) }\n\t\t\t\tColorMask RGB\n\t\t\t\tBlend DstColor Zero\n\t\t\t\tSetTexture [_ShadowTex] {\n\t\t\t\t\tcombine texture, ONE - texture\n\t\t\t\t\tMatrix [_Projector]\n\t\t\t\t}\n\t\t\t}\n\t\t}\n\t}";

	[Range(0f, 1f)]
	public float brightness = 0.5f;

	public float viewSize = 2.5f;

	public float shadowDistance = 10f;

	public int textureSize = 512;

	public bool useBlur;

	public Vector3 lightEulerAngles = new Vector3(50f, -50f, 0f);

	public LayerMask shadowCasterLayer;

	public LayerMask shadowReceiverLayer;

	public Texture fallOffTex;

	public Material shadowMat;

	public Material projectorMat;

	public Material projectorNoFallOffMat;

	public Camera shadowCamera;

	public Projector shadowProjector;

	public Transform shadowProjectorTrans;

	public Transform target;

	private RenderTexture mShadowMap;

	/// <summary>
	/// Builds a material from the embedded shader source only when none is assigned. The hide flags
	/// keep it out of the hierarchy and out of saved scenes.
	/// </summary>
	private Material mShadowMat
	{
		get
		{
			if (!shadowMat)
			{
				shadowMat = new Material(SHADOW_SHADER);
				shadowMat.shader.hideFlags = HideFlags.HideAndDontSave;
				shadowMat.hideFlags = HideFlags.HideAndDontSave;
			}
			return shadowMat;
		}
	}

	private Material mProjectorMat
	{
		get
		{
			if (!projectorMat)
			{
				projectorMat = new Material(PROJECTOR_SHADER);
				projectorMat.shader.hideFlags = HideFlags.HideAndDontSave;
				projectorMat.hideFlags = HideFlags.HideAndDontSave;
			}
			return projectorMat;
		}
	}

	private Material mProjectorNoFallOffMat
	{
		get
		{
			if (!projectorNoFallOffMat)
			{
				projectorNoFallOffMat = new Material(PROJECTOR_NO_FALL_OFF_SHADER);
				projectorNoFallOffMat.shader.hideFlags = HideFlags.HideAndDontSave;
				projectorNoFallOffMat.hideFlags = HideFlags.HideAndDontSave;
			}
			return projectorNoFallOffMat;
		}
	}

	private void OnEnable()
	{
		// Small phones skip the shadow entirely by deactivating this object before anything is
		// allocated.
		if (Phone.IsLittlePhone)
		{
			gameObject.Active(false);
			return;
		}
		// Removes caster bits from the receiver mask so casters never receive their own shadow.
		// For example, receivers 0b0110 and casters 0b0100 give 0b0010.
		shadowReceiverLayer = (int)shadowReceiverLayer & ~(int)shadowCasterLayer;
		// Depth 0 means no depth buffer. The ARGB1555 format is used only where the platform
		// supports it.
		mShadowMap = new RenderTexture(textureSize, textureSize, 0);
		if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555))
		{
			mShadowMap.format = RenderTextureFormat.ARGB1555;
		}
		mShadowMap.hideFlags = HideFlags.HideAndDontSave;
		mShadowMap.name = "_Shadowmap";
		mShadowMap.useMipMap = false;
		GameObject projectorGO = new GameObject("_ShadowProjector");
		projectorGO.hideFlags = HideFlags.HideAndDontSave;
		shadowProjectorTrans = projectorGO.transform;
		shadowProjectorTrans.eulerAngles = lightEulerAngles;
		shadowCamera = projectorGO.AddComponent<Camera>();
		// The white clear colour leaves receivers unchanged where no caster was drawn, because the
		// projector multiplies by the texture.
		shadowCamera.clearFlags = CameraClearFlags.SolidColor;
		shadowCamera.backgroundColor = Color.white;
		shadowCamera.cullingMask = (int)shadowCasterLayer;
		shadowCamera.orthographic = true;
		shadowCamera.aspect = 1f;
		shadowCamera.renderingPath = RenderingPath.VertexLit;
		shadowCamera.targetTexture = mShadowMap;
		shadowCamera.orthographicSize = viewSize;
		// The near plane is negative, so the capture box is centred on the object: viewSize 2.5
		// gives a 5 by 5 by 5 box.
		shadowCamera.nearClipPlane = -viewSize;
		shadowCamera.farClipPlane = viewSize;
		if (useBlur)
		{
			shadowCamera.gameObject.AddComponent<ShadowBlur>();
		}
		// A null tag replaces every caster's shader with the flat shadow shader.
		shadowCamera.SetReplacementShader(mShadowMat.shader, null);
		Material material;
		// When a falloff texture is assigned, the material with the extra falloff stage is chosen,
		// so the shadow fades along the projection.
		if (fallOffTex)
		{
			material = mProjectorMat;
			material.SetTexture("_FalloffTex", fallOffTex);
		}
		else
		{
			material = mProjectorNoFallOffMat;
		}
		material.shader.hideFlags = HideFlags.HideAndDontSave;
		material.hideFlags = HideFlags.HideAndDontSave;
		material.SetTexture("_ShadowTex", mShadowMap);
		shadowProjector = projectorGO.AddComponent<Projector>();
		shadowProjector.orthographic = true;
		// The projector ignores every layer outside the receiver mask.
		shadowProjector.ignoreLayers = ~(int)shadowReceiverLayer;
		shadowProjector.material = material;
		shadowProjector.orthoGraphicSize = viewSize;
		// With the defaults, near is -0.5 and far is -0.5 + 10 = 9.5. The projector reaches
		// slightly behind its origin and 9.5 units ahead.
		shadowProjector.nearClipPlane = -viewSize * 0.2f;
		shadowProjector.farClipPlane = shadowProjector.nearClipPlane + shadowDistance;
		// The replacement shader reads this global colour. A brightness of 0.5 paints casters mid
		// grey, which halves the receiver colour under the shadow.
		Shader.SetGlobalColor("_ShadowBrightness", new Color(brightness, brightness, brightness));
	}

	private void OnDisable()
	{
		// Destroys the rig and the render texture, then clears the fields so the next OnEnable can
		// rebuild cleanly.
		if (shadowProjectorTrans)
		{
			Object.DestroyImmediate(shadowProjectorTrans.gameObject);
			shadowProjectorTrans = null;
		}
		shadowCamera = null;
		shadowProjector = null;
		if (mShadowMap)
		{
			Object.DestroyImmediate(mShadowMap);
			mShadowMap = null;
		}
	}

	private void LateUpdate()
	{
		if (target)
		{
			// Runs after movement in Update, so the shadow follows the target within the same
			// frame.
			shadowProjectorTrans.position = target.position;
		}
	}
}
