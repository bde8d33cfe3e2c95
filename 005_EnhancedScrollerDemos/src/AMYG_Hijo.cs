/*
 * Holds a single inspector-assigned GameObject reference and has no behaviour of its own.
 */
using UnityEngine;

public class AMYG_Hijo : MonoBehaviour
{
   public GameObject AvisarA;
}
