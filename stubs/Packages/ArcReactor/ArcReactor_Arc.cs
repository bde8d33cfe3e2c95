// Stand-in for Arc Reactor: ArcReactor_Arc, a lightning arc component. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
    public void Hide() { }
    public void Show() { }
}
