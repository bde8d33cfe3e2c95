using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.Animations;
#endif
public class AnimacionesPTWController_ControllerAsset : ControllerAssets
{

    public float LimiteRun = 2f;
    public float LimiteWalk = 1f;
    public delegate void IndexAnimacion(int AnimacionActivaIndex, AnimationClipPTWReferencia AnimacionReferencia, AnimationClipPTWNew clip);
    public event IndexAnimacion AnimacionCambiada;
    public int AnimacionActivaIndex = -1;
    public AnimacionesPTWPropiedades PropiedadActiva
    {
        get
        {
            if (base.PropiedadActiva == null)
            {
                AnimacionesPTWPropiedades Propiedad = new AnimacionesPTWPropiedades(null);
    
    
                base.PropiedadActiva = Propiedad;
            }
    
    
            return (AnimacionesPTWPropiedades)base.PropiedadActiva;
        }
        set
        {
            if (base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                base.PropiedadActiva = value;
                RefreshPropiedadActiva();
            }
        }
    
    
    }
    void RefreshPropiedadActiva()
    {
        AnimacionActivaIndex = -1;
        FinEjecucion = false;
        EjecutarSiguienteAnimacion();
    }
    private bool _activo = true;
    public bool Activo
    {
        get { return Playing && _activo && PropiedadActiva.TieneAnimacionesSeleccionadas; }
        set { _activo = value; }
    }
    private bool _playing = true;
    public bool Playing
    {
        get { return _playing; }
        set
        {
            if (value != _playing)
            {
                _playing = value;
                if (value == true)
                {
                    EjecutarSiguienteAnimacion();
                }
            }
        }
    }
    public bool AnimacionAnuladaPorTraslacion;
    bool FinEjecucion;
    bool _bloquearAnimacionesPorTraslacion;
    public bool BloquearAnimacionesPorTraslacion
    {
        get 
        {
            return Asset.VelocidadActual > 0f;
        }
    }
    public AnimacionesPTWController AnimacionesPTWController;
    internal KeyAnimDefault KeyAnimDefault;

    internal void Init(GameObject objeto)
    {
        Inicializado = true;
        AnimacionesPTWController = objeto.GetComponentInChildren < AnimacionesPTWController>(true);
        AnimacionesPTWController.EventoAnimacionDisparado += AnimacionesPTWController_EventoAnimacionDisparado;
        if (GetComponentInChildren<ColliderControllerLitePTW>() == null)
                DebugPTW.logError("No se han creado los collider del Animator con el plugin EasyCollider Editor");
        Objeto = objeto;
    }

    private void AnimacionesPTWController_EventoAnimacionDisparado(AnimationClassPTW AnimationClassPTW, AnimacionesPTWController AnimacionController,AnimationEvent event0)
    {
        if (Activo)

            switch (AnimationClassPTW.EventoName)
            {
                case "Fin":
                
                    EjecutarSiguienteAnimacion();
                    break;

            }


    }


    void EjecutarSiguienteAnimacion()
    {
        if ((Asset.MovidoPorPath && BloquearAnimacionesPorTraslacion) || Asset.EjecutandoPathAsincrono)
        {
            AnimacionAnuladaPorTraslacion = true;
            return;
        }
        AnimacionAnuladaPorTraslacion = false;
        AnimacionesPTWPropiedades Propiedad = PropiedadActiva;
        if (Propiedad.AnimacionesSeleccionadas.Animaciones.Count > 0)
        {
            AnimacionActivaIndex = AnimacionActivaIndex.IndexClamp(Propiedad.AnimacionesSeleccionadas.Animaciones.Count);
            if (AnimacionActivaIndex != -1)
            {
                Propiedad.AnimacionesSeleccionadas.Animaciones[AnimacionActivaIndex].VecesRestantes--;
            }
            if (AnimacionActivaIndex == -1 || Propiedad.AnimacionesSeleccionadas.Animaciones[AnimacionActivaIndex].VecesRestantes <= 0)
            {
                if (AnimacionActivaIndex != -1)
                {
                    Propiedad.AnimacionesSeleccionadas.Animaciones[AnimacionActivaIndex].Reset();
                }
                if (Propiedad.AnimacionesSeleccionadas.LinealExecution)
                {
                    AnimacionActivaIndex++;
                    if (Propiedad.AnimacionesSeleccionadas.InfiniteLoop)
                    {
                        AnimacionActivaIndex = AnimacionActivaIndex >= Propiedad.AnimacionesSeleccionadas.Animaciones.Count ? 0 : AnimacionActivaIndex;
                    }
                    else
                    {
                        if (AnimacionActivaIndex >= Propiedad.AnimacionesSeleccionadas.Animaciones.Count)
                        {
                            FinEjecucion = true;
                        }
                    }
                }
                else
                {
                    AnimacionActivaIndex = UnityEngine.Random.Range(0, Propiedad.AnimacionesSeleccionadas.Animaciones.Count);
                }
                if (!FinEjecucion)
                {
                    EjecutarAnimacion();
                }
            }
        }
    }

