/*
 * Fills a hair panel with one row per item of a single content pack. Pooled rows are reused, and
 * the template is cloned under Content when more rows are needed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelPelo_Controller : MonoBehaviour
{
    public ContectPackItem_Controller ContectPackItem;
    public PanelMorph3d_Controller PanelMorph3d_Controller;
    public ContentsPackPTW_Controller ContentPackPTW_Controller;


    public RectTransform Content;
    public List<ContectPackItem_Controller> Pelos = new List<ContectPackItem_Controller>();


    public void CargarContentPack(ContentsPackPTW_Controller ContentPackPTW_Controller, PanelMorph3d_Controller PanelMorph3d_Controller)
    {
        this.PanelMorph3d_Controller = PanelMorph3d_Controller;
        this.ContentPackPTW_Controller = ContentPackPTW_Controller;


        // Everything is hidden first, so rows beyond the item count stay hidden: with five pooled
        // rows and three items, rows 3 and 4 stay off.
        for (int i = 0; i < Pelos.Count; i++)
        {
            Pelos[i].gameObject.SetActive(false);
        }


        for (int i = 0; i < ContentPackPTW_Controller.ContentsPackPTW.ContentsPack.Count; i++)
        {

            if (i >= Pelos.Count)
            {
                var ob = Instantiate(ContectPackItem.gameObject, Content.transform);
                var temp = ob.GetComponent<ContectPackItem_Controller>();
                // The clone is activated explicitly, whatever state the template was in.
                temp.gameObject.SetActive(true);
                Pelos.Add(temp);

            }
            else
            {
                Pelos[i].gameObject.SetActive(true);
            }
            // Index i exists here because a missing row was appended just above.
            Pelos[i].Init(ContentPackPTW_Controller.ContentsPackPTW.ContentsPack[i].Content, PanelMorph3d_Controller, ContentPackPTW_Controller.ContentsPackPTW.ContentsPack[i], ContentPackPTW_Controller);
        }


    }
}
