using System;
using UnityEngine;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif


	public class SunMoonController : MonoBehaviour
	{
		public Transform SunTransform;
        public SunScript	RotacionSolLuna = new SunScript();
		float _HoraenPorcentaje;
		public float HoraenPorcentaje
		{
			get
			{
				return _HoraenPorcentaje;
			}
			set
			{
				_HoraenPorcentaje = value;
			}
		}
		public float DiaPorcentaje;
        public Transform Sun;
        [SerializeField]
        Transform RotacionLuna;
        public SphericalCoordinates SphericalCoordinates;


        private double getDirection(double lat1, double lng1, double lat2, double lng2)
        {
            double PI = 3.1415926535897931;
            var y = Math.Log(Math.Abs(Math.Tan((lat2 / 2) + (PI / 4)) / Math.Tan((lat1 / 2) + (PI / 4))));
            return Math.Round(Math.Atan2(Math.Abs(lng1 - lng2), y).ToDegrees());
        }
        public ProFlare	ProFlare
		{
			set
			{
				LensFlareProPTW.FromFlare(value);
			}
			get
			{
				return  LensFlareProPTW.ProFlare;
			}
		}
		public LensFlareProPTW	LensFlareProPTW = new LensFlareProPTW();
		public FaseLunar[]	FasesLunares;
        public AnimationCurve IntensidadLunar;
		public UnityEngine.UI.Image	MoonImage;
		public UnityEngine.UI.Image MoonImageBlack;

        public Light MoonLigth;
        [HideInInspector]
        public Light SunLigth;
        public AuraPTW SunAuraPTW;
        public Aura2API.AuraLight SunAuraLight;
		float _moonSizeSliderValue = 0.1f;
		public float _MoonSizeSlider
		{
			get
			{
				return _moonSizeSliderValue;
			}
		}
		public float MoonSize
		{
			get
			{			
			return MoonImage.transform.localScale.x;
			}
		}
		public void MoonSizeFromSlider(float value)
		{
			_moonSizeSliderValue=value;
			UpdateMoonSize();
		}
        public void MoonSizeFromCielo(float moonSize)
        {
            _moonSizeSliderValue = moonSize / (EnviromentPTW.CamarasFarView / 750f);
            UpdateMoonSize();
        }
        public void UpdateMoonSize()
        {
            _MoonSize = _MoonSizeSlider * (EnviromentPTW.CamarasFarView / 750f);
            MoonImage.transform.localScale = new Vector3(_MoonSize, _MoonSize, _MoonSize);
			MoonIntensityMax=IntensidadLunar.Evaluate(_faselunar)*_MoonSizeSlider*(MoonAutomaticFase? (float)RotacionSolLuna.MoonIluminacion.Fraction: 1f);
			MoonImageBlack.transform.localScale =MoonImage.transform.localScale;
            UpdateFaseLunar();
        }
		float _MoonSize;
		public Color MoonColor
		{
			set
			{
				MoonLigth.color=value;
				
				UIWidgets.ColorHSV colorHsv = new UIWidgets.ColorHSV(value);
				colorHsv.V=254;
				colorHsv.A=128;
				MoonImage.color=(Color)colorHsv;
			}
			get
			{
				return MoonLigth.color;
			}
		}	
		int _faselunar = 6;
		public int FaseLunar
		{
			set
			{
				_faselunar=value;
			}
			get
			{
				if(MoonAutomaticFase)
					return (int)(RotacionSolLuna.MoonIluminacion.Phase*(FasesLunares.Length-1));
				return _faselunar;
			}
		}
		public bool MoonAutomaticFase=true;

		public void UpdateFaseLunar()
		{
			MoonImage.sprite=FasesLunares[FaseLunar].Imagen;
            MoonImage.transform.localEulerAngles = new Vector3(0, 0, RotacionSolLuna.latitude >=0? 0 :-180);
			MoonIntensityMax=IntensidadLunar.Evaluate(FaseLunar)*_MoonSize;
		}
		public float	Hora
		{
			get
			{
				return RotacionSolLuna.hora;
			}
		}
		public float	Minutos
		{
			get
			{
				return RotacionSolLuna.Minutos;
			}
		}
		public int Year
		{
			set
			{
				RotacionSolLuna.Year = value;
			}
			get
			{
				return RotacionSolLuna.Year;
			}
		}
		public int Month
		{
			set
			{
				RotacionSolLuna.Month=value;
			}
			get
			{
				return RotacionSolLuna.Month;
			}
		}
		public int Day
		{
			set
			{
				RotacionSolLuna.Day=value;
			}
			get
			{
				return RotacionSolLuna.Day;
			}
		}

        public double latitud
        {
            set
            {
                RotacionSolLuna.latitude = value;
            }
            get
            {
                return RotacionSolLuna.latitude;
            }
        }
        public void	UpdateProFlare()
		{
			if(LensFlareProPTW.ToFlare(SunLigth))
				LensFlareProPTW.ProFlare.transform.localPosition=new Vector3(0,0,-20000);
			LensFlareProPTW.ProFlare.useMaxDistance=false;
		}
		public double longitud
		{
			set
			{
				RotacionSolLuna.longitude=value;
			}

			get
			{
				return RotacionSolLuna.longitude;
			}
		}
		public float TimeZone
		{
			set
			{
				RotacionSolLuna.TimeZone =value;
			}
			get
			{
				return RotacionSolLuna.TimeZone;
			}
		}
		public bool isCustomTimezone
		{
			set
			{
				RotacionSolLuna.isCustomTimezone=value;
			}
			get
			{
				return RotacionSolLuna.isCustomTimezone;
			}
		}
		public System.DateTime Date
		{
			set
			{
				RotacionSolLuna.Year			=value.Year;
				RotacionSolLuna.Month			=value.Month;
				RotacionSolLuna.Day				=value.Day;
			}
			get
			{
				return new System.DateTime(RotacionSolLuna.Year,RotacionSolLuna.Month,RotacionSolLuna.Day);
			}
		}
		public bool SetDate(System.DateTime date, float Hora24)
		{
			Date=date;
			return SetHora(Hora24);      
		}
		public Transform MoonRotacionIluminacion;
		[HideInInspector]
		public Transform	MoonTransform;
		void Start () 
		{
			MoonTransform=MoonLigth.transform;
		}
        public Color SunColor;
        public string HoraString;
        public Transform TransformRotation;
		public Transform TransformTraslacion;
		public float MoonIntensityMax;
		void Update () 
		{
			if(Camera.main!=null)
			{
                MoonTransform.localPosition = new Vector3(Camera.main.farClipPlane - 30, 0,0);
                TransformTraslacion.position=new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
        }
		internal bool LunaActiva;
		internal void MoonVisible(bool valor)
		{
			MoonTransform.gameObject.SetActive (valor);
		}
		internal void UpdatePTW()
		{
			MoonColor=MoonColor;			
			UpdateMoonSize();
			if(UpdateGPS())
				FaseLunar=FaseLunar;            
		}
		internal float TimeNormalizado_Menos1_1_ClicloNocheDia;
		internal Color AmbientColor;
		public System.Text.StringBuilder ToXML()
		{
			PTW_XML	Xml = new PTW_XML ();
            Xml.CrearNodo("Faselunar", FaseLunar, true);
			Xml.CrearNodo("MoonColor", MoonColor, true);
			Xml.CrearNodo("MoonSize", _MoonSizeSlider, true);
			Xml.CrearNodo("_suncolor", SunColor, true);
			Xml.CrearNodo("AuraEnabled", AuraEnabled, true);
            Xml.CrearNodo("MoonAutomatic",MoonAutomaticFase, true);
            Xml.XML.Append(RotacionSolLuna.ToXML());
            Xml.XML.Append(SunAuraPTW.ToXML());
            Xml.XML.Append(MoonAuraPTW.ToXML());
            Xml.XML.Append(LensFlareProPTW.ToXML());
            Xml.CrearNodo("IntensityMultiplierOffset", IntensityMultiplierOffset, true);
            return Xml.CrearNodoFinal ("SunMoon", Xml.XML);			
		}
		public void FromXML(string xml)
		{
			PTW_XML	Xml = new PTW_XML (xml);
			FaseLunar=Xml.Nodo("Faselunar","","0", true, false, false).ToINT();
			MoonColor=Xml.Nodo("MoonColor","","0", true, false, false).ToColor();            
            MoonSizeFromSlider(Xml.Nodo("MoonSize","","0", true, false, false).ToFloat());
			SunColor=Xml.Nodo("_suncolor","","0", true, false, false).ToColor();
			AuraEnabled=Xml.Nodo("AuraEnabled","","0", true, false, false).ToBool();
            MoonAutomaticFase = Xml.Nodo("MoonAutomatic", "", "0", true, false, false).ToBool();
            RotacionSolLuna.FromXML(Xml.Nodo("SunScr", "", "0", true, false, false));
			SunAuraPTW.FromXML(Xml.Nodo("APTW", "", "0", true, false, false));
            MoonAuraPTW.FromXML(Xml.Nodo("APTW", "", "0", true, false, false));
			LensFlareProPTW.FromXML(Xml.Nodo("LPF", "", "", true, false, false));
            IntensityMultiplierOffset = Xml.Nodo("IntensityMultiplierOffset", "", "0", true, false, false).ToFloat();
            UpdateGPS();
		}
		void Awake()
		{
			SphericalCoordinates=new SphericalCoordinates(500f,0f,0f,1.0f,500f,0f,2 * Mathf.PI,0f,Mathf.PI/ 3);
		}
		public bool AuraEnabled = true;
        public float IntensityMultiplierOffset;
        public bool UpdateGPS()
		{
            if (!RotacionSolLuna.UpdatePTW(Sun, RotacionLuna, MoonRotacionIluminacion))
            {
                return false;
            }
            LunaActiva = RotacionSolLuna.LunaActiva;

			HoraenPorcentaje=RotacionSolLuna.hora*(1.0f/24.0f);
			DiaPorcentaje=RotacionSolLuna.CalcularDayPorcentaje(HoraenPorcentaje);
			HoraString=RotacionSolLuna.HourString;

            EnviromentPTW.Cielo.UpdateSunMoonIntensity();
            if (MoonAuraPTW == null)
            {
                MoonAuraPTW = new AuraPTW();
            }
            MoonAuraPTW.Aplicar(MoonAuraLight, LightType.Directional);
            if (SunAuraPTW == null)
            {
                SunAuraPTW = new AuraPTW();
            }
            SunAuraPTW.Aplicar(SunAuraLight, LightType.Directional);

            return true;
        }
		public AuraPTW MoonAuraPTW;
		public Aura2API.AuraLight MoonAuraLight;
		internal bool	SetHora(float value)
		{
			if(value>=24)value=23.99f;
            RotacionSolLuna.hora=value;
            return UpdateGPS();
        }
        internal void Init(Light sol, Light moon)
        {
            SunLigth = sol;
            MoonLigth = moon;
            SunAuraPTW = new AuraPTW();
            SunAuraLight = sol.GetComponentInChildren<Aura2API.AuraLight>();
            SunAuraPTW.Sistema = true;

            MoonAuraPTW = new AuraPTW();
            MoonAuraLight = moon.GetComponentInChildren<Aura2API.AuraLight>();
            MoonAuraPTW.Sistema = true;
        }
    }