    public void EjecutarAnimacion()
    {
        AnimacionActivaIndex = AnimacionActivaIndex.IndexClamp(PropiedadActiva.AnimacionesSeleccionadas.Animaciones.Count);
        this.EjecutarAnimacion(AnimacionActivaIndex);
    }
    public void EjecutarAnimacion(int Index)
    {
        int IndexAnimacion = Index;

        AnimacionesPTWController.Animator.speed = 1f;
        TipoAnimacion TipoAnimacion = PropiedadActiva.AnimacionesSeleccionadas.Animaciones[IndexAnimacion].Tipo;
        AnimationClipPTWNew clip = AnimacionesPTWController.DameClip(TipoAnimacion, PropiedadActiva.AnimacionesSeleccionadas.Animaciones[IndexAnimacion].ID);
        AnimacionCambiada?.Invoke(IndexAnimacion, PropiedadActiva.AnimacionesSeleccionadas.Animaciones[IndexAnimacion], clip);

        AnimacionesPTWController.CrossFadeInFixedTime(TipoAnimacion, 0.5f, true, clip);




    }

    internal void FromAsset(PropiedadObjetoPTW animacionesPTWPropiedades)
    {
        AnimacionesPTWPropiedades Propiedad = (AnimacionesPTWPropiedades)animacionesPTWPropiedades;
    }

    internal void ToAsset(AnimacionesPTWPropiedades Propiedad)
    {
        PropiedadActiva = Propiedad;

    }

    internal AnimacionesPTWPropiedades FromAsset()
    {
        if (PropiedadActiva == null)
        {
            PropiedadActiva = new AnimacionesPTWPropiedades(null);

        }

        return PropiedadActiva;
    }



    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML XML = new PTW_XML();


        if (PropiedadActiva != null)
        {
            XML.CrearNodo("PropActiva", PropiedadActiva.ToXML());
            return XML.CrearNodoFinal("APTW_Especifico", XML.XML);
        }
        else
        {
            return XML.CrearNodoFinal("APTW_Especifico");
        }
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);

        PTW_XML Especifico = new PTW_XML(xml);

        string XMLEspecifico = Especifico.Nodo("APTW_Especifico");
        if (XMLEspecifico != "0")
        {

            PTW_XML XML = new PTW_XML(XMLEspecifico);
            string XMLPropiedad = XML.Nodo("PropActiva");
            if (XMLPropiedad != "0")
            {
                PropiedadActiva.FromXML(new StringBuilder(XMLPropiedad));
                ToAsset(PropiedadActiva);

            }

            AnimacionActivaIndex = -1;
            EjecutarSiguienteAnimacion();
        }
    }

    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        base.AplicarTo(propiedad);
        PropiedadActiva = (AnimacionesPTWPropiedades)propiedad;

    }

    internal void MovidoPorPathEvent()
    {
        if (Asset.VelocidadActual > (LimiteRun))
        {
            {
                AnimacionesPTWController.Animator.speed = Asset.VelocidadActual - (LimiteRun - 1f);
                AnimationClipPTWNew key = AnimacionesPTWController.DameClip(TipoAnimacion.Run, KeyAnimDefault.DameKeyDefault(TipoAnimacion.Run).IDAnimacion);
                if (key != null)
                {
                    AnimacionesPTWController.CrossFadeInFixedTime(TipoAnimacion.Run, 0.1f, true, key);
                }
                else
                {
                    key = AnimacionesPTWController.DameClip(TipoAnimacion.Walk, KeyAnimDefault.DameKeyDefault(TipoAnimacion.Run).IDAnimacion);
                    AnimacionesPTWController.CrossFadeInFixedTime(TipoAnimacion.Walk, 0.1f, true, key);

                }

            }

        }
        else if (Asset.VelocidadActual > 0)
        {
            AnimationClipPTWNew key = AnimacionesPTWController.DameClip(TipoAnimacion.Walk, KeyAnimDefault.DameKeyDefault(TipoAnimacion.Walk).IDAnimacion);
            AnimacionesPTWController.CrossFadeInFixedTime(TipoAnimacion.Walk, 0.1f, true, key);
            if (Asset.VelocidadActual > LimiteWalk)
                AnimacionesPTWController.Animator.speed = Asset.VelocidadActual;
            else
                AnimacionesPTWController.Animator.speed = 1f;
        }
        else
        {
            AnimationClipPTWNew key = AnimacionesPTWController.DameClip(TipoAnimacion.Idle);
            AnimacionesPTWController.CrossFadeInFixedTime(TipoAnimacion.Idle, 0.1f, true, key);
            AnimacionesPTWController.Animator.speed = 1f;


        }
        Asset.UpdateLookAt();

    }
}

