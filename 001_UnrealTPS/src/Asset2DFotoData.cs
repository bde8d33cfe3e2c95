/*
 * Keeps the saved settings of a photo asset on the 2D canvas and moves them between XML text, this
 * data object and the live Asset2DFoto control. ToXML puts the base asset's XML first and this
 * class's own "Esp" node after it, and wraps both in an "A" node. FromXML_Especifico reads those
 * same short node names back and then pushes every value onto the control through ToControl, so
 * loading also updates what is on screen. FromControl copies in the other direction, from the
 * control's own data object into this one. ToControl fetches the texture by FotoID, sets the
 * fields, and then refreshes and rebuilds the render texture at the stored resolution.
 */
using System.Text;
using Febucci.UI;

using System.Xml.Serialization;
using System;
using TMPro;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using ReadyPlayerMe;

[System.Serializable]
public class Asset2DFotoData : Rect2DAssetData
{
	/// <summary>
	/// Key handed to SIX2D.BancoFotos in ToControl to fetch the texture, and saved as node "IdF".
	/// </summary>
	internal long FotoID;

	AlphaMaskPTW _alphaMask;

	internal TipoResolucion Resolucion = TipoResolucion.Med;
	public AlphaMaskPTW AlphaMask { get { return _alphaMask; } set { _alphaMask = value; } }
	public FiltrosMagicos FiltrosMagicos = new FiltrosMagicos();
	public PhotoshopRealTimeController.BlendShadersPTW_Type TipoCortinilla = PhotoshopRealTimeController.BlendShadersPTW_Type.NoTransition;
	public int FireCortinillaID = 0;
	public float Zoom=0;
    public Color BackGroundColor = Color.black;
    public bool Shadowenabled = false;
    public Vector2 ShadoweffectDistance = new Vector2(5,5);
	public Color ShadoweffectColor = new Color(0,0,0,0.5f);
	public Color BackGroundFotoColor = Color.white;

	/// <summary>
	/// A null rect leaves Objeto and MyRect unset, so the data object can be built before it has a
	/// control.
	/// </summary>
	public Asset2DFotoData(Rect2DAsset rect)
	{		
		if (rect != null)
			{
			Objeto = rect;
			MyRect = rect.MyRect;
			}
	}


	//TO XML

	public override StringBuilder ToXML_Especifico(bool clonado)
		{
		// The node names here must match the ones FromXML_Especifico reads. Enums are written as
		// ints, so reordering their members changes how saved files load. The filters write their
		// own fragment, which is read back from node "FMGs".
		PTW_XML destino = new PTW_XML();				
		destino.CrearNodo("IdF",FotoID);
		destino.CrearNodo("R", (int)Resolucion);
		destino.CrearNodo("AM", (int)AlphaMask);
		destino.XML.Append(FiltrosMagicos.ToXML());
		destino.CrearNodo("TC", (int)TipoCortinilla);
		destino.CrearNodo("Z", Zoom);
		destino.CrearNodo("BC", BackGroundColor);
		destino.CrearNodo("BFC", BackGroundFotoColor);
		destino.CrearNodo("SE", Shadowenabled);
		destino.CrearNodo("SO", ShadoweffectDistance);
		destino.CrearNodo("SC", ShadoweffectColor);
		return destino.CrearNodoFinal("Esp",destino.XML);
	}


	public override StringBuilder ToXML()
	{
		// Uses the asset's own PID as the parent id and writes it as not cloned.
		return ToXML(false,PID);
	}

	public override StringBuilder ToXML(bool clonado, long IDAssetPadre)
		{
		// Base fields come first, then the photo-specific "Esp" node, and both are wrapped in "A".
		PTW_XML destino = new PTW_XML(base.ToXML(clonado, IDAssetPadre));
		destino.XML.Append(ToXML_Especifico(clonado));
		return destino.CrearNodoFinal("A",destino.XML);
		}


	//FROM XML

	public override void FromXML(string xml , Rect2DAsset Objeto)
	{
		PTW_XML PTW_XML = new PTW_XML(xml);
		base.FromXML(xml, Objeto);
	}

