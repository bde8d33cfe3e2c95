/*
 * Extends the base canvas with a static registry of Asset2D nodes, XML load and save of whole
 * trees, selection events raised from bounding-box show and hide, and a data-source editor whose
 * saves are posted to a server. Awake publishes the instance through helperPTW.Canvas2DSIX and
 * SIX2D.Canvas2D, which Asset2D relies on while loading and re-parenting. Every node parsed by
 * Asset2D_FromXML, roots and children alike, goes into Assets2DSIX, while ToXML writes only roots
 * and lets each root write its own subtree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MovementEffects;
using PorralCore;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Se añaden todos los métodos matriz que determinan las acciones globales, similares al c2dcontold
/// propiedades globales que afectan a todos en general
/// </summary>
public class Canvas2DSIX : Canvas2DController
{
	public GameObject SIX2D_EditorPrefab;
	private SIX2D_EditorController _SIX2D_Editor;
	/// <summary>
	/// On first access, instantiates the editor prefab under this canvas's parent and caches the
	/// controller found in it, inactive children included.
	/// </summary>
	public SIX2D_EditorController SIX2D_Editor
	{
		get
		{
			if (_SIX2D_Editor == null)
			{
				_SIX2D_Editor = Instantiate(SIX2D_EditorPrefab, gameObject.transform.parent).GetComponentInChildren<SIX2D_EditorController>(true);
			}
			return _SIX2D_Editor;
		}
	}

	/// <summary>
	/// Holds the roots from the latest FromXML call; FromXML replaces the list object each time.
	/// </summary>
	public static List<Asset2D> Assets2DRecienCargado = new List<Asset2D>();
	[NonSerialized]
	public static List<Asset2D> Assets2DSIX = new List<Asset2D>();

	public DataSources_EditorController DataSourcesEditorPrefab;
	
	public delegate void Asset2D2DDelegate(Asset2D Asset2DboundingBox2D, BoundingBox2D boundingBox2D);
	public event Asset2D2DDelegate Asset2DBoundginDeSeleccionado;
	public event Asset2D2DDelegate Asset2DBoundingSeleccionado;
	public delegate void Asset2DExitEdicion(long IDAsset2D);
	public delegate void ListaAssetsDelegate(List<Asset2D> Assets2D);
	public event ListaAssetsDelegate Assets2DCargadosFromXML;
	public string IDSix
	{
		get
		{
			return VariablesSIXMemory.IDSix;
		}

		set
		{
			VariablesSIXMemory.IDSix = value;
		}
	}
	public string IDPropietarioSIX
	{
		get
		{
			return VariablesSIXMemory.IDPropietarioSIX;
		}

		set
		{
			VariablesSIXMemory.IDPropietarioSIX = value;
		}
	}

	public string IDjugador
	{
		get
		{
			return VariablesSIXMemory.IDjugador;
		}

		set
		{
			VariablesSIXMemory.IDjugador = value;
		}
	}
	/// <summary>
	/// Runs as a MEC coroutine: disposes the current assets, stores the three IDs, waits until the
	/// variable table has loaded, and only then parses the enum table.
	/// </summary>
	public IEnumerator<float> CargarVariablesyEnumeradosXML(string xml, string IDSix, string IDPropietarioSIX, string IDjugador)
	{
		Dispose();
		PTW_XML XML = new PTW_XML(xml);
		VariablesSIXMemory.IDSix = IDSix;
		VariablesSIXMemory.IDPropietarioSIX = IDPropietarioSIX;
		VariablesSIXMemory.IDjugador = IDjugador;
		yield return Timing.WaitUntilDone(Timing.RunCoroutine(VariablesSIXMemory.FromXML(XML.Nodo("TablaVariables", "", ""))));
		EnumeradosSIX.FromXML(XML.Nodo("EnumsSix", "", ""));
	}
	/// <summary>
	/// After the base handling, finds the Asset2D by the box's rect ID, deselects its rect and
	/// raises the deselection event; nothing is raised when no Asset2D matches.
	/// </summary>
	public override void Q_HideEvent(BoundingBox2D me)
	{
		base.Q_HideEvent(me);

		Asset2D asset2DSelected = DameAsset(me.RectAsset.IDAsset);
		if (asset2DSelected != null)
		{
			asset2DSelected.RectAsset2D.Desseleccionar();
			Asset2DBoundginDeSeleccionado?.Invoke(asset2DSelected, me);
		}

	}
	/// <summary>
	/// Unlike the hide path, raises the event even when no Asset2D matches, passing null.
	/// </summary>
	public override void Q_ShowEvent(BoundingBox2D me)
	{
		base.Q_ShowEvent(me);
		Asset2DBoundingSeleccionado?.Invoke(DameAsset(me.RectAsset.IDAsset), me);
	}
	public GameObject SystemOverlay;
	private DataSources_EditorController DataSourcesEditor;
	/// <summary>
	/// Creates the editor under SystemOverlay and wires its events once; every click initializes it
	/// again with the current memory-state variables and IDs.
	/// </summary>
	public void DataSourcesEditor_Click()
	{
		if (DataSourcesEditor == null)
		{
			DataSourcesEditor = Instantiate(DataSourcesEditorPrefab, SystemOverlay.transform);
			DataSourcesEditor.DataSourceEditor.CambiadoDataSourceType += DataSourceEditor_CambiadoDataSourceType;
			DataSourcesEditor.DataSourceEditor.EnviarDataSourceEvent += DataSourceEditor_EnviarDataSourceEvent;
			DataSourcesEditor.DataSourceEditor.BeforeCambiadoDataSourceType += DataSourceEditor_BeforeCambiadoDataSourceType;
		}
		DataSourcesEditor.Init(VariablesSIXMemory.VariableMemoryState, IDSix, IDPropietarioSIX);
	}

	/// <summary>
	/// Sends only MemoryState and MemoryJugador sources; TriggerBuildMAP and any other type do
	/// nothing.
	/// </summary>
	private void DataSourceEditor_EnviarDataSourceEvent(DataSourcePTW item, ConectandoServidorDataSource ConectadoalServidor, GameObject AvisaA, string OK = "OK_Server", string KO = "KO_Server")
	{
		DebugPTW.Log("DataSource Type:" + item.DataSourceType.ToString());
		switch (item.DataSourceType)
		{
			case DataSourceType.MemoryState:
				StartCoroutine(SendDataSource(item, ConectadoalServidor, AvisaA, OK, KO));
				break;
			case DataSourceType.TriggerBuildMAP:
				break;
			case DataSourceType.MemoryJugador:
				StartCoroutine(SendDataSource(item, ConectadoalServidor, AvisaA, OK, KO));
				break;
		}
	}

	private void DataSourceEditor_BeforeCambiadoDataSourceType(DataSourcePTW item, ref bool Cancel)
	{

	}

	private void DataSourceEditor_CambiadoDataSourceType(DataSourcePTW item)
	{

	}

	/// <summary>
	/// Posts each field passed through Encode64; the player ID is sent only for MemoryJugador and
	/// an encoded empty string otherwise. After the request ends, AvisarA receives the OK or KO
	/// method name through SendMessage, and the item is marked clean only on success.
	/// </summary>
	IEnumerator SendDataSource(DataSourcePTW item, ConectandoServidorDataSource ConectServer, GameObject AvisarA, string OK = "OK_Server", string KO = "KO_Server")
	{
		item.AntesdeMandaralServidor();

		if (ConectServer != null)
		{
			ConectServer.Show("Conect to Server, please wait...");
		}


		WWWForm form = new WWWForm();
		form.AddField("Idsix", IDSix.Encode64());
		form.AddField("iduser", IDPropietarioSIX.Encode64());
		if (item.DataSourceType == DataSourceType.MemoryJugador)
		{
			form.AddField("IDjugador", IDjugador.Encode64());
		}
		else
		{
			form.AddField("IDjugador", "".Encode64());
		}

		form.AddField("datos", item.RecordSetPTW.ToXML_Records(false).ToString().Encode64());
		form.AddField("IDDataSource", item.IDDataSource.ToString().Encode64());
		string url = "https://www.app-server.example/Formularios/Account/Database/DataSourceADD.aspx";


		UnityWebRequest www = UnityWebRequest.Post(url, form);
		www.SendWebRequest();//Lanzamos
		// Leaves the loop when the request is done or reports an HTTP error; the result check
		// below then picks OK or KO.
		while (!www.isDone && !www.isHttpError)//QUe aya terminado una de las dos
		{

			yield return new WaitForEndOfFrame();//Esperamos a que haba terminado mientras puede ir haciendo cosas esta corrutina
		}
		if (www.result == UnityWebRequest.Result.Success)
		{
			DebugPTW.Log(www.downloadHandler.text);
			if (AvisarA != null)
			{
				AvisarA.SendMessage(OK);
			}
			//Lo ponemos en limpio para nova speración
			item.Dirty = false;
		}
		else
		{
			if (AvisarA != null)
			{
				AvisarA.SendMessage(KO);
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		helperPTW.Canvas2DSIX = this;
		SIX2D.Canvas2D = this;
	}


	/// <summary>
	///Esta clase crea un asset y lo añade a la lista global de Assets2d
	/// </summary>
	/// <param name="Tipo">Indicamos el tipo de Asset a añadir al canvas</param>
	public Asset2D AddAsset2D(TipoRect2DAsset Tipo, string nombre, bool Seleccionar = true)
	{
		Asset2D Asset = new Asset2D();
		Asset.Init(base.AddAsset2D(Tipo, nombre));
		Asset.Nombre = nombre;
		if (Seleccionar)
		{
			Asset.RectAsset2D.Seleccionar();
		}
		Assets2DSIX.Add(Asset);
		return Asset;
	}

	/// <summary>
	/// After parsing, any registered node with the same IDAsset is replaced: it and its descendants
	/// leave the list and its rect's GameObject is destroyed at once. Children are parsed inside
	/// FromXML before this node is added, so each child is registered before its parent.
	/// </summary>
	public static Asset2D Asset2D_FromXML(string xml, Asset2D Padre)
	{
		Asset2D tmp = new Asset2D();
		tmp.FromXML(xml, Padre);
		//Lo buscamos por ID en la lista
		Asset2D old = Assets2DSIX.Find(q => q.IDAsset == tmp.IDAsset);
		//Si existe el viejo lo quitamos
		if (old != null)
		{
			RemoveAsset2d(old);
			DestroyImmediate(old.RectAsset2D.gameObject);
		}
		Assets2DSIX.Add(tmp);
		return tmp;
	}

	/// <summary>
	/// Removes the node and its whole subtree from the registry, then purges null entries; Hijos
	/// links and GameObjects are left as they are.
	/// </summary>
	public static void RemoveAsset2d(Asset2D Padre)
	{
		Assets2DSIX.Remove(Padre);
		List<Asset2D> Descendientes = Padre.Descendencia;
		int qntityhijos = Descendientes.Count;
		for (int i = 0; i < qntityhijos; i++)
		{
			Assets2DSIX.Remove(Descendientes[i]);
		}
		Assets2DSIX.RemoveAll(q => q == null);
	}
	/// <summary>
	/// Writes only nodes whose rect data has no Padre, inside a Canvas2D node; each root brings its
	/// subtree through Asset2D.ToXML.
	/// </summary>
	public override StringBuilder ToXML()
	{
		PTW_XML XML = new PTW_XML();
		StringBuilder sb = new StringBuilder("");
		int qntity = Assets2DSIX.Count;
		for (int i = 0; i < qntity; i++)
		{
			if (Assets2DSIX[i].RectAsset2D.Rect2DAssetData.Padre == null)
			{
				sb.Append(Assets2DSIX[i].ToXML());
			}
		}
		return XML.CrearNodoFinal("Canvas2D", sb);
	}



	/// <summary>
	/// Reads top-level A2D nodes until EOF and loads each as a root; the returned list holds roots
	/// only, while Assets2DSIX receives every node.
	/// </summary>
	public static List<Asset2D> FromXMLStatic(string xml)
	{
		List<Asset2D> ListaSal = new List<Asset2D>();
		PTW_XML XML = new PTW_XML(xml);
		string tmpXML = XML.Nodo("A2D", "");

		while (XML.EOF == false)
		{
			ListaSal.Add(Asset2D_FromXML(tmpXML, null));
			tmpXML = XML.Nodo("A2D", "");
		}

		return ListaSal;
	}

	/// <summary>
	/// The old list is cleared before it is replaced, so code still holding it sees it empty;
	/// listeners receive the new roots.
	/// </summary>
	public override void FromXML(string xml)
	{
		Assets2DRecienCargado.Clear();
		Assets2DRecienCargado = FromXMLStatic(xml);
		Assets2DCargadosFromXML?.Invoke(Assets2DRecienCargado);
	}

	public Asset2D DameAsset(long idAsset)
	{
		return Assets2DSIX.Find(e => e.IDAsset == idAsset);
	}

	/// <summary>
	/// Finds the current parent by the child's PadreID and removes the child from that parent's
	/// Hijos only.
	/// </summary>
	internal void QuitarHijo(Asset2D hijo2d)
	{
		Asset2D Padre = Assets2DSIX.Find(e => e.IDAsset == hijo2d.PadreID);
		if (Padre != null)
		{
			Padre.RemoveHijo(hijo2d);
		}
	}

	/// <summary>
	/// Calls Dispose on each registered node, then empties the shared registry.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		int qntity = Assets2DSIX.Count;
		for (int i = 0; i < qntity; i++)
		{
			Assets2DSIX[i].Dispose();
		}
		Assets2DSIX.Clear();
	}
	/// <summary>
	/// Removes only this node from the registry; its descendants stay listed.
	/// </summary>
	internal void Delete(Asset2D asset)
	{
		base.Delete(asset.RectAsset2D);
		Assets2DSIX.Remove(asset);
	}

	/// <summary>
	/// Creates the editor through SIX2D_Editor on first use, then loads the given XML into it.
	/// </summary>
	internal void EditAsset2D(string Asset2DXML)
	{
		SIX2D_Editor.Init(Asset2DXML);
	}
}
