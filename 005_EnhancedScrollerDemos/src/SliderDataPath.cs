/*
 * Lets one slider entry stand for either a path key or a property subkey, chosen by its
 * constructor. Percentage and the interpolation flag are read and written through to that target.
 * Normal entries use the base class storage instead. The icon getter turns the interpolation flag
 * into an icon index.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SliderDataPath : SliderData
{
    public Key key;
    public Propiedad_BasePTW Subkey;



    public SliderDataPathType SliderDataPathType;


    /// <summary>
    /// Normal entries always report interpolated, and setting the flag on them has no effect.
    /// </summary>
    public bool Interpolado
    {
        get
        {
            switch (SliderDataPathType)
            {
                case SliderDataPathType.Normal: return true;
                case SliderDataPathType.Key: return key.Interpolado;
                case SliderDataPathType.Subkey: return Subkey.InterPolarSubkey;
                default: return true;
            }
        }

        set
        {
            switch (SliderDataPathType)
            {
                case SliderDataPathType.Normal: break;
                case SliderDataPathType.Key: key.Interpolado = value; break;
                case SliderDataPathType.Subkey: Subkey.InterPolarSubkey = value; break;
                default:  break;
            }
        }
    }

    public SliderDataPath(Key key)
    {
        this.key = key;
        SliderDataPathType = SliderDataPathType.Key;
        color = Color.white;
    }
    public SliderDataPath(Propiedad_BasePTW Subkey)
    {
        this.Subkey = Subkey;
        SliderDataPathType = SliderDataPathType.Subkey;

        // Subkey colours come from the helper, based on the property's type.
        color = helperPTW.PropiedadSubkey_Color(Subkey.TipoPropiedadObjeto);
    }

    public override float porcentaje { get
        {
            switch (SliderDataPathType)
            {
                case SliderDataPathType.Normal: return base.porcentaje;
                case SliderDataPathType.Key: return key.Porcentaje;
                case SliderDataPathType.Subkey: return Subkey.PorcentajeSegmento;
                // Any other type is handled like a Subkey.
                default:return Subkey.PorcentajeSegmento;
            }
        }
        set
        {
            switch (SliderDataPathType)
            {
                case SliderDataPathType.Normal:  base.porcentaje= value; break;
                case SliderDataPathType.Key:key.Porcentaje = value; break;
                case SliderDataPathType.Subkey: Subkey.PorcentajeSegmento = value; break;
                default: Subkey.PorcentajeSegmento = value; break;
            }
        }
    }

    public override int icon
    {
        get
        {
            switch (SliderDataPathType)
            {
                case SliderDataPathType.Normal: return base.icon;
                // Icon 1 marks a non-interpolated key or subkey and icon 0 an interpolated one;
                // Normal entries defer to the base class.
                case SliderDataPathType.Key: if (!Interpolado) return 1; else return 0;
                case SliderDataPathType.Subkey: if (!Interpolado)return 1; else return 0;
                default: return 0; 
            }
        }
    }
}

public enum SliderDataPathType
{
    Normal, Key,Subkey
}
