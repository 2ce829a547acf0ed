// Stand-in for Unity's renderers, materials, shaders and textures (UnityEngine): nothing is drawn; they hold what is set on them, but material and shader property values are dropped.
using System.Collections.Generic;

namespace UnityEngine {
	public enum FilterMode { Bilinear = 1 }

	public enum RenderTextureFormat { ARGB32 = 0, ARGB1555 = 6, Default = 7 }

	public class Renderer : Component {
		public Material sharedMaterial;
		[System.NonSerialized] Material mInstance;

		// As in Unity, the first read makes the renderer its own copy of the shared material.
		public Material material {
			get {
				if (mInstance == null) {
					mInstance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial = mInstance;
				}
				return mInstance;
			}
			set { sharedMaterial = mInstance = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Shader : Object {
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		internal Shader(string shaderName) {
			name = shaderName;
		}

		public bool isSupported {
			get { return true; }
		}

		// Every shader is "found": there are no real ones here.
		public static Shader Find(string shaderName) {
			Shader s;
			if (!found.TryGetValue(shaderName, out s) || s == null) found[shaderName] = s = new Shader(shaderName);
			return s;
		}

		public static void SetGlobalColor(string propertyName, Color color) { }
	}

	public class Material : Object {
		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Material(Material source) {
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		// Unity 4's material from shader source text; only the shader's name is read from it.
		public Material(string contents) {
			int a = contents.IndexOf('"') + 1;
			shader = new Shader(a > 0 ? contents.Substring(a, contents.IndexOf('"', a) - a) : contents);
		}

		public void SetFloat(string propertyName, float value) { }
		public void SetColor(string propertyName, Color value) { }
		public void SetTexture(string propertyName, Texture value) { }
		public void SetVector(string propertyName, Vector4 value) { }
	}

	public class Texture : Object {
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture {
		public RenderTextureFormat format;
		public bool useMipMap;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) {
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) {
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
