/*
 * Holds one camera post-processing setup and moves it between three forms: XML text built and
 * parsed with PTW_XML, the effect components of a PostProcessVolumePTW, and blended keys used for
 * transitions. FXPTW groups one settings object per effect and passes each operation on to them.
 * Each effect class shown here repeats the same set of steps for its own effect: reading and
 * writing XML, writing to and reading from the volume, interpolating and copying. On the way to
 * the volume, FXPTW computes one master switch and each effect ANDs it with its own flag. When
 * interpolating, an effect blends its numbers only if the blended flag is on, and its flag changes
 * from the first key's to the second's only when the fraction is exactly 1.
 */
using System;
using UnityEngine;
using System.Text;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Owns one instance of each of the eight effect settings plus a master Enabled flag. ToCamera
/// hands the whole object to the volume by reference, so the volume and this object then share
/// those instances.
/// </summary>
public class FXPTW{
	/// <summary>
	/// Turns off every effect's own flag. The master Enabled and all numeric values keep their
	/// current values, so turning an effect back on restores its earlier settings.
	/// </summary>
	public void Reset(){
		this.AutoExposurePTW.Enabled = TogglePTWValor.Off;
		this.MotionBlurPTW.Enabled = TogglePTWValor.Off;
		AntiAlias.Enabled = TogglePTWValor.Off;
		ColorGrading.Enabled = TogglePTWValor.Off;
		Vignetting.Enabled = TogglePTWValor.Off;
		Bloom.Enabled = TogglePTWValor.Off;
		this.AmbientOclusionPTW.Enabled = TogglePTWValor.Off;
		this.SSRPTW.Enabled = TogglePTWValor.Off;
	}
	public AutoExposurePTW AutoExposurePTW = new AutoExposurePTW();
	public MotionBlurPTW MotionBlurPTW = new MotionBlurPTW();
	public AntialiasPTW AntiAlias = new AntialiasPTW();
	public ColorGradingPTW ColorGrading = new ColorGradingPTW();
	public VignettingPTW Vignetting = new VignettingPTW();
	public BloomPosprocessStackPTW Bloom = new BloomPosprocessStackPTW();
	public AmbientOclusionPTW AmbientOclusionPTW = new AmbientOclusionPTW();
	public SSRPTW SSRPTW =new SSRPTW();
    /// <summary>
    /// Master switch, saved as the "Enabled" node. ToCamera combines it with the graphics settings
    /// before any effect sees it, and FromCamera never changes it.
    /// </summary>
    public bool Enabled = true;
	
	/// <summary>
	/// Parses one element written by ToXML. Each effect gets its own child text, looked up by the
	/// tag that effect's ToXML writes; AutoExposurePTW is stored under "ToneMappingPTW" and
	/// ColorGradingPTW under "CCPTW". Renaming a tag therefore needs the same change on both sides.
	/// For the effect classes shown here, a null child makes their FromXML return at once, so that
	/// effect keeps its current values.
	/// </summary>
	public void FromXML (string XML1){
		

		PTW_XML XML = new PTW_XML(XML1);
		Enabled = XML.Nodo("Enabled", "false", "0").buleano(false);
		
		AutoExposurePTW.FromXML(XML.NodotoStringBuilder("ToneMappingPTW"));
		ColorGrading.FromXML(XML.NodotoStringBuilder("CCPTW"));
		Vignetting.FromXML(XML.NodotoStringBuilder("VignettingPTW"));
		Bloom.FromXML(XML.NodotoStringBuilder("BloomPTW"));
		AmbientOclusionPTW.FromXML(XML.NodotoStringBuilder("AmOC"));
        SSRPTW.FromXML(XML.NodotoStringBuilder("SSRPTW"));
        MotionBlurPTW.FromXML(XML.NodotoStringBuilder("MotionBlurPTW"));
        AntiAlias.FromXML(XML.NodotoStringBuilder("AntialiasPTW"));
        
	}
	/// <summary>
	/// Writes the master flag, then one child element per effect, and wraps the result in an
	/// "FXPTW" element, the form that FromXML expects to read back.
	/// </summary>
	public StringBuilder ToXML () {
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("Enabled", Enabled);
		XML.CrearNodo(AutoExposurePTW.ToXML());
		XML.CrearNodo(ColorGrading.ToXML());
		XML.CrearNodo(Vignetting.ToXML());
		XML.CrearNodo(Bloom.ToXML());
		XML.CrearNodo(AmbientOclusionPTW.ToXML());
        XML.CrearNodo(SSRPTW.ToXML());
        XML.CrearNodo(MotionBlurPTW.ToXML());
        XML.CrearNodo(AntiAlias.ToXML());
        return XML.CrearNodoFinal("FXPTW",XML.XML);
		
	}
	/// <summary>
	/// Does nothing when the camera has no PostProcessVolumePTW component, so it can be called on
	/// any camera.
	/// </summary>
	public void ToCamera( Camera Cam) {

		PostProcessVolumePTW PostProcesing = Cam.GetComponent<PostProcessVolumePTW>();
		if (PostProcesing != null) {
			ToCamera(PostProcesing);
		}
	}

