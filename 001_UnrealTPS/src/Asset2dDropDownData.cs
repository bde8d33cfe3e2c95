/*
 * Stores which enumeration a dropdown uses and which of its items is selected, written as
 * "idEnumSix" and "sel" in an "Esp" node inside "A". Changing the enumeration ID resets the
 * selection to -1. On load, the enumeration ID is read before the selection so the reset does not
 * wipe the stored selection. ToControl sets the enumeration on the control before selecting,
 * because setting it reloads the control's items.
 */
using PorralCore;
using System.Text;
using UnityEngine;

public class Asset2dDropDownData : Rect2DAssetData
{

    public long idEnumSix
    {
        get
        {
            return _idEnumSix;
        }
        set
        {
            // Only a real change clears the selection. Changing from 5 to 7 sets
            // IdEnumItemSeleccionado to -1, while assigning 7 again keeps it.
            if (_idEnumSix != value)
            {
                _idEnumSix = value;
                IdEnumItemSeleccionado = -1;
            }
        }
    }

    private long _idEnumSix = -1;
    public long IdEnumItemSeleccionado = -1;



    public Asset2dDropDownData(Asset2dDropDown tmp1)
    {
        if (tmp1 != null)
        {
            // bound to its control as Asset2DTextData(rect)/Asset2DFotoData(rect) are, and the control's data while it is read
            // from it: Rect2DAssetData.FromControl (401) reads tmp1.Rect2DAssetData, which the control's Awake sets only after
            Objeto = tmp1; MyRect = tmp1.MyRect; tmp1.Rect2DAssetData = this;
            FromControl(tmp1);
        }
    }


    public override StringBuilder ToXML_Especifico(bool clonado)
    {

        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("idEnumSix", idEnumSix);
        XML.CrearNodo("sel", IdEnumItemSeleccionado);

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
        idEnumSix = XML.Nodo("idEnumSix", "", "0").ToLong();
        // This is read after idEnumSix, whose setter may have just reset the selection to -1.
        IdEnumItemSeleccionado = XML.Nodo("sel", "", "0").ToLong();
        ToControl(Objeto);


    }

    public override void FromControl(Rect2DAsset tmp1)
    {
        if (tmp1 != null)
        {
            base.FromControl(tmp1);
            Asset2dDropDown tmp = (Asset2dDropDown)(tmp1);
            // Only the enumeration ID is copied here. The selected item ID is not read back from
            // the control.
            idEnumSix = tmp.idEnumSix;
        }
    }

    public override void ToControl(Rect2DAsset tmp1)
    {
        base.ToControl(tmp1);
        Asset2dDropDown tmp = (Asset2dDropDown)(tmp1);
        // The enumeration must be set first, because the control's setter reloads the items the
        // selection refers to.
        tmp.idEnumSix = idEnumSix;
        tmp.IdEnumItemSeleccionado = IdEnumItemSeleccionado;        
    }

}
