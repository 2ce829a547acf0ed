/*
 * Gives a pressed button tweened feedback. On press it can play a click sound, shrink widget (or
 * this transform) to scale and tint bg; on release it tweens both back. Sprites with the Light Add
 * shader rest at gray and brighten to lightColor; others rest at white and change to color.
 */
using UnityEngine;
using DG.Tweening;

public class MyUIButton : MonoBehaviour
{
    public Color color = Color.gray;//按下时的主颜色
    public float scale = 0.9f;
    public Transform widget;
    public bool useScale;
    public float colorDuration = 0.2f;
    public float scaleDuration = 0.1f;
    public bool ignoreTimeScale;
    public bool useColor = true;
    public UIBasicSprite bg;
    public bool useSound;
    public bool isSound2;

    Tweener mTweenColor, mTweenScale;

    bool useLightAdd = true;
    Color lightColor = new Color(0.7f, 0.7f, 0.7f, 1);
    void Awake()
    {
        // An unassigned bg is looked up among the children first; with none there is no colour
        // to change.
        AutoSet();
        // useLightAdd is fixed here from bg's shader, so a bg assigned or reshaded later keeps the
        // mode chosen now.
        useLightAdd = bg && bg.shader.name.Equals("Unlit/Transparent Colored Light Add");
    }
    void OnEnable()
    {
        // OnDisable can kill tweens midway, so the rest colour and unit scale are snapped back
        // here for the next time the button is enabled.
        if (bg)
        {
            if (useLightAdd)
                bg.color = Color.gray;
            else
                bg.color = Color.white;
        }
        if (widget)
        {
            widget.SetScale(1);
        }
    }
    void Start()
    {
        AutoSet();
    }

    void OnDisable()
    {
        Tools.KillTweens(mTweenColor, mTweenScale);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (this.useSound)
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlaySound(isSound2 ? Audio.BUTTON2 : Audio.BUTTON1);
                }
            }
            DOTweenScale(scale);
            if (useLightAdd)
                DOTweenColor(lightColor);
            else
                DOTweenColor(color);
        }
        else
        {
            DOTweenScale(1);
            if (useLightAdd)
                DOTweenColor(Color.gray);
            else
                DOTweenColor(Color.white);
        }
    }

    void AutoSet()
    {
        if (useColor && !bg)
        {
            bg = GetComponentInChildren<UIBasicSprite>();
        }
    }

    void DOTweenColor(Color color)
    {
        if (useColor && bg)
        {
            // Killing the previous tween first stops a release tween and a press tween from
            // driving the colour at the same time.
            Tools.KillTweens(mTweenColor);
            mTweenColor = bg.DOColor(color, colorDuration);
            // SetUpdate(true) runs the tween on unscaled time, so it still plays while
            // Time.timeScale is 0.
            if (ignoreTimeScale)
                mTweenColor.SetUpdate(true);
        }
    }

    void DOTweenScale(float scale)
    {
        // The scale parameter hides the field of the same name: OnPress passes the field on press
        // and 1 on release.
        if (useScale)
        {
            Tools.KillTweens(mTweenScale);
            if (widget)
                mTweenScale = widget.DOScale(scale, scaleDuration);
            else
                mTweenScale = transform.DOScale(scale, scaleDuration);
            if (ignoreTimeScale)
                mTweenScale.SetUpdate(true);
        }
    }
}
