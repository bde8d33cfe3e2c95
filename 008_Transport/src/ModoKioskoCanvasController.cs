/*
 * Holds a kiosk-mode flag and lazily creates the friends panel under this canvas. Awake registers
 * the instance in HelperNetWork so other code can reach it. When cursor visibility changes, the
 * panel follows the cursor state only while kiosk mode is on.
 */
using UnityEngine;

public class ModoKioskoCanvasController : MonoBehaviour
{
    public PanelAmigosController PanelAmigosPrefab;
    PanelAmigosController _PanelAmigos;
    public PanelAmigosController PanelAmigos
    {
        get
        {
            // The panel is instantiated as a child of this transform on first read, so even the
            // non-kiosk branch below creates it the first time it runs.
            if(_PanelAmigos==null) _PanelAmigos = Instantiate(PanelAmigosPrefab, this.transform);
            return _PanelAmigos;
        }
    }
    public bool ModoKisokoActivo;

    private void Awake()
    {
        HelperNetWork.ModoKioskoCanvasController = this;
    }


    public void EnterPlayMode(bool ModoKioscoActivo)
    {
        this.ModoKisokoActivo = ModoKioscoActivo;
    }

    public void CloseLobby(bool ModoKioscoActivo)
    {
        ModoKisokoActivo = ModoKioscoActivo;
    }
    public void InputPTW_CursorVisibleChange(bool activo)
    {
        if (ModoKisokoActivo)
        {
            this.PanelAmigos.gameObject.SetActive(activo);
        }
        else
        {
            // Outside kiosk mode the panel is forced off whatever activo says.
            PanelAmigos.gameObject.SetActive(false);

        }
    }
}
