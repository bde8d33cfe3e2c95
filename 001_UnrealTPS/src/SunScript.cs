// The author's own code, missing from the tree, written from its callers (SunMoonController, CieloPTW,
// TiempoYClimaController): SunScript, where the sun and the moon are for a place (latitude, longitude,
// time zone) at a date and hour. UpdatePTW works out the sun's elevation and azimuth (the usual solar
// declination and equation of time approximations) and turns the sun's transform to shine from there
// (its forward points from the sun to the ground), finds sunrise, solar noon and sunset (as fractions
// of the day and as "HH:mm" texts), places the moon the same way (its geocentric coordinates from
// SunCalcNet), its phase (MoonIluminacion) and whether it is above the horizon (LunaActiva). Without
// a custom time zone the zone is the longitude's (15 degrees an hour). Saved as a "SunScr" node.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

[Serializable]
public class SunScript
{
	/// <summary>La parte iluminada de la luna (Fraction, de 0 a 1) y su fase (Phase: 0 nueva, 0.5 llena).</summary>
	public struct Iluminacion
	{
		public double Fraction;
		public double Phase;
	}

	public double latitude = 40.4;
	public double longitude = -3.7;
	public float TimeZone = 1f;
	public bool isCustomTimezone;
	/// <summary>La hora local, con decimales (13.5 son las 13:30).</summary>
	public float hora = 12f;
	public int Year = 2021;
	public int Month = 6;
	public int Day = 21;

	/// <summary>Salida, mediodía solar y puesta del sol, en fracción del día (0.25 son las 6:00).</summary>
	public double sunrise;
	public double solarNoon;
	public double sunset;
	public string sunriseStr = "";
	public string solarNoonStr = "";
	public string sunsetStr = "";
	public string dayLengthStr = "";
	public string MoonRiseStr = "";
	public string MoonSetStr = "";
	/// <summary>Elevación y acimut del sol y de la luna, en grados (acimut desde el norte, hacia el este).</summary>
	public float ElevacionSol;
	public float AcimutSol;
	public float ElevacionLuna;
	public float AcimutLuna;
	public Iluminacion MoonIluminacion;
	public bool LunaActiva;

	public int Minutos
	{
		get { return Mathf.FloorToInt((hora - Mathf.Floor(hora)) * 60f + 0.0001f); }
	}

	public string HourString
	{
		get { return ToHora(hora / 24.0); }
	}

	/// <summary>La zona horaria que se usa: la puesta, o la de la longitud.</summary>
	public double ZonaHoraria
	{
		get { return isCustomTimezone ? TimeZone : Math.Round(longitude / 15.0); }
	}

	private static string ToHora(double FraccionDia)
	{
		if (double.IsNaN(FraccionDia) || double.IsInfinity(FraccionDia))
			return "--:--";
		double m = FraccionDia * 1440.0;
		m = ((m % 1440.0) + 1440.0) % 1440.0;
		int h = (int)(m / 60.0);
		int min = (int)Math.Round(m - h * 60.0);
		if (min == 60) { min = 0; h = (h + 1) % 24; }
		return h.ToString("00") + ":" + min.ToString("00");
	}

	/// <summary>Qué parte del día (de la salida a la puesta del sol) ha pasado a esa hora, de 0 a 1.</summary>
	public float CalcularDayPorcentaje(float HoraenPorcentaje)
	{
		double largo = sunset - sunrise;
		if (largo <= 0 || double.IsNaN(largo))
			return 0f;
		return Mathf.Clamp01((float)((HoraenPorcentaje - sunrise) / largo));
	}

	private static double Rad(double g) { return g * Math.PI / 180.0; }
	private static double Grad(double r) { return r * 180.0 / Math.PI; }

	/// <summary>Días desde el 1 de enero de 2000 a las 12:00 UTC, para esa hora local.</summary>
	private double DiasJ2000(double HoraLocal)
	{
		DateTime fecha = new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Utc);
		double diasFecha = (fecha - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;
		return diasFecha + (HoraLocal - ZonaHoraria) / 24.0;
	}

