/*
 * Wraps a Rect2DAsset in a tree node that keeps parent and child links, forwards the ID and ZOrder
 * to the rect's data, serializes itself with its children as nested XML, and reports selection to
 * the editor controller. Parent changes go through PadreAsset, AddHijo and RemoveHjo, which call
 * one another, and the CancelPadreAsset flag stops that recursion. Loading through
 * Canvas2DSIX.Asset2D_FromXML builds the rect through helperPTW.Canvas2DSIX and each child through
 * the same static method, so every loaded node also lands in the global registry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PorralCore;

/// <summary>
/// Este asset simplemente forma parte del árbol de un asset de 2d y ayuda a hacer búsquedas desde las instancias y te da datos de presentación en el UI
/// </summary>
[Serializable]
public class Asset2D : AssetBase
{
	public Rect2DAsset RectAsset2D;
	public long IDPadre { get; internal set; }
	/// <summary>
	/// Read from the rect's Padre, not from IDPadre; 0 means the rect has no parent.
	/// </summary>
	public long PadreID
	{
		get
		{
			if (RectAsset2D.Padre != null)
			{
				return RectAsset2D.Padre.IDAsset;
			}
			return 0;
		}
	}

	//Visible
	public bool Visible { get; internal set; }
	//Link
	public bool Link { get; internal set; }
	//ZOrder
	public override int Zorder { get { return RectAsset2D.Rect2DAssetData.ZOrder; } set { RectAsset2D.Rect2DAssetData.ZOrder = value; } }
	//Bloqueado
	public bool EnabledToModify { get; internal set; }
	//Tipo
	public TipoRect2DAsset Tipo2D
	{
		get
		{
			return RectAsset2D.Rect2DAssetData.TipoRect2DAsset;
		}
	}
	//Su ID
	public override long IDAsset
	{
		set
		{
			RectAsset2D.IDAsset = value;
		}
		get
		{
			return RectAsset2D.IDAsset;
		}
	}
	private Asset2D _Padre;
	public Asset2D PadreAsset
	{
		get
		{
			return _Padre;
		}
		set
		{
			try
			{
				// Returns at once while a change is in progress or the value is unchanged, which
				// ends the cycle where AddHijo sets PadreAsset and RemoveHjo clears it.
				if (CancelPadreAsset == true || _Padre == value)
				{
					return;
				}
				CancelPadreAsset = true;
				if (_Padre != null)
				{
					// Detaches from the old parent first; passing true when the new value is null
					// also makes RemoveHjo detach the rect through SetParent(null).
					_Padre.RemoveHjo(this, (value == null));
				}
				_Padre = value;
				if (_Padre != null)
				{
					IDPadre = _Padre.IDAsset;
					// AddHijo sets PadreAsset back to this node, and that inner call returns at
					// once because the flag is still set.
					_Padre.AddHijo(this);
				}
				else
				{
					IDPadre = 0;
				}
				CancelPadreAsset = false;
			}
			catch (Exception e)
			{
				// Clears the flag on failure so later parent changes are not blocked.
				CancelPadreAsset = false;
				DebugPTW.LogError("Error en PadreAsset: " + e.StackTrace);
			}
		}
	}
	//Hijos del asset 2d
	public List<Asset2D> Hijos = new List<Asset2D>();
	//Esto es usado por la clase que prepara para el editor un asset2d
	public bool IsExpandedinTreeView { get; internal set; }
	//El último hijo que tiene este asset
	public Asset2D UltimoHijo
	{
		get
		{
			if (Hijos != null)
			{
				if (Hijos.Count > 0)
				{
					int qntityHijos = Hijos.Count;
					return Hijos[qntityHijos - 1];
				}
			}
			return null;
		}
	}
	/// <summary>
	/// Builds a new list on each call, depth first: each child is followed by its whole subtree.
	/// Example: children A and B, with C under A, give A, C, B.
	/// </summary>
	public List<Asset2D> Descendencia
	{
		get
		{
			if (Hijos == null || Hijos.Count == 0)
			{
				return new List<Asset2D>();
			}
			List<Asset2D> retorno = new List<Asset2D>();
			int qntityHijos = Hijos.Count;
			for (int i = 0; i < qntityHijos; i++)
			{
				retorno.AddIfnoExist(Hijos[i]);
				List<Asset2D> descendenciaHijo = Hijos[i].Descendencia;
				if (descendenciaHijo != null)
				{
					retorno.AddRange(descendenciaHijo);
				}
			}
			return retorno;
		}
	}

	public string Nombre = "";

	public Asset2D()
	{
		Tipo = TipoAsset.Asset2D;
	}

	/// <summary>
	/// Este siempre te dará su padre pero sin subir de generaciones
	/// </summary>
	internal Asset2D AdanFamiliar
	{
		get
		{
			if (PadreAsset == null)
			{
				return null;
			}
			if (PadreAsset.AdanFamiliar != null)
			{
				return PadreAsset.AdanFamiliar;
			}
			else
			{
				return PadreAsset;
			}
		}
	}

	/// <summary>
	/// Binds this node to its rect and subscribes to the rect's events; the selection events feed
	/// the editor's selection list and the others only log. Each call adds the handlers again.
	/// </summary>
	public void Init(Rect2DAsset Rect2DAsset)
	{
		RectAsset2D = Rect2DAsset;
		Rect2DAsset.AfterDragEvent += Asset_AfterDragEvent;
		Rect2DAsset.AfterSize += Asset_AfterSize;
		Rect2DAsset.AfterSeleccionado += Asset_AfterSeleccionado;
		Rect2DAsset.AfterDeSeleccionado += Rect2DAsset_AfterDeSeleccionado;
		Rect2DAsset.ChangePivot += Asset_ChangePivot;
		Rect2DAsset.ChangePos += Asset_ChangePos;
		Rect2DAsset.ChangeSize += Asset_ChanveSize;
		Rect2DAsset.ChangeRotation += Asset_ChangeRotation;

	}
	/// <summary>
	/// Removes the child from Hijos and from the rect hierarchy and then sorts Hijos; returns
	/// whether the child was in the list.
	/// </summary>
	public bool RemoveHjo(Asset2D AssetHijo, bool PonerPadreaNulo)
	{
		AssetHijo.PadreAsset = null;
		bool quitado = Hijos.Remove(AssetHijo);
		if (quitado)
		{
			RectAsset2D.RemoveHijo(AssetHijo.RectAsset2D);
			Hijos.Sort();
		}
		if (PonerPadreaNulo)
		{
			AssetHijo.SetParent(null);
		}
		return quitado;

	}
	/// <summary>
	/// Copies by serializing in cloning mode and parsing the XML back under the same parent;
	/// Asset2D_FromXML registers the copy and SetParent adds it to the parent's Hijos.
	/// </summary>
	public Asset2D Clone()
	{
		Asset2D asset2D = Canvas2DSIX.Asset2D_FromXML(ToXML(true).ToString(), _Padre);
		if (_Padre != null)
		{
			asset2D.SetParent(_Padre);
		}
		return asset2D;
	}
	/// <summary>
	/// A rect flagged Delete serializes to an empty string, so Canvas2DSIX.ToXML writes nothing for
	/// it.
	/// </summary>
	public override StringBuilder ToXML()
	{
		if (RectAsset2D.Delete == true)
		{
			return new StringBuilder("");
		}
		return ToXML(false, PadreID);
	}
	public StringBuilder ToXML(bool clonado)
	{
		return ToXML(clonado, PadreID);
	}

	/// <summary>
	/// Writes TA, RAD, hs and N--T inside an A2D node, the same tags FromXML reads. The PID is only
	/// passed down to the children and is not written here.
	/// </summary>
	public StringBuilder ToXML(bool clonando, long PID)
	{
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("TA", (int)Tipo, true);
		XML.CrearNodo("RAD", RectAsset2D.Rect2DAssetData.ToXML(clonando), true);
		XML.XML.Append(ToXML_Hijos(clonando, clonando == true ? PID : PadreID));
		XML.CrearNodo("N--T", Nombre, true);
		return XML.CrearNodoFinal("A2D", XML.XML);
	}

	private StringBuilder ToXML_Hijos(bool clonando, long PID)
	{
		PTW_XML XML = new PTW_XML();
		int qntity = Hijos.Count;
		for (int i = 0; i < qntity; i++)
		{
			XML.CrearNodo("h", Hijos[i].ToXML(clonando, PID), true);
		}
		return XML.CrearNodoFinal("hs", XML.XML);
	}
	/// <summary>
	/// Sets _Padre directly instead of using PadreAsset, so IDPadre and the parent's Hijos are not
	/// touched here. The rect is created under the parent's rect before the children are read, so
	/// each child is parsed with this node as its parent.
	/// </summary>
	public void FromXML(string xml, Asset2D Padre)
	{
		PTW_XML XML = new PTW_XML(xml);
		Tipo = (TipoAsset)XML.Nodo("TA", "").ToINT(); ;
		_Padre = Padre;
		Rect2DAsset rect2D = helperPTW.Canvas2DSIX.Asset_FromXML(XML.Nodo("RAD", ""), (Padre != null) ? Padre.RectAsset2D : null);
		Init(rect2D);
		FromXML_Hijos(XML.Nodo("hs", ""));

		Nombre = XML.Nodo("N--T", "", Tipo2D.ToString()); ;
	}

	/// <summary>
	/// Parses nothing when the text is exactly "0"; otherwise it reads one h node ahead and appends
	/// each parsed child until the reader reports EOF.
	/// </summary>
	public void FromXML_Hijos(string xml)
	{
		if (xml != "0")
		{
			PTW_XML XML = new PTW_XML(xml);
			string g = XML.Nodo("h", "");
			while (XML.EOF == false)
			{
				Asset2D asset2D = Canvas2DSIX.Asset2D_FromXML(g, this);
				Hijos.Add(asset2D);
				g = XML.Nodo("h", "");
			}
		}
	}
	private void Asset_ChangeRotation(Rect2DAsset Rect2DAsset)
	{
		DebugPTW.Log("Asset_ChangeRotation NO IMPLEMENTADO!!!");
	}
	private void Asset_ChanveSize(Rect2DAsset Rect2DAsset)
	{
		DebugPTW.Log(" Asset_ChangeRotation NO IMPLEMENTADO!!!");
	}
	private void Asset_ChangePos(Rect2DAsset Rect2DAsset)
	{
		DebugPTW.Log(" Asset_ChangePos NO IMPLEMENTADO!!!");
	}
	private void Asset_ChangePivot(Rect2DAsset Rect2DAsset)
	{
		DebugPTW.Log("Asset_ChangePivot NO IMPLEMENTADO!!!");
	}
	private void Asset_AfterSeleccionado(Rect2DAsset Asset, bool Multiseleccion)
	{
		helperPTW.SIX2D_EditorController.SeleccionadosADD(this, Multiseleccion);
	}
	private void Rect2DAsset_AfterDeSeleccionado(Rect2DAsset Asset)
	{
		helperPTW.SIX2D_EditorController.SeleccionadosRemove(this);
	}
	private void Asset_AfterSize(Rect2DAsset Asset)
	{
		DebugPTW.Log("Asset_AfterSize NO IMPLEMENTADO!!!");
	}

	private void Asset_AfterDragEvent(Rect2DAsset Rect2DAsset)
	{
		DebugPTW.Log("Asset_AfterDragEvent NO IMPLEMENTADO!!!");
	}



	/// <summary>
	/// With a parent it delegates to AddHijo, which links both the rect and PadreAsset; with null
	/// it only detaches the rect, leaving PadreAsset and the old parent's Hijos as they are.
	/// </summary>
	internal void SetParent(Asset2D padre)
	{
		if (padre != null)
		{
			padre.AddHijo(this);
		}
		else
		{
			RectAsset2D.SetParent(null);
		}
	}

	/// <summary>
	/// Ignores children already present. When the child's rect still points at another parent, that
	/// parent drops it through QuitarHijo, which must run before the rect is re-parented because
	/// both checks read PadreID from the rect.
	/// </summary>
	internal override void AddHijo(AssetBase hijo)
	{
		Asset2D h2 = (Asset2D)hijo;
		//Siemre que no estén ya
		if (!Hijos.Contains(h2))
		{
			Hijos.Add(h2);
			if (h2.PadreID != 0 && h2.PadreID != IDAsset)
			{
				helperPTW.Canvas2DSIX.QuitarHijo(h2);
			}
			h2.RectAsset2D.SetParent(RectAsset2D);
			h2.PadreAsset = this;
		}
	}

	/// <summary>
	/// Unlike RemoveHjo, this only edits the Hijos list; the rect and the child's PadreAsset are
	/// left alone.
	/// </summary>
	internal void RemoveHijo(Asset2D hijo2d)
	{
		Hijos.Remove(hijo2d);
	}
	/// <summary>
	/// True only while the PadreAsset setter is running.
	/// </summary>
	public bool CancelPadreAsset { get; private set; }
	internal void Dispose()
	{

	}
	internal void Seleccionar()
	{
		RectAsset2D.Seleccionar();
	}
	internal void SeleccionarObjetoEntero(bool v)
	{
		Seleccionar();
	}

	/// <summary>
	/// Two nodes count as family when they share the same topmost ancestor. Because AdanFamiliar is
	/// null for a root, a root is never family of any node, not even of its own children.
	/// </summary>
	internal bool EsdeMiFamilia(Asset2D PosibleFamiliar)
	{
		Asset2D AdanAsset = PosibleFamiliar.AdanFamiliar;
		Asset2D AdanYo = AdanFamiliar;
		if (AdanAsset == null || AdanYo == null)
		{
			return false;
		}
		return PosibleFamiliar.AdanFamiliar == AdanFamiliar;
	}

	internal bool EsDescendiente(Asset2D asset)
	{
		List<Asset2D> des = Descendencia;
		return des.Contains(asset);
	}

	/// <summary>
	/// Orders by ZOrder ascending, with null sorted before any node.
	/// </summary>
	public int CompareTo(Asset2D that)
	{
		if (that == null)
		{
			return 1;
		}
		if (this.Zorder > that.Zorder)
		{
			return 1;
		}
		if (this.Zorder < that.Zorder)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Compares IDAsset only; other must not be null.
	/// </summary>
	public bool Equals(Asset2D other)
	{
		return this.IDAsset == other.IDAsset;
	}
	public VTreeViewAssetsMeshItem2D VTreeViewAssetsMeshItem { get; internal set; }
	//Indica si este item tiene paths asignados que salen de este asset
	public bool TienePaths { get; internal set; }

	public bool VisiblePathEnMeshMaker { get; internal set; }
}
