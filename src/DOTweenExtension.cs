/*
 * Extension methods that build DOTween tweens for transforms, rigidbodies and NGUI widgets, mostly
 * by pushing the target to a start value and then tweening toward an end value, returning the
 * Tweener so callers can keep chaining settings. The Loop methods centre on the current position
 * and swing forever between +offset and -offset in yoyo mode. The list overloads create one tween
 * per element, staggered by multiplying the delay by the index. The OnStart and OnComplete
 * overloads for List<Tweener> attach a callback to whichever end of such a staggered list has the
 * smaller or larger delay.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public static class DOTweenExtension
{
    //以New结尾的动画
    public static Tweener DOScaleNew(this Transform trans, float start, float end, float duration)
    {
        // The start value goes through SetScale before DOScale is chained on its result, and
        // DOTween reads a tween's starting value when it begins playing, so the animation runs
        // from start rather than the scale before the call.
        return trans.SetScale(start).DOScale(end, duration);
    }
    public static Tweener DOScaleNew(this Transform trans, Vector3 start, Vector3 end, float duration)
    {
        return trans.SetScale(start).DOScale(end, duration);
    }
    public static Tweener DOLocalMoveNew(this Transform trans, Vector3 start, Vector3 end, float duration)
    {
        return trans.SetLocalPos(start).DOLocalMove(end, duration);
    }
    public static Tweener DOLocalMoveXYNew(this Transform trans, Vector3 start, Vector3 end, float duration)
    {
        // Only x and y move: the z components of start and end are ignored and the current local z
        // is kept for both ends. Example: local z 5, start (1,2,9), end (3,4,0) tweens from
        // (1,2,5) to (3,4,5).
        return trans.SetLocalPos(new Vector3(start.x, start.y, trans.localPosition.z)).DOLocalMove(new Vector3(end.x, end.y, trans.localPosition.z), duration);
    }
    public static Tweener DOLocalMoveXNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetLocalPosX(start).DOLocalMoveX(end, duration);
    }
    public static Tweener DOLocalMoveYNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetLocalPosY(start).DOLocalMoveY(end, duration);
    }
    public static Tweener DOLocalMoveZNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetLocalPosZ(start).DOLocalMoveZ(end, duration);
    }
    public static Tweener DOMoveNew(this Transform trans, Vector3 start, Vector3 end, float duration)
    {
        return trans.SetPos(start).DOMove(end, duration);
    }
    public static Tweener DOMoveXNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetPosX(start).DOMoveX(end, duration);
    }
    public static Tweener DOMoveYNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetPosY(start).DOMoveY(end, duration);
    }
    public static Tweener DOMoveZNew(this Transform trans, float start, float end, float duration)
    {
        return trans.SetPosZ(start).DOMoveZ(end, duration);
    }

    //Looping	
    public static Tweener DOOffsetLoop(this Transform trans, Vector3 offset, float duration, bool isLinear = false)
    {
        // The current world position is captured as the centre before moving, then the object is
        // placed at pos+offset and yoyos to pos-offset with infinite loops (-1). Example: pos y 1,
        // offset (0,0.5,0) swings between y 1.5 and 0.5, each leg taking duration.
        Vector3 pos = trans.position;
        return trans.SetPos(pos + offset).DOMove(pos - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetXLoop(this Transform trans, float offset, float duration, bool isLinear = false)
    {
        float x = trans.position.x;
        return trans.SetPosX(x + offset).DOMoveX(x - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetYLoop(this Transform trans, float offset, float duration, bool isLinear = false)
    {
        float y = trans.position.y;
        return trans.SetPosY(y + offset).DOMoveY(y - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetZLoop(this Transform trans, float offset, float duration, bool isLinear = false)
    {
        float z = trans.position.z;
        return trans.SetPosZ(z + offset).DOMoveZ(z - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    //刚体
    public static Tweener DOOffsetLoop(this Rigidbody body, Vector3 offset, float duration, bool isLinear = false)
    {
        // Same pattern as the Transform version, but reads and tweens the Rigidbody position
        // through DOTween's Rigidbody move shortcuts.
        Vector3 pos = body.position;
        return body.SetPos(pos + offset).DOMove(pos - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetXLoop(this Rigidbody body, float offset, float duration, bool isLinear = false)
    {
        float x = body.position.x;
        return body.SetPosX(x + offset).DOMoveX(x - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetYLoop(this Rigidbody body, float offset, float duration, bool isLinear = false)
    {
        float y = body.position.y;
        return body.SetPosY(y + offset).DOMoveY(y - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }
    public static Tweener DOOffsetZLoop(this Rigidbody body, float offset, float duration, bool isLinear = false)
    {
        float z = body.position.z;
        return body.SetPosZ(z + offset).DOMoveZ(z - offset, duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(isLinear ? Ease.Linear : Ease.InOutQuad);
    }


    /// <summary>
    /// Pops from half scale to full scale; OutBack overshoots past 1 before settling.
    /// </summary>
    public static Tweener DOScaleBig(this Transform trans, float duration = 0.4f)
    {
        return DOScaleNew(trans, 0.5f, 1f, duration).SetEase(Ease.OutBack);
    }
    public static Tweener DOScaleBig(this Transform trans, float start, float duration)
    {
        return DOScaleNew(trans, start, 1f, duration).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// Grows from zero to full scale; the delay is applied only when positive, so zero or negative
    /// values leave the tween undelayed.
    /// </summary>
    public static Tweener DOScaleOpen(this Transform trans, float duration, float delay = 0f, Ease ease = Ease.OutBack)
    {
        Tweener t = DOScaleNew(trans, 0f, 1f, duration).SetEase(ease);
        if (delay > 0f)
        {
            t.SetDelay(delay);
        }
        return t;
    }
    public static Tweener DOScaleClose(this Transform trans, float duration, float delay = 0f, Ease ease = Ease.InBack)
    {
        // Unlike DOScaleOpen, no start scale is set, so the shrink to zero begins from whatever
        // scale the transform has.
        Tweener t = trans.DOScale(0f, duration).SetEase(ease);
        if (delay > 0f)
        {
            t.SetDelay(delay);
        }
        return t;
    }
    public static Tweener DOColor(this UIWidget widget, Color color, float duration)
    {
        // A getter and setter closure over the widget lets DOTween.To animate the NGUI color
        // property generically.
        return DOTween.To(() => widget.color, x => widget.color = x, color, duration);
    }
    public static Tweener DOColor(this UIWidget widget, Color start, Color end, float duration)
    {
        widget.SetColor(start);
        return DOTween.To(() => widget.color, x => widget.color = x, end, duration);
    }
    public static Tweener DOAlpha(this UIWidget widget, float alpha, float duration)
    {
        return DOTween.To(() => widget.alpha, x => widget.alpha = x, alpha, duration);
    }
    public static Tweener DOAlpha(this UIWidget widget, float start, float end, float duration)
    {
        widget.SetAlpha(start);
        return DOTween.To(() => widget.alpha, x => widget.alpha = x, end, duration);
    }
    public static Tweener DOAlphaOpen(this UIWidget widget, float duration, float end = 0.7f)
    {
        // The default end is 0.7, not 1, so opening leaves the widget partly transparent unless
        // end is passed.
        widget.SetAlpha(0);
        return DOTween.To(() => widget.alpha, x => widget.alpha = x, end, duration);
    }
    public static Tweener DOAlphaClose(this UIWidget widget, float duration)
    {
        return DOTween.To(() => widget.alpha, x => widget.alpha = x, 0, duration).SetEase(Ease.InQuad);
    }
    public static Tweener DONumber(this UILabel label, int start, int end, float duration)
    {
        // The tween animates a captured local int and OnUpdate writes it to the label, so the
        // label changes only when updates run; Linear ease makes the count advance evenly over
        // duration.
        int val = start;
        return DOTween.To(() => val, x => val = x, end, duration)
                    .SetEase(Ease.Linear)
                    .OnUpdate(() => label.SetText(val));
    }
    public static Tweener DONumber(this UILabel label, int start, int end, float duration, string prefix)
    {
        int val = start;
        return DOTween.To(() => val, x => val = x, end, duration)
                    .SetEase(Ease.Linear)
                    .OnUpdate(() => label.SetText(prefix + val));
    }
    public static List<Tweener> DOScaleOpen<T>(this IList<T> list, float duration, float delay, Ease ease = Ease.OutBack) where T : Component
    {
        List<Tweener> tweeners = new List<Tweener>();
        // Element i waits delay*i: with delay 0.1 the third element (i=2) starts at 0.2s, and
        // index 0 gets no delay since DOScaleOpen skips zero.
        for (int i = 0, l = list.Count; i < l; i++)
        {
            tweeners.Add(DOScaleOpen(list[i].transform, duration, delay * i, ease));
        }
        return tweeners;
    }
    public static List<Tweener> DOScaleOpen(this IList<GameObject> gos, float duration, float delay, Ease ease = Ease.OutBack)
    {
        List<Tweener> tweeners = new List<Tweener>();
        for (int i = 0, l = gos.Count; i < l; i++)
        {
            tweeners.Add(DOScaleOpen(gos[i].transform, duration, delay * i, ease));
        }
        return tweeners;
    }
    public static List<Tweener> DOScaleClose<T>(this IList<T> list, float duration, float delay, Ease ease = Ease.InBack) where T : Component
    {
        List<Tweener> tweeners = new List<Tweener>();
        // l is the last index, so the stagger is reversed and element i waits delay*(l-i). With 3
        // elements and delay 0.1 the delays are 0.2, 0.1, 0. An empty list gives l = -1 and no
        // iterations.
        for (int i = 0, l = list.Count - 1; i <= l; i++)
        {
            tweeners.Add(DOScaleClose(list[i].transform, duration, delay * (l - i), ease));
        }
        return tweeners;
    }
    public static List<Tweener> DOScaleClose(this IList<GameObject> gos, float duration, float delay, Ease ease = Ease.InBack)
    {
        List<Tweener> tweeners = new List<Tweener>();
        for (int i = 0, l = gos.Count - 1; i <= l; i++)
        {
            tweeners.Add(DOScaleClose(gos[i].transform, duration, delay * (l - i), ease));
        }
        return tweeners;
    }
    public static List<Tweener> OnStart(this List<Tweener> tweeners, TweenCallback onStart)
    {
        // The delays of the first and last tweeners show the stagger direction; the callback goes
        // on the one with the smaller delay, and on the last when they are equal. An empty list
        // throws because index 0 is read.
        if (tweeners[0].Delay() < tweeners[tweeners.Count - 1].Delay())
        {
            tweeners[0].OnStart(onStart);
        }
        else
        {
            tweeners[tweeners.Count - 1].OnStart(onStart);
        }
        return tweeners;
    }
    public static List<Tweener> OnComplete(this List<Tweener> tweeners, TweenCallback onComplete)
    {
        // The callback goes on the tweener with the larger delay, which finishes last when
        // durations match as in the list methods above; with equal delays the first one gets it.
        // An empty list throws.
        if (tweeners[0].Delay() < tweeners[tweeners.Count - 1].Delay())
        {
            tweeners[tweeners.Count - 1].OnComplete(onComplete);
        }
        else
        {
            tweeners[0].OnComplete(onComplete);
        }
        return tweeners;
    }
    public static void DOKill<T>(this IList<T> list, bool complete = false) where T : Component
    {
        for (int i = 0, l = list.Count; i < l; i++)
        {
            // Kills tweens targeting each element's transform; complete true sends them to their
            // end state before killing.
            list[i].transform.DOKill(complete);
        }
    }
    public static void DOKill(this IList<GameObject> list, bool complete = false)
    {
        for (int i = 0, l = list.Count; i < l; i++)
        {
            list[i].transform.DOKill(complete);
        }
    }
    public static Tweener DOFill(this UIBasicSprite sprite, float start, float end, float duration)
    {
        // The fill is set to start before the tween is built, then tweened linearly to end through
        // getter and setter closures.
        sprite.fillAmount = start;
        return DOTween.To(() => sprite.fillAmount, x => sprite.fillAmount = x, end, duration).SetEase(Ease.Linear);
    }
    public static Tweener DOValue(this UIProgressBar progress, float start, float end, float duration)
    {
        progress.value = start;
        return DOTween.To(() => progress.value, x => progress.value = x, end, duration).SetEase(Ease.Linear);
    }
    /// <summary>
    /// Adds InOutQuad easing and yoyo looping; the default -1 loops forever, while a positive count
    /// runs that many legs.
    /// </summary>
    public static Tweener SetYoyo(this Tweener tweener, int loops = -1)
    {
        return tweener.SetEase(Ease.InOutQuad).SetLoops(loops, LoopType.Yoyo);
    }
}
