/*
 * Each frame, just before this object's renderer draws, copies the render queue of the bound
 * widget's draw call onto the renderer's material, so the object sorts with that widget's panel.
 */
using UnityEngine;

/// <summary>
/// 绑定UIWidget的RenderQueue到RenderObject的Material(非UI物体使用Particle材质时需要绑定RenderQueue到当前UIWidget的Panel层级)
/// </summary>
public class BindRenderQueueToWidget : MonoBehaviour
{
    public UIWidget bindTarget;

    private Renderer mRenderer;

    private Material mMate;

    private int mRenderQueue;

    private void Start()
    {
        mRenderer = renderer;
        // Reading material gives this renderer its own material instance, so the queue change
        // leaves other renderers sharing the asset untouched.
        mMate = mRenderer.material;
    }

    private void OnWillRenderObject()
    {
        if (!bindTarget || !bindTarget.drawCall || !mRenderer || !mMate)
            return;

        mRenderQueue = bindTarget.drawCall.renderQueue;
        mMate.renderQueue = mRenderQueue;
    }
}
