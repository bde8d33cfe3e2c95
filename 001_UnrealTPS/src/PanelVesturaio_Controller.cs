/*
 * Clothing panel that shows one ContentsPacksItems group per content pack and marks the items the
 * morph is wearing. CargarContentPack reuses or clones groups and initializes each one before
 * Refresh sums their heights. ToForm rebuilds the selection only while the panel is active and the
 * morph flags a change. OnEnable forces that flag, so an update skipped while hidden runs once the
 * panel is shown again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelVesturaio_Controller : MonoBehaviour
{

    public ContentsPacksItems_Controller ContentsPacksItems;
    public ContectPackItem_Controller ContectPackItem;
    public PanelMorph3d_Controller PanelMorph3d_Controller;
    public List<ContentsPackPTW_Controller> ContentPackPTW_Controller;
    public RectTransform Content;

    
    Morph3DPTW morph3DPTW;

    public List<ContentsPacksItems_Controller> ContentsPacks = new List<ContentsPacksItems_Controller>();
    public int elementosActivos = 0;
    public void Start()
    {
        ContentsPacksItems.Hide();
    }

    public void CargarContentPack(List<ContentsPackPTW_Controller> ContentPackPTW_Controller, PanelMorph3d_Controller PanelMorph3d_Controller)
    {
        this.PanelMorph3d_Controller = PanelMorph3d_Controller;
        this.ContentPackPTW_Controller = ContentPackPTW_Controller;

        // Counts the groups used in this call, so Refresh sums only these and ignores hidden
        // leftovers from a longer earlier list.
        elementosActivos = 0;
        for (int i = 0; i < ContentsPacks.Count; i++)
        {
                ContentsPacks[i].Hide();
        }

        for (int i = 0; i < ContentPackPTW_Controller.Count; i++)
        {
            elementosActivos++;
            ContentsPacksItems_Controller temp;
            if (i >= ContentsPacks.Count)
            {
                var ob = Instantiate(ContentsPacksItems, Content.transform);
                temp = ob;
                ContentsPacks.Add(temp);

            }
            else
            {
                temp = ContentsPacks[i];
            }
            // Init runs the group's own Refresh, so its Alto is current before the Refresh below
            // adds it up.
            temp.Init(PanelMorph3d_Controller, ContentPackPTW_Controller[i]);

        }
        Refresh();
    }


    public void Refresh()
    {
        float Alto = 0f;
        for (int i = 0; i < elementosActivos; i++)
        {
                Alto += ContentsPacks[i].Alto;
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, Alto);
    }

    public void OnEnable()
    {
        if(this.morph3DPTW!=null)
        {
            this.morph3DPTW.CambiadoSegmento = true;
            ToForm(morph3DPTW);
        }

    }
    /// <summary>
    /// The morph is stored even when nothing is drawn, so OnEnable can replay it later.
    /// </summary>
    internal void ToForm(Morph3DPTW morph3DPTW)
    {
        this.morph3DPTW=morph3DPTW;

        if (gameObject.activeInHierarchy && morph3DPTW.CambiadoSegmento)
        {
            //seleccionar items
            for (int i = 0; i < ContentsPacks.Count; i++)
            {
                // Every row is cleared first. Then each worn pack is looked up by name across the
                // groups, and the first matching row is selected with the morph's entry.
                for (int j = 0; j < ContentsPacks[i].ContentsPacks.Count; j++)
                {
                    ContentsPacks[i].ContentsPacks[j].SeleccionadoValor(false);
                }
            }

            for (int i = 0; i < morph3DPTW.ContentsPacksActivos.Count; i++)
            {
                //seleccionar los que ya estan puestos
                ContectPackItem_Controller temp=null;

                for (int j = 0; j < ContentsPacks.Count; j++)
                {
                    temp = ContentsPacks[j].DameContentPack(morph3DPTW.ContentsPacksActivos[i].ContentPack.name);
                    if (temp != null)
                        break;
                }

                if (temp != null)
                    temp.SeleccionadoValor(true, morph3DPTW.ContentsPacksActivos[i]);

            }
            // Cleared so that later calls skip the rebuild until the morph flags another change.
            morph3DPTW.CambiadoSegmento = false;
        }
    }
}
