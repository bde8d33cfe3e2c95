/*
 * Drives the morph-editing panel for one Morph3DPTW character. Init builds one subgroup item per
 * morph group from a template, once for each sex. It keeps separate male and female lists of
 * subgroup and morph item controllers, shows the set matching ContentPackSex and hides the other.
 * It then rebinds every morph item to the character's morph data by MorphName. Refresh sizes the
 * scrolled Content to the sum of the subgroup heights, but never below the panel's own height.
 * Edits from the skin panel and from clothing changes come back through ToKey and
 * AddContentPack/DelContentPack, and content pack changes end with ToPathRaiseEvent.
 */
using Paroxe.PdfRenderer;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.XR;
using ZenFulcrum.EmbeddedBrowser;

public class PanelMorph3d_Controller : MonoBehaviour
{
    public PanelSkinController PanelSkinController;

    public ContentPackManager_Controller ContentPackManager_Controller;
    public Ojos_Controller Ojos_Controller;
    /// <summary>
    /// Index into PanelesOpciones of the visible option panel; also passed to the paste handlers.
    /// </summary>
    public int OpcionSeleccionada = 0;
    public PanelVesturaio_Controller PanelVesturaio_Controller;
    public GameObject PanelMorph;
    public GameObject PanelVestuario;
    public MorphPTWITEM_Controller MorphPTWITEM;
    public Morph3DPTW Morph3DPTW;
    public SubGrupoMorphPTWItem_Controller SubGrupoMorphPTWItem;
    public Toggle mostrarSoloMorphsActivos;
    public VerticalLayoutGroup Content;

    public List<GameObject> PanelesOpciones = new List<GameObject>();
    /// <summary>
    /// Male and female controllers live in separate lists, so a sex switch hides one set and shows
    /// the other instead of rebuilding.
    /// </summary>
    public List<SubGrupoMorphPTWItem_Controller> SubGrupoMorphPTWControllers = new List<SubGrupoMorphPTWItem_Controller>();
    public List<SubGrupoMorphPTWItem_Controller> SubGrupoMorphPTWControllers_Female = new List<SubGrupoMorphPTWItem_Controller>();
    /// <summary>
    /// Filled through MorphPTWITEM_Controllers_Add with at most one entry per MorphName; LinkDatos1
    /// looks morphs up here by that name.
    /// </summary>
    public List<MorphPTWITEM_Controller> MorphPTWITEM_Controllers = new List<MorphPTWITEM_Controller>();
    public List<MorphPTWITEM_Controller> MorphPTWITEM_Controllers_Female = new List<MorphPTWITEM_Controller>();
    public List<MorphGroupPTW> MorphGroups;

    /// <summary>
    /// Grows by one fresh entry for every group built in Init and is never cleared here.
    /// </summary>
    public List<MorphGroupPTW_View> MorphGroups_View;
    public bool Inicializado = false;

    /// <summary>
    /// Sex the panel was last set up for; Init compares against it to decide whether the
    /// build/show/hide step must run again.
    /// </summary>
    ContentPackSex ContentPackSex0;

    /// <summary>
    /// Resolves the skin name to an id through the manager, stores it on PropiedadMorph, then has
    /// the character reapply its skin; the skin dropdown handler passes its caption text here.
    /// </summary>
    internal void PielSeleccionada(string NombrePiel)
    {
        Morph3DPTW.PropiedadMorph.IDPielSeleccionada= ContentPackManager_Controller.DameIDSkin(NombrePiel);
        Morph3DPTW.RefresPiel(ContentPackManager_Controller);
    }

