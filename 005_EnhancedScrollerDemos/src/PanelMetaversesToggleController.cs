/*
 * Turns the ToogleActivo callbacks of two toggle controllers into two argument-free events, and
 * exposes whether the public toggle is on. Awake subscribes to both controllers before switching
 * the public toggle on.
 */
using UnityEngine;

public class PanelMetaversesToggleController : MonoBehaviour
{
    public ToggleMetaverseController PublicMetaversos;

    public ToggleMetaverseController UserMetaversos;

    public delegate void SinArgumentos();

    public event SinArgumentos UserMetaversosSeleccionado;

    public event SinArgumentos PublicMetaversosSeleccionado;

    public bool MetaversosPublicos { get => PublicMetaversos.Toggle.isOn; }

    private void Awake()
    {

        PublicMetaversos.ToogleActivo += PublicMetaversos_ToogleActivo;
        UserMetaversos.ToogleActivo += UserMetaversos_ToogleActivo;

        this.PublicMetaversos.Toggle.isOn =true;

    }

    /// <summary>
    /// Raised for either toggle value, because the bool argument is ignored.
    /// </summary>
    private void UserMetaversos_ToogleActivo(bool value)
    {
        UserMetaversosSeleccionado?.Invoke();
    }

    private void PublicMetaversos_ToogleActivo(bool value)
    {
        PublicMetaversosSeleccionado?.Invoke();
        
    }

}
