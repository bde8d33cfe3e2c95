using UnityEngine;

/// <summary>
/// Holds only the Visible flag, true by default, with no behaviour of its own.
/// </summary>
public class ItemMorph_Controller : MonoBehaviour
{
    public bool Visible = true;
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
