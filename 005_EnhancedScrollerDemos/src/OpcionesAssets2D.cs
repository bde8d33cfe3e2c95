/*
 * Adds the photo, text, button and dropdown option panels to the shared 2D canvas controller's
 * FormulariosOpciones list during Awake. Canvas2D reads SIX2D.Canvas2D on every access.
 */
using UnityEngine;

public class OpcionesAssets2D : MonoBehaviour
{
    public OpcionesFoto2DController OpcionesFoto;
    public OpcionesTexto2DController OpcionesTexto;
    public OpcionesBoton2dController OpcionesBoton;
    public OpcionesDropDownController OpcionesDropDown;
    public Canvas2DController Canvas2D
    {
        get { return SIX2D.Canvas2D; }
    }
    public void Awake()
    {
        Canvas2D.FormulariosOpciones.Add(OpcionesFoto.gameObject);
        Canvas2D.FormulariosOpciones.Add(OpcionesTexto.gameObject);
        Canvas2D.FormulariosOpciones.Add(OpcionesBoton.gameObject);
        Canvas2D.FormulariosOpciones.Add(OpcionesDropDown.gameObject);
    }
}
