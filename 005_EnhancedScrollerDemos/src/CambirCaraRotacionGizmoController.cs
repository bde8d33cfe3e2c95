/*
 * Holds inspector references to two toggles and one caption text, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CambirCaraRotacionGizmoController : MonoBehaviour
{
    public Toggle SelectVertexLookAt;
    public Text SelectVertexLookAtCaption;
    public Toggle AlingVetexIson;
}
