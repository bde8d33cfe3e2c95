using UnityEngine;

/// <summary>
/// Some hidden bone that has collider that effect to topBone and spring
/// </summary>
public class SABoneColliderChild: MonoBehaviour
{
}
