// The author's own code, missing from the tree, written from its callers (AirplaneNodePTW,
// PathBarrelRoll, PathGameObject): AirplanePathPTW, the path a plane flies along. While it plays,
// PathBarrelRoll turns the plane round its axis through RollOffset (degrees, 0 when not rolling).
using System;

[Serializable]
public class AirplanePathPTW
{
	/// <summary>El avión está recorriendo el path.</summary>
	public bool Playing;
	/// <summary>El giro extra sobre su eje (barrel roll), en grados.</summary>
	public float RollOffset;
}