	/// <summary>
	/// Pushes this setup onto the volume. The volume's Reset is called before any effect writes, so
	/// it cannot undo what the effects set afterwards.
	/// </summary>
	public void ToCamera(PostProcessVolumePTW  PostProcesing) {


		PostProcesing.Reset();
		// The switch applied to the camera is kept in a local, so graphics quality 0 or main camera
		// filters off turn the effects off without changing the stored Enabled.
		bool activo = Enabled && helperPTW.CalidadGrafica != 0 && helperPTW.AplicarFiltrosaCamaraPrincipal;
		
		// Each effect ANDs activo with its own flag, so a false activo turns all of them off while
		// their stored values stay intact. ColorGradingPTW.ToCamera rethrows exceptions, whereas
		// the other shown effects swallow theirs. A throw there therefore skips AutoExposure,
		// MotionBlur, AntiAlias and the two assignments at the end.
		Vignetting.ToCamera(activo, PostProcesing);
		Bloom.ToCamera(activo, PostProcesing);
        SSRPTW.ToCamera(activo, PostProcesing);
        
        AmbientOclusionPTW.ToCamera(activo, PostProcesing);
        ColorGrading.ToCamera(activo, PostProcesing);
        AutoExposurePTW.ToCamera(activo, PostProcesing);
        MotionBlurPTW.ToCamera(activo,PostProcesing);
        AntiAlias.ToCamera(activo,PostProcesing);
		
		PostProcesing.Activo = activo;
		// The volume keeps a reference to this object, not a copy, so later changes to its fields
		// can be seen through FXPTWActivo.
		PostProcesing.FXPTWActivo = this;
	}

