/*
 * Links the skin controls to the character's PropiedadMorph. Both skin dropdowns are filled from
 * the manager's MaterialesMorph names. The sweat and blend sliders write into PropiedadMorph and
 * then trigger a mesh refresh and path event. ToForm writes model state back into the controls.
 * DropCancel keeps programmatic dropdown changes from being handled as user choices. Init must run
 * first, since every handler uses the references it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class PanelSkinController : MonoBehaviour
{
    public Morph3DPTW Morph3DPTW;
    public PanelMorph3d_Controller PanelMorph3d_Controller;
    public Slider Sudor;
    public Slider BlendSkin;
    public Dropdown DropPiel ;
    public Dropdown DropPielTo;
    /// <summary>
    /// True only while ToForm sets dropdown values itself.
    /// </summary>
    public bool DropCancel = false;
    public void Init(Morph3DPTW Morph3DPTW, PanelMorph3d_Controller PanelMorph3d_Controller)
    {
        this.PanelMorph3d_Controller = PanelMorph3d_Controller;
        this.Morph3DPTW = Morph3DPTW;
        CargarPieles();
    }
    /// <summary>
    /// Both dropdowns get the same list, so option i is MaterialesMorph[i] in each; both reset to
    /// the first entry.
    /// </summary>
    public void CargarPieles()
    {
        List<string> Options = new List<string>();
        DropPiel.ClearOptions();
        for (int i = 0; i < PanelMorph3d_Controller.ContentPackManager_Controller.MaterialesMorph.Count; i++)
        {
            Options.Add(PanelMorph3d_Controller.ContentPackManager_Controller.MaterialesMorph[i].Nombre);
        }
        DropPiel.AddOptions(Options);
        DropPiel.value = 0;

        DropPielTo.ClearOptions();
        DropPielTo.AddOptions(Options);
        DropPielTo.value = 0;

    }

    /// <summary>
    /// Returns early during ToForm's own changes; otherwise applies the skin named by the caption.
    /// </summary>
    public void DropPiel_Seleccionado()
    {
        if (DropCancel)
        {
            return;
        }

        PanelMorph3d_Controller.PielSeleccionada(DropPiel.captionText.text);
        this.PanelMorph3d_Controller.Morph3DPTW.ToPathRaiseEvent();
    }

    /// <summary>
    /// Stores the slider value, refreshes mesh and sweat via ToKey, then raises the path event.
    /// </summary>
    public void Sudor_Drag()
    {
        Morph3DPTW.PropiedadMorph.Sudor = Sudor.value;

        PanelMorph3d_Controller.ToKey(Morph3DPTW.PropiedadMorph);
        PanelMorph3d_Controller.Morph3DPTW.ToPathRaiseEvent();

    }

    public void BlendSkin_Drag()
    {
        Morph3DPTW.PropiedadMorph.BlendSkin = BlendSkin.value;

        PanelMorph3d_Controller.ToKey(Morph3DPTW.PropiedadMorph);
        PanelMorph3d_Controller.Morph3DPTW.ToPathRaiseEvent();

    }



   




    /// <summary>
    /// Does nothing while inactive. Each dropdown is moved only when its caption differs from the
    /// model's skin name, with DropCancel set around the change.
    /// </summary>
    internal void ToForm(Morph3DPTW morph3DPTW, ContentPackManager_Controller ContentPackManager_Controller)
    {
        if (this.gameObject.activeInHierarchy==true)
        {
            Sudor.value=Morph3DPTW.PropiedadMorph.Sudor;
            BlendSkin.value= Morph3DPTW.PropiedadMorph.BlendSkin;
            string NombrePiel = ContentPackManager_Controller.DameNombrePiel((int)Morph3DPTW.PropiedadMorph.IDPielSeleccionada);

            if (DropPiel.captionText.text != NombrePiel)
            {
                // Makes DropPiel_Seleccionado return early if the value change reaches it.
                DropCancel = true;
                DropPiel.value = NombrePielTODropValue(NombrePiel);
                DropCancel = false;

            }


            NombrePiel = ContentPackManager_Controller.DameNombrePiel((int)Morph3DPTW.PropiedadMorph.IDPielTo);

            if (DropPielTo.captionText.text != NombrePiel)
            {
                DropCancel = true;
                DropPielTo.value = NombrePielTODropValue(NombrePiel);
                DropCancel = false;
            }



        }
       
    }

    /// <summary>
    /// Linear search over DropPiel's options. An unknown name gives 0, the first skin. DropPielTo
    /// can use this too because CargarPieles gives both dropdowns the same list.
    /// </summary>
    public int NombrePielTODropValue(string NombrePiel)
    {
        for(int i = 0; i < DropPiel.options.Count; i++)
        {
            if(DropPiel.options[i].text== NombrePiel)
            {

                return  i;
            }
        }
        return 0;
    }
}
