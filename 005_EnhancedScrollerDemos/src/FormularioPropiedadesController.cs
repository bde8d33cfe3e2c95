/*
 * Properties panel that lists the property types of the selected assets as tabs and shows the form
 * for the chosen type. MostrarFormulario stores the assets, sizes the panel and rebuilds the tabs
 * from the first asset's properties; with several assets selected, only multi-selectable types are
 * kept. Choosing a tab raises TipoPropiedadesController.Seleccionada. The handler hides every
 * form, instantiates the form's prefab on first use and initializes it with the assets. The active
 * form is refreshed through UpdateFormularioActivo and receives post-render calls.
 */
using System;
using System.Collections.Generic;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class FormularioPropiedadesController : MonoBehaviour
{
    public FormularioPropiedadesReferenciasExternas ReferenciasExternas;
    public TipoPropiedadObjeto TipoPropiedadSeleccionada = TipoPropiedadObjeto.nulo;
    public GameObject PanelKeySeleccionada;
    public MenuPrincipalController MenuPrincipal;
    public RectTransform Rect;
    public ScrollViewSmoothWhelMousePTWController FormularioPropiedadesScroll;
    public GameObject OpcionesVerticalLayout;
    public TipoPropiedadesController TipoPropiedadesController;
    public GameObject ContentFormularios;
    public List<PropiedadesFormularioController> FormulariosSiempreActualizar = new List<PropiedadesFormularioController>();
    public List<PropiedadesAssets> PropiedadesAssets;
    public RectTransform Content;
    public HorizontalLayoutGroup HorizontalLayoutGroup;
    public Asset[] Assets;
    public PropiedadesFormularioController FormularioActivo;
    private bool minimizado;
    /// <summary>
    /// Reset to false even when the form's Init throws.
    /// </summary>
    public bool InicializandoFormulario {
        get;
        internal set;
    } = false;

    public float MinimizadoBotton = 556.65f;//el 0 es el suelo
    /// <summary>
    /// Subscribes to tab selection and publishes the external references through HelperCache.
    /// </summary>
    private void Awake()
    {
        TipoPropiedadesController.Seleccionada += TipoPropiedadesController_Seleccionada;
        HelperCache.ReferenciasExternas = ReferenciasExternas;
    }

    /// <summary>
    /// The result depends only on the active form: true when one exists and its TipoPropiedad
    /// equals Tipo.
    /// </summary>
    public bool FormularioActivoEsTipo(TipoPropiedadObjeto Tipo)
    {
        if (FormularioActivo == null)
            return false;

        //si hay un formulario de siempre actualizar comprobamos que sea de este tipo
        for (int i = FormulariosSiempreActualizar.Count, e = 0; e < i; e++)
        {
            //si es de distinto tipo, estaria el formulario Activo abierto pillamos ese en consideracion
                if (FormulariosSiempreActualizar[e] == null || FormulariosSiempreActualizar[e].TipoPropiedad != Tipo)
                    break;
        }

        if (FormularioActivo == null || FormularioActivo.TipoPropiedad != Tipo)
            return false;

        return true;
    }

    public void TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        //vamos a ocultar todos los forms y mostrar el que corresponda
        OcultarTodoslosFormularios();

        // The type is remembered even when no form exists for it, so
        // SeleccionarUltimaPropiedadSeleccionada can pick it again later.
        TipoPropiedadSeleccionada = tipoPropiedadObjeto;

        PropiedadesAssets PropiedadForm = PropiedadesAssets.Find(e => e.TipoPropiedad == tipoPropiedadObjeto);
        // Starts true, so a form that already exists is initialized again with the current assets
        // on every selection; it becomes false only when the prefab fails to instantiate.
        bool InstanciadoNuevo = true;
        if (PropiedadForm != null)
        {
            if (PropiedadForm.FormularioMain == null)
            {

                if (PropiedadForm.InstanciarFormularioPrefab(ContentFormularios))
                {
                    InstanciadoNuevo = true;
                }
                else
                {
                    InstanciadoNuevo = false;
                    FormularioActivo = null;
                }
            }

            if (InstanciadoNuevo)
            {
                //Estamos inicializando para bloquear los toPath
                InicializandoFormulario = true;
                try
                {
                    PropiedadForm.FormularioMain.Init(Assets, tipoPropiedadObjeto);
                    FormularioActivo = PropiedadForm.FormularioMain;
                }
                catch (Exception error)
                {
                    DebugPTW.logError("Error en Inicializando Formulario: " + error.Message);
                    InicializandoFormulario = false;
                    // After a failed Init the exception propagates and FormularioActivo keeps its
                    // previous value.
                    throw;
                }
                InicializandoFormulario = false;
            }


        }
        else
        {
            FormularioActivo = null;
        }

        // Resizes the scroll content after the visible forms change.
        FormularioPropiedadesScroll.UpdateContentSize(true);
    }


    private void OcultarTodoslosFormularios()
    {
        for (int i = PropiedadesAssets.Count, e = 0; e < i; e++)
        {
            PropiedadesAssets[e].OcultarTodo();
        }
    }

    internal void AddSimpreActualizar(PropiedadesFormularioController propiedadesFormularioController)
    {
        FormulariosSiempreActualizar.AddIfnoExist(propiedadesFormularioController);
    }

    internal void RemoveSimpreActualizar(PropiedadesFormularioController propiedadesFormularioController)
    {
        FormulariosSiempreActualizar.Remove(propiedadesFormularioController);
    }

    public void MostrarFormulario(Asset Asset,bool minimizado)
    {
        Asset[] LisAsset = { Asset };
        MostrarFormulario(LisAsset,minimizado);
    }

    public void MostrarFormulario(Asset[] Assets, bool minimizado)
    {
        MenuPrincipal.Hide();
        this.minimizado = minimizado;
        if (Rect == null)
            Rect = GetComponent<RectTransform>();

        if (minimizado)
            Rect.Bottom(MinimizadoBotton);
        else
            Rect.Bottom(0);

        // Toggling the object re-enables it with the new assets assigned, after which OnEnablePTW
        // rebuilds the tabs.
        gameObject.SetActive(false);
        this.Assets = Assets;
        gameObject.SetActive(true);

            OnEnablePTW();

    }

    

    /// <summary>
    /// Tabs come from the first asset only. With one asset every property gets a tab; with several,
    /// only types whose PropiedadesAssets entry is MultiSeleccionable, so types without an entry
    /// are dropped.
    /// </summary>
    private void OnEnablePTW()
    {
        HorizontalLayoutGroup.childControlHeight = false;
        TipoPropiedadesController.Release();        
        bool MultiSeleccion = (Assets.Length > 1);
        int PropiedadesActivables = 0;
        for (int i = Assets[0].Propiedades.Count, e = 0; e < i; e++)
        {            
            {
                if (!MultiSeleccion || MultiSeleccion && PropiedadMultiSeleccionable(Assets[0].Propiedades[e]))
                {
                    TipoPropiedadesController.AddPropiedad(Assets[0].Propiedades[e]);
                }
                // Counts every property of the first asset, including those skipped in
                // multi-selection. The content width is item width times (count + 1); for example,
                // 4 properties with 40-unit items give 200.
                PropiedadesActivables++;
            }
        }

        Content.sizeDelta = new Vector2(TipoPropiedadesController.PropiedadItemAncho * (PropiedadesActivables + 1), Content.sizeDelta.y);

        HorizontalLayoutGroup.childControlHeight = false;

        // The options layout is shown only in minimized mode.
        OpcionesVerticalLayout.SetActive(minimizado);
        SeleccionarUltimaPropiedadSeleccionada();
    }

    private bool PropiedadMultiSeleccionable(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        PropiedadesAssets PropiedadForm = PropiedadesAssets.Find(e => e.TipoPropiedad == tipoPropiedadObjeto);

        if (PropiedadForm != null)
        {
            return PropiedadForm.MultiSeleccionable;
        }

        return false;
    }

    /// <summary>
    /// The key panel appears only when exactly one orange key is selected, and then the first
    /// asset's first property tab is chosen.
    /// </summary>
    internal void UpdateKeysNaranjasSeleccionadas()
    {
        bool MostrarKeySeleccionada = helperPTW.KeysNaranjasSeleccionadas.Count == 1;
        PanelKeySeleccionada.SetActive(MostrarKeySeleccionada);

        if (MostrarKeySeleccionada)
        {
            TipoPropiedadesController.Seleccionar(Assets[0].Propiedades[0],true);
        }
    }

    private void SeleccionarUltimaPropiedadSeleccionada()
    {
        //si tenemos seleccionada una propiedad no nula y el asset contiene la propiedad seleccionada la ponemos como activa
        if(TipoPropiedadSeleccionada != TipoPropiedadObjeto.nulo && Assets[0].Propiedad_Existe(TipoPropiedadSeleccionada))
        {
            // Passing true makes Seleccionar fall back to the first tab when the type has no tab,
            // which can happen after multi-selection filtering.
            TipoPropiedadesController.Seleccionar(TipoPropiedadSeleccionada,true);
        }
        else
        {
            TipoPropiedadesController.Seleccionar(Assets[0].Propiedades[0], true);
        }
    }

    /// <summary>
    /// Does nothing if the panel is already hidden; otherwise it shows the options layout again for
    /// the next opening and drops the active form.
    /// </summary>
    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            OpcionesVerticalLayout.SetActive(true);
            FormularioActivo = null;
        }
    }

    internal void OnPostRenderPTW()
    {
        if(FormularioActivo)
        FormularioActivo.OnPostRenderPTW();
    }

    /// <summary>
    /// Switches to the position, rotation or scale tab to match the gizmo, only while the panel is
    /// visible and that tab is not already selected. No fallback is used, and other gizmo types are
    /// ignored.
    /// </summary>
    internal void MostrarPropiedadTransformada(RTEditor_V12.GizmoType activeGizmoType)
    {
        if (!gameObject.activeInHierarchy)
            return;

        switch (activeGizmoType)
        {
            case RTEditor_V12.GizmoType.Position:
                if (TipoPropiedadSeleccionada != TipoPropiedadObjeto.LocalPosition)
                    TipoPropiedadesController.Seleccionar(TipoPropiedadObjeto.LocalPosition,false);
                break;
            case RTEditor_V12.GizmoType.Rotation:
                if (TipoPropiedadSeleccionada != TipoPropiedadObjeto.LocalRotation)
                    TipoPropiedadesController.Seleccionar(TipoPropiedadObjeto.LocalRotation, false);
                break;
            case RTEditor_V12.GizmoType.Scale:
                if (TipoPropiedadSeleccionada != TipoPropiedadObjeto.LocalScale)
                    TipoPropiedadesController.Seleccionar(TipoPropiedadObjeto.LocalScale, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ActualizandoFormulario stays set while the active form refreshes; finally clears it, and an
    /// exception is logged rather than rethrown.
    /// </summary>
    internal void UpdateFormularioActivo()
    {
        if (FormularioActivo != null)
        {
            try
            {
                helperPTW.ActualizandoFormulario = true;
                FormularioActivo.ToForm();
                helperPTW.ActualizandoFormulario = false;
            }
            catch (Exception error)
            {
                DebugPTW.logError("Error en Actualizando Formulario: " + error.Message);
            }
            finally
            {
                helperPTW.ActualizandoFormulario = false;
            }
        }

    }
}