	/// <summary>
	/// Reads the volume's current state back into each effect, while the master Enabled keeps its
	/// value. ColorGradingPTW.FromCamera rethrows, so a failure there leaves AutoExposure,
	/// MotionBlur and AntiAlias unread.
	/// </summary>
	public void FromCamera(Camera Camara, PostProcessVolumePTW  PostProcesing) {

			
			Vignetting.FromCamera(PostProcesing);
			Bloom.FromCamera(PostProcesing);
            SSRPTW.FromCamera(PostProcesing);
            AmbientOclusionPTW.FromCamera(PostProcesing);
            ColorGrading.FromCamera(PostProcesing);
            AutoExposurePTW.FromCamera(PostProcesing);
            MotionBlurPTW.FromCamera(PostProcesing);
            AntiAlias.FromCamera(PostProcesing);
			
		
	}
	/// <summary>
	/// Builds a blended key between From and filtroPTW at fraction PorcentajeSUBsegmento; this
	/// instance supplies only the master Enabled. An effect whose blended flag is off returns one
	/// of the key objects themselves, so the result can share effect objects with From or
	/// filtroPTW. For example, if From's auto exposure is off and the fraction is 0.4, the new
	/// AutoExposurePTW is From.AutoExposurePTW itself.
	/// </summary>
	internal FXPTW Interpolar(FXPTW From, FXPTW filtroPTW, float PorcentajeSUBsegmento, EaseType TweenType) {

		FXPTW NuevoFiltroPTW = new FXPTW();
		NuevoFiltroPTW.Enabled = Enabled;
		NuevoFiltroPTW.AutoExposurePTW = From.AutoExposurePTW.Interpolar(filtroPTW.AutoExposurePTW, (float)PorcentajeSUBsegmento, TweenType);
		NuevoFiltroPTW.ColorGrading = From.ColorGrading.Interpolar(filtroPTW.ColorGrading, (float)PorcentajeSUBsegmento, TweenType);
		NuevoFiltroPTW.Vignetting = From.Vignetting.Interpolar(filtroPTW.Vignetting, (float)PorcentajeSUBsegmento, TweenType);
		NuevoFiltroPTW.AmbientOclusionPTW = From.AmbientOclusionPTW.Interpolar(filtroPTW.AmbientOclusionPTW, (float)PorcentajeSUBsegmento, TweenType);
		NuevoFiltroPTW.SSRPTW = From.SSRPTW.Interpolar(filtroPTW.SSRPTW, (float)PorcentajeSUBsegmento, TweenType);
        NuevoFiltroPTW.MotionBlurPTW = From.MotionBlurPTW.Interpolar(filtroPTW.MotionBlurPTW, (float)PorcentajeSUBsegmento, TweenType);
        NuevoFiltroPTW.AntiAlias = From.AntiAlias.Interpolar(filtroPTW.AntiAlias, (float)PorcentajeSUBsegmento, TweenType);
		
		return NuevoFiltroPTW;
	}

	/// <summary>
	/// Copies values into the effect objects Destino already has, because each Copy writes fields
	/// into the object it receives. Destino keeps its own instances, and no effect object becomes
	/// shared between the two.
	/// </summary>
	internal void CopyTo(ref FXPTW Destino) {

        Destino.Enabled = Enabled;
		AutoExposurePTW.Copy(ref Destino.AutoExposurePTW);
        ColorGrading.Copy(ref Destino.ColorGrading);
        Vignetting.Copy(ref Destino.Vignetting);
        AmbientOclusionPTW.Copy (ref Destino.AmbientOclusionPTW);
        SSRPTW.Copy(ref Destino.SSRPTW);
        MotionBlurPTW.Copy(ref Destino.MotionBlurPTW);
        AntiAlias.Copy(ref Destino.AntiAlias);
		
	}
	
}

public class PostProcessingProfile {
	
	
}



/// <summary>
/// Ambient occlusion settings with a plain bool flag. Only the flag reaches the volume; the numeric
/// fields are stored, serialized, blended and copied.
/// </summary>
public class SSAOPTW {

    public bool Enabled;
	public float Radius = 0.23f;
	public float OcclusionIntensity = 4f;
	public int Blur = 4;
	public int Downsampling = 6;
	public float OclussionAttenuation = 1;
	public float minZ = 0.15f;

	/// <summary>
	/// A null argument leaves every field unchanged. Otherwise all seven values are read from the
	/// tags that ToXML writes.
	/// </summary>
	public void FromXML(StringBuilder XML) {

		if (XML == null) { return; }

		PTW_XML XMLPTW = new PTW_XML();
		XMLPTW.XML = XML;

        Enabled = XMLPTW.Nodo("Enabled","","0").buleano(false);
		Radius = XMLPTW.Nodo("Radius","","0").ToFloat();
		OcclusionIntensity = XMLPTW.Nodo("OcclusionIntensity","","0").ToFloat();
		Blur = XMLPTW.Nodo("Blur","","0").ToINT();
		Downsampling = XMLPTW.Nodo("Downsampling","","0").ToINT();
		OclussionAttenuation = XMLPTW.Nodo("OclussionAttenuation","","0").ToFloat();
		minZ = XMLPTW.Nodo("minZ","","0").ToFloat();
		
	}

