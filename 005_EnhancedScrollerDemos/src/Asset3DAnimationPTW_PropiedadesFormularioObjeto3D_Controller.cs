/*
 * Links a grid of animation clips to the selected asset's animation component and turns the grid's
 * selections into path subkeys. Init unhooks the previous grid's handlers, finds the grid among
 * this object's children and the animation component under the asset, rehooks ToPathEvent and
 * LoadAnimations, loads the animation XML and refreshes the grid. Disabled unhooks the same two
 * handlers. Init and OnEnable set ObligarActualizarFormulario so the next refresh goes through
 * even when the segment has not changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;
using System.Xml.Serialization;

public class Asset3DAnimationPTW_PropiedadesFormularioObjeto3D_Controller : PropiedadesFormularioController
{
    public AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller;
    public AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

        // Unsubscribing before the new lookup keeps the handlers from being added twice when Init
        // runs again and finds the same grid.
        if (AnimationPTWGrid_Controller)
        {
            AnimationPTWGrid_Controller.ToPathRaiseEvent -= ToPathEvent;
            AnimationPTWGrid_Controller.LoadAnimationsRaiseEvent -= LoadAnimations;

        }



        AnimationPTWGrid_Controller = gameObject.GetComponentInChildren<AnimationMIMENIXGrid_Controller>(true);
        AnimacionesAnim3d_Controller = this.Asset.GameObject.GetComponentInChildren<AnimacionesAnim3d_Controller>(true);

        AnimationPTWGrid_Controller.ToPathRaiseEvent += ToPathEvent;
        AnimationPTWGrid_Controller.LoadAnimationsRaiseEvent += LoadAnimations;
        LoadAnimations();
        AnimationPTWGrid_Controller.Refresh(AnimacionesAnim3d_Controller);

        ObligarActualizarFormulario = true;
        helperPTW.Refresh();

    }

    private void OnEnable()
    {
        ObligarActualizarFormulario = true;
        helperPTW.Refresh();

    }

    private void ToPathEvent(AnimationClipsSeleccionados AnimationClipsSeleccionados)
    {
        // A fresh selection built with 1f is filled by CopyTo from the grid's selection. The new
        // animation property then takes the helper's current percentage and is added to the path
        // as a subkey.
        AnimationClipsSeleccionados Referencia = new AnimationClipsSeleccionados(1f);

        AnimationClipsSeleccionados.CopyTo(ref Referencia);

        var a = new Asset3DAnimationPTW(Asset.GameObject, Referencia, AnimacionesAnim3d_Controller);
        a.PorcentajeSegmento = helperPTW.Porcentaje;
        Path.CrearSubKey_PropObjeto(a);
        helperPTW.Refresh();

        return;



    }

    private void LoadAnimations()
    {
        // The XML is looked up in the scene by the asset's bundle ID and the name
        // "NombreDB_Animaciones.xml". If it is not found, it falls back to the component's own
        // XML, but only when the component exists and its stored XML is empty.
        var a = helperPTW.escenaMM.DameObjeto(Path.Asset.AssetDB.Bundle.IDBundle, $"{Path.Asset.AssetDB.NombreDB}_Animaciones.xml");
        if (a != null)
        {
            AnimacionesAnim3d_Controller.FromXML(((TextAsset)a).text);
        }
        else
        {
            if (AnimacionesAnim3d_Controller && AnimacionesAnim3d_Controller.XMLanimaciones == "")
            {
                if (AnimacionesAnim3d_Controller)
                {
                    AnimacionesAnim3d_Controller.XMLanimaciones = AnimacionesAnim3d_Controller.ToXML().ToString();
                    AnimacionesAnim3d_Controller.FromXML(AnimacionesAnim3d_Controller.XMLanimaciones);
                }
            }
        }
    }

    public override void Disabled()
    {
        base.Disabled();
        if (AnimationPTWGrid_Controller != null)
        {
            AnimationPTWGrid_Controller.ToPathRaiseEvent -= ToPathEvent;
            AnimationPTWGrid_Controller.LoadAnimationsRaiseEvent -= LoadAnimations;
        }
    }
    private void EliminarTalk(CancionPTW CancionPTW)
    {
        helperPTW.escenaMM.BancoCanciones.DelCancion(CancionPTW.Clip);
    }
    /// <summary>
    /// Starts at -1 and holds the segment percentage seen at the last accepted refresh.
    /// </summary>
    public float PorcentajeAnterior = -1;
    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        if (this.AnimationPTWGrid_Controller == null)
            return;
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.Asset3DAnimationPTW)
        {
            // Acts only when the segment changed or an update was forced. It clears the force
            // flag, so the next call needs a segment change again.
            if (PropiedadActual.PropiedadTrigger.CambiadoSegmento || ObligarActualizarFormulario)
            {
                ObligarActualizarFormulario = false;
                var a = (Asset3DAnimationPTW)PropiedadActual;
                var ant = this.PorcentajeAnterior;
                var p = a.PorcentajeSegmento;
                PorcentajeAnterior = a.PorcentajeSegmento;

            }
        }
    }
}
