// Stand-in for Unity's cameras and drawing calls (UnityEngine: Camera, Projector, Graphics, GL, Gizmos, StaticBatchingUtility): nothing is drawn; they hold what is set, and Camera projects points plainly.
using System;

namespace UnityEngine {
	/// <summary>
	/// Camera takes its pixel size from its target texture, or else from the screen, and derives
	/// its aspect and WorldToScreenPoint from that size.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2 }

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0 }

	[Flags]
	public enum DepthTextureMode { Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour {
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public int cullingMask = -1;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public bool useOcclusionCulling = true;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture;
		public DepthTextureMode depthTextureMode;
		public Matrix4x4 projectionMatrix;
		float mAspect;

		public int pixelWidth {
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public int pixelHeight {
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public float aspect {
			get { return mAspect > 0f ? mAspect : (float)pixelWidth / pixelHeight; }
			set { mAspect = value; }
		}

		public void ResetAspect() { mAspect = 0f; }

		public void ResetWorldToCameraMatrix() { }

		/// <summary>
		/// Here this sets the identity matrix; Unity instead makes the projection follow the
		/// camera's own field of view and clip planes again.
		/// </summary>
		public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }

		public void SetReplacementShader(Shader shader, string replacementTag) { }

		// Half the view's height at distance z in front of the camera.
		float HalfHeight(float z) {
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.InverseTransformPoint(position);
			float h = HalfHeight(p.z);
			return new Vector3((p.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (p.y / h + 1f) * 0.5f * pixelHeight, p.z);
		}
	}

	public class Projector : Behaviour {
		public bool orthographic;
		public float orthoGraphicSize = 10f;
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public int ignoreLayers;
		public Material material;
	}

	public class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
	}

	public class GL {
		public static void SetRevertBackfacing(bool revertBackFaces) { }
	}

	public class Gizmos {
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class StaticBatchingUtility {
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