	public StringBuilder ToXML() {
		
		PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.CrearNodo("Enabled",Enabled);
        XMLPTW.CrearNodo("Radius",Radius);
		XMLPTW.CrearNodo("OcclusionIntensity",OcclusionIntensity);
		XMLPTW.CrearNodo("Blur",Blur);
		XMLPTW.CrearNodo("Downsampling",Downsampling);
		XMLPTW.CrearNodo("OclussionAttenuation",OclussionAttenuation);
		XMLPTW.CrearNodo("minZ",minZ);
		
		return XMLPTW.CrearNodoFinal("SSAOPTW",XMLPTW.XML);
	}

    /// <summary>
    /// Sets only the active flag of the volume's AmbientOcclusion component, and leaves it
    /// unchanged when that component is null. Any exception is caught, so this call never stops the
    /// caller's sequence.
    /// </summary>
    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcessVolumePTW) {
        try
        {
            enabled = enabled && Enabled;
            AmbientOcclusion AO = PostProcessVolumePTW.AmbientOcclusion;
            if (AO != null) AO.active =  enabled && Enabled;
        }
        catch (Exception)
        {
            
        }
    }
    public void FromCamera(PostProcessVolumePTW PostProcessVolumePTW  )
    {
        
    }
	/// <summary>
	/// The flag comes from this instance for every fraction below 1 and from To only at exactly 1,
	/// so an enabled state switches at the end of the segment. Blur and Downsampling are cast to
	/// int, which truncates: if blending 4 toward 7 gives 5.5, Blur becomes 5.
	/// </summary>
	internal SSAOPTW Interpolar(SSAOPTW To,   float PorcentajeSUBsegmento, EaseType TweenType)
	{
		SSAOPTW NewParams = new SSAOPTW();
        if (PorcentajeSUBsegmento != 1)
        {
            NewParams.Enabled = Enabled;
        }
        else
        {
            NewParams.Enabled = To.Enabled;
        }
        if (NewParams.Enabled )
        {
            NewParams.Enabled = true;
            NewParams.Radius = FloatPTW.Lerp(Radius, To.Radius, PorcentajeSUBsegmento, TweenType);
            NewParams.OcclusionIntensity = FloatPTW.Lerp(OcclusionIntensity, To.OcclusionIntensity, PorcentajeSUBsegmento, TweenType);
            NewParams.Blur = (int)FloatPTW.Lerp(Blur, To.Blur, PorcentajeSUBsegmento, TweenType);
            NewParams.Downsampling = (int)FloatPTW.Lerp(Downsampling, To.Downsampling, PorcentajeSUBsegmento, TweenType);
            NewParams.OclussionAttenuation = FloatPTW.Lerp(OclussionAttenuation, To.OclussionAttenuation, PorcentajeSUBsegmento, TweenType);
            NewParams.minZ = FloatPTW.Lerp(minZ, To.minZ, PorcentajeSUBsegmento, TweenType);

        }else
        {
            // When the result is off, the instance whose state was taken (this, or To at the end)
            // is returned rather than a copy, so a later change to the result also changes it.
            NewParams = PorcentajeSUBsegmento != 1 ? this : To;
        }
		return NewParams;
	}

	/// <summary>
	/// Writes into the existing Destino object; the ref is not needed to replace it.
	/// </summary>
	internal void Copy(ref SSAOPTW Destino) {

        Destino.Enabled = Enabled;
		Destino.Radius = Radius;
		Destino.OcclusionIntensity = OcclusionIntensity;
		Destino.Blur = Blur;
		Destino.Downsampling = Downsampling;
		Destino.OclussionAttenuation = OclussionAttenuation;
		Destino.minZ = minZ;
	}
}




/// <summary>
/// Auto exposure settings. Compensation maps to the component's keyValue, and UP and Down map to
/// speedUp and speedDown.
/// </summary>
public class AutoExposurePTW
{


    public TogglePTWValor Enabled;
    internal float Compensation = 0.5f;
    internal float UP = 2f;
    internal float Down = 1f;

