/*
 * Empty Unity component; attaching it adds no behavior of its own to a GameObject.
 */
using UnityEngine;

public class MostrarenJerarquia : MonoBehaviour
{

}
