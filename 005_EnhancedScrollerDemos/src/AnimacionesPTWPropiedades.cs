/*
 * Holds the animation selection for one object on a path. FromAsset and AplicarTo pass this
 * instance to the object's AnimacionesPTWController_ControllerAsset, which fills it from the scene
 * or applies it there. The selection is stored as an AnimSel node inside Especifico. Interpolation
 * copies the whole From or To property onto a new instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using SolvotoCore;

[System.Serializable]
public class AnimacionesPTWPropiedades : PropiedadObjetoPTW
{
    /// <summary>
    /// True once the selection holds at least one animation; zero entries gives false.
    /// </summary>
    public bool TieneAnimacionesSeleccionadas => AnimacionesSeleccionadas.Animaciones.Count >0;

    public AnimacionesSeleccionadas AnimacionesSeleccionadas = new AnimacionesSeleccionadas();
 
    public AnimacionesPTWPropiedades(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.AnimacionesPTWController;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<AnimacionesPTWController_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<AnimacionesPTWController_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("AnimSel", AnimacionesSeleccionadas.ToXML());

        return XML.CrearNodoFinal("Especifico", XML.XML);
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        if (xml != "")
        {
            // AnimSel is read only for a non-empty string; otherwise the current selection stays
            // as it is.
            AnimacionesSeleccionadas.FromXML(XML.Nodo("AnimSel"));
        }
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The output here is a fresh instance rather than the receiver, so this object is not
        // overwritten by the copy below.
        AnimacionesPTWPropiedades propiedadSalida = new AnimacionesPTWPropiedades(Path);

        AnimacionesPTWPropiedades PropiedadFrom = (AnimacionesPTWPropiedades)From;
        AnimacionesPTWPropiedades PropiedadTo = (AnimacionesPTWPropiedades)To;

        propiedadSalida.PorcentajeSegmento = PorcentajeSegmento;

        // Now interpolate the values
        if (PropiedadTo.PorcentajeSegmento == helperPTW.Porcentaje || PropiedadTo.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && PropiedadTo.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)
        {
            PropiedadTo.CopyTo(propiedadSalida);
        }
        else
        {
            PropiedadFrom.CopyTo(propiedadSalida);
        }

        return propiedadSalida;
    }

    public AnimacionesPTWPropiedades Clone(GameObject GameObject, PathGameObject Path)
    {
        // The clone carries only Path and a freshly constructed selection, not this instance's
        // selection.
        return new AnimacionesPTWPropiedades(Path);
    }
}
