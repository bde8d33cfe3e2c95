/*
 * Reuses Displace's keyword toggling unchanged under a second component name.
 */
using UnityEngine;

[RequireComponent(typeof(WaterBase))]
[ExecuteInEditMode]
public class GerstnerDisplace : Displace { }