    /// <summary>
    /// The build/show/hide block runs only on the first call or after the sex changes; the
    /// clothing, eyes and data-binding steps after it run on every call, so a new character of the
    /// same sex reuses the existing UI.
    /// </summary>
    public void Init(Morph3DPTW Morph3DPTW)
    {
        this.Morph3DPTW = Morph3DPTW;
        this.MorphGroups = Morph3DPTW.MorphGroups;
        if (!Inicializado || ContentPackSex0!= Morph3DPTW.ContentPackSex)
        {
            PanelSkinController.Init(Morph3DPTW, this);
            // Resets Content height before AddItem accumulates item heights onto it.
            Content.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

            if (Morph3DPTW.ContentPackSex == ContentPackSex.Male)
            {
                // Subgroup items for a sex are created only once; a later Init for the same sex
                // just toggles visibility.
                if (SubGrupoMorphPTWControllers.Count == 0)
                {

                    for (int i = 0; i < MorphGroups.Count; i++)
                    {
                        
                            MorphGroupPTW_View MorphGroupPTW_View = new MorphGroupPTW_View();
                            MorphGroups_View.Add(MorphGroupPTW_View);

                            // The include-inactive lookup plus SetActive(true) let the copy work
                            // even when the template object is inactive.
                            SubGrupoMorphPTWItem_Controller SubGrupoMorphPTWItem_Controller = Object.Instantiate(SubGrupoMorphPTWItem.gameObject, Vector3.zero, Quaternion.identity).GetComponentInChildren<SubGrupoMorphPTWItem_Controller>(true);
                            SubGrupoMorphPTWItem_Controller.gameObject.SetActive(true);
                            SubGrupoMorphPTWItem_Controller.Init(MorphGroups[i], MorphPTWITEM, SubGrupoMorphPTWItem, 1, this);
                            SubGrupoMorphPTWControllers.Add(SubGrupoMorphPTWItem_Controller);
                            // AddItem narrows the item, grows Content by its height and parents it
                            // under Content.
                            AddItem(SubGrupoMorphPTWItem_Controller.GetComponentInChildren<RectTransform>(true));
                     }
                    // Hides the other sex's subgroups, which may already exist from an earlier
                    // Init.
                    for (var i = 0; i < SubGrupoMorphPTWControllers_Female.Count; i++)
                    {
                        SubGrupoMorphPTWControllers_Female[i].Hide();
                    }
                }
                else
                {
                    for (int i = 0; i < SubGrupoMorphPTWControllers_Female.Count; i++)
                    {
                        SubGrupoMorphPTWControllers_Female[i].Hide();
                    }
                    for (int i = 0; i < SubGrupoMorphPTWControllers.Count; i++)
                    {
                        SubGrupoMorphPTWControllers[i].Show();
                    }
                }
               
            }
            else
            {
                if (SubGrupoMorphPTWControllers_Female.Count == 0)
                {

                    for (int i = 0; i < MorphGroups.Count; i++)
                    {

                        MorphGroupPTW_View MorphGroupPTW_View = new MorphGroupPTW_View();
                        MorphGroups_View.Add(MorphGroupPTW_View);

                        SubGrupoMorphPTWItem_Controller SubGrupoMorphPTWItem_Controller = Object.Instantiate(SubGrupoMorphPTWItem.gameObject, Vector3.zero, Quaternion.identity).GetComponentInChildren<SubGrupoMorphPTWItem_Controller>(true);
                        SubGrupoMorphPTWItem_Controller.gameObject.SetActive(true);
                        SubGrupoMorphPTWItem_Controller.Init(MorphGroups[i], MorphPTWITEM, SubGrupoMorphPTWItem, 1, this);
                        SubGrupoMorphPTWControllers_Female.Add(SubGrupoMorphPTWItem_Controller);
                        AddItem(SubGrupoMorphPTWItem_Controller.GetComponentInChildren<RectTransform>(true));
                    }
                    for (var i = 0; i < SubGrupoMorphPTWControllers.Count; i++)
                    {
                        SubGrupoMorphPTWControllers[i].Hide();
                    }
                } else
                {
                    for(int i= 0; i< SubGrupoMorphPTWControllers_Female.Count; i++)
                    {
                        SubGrupoMorphPTWControllers_Female[i].Show();
                    }
                    for (var i = 0; i < SubGrupoMorphPTWControllers.Count; i++)
                    {
                        SubGrupoMorphPTWControllers[i].Hide();
                    }
                }



            }
            // Recomputes Content height from the subgroup heights, replacing the running total
            // left by AddItem.
            Refresh(Morph3DPTW);
            Inicializado = true;
        }
        // Recorded after the check so the next Init compares against the sex just shown.
        this.ContentPackSex0 = Morph3DPTW.ContentPackSex;
        // The clothing panel is reloaded on every Init with the content packs for the current sex.
        PanelVesturaio_Controller.CargarContentPack(ContentPackManager_Controller.DameContentsPacksSexo(Morph3DPTW.ContentPackSex), this);

      
        Morph3DPTW.CambiadoSegmento = true;

        Ojos_Controller.Init(Morph3DPTW);
        PanelVesturaio_Controller.ToForm(Morph3DPTW);
        // Rebinds every morph item to this character's morph objects, including on calls that
        // skipped the build.
        LinkDatos(MorphGroups);

        // Keeps Content at least as tall as the panel itself.
        if (Content.GetComponent<RectTransform>().rect.height < GetComponent<RectTransform>().rect.height)
        {
            Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, GetComponent<RectTransform>().rect.height);


        }


    }

    /// <summary>
    /// Adds the item to the list for the current sex only if no entry with the same MorphName
    /// exists. The first one registered wins; for example, a second "Nose" item is ignored.
    /// </summary>
    internal void MorphPTWITEM_Controllers_Add(MorphPTWITEM_Controller morphPTWITEM_Controller,MorphPTW morphPTW)
    {
        if (Morph3DPTW.ContentPackSex == ContentPackSex.Male)
        {
            if (MorphPTWITEM_Controllers.Find(e => e.morphPTW.MorphName == morphPTW.MorphName)==null)
            {
                MorphPTWITEM_Controllers.Add(morphPTWITEM_Controller);
            }
        } else
        {
            if (MorphPTWITEM_Controllers_Female.Find(e => e.morphPTW.MorphName == morphPTW.MorphName) == null)
            {
                MorphPTWITEM_Controllers_Female.Add(morphPTWITEM_Controller);
            }
          
        }
       
    }
    
    public void SubkeySiguiente_Click()
    {
    }

    public void SubkeyAnterior_Click()
    {
    }

    /// <summary>
    /// Both paste handlers pass the selected option; the second passes true as the second argument.
    /// </summary>
    public void PegarSubkey_Click()
    {
        Morph3DPTW.ToPasteSubkeyRaiseEvent(OpcionSeleccionada,false);
    }
    public void PegarSubkeyHastaFinal_Click()
    {
        Morph3DPTW.ToPasteSubkeyRaiseEvent(OpcionSeleccionada, true);

    }

    /// <summary>
    /// Works on the character's own state; the argument is not read. The skin sliders call this
    /// after writing their values.
    /// </summary>
    internal void ToKey(PropiedadMorph PropiedadMorph)
    {
        Morph3DPTW.RefreshMesh();
        Morph3DPTW.RefreshSudor();
    }

    /// <summary>
    /// Hides every option panel, then shows one. An out-of-range opcion throws only after all
    /// panels are already hidden, and OpcionSeleccionada is left unchanged.
    /// </summary>
    public void ActivarOpcion(int opcion)
    {
        for (int i = 0; i < PanelesOpciones.Count; i++)
        {
            PanelesOpciones[i].SetActive(false);
        }
        PanelesOpciones[opcion].SetActive(true);
        OpcionSeleccionada = opcion;

    }


    /// <summary>
    /// Walks the top-level groups; LinkDatos1 handles their nested subgroups.
    /// </summary>
    public void LinkDatos(List<MorphGroupPTW> MorphGroups)
    {
        for (int i = 0; i < MorphGroups.Count; i++)
        {
            LinkDatos1(MorphGroups[i]);
        }
    }

    /// <summary>
    /// Depth-first: the group's own morphs first, then each subgroup recursively. Every morph must
    /// already have a registered item with the same MorphName, because FindIndex returns -1
    /// otherwise and the indexing throws.
    /// </summary>
    public void LinkDatos1(MorphGroupPTW MorphGroupPTW)
    {
        for (int i = 0; i < MorphGroupPTW.Morphs.Count; i++)
        {
            int Index;
            if (Morph3DPTW.ContentPackSex == ContentPackSex.Male)
            {
                 Index = MorphPTWITEM_Controllers.FindIndex(e => e.morphPTW.MorphName == MorphGroupPTW.Morphs[i].MorphName);
                
                 // Repoints the item at this group's morph object, so later edits go to the
                 // current character's data.
                 MorphPTWITEM_Controllers[Index].morphPTW = MorphGroupPTW.Morphs[i];
                 MorphPTWITEM_Controllers[Index].Morph3DPTW = Morph3DPTW;
           
                 MorphPTWITEM_Controllers[Index].ToForm(Morph3DPTW);
            } else
            {
                Index = MorphPTWITEM_Controllers_Female.FindIndex(e => e.morphPTW.MorphName == MorphGroupPTW.Morphs[i].MorphName);

                MorphPTWITEM_Controllers_Female[Index].morphPTW = MorphGroupPTW.Morphs[i];
                MorphPTWITEM_Controllers_Female[Index].Morph3DPTW = Morph3DPTW;

                MorphPTWITEM_Controllers_Female[Index].ToForm(Morph3DPTW);

            }
        }

        for (int i = 0; i < MorphGroupPTW.SubGroups.Count; i++)
        {
            LinkDatos1(MorphGroupPTW.SubGroups[i].MorphGroupPTW);
        }
    }

    /// <summary>
    /// Does nothing before Init. Morph items are refreshed only while the panel is active in the
    /// hierarchy, but clothing, skin and eyes are pushed every time; the skin panel does its own
    /// active check.
    /// </summary>
    public void ToForm()
    {
        if (Inicializado)
        {
            if (this.gameObject.activeInHierarchy)
            {
                if (Morph3DPTW.ContentPackSex == ContentPackSex.Male)
                {
                    for (int i = 0; i < MorphPTWITEM_Controllers.Count; i++)
                    {
                        MorphPTWITEM_Controllers[i].ToForm(Morph3DPTW);
                    }
                } else
                {
                    for (int i = 0; i < MorphPTWITEM_Controllers_Female.Count; i++)
                    {
                        MorphPTWITEM_Controllers_Female[i].ToForm(Morph3DPTW);
                    }
                }
                
                

            }
            PanelVesturaio_Controller.ToForm(Morph3DPTW);
            PanelSkinController.ToForm(Morph3DPTW, ContentPackManager_Controller);
            Ojos_Controller.ToFrom();
        }

    }

    /// <summary>
    /// Refreshes each root subgroup with the "only active morphs" toggle and sums their heights
    /// into Content. For example, subgroups of 40, 120 and 60 give 220, and on a 500-high panel
    /// Content becomes 500.
    /// </summary>
    public void Refresh(Morph3DPTW Morph3DPTW)
    {
        float Alto = 0;
        if (Morph3DPTW.ContentPackSex == ContentPackSex.Male)
        {
            for (int i = 0; i < SubGrupoMorphPTWControllers.Count; i++)
            {
                SubGrupoMorphPTWControllers[i].Refresh(mostrarSoloMorphsActivos.isOn);
                // Root and the owner reference are reassigned on every refresh, not only at
                // creation.
                SubGrupoMorphPTWControllers[i].Root = true;
                SubGrupoMorphPTWControllers[i].PanelMorph3d_Controller = this;
                SubGrupoMorphPTWControllers[i].Show(true, mostrarSoloMorphsActivos.isOn);
                // Alto is read after Refresh and Show, so it holds whatever height those calls
                // leave for the current toggle state.
                Alto += SubGrupoMorphPTWControllers[i].Alto;
            }
        }else
        {
            for (int i = 0; i < SubGrupoMorphPTWControllers_Female.Count; i++)
            {
                SubGrupoMorphPTWControllers_Female[i].Refresh(mostrarSoloMorphsActivos.isOn);
                SubGrupoMorphPTWControllers_Female[i].Root = true;
                SubGrupoMorphPTWControllers_Female[i].PanelMorph3d_Controller = this;
                SubGrupoMorphPTWControllers_Female[i].Show(true, mostrarSoloMorphsActivos.isOn);
                Alto += SubGrupoMorphPTWControllers_Female[i].Alto;
            }
        }
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Alto);
        if (Content.GetComponent<RectTransform>().rect.height < GetComponent<RectTransform>().rect.height)
        {
            Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, GetComponent<RectTransform>().rect.height);


        }
    }



    /// <summary>
    /// Parameterless form for UI events; uses the character stored by Init.
    /// </summary>
    public void Refresh()
    {
        Refresh(Morph3DPTW);
    }

    /// <summary>
    /// Toggling the filter relays out the whole list.
    /// </summary>
    public void mostrarSoloMorphsActivos_click()
    {
        Refresh();
    }

    /// <summary>
    /// Narrows the item by Content's left padding and adds its height to Content. For example, a
    /// 300×40 item with left padding 10 becomes 290×40, and Content grows from 100 to 140.
    /// </summary>
    public void AddItem(RectTransform Item)
    {
        Item.GetComponent<RectTransform>().sizeDelta = new Vector2(Item.rect.width - Content.padding.left, Item.rect.height);
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Content.GetComponent<RectTransform>().rect.height + Item.rect.height);
        Item.SetParent(Content.transform);
    }


    internal void MorphPTWITEM_Controllers_ADD(MorphPTWITEM_Controller item)
    {


    }

    /// <summary>
    /// Changes the character first, then raises ToPathRaiseEvent so listeners see the new state.
    /// </summary>
    public void AddContentPack(GameObject tempPack, AnchorPointProps_PTW AnchorPointSeleccionado)
    {



        Morph3DPTW.AddContentPackElement(tempPack, AnchorPointSeleccionado);
        Morph3DPTW.ToPathRaiseEvent();
    }

    public void DelContentPack(GameObject tempPack)
    {

        Morph3DPTW.DelContentPackElement(tempPack);
        Morph3DPTW.ToPathRaiseEvent();

    }

    /// <summary>
    /// Shows the option panel matching the serialized OpcionSeleccionada.
    /// </summary>
    private void Start()
    {
        ActivarOpcion(OpcionSeleccionada);
    }

    private void Update()
    {

    }
}