	public override void FromXML_Especifico(string xml, Rect2DAsset Objeto)
	{
	  PTW_XML tmp00 = new PTW_XML(xml);
	  FotoID = tmp00.Nodo("IdF").ToLong();
	  Resolucion = (TipoResolucion)tmp00.Nodo("R").ToINT();
	  AlphaMask = (AlphaMaskPTW)tmp00.Nodo("AM").ToINT();
	  FiltrosMagicos.Clear(); FiltrosMagicos.FromXML(tmp00.Nodo("FMGs"));
	  TipoCortinilla = (PhotoshopRealTimeController.BlendShadersPTW_Type)tmp00.Nodo("TC").ToINT();
	  Zoom = tmp00.Nodo("Z").ToFloat();
	  BackGroundColor = tmp00.Nodo("BC").toColor();
	  // Only this node has a default (white), so XML written without "BFC" still loads. The other
	  // nodes are read with no fallback.
	  BackGroundFotoColor = tmp00.Nodo("BFC", "", Color.white.ToString()).toColor();
      Shadowenabled = tmp00.Nodo("SE").toBool();
      ShadoweffectDistance = tmp00.Nodo("SO").toVector2();
      ShadoweffectColor = tmp00.Nodo("SC").toColor();
      // Applying straight to the control means that reading XML also refreshes the visible photo.
      ToControl(Objeto);
   	}

    /// <summary>
    /// A null control does nothing. Values come from the control's Asset2DFotoData, while ToControl
    /// writes several of them (Resolucion, Zoom, shadow) onto control properties instead.
    /// </summary>
    public override void FromControl(Rect2DAsset tmp1)
	{
		if (tmp1 != null)
		{
			base.FromControl(tmp1);					  
			Asset2DFoto tmp = tmp1 as Asset2DFoto;
			FotoID = tmp.Asset2DFotoData.FotoID;
			Resolucion = tmp.Asset2DFotoData.Resolucion;
			AlphaMask = tmp.Asset2DFotoData.AlphaMask;
			FiltrosMagicos = tmp.Asset2DFotoData.FiltrosMagicos;
			TipoCortinilla = tmp.Asset2DFotoData.TipoCortinilla;
			Zoom = tmp.Asset2DFotoData.Zoom;
			Shadowenabled = tmp.Asset2DFotoData.Shadowenabled;
			ShadoweffectDistance = tmp.Asset2DFotoData.ShadoweffectDistance;
			ShadoweffectColor = tmp.Asset2DFotoData.ShadoweffectColor;
			BackGroundColor = tmp.Asset2DFotoData.BackGroundColor;
			BackGroundFotoColor = tmp.Asset2DFotoData.BackGroundFotoColor;
		}

    }




    public override void ToControl(Rect2DAsset tmp1)
		{
		base.ToControl(tmp1);
		Asset2DFoto tmp = tmp1 as Asset2DFoto;
		// The texture is requested first. The control's game object, asset id and name go with the
		// request.
		tmp.Foto = SIX2D.BancoFotos.DameTexturaPTW(FotoID , tmp.gameObject, tmp.Rect2DAssetData.IDAsset, tmp.name);
		tmp.Asset2DFotoData.FotoID = FotoID;
		tmp.Resolucion = Resolucion;
		tmp.Asset2DFotoData.AlphaMask = AlphaMask;
		tmp.Asset2DFotoData.FiltrosMagicos = FiltrosMagicos;
		tmp.TipoCortinilla = TipoCortinilla;							
		tmp.Zoom = Zoom;			
		tmp.Shadowenabled = Shadowenabled;	
		tmp.ShadoweffectDistance = ShadoweffectDistance;	
		tmp.ShadoweffectColor = ShadoweffectColor;
		tmp.FotosFiltros.BackGroundColor = BackGroundColor;
		tmp.BackGroundFotoColor	 = BackGroundFotoColor;					
		// Refresh runs only after every field is set, and the render texture is then rebuilt for
		// the chosen resolution.
		tmp.Refresh();	
		tmp.UpdateRenderTexture(Resolucion);
		}
}
