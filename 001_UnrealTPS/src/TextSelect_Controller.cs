/*
 * Returns the index of the word in a child TextMeshPro text under a screen position, seen through
 * a camera.
 */
using UnityEngine;
using TMPro;

public class TextSelect_Controller : MonoBehaviour
{
    TMP_Text            Texto;

    public void Awake()
    {
        // Inactive children are searched too.
        Texto = GetComponentInChildren<TMP_Text>(true);
    }

    void Start()
    {
           
    }

    void Update()
    {
       
    }
    
    public int OverWordIndex(Vector3 Position, Camera Camara)
    {
        return TMP_TextUtilities.FindIntersectingWord(Texto, Position, Camara);
    }

}
