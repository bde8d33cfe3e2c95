// Stand-in for Graph Maker: WMG_Ring_Graph, a ring chart. Holds its values, labels and band colours; Refresh
// rebuilds the bands from them (each band's start and sweep in degrees, values taken as degrees); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class WMG_Ring_Graph : MonoBehaviour
{
    public List<float> values = new List<float>();
    public List<string> labels = new List<string>();
    public List<Color> bandColors = new List<Color>();
    public float animDuration;

    /// <summary>Start angle and sweep of each band, from the last Refresh.</summary>
    internal readonly List<Vector2> bands = new List<Vector2>();
    bool _started;

    public void Start()
    {
        if (_started) return;
        _started = true;
        Refresh();
    }

    public void Refresh()
    {
        bands.Clear();
        float start = 0f;
        for (int i = 0; i < values.Count; i++)
        {
            float sweep = Mathf.Clamp(values[i], 0f, 360f);
            bands.Add(new Vector2(start, sweep));
            start += sweep;
        }
    }
}
