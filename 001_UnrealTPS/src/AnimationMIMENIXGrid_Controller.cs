/*
 * Builds a scrolling list of animation group rows from an AnimacionesAnim3d_Controller and turns
 * the toggles in those rows back into a selection. Init takes the controller's groups and reuses
 * pooled row controllers by index, instantiating more under Content when needed. Refresh then
 * stacks the heights of the visible rows into Content's height. ClipsSeleccionados walks groups,
 * items and clips alongside the data lists and collects the checked clips by their displayed
 * names. ToPath sends that selection to subscribers, and Refresh with a selection list finds each
 * clip row again by the same names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationMIMENIXGrid_Controller : MonoBehaviour
{
    public delegate void ToPathEvent(AnimationClipsSeleccionados AnimationClipsSeleccionados);
    public event ToPathEvent ToPathRaiseEvent;
    public delegate void LoadAnimationsEvent();
    public event LoadAnimationsEvent LoadAnimationsRaiseEvent;
    public Anim3D_GrupoAnimacion_Controller Anim3D_GrupoAnimacionITEM;
    /// <summary>
    /// Data groups taken from the controller in Init; the row pool is indexed in step with this
    /// list.
    /// </summary>
    public List<Anim3D_GrupoAnimacion> GrupoAnimaciones;
    /// <summary>
    /// Pool of row controllers that only grows; rows past the current group count get Hide but no
    /// Init.
    /// </summary>
    public List<Anim3D_GrupoAnimacion_Controller> Anim3D_GrupoAnimaciones;
    public RectTransform Content;
    public GameObject Items;
    public Slider Volumen;
    public AnimationClipsSeleccionados AnimationClipsSeleccionados;
    public AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    // Start is called before the first frame update
    void Start()
    {
        // The Items object starts inactive.
        Items.SetActive(false);
    }

    public void Refresh(AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller)
    {
        // Same controller as last time: only the existing rows are redrawn. A different controller
        // rebuilds everything through Init.
        if (AnimacionesAnim3d_Controller == this.AnimacionesAnim3d_Controller)
        {
            for (int i = 0; i < Anim3D_GrupoAnimaciones.Count; i++)
            {
                Anim3D_GrupoAnimaciones[i].Refresh();
            }
        }
        else {
            Init(AnimacionesAnim3d_Controller);
        }
    }
    

    public void Init(AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller) {

        // An initial selection stored on the controller is applied to it before its groups are
        // read.
        if (!AnimacionesAnim3d_Controller.AnimationClipsSeleccionados_Inicial.IsStructNull())
        {
            AnimacionesAnim3d_Controller.From_ClipsSeleccionados(AnimacionesAnim3d_Controller.AnimationClipsSeleccionados_Inicial);
        }

        AnimationClipsSeleccionados = new AnimationClipsSeleccionados(1);
        GrupoAnimaciones = AnimacionesAnim3d_Controller.GrupoAnimaciones;
        this.AnimacionesAnim3d_Controller = AnimacionesAnim3d_Controller;
        // Every pooled row is hidden first, so rows left from a longer previous list are not
        // shown.
        for (int i = 0; i < Anim3D_GrupoAnimaciones.Count; i++)
        {
            Anim3D_GrupoAnimaciones[i].Hide();
        }


        for (int i = 0; i < GrupoAnimaciones.Count; i++)
        {
            Anim3D_GrupoAnimacion_Controller Anim3D_GrupoAnimacion_Controller;
            // Row i is reused when the pool has it; otherwise the template is instantiated under
            // Content and added. With 3 pooled rows and 5 groups, rows 3 and 4 are new.
            if (i >= Anim3D_GrupoAnimaciones.Count)
            {
                Anim3D_GrupoAnimacion_Controller = Instantiate(Anim3D_GrupoAnimacionITEM, Content.transform).GetComponent<Anim3D_GrupoAnimacion_Controller>();
                Anim3D_GrupoAnimaciones.Add(Anim3D_GrupoAnimacion_Controller);
            }
            else
            {
                Anim3D_GrupoAnimacion_Controller = Anim3D_GrupoAnimaciones[i];
            }
            Anim3D_GrupoAnimacion_Controller.Init(GrupoAnimaciones[i], this);
        }
        // Content height is recomputed only after all rows are initialised.
        Refresh();
    }

    /// <summary>
    /// Redraws each active row and stacks their heights, keeping Content's width: active rows of
    /// 40, 120 and 60 make Content 220 tall.
    /// </summary>
    public void Refresh()
    {
        float Alto = 0;
        for (int i = 0; i < Anim3D_GrupoAnimaciones.Count; i++)
        {
            // Inactive rows are skipped, so hidden pooled rows add no height.
            if (Anim3D_GrupoAnimaciones[i].gameObject.activeInHierarchy)
            {
                Anim3D_GrupoAnimaciones[i].Refresh();
                Alto = Alto + Anim3D_GrupoAnimaciones[i].Alto;
            }
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, Alto);
    }
    /// <summary>
    /// Redraws each clip row named in the list with that entry's clip data, then recomputes the
    /// list height.
    /// </summary>
    public void Refresh(List<AnimationClipSeleccionado> Seleccionadados)
    {
        for (int i = 0; i < Seleccionadados.Count; i++)
        {
           var x= DameAnimation3D_Controller(Seleccionadados[i]);
            x.Refresh(Seleccionadados[i].AnimationClipMIMENIX);
        }
        Refresh();
    }

    /// <summary>
    /// Matches the group, item and clip names against the rows' Nombre texts and takes the first
    /// match at each level. Returns null when the group, item or clip is not found.
    /// </summary>
    AnimClip_Controller DameAnimation3D_Controller(AnimationClipSeleccionado animationClipSeleccionado) {
       var x= Anim3D_GrupoAnimaciones.Find(e => e.Nombre.text == animationClipSeleccionado.Animgroup);
        if (x != null)
        {
          var y= x.Anims3DItems.Find((e) => e.Nombre.text == animationClipSeleccionado.Anim3dItem);
            if (y!=null)
            {
                var z =  y.AnimClips.Find(e=>e.Nombre.text == animationClipSeleccionado.AnimClip);
                return z;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }

       
    }
    public void ToPath()
    {
        ToPathRaiseEvent( ClipsSeleccionados());
    }
    public AnimationClipsSeleccionados ClipsSeleccionados(bool IncluirTodo=false)
    {
        // A new selection with volume 1 is built on each call; the field of the same name is not
        // touched.
        AnimationClipsSeleccionados AnimationClipsSeleccionados = new AnimationClipsSeleccionados(1);
        // Each loop stops at the shorter of its paired lists. The clip index also stops at the
        // item's ElementosActivos, so pooled clip rows beyond the active count are not read.
        for (int g = 0; g < Anim3D_GrupoAnimaciones.Count && g < GrupoAnimaciones.Count; g++)
            for (int i = 0; i < Anim3D_GrupoAnimaciones[g].Anims3DItems.Count && i < GrupoAnimaciones[g].Anims3DItems.Count; i++)
                for (int c = 0; c < Anim3D_GrupoAnimaciones[g].Anims3DItems[i].AnimClips.Count && c < Anim3D_GrupoAnimaciones[g].Anims3DItems[i].ElementosActivos; c++)
                {
                    // With IncluirTodo every active clip is collected, whatever its toggle shows.
                    if (IncluirTodo || Anim3D_GrupoAnimaciones[g].Anims3DItems[i].AnimClips[c].Seleccionado.isOn)
                    {
                        var Animgroup = Anim3D_GrupoAnimaciones[g].Nombre.text;
                        var Anim3dItem = Anim3D_GrupoAnimaciones[g].Anims3DItems[i].Nombre.text;
                        var Animclip = Anim3D_GrupoAnimaciones[g].Anims3DItems[i].AnimClips[c].Nombre.text;
                        AnimationClipsSeleccionados.AddClip( Animgroup,  Anim3dItem,  Animclip, Anim3D_GrupoAnimaciones[g].Anims3DItems[i].AnimClips[c].AnimationClipPTW);
                    }
                }

        return AnimationClipsSeleccionados;
    }

    public void LoadAnimations()
    {
        // Only asks subscribers to load animations.
        LoadAnimationsRaiseEvent();
    }


}
