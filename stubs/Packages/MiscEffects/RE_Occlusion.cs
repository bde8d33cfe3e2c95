// Stand-in for the occlusion component the scripts toggle on scene assets (RE_Occlusion). Plain.
// Written from the scripts' calls.
using UnityEngine;

public class RE_Occlusion : MonoBehaviour
{
}
