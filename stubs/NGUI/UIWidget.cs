// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UILabel, UITexture) and their helpers: they hold what is set on them (depth excepted) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	Material mMat;
	Texture mTex;

	public bool fillGeometry = true;
	[System.NonSerialized] public bool mChanged = true;
	[System.NonSerialized] public UIGeometry geometry = new UIGeometry();
	[System.NonSerialized] public UIDrawCall drawCall;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; mChanged = true; } }
	public int width { get { return mWidth; } }
	public int height { get { return mHeight; } }
	public int depth { set { } }

	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Texture mainTexture { get { return mTex; } set { mTex = value; mChanged = true; } }

	// No atlas material here, so a widget without one reports NGUI's usual UI shader.
	public virtual Shader shader {
		get {
			Material m = material;
			return m != null ? m.shader : Shader.Find("Unlit/Transparent Colored");
		}
	}

	protected virtual void Awake () { }

	public void SetDimensions (int w, int h) {
		mWidth = w;
		mHeight = h;
		mChanged = true;
	}

	// There is no art to measure, so the size stays as set.
	public virtual void MakePixelPerfect () { }
}

public class UIBasicSprite : UIWidget {
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite {
	string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; mChanged = true; } }

	// No atlas art exists: the named sprite reports the widget's current size.
	public UISpriteData GetAtlasSprite () {
		if (string.IsNullOrEmpty(mSpriteName)) return null;
		UISpriteData sd = new UISpriteData();
		sd.width = width;
		sd.height = height;
		return sd;
	}
}

public class UILabel : UIWidget {
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; mChanged = true; } }
}

public class UITexture : UIWidget {
}

public class UISpriteData {
	public int width;
	public int height;
}

public class UIGeometry {
	public List<Vector3> verts = new List<Vector3>();
	public List<Vector2> uvs = new List<Vector2>();
	public List<Color> cols = new List<Color>();

	// Nothing is drawn, so there is nothing to move into panel space.
	public void ApplyTransform (Matrix4x4 widgetToPanel, bool generateNormals = true) { }
}

public class UIDrawCall : MonoBehaviour {
	public int renderQueue;
}

public class UIPanel : MonoBehaviour {
	public Vector4 baseClipRegion;
}

public class UIProgressBar : MonoBehaviour {
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
