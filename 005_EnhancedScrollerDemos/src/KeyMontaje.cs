/*
 * Represents one cut of a scene montage: the fraction inicio..Final of its MontajeEscena's
 * Duracion, a camera asset chosen by AssetID, fade fractions and color, camera transition time and
 * animation speed. Update is called with the montage position: it recomputes the position inside
 * the cut, drives the camera fade, asks the Cinemachine core to make this cut's camera primary,
 * and returns the camera-path offset. Asset and VCam are looked up from AssetID on first use and
 * cached, and FromXML clears the asset cache. FadeIn and FadeOut are fractions of the cut measured
 * from its start, so FadeOut 1 means no fade out.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class KeyMontaje : IComparable
{
    public MontajeEscena MontajeEscena;
    public float inicio;
    /// <summary>
    /// End fraction of the montage; the owning MontajeEscena sets it to the next key's inicio, or
    /// to 1 for the last key.
    /// </summary>
    public float Final = 1f;
    /// <summary>
    /// Position inside this cut from the last UpdateFade: 0 at inicio, 1 at Final, and outside that
    /// range when the montage position is outside the cut.
    /// </summary>
    public float PorcentajeSegmento;
    public float inicio_PathCamara;
    public float FadeIn = 0;
    private float _fadeout = 1;
    public long AssetID = -1;
    public float AnimationSpeed = 1;
    private Asset _Asset;
    private CinemachinePTW _Vcam;
    public Color FadeColor = Color.black;
    public float TransitionCamerasTime = 2;
    public bool Fade2DToo = false;
    private bool _Activa;
    /// <summary>
    /// Length in seconds captured before keys are changed, so MontajeEscena can rescale fade
    /// fractions from the old length to the new one.
    /// </summary>
    internal float duracion0;

    public string AnimatinSpeedText
    {
        get
        {
            // Positive speeds show as a multiplier and negative ones as a divisor: 0.5 gives
            // "x0.50" and -2 gives "x1/2.00".
            if (AnimationSpeed >= 0)
                return "x" + AnimationSpeed.ToString("0.00");
            else
                return "x1/" + (-AnimationSpeed).ToString("0.00");
        }
    }
    
    public float duracion
    {
        // Length in seconds: inicio 0.25, Final 0.5 and a scene Duracion of 6 give 1.5.
        get { return (Final - inicio) * MontajeEscena.Duracion; }
    }

    public Asset Asset
    {
        get
        {
            if (_Asset == null)
                _Asset = helperPTW.CintaMain_MeshEditor.DameAsset(AssetID);
            return _Asset;
        }
    }

    public CinemachinePTW VCam
    {
        get
        {
            if (_Vcam == null)
                _Vcam = helperPTW.CineMachineCorePTW.DameVCam(Asset);

            return _Vcam;
        }
    }

    public float FadeOut
    {
        get { return _fadeout; }
        set { _fadeout = value; }
    }


    public KeyMontaje(MontajeEscena Montaje)
    {
        MontajeEscena = Montaje;
    }

    internal void UpdateFade(float PorcentajeMontaje)
    {
        // Example: inicio 0.2, Final 0.6 and a montage position of 0.3 give 0.25.
        PorcentajeSegmento = (PorcentajeMontaje - inicio) / (Final - inicio);
        // When DirectorMode is set and ModoRealizador is not, the fade is cleared to 0 and nothing
        // else happens.
        if (helperPTW.DirectorMode && !helperPTW.ModoRealizador)
        {
            helperPTW.CameraFade.Fade(FadeColor, 0);
            return;
        }

        // No fade when well before the cut (below -1), when both fades are off (FadeIn 0 and
        // FadeOut 1), or inside the clear window from FadeIn up to FadeOut.
        if (PorcentajeSegmento < -1 ||
            (FadeIn == 0 && FadeOut == 1) ||
            (FadeIn <= PorcentajeSegmento && FadeOut > PorcentajeSegmento))
        {
            helperPTW.CameraFade.Fade(FadeColor, 0);
            return;
        }
        else
        {
            if (FadeOut != 1)
            {
                if (PorcentajeSegmento >= FadeOut)
                {
                    // Ramps from 0 at FadeOut to 1 at the cut end: FadeOut 0.8 and position 0.9
                    // give 0.5.
                    float PorcentajePuntoActual = (PorcentajeSegmento - FadeOut) / (1f - FadeOut);
                    helperPTW.CameraFade.Fade(FadeColor, PorcentajePuntoActual);
                }
            }

            // This check runs after the fade-out one, so when both match, the fade-in amount is
            // the last one sent.
            if (FadeIn > 0 && PorcentajeSegmento <= FadeIn)
            {
                // Goes from 1 at the cut start to 0 at FadeIn. This line is reached only when
                // FadeIn is greater than 0.
                float PorcentajePuntoActual = (FadeIn - PorcentajeSegmento) / FadeIn;
                helperPTW.CameraFade.Fade(FadeColor, PorcentajePuntoActual);
            }
        }
    }


    public float OffsetPath
    {
        // Camera-path start relative to the cut start, as a montage fraction; Update returns this
        // value.
        get { return inicio_PathCamara - inicio; }
    }

    /// <summary>
    /// Reads the tags written by ToXML. FI, FO, FC and F2D are read with the current field values
    /// as fallbacks, and TCT and AS with "0" and "1".
    /// </summary>
    public void FromXML(StringBuilder xml)
    {
        // Drops the cached asset so Asset is looked up again from the AssetID read below.
        _Asset = null;
        PTW_XML XML = new PTW_XML(xml);
        helperPTW.ToLong(XML.Nodo("SIxID"));
        inicio = helperPTW.ToFloat(XML.Nodo("in"));
        inicio_PathCamara = helperPTW.ToFloat(XML.Nodo("inPC"));
        AssetID = helperPTW.ToLong(XML.Nodo("PID_C"));
        FadeIn = helperPTW.ToFloat(XML.Nodo("FI", "", FadeIn.ToString()));
        FadeOut = helperPTW.ToFloat(XML.Nodo("FO", "", FadeOut.ToString()));
        FadeColor = XML.XMLtoColor(XML.Nodo("FC", "", XML.ColorToXML(FadeColor)));
        Fade2DToo = helperPTW.buleano(XML.Nodo("F2D", "", Fade2DToo ? "1" : "0"));
        TransitionCamerasTime = XML.Nodo("TCT", "", "0").ToFloat();
        AnimationSpeed = XML.Nodo("AS", "", "1").ToFloat();
    }

    public void Init(MontajeEscena SixSlide, float inicio, float Inicio_pathCamara, long AssetID)
    {
        MontajeEscena = SixSlide;
        this.inicio = inicio;
        inicio_PathCamara = Inicio_pathCamara;
        this.AssetID = AssetID;
    }

    public string NombreCamara()
    {
        return Asset.NombreAssetPublico;
    }

    /// <summary>
    /// Sorts keys by inicio in ascending order; MontajeEscena relies on this through Keys.Sort.
    /// </summary>
    public int CompareTo(object obj)
    {
        KeyMontaje KM = obj as KeyMontaje;

        if (KM.inicio < inicio)
            return 1;
        else if (KM.inicio > inicio)
            return -1;
        else
            return 0;
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("in", inicio);
        XML.CrearNodo("inPC", inicio_PathCamara);
        XML.CrearNodo("PID_C", AssetID);
        XML.CrearNodo("FI", FadeIn);
        XML.CrearNodo("FO", FadeOut);
        XML.CrearNodo("FC", FadeColor);
        XML.CrearNodo("F2D", Fade2DToo);
        XML.CrearNodo("TCT", TransitionCamerasTime);
        XML.CrearNodo("AS", AnimationSpeed);
        // Final is not written, because the owning montage recomputes it from the neighbouring
        // keys.
        return XML.CrearNodoFinal("KeyCut");
    }

    internal void CopyFadeFrom(KeyMontaje keytarget)
    {
        Fade2DToo = keytarget.Fade2DToo;
        FadeColor = keytarget.FadeColor;
        // FadeIn comes from the source's fade fraction, its fade seconds and this cut's duracion;
        // FadeOut is converted the same way on its tail and turned back into a start fraction with
        // 1 minus.
        FadeIn = floatExtensions.CambiarBasePorcentual_ObtenerPorcentaje(keytarget.FadeIn, keytarget.DuracionFadeIn, duracion);
        FadeOut = 1-floatExtensions.CambiarBasePorcentual_ObtenerPorcentaje(keytarget.FadeOut, keytarget.DuracionFadeOut, duracion);
        AnimationSpeed = keytarget.AnimationSpeed;
    }

    internal float Update(float porcentaje)
    {
        UpdateFade(porcentaje);

        // When CancelModoRealizador is set, the fade still updates but the camera is not switched.
        if (!helperPTW.CancelModoRealizador)
        {
            // Makes this cut's camera primary and blends over TransitionCamerasTime.
            helperPTW.CineMachineCorePTW.SetCamaraPrimaria(VCam, TransitionCamerasTime);
        }
        else
        {
            DebugPTW.Log("Editando CinemachineGizmos o Arrastrando Path de Abajo, no hago caso al Cut's director");
        }

        return OffsetPath;
    }

    public bool Activa
    {
        get { return _Activa; }
        set { _Activa = value; }
    }

    public float DuracionFadeIn
    {
        get { return FadeIn * duracion; }
    }
    public float DuracionFadeOut
    {
        // Tail from FadeOut to the cut end: FadeOut 0.75 on a 4-second cut gives 1 second.
        get { return (1-FadeOut) * duracion; }
    }

    internal void UpdateNuevaDuracion(float TimeOld, float TimeNew)
    {
        // Called from the MontajeEscena.Duracion setter with the old and new durations, so that
        // all three fractions are rescaled together.
        inicio = inicio.CambiarBasePorcentual(TimeOld, TimeNew);
        Final = Final.CambiarBasePorcentual(TimeOld, TimeNew);
        inicio_PathCamara = inicio_PathCamara.CambiarBasePorcentual(TimeOld, TimeNew);
    }
}
