/*
 * Drives the scene's sky and lighting from the time of day kept by a SunMoonController. Date or
 * hour changes go through SunMoon first. Colour ranges are then sampled at the day fraction
 * HoraenPorcentaje and pushed into the sun light, RenderSettings ambient values, the skybox
 * material, Aura cameras and volumetric fogs. Init must run before any update, because it sets
 * Sol, MoonLight, SolIntensityMax and SunMoon, which every later step reads. Aura cameras and fogs
 * sit in two lists paired by index, and ToXML and FromXML save and restore everything by node
 * name.
 */
using System;
using System.Collections.Generic;
using Aura2API;
using UIWidgets;
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;
using VolumetricFogAndMist;

[Serializable]
    public class CieloPTW {
        /// <summary>
        /// Per-camera volumetric light settings that UpdateAuras copies into every registered
        /// AuraCamera.
        /// </summary>
        public AuraCameraData                 AuraCameraData      = new AuraCameraData();
        /// <summary>
        /// Fog settings that ToVolumetricFog copies into every registered VolumetricFog.
        /// </summary>
        public FogData                        FogData             = new FogData();
        /// <summary>
        /// Sampled at the day fraction to give the ambient colour, which also becomes the sun
        /// light's colour. SetDate moves its zones Noche, Dia and Noche1 to sunrise, sunset and 1.
        /// </summary>
        public ColorRangePTW                  AmbienteRangoColores;
        /// <summary>
        /// Sampled at the same day fraction to give the Aura global light colour. CrearAmbiente
        /// does not create it, so it must already exist.
        /// </summary>
        public ColorRangePTW                  GlobalLightColor;
        public SunMoonController              SunMoon;
        public Light                          Sol;
        /// <summary>
        /// Set only by Init and driven by UpdateSunMoonIntensity.
        /// </summary>
        Light                                 MoonLight;
        public CieloMassiveCloudsDataPTW      CieloMassiveCloudsDataPTW;
        public Color                          ColorNubes = Color.white;
        public List<SunShafts>                SunShafts           = new List<SunShafts>();
        public List<AuraCamera>               AurasCameras        = new List<AuraCamera>();
        public List<VolumetricFog>            VolumetricFogs      = new List<VolumetricFog>();
        /// <summary>
        /// Default multiplier for the ambient sky colour and sun intensity while indoor lighting is
        /// active; the outdoor one below is used otherwise.
        /// </summary>
        public float                          _ambientSkyColorIntensity_InDoor  = 0.5f;
        public float                          _AmbientSkyColorIntensity_OutDoor = 1;
        /// <summary>
        /// When true, the skybox tint's brightness follows daylight instead of using SkyTint
        /// unchanged.
        /// </summary>
        public bool                           NaturalSkyColor = true;
        /// <summary>
        /// The scene sun's intensity captured in Init. The SunIntensity curve and the indoor or
        /// outdoor multiplier scale this value, so a curve value of 1 outdoors restores the
        /// authored intensity.
        /// </summary>
        float                                 SolIntensityMax;
        
        public float                          SunSize;
        public float                          _SkySaturation;
        float                                 _AtmosphereThickness;

        public float                          AtmosphereThickness {
            get => _AtmosphereThickness;
            // Negative input is clamped, so -0.3 is stored as 0.
            set => _AtmosphereThickness = value < 0 ? 0 : value;
        }

        public Color                          SkyTint;
        internal float                        sunIntensityValue;

        /// <summary>
        /// Tint written to the skybox by Update. In natural mode it keeps SkyTint's hue and
        /// saturation but replaces the HSV value with the day percentage.
        /// </summary>
        public Color                          TintColorWithSunIntensity {
            get {
                if (NaturalSkyColor) {
                    ColorHSV T = new ColorHSV(SkyTint);
                    // DiaPorcentaje 0.5 gives V = 50 after scaling by 100 and converting to int.
                    T.V = (EnviromentPTW.Cielo.SunMoon.DiaPorcentaje * 100).ToInt();

                    return T;
                }


                return SkyTint;

            }
        }

        public Color GroundColor;
        public float Exposure;
        public float                          _StarsDensity;
        public AnimationCurve SunSaturation;
        /// <summary>
        /// SunIntensity and AmbientIntensity are sampled at SunMoon.HoraenPorcentaje in
        /// UpdateSunMoonIntensity.
        /// </summary>
        public AnimationCurve SunIntensity;
        public AnimationCurve MoonIntensity;
        public AnimationCurve AmbientIntensity;
        public AnimationCurve CloudsSaturation;
        public AnimationCurve Clouds_V;
        public AnimationCurve Aura_Extintion;
        public AnimationCurve AmbientColorLerp;
        public AnimationCurve AtmosphereThicknessFunc;
        CameraEvent           cameraEvent;
        bool                  _iluminacioninterior = false;

        public float AmbientSkyColorIntensity_InDoor {
            get => _ambientSkyColorIntensity_InDoor;
            set {

                _ambientSkyColorIntensity_InDoor = value;
                
            }
        }


        public float AmbientSkyColorIntensity_OutDoor {
            get => _AmbientSkyColorIntensity_OutDoor;
            set {

                _AmbientSkyColorIntensity_OutDoor = value;
                
            }
        }

        /// <summary>
        /// Cached ambient colour, refreshed only by UpdateAfterChangeDateorHour. sunColor and
        /// UpdateSunMoonIntensity read this cache, so it must be refreshed before they run.
        /// </summary>
        Color Ambiente_ColorEvaluado;
        /// <summary>
        /// Colour at the end of the Dia zone, refreshed alongside the ambient colour.
        /// </summary>
        Color Ambiente_Sunset_ColorEvaluado;
        public Color sunColor {
            get => Ambiente_ColorEvaluado;
        }
    
        /// <summary>
        ///     Skybox material
        /// </summary>
        public Material Skybox => RenderSettings.skybox;

        /// <summary>
        /// Picks the multiplier for the current indoor or outdoor state and reapplies the light
        /// intensities with it.
        /// </summary>
        public void Update_ambientSkyColorIntensity() {
            if (IluminacionInterior) {
                _ambientSkyColorIntensity = AmbientSkyColorIntensity_InDoor;
            } else {
                _ambientSkyColorIntensity = AmbientSkyColorIntensity_OutDoor;
            }

            UpdateSunMoonIntensity();
        }

        public void UpdateSunMoonIntensity() {
            UpdateSunMoonIntensity(_ambientSkyColorIntensity);
        }

        /// <summary>
        /// Stores the multiplier and scales the sun intensity by both the curve and the multiplier.
        /// For example, a captured maximum of 1.2, a curve value of 0.5 and the indoor multiplier
        /// of 0.5 give a sun intensity of 0.3.
        /// </summary>
        public void UpdateSunMoonIntensity(float ambientSkyColorIntensity) {
            _ambientSkyColorIntensity = ambientSkyColorIntensity;
            sunIntensityValue = SunIntensity.Evaluate(EnviromentPTW.Cielo.SunMoon.HoraenPorcentaje);    
		      Sol.intensity                    = SolIntensityMax * sunIntensityValue * ambientSkyColorIntensity;
		      
		      // The moon light always takes its maximum intensity and is shown only while SunMoon
		      // reports the moon as active.
		      MoonLight.intensity = SunMoon.MoonIntensityMax;
		      
            SunMoon.UpdateMoonSize();

        
		      
		      
		    MoonLight.enabled = SunMoon.LunaActiva;

            // Ambient intensity is the curve value plus the controller's offset, and is not scaled
            // by the indoor or outdoor multiplier.
            RenderSettings.ambientIntensity = AmbientIntensity.Evaluate(EnviromentPTW.Cielo.SunMoon.HoraenPorcentaje) + EnviromentPTW.Cielo.SunMoon.IntensityMultiplierOffset;
		      // The multiplier does darken the ambient sky colour. Indoors at 0.5, a white cached
		      // colour becomes mid grey.
		      Color C= Ambiente_ColorEvaluado * ambientSkyColorIntensity;
		      Sol.color = sunColor;
		      RenderSettings.ambientSkyColor = C;
         
        }

    /// <summary>
    /// Changing the value only starts the controller's indoor or outdoor transition, passing both
    /// multipliers; it does not update _ambientSkyColorIntensity itself. Setting the current value
    /// again does nothing.
    /// </summary>
    public bool IluminacionInterior {
            get {
                return _iluminacioninterior;
            }
            set {
                if (_iluminacioninterior!=value) {
                    _iluminacioninterior                   = value;
                    
                    EnviromentPTW.EnviromentPTW_Controller.IluminacionInteriorAnim(_iluminacioninterior, AmbientSkyColorIntensity_InDoor, AmbientSkyColorIntensity_OutDoor);
                    
                }
            }
        }
        /// <summary>
        ///     Value should be between 0-255
        /// </summary>
        public int                       SunSaturationValue => 255;

        

        public void UpdateGPS() {
            SunMoon.UpdateGPS();
        }

        /// <summary>
        /// Assigning an hour only re-evaluates colours, and only if SunMoon accepts it. SetHora
        /// also runs the full UpdateAll refresh.
        /// </summary>
        public float Hora {
            get { return SunMoon.Hora; }
            set {
                
                if (SunMoon.SetHora(value)) {
                    UpdateAfterChangeDateorHour();
                }

            }
        } 
        
        /// <summary>
        /// Re-samples the ambient and global light ranges at the current day fraction. The Aura
        /// cameras get the new global colour only when the shared Cielo and its AuraCameraData
        /// exist.
        /// </summary>
        void UpdateAfterChangeDateorHour() {
            Ambiente_ColorEvaluado = AmbienteRangoColores.Evaluate(SunMoon.HoraenPorcentaje);
            if (EnviromentPTW.Cielo!=null && EnviromentPTW.Cielo.AuraCameraData!=null)  {
                EnviromentPTW.Cielo.AuraCameraData.GlobalLigthColor =  GlobalLightColor.Evaluate(SunMoon.HoraenPorcentaje);
                EnviromentPTW.Cielo.UpdateTodaslasAuroras();
                

            } 

            // The sunset colour is the ambient range sampled at the end of the Dia zone; if no
            // such zone exists, the previous value is kept.
            RangeColorZona Zona = AmbienteRangoColores.DameZona("Dia");
            if (Zona != null) {
                Ambiente_Sunset_ColorEvaluado =
                    AmbienteRangoColores.Evaluate(Zona.hasta); 
            }



            // Only a main camera that clears to a solid colour gets the ambient colour as its
            // background.
            if (Camera.main != null && Camera.main.clearFlags == CameraClearFlags.SolidColor) {
                Camera.main.backgroundColor = Ambiente_ColorEvaluado;      
            }

        }

        /// <summary>
        /// Returns false, changing nothing else, when SunMoon rejects the hour.
        /// </summary>
        public bool SetHora(float Hora24) {            
            if (SunMoon.SetHora(Hora24)) {
                UpdateAfterChangeDateorHour();
                UpdateAll();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the current hour and changes only the date and location.
        /// </summary>
        public bool SetDate(DateTime value, double latitud, double longitud, float TimeZone, bool isCustomTimezone) 
        {
            float Hora24 = SunMoon.Hora;
            
            return SetDate(value, Hora24, latitud,longitud,TimeZone,isCustomTimezone);
            
        }
        
        /// <summary>
        /// The hour comes from the DateTime itself, so 14:30 gives 14.5.
        /// </summary>
        public bool SetDateInit(DateTime value)
        {
            float Hora24 =  value.Hour + ((float)value.Minute/60);
            return SetDate(value, Hora24);

        }

        

        /// <summary>
        /// 6 hours and 45 minutes give 6.75.
        /// </summary>
        public bool SetDate(DateTime value, int Hora, int Minuto) 
        {
            float Hora24 = Hora +  ((float)Minuto/60);
            return SetDate(value, Hora24);
            
        }

        /// <summary>
        /// Reuses the location and time zone already stored in SunMoon.
        /// </summary>
        public bool SetDate(DateTime value, float Hora24)
        {
            return SetDate(value, Hora24, SunMoon.latitud,SunMoon.longitud,SunMoon.TimeZone,SunMoon.isCustomTimezone);
        }
        
        /// <summary>
        /// Writes the location into SunMoon before asking it to accept the date, so the date is
        /// computed for the new place. The old values are saved first so they can be restored on
        /// rejection.
        /// </summary>
        public bool SetDate(DateTime value, float Hora24, double latitud, double longitud, float TimeZone, bool isCustomTimezone) {
            double _latitud = SunMoon.latitud;
            double _longitud = SunMoon.longitud;
            float _TimeZone = SunMoon.TimeZone;
            
            SunMoon.latitud = latitud;
            SunMoon.longitud = longitud;
            SunMoon.TimeZone = TimeZone;
            SunMoon.isCustomTimezone = isCustomTimezone;
            
            if (SunMoon.SetDate(value, Hora24)) {
                // Colours are sampled before the zones move below, so the new sunrise and sunset
                // boundaries take effect at the next evaluation.
                UpdateAfterChangeDateorHour();

                //MODIFICACION DE COLORES SEGUN SALIDA DEL SOL
                AmbienteRangoColores.ModificarZona("Noche", (float)SunMoon.RotacionSolLuna.sunrise);
                AmbienteRangoColores.ModificarZona("Dia", (float) SunMoon.RotacionSolLuna.sunset);
                // The last night zone always runs to the end of the day fraction.
                AmbienteRangoColores.ModificarZona("Noche1", 1);
                
                // Called after all three zone edits so the range is rebuilt once.
                AmbienteRangoColores.RefreshZonas();
                
                
                GlobalLightColor.ModificarZona("Noche", (float)SunMoon.RotacionSolLuna.sunrise);
                GlobalLightColor.ModificarZona("Dia", (float) SunMoon.RotacionSolLuna.sunset);
                GlobalLightColor.ModificarZona("Noche1", 1);
                GlobalLightColor.RefreshZonas();
                return true;
            } else {
                // On rejection the previous latitude, longitude and time zone come back, and the
                // custom time zone flag is set to false.
                SunMoon.latitud = _latitud;
                SunMoon.longitud= _longitud;
                SunMoon.TimeZone = _TimeZone;
                SunMoon.isCustomTimezone = false;
                
            }
            return false;
        }
        
        
        
        public DateTime GetDate()
        {
            return SunMoon.Date;
        }

        public float HoraenPorcentaje {
            get => SunMoon.HoraenPorcentaje;
            
        }

        /// <summary>
        /// Multiplier last applied by UpdateSunMoonIntensity. The parameterless overload and Update
        /// reuse it.
        /// </summary>
        public float _ambientSkyColorIntensity { get; private set; }

        /// <summary>
        /// Resets both colour ranges and both multipliers to the built-in day and night cycle, then
        /// applies the multipliers.
        /// </summary>
        public void CrearAmbiente() {
            if (AmbienteRangoColores == null) AmbienteRangoColores = new ColorRangePTW();
            AmbienteRangoColores.ClearAll();
            AmbienteRangoColores.Nombre = "Ambient Color (Day/Night Cycle)";
            // Zone boundaries on the 0–1 day fraction: night until 0.33, day until 0.66, night
            // again until 1. SetDate later moves the first two to sunrise and sunset.
            AmbienteRangoColores.AddZona("Noche" , new Color32(8,8,50,255),0.33f,"Nigth (Sunrise)");
            AmbienteRangoColores.AddZona("Dia" , new Color32(255,255,255,255),0.66f,"Day ");
            AmbienteRangoColores.AddZona("Noche1" , new Color32(8,8,50,255),1,"Nigth (Sunset) ");
            // Colour keys are dark blue at both ends and white at 0.5, so midday is brightest.
            AmbienteRangoColores.AddColor(0.00f, new Color32(8,8,50,255));
            AmbienteRangoColores.AddColor(0.5f, new Color32(255,255,255,255));
            AmbienteRangoColores.AddColor(1, new Color32(8,8,50,255));

            
            
            
            GlobalLightColor.ClearAll();
            GlobalLightColor.Nombre = "Ambient Color (Day/Night Cycle)";
            GlobalLightColor.AddZona("Noche" , new Color32(8,8,50,255),0.33f,"Nigth (Sunrise)");
            GlobalLightColor.AddZona("Dia" , new Color32(255,255,255,255),0.66f,"Day ");
            GlobalLightColor.AddZona("Noche1" , new Color32(8,8,50,255),1,"Nigth (Sunset) ");
            GlobalLightColor.AddColor(0.00f, new Color32(8,8,50,255));
            GlobalLightColor.AddColor(0.5f, new Color32(255,255,255,255));
            GlobalLightColor.AddColor(1, new Color32(8,8,50,255));


            AmbientSkyColorIntensity_InDoor = 0.5f;
            AmbientSkyColorIntensity_OutDoor = 1;
            
            // Needs Sol, MoonLight and SunMoon set, which is why Init calls this only after
            // assigning them.
            Update_ambientSkyColorIntensity(); 
	       
        }
        
        
        
        /// <summary>
        /// Must run before any other update. The sun is taken from RenderSettings, and its current
        /// intensity becomes the maximum that later scaling works from.
        /// </summary>
        public void Init(SunMoonController SunMoon, Light Moon, CieloMassiveCloudsController CieloMassivecloudsController) {
            Sol   = RenderSettings.sun;
            SolIntensityMax = Sol.intensity;
            MoonLight = Moon;
            this.SunMoon = SunMoon;
            SunMoon.UpdatePTW();
            // SunMoon is assigned and initialised before CrearAmbiente, because CrearAmbiente ends
            // by applying intensities through it.
            SunMoon.Init(Sol, Moon);
          
            CrearAmbiente();
            
            // Keeps a reference to the cloud controller's data, so later edits here affect the
            // same object the controller uses.
            CieloMassiveCloudsDataPTW = CieloMassivecloudsController.CieloMassiveCloudsData;
            CieloMassivecloudsController.ToData();
        }

        /// <summary>
        /// Copies the live skybox material properties into the fields, overwriting any values set
        /// on the fields since the last Update.
        /// </summary>
        public void FromMaterial() {
            SunSize              = Skybox.GetFloat("_SunSize");
            _SkySaturation        = Skybox.GetFloat("_SkySaturation");
            AtmosphereThickness  = Skybox.GetFloat("_AtmosphereThickness");
            SkyTint              = Skybox.GetColor("_SkyTint");
            
            GroundColor          = Skybox.GetColor("_GroundColor");
            Exposure             = Skybox.GetFloat("_Exposure");
            _StarsDensity         = Skybox.GetFloat("_StarsDensity");
        }

        /// <summary>
        /// Restores the default colour cycle and multipliers, then moves back to a fixed reference
        /// date and hour.
        /// </summary>
        internal void CloseEscena() {
            CrearAmbiente();
            ResetDay();
        }
        
        /// <summary>
        /// The fog takes the current FogData as soon as it is added.
        /// </summary>
        internal void AddVolumetricFog(VolumetricFog VF) {
            VolumetricFogs.Add(VF);
            FogData.ToVolumetricFog(VF);
        }

        /// <summary>
        /// Indexes past the end of the fog list are ignored, because fogs are paired with Aura
        /// cameras by index and there may be fewer fogs.
        /// </summary>
        public void UpdateVolumetricFog(int i) {
            if (i < VolumetricFogs.Count) {
                FogData.ToVolumetricFog(VolumetricFogs[i]);
            }
        }

        

        
        internal void AddAuraCamera(AuraCamera auraCamera) {
            // Instantiating the ScriptableObject gives this camera its own copy of the base
            // settings, so the edits below do not change an asset that other cameras may share.
            auraCamera.frustumSettings.baseSettings = GameObject.Instantiate<AuraBaseSettings>(auraCamera.frustumSettings.baseSettings);
            auraCamera.frustumSettings.baseSettings.useAmbientLighting = true;
            
            auraCamera.frustumSettings.baseSettings.useDensity = true;
            auraCamera.frustumSettings.baseSettings.useScattering = true;
            auraCamera.frustumSettings.baseSettings.useExtinction = true;
            
            auraCamera.frustumSettings.qualitySettings.temporalReprojectionFactor = 0.50f;
            
            AurasCameras.Add(auraCamera);
            // The new camera is last in the list, so Count - 1 is its index.
            UpdateAuras(AurasCameras.Count-1);
        }

        public void UpdateAuras(int i) {
            // A camera runs only when volumetric light is on in AuraCameraData and filters are
            // allowed on the main camera.
            AurasCameras[i].enabled =  AuraCameraData.ApplyVolumetricligth && HelperCache.AplicarFiltrosaCamaraPrincipal;
            
            // Also refreshes the sun's colour from the cached ambient colour.
            Sol.color = sunColor;
            AurasCameras[i].frustumSettings.baseSettings.extinction = AuraCameraData.EffectIntensity;
            AurasCameras[i].frustumSettings.baseSettings.colorStrength = AuraCameraData.GlobalLigthStrength;
            AurasCameras[i].frustumSettings.baseSettings.useColor = AuraCameraData.UseGlobalLigth;
            AurasCameras[i].frustumSettings.baseSettings.color = AuraCameraData.GlobalLigthColor;
            AurasCameras[i].frustumSettings.baseSettings.scattering = AuraCameraData.Scattering;
            AurasCameras[i].frustumSettings.baseSettings.ambientLightingStrength= AuraCameraData.AmbientLigth;
            AurasCameras[i].frustumSettings.baseSettings.density = AuraCameraData.density;
            // Low turns both filters off, Medium uses low denoising and low blur, and Higth uses
            // low denoising with high blur. Any other value leaves the filters as they were.
            switch (AuraCameraData.Aura_Quality) {
                case Aura_Quality.Low:
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableDenoisingFilter = false;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableBlurFilter =false;
                    break;
                case Aura_Quality.Medium:
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableDenoisingFilter = true;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_denoisingFilterRange =DenoisingFilterRange.Low;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableBlurFilter =true;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_blurFilterRange =BlurFilterRange.Low;
                    break;
                case Aura_Quality.Higth:
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableDenoisingFilter = true;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_denoisingFilterRange =DenoisingFilterRange.Low;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_enableBlurFilter =true;
                    AurasCameras[i].frustumSettings.qualitySettings.EXPERIMENTAL_blurFilterRange =BlurFilterRange.High;
                    break;
            }
        }

        public void AurasCamaeraQualitySetting_Update() {

        }
        
        public System.Text.StringBuilder ToXML() {

            // Reads the material first, so the saved skybox values are the ones currently on
            // screen.
            FromMaterial();
            
            var XMLPTW = new PTW_XML();
            XMLPTW.CrearNodo("SunSize",SunSize,true);
            XMLPTW.CrearNodo("_SkySaturation",_SkySaturation,true);
            XMLPTW.CrearNodo("AtmosphereThickness",AtmosphereThickness,true);
            XMLPTW.CrearNodo("Exposure",Exposure,true);
            XMLPTW.CrearNodo("SkyTint",SkyTint,true);
            XMLPTW.CrearNodo("GroundColor",GroundColor,true);
            XMLPTW.CrearNodo("_StarsDensity",_StarsDensity,true);
            XMLPTW.XML.Append(FogData.ToXML());
            XMLPTW.XML.Append(AuraCameraData.ToXML());
            XMLPTW.XML.Append(SunMoon.ToXML());
            XMLPTW.XML.Append(AmbienteRangoColores.ToXML());
            XMLPTW.XML.Append(GlobalLightColor.ToXML());
            // Short node names for the indoor and outdoor multipliers. FromXML reads the same
            // names.
            XMLPTW.CrearNodo("ASKI",AmbientSkyColorIntensity_InDoor,true);
            XMLPTW.CrearNodo("ASKO",AmbientSkyColorIntensity_OutDoor,true);
            XMLPTW.XML.Append(CieloMassiveCloudsDataPTW.ToXML());
            XMLPTW.CrearNodo("NSC",NaturalSkyColor,true);
            return XMLPTW.CrearNodoFinal("CieloPTW",XMLPTW.XML);
        }
        public void FromXML(string xml) {
            // Each field is read by node name, with "0" returned when a node is missing.
            var XMLPTW = new PTW_XML(xml);

            SunSize= XMLPTW.Nodo("SunSize","","0").ToFloat();
            _SkySaturation= XMLPTW.Nodo("_SkySaturation","","0").ToFloat();
            AtmosphereThickness= XMLPTW.Nodo("AtmosphereThickness","","0").ToFloat();
            Exposure= XMLPTW.Nodo("Exposure","","0").ToFloat();
            SkyTint= XMLPTW.Nodo("SkyTint","","0").ToColor();
            GroundColor= XMLPTW.Nodo("GroundColor","","0").ToColor();
            _StarsDensity= XMLPTW.Nodo("_StarsDensity","","0").ToFloat();
            FogData.FromXML(XMLPTW.Nodo("FogData","","0"));
            AuraCameraData.FromXML(XMLPTW.Nodo("AuraCameraData","","0"));
            SunMoon.FromXML(XMLPTW.Nodo("SunMoon","","0"));
            AmbienteRangoColores.FromXML(XMLPTW.Nodo("ColRange","","",true));
            GlobalLightColor.FromXML(XMLPTW.Nodo("ColRange","","",true));
            // Missing multiplier nodes fall back to the same 0.5 and 1 defaults that CrearAmbiente
            // sets.
            AmbientSkyColorIntensity_InDoor = XMLPTW.Nodo("ASKI","","0.5").ToFloat();
            AmbientSkyColorIntensity_OutDoor = XMLPTW.Nodo("ASKO","","1").ToFloat();
            CieloMassiveCloudsDataPTW.FromXML(XMLPTW.Nodo("MClouds","","0"));
            NaturalSkyColor = XMLPTW.Nodo("NSC","","0").toBool();
        }

        /// <summary>
        /// Refreshes the location data before the full update, so colours use the latest sun
        /// position.
        /// </summary>
        public void UpdateAll() {
            UpdateGPS();
            Update();
        }
        
        /// <summary>
        /// Full refresh. Colours are re-sampled first because the sun colour, ambient colour and
        /// Aura colour written later all read the refreshed cache.
        /// </summary>
        public void Update() {
            
            UpdateAfterChangeDateorHour();
            Skybox.SetFloat("_SunSize",SunSize);
            Skybox.SetFloat("_SkySaturation",_SkySaturation);
            Skybox.SetFloat("_AtmosphereThickness",AtmosphereThickness);

            Skybox.SetFloat("_Exposure",Exposure);
            Skybox.SetFloat("_StarsDensity",_StarsDensity);
            // In natural mode the tint brightness follows daylight, as in
            // TintColorWithSunIntensity.
            Skybox.SetColor("_SkyTint",TintColorWithSunIntensity);
            Skybox.SetColor("_GroundColor",GroundColor);
            UpdateTodaslasAuroras();

            // Water render order follows whether the first fog is enabled.
            if (VolumetricFogs.Count > 0) {
                EnviromentPTW.Aguas.UpdateRenderQueueFOG(
                    VolumetricFogs[0].enabled);
            }

            // Reuses the last multiplier rather than re-choosing between indoor and outdoor.
            UpdateSunMoonIntensity();
            // Clouds are updated with the moon size from SunMoon.
            EnviromentPTW.EnviromentPTW_Controller.CieloMassivecloudsController.FromData(SunMoon._MoonSizeSlider);
            
            UpdateProFlare();
        }

        public void UpdateProFlare() {
            
            SunMoon.UpdateProFlare(); 
        }

        /// <summary>
        /// Runs once for each Aura camera. A fog is touched only when one exists at the same index,
        /// so fogs beyond the camera count are left unchanged here.
        /// </summary>
        public void UpdateTodaslasAuroras() {
            int Total = AurasCameras.Count;
            for (int i = 0; i < Total; i++) {
                if (HelperCache.AplicarFiltrosaCamaraPrincipal) {
                    UpdateAuras(i);
                    UpdateVolumetricFog(i);
                } else {
                    AurasCameras[i].enabled = false;
                    if (i<VolumetricFogs.Count) {
                        VolumetricFogs[i].enabled = false;
                    }
                }
            }
        }        
        /// <summary>
        /// Goes through SetDateInit, so the hour is taken from the fixed DateTime.
        /// </summary>
        internal void ResetDay() {
            DateTime d = new DateTime(1974,  9,  22, 10, 37, 0, 0);

            SetDateInit(d);
            
        } 
        /// <summary>
        /// Parenting the flare to the sun transform makes it follow the sun. It is placed at a
        /// fixed offset along the sun transform's negative local z axis.
        /// </summary>
        public void InitProFlareSol(ProFlare proFlare) {
            SunMoon.ProFlare = proFlare;
            proFlare.transform.SetParent(SunMoon.SunTransform);
            proFlare.transform.localPosition = new Vector3(0,0 ,- 18000);
        }


    }
