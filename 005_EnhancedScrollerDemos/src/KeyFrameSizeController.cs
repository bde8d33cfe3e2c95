/*
 * Component holding one Vector3 Size that defaults to one on every axis.
 */
using UnityEngine;

public class KeyFrameSizeController : MonoBehaviour
{
    public Vector3 Size=Vector3.one;
}