	/// <summary>Declinación (rad) y ecuación del tiempo (minutos) del sol ese día a esa hora local.</summary>
	private void Sol(double HoraLocal, out double Declinacion, out double EcuacionTiempo)
	{
		DateTime fecha = new DateTime(Year, Month, Day);
		double g = 2.0 * Math.PI / (DateTime.IsLeapYear(Year) ? 366.0 : 365.0) * (fecha.DayOfYear - 1 + (HoraLocal - ZonaHoraria - 12.0) / 24.0);
		EcuacionTiempo = 229.18 * (0.000075 + 0.001868 * Math.Cos(g) - 0.032077 * Math.Sin(g) - 0.014615 * Math.Cos(2 * g) - 0.040849 * Math.Sin(2 * g));
		Declinacion = 0.006918 - 0.399912 * Math.Cos(g) + 0.070257 * Math.Sin(g) - 0.006758 * Math.Cos(2 * g) + 0.000907 * Math.Sin(2 * g) - 0.002697 * Math.Cos(3 * g) + 0.00148 * Math.Sin(3 * g);
	}

	/// <summary>Elevación y acimut (grados) de un astro de declinación Dec y ángulo horario H (rad).</summary>
	private void Horizontales(double Dec, double H, out double Elevacion, out double Acimut)
	{
		double lat = Rad(latitude);
		double senoAlt = Math.Sin(lat) * Math.Sin(Dec) + Math.Cos(lat) * Math.Cos(Dec) * Math.Cos(H);
		double alt = Math.Asin(Math.Max(-1.0, Math.Min(1.0, senoAlt)));
		double az = Math.Atan2(Math.Sin(H), Math.Cos(H) * Math.Sin(lat) - Math.Tan(Dec) * Math.Cos(lat));
		Elevacion = Grad(alt);
		Acimut = (Grad(az) + 180.0 + 360.0) % 360.0;
	}

	private void Luna(double HoraLocal, out double Elevacion, out double Acimut)
	{
		double d = DiasJ2000(HoraLocal);
		SunCalcNet.Model.GeocentricCoords c = SunCalcNet.Internal.Moon.GetGeocentricCoords(d);
		double sideral = Rad(280.16 + 360.9856235 * d) + Rad(longitude);
		double H = sideral - c.RightAscension;
		Horizontales(c.Declination, H, out Elevacion, out Acimut);
	}

