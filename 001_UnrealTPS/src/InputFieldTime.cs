/*
 * Combines hour, minute and second input fields into one total number of seconds, and raises it
 * through UnityEvents when a field changes or finishes editing.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Concrete subclass so that an int event can be serialized and wired up in the inspector.
/// </summary>
[Serializable]
public class InputFieldTimeEvent : UnityEvent<int>
{
}

public class InputFieldTime : MonoBehaviour
{
    public InputFieldTimeEvent OnValueChanged;
    public InputFieldTimeEvent OnEndEdit;
    public InputField HorasText;
    public InputField MinutosText;
    public InputField SegundosText;
    public Text Caption;

    /// <summary>
    /// For example, 1, 2 and 3 give 3723 seconds. In the setter, TimeSpan.Hours leaves out whole
    /// days, so 90000 shows as 01:00:00, and a negative value writes unpadded "0".
    /// </summary>
    public int TiempoTotal
    {
        get
        {
            int Horas = HorasText.text.ToINT();
            int Minutos = MinutosText.text.ToINT();
            int Segundos = SegundosText.text.ToINT();
            return (Horas*3600)+(Minutos*60)+ Segundos;
        }

        set {
            if (value >= 0)
            {
               TimeSpan tmp= TimeSpan.FromSeconds(value);
                    HorasText.text =tmp.Hours.ToString("00");
                    MinutosText.text = tmp.Minutes.ToString("00");
                    SegundosText.text = tmp.Seconds.ToString("00");
            }else
            {
                HorasText.text = "0";
                MinutosText.text = "0";
                SegundosText.text = "0";
            }
        }
    }

    public int Segundos
    {
        get
        {
            return SegundosText.text.ToINT();
        }
    }

    public int Minutos
    {
        get
        {
            return MinutosText.text.ToINT();
        }
    }


    public int Horas
    {
        get
        {
            return HorasText.text.ToINT();
        }
    }

    public void ValueChanged()
    {
        OnValueChanged?.Invoke(TiempoTotal);
    }

    public void EndEdit()
    {
        OnEndEdit?.Invoke(TiempoTotal);
    }
}
