/*
 * A widget whose geometry is fixed in Awake: four vertices on the x axis at 1 to 4, so they
 * enclose no area, with corner UVs and white colours, a 0 by 0 texture and no material.
 * Assignments to mainTexture and material are ignored.
 */
using UnityEngine;

public class UIInvisibleWidget : UIWidget
{
    Texture2D mTexture;

    protected override void Awake()
    {
        base.Awake();

        this.mTexture = new Texture2D(0, 0);
        this.mChanged = false;
        this.fillGeometry = false;

        this.geometry.verts.Add(new Vector3(1f, 0, 0));
        this.geometry.verts.Add(new Vector3(2f, 0, 0));
        this.geometry.verts.Add(new Vector3(3f, 0, 0));
        this.geometry.verts.Add(new Vector3(4f, 0, 0));

        this.geometry.ApplyTransform(Matrix4x4.identity, false);

        this.geometry.uvs.Add(Vector2.zero);
        this.geometry.uvs.Add(Vector2.up);
        this.geometry.uvs.Add(Vector2.one);
        this.geometry.uvs.Add(Vector2.right);

        // One colour per vertex, to match the four vertices and four UVs.
        for (int i = 0; i < 4; i++)
        {
            this.geometry.cols.Add(Color.white);
        }
    }

    public override Texture mainTexture
    {
        get { return this.mTexture; }
        set { }
    }

    public override Material material
    {
        get { return null; }
        set { }
    }
}
