// Stand-in for DOTween and DOTween Pro's DOTweenAnimation: tweens run over the frames the host
// plays; every ease is linear (easing curves are drawing detail).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening;

public enum Ease
{
    Linear,
    InQuad,
    OutQuad,
    OutCubic,
    OutQuint,
    OutExpo,
    OutBounce
}

public delegate void TweenCallback();

public class Tween
{
    static readonly List<Tween> running = new List<Tween>();

    static Tween()
    {
        Host.Ticked += dt => running.ToArray().Where(running.Contains).ToList().ForEach(t => t.Step(dt));
        Host.Resetting += running.Clear;
    }

    readonly Object target;
    readonly float duration;
    // setup reads the start value when the tween starts; apply sets the value at a fraction 0..1.
    readonly Func<Action<float>> setup;
    Action<float> apply;
    float pos;
    internal float wait;
    internal bool backwards;
    internal TweenCallback onComplete;

    internal Tween(Object target, float duration, Func<Action<float>> setup)
    {
        this.target = target;
        this.duration = duration;
        this.setup = setup;
    }

    void Step(float dt)
    {
        if (!target)
        {
            Pause();
            return;
        }
        // What is left of the delay; below zero, it is the time to advance this frame.
        wait -= dt;
        if (wait > 0)
        {
            return;
        }
        Goto(pos + (backwards ? wait : -wait));
        wait = 0;
        if (backwards ? pos <= 0 : pos >= duration)
        {
            running.Remove(this);
            if (!backwards)
            {
                onComplete?.Invoke();
            }
        }
    }

    internal void Goto(float p)
    {
        apply = apply ?? setup();
        pos = Mathf.Clamp(p, 0, duration);
        apply(duration > 0 ? pos / duration : (p > 0 ? 1 : 0));
    }

    internal Tween Play()
    {
        running.Remove(this);
        running.Add(this);
        return this;
    }

    internal void Pause() => running.Remove(this);
}

public static class TweenSettingsExtensions
{
    public static Tween SetEase(this Tween t, Ease ease) => t;

    public static Tween SetDelay(this Tween t, float delay)
    {
        t.wait = delay;
        return t;
    }

    public static Tween OnComplete(this Tween t, TweenCallback action)
    {
        t.onComplete = action;
        return t;
    }
}

public static class ShortcutExtensions
{
    static Tween To(Object target, float duration, Func<Action<float>> setup) => new Tween(target, duration, setup).Play();

    static Tween Move(Transform t, Func<Vector3, Vector3> end, float duration)
    {
        return To(t, duration, () =>
        {
            Vector3 s = t.localPosition, e = end(s);
            return k => t.localPosition = Vector3.Lerp(s, e, k);
        });
    }

    public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration) => Move(t, s => endValue, duration);
    public static Tween DOLocalMoveX(this Transform t, float endValue, float duration) => Move(t, s => new Vector3(endValue, s.y, s.z), duration);
    public static Tween DOLocalMoveY(this Transform t, float endValue, float duration) => Move(t, s => new Vector3(s.x, endValue, s.z), duration);

    public static Tween DOScale(this Transform t, float endValue, float duration)
    {
        return To(t, duration, () =>
        {
            Vector3 s = t.localScale;
            return k => t.localScale = Vector3.Lerp(s, Vector3.one * endValue, k);
        });
    }

    public static Tween DOFade(this Graphic g, float endValue, float duration)
    {
        return To(g, duration, () =>
        {
            float s = g.color.a;
            return k => g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(s, endValue, k));
        });
    }

    public static Tween DOFade(this CanvasGroup g, float endValue, float duration)
    {
        return To(g, duration, () =>
        {
            float s = g.alpha;
            return k => g.alpha = Mathf.Lerp(s, endValue, k);
        });
    }
}

// DOTween Pro's component: tweens its own object from the value it has when its tween is made (on
// Awake, or again on DORestart(true)) to the end value (relative: start + end value).
public class DOTweenAnimation : MonoBehaviour
{
    public enum AnimationType
    {
        LocalMove,
        Move,
        Scale,
        Fade
    }

    // Kept out of the component's fields, so that a copy made by Instantiate makes its own.
    static readonly ConditionalWeakTable<DOTweenAnimation, Tween> tweens = new ConditionalWeakTable<DOTweenAnimation, Tween>();

    public string id = "";
    public AnimationType animationType;
    public Vector3 endValueV3;
    public float endValueFloat;
    public float duration = 1;
    public float delay;
    public bool isRelative;
    public bool autoPlay = true;
    // Called when the tween has played forwards to its end.
    public UnityEngine.Events.UnityEvent onComplete;

    void Awake()
    {
        Made();
        if (autoPlay)
        {
            DORestart();
        }
    }

    Tween Made() => tweens.GetValue(this, a => new Tween(a, a.duration, () => a.Lerp()) { onComplete = () => a.onComplete?.Invoke() });

    Action<float> Lerp()
    {
        Transform tr = transform;
        CanvasGroup cg = GetComponent<CanvasGroup>();
        Graphic g = GetComponent<Graphic>();
        switch (animationType)
        {
            case AnimationType.Fade:
                float a0 = cg ? cg.alpha : g.color.a, a1 = isRelative ? a0 + endValueFloat : endValueFloat;
                return k =>
                {
                    if (cg)
                    {
                        cg.alpha = Mathf.Lerp(a0, a1, k);
                    }
                    else
                    {
                        g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(a0, a1, k));
                    }
                };
            case AnimationType.Scale:
                Vector3 s0 = tr.localScale, s1 = isRelative ? s0 + endValueV3 : endValueV3;
                return k => tr.localScale = Vector3.Lerp(s0, s1, k);
            case AnimationType.Move:
                Vector3 w0 = tr.position, w1 = isRelative ? w0 + endValueV3 : endValueV3;
                return k => tr.position = Vector3.Lerp(w0, w1, k);
            default:
                Vector3 p0 = tr.localPosition, p1 = isRelative ? p0 + endValueV3 : endValueV3;
                return k => tr.localPosition = Vector3.Lerp(p0, p1, k);
        }
    }

    public void DORestart(bool fromHere = false)
    {
        if (fromHere)
        {
            tweens.Remove(this);
        }
        Tween t = Made();
        t.backwards = false;
        t.Goto(0);
        t.wait = delay;
        t.Play();
    }

    public void DORewind()
    {
        Tween t = Made();
        t.Pause();
        t.backwards = false;
        t.Goto(0);
    }

    public void DOPlayBackwards()
    {
        Tween t = Made();
        t.backwards = true;
        t.wait = 0;
        t.Play();
    }

    /// <summary>
    /// This method and DOPlayBackwardsById below search only the DOTweenAnimation components on
    /// this object; DOTween Pro's versions act on every tween in the game that has this id.
    /// </summary>
    public void DORestartById(string id) => Array.ForEach(GetComponents<DOTweenAnimation>(), a => { if (a.id == id) a.DORestart(); });
    public void DOPlayBackwardsById(string id) => Array.ForEach(GetComponents<DOTweenAnimation>(), a => { if (a.id == id) a.DOPlayBackwards(); });
}
