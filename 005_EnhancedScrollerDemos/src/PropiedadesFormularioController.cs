/*
 * Base behaviour for property forms that edit the active subkey of one or more assets. Init stores
 * the assets, subscribes to the copy/paste events of CopiarPegarSubkeysController, sets the
 * caption and colour for the property type, shows the form and can call ToForm. Subclasses
 * override ToForm and ToPath to move values between the widgets and the path. A paste request
 * first shows a Yes/No box: the *0 handler stores the subkey, and the matching *1 method passes it
 * to the virtual paste hook. Disabling the object clears Assets.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.  UI;

public class PropiedadesFormularioController : MonoBehaviour
{
    
    public CopiarPegarSubkeysController CopiarPegarSubkeysController;
    /// <summary>
    /// Subclasses set this while they load or save, so that re-entrant ToForm and ToPath calls
    /// return without doing anything.
    /// </summary>
    public bool Cargando;
    public bool FromToPath;
    /// <summary>
    /// Only the first element is read by Asset, Path and the subclasses. The array is null after
    /// Disabled.
    /// </summary>
    public AssetBase[] Assets;

    public AssetBase Asset
    {
        get
        {
            // Returns null when Assets is null or empty.
            if (Assets != null && Assets.Length > 0)
            {
                return Assets[0];
            }
            return null;
        }
    }
    public PathGameObject Path
    {
        get
        {
            // Returns null in the same cases as Asset, and otherwise the first asset's active
            // path.
            if (Assets != null && Assets.Length > 0)
            {
                return Assets[0].PathActivo;
            }
            return null;
        }
    }
    internal bool IniciandoFormulario
    {
        // Forwards to a flag held by helperPTW, so every form reads and writes the same value.
        get { return helperPTW.IniciandoFormularioPropiedades; }
        set { helperPTW.IniciandoFormularioPropiedades = value; }
    }
    public bool Iniciado;
    public bool ObligarActualizarFormulario;

    public Text CaptionLabel;
    public Image Coco;
    public TipoPropiedadObjeto TipoPropiedad;
    public bool SiempreActualizar;
    /// <summary>
    /// Shared by all three paste flows, so a newer request overwrites the stored subkey before an
    /// older box is answered.
    /// </summary>
    PropiedadObjetoPTW subkeyPegar;
    private ControllerAssets _controllerAsset;

    public bool Cancel;

    public ControllerAssets ControllerAsset
    {
        get { return _controllerAsset; }
        set { _controllerAsset = value; }
    }

    public virtual void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
       

    }

    public virtual void ToForm()
    {
       
    }

    public virtual void AsociarObjeto(Asset asset)
    {
    }

    public virtual void OnPostRenderPTW()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void ToPath()
    {

        // Forwards to ToPath(true), so overriding only the bool version also covers this call.
        ToPath(true);
    }

    public virtual void ToPath(bool Refresh)
    {
        
    }

    public void Init(AssetBase Asset, TipoPropiedadObjeto TipoPropiedad)
    {
        // Wraps the single asset in an array and calls the virtual array overload, so any subclass
        // override of that overload runs.
        AssetBase[] ass = new AssetBase[] { Asset };
        Init(ass,TipoPropiedad);
    }

    public void CopiarPegarSubkey_OverElement(Transform objetoover)
    {
       
        CopiarPegarSubkeysController.Show(objetoover,TipoPropiedad);
    }

    public void CopiarPegarSubkeysController_PegarPosteriores0(PropiedadObjetoPTW subkey)
    {
        subkeyPegar = subkey;
        // The string passed here matches the name of
        // CopiarPegarSubkeysController_PegarPosteriores1 below; the same pairing holds for the
        // other two paste flows.
        HelperCache.MsgBox_Iniciar(gameObject,"Paste Subkey Properties", "Do you want Paste the copied values to this subkey and next subkeys?",MsgboxIcon.Question,MsgboxButtons.Yes_No,"CopiarPegarSubkeysController_PegarPosteriores1","MSGBox_Cancel_Msg");
    }
    public virtual void CopiarPegarSubkeysController_PegarPosteriores(PropiedadObjetoPTW subkey) { }
    public void CopiarPegarSubkeysController_PegarPosteriores1()
    {
        CopiarPegarSubkeysController_PegarPosteriores(subkeyPegar);
    }

    ///Anteriores
    public void CopiarPegarSubkeysController_PegarAnteriores0(PropiedadObjetoPTW subkey)
    {
        subkeyPegar = subkey;
        HelperCache.MsgBox_Iniciar(gameObject,"Paste Subkey Properties", "Do you want Paste the copied values to this subkey and previous subkeys?",MsgboxIcon.Question,MsgboxButtons.Yes_No,"CopiarPegarSubkeysController_PegarAnteriores1","MSGBox_Cancel_Msg");
    }
    public virtual void CopiarPegarSubkeysController_PegarAnteriores(PropiedadObjetoPTW subkey)
    {
    }
    public void CopiarPegarSubkeysController_PegarAnteriores1()
    {
        CopiarPegarSubkeysController_PegarAnteriores(subkeyPegar);
    }

    ///Solo para este subkey
    public void CopiarPegarSubkeysController_Pegar0(PropiedadObjetoPTW subkey)
    {
        subkeyPegar = subkey;
        HelperCache.MsgBox_Iniciar(gameObject,"Paste Subkey Properties", "Do you want Paste the copied values to this subkey",MsgboxIcon.Question,MsgboxButtons.Yes_No,"CopiarPegarSubkeysController_Pegar1","MSGBox_Cancel_Msg");
    }
    public void CopiarPegarSubkeysController_Pegar1()
    {
        CopiarPegarSubkeysController_Pegar(subkeyPegar);
    }
    public virtual void CopiarPegarSubkeysController_Pegar(PropiedadObjetoPTW subkey)
    {
    }

    public virtual PropiedadObjetoPTW CopiarPegarSubkeysController_Copiar()
    {
        return null;
    }

    public void CopiarPegarSubkeysController_DesasociarEventos()
    {
        // Undoes the subscriptions made by Init, including this handler's own. Each -= removes one
        // subscription, so this must run once per Init.
        CopiarPegarSubkeysController.Copiar -= CopiarPegarSubkeysController_Copiar;
        CopiarPegarSubkeysController.DesasociarEventos -= CopiarPegarSubkeysController_DesasociarEventos;

        CopiarPegarSubkeysController.Pegar -= CopiarPegarSubkeysController_Pegar0; 
        CopiarPegarSubkeysController.PegarAnteriores -= CopiarPegarSubkeysController_PegarAnteriores0;
        CopiarPegarSubkeysController.PegarPosteriores -= CopiarPegarSubkeysController_PegarPosteriores0;
    }

    public virtual void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        // Calls with two arguments bind here rather than to the overload below, so UpdateForm is
        // false and loading the form is left to the caller.
        Init(Assets,TipoPropiedad,false);
    }
    public virtual void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad, bool UpdateForm = true)
    {
        Cancel = false;
        // Unity's object bool test skips wiring when no controller is assigned or it has been
        // destroyed. Each Init adds the handlers again, and C# events keep duplicates until
        // DesasociarEventos removes them.
        if (CopiarPegarSubkeysController)
        {
            CopiarPegarSubkeysController.Copiar += CopiarPegarSubkeysController_Copiar;
            CopiarPegarSubkeysController.DesasociarEventos += CopiarPegarSubkeysController_DesasociarEventos;

            CopiarPegarSubkeysController.Pegar += CopiarPegarSubkeysController_Pegar0;
            CopiarPegarSubkeysController.PegarAnteriores += CopiarPegarSubkeysController_PegarAnteriores0;
            CopiarPegarSubkeysController.PegarPosteriores += CopiarPegarSubkeysController_PegarPosteriores0;
        }
        // Forms flagged SiempreActualizar register with the shared form controller, and Hide
        // unregisters them.
        if (SiempreActualizar)
        {
            helperPTW.FormularioPropiedadesController.AddSimpreActualizar(this);
        }

        this.Assets = Assets;

        ObligarActualizarFormulario = true;
        this.TipoPropiedad = TipoPropiedad;

        CaptionLabel.text = helperPTW.PropiedadSubkey_Nombre(TipoPropiedad);
        Coco.color = helperPTW.PropiedadSubkey_Color(TipoPropiedad);
        // Show runs after Assets, TipoPropiedad and the caption are set, so overrides can rely on
        // them.
        Show();

        helperPTW.Refresh();

        if (UpdateForm)
        {
            ToForm();
        }
    }

    public virtual void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones,float porcentaje)
    {
        // The path becomes its asset's active one first, so Path and the subclasses read this
        // path.
        pathObjeto.Asset.PathActivo = pathObjeto;
        Init(pathObjeto.Asset, tipoPropiedad);
    }



    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        helperPTW.FormularioPropiedadesController.RemoveSimpreActualizar(this);

        gameObject.SetActive(false);
    }
    public virtual void PreDesseleccionar()
    {
    }

    public virtual void Disabled()
    {
        Assets = null;
    }
    public virtual void OnDisable()
    {
        // Clearing Assets here is why a subclass's ToPath can find it null.
        Disabled();
    }
    public virtual void Awake()
    {
        Iniciado = true;
    }


}