public class AnimacionesPTWController_PropiedadesFormulario : PropiedadesFormularioController
{
    public AnimacionesPTWController Animaciones;
    public AnimacionesPTWController_ControllerAsset ControllerAsset;
    public AnimacionClipItemController AnimacionItem;
    public AnimacionSeleccionadaClipItemController AnimacionSeleccionadaItem;
    public List2_GameObjects_PollingPTW AnimacionesItems;
    public GameObject PanelAbortadoporTraslacion;
    public List2_GameObjects_PollingPTW AnimacionesSeleccionadasItems;
    public Scrollbar ScrollBarAnimacionesSeleccionadas;
    public Dropdown TipoAnimacion;
    public Toggle InfiniteLoop;
    public Toggle LinealExecution;
    public Toggle Playing;
    public Text TotalTime;
    public List<AnimacionSeleccionadaClipItemController> AnimacionesSeleciconadasItemsControllers = new List<AnimacionSeleccionadaClipItemController>();
    public TipoAnimacion TipoAnimacionSeleccionado = (TipoAnimacion)(-1);

    public List<AnimationClipPTWReferencia> AnimacionesSeleccionadas
    {
        get { return ControllerAsset.PropiedadActiva.AnimacionesSeleccionadas.Animaciones; }
    }

    public override void Awake()
    {
        if (!Iniciado)
        {
            base.Awake();
            AnimacionesItems = new List2_GameObjects_PollingPTW(AnimacionItem.gameObject, AnimacionItem.gameObject.transform.parent);
            AnimacionesSeleccionadasItems = new List2_GameObjects_PollingPTW(AnimacionSeleccionadaItem.gameObject, AnimacionSeleccionadaItem.gameObject.transform.parent);
            AnimacionSeleccionadaItem.gameObject.SetActive(false);
            AnimacionItem.gameObject.SetActive(false);
        }
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);

        if (ControllerAsset != null)
        {
            ControllerAsset.AnimacionCambiada -= ControllerAsset_AnimacionCambiada;
        }
        ControllerAsset = Assets[0].DameController<AnimacionesPTWController_ControllerAsset>();
        ControllerAsset.AnimacionCambiada += ControllerAsset_AnimacionCambiada;
        Animaciones = ControllerAsset.AnimacionesPTWController;


