// Stand-in for the LeanTween package: LTDescr (one running tween: ease, complete action, unique id)
// and LeanTweenType (the easing curves the scripts name). Written from the scripts' calls.
using System;
using UnityEngine;

/// <summary>
/// Only six curves exist here, while LeanTween's LeanTweenType also has the quad, cubic, sine, back
/// and other easings; any curve without its own case in Ease falls to linear progress.
/// </summary>
public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutBounce,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
}

public class LTDescr
{
    internal readonly GameObject target;
    internal readonly bool hadTarget;
    internal readonly float time;
    internal float elapsed;
    internal bool cancelled;
    internal Action<float> apply;
    internal Action onComplete;
    internal LeanTweenType easeType = LeanTweenType.linear;

    internal LTDescr(int id, GameObject target, float time)
    {
        uniqueId = id;
        this.target = target;
        hadTarget = !ReferenceEquals(target, null);
        this.time = time;
    }

    /// <summary>The id that LeanTween.cancel(gameObject, id) takes.</summary>
    public int uniqueId { get; private set; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    /// <summary>Stops this tween (its complete action is not called).</summary>
    public void cancel()
    {
        if (cancelled) return;
        cancelled = true;
        LeanTween.Remove(this);
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Maps linear progress t (0..1) through the curve.</summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        const float p = 0.3f;
        switch (type)
        {
            case LeanTweenType.easeOutBounce:
                return BounceOut(t);
            case LeanTweenType.easeInElastic:
                if (t <= 0f || t >= 1f) return t;
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1f - p / 4f) * (2f * Mathf.PI) / p);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
            case LeanTweenType.easeInOutElastic:
            {
                if (t <= 0f || t >= 1f) return t;
                const float q = 0.45f;
                float u = t * 2f - 1f;
                if (u < 0f)
                    return -0.5f * Mathf.Pow(2f, 10f * u) * Mathf.Sin((u - q / 4f) * (2f * Mathf.PI) / q);
                return 0.5f * Mathf.Pow(2f, -10f * u) * Mathf.Sin((u - q / 4f) * (2f * Mathf.PI) / q) + 1f;
            }
            default:
                return t;
        }
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
