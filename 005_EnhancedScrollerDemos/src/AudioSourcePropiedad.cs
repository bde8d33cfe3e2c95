/*
 * Holds the audio settings of one keyframe: a loop flag, a clip fetched by asset id through
 * helperPTW.DameSonidoTienda, a Vector2 range and an AudioData block. Values reach the scene
 * through AudioSource_ControllerAsset, which calls ToController and FromController to move Loop
 * and AudioData into and out of its AudioSource. Especifico_ToXML and Especifico_FromXML write and
 * read the id, loop, range and AudioData. Between keys, interpolation takes one key's values whole
 * instead of blending them.
 */
using System.Linq;
using System.Text;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

public class AudioSourcePropiedad : PropiedadObjetoPTW
{
    public bool Loop;
    string _idassetdb="";
    /// <summary>
    /// The clip is fetched again only when the id actually changes, so assigning the same id twice
    /// costs a single lookup.
    /// </summary>
    public string IDAssetDB
    {
        get { return _idassetdb; }
        set
        {
            if (_idassetdb != value)
            {
                _idassetdb = value;
                Clip = helperPTW.DameSonidoTienda(_idassetdb);
            }
        }
    }
    AudioClip _clip;
    public AudioClip Clip
    {
        get
        {
            // The clip is loaded lazily: a null clip with a non-empty id is looked up on read, so
            // setting Clip to null makes the next read fetch it again.
            if (_clip == null && IDAssetDB != "")
                _clip = helperPTW.DameSonidoTienda(_idassetdb);
            return _clip;
        }
        set { _clip = value; }
    }
    public Vector2 Range = new Vector2(0, 1);
    public AudioData AudioData= new AudioData();

    public AudioSourcePropiedad(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.AudioSource;
        this.Path = Path;
    }
    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<AudioSource_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<AudioSource_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();

        xmlext.CrearNodo("IDAssetDB", IDAssetDB, true);
        xmlext.CrearNodo("L", Loop, true);
        xmlext.CrearNodo("R", Range, true);
        xmlext.XML.Append(AudioData.ToXML());

        return xmlext.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);

        // An empty string leaves every field as it was. The id goes through its setter, so a
        // different id also loads its clip here.
        if (xml != "")
        {

            IDAssetDB = _xml.Nodo("IDAssetDB", "", "0");
            Loop = _xml.Nodo("L", "", "0").ToBool();
            Range = _xml.Nodo("R", "", "0").toVector2();
            AudioData.FromXML((_xml.Nodo("AuD", "", "0")));
        }
    }

    public void CopyPropiedadTo(PropiedadObjetoPTW prop)
    {
        this.CopyTo(prop);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {

        AudioSourcePropiedad Interpolacion = this;
        AudioSourcePropiedad Material1 = (AudioSourcePropiedad)From;
        AudioSourcePropiedad Material2 = (AudioSourcePropiedad)To;

        Interpolacion.PorcentajeSegmento = this.PorcentajeSegmento;

        // Snaps to To when helperPTW.Porcentaje lies inside To's key window, from 0.005 below to
        // 0.002 above it. With To at 0.5 the window is 0.495 to 0.502, exclusive. Anywhere else
        // From is copied.
        if (Material2.PorcentajeSegmento == helperPTW.Porcentaje ||
        (Material2.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && Material2.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje) )
        {
            Material2.CopyTo(Interpolacion);
        }
        else
        {
            Material1.CopyTo(Interpolacion);
        }

        return Interpolacion;
    }

    /// <summary>
    /// Only Path is carried over; loop, id, range and AudioData keep their defaults.
    /// </summary>
    public AudioSourcePropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        AudioSourcePropiedad NuevaPropiedad = new AudioSourcePropiedad(Path);
        
        return NuevaPropiedad;
    }

    internal void ToController(AudioSource_ControllerAsset ControllerAsset)
    {
        // The clip is not touched here, only loop and the AudioData values.
        ControllerAsset.AudioSource.loop  =Loop;
        AudioData.ToController(ControllerAsset.AudioSource);
    }

    internal void FromController(AudioSource_ControllerAsset ControllerAsset)
    {
        Loop=ControllerAsset.AudioSource.loop;

        AudioData.FromController(ControllerAsset.AudioSource);
    }
}
