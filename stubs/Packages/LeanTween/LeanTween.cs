// Stand-in for the LeanTween package (global namespace): value tweens that run over the engine
// stand-in's frames, call their update action with the eased value each frame and their complete
// action at the end; cancel by GameObject or by unique id. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween instance;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int nextId;

    /// <summary>Sets the tween capacity; the stand-in grows as needed, so this only makes the driver.</summary>
    public static void init(int maxSimultaneousTweens)
    {
        EnsureDriver();
    }

    /// <summary>Tweens a float from -> to over time seconds, calling callOnUpdate each frame.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        var d = Add(gameObject, time);
        d.apply = t => callOnUpdate?.Invoke(from + (to - from) * t);
        return d;
    }

    /// <summary>Tweens a Vector3 from -> to over time seconds, calling callOnUpdate each frame.</summary>
    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
    {
        var d = Add(gameObject, time);
        d.apply = t => callOnUpdate?.Invoke(new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t));
        return d;
    }

    /// <summary>Stops every tween of the GameObject (no complete action is called).</summary>
    public static void cancel(GameObject gameObject)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(tweens[i].target, gameObject)) { tweens[i].cancelled = true; tweens.RemoveAt(i); }
        }
    }

    /// <summary>Stops the tween with that unique id if it belongs to the GameObject.</summary>
    public static void cancel(GameObject gameObject, int uniqueId)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            var d = tweens[i];
            if (d.uniqueId == uniqueId && ReferenceEquals(d.target, gameObject)) { d.cancelled = true; tweens.RemoveAt(i); }
        }
    }

    internal static void Remove(LTDescr d)
    {
        tweens.Remove(d);
    }

    private static LTDescr Add(GameObject gameObject, float time)
    {
        EnsureDriver();
        var d = new LTDescr(++nextId, gameObject, time);
        tweens.Add(d);
        return d;
    }

    private static void EnsureDriver()
    {
        if (instance != null) return;
        var go = new GameObject("~LeanTween");
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        instance = go.AddComponent<LeanTween>();
    }

    private void Update()
    {
        if (instance != this) return;
        float dt = Time.deltaTime;
        var snapshot = tweens.ToArray();
        foreach (var d in snapshot)
        {
            if (d.cancelled) continue;
            // A tween whose GameObject was destroyed stops quietly, as LeanTween does.
            if (d.hadTarget && d.target == null) { d.cancelled = true; tweens.Remove(d); continue; }
            d.elapsed += dt;
            bool finished = d.elapsed >= d.time;
            float t = d.time <= 0f ? 1f : Mathf.Clamp01(d.elapsed / d.time);
            try { d.apply?.Invoke(LTDescr.Ease(d.easeType, t)); }
            catch (Exception e) { Debug.LogException(e); }
            if (finished && !d.cancelled)
            {
                d.cancelled = true;
                tweens.Remove(d);
                try { d.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            tweens.Clear();
        }
    }
}
