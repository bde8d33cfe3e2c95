/*
 * Video asset control; Init accepts a URL plus visibility and playback options.
 */
using UnityEngine;
using UnityEngine.UI;

public class Asset2DVideo : Rect2DAsset
{
    public void Init(long IDAsset, string URL, bool Visible = true, bool AutoPlay = false, bool loop = false, int inicio = -1, int final = -1)
    {
    }
}
