/*
 * Keeps a time-and-weather form in step with the shared sky state in EnviromentPTW.Cielo, in both
 * directions. ToForm copies the sky's date, position, time zone and ambient colour range into the
 * widgets. ToEnviroment reads the widgets back through Cielo.SetDate; if SetDate returns false, it
 * restores the fields and shows the error panel, then refreshes the sun and moon labels. Calendar
 * changes, picker edits and drags, the calculate button and the automatic clock in Update all end
 * in ToEnviroment. Three events let listeners react to form loads, calendar or position changes,
 * and every push.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class TiempoYClimaController : MonoBehaviour
{
    public InputField Año;
    public GameObject PanelCalcular;
    public GameObject PanelError;
    /// <summary>
    /// Set by ModificadaLatitud_Longitud while the calculate panel is shown. It is cleared by
    /// Calcular_Click or by the next ToEnviroment call.
    /// </summary>
    bool ModificadaLatitud_LongitudBool = false;


    public Calendar Calendario;

    public delegate void ToPathFormDelegado();
    public event ToPathFormDelegado ToPathCalendarioChange_Event;
    public event ToPathFormDelegado ToForm_Event;
    public event ToPathFormDelegado ToPath_Event;


    public PadreContenedorController PanelPadreExpandido;
    public ColorRangePicker ColorAmbiente;

    public InputField Latitud;
    public InputField Longitud;

    public InputField TimeZone;

    public Toggle isCustomTimezone;

    public Text HoraString;

    public Toggle TiempoAutomatico;

    public Text SunRiseTime;
    public Text SunNoonTime;
    public Text SunSetTime;
    public Text LengthDayTime;
    public Text MoonRise;
    public Text MoonSet;

    /// <summary>
    /// True only inside ToForm, so handlers fired by its widget writes return early in ToEnviroment
    /// instead of pushing half-loaded values back into the sky.
    /// </summary>
    public bool Cargando;
    void Awake()
    {
        // The picker and expand panel come from HelperCache, overwriting any inspector values. The
        // three subscriptions below are removed again in OnDestroy.
        ColorAmbiente = HelperCache.ReferenciasExternas.ColorAmbiente;
        PanelPadreExpandido = HelperCache.ReferenciasExternas.PanelPadreExpandido;

        ColorAmbiente.ValoresModificados += ColorAmbiente_ValoresModificados;
        ColorAmbiente.CursorDrag += ColorAmbiente_CursorDrag;
        ColorAmbiente.ExpandirClick += ColorAmbiente_ExpandirClick;


        Calendario.OnDateChanged.AddListener(Calendario_Change);

    }
    /// <summary>
    /// Mirrors the chosen year into the year field before pushing. The event is raised even while
    /// Cargando makes ToEnviroment return early.
    /// </summary>
    void Calendario_Change(System.DateTime arg0)
    {
        Año.text=(Calendario.Date.Year).ToString();
        ToEnviroment();
        ToPathCalendarioChange_Event?.Invoke();
    }
    void ToEnviroment(System.DateTime arg0)
    {
      ToEnviroment();
    }
    void OnDestroy()
    {
        ColorAmbiente.ValoresModificados -= ColorAmbiente_ValoresModificados;
        ColorAmbiente.CursorDrag -= ColorAmbiente_CursorDrag;
        ColorAmbiente.ExpandirClick -= ColorAmbiente_ExpandirClick;
    }
    public void Init()
    {
        Show();
    }
    public void Show()
    {
        gameObject.SetActive(true);
        ToForm();
    }
    /// <summary>
    /// Toggles the picker between the expanded parent panel and its normal place. The out value
    /// reports the new state.
    /// </summary>
    private void ColorAmbiente_ExpandirClick(out bool Expandido)
    {

        if (!ColorAmbiente.Maximizado)
        {
            PanelPadreExpandido.SetHijo(ColorAmbiente.gameObject, "Minimizar");
            ColorAmbiente.ExpandirA(PanelPadreExpandido.transform);
            Expandido = true;
        }
        else
        {
            PanelPadreExpandido.DelHijo(ColorAmbiente.gameObject);
            ColorAmbiente.Minimizar();
            Expandido = false;
        }
    }
    /// <summary>
    /// Handles a cursor drag by pushing the form values and refreshing the hour text. The tooltip
    /// is left empty.
    /// </summary>
    private void ColorAmbiente_CursorDrag(float porcentaje, out string ToolTipText)
    {
        ToEnviroment();
        HoraString.text = EnviromentPTW.Cielo.SunMoon.HoraString;
        ToolTipText = "";
    }
    /// <summary>
    /// Editing position turns the custom time zone off and locks its field. This stays so until
    /// Calcular_Click or ToEnviroment applies it.
    /// </summary>
    public void ModificadaLatitud_Longitud()
    {
        PanelCalcular.SetActive(true);
        ModificadaLatitud_LongitudBool = true;
        isCustomTimezone.isOn = false;
        TimeZone.interactable = isCustomTimezone.isOn;
    }
    public void Calcular_Click()
    {
        PanelError.SetActive(false); //Por las dudas si hay un error, no hemos querido que se ponga bien y de nuevo modificado la Latitud y Longitud
        PanelCalcular.SetActive(false);
        ModificadaLatitud_LongitudBool = false;
        //Calculo de Timezone
        isCustomTimezone.isOn = false;
        TimeZone.interactable = isCustomTimezone.isOn;
        ToEnviroment();
        ToPathCalendarioChange_Event?.Invoke();
    }
    private void ColorAmbiente_ValoresModificados(string Quesehamodificado)
    {
        ToEnviroment();
    }
    void OnDisable()
    {
        // Detaches the picker from the expanded panel so it does not stay there while this form is
        // inactive.
        PanelPadreExpandido.DelHijo(ColorAmbiente.gameObject);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ToForm()
    {
        Cargando = true;
        HoraString.text = EnviromentPTW.Cielo.SunMoon.HoraString;
        ColorAmbiente.Cursor.value = EnviromentPTW.Cielo.SunMoon.HoraenPorcentaje;
        ColorAmbiente.ZonasEditables = false;
        // When the picker already holds the same range, it is reloaded rather than reassigned.
        if (ColorAmbiente.RangeColors != EnviromentPTW.Cielo.AmbienteRangoColores)
        {
            ColorAmbiente.RangeColors = EnviromentPTW.Cielo.AmbienteRangoColores;
        }else
        {
            ColorAmbiente.Recargar();
        }
        
        
        Latitud.text = EnviromentPTW.Cielo.SunMoon.latitud.ToString();
        Longitud.text = EnviromentPTW.Cielo.SunMoon.longitud.ToString();
        Calendario.Date = EnviromentPTW.Cielo.SunMoon.Date;
        TimeZone.text = EnviromentPTW.Cielo.SunMoon.TimeZone.ToString();
        isCustomTimezone.isOn = EnviromentPTW.Cielo.SunMoon.isCustomTimezone;
        TimeZone.interactable = isCustomTimezone.isOn;
        UpdateInfo();
        ToForm_Event?.Invoke();
        Cargando = false;
    }
    /// <summary>
    /// Fills sample defaults with custom time zone off, then pushes them.
    /// </summary>
    public void Reset()
    {
        Latitud.text = "40";
        Longitud.text = "-2";
        TimeZone.text = "0";
        isCustomTimezone.isOn = false;
        TimeZone.interactable = isCustomTimezone.isOn;
        ToEnviroment();
    }
    public void ToEnviroment()
    {
        if (Cargando) { return; }
        if (ModificadaLatitud_LongitudBool)
        {
            ModificadaLatitud_LongitudBool = false;
            //Calculo de Timezone
            isCustomTimezone.isOn = false;
            TimeZone.interactable = isCustomTimezone.isOn;
        }

        // SetDate receives the text fields parsed with ToFloat. On rejection, every field is
        // rewritten from the sky's current values, so the form never shows values the sky refused.
        if(!EnviromentPTW.Cielo.SetDate(Calendario.Date, Latitud.text.ToFloat(), Longitud.text.ToFloat(), TimeZone.text.ToFloat(), isCustomTimezone.isOn))
        {
            Latitud.text = EnviromentPTW.Cielo.SunMoon.latitud.ToString();
            Longitud.text = EnviromentPTW.Cielo.SunMoon.longitud.ToString();
            TimeZone.text = EnviromentPTW.Cielo.SunMoon.TimeZone.ToString();
            isCustomTimezone.isOn = false;
            TimeZone.interactable = isCustomTimezone.isOn;
            PanelError.SetActive(true);
        }


        HoraString.text = EnviromentPTW.Cielo.SunMoon.HoraString;

        UpdateInfo();
        ToPath_Event?.Invoke();
    }
    public void SetAñoCalendario()
    {
        // DateTime only holds years 1 to 9999, so a year outside that range is replaced by the
        // current one before the date is built.
        if (Año.text.ToINT() > 9999 || Año.text.ToINT() < 1) { Año.text = System.DateTime.Today.Year.ToString(); }

        System.DateTime date = Calendario.Date;
        // The day is clamped to the target month. For example, 29 Feb 2024 moved to 2023 gives
        // DaysInMonth 28, so the result is 28 Feb 2023 instead of an exception.
        date = new System.DateTime(Año.text.ToINT(), date.Month, System.Math.Min(date.Day, System.DateTime.DaysInMonth(Año.text.ToINT(), date.Month)));
        Calendario.Date = date;
    }
    public void Today_click()
    {
        Calendario.Date = System.DateTime.Today;
    }
    public void GPS_Modificado()
    {
    }
    public void UpdateInfo()
    {
        SunRiseTime.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.sunriseStr;
        SunNoonTime.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.solarNoonStr.ToString();
        SunSetTime.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.sunsetStr;
        LengthDayTime.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.dayLengthStr;
        // Rewrites the time-zone field from the sky, showing the zone SetDate settled on.
        TimeZone.text = EnviromentPTW.Cielo.SunMoon.TimeZone.ToString();


        MoonRise.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.MoonRiseStr;
        MoonSet.text = EnviromentPTW.Cielo.SunMoon.RotacionSolLuna.MoonSetStr;


        ColorAmbiente.Refresh(false, false);
    }

    public void CustomTimeZone_click()
    {
        ToEnviroment();
        // After the push, the toggle takes whatever custom time-zone state the sky ended with.
        isCustomTimezone.isOn = EnviromentPTW.Cielo.SunMoon.isCustomTimezone;
        TimeZone.interactable = isCustomTimezone.isOn;
    }
    /// <summary>
    /// Cursor fraction advanced per second of frame time; 0.1 covers the full range in 10 seconds.
    /// </summary>
    public float velocidad = 0.1f;

    public void Update()
    {
        if (TiempoAutomatico.isOn)
        {
            float temp= ColorAmbiente.Cursor.value + (velocidad * Time.deltaTime);
            // Wraps to exactly 0 instead of carrying the excess. For example, 0.98 plus 0.1 × 0.5
            // gives 1.03, so the value becomes 0.
            ColorAmbiente.Cursor.value = (temp<1)? temp:0;
            ToEnviroment();
        }
    }


}
