/*
 * Tints the child TextMeshPro label orange-yellow while the pointer is over this object, and
 * restores the colour captured in Awake when the pointer leaves.
 */
using UnityEngine;
using TMPro;

public class ButtonController : MonoBehaviour
{
    TextMeshProUGUI m_TextMeshPro;
    Color32 m_color;

    void Awake()
    {
        m_TextMeshPro = gameObject.GetComponentInChildren<TextMeshProUGUI>();
        m_color = m_TextMeshPro.color;
    }

    public void OnMouseOver()
    {
        m_TextMeshPro.color = new Color32(255, 200, 0, 255);
    }

    public void OnMouseExit()
    {
        m_TextMeshPro.color = m_color;
    }
}
