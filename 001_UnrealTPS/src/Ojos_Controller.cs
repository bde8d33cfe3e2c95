/*
 * Panel for a character's eyes, with two draggable pupils and three RGB sliders. Init sets up the
 * sliders and loads the current values through ToFrom. Pupil moves reach the morph through Tokey,
 * and slider changes through ColorCambiado.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ojos_Controller : MonoBehaviour
{

    public RectTransform Content;

    public Ojo_controller Izquierdo;
    public Ojo_controller Derecho;
    public Morph3DPTW Morph3DPTW;
    public Slider Red;
    public Slider Green;
    public Slider Blue;

    public  Color32 IrisColor=Color.white;

    public void Reset_Click()
    {
        Derecho.Valor = Vector3.zero;
        Izquierdo.Valor = Vector3.zero;

        Tokey();
    }

    public void ColorCambiado()
    {
        

        // The sliders hold whole numbers up to 255, so the byte casts keep their values, and alpha
        // is always opaque.
        var col = new Color32((byte)Red.value, (byte)Green.value, (byte)Blue.value,255);

        IrisColor=col;

            Morph3DPTW.PropiedadMorph.IrisColor = col;
            Morph3DPTW.RefresIrisColor();

        Morph3DPTW.ToPathRaiseEvent();
    }
    public void Init(Morph3DPTW Morph3DPTW)
    {
        Red.maxValue = 255f;
        Red.wholeNumbers = true;
        Green.maxValue = 255f;
        Green.wholeNumbers = true;
        Blue.maxValue = 255f;
        Blue.wholeNumbers = true;




        this.Morph3DPTW = Morph3DPTW;
        Izquierdo.Init(this);
        Derecho.Init(this);
        ToFrom();
    }
    public void ToFrom()
    {
        Izquierdo.Valor = Morph3DPTW.PropiedadMorph.MorphOjosPTW.OjoIzquierdo;
        Derecho.Valor = Morph3DPTW.PropiedadMorph.MorphOjosPTW.OjoDerecho;

        var iris = Morph3DPTW.PropiedadMorph.IrisColor;
        Red.value = iris.r;
        Green.value = iris.g;
        Blue.value = iris.b;
       
    }
    /// <summary>
    /// Sends the local positions of both pupils, left first, to the morph.
    /// </summary>
    public void Tokey()
    {
        Morph3DPTW.ResetOjos(Izquierdo.Valor, Derecho.Valor);
    }

}
