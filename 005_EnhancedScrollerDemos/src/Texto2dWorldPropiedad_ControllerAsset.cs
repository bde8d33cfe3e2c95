/*
 * Holds a Texto2dWorldPropiedad as the asset's active property and saves it to and from XML under
 * a Texto2dWorldPropiedad_Esp node. Assigning the property applies it only when it differs, when
 * none exists, or when scene loading or a forced apply is flagged. Because RefreshPropiedadActiva
 * is empty, applying only stores the value and clears the flags and isDirty.
 */
using System.Text;
using UnityEngine;

public class Texto2dWorldPropiedad_ControllerAsset : ControllerAssets
{
    /// <summary>
    /// The getter lazily creates a default property through the setter, so it does not return null.
    /// </summary>
    new public Texto2dWorldPropiedad PropiedadActiva
    {
        get
        {
            if (base.PropiedadActiva == null)
            {
                Texto2dWorldPropiedad Texto2dWorldPropiedad = new Texto2dWorldPropiedad();
                PropiedadActiva = Texto2dWorldPropiedad;
            }
            return (Texto2dWorldPropiedad)base.PropiedadActiva;
        }
        set
        {
            if (FinalizandoCargadeEscena || ObligarAplicarPropiedad || base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                base.PropiedadActiva = value;
                RefreshPropiedadActiva();
                FinalizandoCargadeEscena = false;
                base.PropiedadActiva.isDirty = false;
                ObligarAplicarPropiedad = false;
            }
        }
    }

    private void RefreshPropiedadActiva()
    {
    }

    internal void Init(GameObject objeto)
    {
        Objeto = objeto;
        Inicializado = true;
    }

    internal void FromAsset(PropiedadObjetoPTW Texto2dWorldPropiedad_Prop)
    {
        // The cast throws InvalidCastException when the argument is another property type.
        Texto2dWorldPropiedad Texto2dWorldPropiedad_Cast = (Texto2dWorldPropiedad)Texto2dWorldPropiedad_Prop;

    }


    public override void FinCargaEscena()
    {
        base.FinCargaEscena();
        FinalizandoCargadeEscena = false;
    }

    internal void ToAsset(Texto2dWorldPropiedad Propiedad)
    {
        PropiedadActiva = Propiedad;

    }


    internal Texto2dWorldPropiedad FromAsset()
    {
        if (PropiedadActiva == null) PropiedadActiva = new Texto2dWorldPropiedad();
        FromAsset(PropiedadActiva);
        return PropiedadActiva;
    }

    /// <summary>
    /// Emits a bare node when no property is set, otherwise wraps the property's XML in PropActiva.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML xml = new PTW_XML();

        if (PropiedadActiva != null)
        {
            xml.CrearNodo("PropActiva", PropiedadActiva.ToXML(), true);
            return xml.CrearNodoFinal("Texto2dWorldPropiedad_Esp", xml.XML);
        }
        return xml.CrearNodoFinal("Texto2dWorldPropiedad_Esp");
    }


    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);

        PTW_XML xml_ = new PTW_XML(xml);
        // "0" is the default for a missing node, so it marks absent data at both levels.
        string subXML = xml_.Nodo("Texto2dWorldPropiedad_Esp", "", "0", true, false, false);
        if (subXML != "0")
        {
            subXML = new PTW_XML(subXML).Nodo("PropActiva", "", "0", true, false, false);
            if (subXML != "0")
            {
                // Fills the existing instance and then reassigns it through ToAsset.
                PropiedadActiva.FromXML(new StringBuilder(subXML));
                PropiedadActiva.isDirty = true;
                ToAsset(PropiedadActiva);
            }
        }
    }

    /// <summary>
    /// Sets the force flag, then reapplies the current property through the other overload so the
    /// setter skips its equality check.
    /// </summary>
    public override void AplicarTo(PropiedadObjetoPTW propiedad, bool Obligar)
    {
        ObligarAplicarPropiedad = Obligar;
        AplicarTo(PropiedadActiva);
    }


    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        base.AplicarTo(propiedad);
        // The cast throws if the property is not a Texto2dWorldPropiedad.
        PropiedadActiva = (Texto2dWorldPropiedad)propiedad;

    }
}
