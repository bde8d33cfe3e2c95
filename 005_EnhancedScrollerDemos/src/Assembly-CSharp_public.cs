/*
 * Holds the shared state of a scene asset: its type, names, database id, paths, controllers, gizmo
 * flags and the BasixObject component on its GameObject. Most transform members here are virtual
 * and only log an error and return a neutral value, so position, rotation, scale and the active
 * path come from subclass overrides. Paths live in a lazily built CPaths collection. PathCero is a
 * zero-percent path taken from the current transform, and PathActivo points at the path in use.
 * BasixObject creation goes through CrearBasixObject, which is gated by file loading, Creandose
 * and CreandoBasixObject. Drag and edit code raises the events, and CompareTo orders assets by
 * Zorder.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


[Serializable]
public class AssetBase : IComparable<AssetBase>
{
    //Dragtranslation
    internal Vector3 Posicion0 = Vector3Extensions.nulo;
    internal Vector3 LocalPosicionPath0;

    //movidoporpath
    private bool _movidoPorPath = false;

    public delegate void DelegadosinParametros();
    public delegate void Movido();
    public delegate void MovidoVector(Vector3 NewLocalPosition);
    public delegate void Rotado();
    public delegate void Escala();


    public event DelegadosinParametros BeforeDeleteEvent;
    public event DelegadosinParametros MovidoPorPathEvent;
    public event Movido ToPathEvent;
    public event Movido MovidoEvent;
    public event MovidoVector MoviendoEvent;
    public event Rotado RotadoEvent;
    public event Rotado RotandoEvent;
    public event Escala EscaladoEvent;
    public event Escala EscalandoEvent;
    public float VelocidadActual;
    public Vector3 PositionLookAt;


    /// <summary>
    /// Setting true raises MovidoPorPathEvent on every assignment, even when the flag was already
    /// true. Setting false raises nothing.
    /// </summary>
    public bool MovidoPorPath
    {
        get { return _movidoPorPath; }
        set
        {
            _movidoPorPath = value;
            if (_movidoPorPath)
            {
                if (MovidoPorPathEvent != null)
                    MovidoPorPathEvent();
            }
        }
    }

    public delegate void SinParametros();
    public event SinParametros VisibleGizmo3DCambiado;     // (PTW) 16/02/2023
    public event SinParametros VisibleGizmoCambiado;        // (PTW) 16/02/2023
    private string _IDAssetDB = "123456";

    /// <summary>
    /// Only Asset3D assets get a real key. The first read while the field still holds its initial
    /// default calls helperPTW.DameKeyString once and stores the result, so later reads return the
    /// same key. Every other type ignores the stored field and returns its TipoGameObject enum
    /// number as text, so a member numbered 4 yields "4".
    /// </summary>
    public string IDAssetDB
    {
        get
        {
            if (this.TipoGameObject == TipoGameObject.Asset3D)
            {
                if (_IDAssetDB == "123456")
                {
                    _IDAssetDB = helperPTW.DameKeyString();
                    return _IDAssetDB;
                }
                else
                    return _IDAssetDB;
            }
            return ((int)this.TipoGameObject).ToString();
        }
        set
        {
            _IDAssetDB = value;
        }
    }



    //Usado en spinner modificador de posición PositionController (posicindex) para saber el origen
    public Vector3 OffsetPositionController
    {
        get { return Offset; }
    }

    /// <summary>
    /// True when the type appears anywhere in Propiedades. A duplicate entry makes no difference.
    /// </summary>
    internal bool Propiedad_Existe(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        return (Propiedades.FindIndex(e => (e == tipoPropiedadObjeto)) == -1) ? false : true;
    }


    /// <summary>
    /// Not serialized. CrearListadePropiedadesdelGameObject refills it on each type change, and
    /// CrearPathCeroFromAsset passes it to the zero path.
    /// </summary>
    [System.NonSerialized]
    public List<TipoPropiedadObjeto> Propiedades = new List<TipoPropiedadObjeto>();      

    [SerializeField]
    private ControllerAssets _ControllerAsset; //Pto, Cuando se copie un asset al desde la spline hay que copiar el controller dentro del json 
                                               //Copiarlo de uno de los controllers de la lista de controllerasset seleccionado el tipo correspondiente
    public ControllerAssets ControllerAsset
    {
        // Falls back to the first entry of ControllerAssets when nothing was assigned, and returns
        // null when that list is empty.
        get
        {
            if (_ControllerAsset != null)
                return _ControllerAsset; //la primera dps 

            if (ControllerAssets != null && ControllerAssets.Count > 0)
            {
                return ControllerAssets[0]; //la primera dps 
            }
            else
                return null;
        }
        // Assigning a controller also points its Asset back at this asset. Assigning null clears
        // the field and leaves the previous controller untouched.
        set
        {
            _ControllerAsset = value;
            if (value != null)
                _ControllerAsset.Asset = this;
        }
    }
    /// <summary>
    /// Returns the first controller whose runtime type is exactly T, so subclasses of T don't
    /// match. Returns default(T), which is null for reference types, when nothing matches.
    /// </summary>
    internal T DameController<T>()
    {
        int contrerr = this.ControllerAssets.Count;
        for (int i = 0; i < contrerr; i++)
        {
            if (this.ControllerAssets[i].GetType() == typeof(T))
            {
                return (T)((object)this.ControllerAssets[i]);
            }
        }
        return default(T);
    }
    public virtual bool EscalarHijosEnabled
    {
        get { return _EscalarHijosEnabled; }
        set
        {
            _EscalarHijosEnabled = value;
        }
    }

    internal bool TieneGizmo;
    internal bool TieneGizmo3D;

    public PathGameObject DameDefaultPath()//cuidado cambiar en dependencias
    {
        return DameDefaultPath(CrearSinoExiste: false);
        
    }
    /// <summary>
    /// The result is routed through the PathActivo setter, even when it is null, and then read back
    /// through the getter, so the value returned depends on how a subclass implements PathActivo.
    /// </summary>
    public PathGameObject DameDefaultPath(bool CrearSinoExiste)
    {
        PathActivo = Paths.DameDefaultPath(CrearSinoExiste);
        return PathActivo;
    }
    /// <summary>
    ///Siempre hay que simularlo antes de usarlo 
    /// </summary>
    /// <returns></returns>
    public PathGameObject CrearPathActivoCero()
    {
        // The zero path is built on first use only. Every call still forces it back to 0 percent,
        // marks it as the zero path, makes it active if it isn't, and registers the active path
        // with helperPTW.escenaMM.
        if (PathCero == null)
            CrearPathCeroFromAsset();
        PathCero.Porcentaje = 0;
        PathCero.EsPathCero = true;
        if (_PathActivo != PathCero)
            PathActivo = PathCero;
        helperPTW.escenaMM.PathActivos_Add(_PathActivo);
        return PathCero;
    }
    [System.NonSerialized]
    public AssetDB AssetDB; //AssetDBAssetName
    /// <summary>
    /// Falls back to the TipoGameObject name when no AssetDB is attached. CrearBasixObject uses
    /// this value in the Basix class name.
    /// </summary>
    public string AssetDBAssetName
    {
        get
        {
            if (AssetDB != null)
                return AssetDB.AssetName;
            else
                return TipoGameObject.ToString();
        }
    }
    private long _AssetID;
    //Como scene manager: from format, fromlegacy, used by lmain 
    internal virtual void AntesdeModificarTransformadaMeshMaker()
    {
    }

    //Como scene manager: from format, fromlegacy, used by lmain 
    internal virtual void DespuesModificarTransformadaMeshMaker(bool refreshPath)
    {
    }

    //Como scene manager: from format, fromlegacy, used by lmain 
    public virtual StringBuilder ToXML()
    {
        // Without an override, nothing is serialized and an error is logged.
        DebugPTW.logError("ToXML AssetBase!!!");
        return new StringBuilder();
    }
    public virtual StringBuilder ToXML_Especifico()
    {
        DebugPTW.logError("ToXML_Especifico AssetBase!!!");
        return new StringBuilder();
    }
    public virtual void FromXML(string xml,long AssetID = -1, long IDClaseBasix = -1)//TIPO: tiene que saber de que se está cargando (fromformat, tag2file..)
    {
        DebugPTW.logError("FromXML AssetBase!!!");
    }
    internal virtual void FromXML_Especifico(string assetXML)
    {
        DebugPTW.logError("FromXML_Especifico AssetBase!!!");
    }

    public virtual DrawPoligonPTW_Controller DrawPoligonPTW_Controller
    {
        get { return null; }
        set { }
    }
    /// <summary>
    /// Snapshots the current local and world position, the VerticePivot0 local position and the
    /// local rotation into PathCero as its starting values, then lets the path build itself from
    /// Propiedades at 0 percent. Nothing happens when PathCero already exists, so a later transform
    /// change isn't captured until PathCero is cleared. VerticePivot0 must be assigned, or reading
    /// its localPosition throws.
    /// </summary>
    internal void CrearPathCeroFromAsset()
    {
        if (PathCero == null)
        {
            //Esto lo tiene que crear el que lo llame debauras

            //el path crea su informacion 
            //añadirlo a paths del asset 
            if (PathCero == null)
            {
                PathCero = new PathGameObject(this);
            }
            PathCero.Porcentaje = 0;
            PathCero.EsPathCero = true;
            PathCero.LocalPosition0 = LocalPosition;
            PathCero.Position0 = Position;

            PathCero.VerticeLocalPosition0 = VerticePivot0.localPosition;

            PathCero.LocalRotacion0 = GetLocalRotation();
            PathCero.Asset = this;
            PathCero.CrearFromAsset(Propiedades, PathCero.Porcentaje);

        }
    }

  
    [System.NonSerialized]
    //(basic) - DEVEX - PathGameObject viejo, Path de la posicion que corresponde el mesh ACTIVO
    public PathGameObject PathCero;


    public Transform VerticeAnimacion_Rojo;
    public bool _EscalarHijosEnabled;





    public virtual long IDAsset
    {
        get { return _AssetID; }
        set { _AssetID = value; }
    }
    public List<PathOptionData> ListaPaths
    {
        get
        {
            return Paths.ListaPaths;
        }
    }
    /// <summary>
    /// Clears the active-path field directly, bypassing the PathActivo setter, when the removed
    /// path has the same PathID. Path must not be null while a path is active.
    /// </summary>
    public void RemovePath(PathGameObject Path)
    {
        if (_PathActivo != null && Path.PathID == _PathActivo.PathID)
            _PathActivo = null;
        Paths.Remove(Path);
    }

    [System.NonSerialized]
    public PathGameObject _PathActivo;
    public void SetPathActivo_Basix(PathGameObject Path)
    {
        PathGameObject pathOri = _PathActivo;
        PathActivo = Path;
    }

    [SerializeField]
    private Transform _positionTransformada;
    public Transform PositionTransformada
    {
        get { return _positionTransformada; }
        set { _positionTransformada = value; }
    }
    public  string NombreAssetPublicoSentencias;














    /// <summary>
    /// Turns the transform only once a target has been set, meaning PositionLookAt is no longer the
    /// Esnulo marker. PositionTransformada must be assigned.
    /// </summary>
    internal void UpdateLookAt()
    {
        if (!Vector3Extensions.Esnulo(PositionLookAt))
        {
            PositionTransformada.LookAt(PositionLookAt);
        }
    }
    public void DrawLookAt()
    {
        IMDraw.Box3D(PositionLookAt, Vector3.one, Color.red);
    }

    /// <summary>
    /// Reentrancy guard for the NombreAssetPublico setter.
    /// </summary>
    internal bool CambiandoNombre;
    /// <summary>
    /// Returns the explicit public name when it is non-empty, otherwise the scene name, so setting
    /// an empty string falls back again. A set that arrives while another set is still running is
    /// dropped.
    /// </summary>
    public virtual string NombreAssetPublico
    {
        get
        {
            if (_NombreAssetPublico != "")
                return _NombreAssetPublico;
            return NombreAssetenEscena;

        }
        set
        {
            if (CambiandoNombre)
                return;

            CambiandoNombre = true;
            try
            {
                _NombreAssetPublico = value;
            }
            catch (Exception ex)
            {
            }
            CambiandoNombre = false;
        }
    }
    internal string _NombreAssetPublico = "";


    public string NombreAssetenEscena //(basic) - DEVEX - (todos al poner este comentario). Revisar para pasar todo a NombreAssetenEscena
    {
        get { return _NombreAssetenEscena; }
        set { _NombreAssetenEscena = value; }
    }
    private string _NombreAssetenEscena = "";

    private bool _Objeto2D = false;
    public virtual bool Objeto2D
    {
        get { return _Objeto2D; }
        set
        {
            _Objeto2D = value;
        }
    }

    public Vector3 EscalaInicial = Vector3.zero;
    public Vector3 _PosicionInicial = Vector3.zero;
    public Vector3 PosicionInicial { set { _PosicionInicial = value; } }
    internal virtual Vector3 GetLocalScale()
    {
        DebugPTW.logError("GetLocalScale AssetBase!!!");
        return Vector3.one;
    }
    internal virtual Vector3 GetScale()
    {
        DebugPTW.logError("GetScale AssetBase!!!");
        return Vector3.one;
    }
    /// <summary>
    /// The editor's LocalGizmo toggle picks the space: false gives GetScale and true gives
    /// GetLocalScale. The base getter also logs an error on every read.
    /// </summary>
    public virtual Vector3 LocalorGlobalScale
    {
        get
        {
            DebugPTW.logError("LocalorGlobalScale AssetBase!!!");
            if (!helperPTW.CintaMain_MeshEditor.LocalGizmo)
                return GetScale();
            else
                return GetLocalScale();
        }
    }
    internal virtual Vector3 GetPositionOrLocalPosition()
    {
        DebugPTW.logError("GetPositionOrLocalPosition AssetBase!!!");
        return Vector3.zero;
    }

    internal virtual void Refresh(PathGameObject Path, float porcentaje)
    {
        DebugPTW.logError("Refresh AssetBase!!!");
    }
    internal virtual void Refresh(PathGameObject Path, bool PorcentajePathBar)
    {
        DebugPTW.logError("Refresh AssetBase!!!");
    }

    internal virtual void Refresh()
    {
        DebugPTW.logError("Refresh AssetBase!!!");
    }
    internal virtual void Refresh(float porcentaje)
    {
        DebugPTW.logError("Refresh AssetBase!!!");
    }

    /// <summary>
    /// The getter returns zero here, and the setter forwards to SetPosition.
    /// </summary>
    public virtual Vector3 Position
    {
        get
        {
            return Vector3.zero;
        }
        set
        {
            SetPosition(value);

        }

    }
    internal virtual void SetPosition(Vector3 position)
    {
        Debug.LogError("Setposition de AsserBase!!!");
    }

    public virtual Vector3 PositionToPathGameObject
    {
        get
        {
            Debug.LogError("PositionToPathGameObject de AsserBase!!!");
            return Vector3.zero;
        }
    }

    internal TipoGameObject _TipoGameObject = TipoGameObject.Nulo;
    /// <summary>
    /// Only a real change rebuilds the property list. Assigning Camara also sets EsCamara, but this
    /// setter doesn't clear EsCamara when the type changes away.
    /// </summary>
    public TipoGameObject TipoGameObject
    {
        get { return _TipoGameObject; }
        set
        {
            if (_TipoGameObject != value)
            {
                _TipoGameObject = value;
                CrearListadePropiedadesdelGameObject();
                if (_TipoGameObject == TipoGameObject.Camara)
                    EsCamara = true;
            }
        }

    }
    internal virtual bool RotacionTangencialPorDefecto()
    {
        return false;
    }
    internal virtual void CrearListadePropiedadesdelGameObject()
    {
        
    }

   


   
    /// <summary>
    /// OffsetPositionController reads this value.
    /// </summary>
    public virtual Vector3 Offset
    {
        get
        {
            Debug.LogError("Offset de AsserBase!!!");
            return Vector3.zero;
        }
    }

    public virtual Vector3 LocalPosition
    {
        get
        {
            Debug.LogError("LocalPosition de AsserBase!!!");
            return Vector3.zero;
        }
        set
        {
        }
    }

 
    public virtual Vector3 LocalEulerRotation
    {
        set
        {

            Debug.LogError("LocalEulerRotation de AsserBase!!!");
        }
    }

    public virtual Vector3 EulerRotation
    {
        set
        {

            Debug.LogError("EulerRotation de AsserBase!!!");
        }
    }

    /// <summary>
    /// Serialized pivot that CrearPathCeroFromAsset reads as the zero path's starting vertex
    /// position.
    /// </summary>
    [SerializeField]
    internal Transform VerticePivot0;

    private Transform _VerticePivot;
    public Transform VerticePivot
    {
        get { return _VerticePivot; }
        set { _VerticePivot = value; }
    }
    
   

    public virtual Vector3 LocalScale
    {
        set
        {

            Debug.LogError("LocalScale de AsserBase!!!");
        }
    }

    internal virtual Vector3 GetEulerRotation()
    {
        Debug.LogError("GetEulerRotation de AsserBase!!!");
        return Vector3.zero;
    }



    internal virtual void SetLocalPositionorPositionFromPositionController(Vector3 Position, ref Vector3 Position0, SpinnerModificadoType SpinnerModificadoType)
    {
        Debug.LogError("SetLocalPositionorPositionFromPositionController de AsserBase!!!");
    }
    internal virtual void SetLocalPositionAddDelta_FromPositionController(Vector3 Delta)
    {
        Debug.LogError("SetLocalPositionAddDelta_FromPositionController de AsserBase!!!");
    }
    internal virtual CLocalRotation SetRotationFromRotation(Vector3 EulerAngles,bool LocalRotation)
    {
        Debug.LogError("SetRotationFromRotation de AsserBase!!!");
        return null;
    }
    internal virtual Vector3 SetScaleFromLocalScale(Vector3 LocalScale)
    {
        Debug.LogError("SetRotationFromRotation de AsserBase!!!");
        return Vector3.one;
    }
    internal virtual Vector3 SetScaleADDDelta_FromLossyScale(Vector3 Deltavalue)
    {
        Debug.LogError("SetRotationFromRotation de AsserBase!!!");
        return Vector3.one;
    }
    public virtual void VerticeAmarillo2VerticeRojo()
    {
        Debug.LogError("SetRotationFromRotation de AsserBase!!!");
    }
    /// <summary>
    /// True for the two animated types tested by EsAnimacionNatural.
    /// </summary>
    public bool LookAtPath
    {
        get { return EsAnimacionNatural; }
    }
    internal virtual Vector3 GetLocalEulerRotation()
    {
        Debug.LogError("GetLocalEulerRotation de AsserBase!!!");
        return Vector3.zero;
    }
    public virtual Vector3 LocalorGlobalEulerRotation
    {
        get
        {
            Debug.LogError("LocalorGlobalEulerRotation de AsserBase!!!");
            if (!helperPTW.CintaMain_MeshEditor.LocalGizmo)
                return GetEulerRotation();
            else
                return GetLocalEulerRotation();
        }
    }
    public virtual Quaternion LocalorGlobalRotation
    {
        get
        {
            Debug.LogError("LocalorGlobalRotation de AsserBase!!!");
            if (!helperPTW.CintaMain_MeshEditor.LocalGizmo)
                return GetRotation();
            else
                return GetLocalRotation();
        }
    }



    /// <summary>
    /// CrearPathCeroFromAsset uses this as the zero path's starting rotation, so without an
    /// override that rotation is identity.
    /// </summary>
    internal virtual Quaternion GetLocalRotation()
    {
        try
        {
            Debug.LogError("GetLocalRotation de AsserBase!!!");
            return Quaternion.identity;
        }
        catch (Exception ex)
        {
            DebugPTW.LogError("Error Asset.GetLocalRotation:" + ex.Message);
            return Quaternion.identity;
        }
    }
    internal virtual Quaternion GetRotation()
    {
        try
        {
            Debug.LogError("GetRotation de AsserBase!!!");
            return Quaternion.identity;
        }
        catch (Exception ex)
        {
            DebugPTW.LogError("Error Asset.GetRotation:" + ex.Message);
            return Quaternion.identity;
        }
    }

    //las dos estan mapeadas hay que eliminar una?
    private List<ControllerAssets> _ControllerAssets;
    /// <summary>
    /// Created on first read, so it is never null.
    /// </summary>
    public List<ControllerAssets> ControllerAssets
    {
        get
        {
            if (_ControllerAssets == null)
            {
                _ControllerAssets = new List<ControllerAssets>();
            }
            return _ControllerAssets;
        }
    }


    public BasixObject _BasixObject;
    /// <summary>
    /// Reading this can create the component. Outside creation, file loading and an in-progress
    /// creation, it calls UpdateBasixObject first, so even a plain read may add a component to the
    /// GameObject.
    /// </summary>
    public BasixObject BasixObject
    {
        get
        {
            if (!Creandose && !helperPTW.CargandoFichero && !CreandoBasixObject)//comprobar que no se cargan en el inicio
            {
                UpdateBasixObject();
            }
            return _BasixObject;
        }
        set { _BasixObject = value; }  //comprobar que esto no genera nuevo clone o lo que sea.
    }
    bool CreandoBasixObject;
    /// <summary>
    /// Does work only when no component is held. CreandoBasixObject is raised around the work so
    /// the BasixObject getter can't re-enter it. The component is enabled and named only after
    /// UpdateFromClaseBase has pushed the class into it, because CrearBasixObject leaves new
    /// components disabled.
    /// </summary>
    public void UpdateBasixObject()
    {
        if (_BasixObject.IsNull())
        {
            CreandoBasixObject = true;
            CrearBasixObject();
            UpdateFromClaseBase();
            if (!_BasixObject.IsNull())
            {
                _BasixObject.enabled = true;
                _BasixObject.NombreAssetPublico = NombreAssetPublico;
            }
            
            CreandoBasixObject = false;
        }
    }
    /// <summary>
    /// si devuelve true es que ya no se tiene que usar ClaseBase y se tiene que unisar BasixObject.ClaseBasix
    /// cuidado en el codigo y asignar objetos individualmente!!
    /// </summary>
    public bool Modificable;

    /// <summary>
    /// Looks up the class by the numeric IDAssetDB with creation turned off. Returns true only when
    /// the class exists and reports code. For non-3D assets that id is the type number.
    /// </summary>
    public bool ExisteCodigoBasix
    {
        get
        {
            if (LUAPTW_Interprete.BasixProgram.DameClase(helperPTW.ToLong(IDAssetDB), "", false) is ClaseBasix ClasedelAsset && ClasedelAsset.TieneCodigo == true)
            {               
                return true;
            }
            return false;
        }
    }
    public TipoAsset _Tipo;
    /// <summary>
    /// normal shows the asset in the hierarchy and AssetEnviroment hides it. Other values leave
    /// OcultarEnJerarquia as it was.
    /// </summary>
    public TipoAsset Tipo
    {
        get { return _Tipo; }
        set
        {
            _Tipo = value;
            switch (_Tipo)
            {
                case TipoAsset.normal:                    
                    OcultarEnJerarquia = false;
                    break;
                case TipoAsset.AssetEnviroment:                   
                    OcultarEnJerarquia = true;
                    break;
            }
        }
    }

    bool _OcultarEnJerarquia = false;
    public virtual bool OcultarEnJerarquia
    {
        get { return _OcultarEnJerarquia; }
        set
        {
            
            _OcultarEnJerarquia = value;

        }
    }
    /// <summary>
    /// Raises VisibleGizmoCambiado on every assignment, even when the value is unchanged.
    /// VisibleGizmo3D behaves the same way with its own event.
    /// </summary>
    internal virtual bool VisibleGizmo
    {
    
        get
        {
            return _VisibleGizmo;
        }
        set
        {
    
            _VisibleGizmo = value;
            if (VisibleGizmoCambiado != null)
                VisibleGizmoCambiado();
        }
    }
    internal virtual bool VisibleGizmo3D
    {
        get
        {
            return _VisibleGizmo3D;
        }
        set
        {
            _VisibleGizmo3D = value;
            if (VisibleGizmo3DCambiado != null)
                VisibleGizmo3DCambiado();
        }
    }



    private bool _VisibleGizmo = true;
    private bool _VisibleGizmo3D = true;

    /// <summary>
    /// -1 means no Basix class has been assigned yet.
    /// </summary>
    private long _IDClaseBasix = -1;//-1 esta inicial
    /// <summary>
    /// Assignments are silently dropped while helperPTW.CreandoCarpeta is set.
    /// </summary>
    public long IDClaseBasix
    {
        get
        {
            return _IDClaseBasix;
        }
        set
        {
            if (!helperPTW.CreandoCarpeta)
            {
                _IDClaseBasix = value; ;
            }
        }
    }
    public ClaseBasix ClaseBase;
    /// <summary>
    /// Skipped while Creandose is true. An asset that has a class id but no class object, such as
    /// one loaded from file, resolves the class from BasixProgram. The component is then ensured
    /// and the class writes its data into it. If ClaseBase is still null, the method only logs an
    /// error.
    /// </summary>
    private void UpdateFromClaseBase()
    {
        if (!Creandose)
        {
            if (IDClaseBasix != -1 && ClaseBase == null) // si tiene IDClaseBase es que es de fichero y recuperarlo aqui (ojo fichero format)
                ClaseBase = LUAPTW_Interprete.BasixProgram.DameClase(IDClaseBasix);

            if (ClaseBase != null && !Creandose)
            {
                CrearBasixObject();
                ClaseBase.UpdateTo(_BasixObject);
            }
            else
            {
                DebugPTW.LogError("Asset con una Clase Base establecida a null!!!");
            }
        }
    }

    [SerializeField]
    private CPaths _Paths;
    //Lista de paths del asset para en unity tener una copia si se cambia asset.
    public CPaths Paths
    {
        // Rebuilt empty whenever the collection is missing or has lost its owner link, which
        // discards any paths held by an ownerless collection.
        get
        {
            if (_Paths == null || _Paths.Asset == null)
            {
                _Paths = new CPaths(this);
            }
            return _Paths;
        }
        set { _Paths = value; }
    }
    public bool EsEnviroment;
    /// <summary>La fila del árbol de capas (AssetMesh.Asset lo enlaza al ponerlo).</summary>
    [NonSerialized]
    public AssetMesh AssetMesh;
    /// <summary>La cámara virtual (Cinemachine) de un objeto cámara.</summary>
    public CinemachinePTW VirtualCamara;
    /// <summary>True cuando el asset tiene algún path; con CrearSinoExiste crea el de por defecto.</summary>
    internal bool ExistePath(bool CrearSinoExiste)
    {
        if (Paths.Count > 0)
            return true;
        if (CrearSinoExiste)
            return DameDefaultPath(true) != null;
        return false;
    }
    private Transform ObjetoTransform;
    public GameObject _GameObject;
    /// <summary>
    /// Caches the transform and then lets subclasses attach their scripts. Assigning null throws
    /// when the transform is read.
    /// </summary>
    public GameObject GameObject
    {
        get { return _GameObject; }
        set
        {
            _GameObject = value;
            ObjetoTransform = _GameObject.transform;
            AsociarScriptsalGameObject();
        }
    }

    public virtual void AsociarScriptsalGameObject()
    {
    }
    internal void CrearBasixObject()
    {
        CrearBasixObject(false);

    }
    public virtual PathGameObject PathActivo
    {
        get {
            Debug.LogError("PathActivo de AsserBase!!!");
            return null; }
        set
        {
        }
    }

    public bool EsAnimacionNatural
    {
        get { return (TipoGameObject == TipoGameObject.GameObjectAnimation) || (TipoGameObject == TipoGameObject.RuntimeTimelineSequencePlayer); }
    }
    public bool EjecutandoPathAsincrono { get; internal set; } = false;

    /// <summary>
    /// The added path also becomes the active path and is recorded as the last one added.
    /// </summary>
    internal virtual void PathsAdd(PathGameObject Path)
    {
        Paths.Add(Path);
        PathActivo = Path;
        UltimoPathAñadido = Path;
    }
    /// <summary>
    /// Creates the component for new assets (-1) and for assets with a positive class id. An id of
    /// 0 or any other negative value skips creation.
    /// </summary>
    internal void INITBasixObject()
    {
        if ((IDClaseBasix == -1) || (IDClaseBasix > 0))
        {
            CrearBasixObject();
        }
    }

    /// <summary>
    /// Crear un BasixObject propia para el clone de un asset
    /// </summary>
    /// <param name="BasixObjectOriginal"></param>
    internal void CrearBasixObjectFromClone(BasixObject BasixObjectOriginal)
    {
        // Forces a fresh class through the fromclone branch, then copies the original's settings
        // into it through a ToXML/FromXML text round trip.
        if (BasixObjectOriginal != null)
        {
            CrearBasixObject(true);
            
            _BasixObject.FromXML(BasixObjectOriginal.ToXML().ToString());
           
        }
        else
        {
            DebugPTW.LogError("BasixObjectOriginal nulo!!!");
        }

    }
   
    
    //Crear la clase basix  los componentes de BasixObject.
    internal virtual void CrearBasixObject(bool fromclone)
    {
        // Nothing is created while helperPTW.CargandoFichero is set. The BasixObject getter skips
        // creation too, so it waits until loading ends.
        if (helperPTW.CargandoFichero)
            return;

        // A clone always rebuilds. Otherwise only a missing component triggers any work.
        if (fromclone || _BasixObject == null)
        {
            if (_GameObject == null)
            {
                if (!Creandose)
                    DebugPTW.LogError("Error en CrearBasixObjet, Asset sin Gameobject!!!");
            }
            else
            {
                // A component already on the GameObject is reused before a new one is added.
                _BasixObject = _GameObject.GetComponent<BasixObject>();
                if (fromclone || _BasixObject == null)
                {
                    //es nueva
                    if (fromclone || (IDClaseBasix == -1))
                    {
                        // For a new asset or a clone, the Basix class is fetched or created from
                        // the numeric IDAssetDB and named AssetDBAssetName_IDAssetDB; a Cubo asset
                        // with key 42 gets "Cubo_42". The component starts disabled, and
                        // UpdateBasixObject enables it later.
                        ClaseBasix ClasedelAssetYActualizar = LUAPTW_Interprete.BasixProgram.DameClase(helperPTW.ToLong(IDAssetDB), AssetDBAssetName + "_" + IDAssetDB, true);
                        if (_BasixObject == null)
                        {
                            _BasixObject = _GameObject.AddComponent<BasixObject>();
                        }
                        // Only clones bind the class to the component here and mirror it into
                        // ClaseBase.
                        if (fromclone)
                        {
                            _BasixObject.Asset = this;
                            _BasixObject.SetClaseBasix(ClasedelAssetYActualizar);
                            ClaseBase = _BasixObject.ClaseBasix;
                        }
                        _BasixObject.IDClaseBase = ClasedelAssetYActualizar.IDClase;
                        _BasixObject.enabled = false;
                        _BasixObject.Asset = this;
                        // A new asset adopts the class id chosen for its component.
                        if (IDClaseBasix == -1)
                            IDClaseBasix = _BasixObject.IDClaseBase;
                    }
                    else //Estas viniendo de fichero
                    {
                        // For a file-loaded asset, the stored class id is attached as it is, with
                        // no lookup here. UpdateFromClaseBase resolves the class later.
                        _BasixObject = _GameObject.AddComponent<BasixObject>();
                        _BasixObject.IDClaseBase = IDClaseBasix;
                        _BasixObject.Asset = this;

                    }
                }
                else
                {
                    // For an existing component, it is relinked to this asset, and a new asset
                    // also gets its class bound.
                    if (_BasixObject != null)
                    {
                        _BasixObject.Asset = this;
                    }
                    //este asset es de peso, cuidado note dependa del fichero de basix donde esta...
                    if (IDClaseBasix == -1)//es un asset casi de nueva creacion.
                    {
                        ClaseBasix ClasedelAssetYActualizar = LUAPTW_Interprete.BasixProgram.DameClase(helperPTW.ToLong(IDAssetDB), AssetDBAssetName + "_" + IDAssetDB, true);
                        IDClaseBasix = _BasixObject.IDClaseBase;
                        _BasixObject.SetClaseBasix(ClasedelAssetYActualizar);

                    }
                }
            }
            if (_BasixObject != null)
            {
                // Every component handled in this branch is registered with the interpreter,
                // reused ones included.
                LUAPTW_Interprete.AddObjetoInstanciado(_BasixObject);
            }
        }
    }
    internal virtual void AddHijo(AssetBase hijo)
    {
        Debug.LogError("Addhijo de AsserBase!!!");

    }
    internal virtual void MarcarClase(bool enabled)
    {
        Debug.LogError("MarcarClase de AsserBase!!!");

    }

    internal PathGameObject DamePath(string nombrePath)
    {
        return (Paths.DamePath(nombrePath));
    }

    internal PathGameObject DamePath(long iD)
    {
        return (Paths.DamePath(iD));
    }
    /// <summary>
    /// While true, UpdateFromClaseBase and the BasixObject getter do nothing, and CrearBasixObject
    /// doesn't log a missing GameObject.
    /// </summary>
    private bool Creandose_ = false;
    internal bool Creandose//este-> (_BasixObject.IsNull()
    {
        get
        {
            return Creandose_;
        }
        set
        {
            this.Creandose_ = value;
        }
    }

    public bool EsCamara;
    public bool InstanciarPosicionLibre;
    internal bool EsSubAsset;
    public PathGameObject UltimoPathAñadido;//cambiar usos por Paths.UltimoPath

    internal virtual void DragScaleStart()
    {
    }
    /// <summary>
    /// Scale drags raise EscalandoEvent on each update and EscaladoEvent at the end. Overrides that
    /// don't call base raise neither.
    /// </summary>
    internal virtual void DragScaleUpdate()
    {
        if (EscalandoEvent != null)
            EscalandoEvent();
    }
    internal virtual void DragScaleEnd()
    {
        if (EscaladoEvent != null)
            EscaladoEvent();
    }
    internal void DispararMoviendoEvent(Vector3 valor)
    {
        if (MoviendoEvent != null)
            MoviendoEvent(valor);
    }
    internal void ToPath()
    {
        if (ToPathEvent != null)
            ToPathEvent();
    }
    /// <summary>
    /// Subscribers are notified before any controller releases the asset. The destroy flag returned
    /// by each DELAsset is discarded.
    /// </summary>
    internal virtual void BeforeDelete()
    {
        if (BeforeDeleteEvent != null)
        {
            BeforeDeleteEvent();
        }
        int contrerr = this.ControllerAssets.Count;
        for (int i = 0; i < contrerr; i++)
        {
            bool destroy = false;
            this.ControllerAssets[i].DELAsset(this, out destroy);
        }
    }

    /// <summary>
    /// This overload raises MoviendoEvent with the position, like DispararMoviendoEvent. The
    /// parameterless overload raises MovidoEvent.
    /// </summary>
    public void MovidoEventInvoke(Vector3 position)
    {
        if (MoviendoEvent != null)
            MoviendoEvent(position);
    }
    public void MovidoEventInvoke()
    {
        if (MovidoEvent != null)
            MovidoEvent();
    }
    public void RotadoEventInvoke()
    {
        if (RotadoEvent != null)
            RotadoEvent();
    }
    internal virtual void DragTranslationUpdate()
    {

    }

    public void RotandoEventInvoke()
    {
        if (RotandoEvent != null)
            RotandoEvent();
    }
    virtual internal void DragRotationUpdate(Vector3 PivotRotacionPosition)
    {
    }
    virtual internal void EndDragPosition()
    {
    }
    /// <summary>
    /// Starts at int.MaxValue, so assets never given an order sort after all the others.
    /// </summary>
    [SerializeField]
    private int _zorder = 2147483647;
    public virtual int Zorder
    {
        get { return _zorder; }
        set { _zorder = value; }
    }
    
    /// <summary>
    /// Sorts by ascending Zorder, and any asset sorts after null. Zorder 3 against 5 gives -1, and
    /// equal orders give 0, so List.Sort doesn't keep the relative order of equal assets.
    /// </summary>
    public int CompareTo(AssetBase that)
    {
        if (that == null) return 1;
        if (Zorder > that.Zorder)
        {
            return 1;
        }
        else if (Zorder < that.Zorder)
        {
            return -1;
        }
        return 0;
    }
    /// <summary>
    /// Basix overrides are generated first, then each non-null controller runs its own post-clone
    /// step. Reading BasixObject there may create the component.
    /// </summary>
    internal void PostClonado(List<ClonadoDataBase> clonados)
    {
        PostClonadoBasix(clonados);
        int contrerr = this.ControllerAssets.Count;
        for (int i = 0; i < contrerr; i++)
        {
            if (this.ControllerAssets[i] != null)
            {
                this.ControllerAssets[i].PostClonado();
            }
        }
    }
    public void PostClonadoBasix(List<ClonadoDataBase> clonados)
    {
        try
        {
            if (this.BasixObject != null)
            {
                this.BasixObject.GenerarOverrides(clonados);
            }
        }
        catch (Exception ex)
        {
        }
    }
    public Transform ScaleTransformada;
    /// <summary>
    /// Tests the field directly, so unlike BasixObject it never creates a component.
    /// </summary>
    public bool IsBasixObjectNull
    {
        get
        {
            return _BasixObject.IsNull();
        }
    }

    public bool Dirty;
    public bool Humanoide;
    public bool Seleccionado { get; set; }
}

public static class Helper_CargaXML
{
    /// <summary>
    /// Accepts only "True" and "true". Any other text, including "TRUE", "1" or null, gives false.
    /// </summary>
    public static bool buleano(string valor)
    {
        if (valor == "True" || valor == "true")
            return true;
        else
            return false;
    }
    public static Vector3 Nodo2Vector3(string Nodo)
    {
        return Nodo.toVector3();
    }


}
