/*
 * Toggles GDOC occlusion culling with the F1 key and shows a panel reflecting its state. Init
 * stores the GDOC, turns culling off and hides the panel. UpdatePTW is not a Unity message, so
 * other code must call it each frame; it flips Activo on F1, then shows either the scanning or the
 * ready indicator, or hides the panel.
 */
using UnityEngine;
using Bearroll;

public class PanelOcclusionCulling : MonoBehaviour
{
    public GDOC GDOC;
    public bool Activo
    {
        get
        {
            return GDOC.enableOcclusionCulling;
        }
        set
        {
            GDOC.enableOcclusionCulling = value;
        }
    }
    public GameObject Escaneando;
    public GameObject ActivoText;
    public void Init(GDOC GDOC)
    {
        this.GDOC = GDOC;
        Activo = false;
        Hide();
    }

    public void UpdatePTW()
    {
       
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // Activo is flipped first, so the branch below sees the new value; Activar or
            // Desactivar then also enable or disable the GDOC component itself.
            Activo = !Activo;
            if (Activo)
            {
                Activar();
            }
            else
            {
                Desactivar();
            }
        }
        if (Activo)
        {
            ToForm();
        }
        else
        {
            Hide();
        }
    }
    public void Activar()
    {
        GDOC.Activar();
        Show();
    }

    public void Desactivar()
    {
        GDOC.Desactivar();
        Hide();
    }
    public void Stop_click()
    {
        Desactivar();
    }
    void ToForm()
    {
       
        // Exactly one of the two indicators is active at a time.
        Escaneando.SetActive(GDOC.Escaneando());
        ActivoText.SetActive(GDOC.Escaneando() == false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
