/*
 * UI row for one Anim3d_Item that holds a pooled list of AnimClip_Controller child rows. Init
 * hides every pooled clip row, then reuses or instantiates one row per clip and initialises it
 * with this controller as its parent. It also adds each row's height to AltoItems. Maximizado
 * sizes the row to the caption height plus AltoItems when expanded, or to the caption alone when
 * collapsed. Clip rows call back UpdateColor through their parent reference after a selection
 * changes.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Anim3d_Item_Controller : MonoBehaviour
{
    public GameObject AnimClipItem;
    public List<AnimClip_Controller> AnimClips = new List<AnimClip_Controller>();

    public Anim3d_Item Anim3d_Item;
    public RectTransform Content;
    public RectTransform CaptionPanel;
    public Text Nombre;
    AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller;

    public bool isMaximizado = true;
    public Sprite Maximizado_on;
    public Sprite Maximizado_off;
    public Image MaximizadoBoton;

    public Color ColorAlgunoSeleccionado;
    public Color ColorNormal;

    /// <summary>
    /// Summed height of the clip rows in use. Init and Refresh rebuild it and Maximizado reads it,
    /// so it must be recomputed before Maximizado whenever rows change.
    /// </summary>
    private float AltoItems;

    public int ElementosActivos
    {
        get
        {
            // Counts the item's clips, not active GameObjects. Since rows are filled in index
            // order, Refresh uses this count to tell used pooled rows from hidden ones.
            return Anim3d_Item.AnimationsClip.Count;
        }
    }
    public float Alto
    {
        get
        {

            // Reads the current rect height, so it reflects the size set by the last Maximizado
            // call.
            return GetComponent<RectTransform>().rect.height;
        }
    }

    internal void UpdateColor()
    {
        var c = this.Anim3d_Item.AnimationsClip.Find(e => e.Seleccionado);
        bool b = false;
        // The loop stops at the first selected clip. An empty clip list, or one with nothing
        // selected, gives ColorNormal.
        for (int i = 0; i < Anim3d_Item.AnimationsClip.Count; i++)
        {
            if (Anim3d_Item.AnimationsClip[i].Seleccionado)
            {
                b = true;
                break;
            }
        }
        GetComponent<Image>().color = b ? ColorAlgunoSeleccionado : ColorNormal;
    }

    // Use this for initialization
    void Start()
    {

    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Init(Anim3d_Item Anim3d_Item, AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller)
    {
        this.AltoItems = 0;
        this.AnimationPTWGrid_Controller = AnimationPTWGrid_Controller;
        this.Show();
        Nombre.text = Anim3d_Item.Nombre;
        this.Anim3d_Item = Anim3d_Item;

        // Every pooled clip row is hidden so that rows beyond the new clip count stay hidden.
        // Reused rows show themselves again in their own Init.
        for (int i = 0; i < this.AnimClips.Count; i++)
        {
            AnimClips[i].Hide();
        }



        for (int i = 0; i < Anim3d_Item.AnimationsClip.Count; i++)
        {
            AnimClip_Controller AnimClip_Controller;
            if (i >= this.AnimClips.Count)
            {
                AnimClip_Controller = (GameObject.Instantiate(AnimClipItem, Content.transform)).GetComponent<AnimClip_Controller>();
                this.AnimClips.Add(AnimClip_Controller);
            }
            else
            {
                AnimClip_Controller = AnimClips[i];
            }
            AnimClip_Controller.Init(this, Anim3d_Item.AnimationsClip[i],
                AnimationPTWGrid_Controller);
            // The row's height is read right after its Init has sized it for its keys and
            // selection state.
            AltoItems += AnimClip_Controller.Alto;
        }
        Maximizado(true);
        UpdateColor();
    }

    /// <summary>
    /// The height is summed over the rows in use; hidden pooled rows are left out.
    /// </summary>
    public void Refresh()
    {
        this.AltoItems = 0;

        for (int i = 0; i < AnimClips.Count; i++)
        {
            AnimClips[i].Refresh();

            // Every pooled row is refreshed, but only rows in use are counted. For example, with
            // five pooled rows and three clips, only rows 0 to 2 add to AltoItems.
            if (i < ElementosActivos)
                this.AltoItems += AnimClips[i].Alto;
        }
        Maximizado(this.isMaximizado);

    }
    public void Maximizado(bool valor)
    {
        this.isMaximizado = valor;
        if (valor)
        {
            MaximizadoBoton.sprite = Maximizado_on;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, CaptionPanel.rect.height + AltoItems);
        }
        else
        {
            MaximizadoBoton.sprite = Maximizado_off;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, CaptionPanel.rect.height);
        }
    }

    public void Maximizado_Click()
    {
        Maximizado(!this.isMaximizado);
        // The grid refresh lets the outer layout follow this row's new height.
        this.AnimationPTWGrid_Controller.Refresh();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
