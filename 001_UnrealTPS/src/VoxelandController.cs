/*
 * Runs the in-game voxel terrain editor: it turns accordion, toggle and slider choices into a
 * Voxeland brush and edit mode, then each frame casts a ray from the camera, highlights the aimed
 * cell and calls voxeland.Alter while the mouse is pressed. Voxeland reports every edit back
 * through RecordUndoPTW, which feeds two stacks of matrix snapshots that undo and redo replay by
 * writing the stored box and rebuilding the chunks around it. Three weighted index lists (land,
 * grass, objects) choose what gets painted, and selecting one kind empties the other two. After
 * loading or regeneration, a scene check keeps a byte snapshot of a valid map and restores it when
 * a later check fails. Show must run before editing, because it supplies the Voxeland, water and
 * sun references and subscribes to inventory selections; Hide undoes that subscription.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using UIWidgets;
using PorralCore;
using UnityEngine.EventSystems;
using Voxeland5;

public class VoxelandController : MonoBehaviour
{
	#region Test Inundacion
	public SliderPTW AmbientOcclusion;

	#endregion

	#region Editor PTW

	/// <summary>
	/// Inventory whose selection event is subscribed in OnEnablePTW and unsubscribed in Hide.
	/// </summary>
	public InventarioControllerSA InvertarioSA;

	/// <summary>
	/// Chooses which list AddElementoAVoxelGrassPTW adds to; the two ShowInventario click handlers
	/// set it before the inventory opens.
	/// </summary>
	public TipoElementoSeleccionadoInventorio TipoElementoSeleccionadoInventorio;
	public VoxelGrassPTW VoxelGrassPTW;
	public Slider LandSizeMultiplier;
	public Text LandSizeMultiplierInfo;
	public Voxeland voxeland;
	public GameObject Water;
	public GameObject Sol;
	public event ShowInventarioDelegado ShowInventarioClick;

	public delegate void ShowInventarioDelegado();

	/// <summary>
	/// Upper bound on Voxeland5.ThreadWorker.queue.Count; once the queue holds this many jobs,
	/// Update skips voxeland.Alter for that frame.
	/// </summary>
	public int HilosMaximosEdicion = 30;
	/// <summary>
	/// When either stack grows past this count it is cut back to its newest 10 entries, and the
	/// undo label shows UnDos.Count as a percentage of it.
	/// </summary>
	public int LimiteUndo = 10000;

	/// <summary>
	/// Undo and redo stacks; the last element is the top, and each entry holds a copy of a matrix
	/// plus the box and kind it came from.
	/// </summary>
	List<UndoRedoEnviroment> UnDos = new List<UndoRedoEnviroment>();
	List<UndoRedoEnviroment> ReDos = new List<UndoRedoEnviroment>();
	/// <summary>
	/// Passed to voxeland.Alter as its height argument on every edit.
	/// </summary>
	public int AlturaMaximaEdicion = 260;
	/// <summary>
	/// Minimum time between continuous edits; ToBrush overwrites it from the VelocidadBrush slider,
	/// and Update uses RetardoEdicion_Arboles_MS instead while object types are selected.
	/// </summary>
	public float RetardoEdicion_MS = 25;
	public float RetardoEdicion_Arboles_MS = 250;
	public Slider VelocidadBrush;
	public BrujulaCamara PanelBrujula;
	public GraphicsRayCastOverGUI Canvas;
	public VoxelLandThumbnailsController VoxelLandThumbnailsController;
	public PanelCoordenadasController PanelCoordenadasController;
	public GameObject PanelUndo;
	public Text UndoText;
	public Button Undoboton, Redoboton;
	public ComprobarEscenaController PanelComprobarEscena;
	public Text DebugScreen;
	/// <summary>
	/// Gate for continuous painting; Start creates it and every edit restarts it with one of the
	/// two delays.
	/// </summary>
	TimerPTW RetardoEdicion;
	public GameObject PanelOpcionesEdicion;
	public OpcionesHiervaController OpcionesHierva;
	public OpcionesPrefabController OpcionesPrefab;
	public GameObject PanelBrushType;
	public Slider ProbabilidadHiervaNula;
	public Accordion Accordion;
	public Toggle[] ActionTypes_Terrain, ActionTypes_Grass, ActionTypes_Prefabs, BrushTypes;

	public ScrollViewTerrains ScrollViewTerrains;
	public ScrollViewGrass ScrollViewGrass;
	public ScrollViewPrefabs ScrollViewPrefabs;
	public PanelOpcionesWeatherController PanelOpcionesWeather;
	public GUIsSizeVoxeland SizesVoxeland;

	/// <summary>
	/// Selects which toggle groups BrushTypeSeleccionada and EditModeSeleccionada read; the
	/// accordion coroutine changes it.
	/// </summary>
	OpcionSeleccionadaAcordeon OpcionSeleccionadaAcordeon = OpcionSeleccionadaAcordeon.Tierra;

	#endregion

	#region Voxeland interface Fields

	/// <summary>
	/// Set only by ToBrush from EditModeSeleccionada; Voxeland.EditMode.none turns off highlighting
	/// and painting in Update.
	/// </summary>
	private Voxeland.EditMode editMode;
	public Toggle Continuous, Round;
	private int oldScreenWidth = 1024, oldScreenHeight = 768;
	public InputField NombreFichero;
	public Toggle Dig;
	public CameraController cameraController;
	public WalkController charController;
	/// <summary>
	/// Aim coordinate from the previous processed frame; Update skips all aim work when it matches
	/// and editMode is none.
	/// </summary>
	public CoordDir prevAimCoord = new CoordDir();
	public Canvas canvas;
	public GameObject helpPanel;
	public GameObject crosshair;
	public Toggle useMouselook;
	public Toggle useGravity;
	public Toggle useFullscreen;
	public GameObject fullscreenCheckmark;
	public Slider buildProgress;

	public GameObject autogeneratePleaseWait;

	public Toggle vertGrassInstrument, vertGrassInstrument1, vertGrassInstrument2, vertGrassInstrument3, vertGrassInstrument4,
			darkCliffInstrument, brightCliffInstrument, grassInstrument, yellowGrassInstrument, pineInstrument;
	public Toggle torchInstrument;

	public GameObject instrumentWarning;
	public int selectedTool = 1;
	bool lockCursor;
	private CoordDir aimCoord0;
	private bool useMouselookisOn;
	private bool Inicializado_aimCoord0;

	#endregion

	#region eventos

	public event DameGameObjectDeletado DameGameObject;

	public delegate GameObject DameGameObjectDeletado(string AssetDB_Bundle_IDBundle, string IDAssetDB);




	/// <summary>
	/// Stores the shared references and subscribes to user elements that VoxelGrassPTW loads, which
	/// are then added without an icon.
	/// </summary>
	public void Init(InventarioControllerSA InventarioSA, Voxeland voxeland, VoxelGrassPTW voxelGrassPTW)
	{
		this.InvertarioSA = InventarioSA;
		this.voxeland = voxeland;
		this.VoxelGrassPTW = voxelGrassPTW;
		this.VoxelGrassPTW.CargandoElementoUsuario += VoxelGrassPTW_CargandoElementoUsuario; ;
	}



	/// <summary>
	/// Raises the inventory event and marks grass as the target, so the next inventory pick is
	/// added as a grass type.
	/// </summary>
	public void ShowInventarioFromGrass_Click()
	{
		ShowInventarioClick?.Invoke();
		TipoElementoSeleccionadoInventorio = TipoElementoSeleccionadoInventorio.Hierva;
	}


	public void ShowInventarioFromAssets_Click()
	{
		if (ShowInventarioClick != null)
		{
			ShowInventarioClick();
		}
		TipoElementoSeleccionadoInventorio = TipoElementoSeleccionadoInventorio.Asset;
	}



	/// <summary>
	/// ANDs EnviromentPTW.Check over every area and counts the areas; because &amp;&amp;
	/// short-circuits, once one area fails the later areas are counted but not checked.
	/// </summary>
	public bool check(out int areasnum)
	{
		bool valido = true;
		areasnum = 0;
		foreach (Data.Area a in voxeland.data.areas.All(false))
		{
			valido = valido && EnviromentPTW.Check(a);
			areasnum++;
		}
		return valido;
	}

	/// <summary>
	/// Sample edit of a box of voxels: it copies the current data into a matrix, overwrites two
	/// cells, writes the matrix back and rebuilds only the chunks that intersect the given rect.
	/// </summary>
	public void EjemploParaModificarunaPartedelMapa()
	{
		var min = new CoordDir(10, 10, 10);

		Voxeland5.Matrix3<byte> matrix = new Voxeland5.Matrix3<byte>(new Voxeland5.CoordDir(100, 100, 100), min);

		voxeland.data.FillMatrix(matrix);
		matrix[105, 105, 105] = 0;
		matrix[101, 102, 103] = Data.emptyByte;
		voxeland.data.SetMatrix(matrix);
		var rect = CoordRect.PickIntersectingCells(new CoordRect(100, 100, 10, 10), voxeland.chunkSize);
		foreach (var c in voxeland.chunks.WithinRect(rect))
		{
			c.Rebuild();
		}
	}



	/// <summary>
	/// Clears the highlight before raising Quit, so no highlight stays visible after the editor
	/// closes.
	/// </summary>
	public void MakeEnviroment_Quit_Click()
	{
		voxeland.highlight.Clear();
		if (Quit != null)
		{
			Quit();
		}
	}

	public event MakeEnviromentQuitDelegado Quit;

	public delegate void MakeEnviromentQuitDelegado();



	/// <summary>
	/// Lets callers find out whether anything has subscribed to Quit before they rely on it.
	/// </summary>
	public bool QuitEventNulo
	{
		get
		{
			return Quit == null;
		}
	}

	/// <summary>
	/// Must run before editing. Writing RetardoEdicion_MS into the slider first keeps the ToBrush
	/// call inside OnEnablePTW from replacing the delay with a stale slider value.
	/// </summary>
	public void Show(Voxeland voxeland, GameObject Water, GameObject Sol)
	{
		this.voxeland = voxeland;
		VoxelGrassPTW = voxeland.GetComponent<VoxelGrassPTW>();
		this.Water = Water;
		this.Sol = Sol;
		canvas.gameObject.SetActive(true);
		VelocidadBrush.value = RetardoEdicion_MS;


		OnEnablePTW();
		ToForm();
	}

	/// <summary>
	/// Each Show adds one inventory subscription and each Hide removes one, so two Show calls
	/// without a Hide would add each inventory pick twice.
	/// </summary>
	public void Hide()
	{
		HelperCache.EditandoTierra = false;
		canvas.gameObject.SetActive(false);
		InvertarioSA.AssetInventarioSeleccionadoEvent -= InvertarioSA_AssetInventarioSeleccionadoEvent;
	}

	private void Awake()
	{

	}

	/// <summary>
	/// On entering fullscreen the current window size is stored and the display's native resolution
	/// is applied; on leaving, the stored size is restored in windowed mode.
	/// </summary>
	public void SwitchFullscreen()
	{
		if (!Screen.fullScreen)
		{
			if (oldScreenWidth == 0)
				oldScreenWidth = 1024;
			if (oldScreenHeight == 0)
				oldScreenHeight = 768;
			{
				oldScreenWidth = Screen.width;
				oldScreenHeight = Screen.height;
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			}
		}
		else
		{
			Screen.SetResolution(oldScreenWidth, oldScreenHeight, false);
		}
	}
	#endregion

	#region RecogerThumbnails
	/// <summary>
	/// Resets selections so that land type 0 is active and no grass or object type is, then reloads
	/// the brush. The thumbnail event is subscribed only once, checked through
	/// ThumbnailsCreadosAsignado, and it is raised when CrearThumbNailsPTW finishes, which fills
	/// the three scroll views.
	/// </summary>
	private void OnEnablePTW()
	{
		HelperCache.EditandoTierra = true;
		voxeland.grassTypes.selected = -1;
		voxeland.landTypes.selected = 0;
		voxeland.objectsTypes.selected = -1;

		ToBrush();


		InvertarioSA.AssetInventarioSeleccionadoEvent += InvertarioSA_AssetInventarioSeleccionadoEvent;
		if (!VoxelLandThumbnailsController.ThumbnailsCreadosAsignado)
		{
			VoxelLandThumbnailsController.ThumbnailsCreados += ThumbNailsCreados;
		}
		VoxelLandThumbnailsController.CrearThumbNailsPTW();
	}

	private void VoxelGrassPTW_CargandoElementoUsuario(string IDBundle, string IDAssetDB, string NombreAssetPublico, TipoElementoSeleccionadoInventorio tipo)
	{
		this.TipoElementoSeleccionadoInventorio = tipo;
		AddElementoAVoxelGrassPTW(IDBundle, NombreAssetPublico, IDAssetDB, null);
	}

	/// <summary>
	/// Asks the DameGameObject subscriber for the prefab; with no subscriber, go is null. The item
	/// is registered as a grass type or as an object based on TipoElementoSeleccionadoInventorio,
	/// and other values are ignored. A scroll button is added only when registration returns a
	/// type.
	/// </summary>
	public void AddElementoAVoxelGrassPTW(string AssetDB_Bundle_IDBundle, string NombreAssetPublico, string IDAssetDB, Texture Icono)
	{
		GameObject go = DameGameObject?.Invoke(AssetDB_Bundle_IDBundle, IDAssetDB);
		TipoObjetoVoxelPTW tipoObjetoVoxelPTW;
		switch (this.TipoElementoSeleccionadoInventorio)
		{
			case TipoElementoSeleccionadoInventorio.Hierva:
				tipoObjetoVoxelPTW = VoxelGrassPTW.AddGrassType(go, true, Icono, NombreAssetPublico, ScrollViewGrass, AssetDB_Bundle_IDBundle, IDAssetDB);
				if (tipoObjetoVoxelPTW != null)
				{
					ScrollViewGrass.AddBoton(tipoObjetoVoxelPTW);
					ScrollViewGrass.Final();
				}
				break;
			case TipoElementoSeleccionadoInventorio.Asset:
				tipoObjetoVoxelPTW = VoxelGrassPTW.AddObjeto(go, true, Icono, NombreAssetPublico, ScrollViewPrefabs, AssetDB_Bundle_IDBundle, IDAssetDB);
				if (tipoObjetoVoxelPTW != null)
				{
					ScrollViewPrefabs.AddBoton(tipoObjetoVoxelPTW);
					ScrollViewPrefabs.Final();
				}
				break;
		}
	}

	private void InvertarioSA_AssetInventarioSeleccionadoEvent(AssetInventarioSA item, Texture Icono)
	{
		AddElementoAVoxelGrassPTW(item.AssetDB_Bundle_IDBundle, item.AssetName, item.AssetDB_IDAssetDB, Icono);
	}

	#endregion


	/// <summary>
	/// The companion to Load_Click; serialization happens in the environment controller under the
	/// typed file name.
	/// </summary>
	public void Save_Click()
	{
		EnviromentPTW.EnviromentPTW_Controller.ToByte(NombreFichero.text);
	}

	/// <summary>
	/// A .SixLandZ file is laid out as [int32 N][N compressed bytes][remaining compressed bytes].
	/// For a 1000-byte file with N = 600, the second block holds 1000 - 600 - 4 = 396 bytes. The
	/// first block is decompressed to bytes and the second to a string. Without a .SixLandZ file,
	/// raw .SixLand bytes are read along with an optional .SixLandDxm text, and a missing
	/// .SixLandDxm leaves Extra empty.
	/// </summary>
	public void Load_Click()
	{
		string Extra = "";
		byte[] Xml;
		if (System.IO.File.Exists((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLandZ"))
		{
			byte[] puntero = System.IO.File.ReadAllBytes((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLandZ");
			// Read with BitConverter, so it follows the machine's byte order.
			int Tamakle = BitConverter.ToInt32(new byte[] { puntero[0], puntero[1], puntero[2], puntero[3] }, 0);
			int pos = 4;
			byte[] Landfragmento = new byte[puntero.Length - Tamakle - 4];
			byte[] XmlComprimido = new byte[Tamakle];

			Array.ConstrainedCopy(puntero, pos, XmlComprimido, 0, Tamakle);
			pos += Tamakle;
			Array.ConstrainedCopy(puntero, pos, Landfragmento, 0, Landfragmento.Length);

			Xml = QuickLZ.decompress(XmlComprimido);
			Extra = QuickLZ.descompressToString(Landfragmento);

		}
		else
		if (System.IO.File.Exists((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLandZ"))
		{
			PTW_XML extra = new PTW_XML(System.IO.File.ReadAllText((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLandZ"));
			Xml = QuickLZ.decompress(extra.Nodo("land", "", "0"));
			Extra = QuickLZ.decompress(extra.Nodo("xml", "", "0"), true);
		}
		else
		{
			// Throws when the .SixLand file does not exist either; only the .SixLandDxm read is
			// guarded.
			Xml = File.ReadAllBytes((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLand");
			Extra = "";
			try
			{
				Extra = File.ReadAllText((Application.persistentDataPath) + "\\" + NombreFichero.text + ".SixLandDxm");
			}
			catch (Exception e)
			{
			}
		}

		EnviromentPTW.EnviromentPTW_Controller.LoadFromByteArray(Xml, Extra, true);
	}
	#region Voxeland interface Logic
	/// <summary>
	/// Length of the ray when a layer mask is given, and the camera height that the Return key
	/// applies.
	/// </summary>
	public float AlturaMaxima = 512f;
	/// <summary>
	/// Cast a ray through cursor and return coords of selected terrain cell + normal.
	/// </summary>
	public CoordDir voxelandPointOut(Ray ray, int layerMaskExclude)
	{
		// With a mask of 0 the ray hits every layer at unlimited length. Any other mask is passed
		// to Unity as the set of layers to hit, and the ray is cut at AlturaMaxima.
		Transform tr = voxeland.transform;
		RaycastHit[] hits;
		if (layerMaskExclude == 0)
		{
			hits = Physics.RaycastAll(ray, float.MaxValue);
			if (hits.Length == 0)
			{
				if (voxeland.highlight != null)
				{
					voxeland.highlight.Clear();
				}
				return new CoordDir(false);
			}
		}
		else
		{
			hits = Physics.RaycastAll(ray, AlturaMaxima, layerMaskExclude);
			if (hits.Length == 0)
			{
				if (voxeland.highlight != null)
				{
					voxeland.highlight.Clear();
				}
				DebugPTW.Log(ray.ToString() + " Nada encontrado!!!");
				return new CoordDir(false);
			}
		}
		int size = hits.Length;
		bool encontrado = false;
		RaycastHit currentHit = hits[0];
		RaycastHit hit;
		// Takes the first hit in array order that belongs to the Voxeland hierarchy; RaycastAll
		// does not sort hits by distance.
		for (int i = 0; i < size; i++)
		{
			currentHit = hits[i];
			if (currentHit.collider.transform.IsChildOf(tr))
			{
				encontrado = true;
				break;
			}
		}

		if (!encontrado)
		{
			return new CoordDir(false);
		}
		// A collider directly under Voxeland is a chunk, and it maps hit triangles to cells at two
		// triangles per entry, so triangleIndex 9 reads entry 4. Without that table the result is
		// a default CoordDir with code 7.
		if (currentHit.collider.transform.parent == tr)
		{
			Chunk chunk = currentHit.collider.GetComponent<Chunk>();
			CoordDir devolver = new CoordDir();
			devolver.code = 7;
			if (chunk.colliderIndexToCoord != null && chunk.colliderIndexToCoord.Length > 0)
			{
				devolver = chunk.colliderIndexToCoord[currentHit.triangleIndex / 2];
				DebugPTW.Log(ray.ToString() + " Entrontado!!!");
			}
			return devolver;
		}
		else
		{
			// Any deeper collider, such as a placed object, is turned into the cell under its
			// pivot in Voxeland local space, using the hit normal as the direction.
			Vector3 v = tr.InverseTransformPoint(currentHit.collider.transform.position);
			return new CoordDir(Mathf.FloorToInt(v.x), (int)v.y, Mathf.FloorToInt(v.z), CoordDir.NormalToDir(currentHit.normal));
		}
	}





	#endregion



	#region Botones y Arboles click

	#region Terrains

	/// <summary>
	/// Sets HiervaSeleccionadaIndex to -1 and rebuilds the grass list out of empty (-1) entries
	/// scaled by the slider.
	/// </summary>
	public void ProbabilidadHierva_Change()
	{
		SeleccionarHierva(-1, (int)ProbabilidadHiervaNula.value);
	}

	#endregion

	#region Metodos de clase poara la asignacion de voxelandtypes

	/// <summary>
	/// Weighted choice lists handed to voxeland.Alter: each type index appears once per unit of its
	/// probability, so [3,3,7] paints type 3 twice as often as type 7. An empty list is passed as
	/// null.
	/// </summary>
	public List<int> voxelandgrassTypesselected = new List<int>(), voxelandlandTypesselected = new List<int>(), voxelandobjectsTypesselected = new List<int>();
	/// <summary>
	/// Replaces any earlier copies of this index with Probabilidad copies, keeping other land
	/// indices, and empties the grass and object lists so that only land is painted.
	/// </summary>
	public void SeleccionarTierra(int index, int Probabilidad)
	{
		DesSeleccionarTierra(index);
		TierraSeleccionadaIndex = index;

		for (int i = 0; i < Probabilidad; i++)
		{
			voxelandlandTypesselected.Add(index);
		}
		voxelandgrassTypesselected.Clear();
		voxelandobjectsTypesselected.Clear();
	}

	internal void TierraPricipalClick(int iD, int probabilidad)
	{
		ReemplazarTierraPrincipal(iD);
	}

	/// <summary>
	/// Setting a new main land regenerates the whole Voxeland, so edits not baked into the
	/// generator data may be replaced.
	/// </summary>
	public void ReemplazarTierraPrincipal(int iD)
	{
		DebugPTW.Log("TierraPricipalClick: " + iD.ToString());

		EnviromentPTW.EnviromentPTW_Controller.TierraPricipal = iD;
		ScrollViewTerrains.SetTierraPrincipal(iD);

		voxeland.Generate();
	}

	/// <summary>
	/// Intercambiar este tipo de material por todo el mapa.
	/// </summary>
	internal void IntercambiarMaterialesClick(int iD1, int iD2)
	{
		// The casts keep only the low byte, so an id of 256 would match type 0.
		byte b1 = (byte)iD1;
		byte b2 = (byte)iD2;
		foreach (var area in voxeland.data.areas.All(false))
		{
			int numlines = area.lines.Length;
			for (int i = 0; i < numlines; i++)
			{
				int numtypes;
				{
					numtypes = area.lines[i].types.Count;
					for (int j = 0; j < numtypes; j++)
					{
						if (area.lines[i].types[j] == b1)
						{
							area.lines[i].types[j] = b2;
						}
					}
				}

				// Every column of the line is repaired after the type list changes, whether or not
				// it used b1.
				int numcols = area.lines[i].columns.Length;
				for (int j = 0; j < numcols; j++)
				{
					area.RepairColumn(i, j);
				}
			}
		}
		// When the planar generator fills with the replaced type, the generator must change too,
		// and that path regenerates instead of rebuilding.
		if (voxeland.data.generator.planarGen.blockType == b1)
		{
			ReemplazarTierraPrincipal(iD2);
		}
		else
		{
			voxeland.Rebuild();
		}
	}
	#endregion

	#region Hierva y prefab    



	#region Click
	internal void OpcionesHiervaClick(int iD, int probabilidad)
	{
		DebugPTW.Log("Opciones hierva: " + iD.ToString());
	}

	internal void OpcionesPrefabClick(int iD, int probabilidad)
	{
		DebugPTW.Log("Opciones Arbol: " + iD.ToString());
		// Indexes AssetsPrefabsProperties directly by iD, so the id must lie within that list.
		OpcionesPrefab.Show(EnviromentPTW.EnviromentPTW_Controller.AssetsPrefabsProperties[iD], voxeland);
	}

	int HiervaSeleccionadaIndex = -1;
	/// <summary>
	/// Removes all -1 entries and the chosen index, then adds the index Probabilidad times and
	/// Count × slider empty entries. Example: starting from [2,2] and choosing index 5 with
	/// probability 1 and slider 2 gives [2,2,5] and then 6 entries of -1, so 6 of 9 picks paint
	/// nothing.
	/// </summary>
	public void SeleccionarHierva(int index, int Probabilidad)
	{
		DesSeleccionarHierva(-1);
		DesSeleccionarHierva(index);
		HiervaSeleccionadaIndex = index;

		for (int i = 0; i < Probabilidad; i++)
		{
			voxelandgrassTypesselected.Add(index);
		}
		int aniadirnulos = voxelandgrassTypesselected.Count * (int)ProbabilidadHiervaNula.value;
		for (int i = 0; i < aniadirnulos; i++)
		{
			voxelandgrassTypesselected.Add(-1);
		}
		voxelandlandTypesselected.Clear();
		voxelandobjectsTypesselected.Clear();
	}

	int PrefabSeleccionadaIndex = -1;
	/// <summary>
	/// Same weighting as land, with no empty entries; it empties the land and grass lists.
	/// </summary>
	public void SeleccionarPrefab(int index, int Probabilidad)
	{
		DesSeleccionarPrefab(index);
		PrefabSeleccionadaIndex = index;

		for (int i = 0; i < Probabilidad; i++)
		{
			voxelandobjectsTypesselected.Add(index);
		}


		voxelandlandTypesselected.Clear();
		voxelandgrassTypesselected.Clear();
	}

	internal void DesSeleccionarPrefab(int iD)
	{
		voxelandobjectsTypesselected.RemoveAll(delegate (int e) { return e == iD; });
	}

	internal void DesSeleccionarHierva(int iD)
	{
		voxelandgrassTypesselected.RemoveAll(delegate (int e) { return e == iD; });
	}

	internal void DesSeleccionarTierra(int iD)
	{
		voxelandlandTypesselected.RemoveAll(delegate (int e) { return e == iD; });
	}

	#endregion
	#endregion



	/// <summary>
	/// Re-entry guard for ToBrush: UI values written inside it can raise change events that call
	/// ToBrush again.
	/// </summary>
	bool CargadoBrush = false;

	Vector3 PosicionCursor;
	/// <summary>
	/// Results of UpdateCoordenadaEnRango; the first one decides whether a click edits and whether
	/// the highlight is green or red.
	/// </summary>
	bool CoordenadaEnRango, CoordenadaEnRango_Inferior = false, CoordenadaEnRango_Superior = false;

	bool Modificando = false;
	/// <summary>
	/// Full map snapshot taken when a paint stroke starts.
	/// </summary>
	byte[] UndoMap;

	/// <summary>
	/// Starts true and is cleared in Start; later it is set while a scene load runs and cleared
	/// once loading and regeneration finish.
	/// </summary>
	bool CargandoyCreandoEnviroment = true;

	/// <summary>
	/// Set when the left button goes down over UI and cleared when it comes up, so dragging from a
	/// panel into the world does not edit.
	/// </summary>
	private bool CancelEditar;

	/// <summary>
	/// Scales the aimed cell into world units: with AlturaTierraCero 64, MultiplicadorSize 2 and
	/// aim y 70, the cursor y is 12. Against cut planes (10, 12), that y is in range, y-1 = 11 is
	/// above the lower plane and y+1 = 13 reaches the upper one. Dig then widens the corrected
	/// planes to (10, 14).
	/// </summary>
	public void UpdateCoordenadaEnRango(CoordDir aimCoord, BrushPTW brush)
	{
		Vector3 P = new Vector3(aimCoord.x, (aimCoord.y - EnviromentPTW.AlturaTierraCero), aimCoord.z) * EnviromentPTW.MultiplicadorSize;
		this.PosicionCursor = new Vector3(P.x, P.y, P.z);

		CoordenadaEnRango = PosicionCursor.y >= voxeland.brush.PlanosAlturas.x && PosicionCursor.y <= voxeland.brush.PlanosAlturas.y;
		CoordenadaEnRango_Inferior = (PosicionCursor.y - (EnviromentPTW.MultiplicadorSize - 1)) <= voxeland.brush.PlanosAlturas.x;
		CoordenadaEnRango_Superior = (PosicionCursor.y + (EnviromentPTW.MultiplicadorSize - 1)) >= voxeland.brush.PlanosAlturas.y;
		brush.PlanosAlturasCorregido = new Vector2(brush.PlanosAlturas.x, brush.PlanosAlturas.y);
		// Dig lifts the top plane and add lowers the bottom one. Dig at the bottom plane and add
		// at the top plane are marked out of range, so neither can pass its plane. Smooth and
		// replace widen whichever side is touched.
		switch (editMode)
		{
			case Voxeland.EditMode.dig:  //Maximo desde el suelo                         
				if (CoordenadaEnRango_Superior)
				{
					brush.PlanosAlturasCorregido = new Vector2(brush.PlanosAlturas.x, brush.PlanosAlturas.y + EnviromentPTW.MultiplicadorSize);
				}
				else if (CoordenadaEnRango_Inferior)
				{
					CoordenadaEnRango = false;
				}
				break;
			case Voxeland.EditMode.add://Maximo desde el suelo                         
				if (CoordenadaEnRango_Inferior)
				{
					brush.PlanosAlturasCorregido = new Vector2(brush.PlanosAlturas.x - EnviromentPTW.MultiplicadorSize, brush.PlanosAlturas.y);
				}
				else if (CoordenadaEnRango_Superior)
				{
					CoordenadaEnRango = false;
				}
				break;
			case Voxeland.EditMode.smooth:
			case Voxeland.EditMode.replace:
				if ((CoordenadaEnRango_Inferior || CoordenadaEnRango_Superior))
				{
					if ((CoordenadaEnRango_Inferior))
					{
						brush.PlanosAlturasCorregido = new Vector2(brush.PlanosAlturas.x - EnviromentPTW.MultiplicadorSize, brush.PlanosAlturas.y);
					}
					if (CoordenadaEnRango_Superior)
					{
						brush.PlanosAlturasCorregido = new Vector2(brush.PlanosAlturas.x, brush.PlanosAlturas.y + EnviromentPTW.MultiplicadorSize);
					}
				}
				break;
		}
		brush.PlanosAlturasCorregido = brush.PlanosAlturasCorregido;
	}

	/// <summary>
	/// Polled every frame while the editor is active; it leaves early while world editing is off or
	/// no main camera has a CamaraUnderWaterPTW.
	/// </summary>
	void Update()
	{
		if (!EnviromentPTW.EditandoMundo)
		{
			voxeland.highlight.Clear();
			return;
		}
		if (EnviromentPTW.CamaraUnderWaterActiva == null)
		{
			if (Camera.main != null)
			{
				EnviromentPTW.CamaraUnderWaterActiva = Camera.main.GetComponent<CamaraUnderWaterPTW>();
			}
			if (EnviromentPTW.CamaraUnderWaterActiva == null)
			{
				return;
			}
			EnviromentPTW.Aguas.SetCamUnderWaterActiva(EnviromentPTW.CamaraUnderWaterActiva);
		}

		// A press that starts over UI cancels editing until that button is released.
		if (Input.GetMouseButtonDown(0))
		{
			if (Canvas.OverLayerMask)
			{
				CancelEditar = true;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			CancelEditar = false;
		}

		PanelCoordenadasController.UpdatePTW(PosicionCursor, EnviromentPTW.CamaraUnderWaterActiva.transform.position);
		// Once no load is running and no regeneration is pending, a finished map check is applied
		// through CheckScene. During loading the panel shows progress, and the frame stops here
		// while more than 1500 jobs are queued.
		if (!CargandoyCreandoEnviroment && !EnviromentPTW.EnviromentPTW_Controller.Regenerando && PanelComprobarEscena.ComprobarMapa != null)
		{
			if (PanelComprobarEscena.ComprobarMapa.Terminado)
			{
				CheckScene();
				Modificando = false;
			}
			else
			{
				PanelComprobarEscena.UpdatePTW();
			}
		}
		else
		{
			PanelComprobarEscena.UpdateCargaEscena((CargandoyCreandoEnviroment ? "Loading..." : "Processing..."));

			if (EnviromentPTW.EnviromentPTW_Controller.ThreadWorkerqueueCount > 1500)
			{
				return;
			}
		}
		#region Configuraciones

		// Turns every terrain and grass action toggle off; the next ToBrush then reads
		// EditMode.none.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			int size = ActionTypes_Terrain.Length;
			for (int i = 0; i < size; i++)
			{
				ActionTypes_Terrain[i].isOn = false;
			}
			size = ActionTypes_Grass.Length;
			for (int i = 0; i < size; i++)
			{
				ActionTypes_Grass[i].isOn = false;
			}
			voxeland.highlight.Clear();
		}
		if (Input.GetKeyDown(KeyCode.F1))
		{
			helpPanel.SetActive(!helpPanel.activeSelf);
		}
		if (Input.GetKeyDown("q"))
		{
			Resaltar = !Resaltar;
		}
		if (Input.GetKeyDown("r"))
		{
			voxeland.Rebuild();
		}
		if (Input.GetKeyDown("m"))
		{
			useMouselookisOn = !useMouselookisOn;
			EnviromentPTW.CamaraUnderWaterActiva.SetCursorLock(useMouselookisOn);
		}
		// Moves the camera to x = 0, z = 0 at AlturaMaxima height.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			EnviromentPTW.CamaraUnderWaterActiva.Position = new Vector3(0, AlturaMaxima, 0);
		}
		// Cursor lock is applied again every frame, so the m toggle overrides any other code that
		// changes the lock.
		EnviromentPTW.CamaraUnderWaterActiva.SetCursorLock(useMouselookisOn);

		if (cameraController != null)
		{
			cameraController.lockCursor = useMouselookisOn;
		}

		crosshair.SetActive(useMouselookisOn);
		#region Character layering			
		#endregion

		// Fires on the press itself, and also on every held frame while continuous painting is on.
		var fireKey1 = Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) && voxeland.continuousPainting);
		var fireKey2 = Input.GetMouseButtonDown(1) || (Input.GetMouseButton(1) && voxeland.continuousPainting);

		#endregion

		if (PanelOpcionesEdicion.activeInHierarchy)
		{
			// With the cursor free, pointing at UI blocks all aiming, highlighting and painting.
			if (cameraController.lockCursor || !EventSystem.current.IsPointerOverGameObject())
			{

				var shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
				var control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);


				Ray ray;
				// With a locked cursor the ray goes through the viewport centre, which the
				// crosshair marks.
				if (cameraController.lockCursor)
				{
					ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.5f));
				}
				else
				{
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				}
				RaycastHit hit;
				CoordDir aimCoord = voxeland.PointOut(ray, EnviromentPTW.WaterLayerMask, out hit);


				// With no edit mode and an unchanged aim, highlighting, range checks and painting
				// are all skipped.
				if (prevAimCoord != aimCoord || editMode != Voxeland.EditMode.none)
				{
					UpdateCoordenadaEnRango(aimCoord, voxeland.brush);

					if (voxeland.highlight != null)
					{
						voxeland.highlight.material.color = (CoordenadaEnRango ? new Color(0, 1, 0, 1) : new Color(1, 0, 0, 1));
						if (aimCoord.exists && Resaltar && editMode != Voxeland.EditMode.none)
						{
							voxeland.Highlight(aimCoord, voxeland.brush, fireKey1);
						}
						else
						{
							voxeland.highlight.Clear();
						}

						if (!Resaltar)
						{
							voxeland.highlight.Clear();
						}
					}
					// The sun object is shown only while this controller's transform is above y =
					// -30.
					Sol.gameObject.SetActive(transform.position.y > -30f);

					ScrollViewTerrains.UpdateTierrasSwap(aimCoord);



					// Uses the non-short-circuit &, so every operand is evaluated; the result is
					// still a plain logical AND.
					if (CoordenadaEnRango & editMode != Voxeland.EditMode.none && aimCoord.exists && fireKey1)
					{
						#region PaintMode

						// Brush extent vector and continuous flag are saved and then put back
						// after the edit, so the smooth and blob overrides last for this one
						// frame.
						bool saveContinuousPainting = voxeland.continuousPainting;
						var saveExtentVectorPTW = voxeland.brush.ExtentVectorPTW;
						if (editMode == Voxeland.EditMode.smooth)
						{
							voxeland.continuousPainting = true;
						}
						if (voxeland.brush.form == BrushPTW.Form.blob)
							voxeland.brush.ExtentVectorPTW = Vector3.one * voxeland.brush.extent;
						// Continuous strokes of the four terrain modes are rate-limited by the
						// timer; once the edit is queued below, it restarts with the longer delay
						// while object types are selected.
						if (voxeland.continuousPainting)
						{
							if (editMode == Voxeland.EditMode.dig || editMode == Voxeland.EditMode.add || editMode == Voxeland.EditMode.replace || editMode == Voxeland.EditMode.smooth)
							{
								if (!RetardoEdicion.Terminado)
								{
									return;
								}
							}
						}
						aimCoord0 = aimCoord;
						Inicializado_aimCoord0 = true;
						// Only the first frame of a stroke snapshots the map and marks it as
						// modifying.
						if (Input.GetMouseButtonDown(0))
						{
							Modificando = true;
							DebugScreen.text = "Pintando :-)";
							UndoMap = voxeland.data.ToByteArray(false);
						}

						if ((!CancelEditar) && Voxeland5.ThreadWorker.queue.Count < HilosMaximosEdicion)
						{
							Voxeland.EditMode modoEdicion = editMode;
							switch (editMode)
							{
								case Voxeland.EditMode.add:
									if (InputPTW.Control)
										modoEdicion = Voxeland.EditMode.dig;
									break;
								case Voxeland.EditMode.dig:
									if (InputPTW.Control)
										modoEdicion = Voxeland.EditMode.add;
									break;
							}
							voxeland.Alter(aimCoord, voxeland.brush, AlturaMaximaEdicion, modoEdicion, voxelandlandTypesselected.Count > 0 ? voxelandlandTypesselected.ToArray() : null, voxelandobjectsTypesselected.Count > 0 ? voxelandobjectsTypesselected.ToArray() : null, voxelandgrassTypesselected.Count > 0 ? voxelandgrassTypesselected.ToArray() : null, false);
						}
						RetardoEdicion.ReStart((voxelandobjectsTypesselected.Count != 0 ? RetardoEdicion_Arboles_MS : RetardoEdicion_MS));
						voxeland.brush.ExtentVectorPTW = saveExtentVectorPTW;
						voxeland.continuousPainting = saveContinuousPainting;

						#endregion
					}
					prevAimCoord = aimCoord;
				}
			}
		}

	}

	#region Deshacer

	/// <summary>
	/// Stores a copy of the matrix, so later changes to the caller's matrix do not alter the entry.
	/// Past LimiteUndo entries, all but the newest 10 are discarded.
	/// </summary>
	public void RecordUndo(Matrix3<byte> matrix, int type, CoordRect brushRect, CoordDir min, CoordDir max)
	{
		UndoRedoEnviroment undo = new UndoRedoEnviroment();
		undo.Matrix = matrix.Copy();
		undo.types = type;
		undo.brushRect = brushRect;
		undo.min = min;
		undo.max = max;

		UnDos.Add(undo);
		if (UnDos.Count > LimiteUndo)
		{
			UnDos.RemoveRange(0, UnDos.Count - 10);
		}
		UpdateUndoBotons();
	}

	/// <summary>
	/// Reads the current data in the same box as the undo entry before the undo overwrites it, so
	/// replaying this redo entry restores the state that existed before the undo.
	/// </summary>
	public void RecordRedo(UndoRedoEnviroment undo)
	{
		int type = undo.types;
		CoordDir min = undo.min;
		CoordDir max = undo.max;
		Matrix3<byte> matrix = new Matrix3<byte>(min.x, min.y, min.z, max.x - min.x, max.y - min.y, max.z - min.z);

		voxeland.data.FillMatrix(matrix);

		UndoRedoEnviroment redo = new UndoRedoEnviroment();
		redo.Matrix = matrix.Copy();
		redo.types = type;
		redo.brushRect = undo.brushRect;
		redo.min = min;
		redo.max = max;

		ReDos.Add(redo);
		if (ReDos.Count > LimiteUndo)
		{
			ReDos.RemoveRange(0, ReDos.Count - 10);
		}
		UpdateUndoBotons();
	}

	/// <summary>
	/// Captures the current contents of the box and pushes them as an undo, then writes the redo
	/// matrix and pops it. The undo is pushed directly rather than through Voxeland_RecordUndoPTW,
	/// so remaining redo entries are kept.
	/// </summary>
	public void PerformRedo()
	{
		if (ReDos.Count > 0)
		{
			CoordDir min = ReDos[ReDos.Count - 1].min;
			CoordDir max = ReDos[ReDos.Count - 1].max;
			Matrix3<byte> matrix = new Matrix3<byte>(min.x, min.y, min.z, max.x - min.x, max.y - min.y, max.z - min.z);

			voxeland.data.FillMatrix(matrix);
			RecordUndo(matrix, ReDos[ReDos.Count - 1].types, ReDos[ReDos.Count - 1].brushRect, ReDos[ReDos.Count - 1].min, ReDos[ReDos.Count - 1].max);

			matrix = ReDos[ReDos.Count - 1].Matrix.Copy();
			int type = ReDos[ReDos.Count - 1].types;
			PerformUndo_Redo(matrix, type);
			ReDos.RemoveAt(ReDos.Count - 1);
			UpdateUndoBotons();
		}
	}

	/// <summary>
	/// The redo entry has to be recorded before PerformUndo_Redo writes the old matrix, because
	/// RecordRedo reads the live data.
	/// </summary>
	public void PerformUndo()
	{
		if (UnDos.Count > 0)
		{
			Matrix3<byte> matrix = UnDos[UnDos.Count - 1].Matrix;
			int type = UnDos[UnDos.Count - 1].types;
			RecordRedo(UnDos[UnDos.Count - 1]);
			UnDos.RemoveAt(UnDos.Count - 1);

			PerformUndo_Redo(matrix, type);
		}
	}
	public void Undo_Clear()
	{
		ReDos.Clear();
		UnDos.Clear();
		UpdateUndoBotons();
	}

	public void UpdateUndoBotons()
	{
		Undoboton.interactable = UnDos.Count > 0;
		Redoboton.interactable = ReDos.Count > 0;

		// For 250 entries against a limit of 10000, this shows "2.50%".
		UndoText.text = (((float)UnDos.Count / (float)LimiteUndo) * 100).ToString("0.00") + "%";
	}
	#endregion

	public void ClearLand_Click()
	{
		ClearLand();
	}

	public void ClearLand()
	{
		EnviromentPTW.ClearLand();
	}

	#region Planar generator

	bool Resaltar = true;
	int TierraSeleccionadaIndex = -1;
	#endregion

	/// <summary>
	/// Type 0 writes voxels, type 1 places a single object at the matrix offset with stored value
	/// 255 passed as -1, and any other type writes grass from the 2D matrix. Chunks are then
	/// rebuilt in three passes: those within meshMargin with only the first flag set, those within
	/// ambientMargin with only the second, and those overlapping the exact rect with only the
	/// third.
	/// </summary>
	public void PerformUndo_Redo(Matrix3<byte> matrix, int type)
	{
		if (type == 0)
		{
			voxeland.data.SetMatrix(matrix, false);
		}
		else if (type == 1)
		{
			voxeland.data.SetObject(matrix.cube.offset.x, matrix.cube.offset.y, matrix.cube.offset.z, (matrix.array[0] != 255 ? matrix.array[0] : -1));
		}
		else
		{
			voxeland.data.SetGrass(matrix.Matrix2);
		}

		var changeRect = matrix.cube.rect;
		var chunkSize = voxeland.chunkSize;

		foreach (Chunk c in voxeland.chunks.WithinRect(CoordRect.PickIntersectingCells(changeRect.Expanded(voxeland.meshMargin), chunkSize), true))
		{
			c.Rebuild(true, false, false);
		}
		foreach (Chunk c in voxeland.chunks.WithinRect(CoordRect.PickIntersectingCells(changeRect.Expanded(voxeland.ambientMargin), chunkSize), true))
		{
			c.Rebuild(false, true, false);
		}
		foreach (Chunk c in voxeland.chunks.WithinRect(CoordRect.PickIntersectingCells(changeRect, chunkSize), true))
		{
			c.Rebuild(false, false, true);
		}
	}

	/// <summary>
	/// Maps world x and z to a cell of the area containing it: the line index is the x offset
	/// within the area and the column index is the z offset. Pressing d clears that column and
	/// rebuilds the chunks covering it.
	/// </summary>
	private void DebugColumna(CoordDir aimCoord)
	{
		int coordX = aimCoord.x;//debug
		int coordZ = aimCoord.z;
		Coord coord = Coord.PickCell(coordX, coordZ);
		Data.Area area = voxeland.data.areas[coord];
		if (area == null) return;
		int lineIndex = (coordX - area.rect.offset.x);
		int columnIndex = (coordZ - area.rect.offset.z);
		Data.Area.Line.Column curr = area.lines[lineIndex].columns[columnIndex];
		if (Input.GetKeyDown("d"))
		{

			area.ClearColumn(lineIndex, columnIndex);
			foreach (Chunk c in voxeland.chunks.ObjectsFromCoord(coord))
				c.RebuildAll();

		}
	}
	public void OpcionAcordeonCambiada(AccordionItem ItemSeleccionado)
	{
		StartCoroutine(OpcionAcordeonCambiada_Async(ItemSeleccionado));
	}

	/// <summary>
	/// Reacts only to an item being opened, switching on the index given to each item in Start: 0
	/// hides the edit panels, 1 is terrain, 2 grass, 3 prefabs and 4 weather. A new section reuses
	/// the last selected index of its kind, or 0 if none was chosen yet. PanelOpcionesEdicion is
	/// deactivated and reactivated so that its disable and enable handlers run again after the
	/// scroll view reinitializes.
	/// </summary>
	IEnumerator OpcionAcordeonCambiada_Async(AccordionItem ItemSeleccionado)
	{
		if (ItemSeleccionado.Open)
		{
			switch (ItemSeleccionado.index)
			{
				case 0:
					PanelUndo.gameObject.SetActive(false);
					PanelOpcionesEdicion.SetActive(false);
					yield return 0;
					yield break;
				case 1:
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					PanelUndo.gameObject.SetActive(true);
					OpcionSeleccionadaAcordeon = OpcionSeleccionadaAcordeon.Tierra;
					ActionTypes_Terrain_Enabled(true);
					ActionTypes_Grass_Enabled(false);
					TierraSeleccionadaIndex = (TierraSeleccionadaIndex == -1 ? 0 : TierraSeleccionadaIndex);
					SeleccionarTierra(TierraSeleccionadaIndex, 1);
					ScrollViewTerrains.Reinit();
					PanelOpcionesEdicion.SetActive(false);
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					yield break;
				case 2:
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					PanelUndo.gameObject.SetActive(false);
					OpcionSeleccionadaAcordeon = OpcionSeleccionadaAcordeon.Grass;
					ActionTypes_Terrain_Enabled(false);
					ActionTypes_Grass_Enabled(true);
					HiervaSeleccionadaIndex = (HiervaSeleccionadaIndex == -1 ? 0 : HiervaSeleccionadaIndex);
					SeleccionarHierva(HiervaSeleccionadaIndex, 1);
					ScrollViewGrass.Reinit();
					PanelOpcionesEdicion.SetActive(false);
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					yield break;
				case 3:
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					PanelUndo.gameObject.SetActive(false);
					OpcionSeleccionadaAcordeon = OpcionSeleccionadaAcordeon.Prefabs;
					ActionTypes_Terrain_Enabled(false);
					ActionTypes_Grass_Enabled(false);
					ActionTypes_prefabs_Enabled(true);
					PrefabSeleccionadaIndex = (PrefabSeleccionadaIndex == -1 ? 0 : PrefabSeleccionadaIndex);
					SeleccionarPrefab(PrefabSeleccionadaIndex, 1);
					ScrollViewPrefabs.Reinit();
					PanelOpcionesEdicion.SetActive(false);
					PanelOpcionesEdicion.SetActive(true);
					yield return new WaitForEndOfFrame();
					yield break;
				case 4:
					PanelUndo.gameObject.SetActive(false);
					PanelOpcionesEdicion.SetActive(false);
					yield return new WaitForEndOfFrame();
					OpcionSeleccionadaAcordeon = OpcionSeleccionadaAcordeon.Clima;
					PanelOpcionesWeather.Init();
					yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// BrushTypes[1] corresponds to brush form 1 in BrushTypeSeleccionada, so enabling a section
	/// preselects that form before ToBrush reads it.
	/// </summary>
	private void ActionTypes_Terrain_Enabled(bool valor)
	{
		int size = ActionTypes_Terrain.Length;
		for (int i = 0; i < size; i++)
		{
			ActionTypes_Terrain[i].gameObject.SetActive(valor);
		}
		BrushTypes[1].isOn = valor;
		ToBrush();
	}

	private void ActionTypes_Grass_Enabled(bool valor)
	{
		int size = ActionTypes_Grass.Length;
		for (int i = 0; i < size; i++)
		{
			ActionTypes_Grass[i].gameObject.SetActive(valor);
		}
		size = BrushTypes.Length;
		BrushTypes[1].isOn = valor;
		ToBrush();
	}

	private void ActionTypes_prefabs_Enabled(bool valor)
	{
		int size = ActionTypes_Prefabs.Length;
		for (int i = 0; i < size; i++)
		{
			ActionTypes_Prefabs[i].gameObject.SetActive(valor);
		}
		ActionTypes_Prefabs[1].isOn = valor;
		size = BrushTypes.Length;
		BrushTypes[1].isOn = valor;
	}



	public void BrushType_Change()
	{
		ToBrush();
	}

	public void ThumbNailsCreados()
	{
		ScrollViewTerrains.Init(this);
		ScrollViewGrass.Init(this);
		ScrollViewPrefabs.Init(this);
	}


	/// <summary>
	/// Registers this controller as the shared editor instance, subscribes to the environment and
	/// panel events, and numbers the accordion items so the coroutine switch can identify them. Of
	/// those subscriptions, only the three Voxeland ones are removed again in OnDestroy.
	/// </summary>
	void Start()
	{
		EnviromentPTW.EnviromentPTWEdit = this;
		PanelCoordenadasController.MoveraCheckPoint += PanelCoordenadasController_MoveraCheckPoint;
		EnviromentPTW.EnviromentPTW_Controller.CargadoyRegeneradoEviromentEvent += EnviromentPTW_Controller_CargadoyRegeneradoEviromentEvent;
		EnviromentPTW.EnviromentPTW_Controller.InicioCargaEscena += EnviromentPTW_Controller_InicioCargaEscena;
		CargandoyCreandoEnviroment = false;
		RetardoEdicion = new TimerPTW(RetardoEdicion_MS, true, true, false);
		ToBrush();
		var allitems = Accordion.DataSource.ToArray();
		int sizeallitems = allitems.Length;
		for (int i = 0; i < sizeallitems; i++)
			allitems[i].index = i;

		try
		{
			if (Accordion.gameObject.activeInHierarchy)
			{
				Accordion.Open(allitems[0]);
			}
		}
		catch (Exception e)
		{

		}
		FinCarga();
		voxeland.OnGenerateEvent += Voxeland_OnGenerateEvent;
		voxeland.OnRebuildEvent += Voxeland_OnRebuildEvent;
		voxeland.RecordUndoPTW += Voxeland_RecordUndoPTW;
		VoxelGrassPTW = voxeland.GetComponent<VoxelGrassPTW>();
	}

	private void PanelCoordenadasController_MoveraCheckPoint(Vector3 CheckPoint)
	{
		EnviromentPTW.CamaraUnderWaterActiva.transform.position = CheckPoint;
	}

	private void OnDestroy()
	{
		voxeland.OnGenerateEvent -= Voxeland_OnGenerateEvent;
		voxeland.OnRebuildEvent -= Voxeland_OnRebuildEvent;
		voxeland.RecordUndoPTW -= Voxeland_RecordUndoPTW;
	}

	/// <summary>
	/// A new edit invalidates every pending redo, so the redo stack is cleared before the edit is
	/// recorded.
	/// </summary>
	private void Voxeland_RecordUndoPTW(Voxeland5.Matrix3<byte> matrix, int type, CoordRect brushRect, CoordDir min, CoordDir max)
	{
		ReDos.Clear();
		RecordUndo(matrix, type, brushRect, min, max);
	}

	#region IUndo Redo


	public void Undo_Click()
	{
		PerformUndo();
		UpdateUndoBotons();
	}

	public void Redo_Click()
	{
		PerformRedo();
		Undoboton.interactable = UnDos.Count > 0;
		Redoboton.interactable = ReDos.Count > 0;
	}
	#endregion

	#region CheckScene/ MapaOK
	public void CheckScene_Click()
	{
		CheckScene();
		voxeland.Rebuild();
	}

	/// <summary>
	/// A passing check keeps a byte snapshot of the map as the last good state. A failing check
	/// loads that snapshot back and rebuilds, so before the first successful check, MapaOK holds
	/// whatever the panel already had.
	/// </summary>
	public void CheckScene()
	{
		int areasnum = 0;
		var okterrain = check(out areasnum);
		PanelComprobarEscena.ReStart(okterrain, areasnum);

		if (okterrain)
		{
			DebugScreen.text = "Check: " + check(out areasnum).ToString() + " " + areasnum.ToString();
			PanelComprobarEscena.MapaOK = voxeland.data.ToByteArray(false);
		}
		else
		{
			DebugScreen.text = "Terrain Check Fails!!! Restoring terrain!!!";
			voxeland.data.FromByteArray(PanelComprobarEscena.MapaOK);
			voxeland.Rebuild();
		}
	}

	private void EnviromentPTW_Controller_CargadoyRegeneradoEviromentEvent()
	{
		CheckScene();
		CargandoyCreandoEnviroment = false;
	}

	private void EnviromentPTW_Controller_InicioCargaEscena()
	{
		CargandoyCreandoEnviroment = true;
	}



	private void Voxeland_OnRebuildEvent()
	{
	}

	private void Voxeland_OnGenerateEvent()
	{
	}

	#endregion

	#region Eventos utilizados por VoxelLand de teclado

	public void FinCarga()
	{
	}

	/// <summary>
	/// Returns the form at the index of the first brush toggle that is on. When none is on, prefab
	/// mode falls back to single and the other modes to volume; an exception also yields volume.
	/// </summary>
	private BrushPTW.Form BrushTypeSeleccionada()
	{
		try
		{
			switch (OpcionSeleccionadaAcordeon)
			{
				case OpcionSeleccionadaAcordeon.Tierra:
					int size = BrushTypes.Length;
					for (int i = 0; i < size; i++)
					{
						if (BrushTypes[i].isOn)
						{
							return (BrushPTW.Form)i;
						}
					}
					break;
				case OpcionSeleccionadaAcordeon.Grass:
					size = BrushTypes.Length;
					for (int i = 0; i < size; i++)
					{
						if (BrushTypes[i].isOn)
						{
							return (BrushPTW.Form)i;
						}
					}
					break;
				case OpcionSeleccionadaAcordeon.Prefabs:
					size = BrushTypes.Length;
					for (int i = 0; i < size; i++)
					{
						if (BrushTypes[i].isOn)
						{
							return (BrushPTW.Form)i;
						}
					}
					return BrushPTW.Form.single;
			}
		}
		catch (Exception e)
		{

		}
		return BrushPTW.Form.volume;
	}

	/// <summary>
	/// The index of the first action toggle that is on is taken as the edit mode, so toggle order
	/// must match the EditMode values. Grass and prefab modes both read the grass toggles, and with
	/// none on the result is none.
	/// </summary>
	private Voxeland.EditMode EditModeSeleccionada()
	{
		switch (OpcionSeleccionadaAcordeon)
		{
			case OpcionSeleccionadaAcordeon.Tierra:
				int size = ActionTypes_Terrain.Length;
				for (int i = 0; i < size; i++)
				{
					if (ActionTypes_Terrain[i].isOn)
					{
						return (Voxeland.EditMode)i;
					}
				}
				break;
			case OpcionSeleccionadaAcordeon.Grass:
			case OpcionSeleccionadaAcordeon.Prefabs:
				size = ActionTypes_Grass.Length;
				for (int i = 0; i < size; i++)
				{
					if (ActionTypes_Grass[i].isOn)
					{
						return (Voxeland.EditMode)i;
					}
				}
				break;
		}
		return Voxeland.EditMode.none;
	}



	public void LandSizeMultiplier_EndDrag()
	{
		EnviromentPTW.MultiplicadorSize = (int)LandSizeMultiplier.value;
		EnviromentPTW.UpdateMultiplicadorSize();

		InfoSizeLand();
	}

	/// <summary>
	/// With guiDistancesMax 100 and multiplier 2, the label reads "Size x 2 :: 200 x 200 =
	/// 40000U2".
	/// </summary>
	public void InfoSizeLand()
	{
		float value = voxeland.guiDistancesMax * EnviromentPTW.MultiplicadorSize;
		LandSizeMultiplierInfo.text = "Size x " + EnviromentPTW.MultiplicadorSize.ToString() + " :: " + value.ToString() + " x " + value.ToString() + " = " + (value * value).ToString() + "U2";
	}

	public void ToForm()
	{
		LandSizeMultiplier.value = EnviromentPTW.MultiplicadorSize;
		AmbientOcclusion.value = EnviromentPTW.Voxeland.landTypes.ambientOcclusion;
		InfoSizeLand();
	}

	public void PlanosdeCorteSliderModificados_Event()
	{
		SizesVoxeland.PlanosdeCorteSliderModificados_Event();

		ToBrush(); //Solo arreglar la altura del cursor
	}

	public void PlanosdeCorteSliderModificados_AlturaMaxima_Event()
	{
		SizesVoxeland.PlanosdeCorteSliderModificados_AlturaMaxima_Event();
		ToBrush();
	}

	public void PlanosdeCorteNumerosModificados_Event()
	{
		SizesVoxeland.PlanosdeCorteNumerosModificados_Event();

		ToBrush(); 
	}

	public void PlanosdeCorteNumerosModificados_AlturaMaxima_Event()
	{
		SizesVoxeland.PlanosdeCorteNumerosModificados_AlturaMaxima_Event();
		ToBrush();
	}

	/// <summary>
	/// Copies the UI state into voxeland.brush, and into editMode and the edit delay. The guard
	/// flag is reset after the catch, so an exception does not leave ToBrush blocked; it also
	/// returns early before Show has supplied a Voxeland.
	/// </summary>
	public void ToBrush()
	{
		try
		{
			if (CargadoBrush || voxeland == null)
			{
				return;
			}

			// The size sliders receive the current land multiplier before their values are read,
			// so that the brush extents use the same scale.
			SizesVoxeland.Size.Multiplicador = EnviromentPTW.MultiplicadorSize;
			SizesVoxeland.ExtentVectorPTW_X.Multiplicador = EnviromentPTW.MultiplicadorSize;
			SizesVoxeland.ExtentVectorPTW_Y.Multiplicador = EnviromentPTW.MultiplicadorSize;
			SizesVoxeland.ExtentVectorPTW_Z.Multiplicador = EnviromentPTW.MultiplicadorSize;


			RetardoEdicion_MS = VelocidadBrush.value;
			CargadoBrush = true;

			voxeland.brush.round = Round.isOn;
			voxeland.brush.form = BrushTypeSeleccionada();
			editMode = EditModeSeleccionada();
			voxeland.brush.extent = (int)SizesVoxeland.Size.value;
			SizesVoxeland.PanelSizeActivar(voxeland.brush);
			voxeland.continuousPainting = Continuous.isOn;
			SizesVoxeland.toBrush(ref voxeland.brush);
		}
		catch (Exception e)
		{
			DebugPTW.LogError("Error en ToBrush: " + e.Message);
		}
		CargadoBrush = false;
	}


	public void SetSelectedTool(int tool)
	{
		selectedTool = tool;
	}

	public void SetMouseLook(bool val)
	{
		cameraController.lockCursor = val;
	}

	public void SetGravity(bool val)
	{
		cameraController.lockCursor = val;
	}
	#endregion

	#endregion
}
