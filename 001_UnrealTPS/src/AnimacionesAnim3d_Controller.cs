/*
 * Holds the animation groups parsed from an XML TextAsset, a flat list of their clips, and a
 * compressed snapshot of the initial clip state that Reset replays. Reset calls LoadAnimations,
 * which on its first run parses the groups and flattens their clips, and on every run registers
 * weapon clips. Reset then rebuilds the initial selection from the snapshot, executes it with
 * force and raises ResetRaiseEvent. Clips are addressed by group name, 3D item name and clip name.
 * The component also relays explosion events from its child Balas_Controller objects and ticks the
 * HumoLibre objects registered with it.
 */
using PorralCore;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;
public class AnimacionesAnim3d_Controller : MonoBehaviour
{
    public AnimacionesArmas Armas = new AnimacionesArmas();
    Balas_Controller[] BalasControllers;
    public List<Anim3D_GrupoAnimacion> GrupoAnimaciones;
    public TextAsset Animaciones;
    public List<AnimationClipPTW> TodoslosClips = new List<AnimationClipPTW>();
    public List<HumoLibre> HumosLibres = new List<HumoLibre>();
    public string XMLanimaciones = "";
    public string AnimationClipsSeleccionados_InicialXMLCoprimido = "";
    public AnimationClipsSeleccionados AnimationClipsSeleccionados_Inicial;
    bool inicializado;
    void Awake()
    {
        // The true argument includes inactive children. The same array is unsubscribed in
        // OnDestroy, so controllers added after Awake are not relayed.
        BalasControllers = GetComponentsInChildren<Balas_Controller>(true);
        for (int i = BalasControllers.Length, s = 0; s < i; s++)
        {
            BalasControllers[s].ExplosionEvento += AnimacionesAnim3d_Controller_ExplosionEvento;
        }
    }

    private void OnDestroy()
    {
        for (int i = BalasControllers.Length, s = 0; s < i; s++)
        {
            BalasControllers[s].ExplosionEvento -= AnimacionesAnim3d_Controller_ExplosionEvento;
        }
    }

    private void AnimacionesAnim3d_Controller_ExplosionEvento(Vector3 position, BalaItemPTW bala, Transform Target)
    {

        // Re-raised only when some listener is subscribed.
        if (ExplosionEvento != null)
        {
            ExplosionEvento(position, bala, Target);
        }
    }

    private void Update()
    {
        UpdateAnimacionesAnim3d_Controller();
    }
    public void UpdateAnimacionesAnim3d_Controller()
    {
        // Ticks every registered free smoke once per frame.
        for (int s = 0; s < HumosLibres.Count; s++)
        {
            HumosLibres[s].UpdateHumoLibre();
        }

    }
    internal void RemoveHumoLibreItem(HumoLibre humoLibre)
    {
        HumosLibres.Remove(humoLibre);
    }

    internal void AddHumoLibre(HumoLibre humoLibre)
    {
        // Skips an item already present by == comparison, so a smoke is never ticked twice per
        // frame.
        if (HumosLibres.Find(e => e == humoLibre) == null)
        {
            HumosLibres.Add(humoLibre);
        }
    }

