/*
 * Holds the data for one store asset and links it to the grid cell that shows it. Setting
 * EsDirectorio, directorio or Textura forwards to that cell, when one is attached, through
 * Boton.EsDirectorio or PonerIcono. Two static flags coordinate texture loading across all cells.
 * The class also copies itself with Clone, resets with Clear, writes a purchase line with ToXML
 * and reads star counts with ValoracionFromXML. DirTreeItem is a small name, id and parent record
 * with its own XML form.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TileAssetStore  
{
	/// <summary>
	/// Shared by every tile. CargandoTextura allows only one texture download at a time, and
	/// CancelCargandoTextura tells waiting loads to give up.
	/// </summary>
	public static bool CargandoTextura;
	public static bool CancelCargandoTextura;

	public string Name = "";
	public string idassetDB = "";
	public string directoriopadre = "";

	private bool _Esdirectorio=false;
	/// <summary>
	/// Also pushes the value to the attached cell, if any.
	/// </summary>
	public bool EsDirectorio
	{
		get{
			return _Esdirectorio;
		}
		set{
			_Esdirectorio = value;
			if (Boton!=null)
			{
				Boton.EsDirectorio=value;
			}
		}
	}
	public string _directorio = "";

	/// <summary>
	/// Any value other than "0" marks a directory. Even "" does, so setting "" makes EsDirectorio
	/// true.
	/// </summary>
	public string directorio
	{
		get{
			return _directorio;
		}
		set{
			_directorio=value;
			if (value!="0")
			{
				EsDirectorio=true;
			}else
			{
				EsDirectorio=false;
			}
		}
	}
	public string FechaCompra = "";

	/// <summary>
	/// Write-only: the texture goes straight to the cell's PonerIcono. When no cell is attached, it
	/// is discarded.
	/// </summary>
	[SerializeField]
	public Texture2D Textura
	{
		set {
			if (Boton==null)
			{
				return;
			}
			if (value!=null)
			{				
				Boton.PonerIcono(value);
			}else
			{				
				Boton.PonerIcono(null);	
			}
		}
	}

	public string path = "";
	public float preciopesetas = 0;
	public float preciodiamantes = 0;
	private float _valoracion = 0;
	public string texto = "";
	public string NombreTextura = "";
	public long texturabytes = 0;
	public string NombreFichero = "";
	public string Publicador = "";
	public int descuento = 0;

	public TipoMoneda Moneda = TipoMoneda.Pesetas;
	public int[] Estrellas = new int[5];
	public MMtype mm = MMtype.Atomico;
	public TipoGameObject TipoGameObject = TipoGameObject.Prefab;
	public Sprite Sprite = null;
	public CasillaAssetController _Boton = null;

	/// <summary>
	/// The enum values are -1 for purchased, 0 for pending and 1 for not purchased.
	/// </summary>
	public enum EstadoCompra { Comprado = -1, PendienteCompra=0,NoComprado = 1 }
	public EstadoCompra comprado = EstadoCompra.NoComprado;
	public string fechadeseo = "";


	public int NumeroValoraciones = 0;
	public string FechaValoracion = "";
	public string idDirectorioPadre = "";
	internal string Titulo="";

	public bool VotacionesIdiomaUsuario = false;
	public long numeroAssets=0;
	

	public TileAssetStore()
	{
		path = "";
		preciopesetas = 0;
		preciodiamantes = 0;
		_valoracion = 0;
		texto = "";
		NombreTextura = "";
		texturabytes = 0;
		NombreFichero = "";
		Publicador = "";
		descuento = 0;
		Sprite = null;
		_Boton = null;
		NumeroValoraciones = 0;
		FechaValoracion = "";
		idDirectorioPadre = "";
		Titulo = "";
		VotacionesIdiomaUsuario = false;
		numeroAssets=0;
        texturabytes = 0;
        comprado = EstadoCompra.NoComprado;
        NumeroValoraciones = 0;
        texto = "";
        NombreTextura = "";
        _Boton		= null;
        fechadeseo	= "";
        numeroAssets = 0;
        TipoGameObject=TipoGameObject.Prefab;
	}

	public float valoracion
	{
		get
		{
			return _valoracion;
		}
		set { _valoracion = value; }
	}


	/// <summary>
	/// Estrellas and the cell reference are shared with the clone, not duplicated. Assigning
	/// EsDirectorio through its setter also pushes the flag to that shared cell.
	/// </summary>
	public TileAssetStore Clone()
	{
		TileAssetStore assetstore = new TileAssetStore();
		assetstore.Moneda				= this.Moneda							;
		assetstore.Estrellas			= this.Estrellas						;
		assetstore.mm					= this.mm								;
		assetstore.Name					= this.Name								;
		assetstore.idassetDB			= this.idassetDB						;
		assetstore.directoriopadre		= this.directoriopadre					;
		assetstore._directorio			= this._directorio						;
		assetstore.FechaCompra			= this.FechaCompra						;
		assetstore.path					= this.path								;
		assetstore.preciopesetas		= this.preciopesetas					;
		assetstore.preciodiamantes		= this.preciodiamantes					;
		assetstore._valoracion			= this._valoracion						;
		assetstore.texto				= this.texto							;
		assetstore.NombreTextura		= this.NombreTextura					;
		assetstore.texturabytes			= this.texturabytes						;
		assetstore.NombreFichero		= this.NombreFichero					;
		assetstore.Publicador			= this.Publicador						;
		assetstore.descuento			= this.descuento						;
		assetstore.Sprite				= this.Sprite							;
		assetstore._Boton				= this._Boton							;
		assetstore.NumeroValoraciones	= this.NumeroValoraciones				;
		assetstore.FechaValoracion		= this.FechaValoracion					;
		assetstore.idDirectorioPadre	= this.idDirectorioPadre				;
		assetstore.Titulo				= this.Titulo							;
		assetstore.VotacionesIdiomaUsuario= this.VotacionesIdiomaUsuario		;
		assetstore.numeroAssets			= this.numeroAssets						;		
        assetstore.texturabytes			= this.texturabytes						;
        assetstore.comprado				= this.comprado							;
        assetstore.fechadeseo			= this.fechadeseo						;
        assetstore.EsDirectorio         = this._Esdirectorio                     ;
		assetstore.TipoGameObject		= this.TipoGameObject					;
		return assetstore;
	}

	/// <summary>
	/// Boton is cleared first, so the following Textura assignments reach no cell. Setting
	/// directorio to "" sets EsDirectorio to true, and the later line sets it back to false.
	/// </summary>
	public void Clear()
	{
		Name ="";
		idassetDB = "";
		directoriopadre = "";
		directorio = "";
		path = "";
		preciopesetas = 0;
		valoracion = 0;
		texto = "";
		NombreTextura = "";
		Boton = null;	
		Textura=null;
		Textura = new Texture2D (64, 64);
		Publicador = "";
		descuento = 0;
		EsDirectorio = false;
		FechaCompra = "";
        TipoGameObject = TipoGameObject.Prefab;
	}

	/// <summary>
	/// Writes the id, the currency code and the price for that currency, cast to int; for example
	/// 9.99 becomes 9. For any other currency, no price node is written.
	/// </summary>
	public StringBuilder ToXML()
	{
		PTW_XML XML=new PTW_XML();

		XML.CrearNodo("idasset",idassetDB);
		XML.CrearNodo("TM",(int)Moneda);
		switch (Moneda) {
			case TipoMoneda.Pesetas:
				XML.CrearNodo("P",(int)preciopesetas);
				break;
			case TipoMoneda.Diamantes:
				XML.CrearNodo ("P", (int)preciodiamantes);
				break;
		}

		return XML.CrearNodoFinal("Tile",XML.XML);
	}

	internal void ValoracionFromXML(string xml)
	{
		PTW_XML XML = new PTW_XML(xml);
		Estrellas[0] = XML.ToINT16(XML.Nodo("e1", "", "0"));
		Estrellas[1] = XML.ToINT16(XML.Nodo("e2", "", "0"));
		Estrellas[2] = XML.ToINT16(XML.Nodo("e3", "", "0"));
		Estrellas[3] = XML.ToINT16(XML.Nodo("e4", "", "0"));
		Estrellas[4] = XML.ToINT16(XML.Nodo("e5", "", "0"));
		// The rating count is the sum of the five star counts; for example 3, 0, 1, 0 and 6 give
		// 10.
		NumeroValoraciones = Estrellas[0] + Estrellas[1] + Estrellas[2] + Estrellas[3] + Estrellas[4];
		valoracion = XML.ToFloat(XML.Nodo("valoracion", "", "0"));
	}

    /// <summary>
    /// Copies only the name, id and parent id; other fields keep their values.
    /// </summary>
    internal void FromDirTreeItem(DirTreeItem dirTreeItem)
    {
		Name = dirTreeItem.nombre;
		idassetDB = dirTreeItem.idasset;
		idDirectorioPadre = dirTreeItem.idDirectorioPadre;
    }

	internal void fromAssetInventario(Inventario.AssetInventario tile,string idDirectorioPadre1)
	{
		Name				=	tile.NombreAssetPublico		;
		idassetDB			=	tile.IDAssetDB				;
		idDirectorioPadre = idDirectorioPadre1;
	}

	/// <summary>
	/// Returns the same backing field as Boton.
	/// </summary>
	public CasillaAssetController CasillaAssetController
	{
		get
		{
			return _Boton;
		}
	}

	public CasillaAssetController Boton{
		get {
			return _Boton;
		}
		set {
			_Boton = value;
		}
	}
}

/// <summary>
/// Stores a directory entry as name, id and parent id. FromXML reads the "n", "ida" and "iddp"
/// nodes, and ToXML writes them inside a "dir" node.
/// </summary>
public class DirTreeItem
{
	 public string nombre;
	 public string idasset;
	 public string idDirectorioPadre;
	 public void FromXML(string xml)
	{
		var XML = new PTW_XML();
		XML.XML=new StringBuilder(xml);
		nombre = XML.Nodo("n", "", "0");
		idasset= XML.Nodo("ida", "", "0");
		idDirectorioPadre= XML.Nodo("iddp", "", "0");
	}

	public StringBuilder ToXML()
	{
		var XML = new PTW_XML();
		XML.CrearNodo("n", nombre);
		XML.CrearNodo("ida", idasset);
	   XML.CrearNodo("iddp", idDirectorioPadre);
	   return XML.CrearNodoFinal("dir", XML.XML);
	}

    /// <summary>
    /// Returns a new item with the same three string references.
    /// </summary>
    internal DirTreeItem clone()
    {
        return new DirTreeItem { nombre = this.nombre, idasset = this.idasset, idDirectorioPadre = this.idDirectorioPadre };
    }
}
