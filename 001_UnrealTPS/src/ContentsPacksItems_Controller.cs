/*
 * UI group for one content pack: a caption plus one row per pack item, drawn from a pool of row
 * instances that grows from a template and is never shrunk. Init hides the whole pool, then
 * reinitializes or creates a row for each item and activates it. It then shows the group and
 * recomputes its height, which the outer panel reads from Alto.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ContentsPacksItems_Controller : MonoBehaviour
{
    public ContectPackItem_Controller ContectPackItem;

    public List<ContectPackItem_Controller> ContentsPacks = new List<ContectPackItem_Controller>();
    public Text CaptionText;
    public RectTransform CaptionPanel;
    public bool Collapse = false;

    public float Alto = 0f;

    void Start()
    {
        // The template row is hidden so that only cloned rows are shown.
        ContectPackItem.gameObject.SetActive(false);
    }

    public void Init(PanelMorph3d_Controller PanelMorph3d_Controller, ContentsPackPTW_Controller ContentsPackPTW_Controller)
    {
        
        CaptionText.text = ContentsPackPTW_Controller.Nombre;
        for (int i = 0; i < ContentsPacks.Count; i++)
        {
            ContentsPacks[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < ContentsPackPTW_Controller.ContentsPackPTW.ContentsPack.Count; i++)
        {

            if (i >= ContentsPacks.Count)
            {
                var temp = Instantiate(ContectPackItem, gameObject.transform);
                temp.Init(ContentsPackPTW_Controller.ContentsPackPTW.ContentsPack[i].Content, PanelMorph3d_Controller, ContentsPackPTW_Controller.ContentsPackPTW.ContentsPack[i], ContentsPackPTW_Controller);
                ContentsPacks.Add(temp);

            }
            else
            {
                ContentsPacks[i].Init(ContentsPackPTW_Controller.ContentsPackPTW.ContentsPack[i].Content, PanelMorph3d_Controller, ContentsPackPTW_Controller.ContentsPackPTW.ContentsPack[i], ContentsPackPTW_Controller);

            }
            // New clones need this too, because they copy a template that Start may already have
            // deactivated.
            ContentsPacks[i].gameObject.SetActive(true);

        }
        Show();
        Refresh();
        
      

    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sums the height of every row in the pool plus the caption and applies it as the height,
    /// keeping the width. For example, three 40-unit rows and a 30-unit caption give 150.
    /// </summary>
    public void Refresh()
    {
        Alto = 0f;
        for (int i = 0; i < ContentsPacks.Count; i++)
        {
                Alto += ContentsPacks[i].GetComponent<RectTransform>().rect.height;
        }
        Alto += CaptionPanel.rect.height;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, Alto);
    }
   
  
    void Update()
    {
        
      
    }

    /// <summary>
    /// Returns the first row whose tempPack name matches, or null.
    /// </summary>
    internal ContectPackItem_Controller DameContentPack(string name)
    {

        for (int i = 0; i < ContentsPacks.Count; i++)
        {
            if (ContentsPacks[i].tempPack.name == name)
                return ContentsPacks[i];
        }
        return null;
    }
}