    public void EjecutarAnimationClipsSeleccionados(AnimationClipsSeleccionados animationClipsSeleccionados)
    {
        EjecutarAnimationClipsSeleccionados(animationClipsSeleccionados, false);
    }
    /// <summary>
    /// The selection is first written into the groups, so lookups by name return the same clip
    /// objects that run here; ObligarEjecutar is passed to each clip's Ejecutar.
    /// </summary>
    internal void EjecutarAnimationClipsSeleccionados(AnimationClipsSeleccionados animationClipsSeleccionados, bool ObligarEjecutar)
    {

        {
            From_ClipsSeleccionados(animationClipsSeleccionados);
        }

        for (int k = 0; k < animationClipsSeleccionados.Seleccionados.Count; k++)
        {
            var c = animationClipsSeleccionados.Seleccionados[k].AnimationClipMIMENIX;
            c.Ejecutar(ObligarEjecutar);
        }

    }
    /// <summary>
    /// With the default velocidad and Velocidadmaxima of 0, UpdateAudios uses a factor of 1.
    /// </summary>
    public void EjecutarAnimaciones(List<AnimationClipPTW> AnimationClip, bool On, float volumen = .5f, float velocidad = 0,float Velocidadmaxima = 0)
    {

        for (int j = AnimationClip.Count, s = 0; s < j; s++)
        {
            EjecutarAnimacion(AnimationClip[s], On);
        }
        UpdateAudios(AnimationClip, On, volumen, velocidad, Velocidadmaxima);

    }
    public void UpdateAudios(List<AnimationClipPTW> AnimationClip, bool On, float volumen,float velocidad, float Velocidadmaxima)
    {
        // A speed of 5 with a maximum of 10 gives each clip a factor of 3 × (5 / 10) = 1.5; if
        // either value is 0, the factor is 1.
        if (velocidad != 0 && Velocidadmaxima != 0)
        {


            for (int j = AnimationClip.Count, s = 0; s < j; s++)
            {
                if (velocidad != 0 && Velocidadmaxima != 0)
                {
                    AnimationClip[s].AudiosVolumen(volumen, 3 * (velocidad / Velocidadmaxima));

                }
            }
        }
        else
        {
            for (int j = AnimationClip.Count, s = 0; s < j; s++)
            {
                AnimationClip[s].AudiosVolumen(volumen, 1);


            }

        }
    }
    /// <summary>
    /// On and Off are always set as opposites before a forced Ejecutar.
    /// </summary>
    internal void EjecutarAnimacion(AnimationClipPTW AnimationClip, bool On)
    {

        AnimationClip.On = On;
        AnimationClip.Off = !On;
        AnimationClip.Ejecutar(true);
    }
    private void LoadAnimations(string AnimacionesXML)
    {
        this.LoadAnimations(null, AnimacionesXML);
    }
    /// <summary>
    /// AnimacionesXML is only checked for null; the XML that is actually parsed is the Animaciones
    /// asset's text. The inicializado guard limits parsing and flattening to the first successful
    /// call.
    /// </summary>
    private void LoadAnimations(GameObject GameObject, string AnimacionesXML)
    {
        if (!inicializado)
        {
            if (AnimacionesXML != null)
            {
                UnityEngine.Object c = this.Animaciones;
                if (c != null)
                {
                    FromXML(((TextAsset)c).text);
                }
                inicializado = true;
                TodoslosClips.Clear();
                for (int i = 0; i < GrupoAnimaciones.Count; i++)
                {
                    TodoslosClips.AddRange(GrupoAnimaciones[i].TodoslosClips);
                }
            }
            else
            {
                DebugPTW.LogError("AnimacionesXML vacio!!!");
            }
        }
        // Runs on every call, outside the guard, re-offering all clips to Armas.
        CargarTipoArmas();
    }
    public void CargarTipoArmas()
    {
        // Only clips whose type reports EsArma are registered as weapons.
        for (int i = TodoslosClips.Count, s = 0; s < i; s++)
        {
            if (TodoslosClips[s].TipoAnimacionAnim3D.EsArma())
            {
                Armas.AddArma(TodoslosClips[s]);
            }
        }
    }
    public event ExplosionEvent ExplosionEvento;
    public delegate void ExplosionEvent(Vector3 position, BalaItemPTW bala, Transform Target);

