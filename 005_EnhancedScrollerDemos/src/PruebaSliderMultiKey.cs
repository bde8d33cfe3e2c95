/*
 * Holds two inspector-edited lists of slider entries and, from Init_Click, passes both to the
 * assigned path bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PruebaSliderMultiKey : MonoBehaviour
{    
    void Start()
    {
        
    }
    public  List<SliderDataPath> Keys = new List<SliderDataPath>();
    public List<SliderDataPath> Subkeys = new List<SliderDataPath>();

    public PathBarController PathBar;

    public void Init_Click()
    {
        PathBar.Init(Keys, Subkeys);
    }

    void Update()
    {
        
    }
}
