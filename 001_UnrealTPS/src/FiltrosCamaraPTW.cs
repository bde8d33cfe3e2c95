/*
 * Holds an ordered list of camera filter entries and serialises it as a FiltrosCamara node of
 * Filtro children. ToCamera and FromCamera copy only the first entry to and from a
 * FiltrosCameraHelperPTW. Interpolar builds eased entries for a time point and writes the camera's
 * two filter slots and its blend as it goes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class FiltrosCamaraPTW
{
    public List<FiltroCamaraPTW> Filtros = new List<FiltroCamaraPTW>();

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML XML = new PTW_XML();

        // A null source yields one default entry (type 0, blend 0) instead of an empty list.
        if (XML1 != null)
        {
            XML.XML = XML1;
            StringBuilder Datos = XML.NodotoStringBuilder("Filtro", "", "", true, false);
            // Each fetched node is parsed before the next fetch. The loop stops as soon as a fetch
            // leaves the reader at EOF, and that last fetched node is not parsed.
            while (!XML.EOF)
            {
                FiltroCamaraPTW N = new FiltroCamaraPTW();
                N.FromXML(Datos);
                if (!XML.EOF)
                    Filtros.Add(N);
                Datos = XML.NodotoStringBuilder("Filtro", "", "", true, false);
            }
        }
        else
        {
            FiltroCamaraPTW f = new FiltroCamaraPTW();
            Filtros.Add(f);
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        StringBuilder DatosDevueltos = new StringBuilder("");

        foreach (FiltroCamaraPTW N in Filtros)
        {
            DatosDevueltos.Append(N.ToXML());
        }

        return XML.CrearNodoFinal("FiltrosCamara", DatosDevueltos);
    }


    /// <summary>
    /// Only the first entry reaches the camera; an empty list sets None with blend 0. Enabled is
    /// applied in both cases.
    /// </summary>
    public void ToCamera(FiltrosCameraHelperPTW Camara, bool Enabled)
    {
        if (Filtros.Count != 0)
        {
            Camara.FiltrosCamara_Filtro1 = Filtros[0].Tipo;
            Camara.FiltrosCamara_Blend = Filtros[0].Blend;
            Camara.AplicarFiltros = Enabled;
        }
        else
        {
            Camara.FiltrosCamara_Filtro1 = FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.CameraFilterPack_None;
            Camara.FiltrosCamara_Blend = 0;
            Camara.AplicarFiltros = Enabled;
        }
    }


    /// <summary>
    /// Replaces the list with a single entry taken from the camera; its EaseType keeps its default.
    /// </summary>
    public void FromCamera(FiltrosCameraHelperPTW Camara)
    {
        Filtros.Clear();
        FiltroCamaraPTW F1 = new FiltroCamaraPTW();
        F1.Tipo = Camara.FiltrosCamara_Filtro1;
        F1.Blend = Camara.FiltrosCamara_Blend;
        Filtros.Add(F1);
    }

    /// <summary>
    /// Returns new entries with the same types and a blend equal to the eased sub-segment
    /// percentage, or 0 when the ease is None. The camera fields are overwritten on each pass, so
    /// after the loop they hold the last entry's values.
    /// </summary>
    internal FiltrosCamaraPTW Interpolar(FiltrosCameraHelperPTW Camara, FiltrosCamaraPTW filtrosCamaraPTW, decimal PorcentajeSUBsegmento, EaseType TweenType)
    {


        FiltrosCamaraPTW F = new FiltrosCamaraPTW();
        int c = Filtros.Count;
        for (int i = 0; i < c; i++)
        {
            FiltroCamaraPTW _F = new FiltroCamaraPTW();

            _F.Tipo = Filtros[i].Tipo;
            if (TweenType != EaseType.None)
                _F.Blend = FloatPTW.Lerp(0, 1, (float)PorcentajeSUBsegmento, TweenType);
            else
                _F.Blend = 0;

            _F.EaseType = TweenType;

            Camara.FiltrosCamara_Blend = _F.Blend;
            Camara.FiltrosCamara_Filtro1 = _F.Tipo;

            // Index i is read from the target list when it holds that index; otherwise (including
            // an empty target) the filter blends with itself.
            if (i < filtrosCamaraPTW.Filtros.Count)
                Camara.FiltrosCamara_Filtro2 = filtrosCamaraPTW.Filtros[i].Tipo;
            else
                Camara.FiltrosCamara_Filtro2 = _F.Tipo;

            // Also sets the shared ease type on SIX2D for every entry.
            SIX2D.FiltrosCamara_EaseType = TweenType;

            F.Filtros.Add(_F);
        }

        return F;
    }

    internal void Copy(ref FiltrosCamaraPTW filtrosCamara)
    {
        // Assigns the same list reference, so both objects share one list afterwards.
        filtrosCamara.Filtros = Filtros;
    }
}
