/*
 * Builds a collapsible UI panel for one animation group. Init shows the panel, writes the group
 * name and hides every pooled item row. It then reuses or instantiates one Anim3d_Item_Controller
 * per item in the group and initialises each one. Alto sums the heights of visible rows when
 * expanded and writes the result back to the panel's RectTransform. Maximizado sets the toggle
 * sprite and height. Maximizado_Click flips that state and asks the grid controller stored by Init
 * to refresh, so Init must run before any click.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Anim3D_GrupoAnimacion_Controller : MonoBehaviour
{
    /// <summary>
    /// Pool of item rows. Rows are kept and reused across Init calls, so the pool only grows; rows
    /// that are not needed are hidden rather than destroyed.
    /// </summary>
    public List<Anim3d_Item_Controller> Anims3DItems = new List<Anim3d_Item_Controller>();

    public Anim3d_Item_Controller Anim3dItem;
    public Anim3D_GrupoAnimacion Anim3D_GrupoAnimacion;
    public RectTransform Content;
    public RectTransform CaptionPanel;
    public Text Nombre;
    AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller;

    public bool isMaximizado = true;
    public Sprite Maximizado_on;
    public Sprite Maximizado_off;
    public Image MaximizadoBoton;

    /// <summary>
    /// Reading this property also resizes the panel. Expanded, with visible rows of 40 and 60 and a
    /// caption of 30, it gives 40+60+30+10 = 140. Collapsed, it gives -10+30+10 = 30, which is the
    /// caption height alone.
    /// </summary>
    public float Alto
    {
        get
        {
            float alto = 0;
            if (isMaximizado)
            {
                for (int i = 0; i < Anims3DItems.Count; i++)
                {
                    // Only rows active in the hierarchy are counted, so rows hidden by Init add
                    // nothing. While this panel itself is inactive, every row counts as zero.
                    if (Anims3DItems[i].gameObject.activeInHierarchy)
                        alto += Anims3DItems[i].Alto;
                }
            }
            else
            {
                alto = -10;

            }
            alto += CaptionPanel.rect.height + 10;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, alto);
            return alto;
        }
    }
    // Use this for initialization
    void Start()
    {

    }
    public void Init(Anim3D_GrupoAnimacion Anim3D_GrupoAnimacion, AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller)
    {


        this.AnimationPTWGrid_Controller = AnimationPTWGrid_Controller;
        this.Show();
        Nombre.text = Anim3D_GrupoAnimacion.NombreGrupo;
        this.Anim3D_GrupoAnimacion = Anim3D_GrupoAnimacion;

        // Every pooled row is hidden first, so rows beyond the new group's item count stay hidden.
        // Reused rows are shown again by their own Init.
        for (int i = 0; i < this.Anims3DItems.Count; i++)
        {
            Anims3DItems[i].Hide();
        }
        for (int i = 0; i < Anim3D_GrupoAnimacion.Anims3DItems.Count; i++)
        {
            Anim3d_Item_Controller Anim3d_Item_Controller;
            // Rows are filled in index order, so a new row is instantiated only once the pool is
            // exhausted.
            if (i >= this.Anims3DItems.Count)
            {
                Anim3d_Item_Controller = GameObject.Instantiate(Anim3dItem, Content.transform).GetComponent<Anim3d_Item_Controller>();
                this.Anims3DItems.Add(Anim3d_Item_Controller);
            }
            else
            {
                Anim3d_Item_Controller = Anims3DItems[i];
            }
            Anim3d_Item_Controller.Init(Anim3D_GrupoAnimacion.Anims3DItems[i], AnimationPTWGrid_Controller);
        }
        Maximizado(true);
    }

    internal void Show()
    {
        this.gameObject.SetActive(true);
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        for (int i = 0; i < Anims3DItems.Count; i++)
        {
            Anims3DItems[i].Refresh();
        }
        // Rows recompute their own heights first, then the current expanded state is applied again
        // with the new sizes.
        Maximizado(this.isMaximizado);
    }

    public void Maximizado(bool valor)
    {
        // Alto is read before isMaximizado changes, so it measures with the previous state and
        // resizes the panel as a side effect.
        float h = Alto;
        this.isMaximizado = valor;
        if (valor)
        {
            MaximizadoBoton.sprite = Maximizado_on;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, h);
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
        // The grid refresh lets the surrounding layout pick up this panel's new height.
        this.AnimationPTWGrid_Controller.Refresh();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