    /// <summary>
    /// The flag is read as an int and cast to TogglePTWValor. The three values use the short tags
    /// c, u and d that ToXML writes.
    /// </summary>
    public void FromXML(StringBuilder XML)
    {
        if (XML == null) return;

        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.XML = XML;

        Enabled = (TogglePTWValor)XMLPTW.Nodo("Enabled", "","0").ToINT();

        Compensation = XMLPTW.Nodo("c", "","0").ToFloat();
        UP = XMLPTW.Nodo("u", "","0").ToFloat();
        Down = XMLPTW.Nodo("d", "","0").ToFloat();

    }

    public StringBuilder ToXML()
    {
        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.CrearNodo("Enabled", Enabled);

        XMLPTW.CrearNodo("c", Compensation);
        XMLPTW.CrearNodo("u", UP);
        XMLPTW.CrearNodo("d", Down);
        
        return XMLPTW.CrearNodoFinal("ToneMappingPTW",XMLPTW.XML);
    }

    /// <summary>
    /// If the volume's AutoExposure is null, the resulting exception is caught before any value is
    /// written. Otherwise the three values are written even when active ends up false, so the
    /// component keeps them for later.
    /// </summary>
    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
		try {
			

			enabled = enabled && Enabled.ToBool();
			AutoExposure AEmodel = PostProcesing.AutoExposure;
			
			AEmodel.active = enabled;
			AEmodel.keyValue.value= Compensation;
			AEmodel.speedUp.value = UP;
			AEmodel.speedDown.value = Down;
		
			
			
			
		} catch (Exception) {
			
		}
    }

    /// <summary>
    /// Maps the component's active flag to On or Off and copies the three values back. A failure is
    /// swallowed, which can leave the fields partly updated.
    /// </summary>
    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        try
        {
			
				
			AutoExposure AEmodel = PostProcesing.AutoExposure;



			Enabled = AEmodel.active ? TogglePTWValor.On : TogglePTWValor.Off;
			Compensation =	AEmodel.keyValue.value;
			UP =	AEmodel.speedUp.value;
			Down =	AEmodel.speedDown.value;


        }
        catch (Exception)
        {
            
        }
    }


    /// <summary>
    /// While the flag is on, the three values are blended with FloatPTW.Lerp using the given ease.
    /// The flag itself follows this key until the fraction is exactly 1.
    /// </summary>
    internal AutoExposurePTW Interpolar(AutoExposurePTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        AutoExposurePTW NewParams = new AutoExposurePTW();
        NewParams.Enabled = Enabled;
        if (PorcentajeSUBsegmento != 1)
        {
            NewParams.Enabled = Enabled;
        }
        else
        {
            NewParams.Enabled = To.Enabled;
        }
        if (NewParams.Enabled.ToBool())
        {
                       
                                               
            NewParams.Compensation = FloatPTW.Lerp(Compensation, To.Compensation, PorcentajeSUBsegmento, TweenType);
            NewParams.UP = FloatPTW.Lerp(UP, To.UP, PorcentajeSUBsegmento, TweenType);
            NewParams.Down = FloatPTW.Lerp(Down, To.Down, PorcentajeSUBsegmento, TweenType);
            

        }
        else
        {
                     
            // When the result is off, the key whose flag was taken is returned rather than a copy,
            // and its Compensation, UP and Down carry over unchanged.
            NewParams = PorcentajeSUBsegmento != 1 ? this : To;
        }
   
        return NewParams;
    }

    internal void Copy(ref AutoExposurePTW Destino)
    {

        Destino.Enabled = Enabled;
        Destino.Compensation = Compensation;
        Destino.UP = UP;
        Destino.Down = Down;

    }
}




/// <summary>
/// Temporal antialiasing settings. They live on the PostProcessLayer rather than on a volume
/// effect.
/// </summary>
public class AntialiasPTW
{
    internal float StationaryBlendind = 0.99f;
    internal float MotionBlending = 0.99f;
    public TogglePTWValor Enabled;
   
