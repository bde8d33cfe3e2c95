/*
 * One row of the drop-down list. SetWord stores the full word as the object name and shows it
 * without double quotes. If CambiarIcono is set, it also passes the row to
 * LUAPTW_Interprete.PonerIconoIntellySense. Selection and hover tint the row's Image with a
 * translucent colour. A left-button release selects the row in the parent list, calls the owner's
 * ReplaceWithSelectedWord and hides the list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AutocompletionInput.Utils;

public class WordListItemBehaviour : MonoBehaviour,IPointerUpHandler, IPointerEnterHandler, IPointerDownHandler
{
    protected InteractableElementColours ImageColour = new InteractableElementColours();

    private WordListBehaviour m_ParentScript;
    public bool CambiarIcono = true;

    public Text TextInChild;
    public Image Icono;

    protected void Awake()
    {
        ImageColour.SelfImage = GetComponent<Image>();
        ImageColour.BaseColour = ImageColour.SelfImage.color;

        ImageColour.OverColour = ImageColour.BaseColour;
        // The hover colour is the base colour at alpha 0.85.
        ImageColour.OverColour.a = 0.85f;
    }

    public void SetParentScript(WordListBehaviour parentScript)
    {
        m_ParentScript = parentScript;
    }

    private void OnEnable()
    {
        Debug.Log("Wordlist Enabled");
    }

    public void SetWord(string word)
    {
        name = word;
        TextInChild.text = word.Replace("\"", "");
        if (CambiarIcono)
        {
           LUAPTW_Interprete.PonerIconoIntellySense(this);
        }
    }

    public void SetSelected(bool Selected)
    {
        if (Selected)
        {
            SetSelected();
        }
        else
        {
            if (ImageColour != null && ImageColour.SelfImage != null)
            {
                ImageColour.SelfImage.color = ImageColour.BaseColour;
            }
        }
    }
    public void SetSelected()
    {
        
        // Tells the parent this row's index. The parent's setter stops at its equality check when
        // the index already matches, so the two calls don't loop.
        if (!m_ParentScript.IsNull()) m_ParentScript.SelectedWordIndex = transform.GetSiblingIndex();
        if (ImageColour != null && ImageColour.SelfImage != null)
        {
            ImageColour.SelfImage.color = ImageColour.OverColour;
        }
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Hide comes last because it clears the parent's owner, which the replacement step uses.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (Input.GetMouseButtonUp(0))
        {
            m_ParentScript.SelectedWordIndex = transform.GetSiblingIndex();
            m_ParentScript._ParentScript.DeactivateLate = true;
            m_ParentScript._ParentScript.ReplaceWithSelectedWord();
            m_ParentScript._ParentScript.DeactivateLate = true;
            m_ParentScript.Hide();
            
        }

        ImageColour.SelfImage.color = ImageColour.BaseColour;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover is ignored while an arrow key is held, so keyboard navigation keeps its selection.
        if (!Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.UpArrow))
        {
            SetSelected(true);
        }
    }
}
