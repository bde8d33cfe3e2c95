/*
 * An empty component that derives from MonoBehaviourPTW and adds no members of its own.
 */
using UnityEngine;

public class VoxelsFuerzaController : MonoBehaviourPTW
{
	
	
}
