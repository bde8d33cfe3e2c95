/*
 * Base for animated property sub-keys on a path. It carries the key's position along its segment,
 * its interpolation and ease settings, and a link to the owning path. Setting PorcentajeSegmento
 * rounds the value and notifies the path unless notification is suppressed or the key is an
 * interpolated one, which is why FromXML raises the global suppression flag around that
 * assignment. Subclasses override CopyTo, ToXML, FromXML, Interpolar and the AplicarTo family.
 * This class supplies the shared XML tags, a sub-segment fraction measured against the path's
 * keys, and ordering and equality by position.
 */
using System;
using System.Text;
using UnityEngine;

using PorralCore;


public class Propiedad_BasePTW : IComparable<Propiedad_BasePTW>, IEquatable<Propiedad_BasePTW>
{
    /// <summary>
    /// Equals never treats a key as equal to a dirty key passed to it.
    /// </summary>
    [PTWXML_NoCopy]
    public bool isDirty;
    [PTWXML_NoCopy]
    public bool EsSubkeyInterpolado; // Booleano para controlar las subkeys erroneas que hay que excluir de los calculos
    /// <summary>
    /// KeyFrom and KeyTo record the pair of keys last passed to any of the Interpolar overloads.
    /// </summary>
    [PTWXML_NoCopy]
    public Propiedad_BasePTW KeyFrom;
    [PTWXML_NoCopy]
    public Propiedad_BasePTW KeyTo;
    public bool EsTrigger; // Sirve para reemplazar automaticamente la propiedad por una equivalente(utilizada en triggers)
    [SerializeField]
    private TipoPropiedadObjeto _TipoPropiedadObjeto;

    public PropiedadTrigger PropiedadTrigger; // Usado en eventos tipo agarrar.
    [SerializeField]
    private bool _Asincrona;
    [PTWXML_NoCopy]
    public PathGameObject Path;
    [PTWXML_NoCopy]
    private float _PorcentajeSegmento;
    [PTWXML_NoCopy]
    public float PorcentajeSubSegmento;
    public int index;
    /// <summary>
    /// Each instance draws a fresh numeric key when it is constructed, separate from the lazily
    /// assigned ID below.
    /// </summary>
    public long IDPRopiedad = helperPTW.DameKeyNumerica();

    public GameObject GameObject
    {
        get
        {
            if (this.Path != null)
                return this.Path.GameObject;
            else
                return null;
        }
    }

    public Asset Asset
    {
        get
        {
            if (this.Path != null)
                return this.Path.Asset as Asset;
            else
                return null;
        }
    }

    public bool Objeto2D
    {
        get
        {
            // Reads through Path directly, so Path must be set before this property is used.
            return this.Path.Objeto2D;
        }
    }

    public TipoPropiedadObjeto TipoPropiedadObjeto
    {
        get
        {
            return _TipoPropiedadObjeto;
        }
        set
        {
            _TipoPropiedadObjeto = value;
        }
    }

    public bool Asincrona
    {
        get
        {
            return _Asincrona;
        }
        set
        {
            _Asincrona = value;
        }
    }

    [PTWXML_NoCopy]
    internal float PorcentajePeticion = -1;
    private bool _enabled = true;
    private bool _InterPolarSubkey = true;
    public bool Activa = true;
    public EaseType TweenType = EaseType.Lineal;

    [PTWXML_NoCopy]
    public float PorcentajeSegmento
    {
        get
        {
            return _PorcentajeSegmento;
        }
        set
        {
            // Rounds to helperPTW.DecimalesPorcentajePath places first, so the change test below
            // compares rounded values and differences finer than that precision never notify.
            value = helperPTW.Round(value, helperPTW.DecimalesPorcentajePath);

            // The path is told about the change only when the rounded value differs, notification
            // is not globally suppressed, and neither this key nor the helper is in the middle of
            // interpolation.
            if (_PorcentajeSegmento != value)
                if (!HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent)
                {
                    // Any exception from the notify call, such as one from a null Path, is logged
                    // instead of thrown, and the value is still stored below.
                    try
                    {
                        _PorcentajeSegmento = value;

                        if (!this.EsSubkeyInterpolado && !helperPTW.InterpolandoSubkey)
                            this.Path.SubkeyModificadoPorcentajeLlamar(this);
                    }
                    catch (Exception)
                    {
                        DebugPTW.LogError("Path nulo!!!, las subjeys deben tener asignado un Path!!!");
                    }
                }

            // The value is stored in every case, including when it is unchanged or notification is
            // suppressed.
            _PorcentajeSegmento = value;
        }
    }

