/*
 * Drives a Unity Animator from groups of clips, one group per animation kind. A play request names
 * a kind, picks one of that kind's clips, turns it into an Animator state name and cross-fades to
 * it. On Awake every clip gets a "Fin" event at its end, tagged with its group's position in the
 * list. Unity calls Fin back when a clip ends; Fin may replay the clip or freeze a death pose,
 * then raises EventoAnimacionDisparado. The controller keeps the active kind, clip and state name,
 * plus the previous call's settings for replay. Cached per-group ranges of distance and points
 * drive the lookups that choose clips by value.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// The required Animator is what Awake falls back to when none is assigned in the Inspector. Every
/// play call and the speed property go through it.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimacionesPTWController : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// Raised at the end of a clip with the group whose Fin event fired, this controller and
    /// Unity's event record. The group's Evento fields are filled just before the call.
    /// </summary>
    public delegate void AnimacionEventDelegado(AnimationClassPTW AnimationClassPTW, AnimacionesPTWController AnimacionController, AnimationEvent event0);
    public event AnimacionEventDelegado EventoAnimacionDisparado;
    #endregion

    /// <summary>
    /// Must be assigned before Awake, which calls Init and the range update on it.
    /// </summary>
    public AnimationsPTW Animations;
    /// <summary>Las animaciones por defecto de cada tipo (el formulario de traslación las muestra).</summary>
    public KeyAnimDefault KeyAnimDefault = new KeyAnimDefault();
    public long IDElemento;
    public Animator Animator;


    /// <summary>
    /// Kind, fade time and restart flag saved from the previous play call, so that
    /// EjecutarAnimacionAnterior can repeat it.
    /// </summary>
    TipoAnimacion TipoAnimacion0;
    float time0;
    bool ReiniciarAlllegaralFinal0;
    /// <summary>
    /// Set while a Dead or Hit clip with events plays. While it is true every play request returns
    /// false, until Fin clears it at the clip's end.
    /// </summary>
    [HideInInspector] public bool CancelChangeAnimation;
    /// <summary>
    /// Animator state last cross-faded to; Fin reuses it to restart a finished clip.
    /// </summary>
    string NombreState;
    /// <summary>
    /// Read by Fin, and null until the first clip is chosen.
    /// </summary>
    [HideInInspector] public AnimationClipPTWNew ClipActivo;
    bool ReiniciarAlllegaralFinal;
    float time;
    /// <summary>
    /// Starts as Null, so the first request of any kind counts as a change and plays.
    /// </summary>
    TipoAnimacion _TipoAnimacionActiva = TipoAnimacion.Null;


    public TipoAnimacion TipoAnimacionActiva { get => _TipoAnimacionActiva; set => _TipoAnimacionActiva = value; }

    /// <summary>
    /// Velocidad de las animaciones.
    /// </summary>
    public float speed { get { return Animator.speed; } set { Animator.speed = value; } }


    #region API

    #region Get Variables
    /// <summary>
    /// Returns a group's cached minimum or maximum. It returns -1 when the kind has no group or the
    /// variable is neither Distancia nor Puntos.
    /// </summary>
    public float DameVariableDelTipoAnimacion(TipoVariableClip TipoVariable, TipoBusquedaVariableClip TipoBusqueda, TipoAnimacion TipoAnimacion)
    {
        return Animations.DameVariableDelClipTipo(TipoVariable, TipoBusqueda, TipoAnimacion);
    }
    #endregion
    #region Clip
    /// <summary>
    /// Dame un Clip con el ID en especifico.
    /// </summary>
    /// <param name="TipoClip"></param>
    /// <param name="ID"></param>
    /// <returns></returns>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, long ID)
    {
        return Animations.DameClip(TipoClip, ID);
    }
    /// <summary>
    ///  Dame el clip por el INDEX
    /// </summary>
    /// <param name="TipoClip"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, int index)
    {
        return Animations.DameClip(TipoClip, index);
    }
    /// <summary>
    /// Dame un clip al azar del tipo, si no encuentra pues null!
    /// </summary>
    /// <param name="TipoClip"></param>
    /// <returns></returns>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip)
    {
        return Animations.DameClip(TipoClip);
    }

    /// <summary>
    ///  Dame el clip con el valor de la variable en busqueda, si no se encuentra se regresa null
    /// </summary>
    /// <param name="TipoClip"></param>
    /// <param name="ValorVariable"></param>
    /// <param name="TipoVariable"></param>
    /// <returns></returns>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, float ValorVariable, TipoVariableClip TipoVariable)
    {
        return Animations.DameClip(TipoClip, ValorVariable, TipoVariable);
    }
    /// <summary>
    /// Dame el Clip de acuerdo al Tipo, Tipo de Busqueda y Tipo de Variable, si no se encuentra pues null!
    /// </summary>
    /// <param name="TipoClip"></param>
    /// <param name="TipoBusqueda"></param>
    /// <param name="TipoVariable"></param>
    /// <returns></returns>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, TipoBusquedaVariableClip TipoBusqueda, TipoVariableClip TipoVariable)
    {
        return Animations.DameClip(TipoClip, TipoBusqueda, TipoVariable);
    }
    #endregion

    #region Unity MonoBehaviour
    /// <summary>
    /// Order matters here. The end events are planted before the ranges and clip Index values are
    /// computed, and Index must be set before the first play request because the state name is
    /// built from it.
    /// </summary>
    public void Awake()
    {
        if(Animator==null)
        Animator = GetComponent<Animator>();
        Animations.Init(this);
        Animator.applyRootMotion = false;
        UpdateVariablesClips();
        // The search includes inactive children. Only when no collider exists anywhere below does
        // it add a box sized to the object's bounds.
        if (GetComponentInChildren<Collider>(true) == null)
        {
            Bounds bounds = gameObject.Bounds();
            BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
            boxCollider.center = bounds.center;
            boxCollider.size = bounds.size;
        }
    }
    #endregion


    #region Eventos

    /// <summary>
    /// Unity calls this by name from the "Fin" event that Init adds at each clip's end.
    /// intParameter is the group's position in Animaciones, so that list must keep its order after
    /// Awake.
    /// </summary>
    public void Fin(AnimationEvent event0)
    {
        CancelChangeAnimation = false;
        AnimationClassPTW AnimationClass = Animations.Animaciones[event0.intParameter];
        // A restart request replays the same state with the same fade time, but only for
        // non-looping clips. Otherwise a Dead group switches the Animator off, which holds the
        // last pose; the next play call switches it back on.
        if (ReiniciarAlllegaralFinal && ClipActivo.Clip!=null && !ClipActivo.Clip.isLooping)
        {
            Animator.CrossFadeInFixedTime(NombreState, time);
        }
        else if (AnimationClass.Tipo == TipoAnimacion.Dead)
        {
            Animator.enabled = false;
        }

        AnimationClass.EventoName = event0.functionName;
        AnimationClass.EventoInt = event0.intParameter;
        AnimationClass.EventoString = event0.stringParameter;
        EventoAnimacionDisparado?.Invoke(AnimationClass, this, event0);  //Call event
    }
    #endregion


    #region Animaciones
    /// <summary>
    /// The saved fields shift on each call. After plays A then B, this plays A again and moves B's
    /// settings into the saved fields.
    /// </summary>
    public bool EjecutarAnimacionAnterior()
    {
        return CrossFadeInFixedTime(TipoAnimacion0, time0, ReiniciarAlllegaralFinal0,null);
    }
    /// <summary>
    /// Overload that never restarts the clip when it reaches its end.
    /// </summary>
    public bool CrossFadeInFixedTime(TipoAnimacion Tipo, float time, AnimationClipPTWNew clip)
    {
        return CrossFadeInFixedTime(Tipo, time, false, clip);
    }

    /// <summary>
    /// Ejecuta la animación
    /// </summary>
    /// <param name="Tipo"></param>
    /// <param name="time"></param>
    /// <param name="ReiniciarAlllegaralFinal"></param>
    /// <param name="clip">Ignora la selección automatica de clip y ejecuta el espeficifico!</param>
    /// <returns></returns>
    public bool CrossFadeInFixedTime(TipoAnimacion Tipo, float time, bool ReiniciarAlllegaralFinal = false, AnimationClipPTWNew clip = null)
    {
        // Any exception inside ends in a false return. Fields set before the throw keep their new
        // values.
        try
        {
            if (CancelChangeAnimation)
            {
                return false;
            }
            Animator.enabled = true;
            // The old flag and fade time are saved even when the request later returns false, so
            // the saved values are always those of the immediately preceding call.
            ReiniciarAlllegaralFinal0 = this.ReiniciarAlllegaralFinal;
            this.ReiniciarAlllegaralFinal = ReiniciarAlllegaralFinal;

            time0 = this.time;
            this.time = time;

            // Only the first group of a kind is used when several share it.
            AnimationClassPTW AnimationClass = Animations.Animaciones.Find(q => q.Tipo == Tipo);
            if (AnimationClass != null)
            {
                if (AnimationClass.ClipsEnabled?.Count > 0)
                {
                    // A new clip is chosen when the kind changes, or when the same kind is asked
                    // for with an explicit clip other than the active one. A repeat request for
                    // the active kind without a clip does not restart it.
                    if (Tipo != TipoAnimacionActiva || ((Tipo == TipoAnimacionActiva) && clip != null && ClipActivo != clip))
                    {
                        TipoAnimacion0 = TipoAnimacionActiva;
                        TipoAnimacionActiva = Tipo;
                        int i = 0;
                        if (clip == null)
                        {
                            // Random.Range with int bounds excludes the upper one. With 3 enabled
                            // clips, i is 0, 1 or 2, an index into ClipsEnabled.
                            i = UnityEngine.Random.Range(0, (AnimationClass.ClipsEnabled.Count));
                            ClipActivo = AnimationClass.ClipsEnabled[i];
                        }
                        else
                        {
                            // An explicit clip is looked up in Clips, which holds all clips, so a
                            // disabled clip can still be played this way.
                            i = AnimationClass.Clips.FindIndex(q => q == clip);
                            ClipActivo = AnimationClass.Clips[i];
                        }


                        // The Animator controller must contain states named this way. For Walk,
                        // the clip at Index 0 plays state "Walk" and the clip at Index 2 plays
                        // "Walk_2". Index is the position in Clips, not in ClipsEnabled.
                        NombreState = (ClipActivo.Index != 0 ? Tipo.ToString() + "_" + ClipActivo.Index : Tipo.ToString());

                        AnimationClass.AnimacionActivaIndex = ClipActivo.Index;
                        // Init gives every clip a Fin event, so Dead and Hit clips lock out
                        // further requests until that event runs Fin.
                        CancelChangeAnimation = ClipActivo.TieneEventos && (Tipo == TipoAnimacion.Dead || Tipo == TipoAnimacion.Hit);
                        Animator.CrossFadeInFixedTime(NombreState, time);


                        return true;
                    }

                    // Same kind with no new clip: if layer 0 is actually showing another clip, the
                    // active kind resets to Null. The next request for this kind then counts as a
                    // change and replays.
                    var stateinfo = Animator.GetCurrentAnimatorClipInfo(0);
                    if (stateinfo.Length > 0 && stateinfo[0].clip.name != ClipActivo.Clip.name)
                    {
                        TipoAnimacionActiva = TipoAnimacion.Null;
                    }
                    else
                    {
                        TipoAnimacionActiva = Tipo;
                    }

                    return true;
                }

            }
            // With no group or no enabled clips nothing plays, but the kind is still recorded as
            // active and false is returned.
            TipoAnimacionActiva = Tipo;
            return false;
        }
        catch (Exception)
        {
            return false;
        }

    }

    /// <summary>
    /// Clearing the active kind makes the next request of any kind play, even if it matches the
    /// last one. Unity also calls a method with this name when the component is reset in the
    /// Editor.
    /// </summary>
    public void Reset()
    {
        TipoAnimacionActiva = TipoAnimacion.Null;
    }

    /// <summary>
    /// Looks only at layer 0's current state; during a cross-fade that is still the state being
    /// left.
    /// </summary>
    public bool AnimacionTerminada()
    {
        // normalizedTime counts loops, so a value of 1 or more means at least one full pass.
        return Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
    }
    #endregion


    #region VARIABLES
    /// <summary>
    /// Fades over 0.1 s with restart on. A non-looping clip then replays from Fin each time it
    /// ends, until another kind is requested.
    /// </summary>
    public void EjecutarAnimacion(AnimationClassPTW AnimationClass, AnimationClipPTWNew clip)
    {
        CrossFadeInFixedTime(AnimationClass.Tipo, .1f, true, clip);
    }



    /// <summary>
    /// Refreshes Index and the cached ranges of every group. Run it again after clips are added,
    /// removed, enabled or edited.
    /// </summary>
    public void UpdateVariablesClips()
    {
        Animations.UpdateAnimacionesVariables();
    }

    #endregion
    #endregion


}
[Serializable]
public class AnimationClipPTWNew
{

    #region Properties
    /// <summary>
    /// Reads Clip.events, so Clip must be set.
    /// </summary>
    public bool TieneEventos
    {
        get
        {
            return Clip.events.Length != 0;
        }
    }
    #endregion

    [PTWXML_HideField]
    public string NombreClipEditor = "Selecciona un Clip";
    public bool Enabled = true;
    [PTWXML_HideField]
    public AnimationClip Clip;
    /// <summary>
    /// The ID survives list edits and XML round trips; FromAnim and the by-ID DameClip match clips
    /// by it.
    /// </summary>
    public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();//Si cambias los clips en el CLIP-List, tienes un ID para buscarlo de nuevoy asignarselo!
    public float Distance;
    public float Puntos = 10;  //damage Base
    public int Index;

    /// <summary>
    /// Null is handled like Distancia. Damage, Puntos and any other value return Puntos.
    /// </summary>
    public float ValorVariable(TipoVariableClip Tipo)
    {
        switch (Tipo)
        {
            case TipoVariableClip.Null:
            case TipoVariableClip.Distancia:
                return Distance;
            case TipoVariableClip.Damage:
            case TipoVariableClip.Puntos:
                return Puntos;
            default:
                return Puntos;
        }
    }

}
[Serializable]
public class AnimationClassPTW
{
    #region Properties
    /// <summary>
    /// Builds a new filtered list on each read, and its indices differ from those in Clips once a
    /// clip is disabled. Clips [a, b(disabled), c] give [a, c], where c sits at 1 but has Index 2.
    /// </summary>
    [PTWXML_HideField]
    [HideInInspector]
    public List<AnimationClipPTWNew> ClipsEnabled
    {
        get
        {
            return Clips.Where(q => q.Enabled).ToList();
        }
    }

    /// <summary>
    /// Renumbers the clips, then caches min and max Distance and Puntos over enabled clips only;
    /// with none enabled the previous ranges stay. Enabled Distances 1.5, 3 and 2 give
    /// DistanciaMinima 1.5 and DistanciaMaxima 3.
    /// </summary>
    public void UpdateVaraibles()
    {
        try
        {
            if (Clips.Count > 0)
            {
                UpdateIndex();

                if (ClipsEnabled.Count > 0)
                {
                    DistanciaMaxima = ClipsEnabled.Max(q => q.Distance);
                    PuntosMaximos = ClipsEnabled.Max(q => q.Puntos);
                    DistanciaMinima = ClipsEnabled.Min(q => q.Distance);
                    PuntosMinimos = ClipsEnabled.Min(q => q.Puntos);
                }
            }
        }
        catch (Exception)
        {
            throw;
        }

    }
    /// <summary>
    /// Index equals the clip's position in Clips. The controller builds state names and
    /// AnimacionActivaIndex from it.
    /// </summary>
    public void UpdateIndex()
    {
        var count = Clips.Count;
        for (int i = 0; i < count; i++)
        {
            Clips[i].Index = i;
        }
    }
    /// <summary>
    /// Dead gives false; every other kind gives true.
    /// </summary>
    public bool DefaultLoop
    {
        get
        {
            return Tipo != TipoAnimacion.Dead;
        }

    }
    /// <summary>
    /// AnimacionActivaIndex is -1 until the controller plays a clip of this group, so read this
    /// only afterward.
    /// </summary>
    public AnimationClipPTWNew ClipActivo
    {
        get
        {
            return Clips[AnimacionActivaIndex];
        }


    }

    #endregion


    public TipoAnimacion Tipo;

    public List<AnimationClipPTWNew> Clips = new List<AnimationClipPTWNew>();
    public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    [PTWXML_HideField]
    public int AnimacionActivaIndex = -1;
    public bool Loop;

    public float DistanciaMaxima;
    public float PuntosMaximos;
    public float DistanciaMinima;
    public float PuntosMinimos;

    AnimationEvent Fin;

    #region Delegates

    public event Action<AnimationEvent> OnAnimationEnded;
    /// <summary>
    /// Data from the last end event, written by the controller's Fin before it raises its event.
    /// </summary>
    [PTWXML_HideField]
    public string EventoName;
    [PTWXML_HideField]
    public int EventoInt;
    [PTWXML_HideField]
    public string EventoString;
    #endregion


    /// <summary>
    /// Adds a new event only if the clip has none with this function name; an existing one is
    /// returned as is, with its old parameters. The event is added to the clip itself, so its event
    /// list changes.
    /// </summary>
    private AnimationEvent AddEventToClip(AnimationClip aClip, string aFunctionName, string StringParameter, int index, float Time, AnimacionesPTWController AnimacionesPTWController)
    {

        List<AnimationEvent> Fin = new List<AnimationEvent>(aClip.events);
        int i = Fin.FindIndex(q => q.functionName == aFunctionName);
        if (i == -1)
        {
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.functionName = aFunctionName;
            animationEvent.stringParameter = StringParameter;
            animationEvent.intParameter = index;
            animationEvent.objectReferenceParameter = AnimacionesPTWController;
            animationEvent.time = Time;
            aClip.AddEvent(animationEvent);
            return animationEvent;
        }
        else
        {
            return Fin[i];
        }
    }

    /// <summary>
    /// Init runs this before AddEventEnd on each group.
    /// </summary>
    internal void ClearEvents()
    {
        var count = Clips.Count;
        for (int i = 0; i < count; i++)
        {
            Clips[i].Clip.events = null;
        }
    }

    /// <summary>
    /// Every clip gets a "Fin" event at its length, carrying the clip name and this group's list
    /// position. The controller's Fin reads the position back through intParameter.
    /// </summary>
    internal void AddEventEnd(AnimacionesPTWController AnimacionesPTWController, int AnimacionesIndex)
    {
        var count = Clips.Count;
        for (int i = 0; i < count; i++)
        {
            Fin = AddEventToClip(Clips[i].Clip, "Fin", Clips[i].Clip.name, AnimacionesIndex, Clips[i].Clip.length, AnimacionesPTWController);
        }
    }


    /// <summary>
    /// Takes another group's settings through its XML while keeping this group's clip assets.
    /// ID-to-Clip pairs are saved, the XML is applied, then each clip gets back the asset saved
    /// under its ID. Clips whose ID was not present before keep whatever FromXML gave them.
    /// </summary>
    internal void FromAnim(AnimationClassPTW animationClassPTW)
    {
        List<AnimationClipPTWNew> TMP_Clips = new List<AnimationClipPTWNew>();
        var count0 = Clips.Count;
        for (int i = 0; i < count0; i++)
        {
            AnimationClipPTWNew TMP = new AnimationClipPTWNew();
            TMP.ID = Clips[i].ID;
            TMP.Clip = Clips[i].Clip;
            TMP_Clips.Add(TMP);
        }


        this.FromXML(animationClassPTW.ToXML());

        count0 = Clips.Count;
        for (int i = 0; i < count0; i++)
        {
            AnimationClipPTWNew TMP = TMP_Clips.Find(q => q.ID == Clips[i].ID);
            if (TMP != null)
            {
                Clips[i].Clip = TMP.Clip;
            }
        }
    }
}
[Serializable]
public class AnimationsPTW
{
    #region Get Varaibles
    /// <summary>
    /// Reads the ranges cached by UpdateVaraibles, so they reflect the last update. Any search
    /// other than Minimo, ClipActivo included, yields the maximum.
    /// </summary>
    public float DameVariableDelClipTipo(TipoVariableClip TipoVariable, TipoBusquedaVariableClip TipoBusqueda, TipoAnimacion TipoClip)
    {
        AnimationClassPTW AnimationClass = Animaciones.Find(q => q.Tipo == TipoClip);
        if (AnimationClass != null)
        {
            switch (TipoVariable)
            {
                case TipoVariableClip.Distancia:
                    switch (TipoBusqueda)
                    {
                        case TipoBusquedaVariableClip.Minimo:
                            return AnimationClass.DistanciaMinima;
                        case TipoBusquedaVariableClip.Maximo:
                            return AnimationClass.DistanciaMaxima;
                        default:
                            break;
                    }
                    return AnimationClass.DistanciaMaxima;
                case TipoVariableClip.Puntos:
                    switch (TipoBusqueda)
                    {
                        case TipoBusquedaVariableClip.Minimo:
                            return AnimationClass.PuntosMinimos;
                        case TipoBusquedaVariableClip.Maximo:
                            return AnimationClass.PuntosMaximos;
                        default:
                            break;
                    }
                    return AnimationClass.PuntosMaximos;
                default:
                    return -1;
            }

        }
        return -1;
    }
    #endregion
    #region Varaibes
    public List<AnimationClassPTW> Animaciones = new List<AnimationClassPTW>();
    #endregion


    public AnimationClassPTW DameAnimationClass(TipoAnimacion tipo)
    {
        return Animaciones.Find(q => q.Tipo == tipo);
    }
    /// <summary>
    /// Exact float comparison over every clip, disabled ones included. The first match wins, and
    /// null is returned when none matches.
    /// </summary>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, float ValorVariable, TipoVariableClip TipoVariable)
    {
        AnimationClassPTW AnimationClass = Animaciones.Find(q => q.Tipo == TipoClip);
        if (AnimationClass != null)
        {
            return AnimationClass.Clips.Find(q => q.ValorVariable(TipoVariable) == ValorVariable);
        }
        return null;
    }
    /// <summary>
    /// Finds the clip holding the group's minimum or maximum: Distances 1.5, 3 and 2 with Maximo
    /// give 3 and the clip with Distance 3. A -1 from the lookup means not found, so a real range
    /// value of -1 also gives null, and Damage gives null.
    /// </summary>
    public AnimationClipPTWNew DameClip(TipoAnimacion TipoClip, TipoBusquedaVariableClip TipoBusqueda, TipoVariableClip TipoVariable)
    {
        float valor = DameVariableDelClipTipo(TipoVariable, TipoBusqueda, TipoClip);
        if (valor != -1)
        {
            AnimationClipPTWNew TMP = Animaciones.Find(q => q.Tipo == TipoClip)
                        .Clips.Find(q => q.ValorVariable(TipoVariable) == valor);
            if (TMP != null)
            {
                return TMP;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// The position i ties each group's end events to its place in Animaciones. Reordering the list
    /// afterwards breaks the link that Fin relies on.
    /// </summary>
    public void Init(AnimacionesPTWController AnimacionesPTWController)
    {
        var count = Animaciones.Count;
        for (int i = 0; i < count; i++)
        {
            Animaciones[i].ClearEvents();
            Animaciones[i].AddEventEnd(AnimacionesPTWController, i);
        }
    }

    public void UpdateAnimacionesVariables()
    {
        var count = Animaciones.Count;
        for (int i = 0; i < count; i++)
        {
            Animaciones[i].UpdateVaraibles();
        }
    }

    /// <summary>
    /// Merges by group ID. Groups in the XML with no match here are ignored, and groups here that
    /// are absent from the XML stay unchanged.
    /// </summary>
    public void FromXMLINT(string xml)
    {
        AnimationsPTW TMP = new AnimationsPTW();
        TMP.FromXML(xml);


        var count0 = TMP.Animaciones.Count;
        for (int i = 0; i < count0; ++i)
        {
            var TMPC = Animaciones.Find(q => q.ID == TMP.Animaciones[i].ID);
            if (TMPC != null)
            {
                TMPC.FromAnim(TMP.Animaciones[i]);
            }
        }
    }

    public AnimationClassPTW DameAnimaciones(TipoAnimacion TipoAnimacion)
    {
        return Animaciones.Find(q => q.Tipo == TipoAnimacion);
    }

    /// <summary>
    /// Picks at random among all clips, disabled ones included. It logs and returns null when the
    /// kind has no group.
    /// </summary>
    internal AnimationClipPTWNew DameClip(TipoAnimacion tipoClip)
    {
        var Animacion = DameAnimaciones(tipoClip);
        if (Animacion != null)
        {
            var index = UnityEngine.Random.Range(0, Animacion.Clips.Count);
            return Animacion.Clips[index];
        }
        DebugPTW.LogError("Clip no encontrado!!!");
        return null;
    }
    /// <summary>
    /// The index passes through IndexClamp before use.
    /// </summary>
    internal AnimationClipPTWNew DameClip(TipoAnimacion tipoClip, int index)
    {
        var Animacion = DameAnimaciones(tipoClip);
        if (Animacion != null)
        {
            return Animacion.Clips[index.IndexClamp(Animacion.Clips.Count)];
        }
        DebugPTW.LogError("Clip no encontrado!!!");
        return null;
    }
    /// <summary>
    /// Returns null without logging when the group exists but no clip has the ID.
    /// </summary>
    internal AnimationClipPTWNew DameClip(TipoAnimacion tipoClip, long iD)
    {
        var Animacion = DameAnimaciones(tipoClip);
        if (Animacion != null)
        {
            return Animacion.Clips.Find(q => q.ID == iD);
        }
        DebugPTW.LogError("Clip no encontrado!!!");
        return null;
    }
}
/// <summary>
/// De acuerdo a este VALOR busca el Clip espeficido!, Si eres Distacia los puntos se omiten, y viceversa!
/// </summary>
public enum TipoVariableClip
{
    /// <summary>
    /// ValorVariable treats Null like Distancia, while the range lookups return -1 for it.
    /// </summary>
    Null = -1,
    Distancia = 0,
    Puntos = 2,
    Damage = 3,
}

/// <summary>
/// Que tipo de búsqueda para la distancia, este define los parametros de búsqyeda, ya sea distancia minima o distancia máxima
/// </summary>

public enum TipoBusquedaVariableClip
{
    Minimo = 0,
    Maximo = 1,
    /// <summary>
    /// Takes the next value, 2; the range lookup treats it like Maximo.
    /// </summary>
    ClipActivo,
}

public enum TipoAnimacion
{
    /// <summary>
    /// Marks "no active kind" in TipoAnimacionActiva.
    /// </summary>
    Null = -1,
    /// <summary>
    /// Member names are used verbatim as Animator state names through ToString, so renaming one
    /// changes which state plays.
    /// </summary>
    Idle = 0, 
    Walk = 2,
    Run = 3,
    Attack = 4,
    Hit = 5,
    Dead = 6,
    Fly = 7,
    Ride = 8,
    Swim= 9,
    RunAttack=10,
    Talk=11,
    Aplaudir = 12,
    Sit=13,
    /// <summary>
    /// Members without explicit values continue from 13, so MovimientoIdle is 14 and Custom is 30.
    /// Inserting a member shifts every value after it.
    /// </summary>
    MovimientoIdle, IdleDead, Attack1, MovimientoAndable,
    MovimientoCorriendo, SpecialIdle, Attack2, Attack3, Attack4, Trigons, Generales, Idle2, comer,
    Ataque2, Ataque3, Salto, Custom,
}
