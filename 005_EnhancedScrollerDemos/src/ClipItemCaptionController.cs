/*
 * Holds the caption texts shared by one group of clip rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClipItemCaptionController : MonoBehaviour
{
    public Text Act;
    public Text Play;
    public Text Atack;
    public Text Damage;
    public Text Distance;
}
