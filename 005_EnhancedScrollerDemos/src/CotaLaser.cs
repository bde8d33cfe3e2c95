/*
 * Holds display settings for an object on a path: which of the axes X, Y and Z are shown, a
 * local-gizmo flag, a one-size flag and a spacing. FromAsset and AplicarTo hand this instance to
 * the object's LaserCotasController, which reads the values into it or applies them. The fields
 * are written under short XML tags and read back by the same tags. Interpolation switches between
 * the From and To values without blending, and Clone copies the fields onto a new instance.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class CotaLaser : PropiedadObjetoPTW
{
    public float porcentajeRecta = 0.1f;
    public bool X = true;
    public bool Y = true;
    public bool Z = true;
    public bool LocalGizmo = true;
    public bool OneSize = true;
    public float Space = 0.2f;
    public CotaLaser(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {

        TipoPropiedadObjeto = TipoPropiedadObjeto.CotaLaser;
        this.Path = Path;
    }


    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<LaserCotasController>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<LaserCotasController>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML XML = new PTW_XML();

        // These tag names must match the ones read in Especifico_FromXML: X, Y, Z, LG, OS and S.
        XML.CrearNodo("X", X);
        XML.CrearNodo("Y", Y);
        XML.CrearNodo("Z", Z);

        XML.CrearNodo("LG", LocalGizmo);
        XML.CrearNodo("OS", OneSize);
        XML.CrearNodo("S", Space);

        return XML.CrearNodoFinal("Especifico");
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        if (xml != "")
        {
            X  = XML.Nodo("X").ToBool();
            Y  = XML.Nodo("Y").ToBool();
            Z  = XML.Nodo("Z").ToBool();

            LocalGizmo = XML.Nodo("LG").ToBool();
            OneSize = XML.Nodo("OS").ToBool();
            // Space alone passes its current value, as text, as Nodo's third argument.
            Space = XML.Nodo("S","",Space.ToString()).ToFloat();
        }
    }


    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The receiver is overwritten in place and then returned.
        CotaLaser propiedadSalida = this;

        CotaLaser PropiedadFrom = (CotaLaser)From;
        CotaLaser PropiedadTo = (CotaLaser)To;

        propiedadSalida.PorcentajeSegmento = PorcentajeSegmento;

        // Now interpolate the values
        if (PropiedadTo.PorcentajeSegmento == helperPTW.Porcentaje || PropiedadTo.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && PropiedadTo.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)
        {
            // Every field is copied from To as is, with no blending; the else branch does the same
            // from From.
            propiedadSalida.X = PropiedadTo.X;
            propiedadSalida.enabled = PropiedadTo.enabled;
            propiedadSalida.Y = PropiedadTo.Y;
            propiedadSalida.Z = PropiedadTo.Z;
            propiedadSalida.LocalGizmo = PropiedadTo.LocalGizmo;
            propiedadSalida.OneSize = PropiedadTo.OneSize;
            propiedadSalida.Space = PropiedadTo.Space;
        }
        else
        {
            propiedadSalida.X = PropiedadFrom.X;
            propiedadSalida.enabled = PropiedadFrom.enabled;
            propiedadSalida.Y = PropiedadFrom.Y;
            propiedadSalida.Z = PropiedadFrom.Z;
            propiedadSalida.LocalGizmo = PropiedadFrom.LocalGizmo;
            propiedadSalida.OneSize = PropiedadFrom.OneSize;
            propiedadSalida.Space = PropiedadFrom.Space;
        }

        return propiedadSalida;
    }


    public CotaLaser Clone(GameObject GameObject, PathGameObject Path)
    {
        // The GameObject and the false loading flag go to the constructor, which keeps only Path
        // from its arguments.
        CotaLaser Nueva = new CotaLaser(GameObject, false, Path);
        Nueva.X = X;
        Nueva.enabled = enabled;
        Nueva.Y = Y;
        Nueva.Z = Z;

        Nueva.LocalGizmo = LocalGizmo;
        Nueva.OneSize = OneSize;
        Nueva.Space = Space;
        return Nueva;
    }
}