    public event ResetEvent ResetRaiseEvent;
    public delegate void ResetEvent(AnimationClipsSeleccionados AnimationClipsSeleccionados);

public void StopAllAnimations()
    {
        for (int j = TodoslosClips.Count, s = 0; s < j; s++)
        {
            EjecutarAnimacion(TodoslosClips[s], false);
        }
    }
    public List<AnimationClipPTW> DameClipsTipo(TipoAnimacionAnim3D TipoAnimacion)
    {
        return TodoslosClips.FindAll(e => e.TipoAnimacionAnim3D == TipoAnimacion);
    }
    public void FromXML(string xml)
    {
        PTW_XML ptw_xml = new PTW_XML(xml);
        // The first AnimGroup node is read before EOF is tested, and each pass parses the current
        // node and then reads the next one. The old groups are cleared, so groups are replaced
        // rather than appended.
        string Nodo = ptw_xml.Nodo("AnimGroup", "", "0", true);
        GrupoAnimaciones.Clear();
        while (!ptw_xml.EOF)
        {
            Anim3D_GrupoAnimacion animation3DGroup = new Anim3D_GrupoAnimacion();
            animation3DGroup.FromXML(Nodo, this.gameObject);
            GrupoAnimaciones.Add(animation3DGroup);
            Nodo = ptw_xml.Nodo("AnimGroup", "", "0", true);
        }
        // The snapshot is taken only on the first load: all clips are serialized (IncluirTodo
        // true) and then compressed with QuickLZ. Later calls reuse the stored text.
        if (!inicializado)
        {
            inicializado = true;
            AnimationClipsSeleccionados_InicialXMLCoprimido = ClipsSeleccionados(true).ToXML().ToString();
            this.AnimationClipsSeleccionados_InicialXMLCoprimido = QuickLZ.compress(AnimationClipsSeleccionados_InicialXMLCoprimido);
        }
        // AnimationClipsSeleccionados_Inicial is rebuilt from the decompressed snapshot text.
        AnimationClipsSeleccionados animationClipsSeleccionados = new AnimationClipsSeleccionados(1f);
        animationClipsSeleccionados.FromXML(gameObject, new StringBuilder(QuickLZ.decompress(AnimationClipsSeleccionados_InicialXMLCoprimido, true)));
        AnimationClipsSeleccionados_Inicial = animationClipsSeleccionados;
    }
    /// <summary>
    /// When IncluirTodo is true, every clip in every item of every group is added; when false, only
    /// clips flagged Seleccionado are added. Each entry records its group, item and clip names
    /// together with the clip object.
    /// </summary>
    public AnimationClipsSeleccionados ClipsSeleccionados(bool IncluirTodo)
    {
        AnimationClipsSeleccionados animationClipsSeleccionados = new AnimationClipsSeleccionados(1f);
        for (int i = 0; i < GrupoAnimaciones.Count; i++)
        {
            for (int s = 0; s < GrupoAnimaciones[i].Anims3DItems.Count; s++)
            {
                for (int j = 0; j < GrupoAnimaciones[i].Anims3DItems[s].AnimationsClip.Count; j++)
                {
                    if (IncluirTodo || GrupoAnimaciones[i].Anims3DItems[s].AnimationsClip[j].Seleccionado)
                    {
                        string GetName_AnimationGroup = GrupoAnimaciones[i].NombreGrupo;
                        string GetName_3DAnimation = GrupoAnimaciones[i].Anims3DItems[s].Nombre;
                        string GetName_AnimationClip = GrupoAnimaciones[i].Anims3DItems[s].AnimationsClip[j].Nombre;
                        animationClipsSeleccionados.AddClip(GetName_AnimationGroup, GetName_3DAnimation, GetName_AnimationClip, GrupoAnimaciones[i].Anims3DItems[s].AnimationsClip[j]);
                    }
                }
            }
        }
        return animationClipsSeleccionados;
    }
    /// <summary>
    /// Solo sustituye los animationclips
    /// </summary>
    /// <param name="AnimationClipsSeleccionados"></param>
    public void From_ClipsSeleccionados(AnimationClipsSeleccionados AnimationClipsSeleccionados)
    {
        for (int i = 0; i < AnimationClipsSeleccionados.Seleccionados.Count; i++)
        {
            UpdateAnimationClipPTW(AnimationClipsSeleccionados.Seleccionados[i]);
        }
    }
    public StringBuilder ToXML()
    {
        PTW_XML finalxml = new PTW_XML();
        for (int i = 0; i < GrupoAnimaciones.Count; i++)
        {
            PTW_XML grupo = new PTW_XML();
            grupo.XML.Append(GrupoAnimaciones[i].ToXML());
            finalxml.XML.Append(grupo.XML);
        }
        // Concatenates the XML of every group inside a single "Animaciones" node.
        return finalxml.CrearNodoFinal("Animaciones", finalxml.XML);
    }
    public AnimationClipPTW DameAnimationClipPTW(AnimationClipSeleccionado AnimationClipSeleccionado)
    {
        return DameAnimationClipPTW(AnimationClipSeleccionado.Animgroup, AnimationClipSeleccionado.Anim3dItem, AnimationClipSeleccionado.AnimClip);
    }
    private void UpdateAnimationClipPTW(AnimationClipSeleccionado AnimationClipSeleccionado)
    {
        SustituirAnimacionClipPTW(AnimationClipSeleccionado, AnimationClipSeleccionado.AnimationClipMIMENIX);
    }
    /// <summary>
    /// Sustituye AnimationClipPTW por item buscando por AnimationClipSeleccionado(Animgroup, Anim3dItem, AnimClip)
    /// </summary>
    /// <param name="AnimationClipSeleccionado"></param>
    /// <param name="item"></param>
    public void SustituirAnimacionClipPTW(AnimationClipSeleccionado AnimationClipSeleccionado, AnimationClipPTW item)
    {
        string AnimGroup = AnimationClipSeleccionado.Animgroup;
        string Anim3DItem = AnimationClipSeleccionado.Anim3dItem;
        string AnimClip = AnimationClipSeleccionado.AnimClip;
        // An unknown group or item name throws NullReferenceException. An unknown clip name gives
        // idx -1, and the indexer then throws ArgumentOutOfRangeException.
        var c = GrupoAnimaciones.Find(e => e.NombreGrupo == AnimGroup)
.Anims3DItems.Find(e => e.Nombre == Anim3DItem);
        var idx = c.AnimationsClip.FindIndex(e => e.Nombre == AnimClip);
        c.AnimationsClip[idx] = item;

    }