        ObligarCargarAnimacionesSeleccionadas = true;
        CargarCombo();
        ToForm();
    }

    private void ControllerAsset_AnimacionCambiada(int AnimacionActivaIndex, AnimationClipPTWReferencia AnimacionReferencia, AnimationClipPTWNew clip)
    {
        UpdateAnimacionEjecutandose(AnimacionActivaIndex);
    }

    public override void ToForm()
    {
        if ((Asset.MovidoPorPath && ControllerAsset.BloquearAnimacionesPorTraslacion))
        {
            PanelAbortadoporTraslacion.SetActive(true);
        }
        else
        {
            PanelAbortadoporTraslacion.SetActive(false);
        }


        if (!Cancel && ControllerAsset.PropertyDirty || ObligarCargarAnimacionesSeleccionadas)
        {
            Cancel = true;
            base.ToForm();
            AnimacionesPTWPropiedades Anim = ControllerAsset.PropiedadActiva;

            InfiniteLoop.isOn = Anim.AnimacionesSeleccionadas.InfiniteLoop;
            LinealExecution.isOn = Anim.AnimacionesSeleccionadas.LinealExecution;
            Playing.isOn = ControllerAsset.Playing;
            CargarAnimacionesSeleccionadas();
            CargarAnimaciones();


            Cancel = false;
            ControllerAsset.PropertyDirty = false;
            UpdateAnimacionEjecutandose(ControllerAsset.AnimacionActivaIndex);
            ObligarCargarAnimacionesSeleccionadas = false;
        }

    }
    void CargarAnimacionesSeleccionadas()
    {
        AnimacionesSeleciconadasItemsControllers.Clear();
        AnimacionesSeleccionadasItems.ReleaseObjects();
        int Total = AnimacionesSeleccionadas.Count;

        for (int i = 0; i < Total; i++)
        {
            AnimacionSeleccionadaClipItemController Sel = AnimacionesSeleccionadasItems.DameObjetoLibre(false).GetComponent<AnimacionSeleccionadaClipItemController>();
            if (!Sel.EliminarAsociado)
            {
                Sel.Eliminar += TMP_QuitarAnimacionSeleccionada;
            }
            AnimacionesSeleciconadasItemsControllers.Add(Sel);
            Sel.Init(Animaciones.DameClip(AnimacionesSeleccionadas[i].Tipo, AnimacionesSeleccionadas[i].ID), AnimacionesSeleccionadas[i]);
        }
        ControllerAsset.PropiedadActiva.AnimacionesSeleccionadas.UpdateTotalTime();
        TotalTime.text = ControllerAsset.PropiedadActiva.AnimacionesSeleccionadas.TotalTime.ToTimeString();
    }

    public void Play_Click()
    {
        if (!Playing.isOn)
        {
            UpdateAnimacionEjecutandose(-1);
        }
        ControllerAsset.Playing = Playing.isOn;
    }

    private void TMP_QuitarAnimacionSeleccionada(AnimationClipPTWNew clip)
    {
        AnimacionesSeleccionadas.Remove(AnimacionesSeleccionadas.Find(q => q.ID == clip.ID));
        ToPath(false);
        CargarAnimacionesSeleccionadas();
    }

    void CargarAnimaciones()
    {

        if (TipoAnimacionSeleccionado != (TipoAnimacion)TipoAnimacion.DameIDSeleccionado())
        {
            TipoAnimacionSeleccionado = (TipoAnimacion)TipoAnimacion.DameIDSeleccionado();
            AnimacionesItems.ReleaseObjects();
            AnimationClassPTW Anim = Animaciones.Animations.DameAnimationClass(TipoAnimacionSeleccionado);
            var Total = Anim.Clips.Count;
            for (int i = 0; i < Total; i++)
            {
                AnimacionClipItemController Ani = AnimacionesItems.DameObjetoLibre(false).GetComponent<AnimacionClipItemController>();
                if (!Ani.PlayAsociado)
                {
                    Ani.Play += TMP_Play;
                    Ani.Seleccionar += TMP_Seleccionar;
                }
                Ani.Init(Anim.Clips[i]);
            }
            UpdateAnimacionEjecutandose(ControllerAsset.AnimacionActivaIndex);
        }
    }

    public bool ObligarCargarAnimacionesSeleccionadas;

    private void UpdateAnimacionEjecutandose(int index, bool Activar = true)
    {
        int Total = AnimacionesSeleciconadasItemsControllers.Count;
        for (int i = 0; i < Total; i++)
        {
            AnimacionesSeleciconadasItemsControllers[i].Ejecutandose = i == index;
            if (AnimacionesSeleciconadasItemsControllers[i].Ejecutandose)
            {
                AnimacionEjecutandoseItem = AnimacionesSeleciconadasItemsControllers[i];
                AnimacionesSeleciconadasItemsControllers[i].ToForm();
                if (!Activar)
                {
                    AnimacionesSeleciconadasItemsControllers[i].Ejecutandose = false;
                }

            }

        }
    }
    AnimacionSeleccionadaClipItemController AnimacionEjecutandoseItem;
    private void LateUpdate()
    {
        if (AnimacionEjecutandoseItem != null)
        {
            AnimacionEjecutandoseItem.Progreso.value = Animaciones.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime.ParteDecimal_Entera(3) * 0.001f;
            AnimacionEjecutandoseItem.ToForm();
        }
    }
    public override void ToPath(bool Refresh)
    {
        if (Cargando)
            return;
        {
            base.ToPath(Refresh);
            try
            {
                FromToPath = true;
                var Total = Assets.Length;
                for (int i = 0; i < Total; i++)
                {
                    AnimacionesPTWPropiedades propiedad = DameSubkeyActiva(Assets[i]);
                    ControllerAsset.Playing = Playing.isOn;
                    ControllerAsset.PropiedadActiva.CopyPropiedadTo(propiedad);
                    ControllerAsset.PropiedadActiva.AnimacionesSeleccionadas.UpdateTotalTime();
                    TotalTime.text = ControllerAsset.PropiedadActiva.AnimacionesSeleccionadas.TotalTime.ToTimeString();
                    if (Refresh) propiedad.AplicarTo(Assets[i].GameObject);
                    helperPTW.Refresh();

                }
            }
            catch (Exception EXC)
            {
                Debug.LogError("Error en ToPath: " + EXC.StackTrace);
            }
            FromToPath = false;
        }
    }

    public AnimacionesPTWPropiedades DameSubkeyActiva(AssetBase Asset)
    {
        AnimacionesPTWPropiedades Propiedad;
        if (helperPTW.EditandoMeshMaker)
        {
            Propiedad = (AnimacionesPTWPropiedades)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AnimacionesPTWController);
        }
        else
        {
            Propiedad = (AnimacionesPTWPropiedades)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AnimacionesPTWController);
        }
        return Propiedad;
    }
    private void TMP_Play(AnimationClipPTWNew clip)
    {
        Cancel = true;
        ControllerAsset.Playing = false;
        Playing.isOn = false;
        Cancel = false;
        Animaciones.CrossFadeInFixedTime((TipoAnimacion)TipoAnimacion.DameIDSeleccionado(), 0.5f, true,clip);

    }

    public void SiguienteAnimacion_click()
    {
        if (!Playing.isOn)
        {
            this.Play_Click();
            return;
        }
        ControllerAsset.AnimacionActivaIndex++;
        ControllerAsset.EjecutarAnimacion();
    }
    public void AnteriorAnimacion_Click()
    {
        if (!Playing.isOn)
        {
            this.Play_Click();
            return;
        }
        ControllerAsset.AnimacionActivaIndex--;
        ControllerAsset.EjecutarAnimacion();
    }
    private void TMP_Seleccionar(AnimationClipPTWNew clip)
    {

        AnimationClipPTWReferencia Referencia = new AnimationClipPTWReferencia();
        Referencia.ID = clip.ID;
        Referencia.Length = clip.Clip.length;
        Referencia.Tipo = TipoAnimacionSeleccionado;

        AnimacionesSeleccionadas.Add(Referencia);
        var Ejecutar = 1;
        ToPath(true);
        CargarAnimacionesSeleccionadas();
        if (Ejecutar != 0)
        {
            Animaciones.CrossFadeInFixedTime((TipoAnimacion)TipoAnimacion.DameIDSeleccionado(), 0f, true, clip);
            ControllerAsset.AnimacionActivaIndex = AnimacionesSeleccionadas.Count - 1;
            UpdateAnimacionEjecutandose(ControllerAsset.AnimacionActivaIndex, false);
        }
    }

    public override void OnDisable()
    {
        {
            if (ControllerAsset != null)
            {
                ControllerAsset.Playing = true;
            }
            base.OnDisable();
        }
    }
    private void CargarCombo()
    {
        TipoAnimacion.ClearOptions();
        var lista = new List<OptionDataPTW>();
        var Total = Animaciones.Animations.Animaciones.Count;
        for (int i = 0; i < Total; i++)
        {
            OptionDataPTW option = new OptionDataPTW(Animaciones.Animations.Animaciones[i].Tipo.ToString(), (int)Animaciones.Animations.Animaciones[i].Tipo);
            lista.Add(option);
        }
        TipoAnimacion.options = (lista.ToListPTW<Dropdown.OptionData>());
        TipoAnimacion.value = 0;
        TipoAnimacionSeleccionado = (TipoAnimacion)(-1);
        CargarAnimaciones();
    }

    public void TipoAnimacion_Change()
    {
        if (!Cancel)
        {
            CargarAnimaciones();
        }
    }




}
public class AnimacionesTraslacionDefaulPropiedadesFormulario : MonoBehaviour
{
    public GameObject Header;
    private PositionController PositionController;
    public List<AnimacionesPTWController_ControllerAsset> AnimacionesControllerAsset = new List<AnimacionesPTWController_ControllerAsset>();
    public GameObject TaparTodo;
    public bool distintos = false;
    public Dropdown WalkDefault;
    public Dropdown RunDefault;
    public SliderPTW LimiteRun;
    public bool Cancel = false;


