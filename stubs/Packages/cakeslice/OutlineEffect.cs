// Stand-in for the cakeslice Outline Effect: OutlineEffect, the camera outline component. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class OutlineEffect : MonoBehaviour {}
}
