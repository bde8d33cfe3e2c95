// Stand-in for iTween: ValueTo tweens a float from "from" to "to" over "time" seconds on the engine
// stand-in's frames, sending "onupdate" (with the value) and "oncomplete" to the target GameObject by
// message, as iTween does; "easetype" is read by name (linear, or the sine in/out/in-out curves).
// Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs every ValueTo tween from one hidden shared object, where iTween adds its component to the
/// target; any ease but linear and the three sine curves, the default easeOutExpo included, runs
/// linear here, unlike iTween, and keys such as delay are ignored.
/// </summary>
public class iTween : MonoBehaviour
{
    private sealed class ValueTween
    {
        public GameObject target;
        public float from, to, time, elapsed;
        public string ease, onUpdate, onComplete;
    }

    private static iTween driver;
    private static readonly List<ValueTween> tweens = new List<ValueTween>();

    /// <summary>A Hashtable of the name/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null) return;
        if (driver == null)
        {
            var go = new GameObject("~iTween");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            driver = go.AddComponent<iTween>();
        }
        tweens.Add(new ValueTween
        {
            target = target,
            from = ToFloat(args["from"]),
            to = ToFloat(args["to"]),
            time = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f,
            ease = args["easetype"]?.ToString() ?? "easeOutExpo",
            onUpdate = args["onupdate"] as string,
            onComplete = args["oncomplete"] as string,
        });
    }

    private static float ToFloat(object o)
    {
        return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static float Ease(string ease, float t)
    {
        switch (ease)
        {
            case "linear": return t;
            case "easeInSine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "easeOutSine": return Mathf.Sin(t * Mathf.PI / 2f);
            case "easeInOutSine": return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            default: return t;
        }
    }

    private void Update()
    {
        if (driver != this) return;
        foreach (var tw in tweens.ToArray())
        {
            if (tw.target == null) { tweens.Remove(tw); continue; }
            tw.elapsed += Time.deltaTime;
            float t = tw.time <= 0f ? 1f : Mathf.Clamp01(tw.elapsed / tw.time);
            float value = tw.from + (tw.to - tw.from) * Ease(tw.ease, t);
            if (tw.onUpdate != null) tw.target.SendMessage(tw.onUpdate, value, SendMessageOptions.DontRequireReceiver);
            if (t >= 1f)
            {
                tweens.Remove(tw);
                if (tw.onComplete != null) tw.target.SendMessage(tw.onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnDestroy()
    {
        if (driver == this) { driver = null; tweens.Clear(); }
    }
}