    public void FromXML(StringBuilder XML)
    {

        if (XML == null) return;
        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.XML = XML;

        Enabled = (TogglePTWValor)XMLPTW.Nodo("E", "","0").ToINT();
        StationaryBlendind = XMLPTW.Nodo("SB", "", "0").ToFloat();
        MotionBlending = XMLPTW.Nodo("MB", "", "0").ToFloat();
        
    }

    public StringBuilder ToXML()
    {
        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.CrearNodo("E", Enabled);

		XMLPTW.CrearNodo("SB", StationaryBlendind);
		XMLPTW.CrearNodo("MB", MotionBlending);


		return XMLPTW.CrearNodoFinal("AntialiasPTW",XMLPTW.XML);
    }

    /// <summary>
    /// Antialiasing ends up off when the master switch is off, the own flag is off, or
    /// HelperCache.VRActiva is true; off means the layer's mode is set to None. Both blending
    /// values are written in every case.
    /// </summary>
    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        try
        {
            var postLayer = PostProcesing.PostProcessLayer;
            enabled = enabled && Enabled.ToBool() && !HelperCache.VRActiva;

            postLayer.antialiasingMode = enabled ? PostProcessLayer.Antialiasing.TemporalAntialiasing : PostProcessLayer.Antialiasing.None;

            postLayer.temporalAntialiasing.stationaryBlending = StationaryBlendind;
            postLayer.temporalAntialiasing.motionBlending = MotionBlending;

        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Only TemporalAntialiasing reads back as On. Any other mode reads as Off, so the next
    /// ToCamera writes it as None.
    /// </summary>
    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        try
        {
            var postLayer = PostProcesing.PostProcessLayer;

            Enabled = postLayer.antialiasingMode == PostProcessLayer.Antialiasing.TemporalAntialiasing ? TogglePTWValor.On : TogglePTWValor.Off;

          

            StationaryBlendind = postLayer.temporalAntialiasing.stationaryBlending;
            MotionBlending = postLayer.temporalAntialiasing.motionBlending;
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// At fraction exactly 1, the result takes To's flag and, if that flag is on, FloatPTW.Lerp
    /// blends the two blendings toward To.
    /// </summary>
    internal AntialiasPTW Interpolar(AntialiasPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        AntialiasPTW NewParams = new AntialiasPTW();
        NewParams.Enabled = Enabled;

        if (PorcentajeSUBsegmento != 1)
        {
            NewParams.Enabled = Enabled;
        }
        else
        {
            NewParams.Enabled = To.Enabled;
        }
        if (NewParams.Enabled.ToBool())
        {

            NewParams.StationaryBlendind = FloatPTW.Lerp(StationaryBlendind, To.StationaryBlendind, PorcentajeSUBsegmento,TweenType);
            NewParams.MotionBlending = FloatPTW.Lerp(MotionBlending, To.MotionBlending, PorcentajeSUBsegmento, TweenType);

        }
        else
        {

            // When the result is off, the key whose flag was taken is returned, so a later write
            // to the result also changes that object.
            NewParams = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return NewParams;

    }
    internal void Copy(ref AntialiasPTW Destino)
    {

        Destino.Enabled = Enabled;
        Destino.MotionBlending = MotionBlending;
        Destino.StationaryBlendind = StationaryBlendind;

    }
}


/// <summary>
/// Motion blur settings. ShooterAngle maps to the component's shutterAngle and MotionCount to
/// sampleCount.
/// </summary>
public class MotionBlurPTW
{

    internal float ShooterAngle = 180;
    internal int MotionCount = 5;
    public TogglePTWValor Enabled;

    public void FromXML(StringBuilder XML)
    {

        if (XML == null) return;
        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.XML = XML;

        // The tags E, s and m must match the ones ToXML writes.
        Enabled = (TogglePTWValor)XMLPTW.Nodo("E", "","0").ToINT();
        ShooterAngle = XMLPTW.Nodo("s", "","0").ToFloat();
        MotionCount = XMLPTW.Nodo("m", "", "0").ToINT();

    }

    public StringBuilder ToXML()
    {
        PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.CrearNodo("E", Enabled);
        XMLPTW.CrearNodo("s", ShooterAngle);
        XMLPTW.CrearNodo("m", MotionCount);


        return XMLPTW.CrearNodoFinal("MotionBlurPTW", XMLPTW.XML);
    }

    /// <summary>
    /// Values are written even when active ends up false. A null component throws before anything
    /// is set, and that exception is caught here.
    /// </summary>
    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        try
        {
            enabled = enabled && Enabled.ToBool();
            MotionBlur AA = PostProcesing.MotionBlur;

            AA.active = enabled ;
            AA.shutterAngle.value = ShooterAngle;
            AA.sampleCount.value = MotionCount;

        }
        catch (Exception)
        {

        }
    }

    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        try
        {
            MotionBlur AA = PostProcesing.MotionBlur;

            Enabled = AA.active ?  TogglePTWValor.On :  TogglePTWValor.Off;
            ShooterAngle = AA.shutterAngle.value;
            MotionCount = AA.sampleCount.value;
                   
            }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Both blended values are cast to int, so fractions are dropped: if blending an angle of 180
    /// toward 270 gives 202.5, ShooterAngle becomes 202.
    /// </summary>
    internal MotionBlurPTW Interpolar(MotionBlurPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        MotionBlurPTW NewParams = new MotionBlurPTW();
        NewParams.Enabled = Enabled;

        if (PorcentajeSUBsegmento != 1)
        {
            NewParams.Enabled = Enabled;
        }
        else
        {
            NewParams.Enabled = To.Enabled;
        }
        if (NewParams.Enabled.ToBool())
        {

            NewParams.ShooterAngle = (int)FloatPTW.Lerp(ShooterAngle, To.ShooterAngle, PorcentajeSUBsegmento, TweenType);
            NewParams.MotionCount = (int)FloatPTW.Lerp(MotionCount, To.MotionCount, PorcentajeSUBsegmento, TweenType);
        

        }
        else
        {

            // When the result is off, the key whose flag was taken is returned rather than a new
            // object.
            NewParams = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return NewParams;

    }
    internal void Copy(ref MotionBlurPTW Destino)
    {

        Destino.Enabled = Enabled;
        Destino.MotionCount = MotionCount;
        Destino.ShooterAngle = ShooterAngle;

    }
}



/// <summary>
///  Saturation 1
///  Contrast 1
///  Brightness 0
/// </summary>
public class ColorGradingPTW
{
    


    /// <summary>
    /// The constructor sets nothing, so a new instance has every float at 0 and Color at opaque
    /// white until FromXML, FromCamera or Copy fills it.
    /// </summary>
    public ColorGradingPTW() { }
    public TogglePTWValor Enabled;
    public float Saturation ;
	public float Brillo ;
	public float Contraste ;
    internal float Temperatura ;
    internal float Tint ;
    internal UnityEngine.Color Color = new UnityEngine.Color(1,1,1,1);
    internal float Hue;
    

    /// <summary>
    /// Unlike the other effects, exceptions here are rethrown, so a missing ColorGrading component
    /// reaches the caller.
    /// </summary>
    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        try
        {
            enabled = enabled && Enabled.ToBool() ;

            ColorGrading CG = PostProcesing.ColorGrading;
            CG.active= enabled;
            CG.temperature.value = Temperatura;
            CG.tint.value = Tint;

            CG.colorFilter.value = Color;
            CG.hueShift.value = Hue;
            CG.saturation.value = Saturation;
			CG.brightness.value = Brillo;
			CG.contrast.value = Contraste;
            

        }
        catch (Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// Reads all seven values and the active flag back from the volume; failures are rethrown to
    /// the caller.
    /// </summary>
    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        try
        {
            ColorGrading CG = PostProcesing.ColorGrading;
            Enabled = CG.active ?TogglePTWValor.On :TogglePTWValor.Off;
            Temperatura = CG.temperature.value;
            Tint = CG.tint.value;
            Color = CG.colorFilter.value;
            Hue = CG.hueShift.value;
            Saturation = CG.saturation.value;
            Brillo = CG.brightness.value;
            Contraste = CG.contrast.value;
            
        }
        catch (Exception)
        {
            throw;
        }
    }

        /// <summary>
        /// Reads the flag and seven values from the short tags that ToXML writes: TP, Ti, Co, H, S,
        /// B and C.
        /// </summary>
        public void FromXML(StringBuilder XML)
	{
		if (XML == null) return;

		PTW_XML XMLPTW = new PTW_XML();
		XMLPTW.XML = XML;
		Enabled = (TogglePTWValor)XMLPTW.Nodo("E", "","0").ToINT();

		Temperatura = XMLPTW.Nodo("TP", "","1").ToFloat();
        Tint = XMLPTW.Nodo("Ti", "", "1").ToFloat();
        Color = XMLPTW.Nodo("Co", "", "1").toColor();
        Hue = XMLPTW.Nodo("H", "", "1").ToFloat();
        Saturation = XMLPTW.Nodo("S", "", "1").ToFloat();
		Brillo = XMLPTW.Nodo("B", "", "0").ToFloat();
        Contraste = XMLPTW.Nodo("C", "", "1").ToFloat();
		
	}

	public StringBuilder ToXML()
	{
		PTW_XML XMLPTW = new PTW_XML();

        XMLPTW.CrearNodo("E", Enabled);

        XMLPTW.CrearNodo("TP", Temperatura);
        XMLPTW.CrearNodo("Ti", Tint);
		XMLPTW.CrearNodo("Co", Color);
        XMLPTW.CrearNodo("H", Hue);
        XMLPTW.CrearNodo("S", Saturation);
		XMLPTW.CrearNodo("B", Brillo);
        XMLPTW.CrearNodo("C", Contraste);
        

        return XMLPTW.CrearNodoFinal("CCPTW",XMLPTW.XML);
	}

    /// <summary>
    /// With the flag on, all seven values are blended with the same fraction and ease; the colour
    /// is blended through Vector4PTW.Lerp.
    /// </summary>
    internal ColorGradingPTW Interpolar(ColorGradingPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        ColorGradingPTW NewParams = new ColorGradingPTW();

        if (PorcentajeSUBsegmento != 1)
        {
            NewParams.Enabled = Enabled;
        }
        else
        {
            NewParams.Enabled = To.Enabled;
        }

        if (NewParams.Enabled.ToBool())
        {
            NewParams.Temperatura = FloatPTW.Lerp(Temperatura, To.Temperatura, PorcentajeSUBsegmento, TweenType);
            NewParams.Tint = FloatPTW.Lerp(Tint, To.Tint, PorcentajeSUBsegmento, TweenType);


            NewParams.Color = Vector4PTW.Lerp(Color, To.Color, PorcentajeSUBsegmento, TweenType);
            NewParams.Hue = FloatPTW.Lerp(Hue, To.Hue, PorcentajeSUBsegmento, TweenType);
            NewParams.Saturation = FloatPTW.Lerp(Saturation, To.Saturation, PorcentajeSUBsegmento, TweenType);
            NewParams.Brillo = FloatPTW.Lerp(Brillo, To.Brillo, PorcentajeSUBsegmento, TweenType);
            NewParams.Contraste = FloatPTW.Lerp(Contraste, To.Contraste, PorcentajeSUBsegmento, TweenType);
            
        }
        else
        {
            // When the result is off, the key whose flag was taken is returned rather than a copy.
            NewParams = PorcentajeSUBsegmento != 1 ? this : To;
        }
        return NewParams;
    }

    /// <summary>
    /// Color is a struct, so assigning it copies the value and later edits on either side stay
    /// separate.
    /// </summary>
    internal void Copy(ref ColorGradingPTW Destino)
    {

        Destino.Enabled = Enabled;
        Destino.Temperatura = Temperatura;
        Destino.Tint= Tint;
        Destino.Color = Color;
        Destino.Hue = Hue;
        Destino.Saturation = Saturation;
        Destino.Brillo= Brillo;
        Destino.Contraste = Contraste;

    }
}
