/*
 * Switches the rain, lightning and dust objects on and off to match the weather event held in a
 * ClimaPTW. Every path that changes the weather ends in the EventoAtmosferico setter, which
 * compares the event stored in Clima with the requested one. For that reason, loading from XML or
 * adopting another ClimaPTW first puts the previous event back into Clima, so the setter sees a
 * change and updates the objects. UpdateClima sets a force flag that makes the setter apply the
 * event again even when it is unchanged.
 */
using System.Text;
using UnityEngine;

public class LluviaController : MonoBehaviour
{
    public GameObject Suave;
    public GameObject Heavy;
    public GameObject Rayos;
    public GameObject Polvo;

    public TipoEventoAtmosferico EventoAtmosferico {
        get => Clima.EventoAtmosferico;
        set {
            // Without the force flag, setting the current event again does nothing.
            if (!ForzarClima && Clima.EventoAtmosferico == value) return;
            Clima.EventoAtmosferico = value;
            // Everything is switched off first, so an event with no case below leaves all four
            // objects inactive.
            Suave.SetActive(false);
            Heavy.SetActive(false);
            Rayos.SetActive(false);
            Polvo.SetActive(false);
            switch (Clima.EventoAtmosferico) {
                case TipoEventoAtmosferico.lluviaSuave:
                    Suave.SetActive(true);
                    Heavy.SetActive(false);
                    Rayos.SetActive(false);
                    Polvo.SetActive(false);
                    break;
                case TipoEventoAtmosferico.LluviaIntensa:
                    Suave.SetActive(false);
                    Heavy.SetActive(true);
                    Rayos.SetActive(false);
                    Polvo.SetActive(false);
                    break;
                // A storm uses heavy rain and lightning. The great storm also adds light rain and
                // dust.
                case TipoEventoAtmosferico.Tormenta:
                    Suave.SetActive(false);
                    Heavy.SetActive(true);
                    Rayos.SetActive(true);
                    Polvo.SetActive(false);
                    break;
                case TipoEventoAtmosferico.GranTormenta:
                    Suave.SetActive(true);
                    Heavy.SetActive(true);
                    Rayos.SetActive(true);
                    Polvo.SetActive(true);
                    break;
            }
        }
    }

    public ClimaPTW Clima = new ClimaPTW();

    public StringBuilder ToXML() {
        return Clima.ToXML();
    }
    public void FromXML(string xml) {
        // Loading overwrites the event in Clima, so the previous one is put back before the setter
        // runs, letting the setter detect the change.
        var previo = Clima.EventoAtmosferico;
        Clima.FromXML(xml);
        var nuevo = Clima.EventoAtmosferico;
        Clima.EventoAtmosferico = previo;
        EventoAtmosferico = nuevo;
    }
    bool ForzarClima = false;

    public void UpdateClima(bool ForzarClima) {
        this.ForzarClima = ForzarClima;
        FromClima(Clima);
        this.ForzarClima = false;
    }
    /// <summary>
    /// Adopts the given object itself, not a copy, and temporarily writes the previous event into
    /// it so the setter can compare.
    /// </summary>
    public void FromClima(ClimaPTW Clima) {
        var previo = this.Clima.EventoAtmosferico;
        var nuevo = Clima.EventoAtmosferico;
        this.Clima = Clima;
        this.Clima.EventoAtmosferico = previo;
        EventoAtmosferico = nuevo;

        
    }

    public void SetClima(TipoEventoAtmosferico EventoAtmosferico) {
        this.EventoAtmosferico = EventoAtmosferico;
    }
}
