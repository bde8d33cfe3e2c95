/*
 * Holds a button's saved state: label text, label color and the Button's ColorBlock. The
 * constructor binds it to the control and reads the control's current values into the fields.
 * ToXML wraps the base rect XML and an "Esp" node in "A". FromXML_Especifico reads the same three
 * nodes and applies them at once with ToControl.
 */
using PorralCore;
using System.Text;
using UnityEngine;
using UnityEngine.UI;





public class Asset2dBotonData : Rect2DAssetData
{
    public string Texto = "Button";
    public Color TextColor;
    public ColorBlock Colors;

    public Asset2dBotonData(Asset2dBoton tmp1)
    {
        if (tmp1 != null)
        {
            // bound to its control as Asset2DTextData(rect)/Asset2DFotoData(rect) are, and the control's data while it is read
            // from it: Rect2DAssetData.FromControl (401) reads tmp1.Rect2DAssetData, which the control's Awake sets only after
            Objeto = tmp1; MyRect = tmp1.MyRect; tmp1.Rect2DAssetData = this;
            // This reads the label text, label color and button colors as they are when the data
            // is created.
            FromControl(tmp1);
        }
    }

    public override StringBuilder ToXML_Especifico(bool clonado)
    {

        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("T--T", Texto);
        XML.CrearNodo("TC", TextColor);
        XML.CrearNodo("BCs", Colors.ToXML());
        //No incluye la conversion del asset Base de ThisRecptController
        return XML.CrearNodoFinal("Esp", XML.XML);
    }

    public override StringBuilder ToXML()
    {
        return ToXML(false, PID);
    }

    public override StringBuilder ToXML(bool clonado, long IDAssetPadre)
    {
        PTW_XML XML1 = new PTW_XML(base.ToXML(clonado, IDAssetPadre));
        XML1.XML.Append(ToXML_Especifico(clonado));
        return XML1.CrearNodoFinal("A", XML1.XML);
    }

    public override void FromXML(string xml, Rect2DAsset Objeto)
    {
        PTW_XML XML = new PTW_XML(xml);

        base.FromXML(xml, Objeto);
    }

    public override void FromXML_Especifico(string xml, Rect2DAsset Objeto)
    {
        PTW_XML XML = new PTW_XML(xml);
        // A missing text node falls back to "Button", the same as the field's default.
        Texto = XML.Nodo("T--T", "", "Button");
        TextColor = XML.Nodo("TC", "", "0").ToColor();
        Colors.FromXML(XML.Nodo("BCs", "", "0"));
        ToControl(Objeto);


    }

    public override void FromControl(Rect2DAsset tmp1)
    {
        if (tmp1 != null)
        {
            base.FromControl(tmp1);
            // The cast throws if the control is not an Asset2dBoton.
            Asset2dBoton tmp = (Asset2dBoton)(tmp1);

            Texto = tmp.Label.text;
            Colors = tmp.Boton.colors;
            TextColor = tmp.Label.color;
        }
    }

    public override void ToControl(Rect2DAsset tmp1)
    {
        // Base rect properties are applied before the label and colors.
        base.ToControl(tmp1);
        Asset2dBoton tmp = (Asset2dBoton)(tmp1);
        tmp.Label.text = Texto;
        tmp.Boton.colors = Colors;
        tmp.Label.color = TextColor;
    }
}