	/// <summary>
	/// Calcula sol y luna para la fecha y hora y gira sus transformadas. false si la fecha no existe
	/// o el lugar no está en la Tierra (latitud más allá de ±90, longitud más allá de ±180): entonces
	/// no cambia nada.
	/// </summary>
	public bool UpdatePTW(Transform Sun, Transform RotacionLuna, Transform MoonRotacionIluminacion)
	{
		if (Month < 1 || Month > 12 || Year < 1 || Day < 1 || Day > DateTime.DaysInMonth(Year, Month))
			return false;
		if (!(Math.Abs(latitude) <= 90.0 && Math.Abs(longitude) <= 180.0))
			return false;
		if (hora < 0f) hora = 0f;
		if (hora >= 24f) hora = 23.99f;

		double dec, eqt;
		Sol(hora, out dec, out eqt);
		double desfase = eqt + 4.0 * longitude - 60.0 * ZonaHoraria;
		double tiempoSolar = hora * 60.0 + desfase;
		double H = Rad(tiempoSolar / 4.0 - 180.0);
		double elev, az;
		Horizontales(dec, H, out elev, out az);
		ElevacionSol = (float)elev;
		AcimutSol = (float)az;
		if (Sun != null)
			Sun.rotation = Quaternion.Euler(ElevacionSol, AcimutSol + 180f, 0f);

		// Salida y puesta: el sol a -0.833° (refracción y radio del disco).
		double lat = Rad(latitude);
		double cosH0 = Math.Cos(Rad(90.833)) / (Math.Cos(lat) * Math.Cos(dec)) - Math.Tan(lat) * Math.Tan(dec);
		solarNoon = (720.0 - 4.0 * longitude - eqt + 60.0 * ZonaHoraria) / 1440.0;
		if (cosH0 >= 1.0)
		{
			sunrise = sunset = solarNoon;          // noche polar
		}
		else if (cosH0 <= -1.0)
		{
			sunrise = solarNoon - 0.5; sunset = solarNoon + 0.5;   // sol de medianoche
		}
		else
		{
			double H0 = Grad(Math.Acos(cosH0));
			sunrise = solarNoon - 4.0 * H0 / 1440.0;
			sunset = solarNoon + 4.0 * H0 / 1440.0;
		}
		sunriseStr = ToHora(sunrise);
		solarNoonStr = ToHora(solarNoon);
		sunsetStr = ToHora(sunset);
		dayLengthStr = ToHora(sunset - sunrise);

		// Luna: posición ahora, salida y puesta del día (cruces del horizonte cada 10 minutos).
		double elevL, azL;
		Luna(hora, out elevL, out azL);
		ElevacionLuna = (float)elevL;
		AcimutLuna = (float)azL;
		LunaActiva = ElevacionLuna > 0f;
		if (RotacionLuna != null)
			RotacionLuna.rotation = Quaternion.Euler(ElevacionLuna, AcimutLuna + 180f, 0f);
		MoonRiseStr = "--:--";
		MoonSetStr = "--:--";
		double previa;
		Luna(0.0, out previa, out azL);
		for (int paso = 1; paso <= 144; paso++)
		{
			double h = paso / 6.0, e;
			Luna(h, out e, out azL);
			if (previa <= 0 && e > 0) MoonRiseStr = ToHora(h / 24.0);
			if (previa > 0 && e <= 0) MoonSetStr = ToHora(h / 24.0);
			previa = e;
		}

		// Fase: mes sinódico desde una luna nueva conocida (6 de enero de 2000, 18:14 UTC).
		double fase = (DiasJ2000(hora) + 2451545.0 - 2451550.26) / 29.530588853;
		fase -= Math.Floor(fase);
		MoonIluminacion.Phase = fase;
		MoonIluminacion.Fraction = (1.0 - Math.Cos(2.0 * Math.PI * fase)) / 2.0;
		if (MoonRotacionIluminacion != null)
			MoonRotacionIluminacion.localEulerAngles = new Vector3(0f, 0f, (float)(fase * 360.0));
		return true;
	}

	public StringBuilder ToXML()
	{
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("Lat", latitude, true);
		XML.CrearNodo("Lon", longitude, true);
		XML.CrearNodo("TZ", TimeZone, true);
		XML.CrearNodo("CTZ", isCustomTimezone, true);
		XML.CrearNodo("H", hora, true);
		XML.CrearNodo("Y", Year, true);
		XML.CrearNodo("M", Month, true);
		XML.CrearNodo("D", Day, true);
		return XML.CrearNodoFinal("SunScr", XML.XML);
	}

	/// <summary>Lee un nodo "SunScr"; lo que falte se queda como estaba.</summary>
	public void FromXML(string xml)
	{
		if (string.IsNullOrEmpty(xml) || xml == "0")
			return;
		PTW_XML XML = new PTW_XML(xml);
		double d;
		string v = Leer(XML, "Lat"); if (v != "" && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) latitude = d;
		v = Leer(XML, "Lon"); if (v != "" && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) longitude = d;
		v = Leer(XML, "TZ"); if (v != "") TimeZone = PTW_XML.ToFloat(v);
		v = Leer(XML, "CTZ"); if (v != "") isCustomTimezone = PTW_XML.buleano(v);
		v = Leer(XML, "H"); if (v != "") hora = PTW_XML.ToFloat(v);
		int n;
		v = Leer(XML, "Y"); if (int.TryParse(v, out n)) Year = n;
		v = Leer(XML, "M"); if (int.TryParse(v, out n)) Month = n;
		v = Leer(XML, "D"); if (int.TryParse(v, out n)) Day = n;
	}

	private static string Leer(PTW_XML XML, string Nodo)
	{
		XML.InitReadPosition();
		return XML.Nodo(Nodo, "", "", true, false, false);
	}
}
