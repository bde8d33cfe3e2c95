/*
 * Wraps a Unity material for the TextMeshPro distance-field font shader and exposes its shader
 * settings as typed C# properties. Each property reads or writes the material directly. Most
 * properties cache their shader property ID on first use. Several setters then ask TextMeshPro's
 * ShaderUtilities to recompute the scale ratios. ToXML and FromXML turn those settings into a
 * tagged XML string and back, resolving textures through the SIX2D.BancoFotos bank, and CopyTo
 * chains the two to copy one instance onto another. Equality and the == and != operators compare
 * only the long ID.
 */
using System;
using TMPro;
using UnityEngine;
using static SIX2D;


	/// <summary>
	/// An instance owns no setting values of its own: every property goes straight to Material, so
	/// two wrappers around the same material see and change the same values.
	/// </summary>
	[Serializable]
	public class MaterialFont : IEquatable<MaterialFont>
	{

		/// <summary>
		/// Every property dereferences this material, so it must be set through a constructor or
		/// Init before any property is used.
		/// </summary>
		public Material Material;

		/// <summary>
		/// Each private int ending in ID caches the Shader.PropertyToID result for one shader
		/// property. The default 0 is read as "not looked up yet", so the first get or set of the
		/// matching property fills it and later calls reuse it.
		/// </summary>
		private int _FaceUVSpeedXID;
		private int _FaceUVSpeedYID;

		//OUTLINE
		private int _OutlineColorID;
		private int _OutlineTexID;
		private int _OutlineUVSpeedXID;
		private int _OutlineUVSpeedYID;
		private int _OutlineWidthID;
		private int _OutlineSoftnessID;

		//BEVEL
		private int _BevelID;
		private int _BevelOffsetID;
		private int _BevelWidthID;
		private int _BevelClampID;
		private int _BevelRoundnessID;
		private int _LightAngleID;
		private int _SpecularColorID;
		private int _SpecularPowerID;
		private int _ReflectivityID;
		private int _DiffuseID;
		private int _AmbientID;

		//BUMP
		private int _BumpMapID;
		private int _BumpOutlineID;
		private int _BumpFaceID;

		//ENVMAP
		private int _ReflectFaceColorID;
		private int _ReflectOutlineColorID;


		//UNDERLAY
		private int _UnderlayColorID;
		[Range(-1, 1)]
		private int _UnderlayOffsetXID;
		[Range(-1, 1)]
		private int _UnderlayOffsetYID;
		[Range(-1, 1)]
		private int _UnderlayDilateID;
		[Range(0, 1)]
		private int _UnderlaySoftnessID;


		//GLOW
		private int _GlowColorID;
		[Range(-1, 1)]
		private int _GlowOffsetID;
		[Range(0, 1)]
		private int _GlowInnerID;
		[Range(0, 1)]
		private int _GlowOuterID;
		[Range(1, 0)]
		private int _GlowPowerID;


		//DEBUG
		[Range(0.1f, 10)]
		private int _GradientScaleID;
		[Range(0.1f, 10)]
		private int _TextureWidthID;
		[Range(0.1f, 10)]
		private int _TextureHeightID;
		private int _ScaleRatioAID;
		private int _ScaleRatioBID;
		private int _ScaleRatioCID;



		/// <summary>
		/// Assigned per instance by the PTW_XML key call when the object is created. FromXML
		/// overwrites it with the stored ID, and it is the only value Equals compares.
		/// </summary>
		public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
		/// <summary>
		/// Stores the given material as-is through Init; no copy is made here, so edits through
		/// this wrapper change that material for all its users.
		/// </summary>
		public MaterialFont(Material Mat)
		{
			Init(Mat);
		}

		/// <summary>
		/// Builds a private copy of Canvas2D.MaterialFontDefault so edits here leave the shared
		/// default material untouched.
		/// </summary>
		public MaterialFont()
		{
			// Any exception while cloning is swallowed, leaving Material null; property access on
			// such an instance then fails on the null reference.
			try
			{
				Material Mat = new Material(Canvas2D.MaterialFontDefault);
				// The suffix tells the clone apart from its source by name, e.g. a source named
				// "Default" gives "Default_clone".
				Mat.name = Mat.name + "_clone";

				Init(Mat);
			}
			catch (Exception)
			{
			   
			}
		}

		/// <summary>
		/// Wraps the material taken from the font's Font member through Init, which stores that
		/// reference without copying it.
		/// </summary>
		public MaterialFont(FontPTW font)
		{
			Init(font.Font.material);
		}

		/// <summary>
		/// The single place the three constructors funnel into; calling it later repoints every
		/// property at another material.
		/// </summary>
		public void Init(Material mat)
		{
			Material = mat;
		}


		/// <summary>
		/// The on/off state is the shader keyword itself, held in the material's keyword set, so it
		/// is not kept in any field of this class.
		/// </summary>
		public bool BEVEL_ON
		{
			get
			{
				return Material.IsKeywordEnabled("BEVEL_ON");
			}

			set
			{
				if (value)
				{
					Material.EnableKeyword("BEVEL_ON");
				}
				else
				{
					Material.DisableKeyword("BEVEL_ON");
				}
			}
		}

		public bool UNDERLAY_ON
		{
			get
			{
				return Material.IsKeywordEnabled("UNDERLAY_ON");
			}

			set
			{

				if (value)
				{
					Material.EnableKeyword("UNDERLAY_ON");
				}
				else
				{
					Material.DisableKeyword("UNDERLAY_ON");
				}

			}
		}

		public bool GLOW_ON
		{
			get
			{
				return Material.IsKeywordEnabled("GLOW_ON");
			}

			set
			{
				if (value)
				{
					Material.EnableKeyword("GLOW_ON");
				}
				else
				{
					Material.DisableKeyword("GLOW_ON");
				}

			}
		}


		public string name
		{
			get
			{
				return Material.name;

			}

			set
			{
				Material.name = value;
			}
		}


		/// <summary>
		/// Uses TextMeshPro's prebuilt ID from ShaderUtilities, so no cached field is needed,
		/// unlike the lazily looked-up properties below.
		/// </summary>
		public Texture _FaceText
		{
			get
			{
				return Material.GetTexture(ShaderUtilities.ID_FaceTex);
			}

			set
			{
				Material.SetTexture(ShaderUtilities.ID_FaceTex, value);
			}
		}

		/// <summary>
		/// Lazy lookup pattern shared by the properties below: on first access _FaceUVSpeedXID is
		/// still 0, so it is resolved from the name; any later get or set skips the lookup.
		/// </summary>
		public float _FaceUVSpeedX
		{
			get
			{
				if (_FaceUVSpeedXID == 0)
				{
					_FaceUVSpeedXID = Shader.PropertyToID("_FaceUVSpeedX");
				}

				return Material.GetFloat(_FaceUVSpeedXID);
			}

			set
			{
				if (_FaceUVSpeedXID == 0)
				{
					_FaceUVSpeedXID = Shader.PropertyToID("_FaceUVSpeedX");
				}

				Material.SetFloat(_FaceUVSpeedXID, value);
			}
		}

		public float _FaceUVSpeedY
		{
			get
			{
				if (_FaceUVSpeedYID == 0)
				{
					_FaceUVSpeedYID = Shader.PropertyToID("_FaceUVSpeedY");
				}

				return Material.GetFloat(_FaceUVSpeedYID);
			}

			set
			{
				if (_FaceUVSpeedYID == 0)
				{
					_FaceUVSpeedYID = Shader.PropertyToID("_FaceUVSpeedY");
				}

				Material.SetFloat(_FaceUVSpeedYID, value);
			}
		}

		public Color _FaceColor
		{
			get
			{
				return Material.GetColor(ShaderUtilities.ID_FaceColor);
			}

			set
			{
				Material.SetColor(ShaderUtilities.ID_FaceColor, value);
			}
		}

		public float _FaceDilate
		{
			get
			{
				return Material.GetFloat(ShaderUtilities.ID_FaceDilate);
			}

			set
			{
				Material.SetFloat(ShaderUtilities.ID_FaceDilate, value);
				// Face dilation feeds the padding ratios TextMeshPro keeps on the material, so the
				// ratios are recomputed right after the value is written.
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}





		public Color _OutlineColor
		{
			get
			{
				if (_OutlineColorID == 0)
				{
					_OutlineColorID = Shader.PropertyToID("_OutlineColor");
				}

				return Material.GetColor(_OutlineColorID);
			}

			set
			{
				if (_OutlineColorID == 0)
				{
					_OutlineColorID = Shader.PropertyToID("_OutlineColor");
				}

				Material.SetColor(_OutlineColorID, value);
			}
		}

		public Texture _OutlineTex
		{
			get
			{
				if (_OutlineTexID == 0)
				{
					_OutlineTexID = Shader.PropertyToID("_OutlineTex");
				}

				return Material.GetTexture(_OutlineTexID);
			}

			set
			{
				if (_OutlineTexID == 0)
				{
					_OutlineTexID = Shader.PropertyToID("_OutlineTex");
				}

				Material.SetTexture(_OutlineTexID, value);
			}
		}

		public float _OutlineUVSpeedX
		{
			get
			{
				if (_OutlineUVSpeedXID == 0)
				{
					_OutlineUVSpeedXID = Shader.PropertyToID("_OutlineUVSpeedX");
				}

				return Material.GetFloat(_OutlineUVSpeedXID);
			}

			set
			{
				if (_OutlineUVSpeedXID == 0)
				{
					_OutlineUVSpeedXID = Shader.PropertyToID("_OutlineUVSpeedX");
				}

				Material.SetFloat(_OutlineUVSpeedXID, value);
			}
		}

		public float _OutlineUVSpeedY
		{
			get
			{
				if (_OutlineUVSpeedYID == 0)
				{
					_OutlineUVSpeedYID = Shader.PropertyToID("_OutlineUVSpeedY");
				}

				return Material.GetFloat(_OutlineUVSpeedYID);
			}

			set
			{
				if (_OutlineUVSpeedYID == 0)
				{
					_OutlineUVSpeedYID = Shader.PropertyToID("_OutlineUVSpeedY");
				}

				Material.SetFloat(_OutlineUVSpeedYID, value);
			}
		}

		public float _OutlineWidth
		{
			get
			{
				if (_OutlineWidthID == 0)
				{
					_OutlineWidthID = Shader.PropertyToID("_OutlineWidth");
				}

				return Material.GetFloat(_OutlineWidthID);
			}

			set
			{
				if (_OutlineWidthID == 0)
				{
					_OutlineWidthID = Shader.PropertyToID("_OutlineWidth");
				}

				Material.SetFloat(_OutlineWidthID, value);
				// Outline width changes the padding the glyph needs, so the scale ratios are
				// recomputed after every write, as in the other setters that call
				// UpdateShaderRatios.
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}




		public float _OutlineSoftness
		{
			get
			{
				if (_OutlineSoftnessID == 0)
				{
					_OutlineSoftnessID = Shader.PropertyToID("_OutlineSoftness");
				}

				return Material.GetFloat(_OutlineSoftnessID);
			}

			set
			{
				if (_OutlineSoftnessID == 0)
				{
					_OutlineSoftnessID = Shader.PropertyToID("_OutlineSoftness");
				}

				Material.SetFloat(_OutlineSoftnessID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}






		public float _Bevel
		{
			get
			{
				if (_BevelID == 0)
				{
					_BevelID = Shader.PropertyToID("_Bevel");
				}

				return Material.GetFloat(_BevelID);
			}

			set
			{
				if (_BevelID == 0)
				{
					_BevelID = Shader.PropertyToID("_Bevel");
				}

				Material.SetFloat(_BevelID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		/// <summary>
		/// Reads and writes through TextMeshPro's prebuilt ID. ToXML and FromXML do not include
		/// this value, so CopyTo leaves the target's shader flags as they were.
		/// </summary>
		public float _ShaderFlags
		{
			get
			{
				return Material.GetFloat(ShaderUtilities.ID_ShaderFlags);
			}

			set
			{
				Material.SetFloat(ShaderUtilities.ID_ShaderFlags, value);
			}
		}

		public float _BevelOffset
		{
			get
			{
				if (_BevelOffsetID == 0)
				{
					_BevelOffsetID = Shader.PropertyToID("_BevelOffset");
				}

				return Material.GetFloat(_BevelOffsetID);
			}

			set
			{
				if (_BevelOffsetID == 0)
				{
					_BevelOffsetID = Shader.PropertyToID("_BevelOffset");
				}

				Material.SetFloat(_BevelOffsetID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _BevelWidth
		{
			get
			{
				if (_BevelWidthID == 0)
				{
					_BevelWidthID = Shader.PropertyToID("_BevelWidth");
				}

				return Material.GetFloat(_BevelWidthID);
			}

			set
			{
				if (_BevelWidthID == 0)
				{
					_BevelWidthID = Shader.PropertyToID("_BevelWidth");
				}

				Material.SetFloat(_BevelWidthID, value);
			}
		}

		public float _BevelClamp
		{
			get
			{
				if (_BevelClampID == 0)
				{
					_BevelClampID = Shader.PropertyToID("_BevelClamp");
				}

				return Material.GetFloat(_BevelClampID);
			}

			set
			{
				if (_BevelClampID == 0)
				{
					_BevelClampID = Shader.PropertyToID("_BevelClamp");
				}

				Material.SetFloat(_BevelClampID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _BevelRoundness
		{
			get
			{
				if (_BevelRoundnessID == 0)
				{
					_BevelRoundnessID = Shader.PropertyToID("_BevelRoundness");
				}

				return Material.GetFloat(_BevelRoundnessID);
			}

			set
			{
				if (_BevelRoundnessID == 0)
				{
					_BevelRoundnessID = Shader.PropertyToID("_BevelRoundness");
				}

				Material.SetFloat(_BevelRoundnessID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _LightAngle
		{
			get
			{
				if (_LightAngleID == 0)
				{
					_LightAngleID = Shader.PropertyToID("_LightAngle");
				}

				return Material.GetFloat(_LightAngleID);
			}

			set
			{
				if (_LightAngleID == 0)
				{
					_LightAngleID = Shader.PropertyToID("_LightAngle");
				}

				Material.SetFloat(_LightAngleID, value);
			}
		}

		public Color _SpecularColor
		{
			get
			{
				if (_SpecularColorID == 0)
				{
					_SpecularColorID = Shader.PropertyToID("_SpecularColor");
				}

				return Material.GetColor(_SpecularColorID);
			}

			set
			{
				if (_SpecularColorID == 0)
				{
					_SpecularColorID = Shader.PropertyToID("_SpecularColor");
				}

				Material.SetColor(_SpecularColorID, value);
			}
		}

		public float _SpecularPower
		{
			get
			{
				if (_SpecularPowerID == 0)
				{
					_SpecularPowerID = Shader.PropertyToID("_SpecularPower");
				}

				return Material.GetFloat(_SpecularPowerID);
			}

			set
			{
				if (_SpecularPowerID == 0)
				{
					_SpecularPowerID = Shader.PropertyToID("_SpecularPower");
				}

				Material.SetFloat(_SpecularPowerID, value);
			}
		}

		public float _Reflectivity
		{
			get
			{
				if (_ReflectivityID == 0)
				{
					_ReflectivityID = Shader.PropertyToID("_Reflectivity");
				}

				return Material.GetFloat(_ReflectivityID);
			}

			set
			{
				if (_ReflectivityID == 0)
				{
					_ReflectivityID = Shader.PropertyToID("_Reflectivity");
				}

				Material.SetFloat(_ReflectivityID, value);
			}
		}

		public float _Diffuse
		{
			get
			{
				if (_DiffuseID == 0)
				{
					_DiffuseID = Shader.PropertyToID("_Diffuse");
				}

				return Material.GetFloat(_DiffuseID);
			}

			set
			{
				if (_DiffuseID == 0)
				{
					_DiffuseID = Shader.PropertyToID("_Diffuse");
				}

				Material.SetFloat(_DiffuseID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _Ambient
		{
			get
			{
				if (_AmbientID == 0)
				{
					_AmbientID = Shader.PropertyToID("_Ambient");
				}

				return Material.GetFloat(_AmbientID);
			}

			set
			{
				if (_AmbientID == 0)
				{
					_AmbientID = Shader.PropertyToID("_Ambient");
				}

				Material.SetFloat(_AmbientID, value);
			}
		}


		public Texture _BumpMap
		{
			get
			{
				if (_BumpMapID == 0)
				{
					_BumpMapID = Shader.PropertyToID("_BumpMap");
				}

				return Material.GetTexture(_BumpMapID);
			}

			set
			{
				if (_BumpMapID == 0)
				{
					_BumpMapID = Shader.PropertyToID("_BumpMap");
				}

				Material.SetTexture(_BumpMapID, value);
			}
		}

		public float _BumpOutline
		{
			get
			{
				if (_BumpOutlineID == 0)
				{
					_BumpOutlineID = Shader.PropertyToID("_BumpOutline");
				}

				return Material.GetFloat(_BumpOutlineID);
			}

			set
			{
				if (_BumpOutlineID == 0)
				{
					_BumpOutlineID = Shader.PropertyToID("_BumpOutline");
				}

				Material.SetFloat(_BumpOutlineID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _BumpFace
		{
			get
			{
				if (_BumpFaceID == 0)
				{
					_BumpFaceID = Shader.PropertyToID("_BumpFace");
				}

				return Material.GetFloat(_BumpFaceID);
			}

			set
			{
				if (_BumpFaceID == 0)
				{
					_BumpFaceID = Shader.PropertyToID("_BumpFace");
				}

				Material.SetFloat(_BumpFaceID, value);
			}
		}

		public Color _ReflectFaceColor
		{
			get
			{
				if (_ReflectFaceColorID == 0)
				{
					_ReflectFaceColorID = Shader.PropertyToID("_ReflectFaceColor");
				}

				return Material.GetColor(_ReflectFaceColorID);
			}

			set
			{
				if (_ReflectFaceColorID == 0)
				{
					_ReflectFaceColorID = Shader.PropertyToID("_ReflectFaceColor");
				}

				Material.SetColor(_ReflectFaceColorID, value);
			}
		}


		public Color _ReflectOutlineColor
		{
			get
			{
				if (_ReflectOutlineColorID == 0)
				{
					_ReflectOutlineColorID = Shader.PropertyToID("_ReflectOutlineColor");
				}

				return Material.GetColor(_ReflectOutlineColorID);
			}

			set
			{
				if (_ReflectOutlineColorID == 0)
				{
					_ReflectOutlineColorID = Shader.PropertyToID("_ReflectOutlineColor");
				}

				Material.SetColor(_ReflectOutlineColorID, value);
			}
		}


		public Color _UnderlayColor
		{
			get
			{
				if (_UnderlayColorID == 0)
				{
					_UnderlayColorID = Shader.PropertyToID("_UnderlayColor");
				}

				return Material.GetColor(_UnderlayColorID);
			}

			set
			{
				if (_UnderlayColorID == 0)
				{
					_UnderlayColorID = Shader.PropertyToID("_UnderlayColor");
				}

				Material.SetColor(_UnderlayColorID, value);
			}
		}


		public float _UnderlayOffsetX
		{
			get
			{
				if (_UnderlayOffsetXID == 0)
				{
					_UnderlayOffsetXID = Shader.PropertyToID("_UnderlayOffsetX");
				}

				return Material.GetFloat(_UnderlayOffsetXID);
			}

			set
			{
				if (_UnderlayOffsetXID == 0)
				{
					_UnderlayOffsetXID = Shader.PropertyToID("_UnderlayOffsetX");
				}

				Material.SetFloat(_UnderlayOffsetXID, value);
			}
		}


		public float _UnderlayOffsetY
		{
			get
			{
				if (_UnderlayOffsetYID == 0)
				{
					_UnderlayOffsetYID = Shader.PropertyToID("_UnderlayOffsetY");
				}

				return Material.GetFloat(_UnderlayOffsetYID);
			}

			set
			{
				if (_UnderlayOffsetYID == 0)
				{
					_UnderlayOffsetYID = Shader.PropertyToID("_UnderlayOffsetY");
				}

				Material.SetFloat(_UnderlayOffsetYID, value);
			}
		}

		public float _UnderlayDilate
		{
			get
			{
				if (_UnderlayDilateID == 0)
				{
					_UnderlayDilateID = Shader.PropertyToID("_UnderlayDilate");
				}

				return Material.GetFloat(_UnderlayDilateID);
			}

			set
			{
				if (_UnderlayDilateID == 0)
				{
					_UnderlayDilateID = Shader.PropertyToID("_UnderlayDilate");
				}

				Material.SetFloat(_UnderlayDilateID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}

		public float _UnderlaySoftness
		{
			get
			{
				if (_UnderlaySoftnessID == 0)
				{
					_UnderlaySoftnessID = Shader.PropertyToID("_UnderlaySoftness");
				}

				return Material.GetFloat(_UnderlaySoftnessID);
			}

			set
			{
				if (_UnderlaySoftnessID == 0)
				{
					_UnderlaySoftnessID = Shader.PropertyToID("_UnderlaySoftness");
				}

				Material.SetFloat(_UnderlaySoftnessID, value);
				ShaderUtilities.UpdateShaderRatios(Material);
			}
		}


		public Color _GlowColor
		{
			get
			{
				if (_GlowColorID == 0)
				{
					_GlowColorID = Shader.PropertyToID("_GlowColor");
				}

				return Material.GetColor(_GlowColorID);
			}

			set
			{
				if (_GlowColorID == 0)
				{
					_GlowColorID = Shader.PropertyToID("_GlowColor");
				}

				Material.SetColor(_GlowColorID, value);
			}
		}

		public float _GlowOffset
		{
			get
			{
				if (_GlowOffsetID == 0)
				{
					_GlowOffsetID = Shader.PropertyToID("_GlowOffset");
				}

				return Material.GetFloat(_GlowOffsetID);
			}

			set
			{
				if (_GlowOffsetID == 0)
				{
					_GlowOffsetID = Shader.PropertyToID("_GlowOffset");
				}

				Material.SetFloat(_GlowOffsetID, value);
			}
		}

		public float _GlowInner
		{
			get
			{
				if (_GlowInnerID == 0)
				{
					_GlowInnerID = Shader.PropertyToID("_GlowInner");
				}

				return Material.GetFloat(_GlowInnerID);
			}

			set
			{
				if (_GlowInnerID == 0)
				{
					_GlowInnerID = Shader.PropertyToID("_GlowInner");
				}

				Material.SetFloat(_GlowInnerID, value);
			}
		}

		public float _GlowOuter
		{
			get
			{
				if (_GlowOuterID == 0)
				{
					_GlowOuterID = Shader.PropertyToID("_GlowOuter");
				}

				return Material.GetFloat(_GlowOuterID);
			}

			set
			{
				if (_GlowOuterID == 0)
				{
					_GlowOuterID = Shader.PropertyToID("_GlowOuter");
				}

				Material.SetFloat(_GlowOuterID, value);
			}
		}

		public float _GlowPower
		{
			get
			{
				if (_GlowPowerID == 0)
				{
					_GlowPowerID = Shader.PropertyToID("_GlowPower");
				}

				return Material.GetFloat(_GlowPowerID);
			}

			set
			{
				if (_GlowPowerID == 0)
				{
					_GlowPowerID = Shader.PropertyToID("_GlowPower");
				}

				Material.SetFloat(_GlowPowerID, value);
			}
		}

		public float _GradientScale
		{
			get
			{
				if (_GradientScaleID == 0)
				{
					_GradientScaleID = Shader.PropertyToID("_GradientScale");
				}

				return Material.GetFloat(_GradientScaleID);
			}

			set
			{
				if (_GradientScaleID == 0)
				{
					_GradientScaleID = Shader.PropertyToID("_GradientScale");
				}

				Material.SetFloat(_GradientScaleID, value);
			}
		}

		public float _TextureWidth
		{
			get
			{
				if (_TextureWidthID == 0)
				{
					_TextureWidthID = Shader.PropertyToID("_TextureWidth");
				}

				return Material.GetFloat(_TextureWidthID);
			}

			set
			{
				if (_TextureWidthID == 0)
				{
					_TextureWidthID = Shader.PropertyToID("_TextureWidth");
				}

				Material.SetFloat(_TextureWidthID, value);
			}
		}

		public float _TextureHeight
		{
			get
			{
				if (_TextureHeightID == 0)
				{
					_TextureHeightID = Shader.PropertyToID("_TextureHeight");
				}

				return Material.GetFloat(_TextureHeightID);
			}

			set
			{
				if (_TextureHeightID == 0)
				{
					_TextureHeightID = Shader.PropertyToID("_TextureHeight");
				}

				Material.SetFloat(_TextureHeightID, value);
			}
		}

		/// <summary>
		/// The three scale ratios are also written by ShaderUtilities.UpdateShaderRatios, so any
		/// value set here is replaced the next time a ratio-updating setter such as _OutlineWidth
		/// runs.
		/// </summary>
		public float _ScaleRatioA
		{
			get
			{
				if (_ScaleRatioAID == 0)
				{
					_ScaleRatioAID = Shader.PropertyToID("_ScaleRatioA");
				}

				return Material.GetFloat(_ScaleRatioAID);
			}

			set
			{
				if (_ScaleRatioAID == 0)
				{
					_ScaleRatioAID = Shader.PropertyToID("_ScaleRatioA");
				}

				Material.SetFloat(_ScaleRatioAID, value);
			}
		}

		public float _ScaleRatioB
		{
			get
			{
				if (_ScaleRatioBID == 0)
				{
					_ScaleRatioBID = Shader.PropertyToID("_ScaleRatioB");
				}

				return Material.GetFloat(_ScaleRatioBID);
			}

			set
			{
				if (_ScaleRatioBID == 0)
				{
					_ScaleRatioBID = Shader.PropertyToID("_ScaleRatioB");
				}

				Material.SetFloat(_ScaleRatioBID, value);
			}
		}

		public float _ScaleRatioC
		{
			get
			{
				if (_ScaleRatioCID == 0)
				{
					_ScaleRatioCID = Shader.PropertyToID("_ScaleRatioC");
				}

				return Material.GetFloat(_ScaleRatioCID);
			}

			set
			{
				if (_ScaleRatioCID == 0)
				{
					_ScaleRatioCID = Shader.PropertyToID("_ScaleRatioC");
				}

				Material.SetFloat(_ScaleRatioCID, value);
			}
		}

		/// <summary>
		/// Copies by serializing this instance and loading the result into the target. Because the
		/// ID travels in the XML, the target afterwards compares equal to this instance.
		/// </summary>
		public void CopyTo(MaterialFont Material, GameObject GO)
		{
			// GO is passed through to FromXML, which hands it to the texture bank when it rebuilds
			// the three textures.
			Material.FromXML(ToXML(), GO);
		}
		/// <summary>
		/// Writes each property as a child node with a short tag and wraps them all in a MatFont
		/// node. FromXML reads the same tags, so renaming a tag here breaks loading of XML already
		/// saved.
		/// </summary>
		public string ToXML()
		{
			PTW_XML xml = new PTW_XML();

			// The ID is written first and later restored by FromXML, so the identity used by
			// Equals survives the round trip.
			xml.CrearNodo("ID", ID, true);


			// Textures are not embedded: only the ID the photo bank gives for the current face
			// texture is stored, and FromXML turns that ID back into a texture.
			xml.CrearNodo("_FT", SIX2D.BancoFotos.DameIDFoto(_FaceText), true);
			xml.CrearNodo("FSX", _FaceUVSpeedX, true);
			xml.CrearNodo("FSY", _FaceUVSpeedY, true);
			xml.CrearNodo("FC", _FaceColor, true);
			xml.CrearNodo("FD", _FaceDilate, true);

			xml.CrearNodo("OC", _OutlineColor, true);
			xml.CrearNodo("OT", SIX2D.BancoFotos.DameIDFoto(_OutlineTex), true);
			xml.CrearNodo("OSX", _OutlineUVSpeedX, true);
			xml.CrearNodo("OSY", _OutlineUVSpeedY, true);
			xml.CrearNodo("OW", _OutlineWidth, true);
			xml.CrearNodo("OS", _OutlineSoftness, true);


			// The keyword flag is stored next to the values it switches, so a loaded copy turns
			// the same effects on or off.
			xml.CrearNodo("UOn", UNDERLAY_ON, true);
			xml.CrearNodo("Uc", _UnderlayColor, true);
			xml.CrearNodo("UoX", _UnderlayOffsetX, true);
			xml.CrearNodo("UoY", _UnderlayOffsetY, true);
			xml.CrearNodo("Udi", _UnderlayDilate, true);
			xml.CrearNodo("Us", _UnderlaySoftness, true);


			xml.CrearNodo("BOn", BEVEL_ON, true);
			// The single-letter tags from here to Ab belong to the bevel and lighting group: "O"
			// is the bevel offset, not an outline value, and "C" is the bevel clamp.
			xml.CrearNodo("B", _Bevel, true);
			xml.CrearNodo("O", _BevelOffset, true);
			xml.CrearNodo("W", _BevelWidth, true);
			xml.CrearNodo("C", _BevelClamp, true);
			xml.CrearNodo("R", _BevelRoundness, true);
			xml.CrearNodo("A", _LightAngle, true);
			xml.CrearNodo("SC", _SpecularColor, true);
			xml.CrearNodo("SP", _SpecularPower, true);
			xml.CrearNodo("RR", _Reflectivity, true);
			xml.CrearNodo("D", _Diffuse, true);
			xml.CrearNodo("Ab", _Ambient, true);

			// The bump map is stored as a bank ID like the face and outline textures.
			xml.CrearNodo("BM", SIX2D.BancoFotos.DameIDFoto(_BumpMap), true);
			xml.CrearNodo("Bo", _BumpOutline, true);
			xml.CrearNodo("BF", _BumpFace, true);

			xml.CrearNodo("RC", _ReflectFaceColor, true);
			xml.CrearNodo("ROC", _ReflectOutlineColor, true);


			// "GO" here is the glow offset tag and has nothing to do with the GameObject parameter
			// of FromXML.
			xml.CrearNodo("GOn", GLOW_ON, true);
			xml.CrearNodo("GC", _GlowColor, true);
			xml.CrearNodo("GO", _GlowOffset, true);
			xml.CrearNodo("GI", _GlowInner, true);
			xml.CrearNodo("GOt", _GlowOuter, true);
			xml.CrearNodo("GP", _GlowPower, true);

			// The texture size and gradient scale come after the effect groups so that the scale
			// ratios can be written last of all.
			xml.CrearNodo("TW", _TextureWidth, true);
			xml.CrearNodo("TH", _TextureHeight, true);
			xml.CrearNodo("GS", _GradientScale, true);
			xml.CrearNodo("SRA", _ScaleRatioA, true);
			xml.CrearNodo("SRB", _ScaleRatioB, true);
			xml.CrearNodo("SRC", _ScaleRatioC, true);

			// The collected nodes in xml.XML become the body of the MatFont root, and the result
			// is returned as a string.
			string xmlFinal = xml.CrearNodoFinal("MatFont", xml.XML).ToString();

			return xmlFinal;
		}
		/// <summary>
		/// Restores every setting that ToXML writes, in the same group order, onto the current
		/// Material. GO is handed only to the texture bank calls.
		/// </summary>
		public void FromXML(string xml, GameObject GO)
		{
			PTW_XML xml2 = new PTW_XML(xml);

			// Overwrites the identity created at construction, so after loading this instance
			// equals the one the XML came from.
			ID = xml2.Nodo("ID").ToLong();

			// The stored bank ID and GO go to the photo bank, which returns the texture to apply.
			// The string argument differs per slot: FaceText, OutlineText and BumpMap.
			_FaceText = SIX2D.BancoFotos.DameTextura(xml2.Nodo("_FT").ToString(), GO, "FaceText");
			_FaceUVSpeedX = xml2.Nodo("FSX").ToFloat();
			_FaceUVSpeedY = xml2.Nodo("FSY").ToFloat();
			_FaceColor = xml2.Nodo("FC").toColor();
			// This setter and several below call UpdateShaderRatios, which rewrites the scale
			// ratios while the rest of the values are still loading.
			_FaceDilate = xml2.Nodo("FD").ToFloat();


			_OutlineColor = xml2.Nodo("OC").toColor();
			_OutlineTex = SIX2D.BancoFotos.DameTextura(xml2.Nodo("OT").ToString(), GO, "OutlineText");
			_OutlineUVSpeedX = xml2.Nodo("OSX").ToFloat();
			_OutlineUVSpeedY = xml2.Nodo("OSY").ToFloat();
			_OutlineWidth = xml2.Nodo("OW").ToFloat();
			_OutlineSoftness = xml2.Nodo("OS").ToFloat();


			// Each group's keyword is set before its values, mirroring the order in ToXML.
			UNDERLAY_ON = xml2.Nodo("UOn").toBool();
			_UnderlayColor = xml2.Nodo("Uc").toColor();
			_UnderlayOffsetX = xml2.Nodo("UoX").ToFloat();
			_UnderlayOffsetY = xml2.Nodo("UoY").ToFloat();
			_UnderlayDilate = xml2.Nodo("Udi").ToFloat();
			_UnderlaySoftness = xml2.Nodo("Us").ToFloat();


			BEVEL_ON = xml2.Nodo("BOn").toBool();
			_Bevel = xml2.Nodo("B").ToFloat();
			_BevelOffset = xml2.Nodo("O").ToFloat();
			_BevelWidth = xml2.Nodo("W").ToFloat();
			_BevelClamp = xml2.Nodo("C").ToFloat();
			_BevelRoundness = xml2.Nodo("R").ToFloat();
			_LightAngle = xml2.Nodo("A").ToFloat();
			_SpecularColor = xml2.Nodo("SC").toColor();
			_SpecularPower = xml2.Nodo("SP").ToFloat();
			_Reflectivity = xml2.Nodo("RR").ToFloat();
			_Diffuse = xml2.Nodo("D").ToFloat();
			_Ambient = xml2.Nodo("Ab").ToFloat();

			_BumpMap = SIX2D.BancoFotos.DameTextura(xml2.Nodo("BM").ToString(), GO, "BumpMap");
			_BumpOutline = xml2.Nodo("Bo").ToFloat();
			_BumpFace = xml2.Nodo("BF").ToFloat();

			_ReflectFaceColor = xml2.Nodo("RC").toColor();
			_ReflectOutlineColor = xml2.Nodo("ROC").toColor();

			GLOW_ON = xml2.Nodo("GOn").toBool();
			_GlowColor = xml2.Nodo("GC").toColor();
			_GlowOffset = xml2.Nodo("GO").ToFloat();
			_GlowInner = xml2.Nodo("GI").ToFloat();
			_GlowOuter = xml2.Nodo("GOt").ToFloat();
			_GlowPower = xml2.Nodo("GP").ToFloat();

			_TextureWidth = xml2.Nodo("TW").ToFloat();
			_TextureHeight = xml2.Nodo("TH").ToFloat();
			_GradientScale = xml2.Nodo("GS").ToFloat();

			// Restored after every setter that calls UpdateShaderRatios. If these lines ran
			// earlier, a later call such as setting _UnderlaySoftness would recompute the ratios
			// and replace the saved values.
			_ScaleRatioA = xml2.Nodo("SRA").ToFloat();
			_ScaleRatioB = xml2.Nodo("SRB").ToFloat();
			_ScaleRatioC = xml2.Nodo("SRC").ToFloat();

		}



		/// <summary>
		/// Identity is the ID alone: two wrappers around different materials with equal IDs compare
		/// equal, and two around the same material with different IDs do not. Any exception yields
		/// false.
		/// </summary>
		public bool Equals(MaterialFont other)
		{
			try
			{

				// object.Equals does the null test without going through the overloaded ==
				// operator defined below.
				if (object.Equals(other, null))
				{
					return false;
				}
				// E.g. after a.CopyTo(b, go), b.ID equals a.ID, so b.Equals(a) is true.
				return other.ID == this.ID;
			}
			catch
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Wrapped in try/catch like ==; if evaluating the comparison throws, the result is false.
		/// </summary>
		public static bool operator !=(MaterialFont Mat1, MaterialFont Mat2)
		{
			try
			{

				// The result is the negation of the equality operator, which handles null sides.
				return !(Mat1 == Mat2);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Null cases are settled before any member access. Both null gives true, a null left side
		/// with a non-null right gives false, and a non-null left defers to Equals.
		/// </summary>
		public static bool operator ==(MaterialFont Mat1, MaterialFont Mat2)
		{
			try
			{
				// object.Equals is used instead of == so this check does not call this same
				// operator again.
				if (object.Equals(Mat1, null) && object.Equals(Mat2, null))
				{
					return true;
				}
				else if (object.Equals(Mat1, null) && !object.Equals(Mat2, null))
				{
					return false;
				}

				// Reached only with Mat1 non-null. If Mat2 is null, Equals returns false, so new
				// MaterialFont() == null is false.
				return Mat1.Equals(Mat2);
			}
			catch
			{
				return false;
			}
		}

	}
