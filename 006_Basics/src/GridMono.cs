/*
 * Builds hexagonal layouts as lists of world positions tagged with cube coordinates (x, y, z with
 * x+y+z = 0), and keeps a scene grid of tile objects keyed by coordinate string for neighbour,
 * range and distance queries. Each static Gen method reseeds Unity's random generator, walks a
 * coordinate range, turns coordinates into positions from the hex radius and orientation, adds
 * jitter, stores items through AddItem, and then shifts every item for the chosen pivot with
 * OffsetPosiciones. PositionsGrid keeps Items in insertion order and Indexs as a lookup layer for
 * DameItem, which OrdenarIndicesDesde can rewrite into neighbour-walk order. GenerateGrid clears
 * the tile dictionary and rebuilds the shared mesh that CreateHexGO hands to every new tile.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PorralCore;

[Serializable]
public class PositionGrid{
	public Vector3 position;
	public string Name;
	public Quaternion rotation;
	public Vector3 localScale;
	public Vector3 Coord;
	public bool Usado;
	public PositionGrid(){

	}
	/// <summary>
	/// The name is made from the coordinate, so (1,-1,0) gives "[1,-1,0]". The item starts with
	/// Usado false.
	/// </summary>
	public PositionGrid(Vector3 pos,Quaternion rotation,Vector3 localscale,Vector3 Coord){
		position = pos;
		this.Coord = Coord;
		Name = "[" + Coord.x.ToString() + "," + Coord.y.ToString() + "," + Coord.z.ToString() + "]";
		this.rotation = rotation;
		localScale = localscale;
		Usado = false;
	 }
}
/// <summary>
/// Items keeps the positions in the order they were added. Indexs maps a logical position to a slot
/// in Items, and DameItem reads through it.
/// </summary>
[Serializable]
public class PositionsGrid{
	public List<PositionGrid> Items = new List<PositionGrid>();
	public List<int> Indexs = new List<int>();
	/// <summary>
	/// Each of the six offsets sums to zero, so a neighbour coordinate stays on the x+y+z = 0
	/// plane.
	/// </summary>
	private static Vector3[] directions = {
		new Vector3(1, -1, 0),
		new Vector3(1, 0, -1),
		new Vector3(0, 1, -1),
		new Vector3(-1, 1, 0),
		new Vector3(-1, 0, 1),
		new Vector3(0, -1, 1)
	};

	/// <summary>
	/// This returns null, not an empty list, when ItemIndex is not below Count, so callers must
	/// tell "bad index" apart from "no neighbours".
	/// </summary>
	public List<PositionGrid> Vecinos(int ItemIndex) {
		if (ItemIndex<Items.Count)
		{
			return Vecinos(Items[ItemIndex]);
		}
		return null;
	}
	/// <summary>
	/// Each direction does a linear Find over Items, so one call costs about six passes over the
	/// list. Only the first item whose Coord matches in a direction is returned.
	/// </summary>
	public List<PositionGrid> Vecinos(PositionGrid Item) {
		List<PositionGrid> neighbours = new List<PositionGrid>();
		// For each direction in the direction array, add its direction to the
		// index of the current tile and check the grid's contents for the tile.
		// If it's there, add it to the list.
		for (int i = 0; i < 6; i++) {
			Vector3 neighbourCoord = Item.Coord + directions[i];
			PositionGrid Grid = Items.Find(q=>q.Coord.EsExatamenteIgual(neighbourCoord));
			if (Grid!=null) {
				neighbours.Add(Grid);
			}
		}
		return neighbours;
	}
	public List<int> VecinosIndex(int ItemIndex) {
		if (ItemIndex<Items.Count)
		{
			return VecinosIndex(Items[ItemIndex]);
		}
		return null;
	}
	/// <summary>
	/// The result holds slots in Items, not positions in Indexs, so these values must not be passed
	/// to DameItem.
	/// </summary>
	public List<int> VecinosIndex(PositionGrid Item) {
		List<int> neighbours = new List<int>();
		// For each direction in the direction array, add its direction to the
		// index of the current tile and check the grid's contents for the tile.
		// If it's there, add it to the list.
		for (int i = 0; i < 6; i++) {
			Vector3 neighbourCoord = Item.Coord + directions[i];
			int index = Items.FindIndex(q=>q.Coord.EsExatamenteIgual(neighbourCoord));
			if (index!=-1) {
				neighbours.Add(index);
			}
		}
		return neighbours;
	}
	/// <summary>
	/// Replaces Indexs with the items reachable from Inicio, in the order the recursive walk finds
	/// them, with Inicio first. Items not connected to Inicio drop out of Indexs. If Inicio is out
	/// of range, Indexs is left unchanged.
	/// </summary>
	public void OrdenarIndicesDesde(int Inicio){
		if (Inicio<Items.Count)
		{
			List<int> NuevosIndices = new List<int>();
			NuevosIndices.Add(Inicio);
			NuevosIndices = OrdenarIndicesDesdeint(Inicio,NuevosIndices);
			Indexs = NuevosIndices;
		}


	}
	/// <summary>
	/// The indices list is both the visited set and the output, and it is changed in place. Each
	/// item's unvisited neighbours are appended together before the walk recurses into them, so
	/// from start 0 with neighbours 1 and 2 the list begins [0, 1, 2]. Contains is linear, and the
	/// recursion can go as deep as the number of items.
	/// </summary>
	public List<int> OrdenarIndicesDesdeint(int Inicio,List<int> indices){
		if (Inicio<Items.Count)
		{
			List<int> NuevosIndices = new List<int>();
			List<int> vecinos = VecinosIndex(Inicio);
			int cant = vecinos.Count;
			for (int i = 0; i < cant; i++)
			{
				if (!indices.Contains(vecinos[i]))
				{
					indices.Add(vecinos[i]);
					NuevosIndices.Add(vecinos[i]);
				}
			}
			// All new neighbours are claimed before any recursion starts, so a deeper call cannot
			// add them a second time.
			cant = NuevosIndices.Count;
			for (int i = 0; i < cant; i++)
			{
				OrdenarIndicesDesdeint(NuevosIndices[i],indices);
			}

		}


		return indices;
	}
	public int Count{
		get{
			return Items.Count;
		}
	}
	/// <summary>
	/// Indexs gets the index that was passed in, not Items.Count-1. The Gen methods pass a counter
	/// that starts at 0, so the two stay in step. The name gains a prefix, giving for example "3 ::
	/// [1,-1,0]".
	/// </summary>
	internal void AddItem(Vector3 pos,Quaternion rotation,Vector3 localscale,int index,Vector3 Coord)
	{
		var nuevoItem = new PositionGrid(pos,rotation,localscale,Coord);
		Items.Add(nuevoItem);
		nuevoItem.Name = index.ToString() + " ::  " + nuevoItem.Name;
		Indexs.Add(index);
	}
	internal void Add(PositionGrid item)
	{
		Items.Add(item);
		Indexs.Add(Items.Count-1);
	}
	/// <summary>
	/// The lookup goes through Indexs, so after OrdenarIndicesDesde position i returns the i-th
	/// item of the walk order, not Items[i].
	/// </summary>
	public PositionGrid DameItem(int index)
	{
		index = Indexs[index];
		return Items[index];
	}
	/// <summary>
	/// Moves every item by a pivot offset built from SizeTotal, changes Items in place and returns
	/// the same object. For example, MedioCentro with SizeTotal (10,0,6) adds (-5,0,3) to each
	/// position. When T is given, each shifted position is passed through
	/// FromMeshVertexToTransform(T).
	/// </summary>
	public PositionsGrid OffsetPosiciones(GridPivotEnum GridPivot,Vector3 SizeTotal,Transform T)
	{
		Vector3 forzarPivot;
		switch (GridPivot)
		{
			case GridPivotEnum.SuperiorDerecha:
				forzarPivot = Vector3.zero;
				break;
			case GridPivotEnum.SuperiorCentro:
				forzarPivot = new Vector3(-SizeTotal.x * 0.5f, 0, 0);
				break;
			case GridPivotEnum.SuperiorIzquierda:
				forzarPivot = new Vector3(-SizeTotal.x, 0, 0);
				break;
			case GridPivotEnum.MedioDerecha:
				forzarPivot = new Vector3(0, 0, SizeTotal.z * 0.5f);
				break;
			case GridPivotEnum.MedioCentro:
				forzarPivot = new Vector3(-SizeTotal.x * 0.5f, 0, SizeTotal.z * 0.5f);
				break;
			case GridPivotEnum.MedioIzquierda:
				forzarPivot = new Vector3(-SizeTotal.x, 0, SizeTotal.z * 0.5f);
				break;
			case GridPivotEnum.InferiorDerecha:
				forzarPivot = new Vector3(0, 0, SizeTotal.z);
				break;
			case GridPivotEnum.InferiorCentro:
				forzarPivot = new Vector3(-SizeTotal.x * 0.5f, 0, SizeTotal.z);
				break;
			case GridPivotEnum.InferiorIzquierda:
				forzarPivot = new Vector3(-SizeTotal.x, 0, SizeTotal.z);
				break;
			default:
				forzarPivot = Vector3.zero;
				break;
		}
		int cant = Items.Count;
		Vector3 preVector;
		bool existeTransform = T!=null;
		for (int i = 0; i < cant; i++)
		{
			preVector = Items[i].position+forzarPivot;
			if (existeTransform)
			{
				Items[i].position = preVector.FromMeshVertexToTransform(T);
			}else{
			Items[i].position = preVector;
			}
		}
		return this;
	}

	internal void Clear()
	{
		Items.Clear();
		Indexs.Clear();
	}
}
/// <summary>
/// Awake sets inst only for the first instance, so later instances never replace it.
/// </summary>
public class GridMono : MonoBehaviour{
	public static GridMono inst;
	[Range(0,10)]
	public float AltoPieza = 0.1f;
	public MapShape mapShape;
	public int mapWidth;
	public int mapHeight;
	public HexOrientation hexOrientation = HexOrientation.Flat;
	public float hexRadius = 1.0f;
	public bool addColliders = true;
	public GridPivotEnum GridPivot;

	public Material[] hexMaterials;

	private Mesh hexMesh;
	/// <summary>
	/// Returns the live dictionary itself, so changes made by callers affect the grid.
	/// </summary>
	public Dictionary<string, TileMono> Tiles{
		get{return grid;}
	}

	/// <summary>
	/// Keys are CubeIndex.ToString(), so every lookup depends on that string form matching between
	/// insert and query.
	/// </summary>
	private Dictionary<string, TileMono> grid = new Dictionary<string, TileMono>();

	/// <summary>
	/// Builds no tiles itself. It clears the old tiles and then rebuilds hexMesh, which CreateHexGO
	/// needs.
	/// </summary>
	public void GenerateGrid() {
		ClearGrid();
		GetMesh();
	}

	/// <summary>
	/// DestroyImmediate also works outside play mode. The dictionary is cleared only after the
	/// loop, because changing it while enumerating would throw.
	/// </summary>
	public void ClearGrid() {
		Debug.Log("Clearing grid...");
		foreach (var tile in grid) {
			DestroyImmediate(tile.Value.gameObject);
		}
		grid.Clear ();
	}

	private void Awake(){
		if (!inst)
		{
			inst = this;
		}
	}

	public TileMono TileAt(CubeIndex index) {
		if (grid.ContainsKey(index.ToString()))
			return grid[index.ToString()];
		return null;
	}

	public TileMono TileAt(int x, int y, int z) {
		return TileAt(new CubeIndex(x, y, z));
	}

	public TileMono TileAt(int x, int z) {
		return TileAt(new CubeIndex(x, z));
	}

	/// <summary>
	/// A null tile gives an empty list, so the coordinate overloads return an empty list for a
	/// coordinate that has no tile.
	/// </summary>
	public List<TileMono> Neighbours(TileMono tile) {
		List<TileMono> neighbours = new List<TileMono>();
		if (tile == null)
			return neighbours;
		// For each direction in the direction array, add its direction to the
		// index of the current tile and check the grid's contents for the tile.
		// If it's there, add it to the list.
		for (int i = 0; i < 6; i++) {
			CubeIndex neighbourIndex = tile.index + directions[i];
			if (grid.ContainsKey(neighbourIndex.ToString())) {
				neighbours.Add(grid[neighbourIndex.ToString()]);
			}
		}
		return neighbours;
	}

	/// <summary>
	/// These are the same six offsets as in PositionsGrid, typed as CubeIndex for the tile
	/// dictionary.
	/// </summary>
	private static CubeIndex[] directions = {
		new CubeIndex(1, -1, 0),
		new CubeIndex(1, 0, -1),
		new CubeIndex(0, 1, -1),
		new CubeIndex(-1, 1, 0),
		new CubeIndex(-1, 0, 1),
		new CubeIndex(0, -1, 1)
	};

	public List<TileMono> Neighbours(CubeIndex index) {
		return Neighbours(TileAt(index));
	}

	public List<TileMono> Neighbours(int x, int y, int z) {
		return Neighbours(TileAt(x, y, z));
	}

	public List<TileMono> Neighbours(int x, int z) {
		return Neighbours(TileAt(x, z));
	}
	/// <summary>
	/// center must be non-null because center.index is read for every offset. The loops visit every
	/// cube offset within range, which is 3N(N+1)+1 offsets for range N (7 for range 1). Only
	/// offsets that have a tile are returned.
	/// </summary>
	public List<TileMono> TilesInRange(TileMono center, int range) {
		List<TileMono> results = new List<TileMono>();
		// For each x, y and z in the range (-N <-> N for a radius of N)
		for (int x = -range; x <= range; x++) {
			// These bounds keep z = -x-y within ±range. For example, x=1 with range 1 lets y run
			// from -1 to 0.
			for (int y = Mathf.Max(-range, -x - range); y <= Mathf.Min(range, -x + range); y++) {
				// Calculate the index as per operation in redblobgames' hex spiral guide,
				// then add the gridCenter to it to adjust for the range.
				CubeIndex tileIndex = new CubeIndex(x, y, -x -y) + center.index;
				// If our grid contains a tile with the targetted index, add it to the list.
				if (grid.ContainsKey(tileIndex.ToString())) {
					results.Add(grid[tileIndex.ToString()]);
				}
			}
		}
		return results;
	}

	public List<TileMono> TilesInRange(CubeIndex index, int range) {
		return TilesInRange(TileAt(index), range);
	}

	public List<TileMono> TilesInRange(int x, int y, int z, int range) {
		return TilesInRange(TileAt(x, y, z), range);
	}

	public List<TileMono> TilesInRange(int x, int z, int range) {
		return TilesInRange(TileAt(x, z), range);
	}

	/// <summary>
	/// For example, (0,0,0) to (2,-1,-1) gives (2+1+1)/2 = 2. The integer division is exact while
	/// both indices lie on the x+y+z = 0 plane.
	/// </summary>
	public int Distance(CubeIndex a, CubeIndex b) {
		// Absolute value of all difference in index coordinates over 2.
		return (Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z)) / 2;
	}

	public int Distance(TileMono a, TileMono b) {
		return Distance(a.index, b.index);
	}


	/// <summary>
	/// hexMesh is reset and then filled through the ref parameter, so tiles created afterwards
	/// share this one mesh.
	/// </summary>
	private void GetMesh() {
		hexMesh = null;
		TileMono.GetHexMesh(hexRadius, hexOrientation,AltoPieza,ref hexMesh);
	
	
	}
/// <summary>
/// Produces a hexagon of radius max = larger dimension minus 1, so width 3 and height 2 give max 2
/// and 19 items. With the Flat layout and radius 1, the item x=1, y=0 sits at (1.5, 0, 0.866)
/// before jitter and pivot.
/// </summary>
public static PositionsGrid GenHexDistribution(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation,GridPivotEnum GridPivot,Vector2 Randomize,int seed,Transform T = null){
	// Reseeding Unity's global generator makes the same seed give the same jitter. It also resets
	// the sequence for any other code that uses UnityEngine.Random.
	UnityEngine.Random.InitState(seed);
		PositionsGrid Posiciones = new PositionsGrid();
		int index = 0;
		Vector3 position = Vector3.zero;
	
		int max = Mathf.Max(mapWidth, mapHeight)-1;
		
		for (int x = -max; x <= max; x++) {
			for (int y = Mathf.Max(-max, -x-max); y <= Mathf.Min(max, -x+max); y++) {
				switch (hexOrientation) {
					case HexOrientation.Flat:
						position.x = hexRadius * 3f / 2f * x;
						position.z = hexRadius * Mathf.Sqrt(3f) * (y + (x / 2f));
						break;
					case HexOrientation.Pointy:
						position.x = hexRadius * Mathf.Sqrt(3f) * (x + (y / 2f));
						position.z = hexRadius * 3f / 2f * y;
						break;
					default:
						break;
				}
				// Jitter applies to x and z only, within ±Randomize.x and ±Randomize.y. A zero
				// Randomize adds nothing.
				Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-Randomize.x,Randomize.x),0,UnityEngine.Random.Range(-Randomize.y,Randomize.y));
				position+=randomVector;
				Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(x,y,-x-y));
				index++;
			}
		}
		// SizeTotal is hexRadius times the width and height. It only sizes the pivot shift and
		// does not measure the real extent of the layout.
		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);
	}
	/// <summary>
	/// IndexClampNext(mapHeight) gives the next z. When it comes back as 0, x is incremented, which
	/// moves the counters to the next column.
	/// </summary>
	public Vector3Int DameInidices(int  index , int x, int z){
		z = z.IndexClampNext(mapHeight);
		if (z==0)
		{
			x++;
			
		}
		return new Vector3Int(x,0,z);
	}

	/// <summary>
	/// Creates tile objects directly, using the full larger dimension as the radius. grid.Add
	/// throws if two tiles produce the same key string.
	/// </summary>
	private void GenHexShape_old() {
		Debug.Log("Generating hexagonal shaped grid...");

		TileMono tile;
		Vector3 position = Vector3.zero;
		// radius of the map
		int max = Mathf.Max(mapWidth, mapHeight);
		for (int x = -max; x <= max; x++) {
			for (int y = Mathf.Max(-max, -x-max); y <= Mathf.Min(max, -x+max); y++) {
				switch (hexOrientation) {
					case HexOrientation.Flat:
						position.x = hexRadius * 3f / 2f * x;
						position.z = hexRadius * Mathf.Sqrt(3f) * (y + (x / 2f));
						break;
					case HexOrientation.Pointy:
						position.x = hexRadius * Mathf.Sqrt(3f) * (x + (y / 2f));
						position.z = hexRadius * 3f / 2f * y;
						break;
					default:
						break;
				}
				tile = CreateHexGO(position, "Hex[" + x + "," + y + "," + (-x-y) + "]");
				tile.index = new CubeIndex(x, y, -x-y);
				grid.Add(tile.index.ToString(), tile);
			}
		}
	}
	/// <summary>
	/// Flat layout: column i holds mapHeight items with y starting at -(i&gt;&gt;1), which keeps
	/// the rows straight. For example, i=3 starts at y=-1. Pointy swaps the roles of the two
	/// dimensions. Either way there are mapWidth*mapHeight items.
	/// </summary>
	public static PositionsGrid GenRectShape(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation,GridPivotEnum GridPivot, Vector2 Randomize,int seed,Transform T = null) {
		UnityEngine.Random.InitState(seed);
		PositionsGrid Posiciones = new PositionsGrid();
	
		Vector3 position = Vector3.zero;
		int index = 0;
		switch (hexOrientation) {
			case HexOrientation.Flat:
				for (int i = 0; i < mapWidth; i++) {
					// For the non-negative i used here, i>>1 equals i/2 rounded down.
					int x = i >> 1;
					for (int y = -x; y < mapHeight - x; y++) {
						position.x = hexRadius * 3f / 2f * i;
						position.z = hexRadius * Mathf.Sqrt(3f) * (y + (i / 2f));
						Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-Randomize.x,Randomize.x),0,UnityEngine.Random.Range(-Randomize.y,Randomize.y));
						position+=randomVector;
						Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(i,y,-i-y));
						index++;
					}
				}
				break;
			case HexOrientation.Pointy:
				for (int i = 0; i < mapHeight; i++) {
					int x = i >> 1;
					for (int y = -x; y < mapWidth - x; y++) {
						position.x = hexRadius * Mathf.Sqrt(3f) * (y + (i / 2f));
						position.z = hexRadius * 3f / 2f * i;
                        Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-Randomize.x,Randomize.x),0,UnityEngine.Random.Range(-Randomize.y,Randomize.y));
						position+=randomVector;
						Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(y,i,-y-i));
						index++;
					}
				}
				break;
			default:
				break;
		}
		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);

	}

	/// <summary>
	/// Positions are taken through DameItem, so they follow the Indexs order. Tile indices come
	/// from the DameInidices counters stored as (x,0,y), not from the item's Coord. grid.Add throws
	/// on a duplicate key.
	/// </summary>
	private void GenShape(PositionsGrid Posiciones) {
		TileMono tile;
		int count = Posiciones.Count;
		int x = 0;
		int y = 0;
		for (int i = 0; i < count; i++) {

			Vector3Int nuevosIndices = DameInidices(i,x,y);
			x = nuevosIndices.x;
			y = nuevosIndices.z;
			
			PositionGrid item = Posiciones.DameItem(i);
			tile = CreateHexGO(item.position, item.Name);
			tile.transform.localEulerAngles = Vector3.zero;
			tile.index = new CubeIndex(x, 0, y);
			grid.Add(tile.index.ToString(), tile);
		}
	}

	/// <summary>
	/// Both bounds are inclusive, so the grid has (mapWidth+1)*(mapHeight+1) items. For example,
	/// width 2 and height 3 give 12 items.
	/// </summary>
	public static PositionsGrid GenParrallShape(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation, GridPivotEnum GridPivot, Vector2 Randomize,int seed,Transform T = null) {
		Debug.Log("Generating parrellelogram shaped grid...");
		PositionsGrid Posiciones = new PositionsGrid();
		UnityEngine.Random.InitState(seed);
		Vector3 position = Vector3.zero;
		int index = 0;
		for (int x = 0; x <= mapWidth; x++) {
			for (int y = 0; y <= mapHeight; y++) {
				switch (hexOrientation) {
					case HexOrientation.Flat:
						position.x = hexRadius * 3f / 2f * x;
						position.z = hexRadius * Mathf.Sqrt(3f) * (y + (x / 2f));
						break;
					case HexOrientation.Pointy:
						position.x = hexRadius * Mathf.Sqrt(3f) * (x + (y / 2f));
						position.z = hexRadius * 3f / 2f * y;
						break;
					default:
						break;
				}
                Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-Randomize.x,Randomize.x),0,UnityEngine.Random.Range(-Randomize.y,Randomize.y));
						position+=randomVector;
				Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(x,y,-x-y));
				index++;
			}
		}

		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);

	}

	/// <summary>
	/// Gives triangle coordinates with (r+1)(r+2)/2 items, for example 6 items for r=2. All items
	/// are placed at the origin before the pivot shift.
	/// </summary>
	public static PositionsGrid GenOnePoint(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation, GridPivotEnum GridPivot, Transform T = null) {
		Debug.Log("Generating triangular shaped grid...");
		PositionsGrid Posiciones = new PositionsGrid();
		int index  = 0;
		Vector3 position = Vector3.zero;
		// radius of the map
		int radius = Mathf.Max(mapWidth, mapHeight);
		for (int x = 0; x <= radius; x++) {
			for (int y = 0; y <= radius - x; y++) {
						position = Vector2.zero;
				Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(x,y,-x-y));
index++;
			}
		}
		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);
	}

	/// <summary>
	/// Randomize is scaled by the original hexRadius*10 before hexRadius itself is multiplied by
	/// 20. Each item sits on a circle of that radius at angle 2π·index/cant. Separate jitter is
	/// added to the cosine and sine angles, so points can leave the exact circle. For r=1, cant is
	/// 3 and item 1 falls at 120°. The pivot size uses the scaled radius.
	/// </summary>
	public static PositionsGrid GenOneCircle(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation, GridPivotEnum GridPivot, Vector2 Randomize,int seed, Transform T = null) {
		UnityEngine.Random.InitState(seed);
		Randomize*=hexRadius*10;
		Debug.Log("Generating Circle shaped grid...");
		hexRadius*=20;
		PositionsGrid Posiciones = new PositionsGrid();
		int index  = 0;
		Vector3 position = Vector3.zero;
		// radius of the map
		int cant = 0;
		int radius = Mathf.Max(mapWidth, mapHeight);
		// This first pass counts the items, because cant divides every angle and must be known
		// before any item is placed.
		for (int x = 0; x <= radius; x++) {
			for (int y = 0; y <= radius - x; y++) {
				cant++;
			}
		}

		for (int x = 0; x <= radius; x++) {
			for (int y = 0; y <= radius - x; y++) {
						Vector2 randomVector = new Vector2(UnityEngine.Random.Range(-Randomize.x,Randomize.x),UnityEngine.Random.Range(-Randomize.y,Randomize.y));

						position = new Vector3(hexRadius*(float)Math.Cos(2 * Math.PI * (index+ randomVector.x) / cant),0,hexRadius*(float)Math.Sin(2 * Math.PI * (index+ randomVector.y) / cant));
				Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(x,y,-x-y));
index++;
			}
		}
		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);
	}

	/// <summary>
	/// Uses the same triangle of coordinates as GenOnePoint, but with hex spacing and jitter.
	/// </summary>
	public static PositionsGrid GenTriShape(int mapWidth,int mapHeight,float hexRadius,HexOrientation hexOrientation, GridPivotEnum GridPivot,	Vector2 Randomize, int seed, Transform T = null) {
		
		Debug.Log("Generating triangular shaped grid...");
		UnityEngine.Random.InitState(seed);
		PositionsGrid Posiciones = new PositionsGrid();
		int index = 0;
		Vector3 position = Vector3.zero;
		// radius of the map
		int radius = Mathf.Max(mapWidth, mapHeight);
		for (int x = 0; x <= radius; x++) {
			for (int y = 0; y <= radius - x; y++) {
				switch (hexOrientation) {
					case HexOrientation.Flat:
						position.x = hexRadius * 3f / 2f * x;
						position.z = hexRadius * Mathf.Sqrt(3f) * (y + (x / 2f));
						break;
					case HexOrientation.Pointy:
						position.x = hexRadius * Mathf.Sqrt(3f) * (x + (y / 2f));
						position.z = hexRadius * 3f / 2f * y;
						break;
					default:
						break;
				}
				Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-Randomize.x,Randomize.x),0,UnityEngine.Random.Range(-Randomize.y,Randomize.y));
						position+=randomVector;
				Posiciones.AddItem(position,Quaternion.identity,Vector3.one,index,new Vector3(x,y,-x-y));
				index++;
			}
		}
		return Posiciones.OffsetPosiciones(GridPivot,new Vector3(hexRadius*mapWidth,0,hexRadius*mapHeight),T);
	}

	/// <summary>
	/// Replaces any existing array. Every tile created after this call gets both materials on its
	/// renderer.
	/// </summary>
	public void SetMaterials(Material Hexmaterial,Material Hexmaterial1)
	{
		hexMaterials = new Material[2];
		hexMaterials[0] = Hexmaterial;
		hexMaterials[1] = Hexmaterial1;
	}
	

	/// <summary>
	/// Each tile shares hexMesh, both for rendering and, when addColliders is set, as a convex
	/// collider. The position is set before parenting, and setting transform.parent keeps the world
	/// position. A missing material array is logged but still assigned.
	/// </summary>
	private TileMono CreateHexGO(Vector3 postion, string name) {
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(TileMono));
		if (addColliders) {
			go.AddComponent<MeshCollider>();
		}
		go.transform.position = postion;
		go.transform.parent = this.transform;
		TileMono hex = go.GetComponent<TileMono>();
		MeshFilter mesh = go.GetComponent<MeshFilter>();
		MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
		mesh.sharedMesh = hexMesh;
		if (hexMaterials==null || hexMaterials.Length==0)
		{
			DebugPTW.logError("Grid sin materiales definidos!!!");
		}
		meshRenderer.materials = hexMaterials;
		if (addColliders) {
			MeshCollider collider = go.GetComponent<MeshCollider>();
			collider.convex = true;
			collider.sharedMesh = hexMesh;
		}
		return hex;
	}

}