    public void Init(PositionController PositionController)
    {
        distintos = false;
        AnimacionesControllerAsset.Clear();
        this.PositionController = PositionController;
        var a = PositionController.Assets.Length;
        AnimacionesPTWController_ControllerAsset AnimacionesControllerAssetAnterior = null;
        for (int i = 0; i < a; i++)
        {
            AnimacionesPTWController_ControllerAsset AC = PositionController.Assets[i].DameController<AnimacionesPTWController_ControllerAsset>();
            if (AnimacionesControllerAssetAnterior != null && AnimacionesControllerAssetAnterior != AC)
            {
                distintos = true;
                break;
            }
            AnimacionesControllerAsset.Add(AC);
        }

        TaparTodo.SetActive(distintos);


        CargarCombos();
        this.Show();
    }
    private void CargarCombos()
    {
        if (distintos)
        {
            return;
        }
        var lista = new List<OptionDataPTW>();
        AnimationClassPTW A = AnimacionesControllerAsset[0].AnimacionesPTWController.Animations.DameAnimationClass(TipoAnimacion.Walk);
        var Total = A.Clips.Count;
        for (int i = 0; i < Total; i++)
        {
            OptionDataPTW option = new OptionDataPTW(A.Clips[i].NombreClipEditor, (int)A.Clips[i].ID);
            lista.Add(option);
        }

        WalkDefault.options = (lista.ToListPTW<Dropdown.OptionData>());
        lista.Clear();

        A = AnimacionesControllerAsset[0].AnimacionesPTWController.Animations.DameAnimationClass(TipoAnimacion.Run);
        Total = A.Clips.Count;
        for (int i = 0; i < Total; i++)
        {
            OptionDataPTW option = new OptionDataPTW(A.Clips[i].NombreClipEditor, (int)A.Clips[i].ID);
            lista.Add(option);
        }

        RunDefault.options = (lista.ToListPTW<Dropdown.OptionData>());
    }