    /// <summary>
    /// An unknown group or item name throws NullReferenceException; an unknown clip name returns
    /// null.
    /// </summary>
    public AnimationClipPTW DameAnimationClipPTW(string AnimGroup, string Anim3DItem, string AnimClip)
    {
        return GrupoAnimaciones.Find(e => e.NombreGrupo == AnimGroup)
    .Anims3DItems.Find(e => e.Nombre == Anim3DItem)
    .AnimationsClip.Find(e => e.Nombre == AnimClip);
    }

    public void Reset()
    {
        Reset(null, "");
    }
    /// <summary>
    /// Order matters here: loading must precede the snapshot read, and the forced execution runs
    /// before listeners receive the initial selection.
    /// </summary>
    public void Reset(GameObject GO, string AnimacionesXML)
    {
        LoadAnimations(GO, AnimacionesXML);
        AnimationClipsSeleccionados inicial = AnimationClipsSeleccionados_Inicial;
        // When snapshot text exists, a fresh selection is decompressed on each Reset in place of
        // the stored object.
        if (!string.IsNullOrEmpty(AnimationClipsSeleccionados_InicialXMLCoprimido))
        {
            inicial = new AnimationClipsSeleccionados(1f);
            inicial.FromXML(gameObject, new StringBuilder(QuickLZ.decompress(AnimationClipsSeleccionados_InicialXMLCoprimido, true)));
        }
        EjecutarAnimationClipsSeleccionados(inicial, true);
        if (ResetRaiseEvent != null)
        {
            ResetRaiseEvent(inicial);
        }
    }
}
