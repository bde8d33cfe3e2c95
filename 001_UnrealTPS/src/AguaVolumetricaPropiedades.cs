/*
 * Holds the editable settings of a volumetric water shader and moves them between a Unity
 * Material, an XML string and other instances. FromMaterial reads the material into the fields,
 * ToMaterial writes them back, and both end in Update, which derives the final bump-scroll speeds
 * and the four wave direction vectors and stores them on the material as well. FromXML loads
 * fields and then pushes them with ToMaterial; ToXML first refreshes the fields from the material
 * and then serializes them. Mat is the state every material path shares, so it must be set,
 * through FromMaterial(MeshRenderer, bool) or directly, before ToMaterial, ToXML or Update runs.
 * When EsMar is true, Update writes the global wave rotation into the shared wind, and
 * UpdateViento carries the wind rotation back.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Most fields mirror a shader property of the same name, except Specular (_SpecColor),
/// UnderWaterReflectionTint (_UnderWaterReflCol) and FogColor (_Color).
/// </summary>
public class AguaVolumetricaPropiedades
{
    public GameObject GameObject { get; set; }
    /// <summary>
    /// Visible and EsMar are not written to the material; they only travel through the XML, and
    /// FromMaterial(MeshRenderer, bool) also sets EsMar.
    /// </summary>
    public bool Visible = true;
	public Color Specular;
	public Color UnderWaterReflectionTint;
	public Color FogColor;
	public float _Glossiness;
	/// <summary>
	/// Range attributes only limit inspector sliders; values coming from the material, from XML or
	/// from Lerp are stored without clamping.
	/// </summary>
	[Range(1, 5)]
	public float _FresnelPower;
	[Range(0, 1)]
	public float _ReflectionStrength;
	[Range(0, 1)]
	public float _AbsorptionStrength;
	[Range(0, 8)]
	public float _AbsorptionHeight;
	[Range(0, 100)]
	public float _AbsorptionMaxHeight;
	[Range(0, 0.4f)]
	public float _AbsorptionDepth;
	[Range(0, 1)]
	public float _AbsorptionColorStrength;
	[Range(0, 4)]
	public float _Density;
	[Range(0, 1)]
	public float _FogAbsorptionCancellation;
	public Color _TranslucencyColor;
	[Range(0.1f, 10)]
	public float _ScatteringPower;
	[Range(0.1f, 1000)]
	public float _TranslucencyIntensity;
	[Range(0.1f, 1000)]
	public float _FoamTranslucencyIntensity;
	[Range(0.1f, 5)]
	public Vector4 _BumpScale;
	[Range(0.1f, 5)]
	public Vector4 _BumpTiling;
	[Range(0.1f, 5)]
	public Vector4 _BumpSpeed;
	[Range(0.1f, 359)]
	public Vector4 _BumpRotation;
	/// <summary>
	/// These two are recomputed by every Update from _BumpSpeed and _BumpRotation, so a value
	/// assigned to them directly is replaced on the next material read or write.
	/// </summary>
	public Vector4 _FinalBumpSpeed01;
	public Vector4 _FinalBumpSpeed23;
	[Range(.1f, 10)]
	public float _FoamTiling;
	public Color FoamColor;
	[Range(.1f, 10)]
	public float _FoamScale;
	[Range(.1f, 5)]
	public float _FoamNormalScale;
	[Range(.1f, 3)]
	public float _FoamSoftIntersectionFactor;
	[Range(0,30)]
	public Vector4 _GAmplitude;
	[Range(0.01f,0.1f)]
	public float _GGlobalFrequency;
	[Range(.1f,1)]
	public Vector4 _GSteepness;
	/// <summary>
	/// Backing store for _GGlobalRotation, whose accessors pass the value through unchanged.
	/// </summary>
	[Range(0, 256)]
    private float GGlobalRotation = 0;
    public float _GGlobalRotation 
    {
        get
        {
            return GGlobalRotation;
        }
        set
        {
            GGlobalRotation = value;
        }
    }
	[Range(.0f, 256f)]
	public float _GGlobalSpeed;
	/// <summary>
	/// Kept from FromMaterial(MeshRenderer, bool); only that method assigns it.
	/// </summary>
	MeshRenderer Mesh;
	public Material Mat;
	/// <summary>
	/// Wave directions derived by Update; they are not saved to XML, copied by CopyFrom or
	/// interpolated by Lerp.
	/// </summary>
	Vector4 _GDirectionAB;
	Vector4 _GDirectionCD;
	public float _FoamCaps;
    public bool EsMar = true;
    public delegate void CambiadaPropiedadMaterial();
    /// <summary>
    /// Raised at the end of a ToMaterial call whose writes all succeeded; an exception thrown by a
    /// handler is caught and logged by ToMaterial.
    /// </summary>
    public event CambiadaPropiedadMaterial CambiadaPropiedadMaterialEvent;

    /// <summary>
    /// Takes the current wind rotation as both the bump offset and the wave rotation, then pushes
    /// everything to Mat. The bump vector becomes (0,0,0,rot), which clears the per-layer x, y and
    /// z offsets, so with rot 45 all three layers scroll at 45 degrees.
    /// </summary>
    public void UpdateViento()
	{
		_BumpRotation = new Vector4(0, 0, 0, EnviromentPTW.Viento.Rotacion);
		_GGlobalRotation = EnviromentPTW.Viento.Rotacion;
		ToMaterial();
	}

	
    #region Material
	/// <summary>
	/// Binds this instance to the renderer and reads its material; in Unity, renderer.material
	/// returns a material instance owned by that renderer.
	/// </summary>
	public void FromMaterial(MeshRenderer Mesh,bool Esmar)
	{
        EsMar = Esmar;
		this.Mesh = Mesh;
		Mat = Mesh.material;
		FromMaterial();
	}
	/// <summary>
	/// Copies shader values only. Mat, Mesh, EsMar and Visible stay as they are, and nothing is
	/// written to the material until ToMaterial is called.
	/// </summary>
	public void CopyFrom(AguaVolumetricaPropiedades From1)
	{
		FoamColor = From1.FoamColor;
		FogColor = From1.FogColor;
		Specular = From1.Specular;
		UnderWaterReflectionTint = From1.UnderWaterReflectionTint;
		_AbsorptionColorStrength = From1._AbsorptionColorStrength;
		_AbsorptionDepth = From1._AbsorptionDepth;
		_AbsorptionHeight = From1._AbsorptionHeight;
		_AbsorptionStrength = From1._AbsorptionStrength;
		_BumpRotation = From1._BumpRotation;
		_BumpScale = From1._BumpScale;
		_BumpSpeed = From1._BumpSpeed;
		_BumpTiling = From1._BumpTiling;
		_Density = From1._Density;
		_FinalBumpSpeed01 = From1._FinalBumpSpeed01;
		_FinalBumpSpeed23 = From1._FinalBumpSpeed23;
		_FoamCaps = From1._FoamCaps;
		_FoamNormalScale = From1._FoamNormalScale;
		_FoamScale = From1._FoamScale;
		_FoamSoftIntersectionFactor = From1._FoamSoftIntersectionFactor;
		_FoamTiling = From1._FoamTiling;
		_FoamTranslucencyIntensity = From1._FoamTranslucencyIntensity;
		_FogAbsorptionCancellation = From1._FogAbsorptionCancellation;
		_FresnelPower = From1._FresnelPower;
		_GAmplitude = From1._GAmplitude;
		_GGlobalFrequency = From1._GGlobalFrequency;
		_GGlobalRotation= From1._GGlobalRotation;
		_GGlobalSpeed = From1._GGlobalSpeed;
		_Glossiness = From1._Glossiness;
		_GSteepness = From1._GSteepness;
		_ReflectionStrength = From1._ReflectionStrength;
		_ScatteringPower = From1._ScatteringPower;
		_TranslucencyColor = From1._TranslucencyColor;
		_TranslucencyIntensity = From1._TranslucencyIntensity;

	}

	/// <summary>
	/// Requires Mat to be set. It ends with Update, so the derived speeds and directions are
	/// overwritten with values computed from the inputs just read.
	/// </summary>
	private void FromMaterial()
	{
		Specular = Mat.GetColor("_SpecColor");
		UnderWaterReflectionTint = Mat.GetColor("_UnderWaterReflCol");
		FogColor = Mat.GetColor("_Color");
		_TranslucencyColor = Mat.GetColor("_TranslucencyColor");
		FoamColor = Mat.GetColor("_FoamColor");
		_Glossiness = Mat.GetFloat("_Glossiness");
		_FresnelPower = Mat.GetFloat("_FresnelPower");
		_ReflectionStrength = Mat.GetFloat("_ReflectionStrength");
		_AbsorptionStrength = Mat.GetFloat("_AbsorptionStrength");
		_AbsorptionHeight = Mat.GetFloat("_AbsorptionHeight");
		_AbsorptionMaxHeight = Mat.GetFloat("_AbsorptionMaxHeight");
		_AbsorptionDepth = Mat.GetFloat("_AbsorptionDepth");
		_AbsorptionColorStrength = Mat.GetFloat("_AbsorptionColorStrength");
		_Density = Mat.GetFloat("_Density");
		_FogAbsorptionCancellation = Mat.GetFloat("_FogAbsorptionCancellation");
		_ScatteringPower = Mat.GetFloat("_ScatteringPower");
		_TranslucencyIntensity = Mat.GetFloat("_TranslucencyIntensity");
		_FoamTranslucencyIntensity = Mat.GetFloat("_FoamTranslucencyIntensity");
		_BumpScale = Mat.GetVector("_BumpScale");
		_BumpTiling = Mat.GetVector("_BumpTiling");
		_BumpSpeed = Mat.GetVector("_BumpSpeed");
		_BumpRotation = Mat.GetVector("_BumpRotation");
		_FinalBumpSpeed01 = Mat.GetVector("_FinalBumpSpeed01");
		_FinalBumpSpeed23 = Mat.GetVector("_FinalBumpSpeed23");
		_FoamTiling = Mat.GetFloat("_FoamTiling");
		_FoamScale = Mat.GetFloat("_FoamScale");
		_FoamNormalScale = Mat.GetFloat("_FoamNormalScale");
		_FoamSoftIntersectionFactor = Mat.GetFloat("_FoamSoftIntersectionFactor");
		_GAmplitude = Mat.GetVector("_GAmplitude");
		_GGlobalFrequency = Mat.GetFloat("_GGlobalFrequency");
		_GSteepness = Mat.GetVector("_GSteepness");
		_GGlobalRotation = Mat.GetFloat("_GGlobalRotation");
		_GGlobalSpeed = Mat.GetFloat("_GGlobalSpeed");
		_FoamCaps = Mat.GetFloat("_FoamCaps");
		_GDirectionAB = Mat.GetVector("_GDirectionAB");
		_GDirectionCD = Mat.GetVector("_GDirectionCD");
		Update();
	}
	/// <summary>
	/// Writes to this instance's own Mat.
	/// </summary>
	public void ToMaterial()
	{
		ToMaterial(ref Mat);
	}
	/// <summary>
	/// Sets the shader properties on the given material. Update and the event that follow still
	/// work on this instance's Mat field, so the two materials match only when the parameterless
	/// overload is used.
	/// </summary>
	public void ToMaterial(ref Material Mat)
	{
		try
		{
		// Any failure, such as a null material, skips the remaining writes, Update and the event;
		// it is only logged, and no exception reaches the caller.
		Mat.SetColor("_SpecColor", Specular);
		Mat.SetColor("_UnderWaterReflCol", UnderWaterReflectionTint);
		Mat.SetColor("_Color", FogColor);
		Mat.SetColor("_TranslucencyColor", _TranslucencyColor);
		Mat.SetColor("_FoamColor", FoamColor);
		Mat.SetFloat("_Glossiness", _Glossiness);
		Mat.SetFloat("_FresnelPower", _FresnelPower);
		Mat.SetFloat("_ReflectionStrength", _ReflectionStrength);
		Mat.SetFloat("_AbsorptionStrength", _AbsorptionStrength);
		Mat.SetFloat("_AbsorptionHeight", _AbsorptionHeight);
		Mat.SetFloat("_AbsorptionMaxHeight", _AbsorptionMaxHeight);
		Mat.SetFloat("_AbsorptionDepth", _AbsorptionDepth);
		Mat.SetFloat("_AbsorptionColorStrength", _AbsorptionColorStrength);
		Mat.SetFloat("_Density", _Density);
		Mat.SetFloat("_FogAbsorptionCancellation", _FogAbsorptionCancellation);
		Mat.SetFloat("_ScatteringPower", _ScatteringPower);
		Mat.SetFloat("_TranslucencyIntensity", _TranslucencyIntensity);
		Mat.SetFloat("_FoamTranslucencyIntensity", _FoamTranslucencyIntensity);
		Mat.SetVector("_BumpScale", _BumpScale);
		Mat.SetVector("_BumpTiling", _BumpTiling);
		Mat.SetVector("_BumpSpeed", _BumpSpeed);
		Mat.SetVector("_BumpRotation", _BumpRotation);
		Mat.SetVector("_FinalBumpSpeed01", _FinalBumpSpeed01);
		Mat.SetVector("_FinalBumpSpeed23", _FinalBumpSpeed23);
		Mat.SetFloat("_FoamTiling", _FoamTiling);
		Mat.SetFloat("_FoamScale", _FoamScale);
		Mat.SetFloat("_FoamNormalScale", _FoamNormalScale);
		Mat.SetFloat("_FoamSoftIntersectionFactor", _FoamSoftIntersectionFactor);
		Mat.SetVector("_GAmplitude", _GAmplitude);
		Mat.SetFloat("_GGlobalFrequency", _GGlobalFrequency);
		Mat.SetVector("_GSteepness", _GSteepness);
		Mat.SetFloat("_GGlobalRotation", _GGlobalRotation);
		Mat.SetFloat("_GGlobalSpeed", _GGlobalSpeed);
		Mat.SetFloat("_FoamCaps", _FoamCaps);
		Mat.SetVector("_GDirectionAB", _GDirectionAB);
		Mat.SetVector("_GDirectionCD", _GDirectionCD);
		// Runs after every property is set, because it reads _GFrequency, _GGlobalFrequency,
		// _GSpeed and _GGlobalSpeed back from Mat.
		Update();
		
			if (CambiadaPropiedadMaterialEvent != null)
				CambiadaPropiedadMaterialEvent();
		}
		catch(Exception ex)
		{
			DebugPTW.LogError("AguaVolumetircaPropieades.ToMaterial: "+ex.Message);
		}
	}
	/// <summary>
	/// EsMar is read first, so the Update reached through ToMaterial at the end already knows
	/// whether to drive the wind. The final bump speeds and wave directions are not read from XML;
	/// ToMaterial recomputes them.
	/// </summary>
	public void FromXML(string xml)
	{
		PTW_XML XML = new PTW_XML(xml);
        EsMar = XML.Nodo("EsMar").ToBool();
        Specular = XML.Nodo("_SpecColor").ToColor();
		UnderWaterReflectionTint = XML.Nodo("_UnderWaterReflCol").ToColor();
		FogColor = XML.Nodo("_Color").ToColor();
		_TranslucencyColor = XML.Nodo("_TranslucencyColor").ToColor();
		FoamColor = XML.Nodo("_FoamColor").ToColor();
		_Glossiness = XML.Nodo("_Glossiness").ToFloat();
		_FresnelPower = XML.Nodo("_FresnelPower").ToFloat();
		_ReflectionStrength = XML.Nodo("_ReflectionStrength").ToFloat();
		_AbsorptionStrength = XML.Nodo("_AbsorptionStrength").ToFloat();
		_AbsorptionHeight = XML.Nodo("_AbsorptionHeight").ToFloat();
		_AbsorptionMaxHeight = XML.Nodo("_AbsorptionMaxHeight").ToFloat();
		_AbsorptionDepth = XML.Nodo("_AbsorptionDepth").ToFloat();
		_AbsorptionColorStrength = XML.Nodo("_AbsorptionColorStrength").ToFloat();
		_Density = XML.Nodo("_Density").ToFloat();
		_FogAbsorptionCancellation = XML.Nodo("_FogAbsorptionCancellation").ToFloat();
		_ScatteringPower = XML.Nodo("_ScatteringPower").ToFloat();
		_TranslucencyIntensity = XML.Nodo("_TranslucencyIntensity").ToFloat();
		_FoamTranslucencyIntensity = XML.Nodo("_FoamTranslucencyIntensity").ToFloat();
		_BumpScale = XML.Nodo("_BumpScale").toVector4();
		_BumpTiling = XML.Nodo("_BumpTiling").toVector4();
		_BumpSpeed = XML.Nodo("_BumpSpeed").toVector4();
		_BumpRotation = XML.Nodo("_BumpRotation").toVector4();
		_FoamTiling = XML.Nodo("_FoamTiling").ToFloat();
		_FoamScale = XML.Nodo("_FoamScale").ToFloat();
		_FoamNormalScale = XML.Nodo("_FoamNormalScale").ToFloat();
		_FoamSoftIntersectionFactor = XML.Nodo("_FoamSoftIntersectionFactor").ToFloat();
		_GAmplitude = XML.Nodo("_GAmplitude").toVector4();
		_GGlobalFrequency = XML.Nodo("_GGlobalFrequency").ToFloat();
		_GSteepness = XML.Nodo("_GSteepness").toVector4();
		_GGlobalRotation = XML.Nodo("_GGlobalRotation").ToFloat();
		_GGlobalSpeed = XML.Nodo("_GGlobalSpeed").ToFloat();
		_FoamCaps = XML.Nodo("_FoamCaps").ToFloat();
		// Visible is read with extra arguments to Nodo, unlike every other node here.
		Visible = XML.Nodo("Visible","","1").ToBool();
		ToMaterial();
	}
	/// <summary>
	/// Calls FromMaterial first, so field values that were changed but not yet pushed with
	/// ToMaterial are replaced by what the material holds. Mat must therefore be set.
	/// </summary>
	public StringBuilder ToXML()
	{
		FromMaterial();
		PTW_XML XML = new PTW_XML();
        XML.CrearNodo("EsMar", EsMar, true);
        XML.CrearNodo("_SpecColor", Specular, true);
		XML.CrearNodo("_UnderWaterReflCol", UnderWaterReflectionTint, true);
		XML.CrearNodo("_Color", FogColor, true);
		XML.CrearNodo("_TranslucencyColor", _TranslucencyColor, true);
		XML.CrearNodo("_FoamColor", FoamColor, true);
		XML.CrearNodo("_Glossiness", _Glossiness, true);
		XML.CrearNodo("_FresnelPower", _FresnelPower, true);
		XML.CrearNodo("_ReflectionStrength", _ReflectionStrength, true);
		XML.CrearNodo("_AbsorptionStrength", _AbsorptionStrength, true);
		XML.CrearNodo("_AbsorptionHeight", _AbsorptionHeight, true);
		XML.CrearNodo("_AbsorptionMaxHeight", _AbsorptionMaxHeight, true);
		XML.CrearNodo("_AbsorptionDepth", _AbsorptionDepth, true);
		XML.CrearNodo("_AbsorptionColorStrength", _AbsorptionColorStrength, true);
		XML.CrearNodo("_Density", _Density, true);
		XML.CrearNodo("_FogAbsorptionCancellation", _FogAbsorptionCancellation, true);
		XML.CrearNodo("_ScatteringPower", _ScatteringPower, true);
		XML.CrearNodo("_TranslucencyIntensity", _TranslucencyIntensity, true);
		XML.CrearNodo("_FoamTranslucencyIntensity", _FoamTranslucencyIntensity, true);
		XML.CrearNodo("_BumpScale", _BumpScale, true);
		XML.CrearNodo("_BumpTiling", _BumpTiling, true);
		XML.CrearNodo("_BumpSpeed", _BumpSpeed, true);
		XML.CrearNodo("_BumpRotation", _BumpRotation, true);
		XML.CrearNodo("_FoamTiling", _FoamTiling, true);
		XML.CrearNodo("_FoamScale", _FoamScale, true);
		XML.CrearNodo("_FoamNormalScale", _FoamNormalScale, true);
		XML.CrearNodo("_FoamSoftIntersectionFactor", _FoamSoftIntersectionFactor, true);
		XML.CrearNodo("_GAmplitude", _GAmplitude, true);
		XML.CrearNodo("_GGlobalFrequency", _GGlobalFrequency, true);
		XML.CrearNodo("_GSteepness", _GSteepness, true);
		XML.CrearNodo("_GGlobalRotation", _GGlobalRotation, true);
		XML.CrearNodo("_GGlobalSpeed", _GGlobalSpeed, true);
		XML.CrearNodo("_FoamCaps", _FoamCaps, true);
		XML.CrearNodo("Visible", Visible, true);
		// Wraps all nodes in an AguaVolumetrica element, the same node names that FromXML reads.
		return XML.CrearNodoFinal("AguaVolumetrica", XML.XML);
	}
    #endregion

    #region Funciones

    /// <summary>
    /// Derives values the shader needs from angle and speed inputs. Each of the three bump layers
    /// points along +X, is scaled by its speed component times the shared w factor, and is rotated
    /// about the up axis by its own angle plus the shared w angle.
    /// </summary>
    public void Update()
	{
		Vector4 BumpSpeed = _BumpSpeed;
		Vector4 BumpRotation = _BumpRotation;

		// Example: with _BumpSpeed (2,0,0,0.5) and _BumpRotation (90,0,0,0), the vector becomes
		// (1,0,0), and a Unity rotation of 90 degrees about up turns it into about (0,0,-1). The
		// XZ pair stored for layer 0 is then (0,-1).
		Vector3 BumpSpeed0 = new Vector3(BumpSpeed.x, 0, 0);
		BumpSpeed0 = BumpSpeed0 * BumpSpeed.w;
		BumpSpeed0 = Quaternion.AngleAxis(BumpRotation.x + BumpRotation.w, Vector3.up) * BumpSpeed0;
		Vector3 BumpSpeed1 = new Vector3(BumpSpeed.y, 0, 0);
		BumpSpeed1 = BumpSpeed1 * BumpSpeed.w;
		BumpSpeed1 = Quaternion.AngleAxis(BumpRotation.y + BumpRotation.w, Vector3.up) * BumpSpeed1;
		Vector3 BumpSpeed2 = new Vector3(BumpSpeed.z, 0, 0);
		BumpSpeed2 = BumpSpeed2 * BumpSpeed.w;
		BumpSpeed2 = Quaternion.AngleAxis(BumpRotation.z + BumpRotation.w, Vector3.up) * BumpSpeed2;
		// Only the X and Z parts are kept, because all rotations are about the up axis and Y stays
		// zero. The Vector2 assigned to _FinalBumpSpeed23 converts to a Vector4 with z and w set
		// to zero.
		_FinalBumpSpeed01 = new Vector4(BumpSpeed0.x, BumpSpeed0.z, BumpSpeed1.x, BumpSpeed1.z);
		_FinalBumpSpeed23 = new Vector2(BumpSpeed2.x, BumpSpeed2.z);
		Mat.SetVector("_FinalBumpSpeed01",new Vector4(BumpSpeed0.x, BumpSpeed0.z, BumpSpeed1.x, BumpSpeed1.z));
		Mat.SetVector("_FinalBumpSpeed23",new Vector2(BumpSpeed2.x, BumpSpeed2.z));


		// Actualizar matriz dirección ola gerstner
		Vector4 GFree = Mat.GetVector("_GFrequency");
		// The frequency and speed scales are read back from the material rather than from the
		// fields. For example, a _GFrequency of (1,2,3,4) times 0.05 gives a _GFinalFrequency of
		// (0.05,0.1,0.15,0.2).
		float globalFrequency = Mat.GetFloat("_GGlobalFrequency");
		Mat.SetVector("_GFinalFrequency", GFree * globalFrequency);
		Vector4 GSpeed = Mat.GetVector("_GSpeed");
		float globalSpeed = Mat.GetFloat("_GGlobalSpeed");
		Mat.SetVector("_GFinalSpeed", GSpeed * globalSpeed);
		Vector4 GRotation = Mat.GetVector("_GRotation");
		GSpeed = Mat.GetVector("_GSpeed");
		// Unlike frequency and speed, the rotation comes from the field. Each wave direction is +X
		// turned by that wave's own angle plus this value; for instance, GRotation.x 0 with a
		// global 90 gives a DirectionA of about (0,0,-1), stored as (0,-1).
		float globalRotation = _GGlobalRotation;
		Vector3 DirectionA = Quaternion.AngleAxis(GRotation.x + globalRotation, Vector3.up) * new Vector3(1, 0, 0);
		Vector3 DirectionB = Quaternion.AngleAxis(GRotation.y + globalRotation, Vector3.up) * new Vector3(1, 0, 0);
		Vector3 DirectionC = Quaternion.AngleAxis(GRotation.z + globalRotation, Vector3.up) * new Vector3(1, 0, 0);
		Vector3 DirectionD = Quaternion.AngleAxis(GRotation.w + globalRotation, Vector3.up) * new Vector3(1, 0, 0);
		// These directions are written into this.Mat here, like the derived speeds.
		_GDirectionAB = new Vector4(DirectionA.x, DirectionA.z, DirectionB.x, DirectionB.z);
		_GDirectionCD = new Vector4(DirectionC.x, DirectionC.z, DirectionD.x, DirectionD.z);
		Mat.SetVector("_GDirectionAB", _GDirectionAB);
		Mat.SetVector("_GDirectionCD", _GDirectionCD);

		// The wind rotation written here is the value UpdateViento reads back, so the two stay in
		// agreement. The sky is refreshed only when EnviromentPTW.Cielo exists.
		if (EsMar)
		{ // Solo el mar se integra en el viento.
			EnviromentPTW.Viento.Rotacion = globalRotation;
			if (EnviromentPTW.Cielo != null)
				EnviromentPTW.Cielo.Update();
		}
	}

    /// <summary>
    /// Sets each field from the two endpoints through FloatPTW.Lerp or Vector4PTW.Lerp, using
    /// Porcentaje and TweenType. Fields are changed only in memory, so callers must call ToMaterial
    /// to see the result.
    /// </summary>
    public void Lerp(AguaVolumetricaPropiedades From1, AguaVolumetricaPropiedades To1, float Porcentaje, EaseType TweenType)
	{
		// Colors go through the Vector4 overload and are cast back, interpolating r, g, b and a as
		// four components.
		FoamColor = (Color)Vector4PTW.Lerp(From1.FoamColor, To1.FoamColor, Porcentaje, TweenType);
		FogColor = (Color)Vector4PTW.Lerp(From1.FogColor, To1.FogColor, Porcentaje, TweenType);
		Specular = (Color)Vector4PTW.Lerp(From1.Specular, To1.Specular, Porcentaje, TweenType);
		UnderWaterReflectionTint = (Color)Vector4PTW.Lerp(From1.UnderWaterReflectionTint, To1.UnderWaterReflectionTint, Porcentaje, TweenType);
		_AbsorptionColorStrength = FloatPTW.Lerp(From1._AbsorptionColorStrength, To1._AbsorptionColorStrength, Porcentaje, TweenType);
		_AbsorptionDepth = FloatPTW.Lerp(From1._AbsorptionDepth, To1._AbsorptionDepth, Porcentaje, TweenType);
		_AbsorptionHeight = FloatPTW.Lerp(From1._AbsorptionHeight, To1._AbsorptionHeight, Porcentaje, TweenType);
		_AbsorptionStrength = FloatPTW.Lerp(From1._AbsorptionStrength, To1._AbsorptionStrength, Porcentaje, TweenType);
		_BumpRotation = Vector4PTW.Lerp(From1._BumpRotation, To1._BumpRotation, Porcentaje, TweenType);
		_BumpScale = Vector4PTW.Lerp(From1._BumpScale, To1._BumpScale, Porcentaje, TweenType);
		_BumpSpeed = Vector4PTW.Lerp(From1._BumpSpeed, To1._BumpSpeed, Porcentaje, TweenType);
		_BumpTiling = Vector4PTW.Lerp(From1._BumpTiling, To1._BumpTiling, Porcentaje, TweenType);
		_Density = FloatPTW.Lerp(From1._Density, To1._Density, Porcentaje, TweenType);
		// The final bump speeds are interpolated here as well, but the next Update recomputes them
		// from the interpolated _BumpSpeed and _BumpRotation.
		_FinalBumpSpeed01 = Vector4PTW.Lerp(From1._FinalBumpSpeed01, To1._FinalBumpSpeed01, Porcentaje, TweenType);
		_FinalBumpSpeed23 = Vector4PTW.Lerp(From1._FinalBumpSpeed23, To1._FinalBumpSpeed23, Porcentaje, TweenType);
		_FoamCaps = FloatPTW.Lerp(From1._FoamCaps, To1._FoamCaps, Porcentaje, TweenType);
		_FoamNormalScale = FloatPTW.Lerp(From1._FoamNormalScale, To1._FoamNormalScale, Porcentaje, TweenType);
		_FoamScale = FloatPTW.Lerp(From1._FoamScale, To1._FoamScale, Porcentaje, TweenType);
		_FoamSoftIntersectionFactor = FloatPTW.Lerp(From1._FoamSoftIntersectionFactor, To1._FoamSoftIntersectionFactor, Porcentaje, TweenType);
		_FoamTiling = FloatPTW.Lerp(From1._FoamTiling, To1._FoamTiling, Porcentaje, TweenType);
		_FoamTranslucencyIntensity = FloatPTW.Lerp(From1._FoamTranslucencyIntensity, To1._FoamTranslucencyIntensity, Porcentaje, TweenType);
		_FogAbsorptionCancellation = FloatPTW.Lerp(From1._FogAbsorptionCancellation, To1._FogAbsorptionCancellation, Porcentaje, TweenType);
		_FresnelPower = FloatPTW.Lerp(From1._FresnelPower, To1._FresnelPower, Porcentaje, TweenType);
		_GAmplitude = Vector4PTW.Lerp(From1._GAmplitude, To1._GAmplitude, Porcentaje, TweenType);
		_GGlobalFrequency = FloatPTW.Lerp(From1._GGlobalFrequency, To1._GGlobalFrequency, Porcentaje, TweenType);
		_GGlobalRotation = FloatPTW.Lerp(From1._GGlobalRotation, To1._GGlobalRotation, Porcentaje, TweenType);
		_GGlobalSpeed = FloatPTW.Lerp(From1._GGlobalSpeed, To1._GGlobalSpeed, Porcentaje, TweenType);
		_Glossiness = FloatPTW.Lerp(From1._Glossiness, To1._Glossiness, Porcentaje, TweenType);
		_GSteepness = Vector4PTW.Lerp(From1._GSteepness, To1._GSteepness, Porcentaje, TweenType);
		_ReflectionStrength = FloatPTW.Lerp(From1._ReflectionStrength, To1._ReflectionStrength, Porcentaje, TweenType);
		_ScatteringPower = FloatPTW.Lerp(From1._ScatteringPower, To1._ScatteringPower, Porcentaje, TweenType);
		_TranslucencyColor = (Color)Vector4PTW.Lerp(From1._TranslucencyColor, To1._TranslucencyColor, Porcentaje, TweenType);
		_TranslucencyIntensity = FloatPTW.Lerp(From1._TranslucencyIntensity, To1._TranslucencyIntensity, Porcentaje, TweenType);
	}
    #endregion
}