    public void ToForm()
    {
        ToForm(PositionController.Assets[0].PathActivo.KeyActiva.KeyAnimDefault);
    }

    public void ToForm(KeyAnimDefault Key)
    {
        if (!Cancel)
        {
            Cancel = true;
            try
            {
                var a2 = WalkDefault.DameIndex(Key.DameKeyDefault(TipoAnimacion.Walk).IDAnimacion);
                WalkDefault.value = a2 == -1 ? 0 : a2;
                a2 = RunDefault.DameIndex(Key.DameKeyDefault(TipoAnimacion.Run).IDAnimacion);
                RunDefault.value = a2 == -1 ? 0 : a2;
                LimiteRun.value = Key.LimiteRun;


            }
            catch (Exception)
            {

            }

            Cancel = false;

        }
    }

    public void ToPath()
    {
        if (!Cancel)
        {
            var a = PositionController.Assets.Length;
            for (int i = 0; i < a; i++)
            {
                KeyAnimDefault Key = PositionController.Assets[i].PathActivo.KeyActiva.KeyAnimDefault;

                Key.SetKeyDefault(TipoAnimacion.Walk, WalkDefault.DameIDSeleccionado());
                Key.SetKeyDefault(TipoAnimacion.Run, RunDefault.DameIDSeleccionado());
                Key.LimiteRun = LimiteRun.value;

                PositionController.Assets[i].Refresh();

            }

        }


    }

    public void Awake()
    {
        Hide();

    }
    public void Show()
    {
        Header.SetActive(true);
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        Header.SetActive(false);
        gameObject.SetActive(false);
    }
}