    public bool enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
        }
    }

    public bool InterPolarSubkey
    {
        get
        {
            return _InterPolarSubkey;
        }
        set
        {
            _InterPolarSubkey = value;
        }
    }

    [PTWXML_NoCopy]
    long _id = -1;
    [PTWXML_NoCopy]
    public long ID
    {
        get
        {
            // An ID of -1 means not yet assigned. The first read draws a numeric key and keeps it,
            // so setting -1 makes the next read draw a new one.
            if (this._id == -1)
                this._id = helperPTW.DameKeyNumerica();

            return this._id;
        }
        set
        {
            _id = value;
        }
    }

    public Propiedad_BasePTW()
    {

    }

    public Propiedad_BasePTW(PathGameObject path)
    {
        this.Path = path;
        // New keys take their asynchronous flag from the current selection setting in helperPTW.
        this.Asincrona = helperPTW.SubKeySeleccionadaAsincrona;
    }

    public Propiedad_BasePTW(bool Objeto2D, PathGameObject path)
    {
        this.Path = path;
        this.Asincrona = helperPTW.SubKeySeleccionadaAsincrona;
    }

    //      C  O  P  I  A  R  S      
    public virtual void CopyTo(ref Propiedad_BasePTW Destino, bool CopiarPorcentaje)
    {
        // The position is copied only on request and through the property setter, so it is rounded
        // and may notify the destination's path.
        if (CopiarPorcentaje)
            Destino.PorcentajeSegmento = PorcentajeSegmento;

        Destino.InterPolarSubkey = InterPolarSubkey;
        Destino.TipoPropiedadObjeto = this.TipoPropiedadObjeto;
        Destino.enabled = enabled;
        Destino.TweenType = TweenType;
        Destino.Asincrona = Asincrona;
    }

    /// <summary>
    /// Copies from Origen rather than from this instance, and never copies the position.
    /// </summary>
    public virtual void Paste(Propiedad_BasePTW Origen, ref Propiedad_BasePTW Destino )
    {
        Origen.CopyTo(ref Destino, false);
    }

    /// <summary>
    /// Returns bare tag content with no wrapping node, so a subclass can append its own tags.
    /// FromXML reads the same five tags.
    /// </summary>
    public virtual System.Text.StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("P", PorcentajeSegmento);
        Nodo.CrearNodo("On", InterPolarSubkey);
        Nodo.CrearNodo("En", enabled);
        Nodo.CrearNodo("TT", (int)TweenType);
        Nodo.CrearNodo("A", Asincrona);

        return Nodo.XML;
    }

    /// <summary>
    /// The clone belongs to pathpadre and also receives the position, so assigning it may notify
    /// that path.
    /// </summary>
    public virtual Propiedad_BasePTW Clone(PathGameObject pathpadre)
    {
        Propiedad_BasePTW key = new Propiedad_BasePTW(pathpadre);
        this.CopyTo(ref key, true);
        return key;
    }

    public virtual void FromXML(StringBuilder Nodo)
    {
        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.XML = Nodo;

        // Suppression stops the path from being notified while a key is loading, and it is reset
        // right after so that later edits notify again.
        HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent = true;
        this.PorcentajeSegmento = ptw_xml.Nodo("P", "", "0").ToFloat();
        HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent = false;

        this.InterPolarSubkey = ptw_xml.Nodo("On", "", "0").toBool();
        this.enabled = ptw_xml.Nodo("En", "", "True").toBool();
        this.TweenType = ptw_xml.Nodo("TT", "", "0").ToEaseType();

        this.Asincrona = ptw_xml.Nodo("A", "", "0").toBool();
    }

    public virtual System.Text.StringBuilder Especifico_ToXML()
    {
        return new System.Text.StringBuilder("");
    }

    public virtual void Especifico_FromXML(string XML)
    {
    }

    public float PorcentajeSubSegmento_Cacular(PathGameObject Path)
    {
        // Calculo los limites de los keys para calcular el porcentaje del subsegmento
        // En el key hago un foreach para saber dentro de que segmentos estoy.
        try
        {
            float PorcentajeSegmento = this.PorcentajeSegmento;// key del que quiero saber el Porcentaje subsegmemto

            // KeyDe is the last path key at or before this position, and KeyA is the first key
            // after it. For example, keys at 0.2 and 0.6 with a position of 0.3 give
            // (0.3-0.2)/(0.6-0.2) = 0.25.
            Key KeyDe = Path.Keys.FindLast((Key e) => e.Porcentaje <= PorcentajeSegmento);
            Key KeyA = Path.Keys.Find((Key e) => e.Porcentaje > PorcentajeSegmento);

            // A position before the first key, at or after the last key, or on a path with no keys
            // yields 0.
            if (KeyDe == null && KeyA != null)
                return 0;
            if (KeyDe != null && KeyA == null)
                return 0;
            if (KeyDe == null && KeyA == null)
                return 0;


            float PorcentajeActualdelSegmento = PorcentajeSegmento - KeyDe.Porcentaje;
            float PorcentajeTotaldelSegmento = KeyA.Porcentaje - KeyDe.Porcentaje;
            return PorcentajeActualdelSegmento / PorcentajeTotaldelSegmento;
        }
        catch (Exception)
        {

            // Any exception, such as one from a null Path or key list, also yields 0.
            return 0;
        }
    }

    /// <summary>
    /// The base overloads only record the keys and return null, and subclasses supply the blended
    /// result.
    /// </summary>
    public virtual Propiedad_BasePTW Interpolar(Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        KeyFrom = this;
        KeyTo = To;

        return null;
    }

    public virtual Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        KeyFrom = From;
        KeyTo = To;

        return null;
    }

    public virtual Propiedad_BasePTW Interpolar(Propiedad_BasePTW Key0, Propiedad_BasePTW To, Propiedad_BasePTW Key11, float PorcentajeSegmento, PathGameObject Path)
    {
        KeyFrom = Key0;
        KeyTo = To;

        return null;
    }

    public virtual void AplicarTo()
    {
    }

    public virtual void AplicarTo(GameObject Objeto)
    {
        this.AplicarTo(Objeto, null);
    }

    /// <summary>
    /// Sirve, para sacar los valores de la escena actual y crear las sbkeys inicialest del pathCero!!!
    /// </summary>
    public virtual void FromAsset(AssetBase Asset)
    {
        DebugPTW.LogError("Propiedad sin definir el FromAsset!!!, '" + this.GetType() + "'. El FromAsset es necesario para crear las Subkeys inicialiales del PathCero, con los valores actuales de los objetos!!!");
    }

    public virtual void AplicarTo_Async(GameObject Objeto)
    {
    }

    public virtual void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
    }

    public virtual void AplicarTextura(Texture2D Textura, int MaterialNumero)
    {
    }
    
    public virtual float DameDuracionEfectoenPorcentaje(PathGameObject Path)
    {
        return 0;
    }

    /// <summary>
    /// Orders keys by segment position, with null sorting first. Equal positions compare as 0
    /// whatever their type.
    /// </summary>
    public int CompareTo(Propiedad_BasePTW that)
    {
        if (that == null)
            return 1;

        if (PorcentajeSegmento > that.PorcentajeSegmento)
           return 1;
        if (PorcentajeSegmento < that.PorcentajeSegmento)
            return -1;

        return 0;
    }

    public bool Equals(Propiedad_BasePTW other)
    {
        // Only the other key's dirty flag is checked here.
        if (other.isDirty) 
            return false;

        // Keys match by ID, or otherwise by the same position and property type. For example, two
        // distinct keys of the same type, both at 0.5, count as equal.
        if (this.ID == other.ID)
            return true;

        if (this.PorcentajeSegmento == other.PorcentajeSegmento && this.TipoPropiedadObjeto == other.TipoPropiedadObjeto)
            return true;
        else
            return false;
    }
}
