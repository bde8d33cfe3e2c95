// The author's own code, missing from the tree, written from its callers: AssetMMLoad, the loader
// of one asset of a scene file or of the store (an "Asset" node of the XML, with its AssetDB, its
// names, its type, its transform and its children in "Assets"). It is an Asset (it shares the
// names, the type and the GameObject of AssetBase) plus the loading steps: FromXML reads the node,
// PostCarga / PostCarga_Sync get its GameObject (the MM file of its bundle, the bundle's prefab, or
// an empty object for folders and dimensions), ColocarenlaEscena hangs it in the slide, and the
// editor then builds its DrawPoligonPTW_Controller from it (CintaMain_MeshEditor.CrearObjetoFromAsset).
// The DiapositivaROOT of EscenaMM is one as well: the slide root, holding the linear list of every
// asset loaded in the slide.
using System;
using System.Collections.Generic;
using System.Text;
using MovementEffects;
using UnityEngine;

[Serializable]
public class AssetMMLoad : Asset
{
	/// <summary>Qué parte de un asset se separa (desata) como objeto propio del editor.</summary>
	public enum TipoGameObjectSeparable
	{
		Nulo,
		MeshFiler,
		Luz,
		Sonido,
		SistemaParticulas,
		OnlyShader_PostProcess_Manager
	}

	#region Datos
	/// <summary>Los hijos del nodo ("Assets" del XML).</summary>
	[NonSerialized]
	public List<AssetMMLoad> Assets = new List<AssetMMLoad>();
	/// <summary>El nodo "Assets" tal como venía.</summary>
	public StringBuilder Assets_XML = new StringBuilder();
	/// <summary>En la raíz de la diapositiva: todos los assets cargados en ella, en orden lineal.</summary>
	[NonSerialized]
	public List<AssetMMLoad> AssetsDiapositiva_Listalineal = new List<AssetMMLoad>();
	/// <summary>El XML entero con el que se instanció.</summary>
	public StringBuilder XMLAssetDB = new StringBuilder();
	/// <summary>El ID del asset padre (-1: cuelga de la diapositiva).</summary>
	public long PadreAssetID = -1;
	[NonSerialized]
	public AssetMMLoad PadreAsset;
	/// <summary>Si se pone en la escena (false: se carga oculto).</summary>
	public bool Instanciar = true;
	public bool VisibleenPanel = true;
	/// <summary>La transformada guardada del asset ("transform"); null si el nodo no la trae.</summary>
	public Transformada Transformada;
	/// <summary>true cuando PostCarga ha terminado (el GameObject ya existe).</summary>
	public bool PostCarga_Completado;
	/// <summary>Los MeshFilter del modelo (uno solo si es una pieza desatada).</summary>
	[NonSerialized]
	public List<MeshFilter> MeshFilters = new List<MeshFilter>();
	/// <summary>Los deformadores del modelo (null hasta InitMeshDeformers).</summary>
	[NonSerialized]
	public List<MeshDeformer> MeshDeformers;

	[NonSerialized]
	private Transform TransformPadre;
	private string IDBundle = "";
	[NonSerialized]
	private GameObject _GameObjectParaSplineArray;
	#endregion

	public AssetMMLoad()
	{
		AssetDB = new AssetDB();
	}

	/// <summary>El ID del asset en la base de datos (el de su AssetDB).</summary>
	public new string IDAssetDB
	{
		get { return AssetDB != null ? AssetDB.IDAssetDB : ""; }
	}

	/// <summary>La transformada de la que cuelgan los objetos del asset (en la raíz: la diapositiva).</summary>
	public Transform PadreTransformada
	{
		get { return _GameObject != null ? _GameObject.transform : null; }
	}

	/// <summary>El pivote del asset: su GameObject, con su posición, giro y escala locales.</summary>
	public Transform PosicionPivotAsset
	{
		get { return _GameObject != null ? _GameObject.transform : null; }
	}

	#region XML
	/// <summary>
	/// Lee un nodo "Asset": AssetDB, nombres (NAE, NAP en Base64), tipo (TGO), AssetID y PadreAssetID,
	/// los indicadores (IPS, ESA, i2d, VeP, M, H, Zo), la transformada y los hijos ("Assets"). Los
	/// nombres largos de las versiones viejas se leen también. Con CargarHijos se leen los hijos en Assets.
	/// </summary>
	public void FromXML(StringBuilder xml, Transform Padre, bool CargarHijos = true)
	{
		TransformPadre = Padre;
		XMLAssetDB = xml;
		PTW_XML X = new PTW_XML(new StringBuilder(xml.ToString()));
		X.HacerTrimAlDevolverelNodo = false;
		// Los nodos anidados se sacan primero, para que sus campos no se lean como los del asset.
		Assets_XML = X.NodotoStringBuilder("Assets", "", "", true, false, true);
		X.InitReadPosition();
		StringBuilder Especifico = X.NodotoStringBuilder("Especifico", "", "", true, false, true);
		X.InitReadPosition();
		StringBuilder NodoAssetDB = X.NodotoStringBuilder("AssetDB", "", "", true, false, true);
		if (NodoAssetDB.ToString() != "")
			AssetDB.FromXML(NodoAssetDB);
		IDBundle = AssetDB.Bundle != null ? AssetDB.Bundle.IDBundle : "";
		X.InitReadPosition();
		string T = X.Nodo("transform", "", "", true, false, true);
		Transformada = T != "" ? new Transformada(T) : null;

		NombreAssetenEscena = Leer(X, "NAE", "NombreAssetenEscena", NombreAssetenEscena);
		string nap = Leer(X, "NAP", "NombreAssetPublico", "");
		if (nap != "")
			NombreAssetPublico = helperPTW.Decode64toString(nap);
		string tgo = Leer(X, "TGO", "TipoGameObject", "");
		if (tgo != "")
			TipoGameObject = (TipoGameObject)StringExtensions.ToINT(tgo);
		string id = Leer(X, "AssetID", "AssetID", "");
		if (id != "")
			IDAsset = StringExtensions.ToInt64(id);
		PadreAssetID = StringExtensions.ToInt64(Leer(X, "PadreAssetID", "PadreAssetID", "-1"));
		InstanciarPosicionLibre = helperPTW.buleano(Leer(X, "IPS", "InstanciarPosicionLibre", "0"), false);
		EsSubAsset = helperPTW.buleano(Leer(X, "ESA", "EsSubAsset", "0"), false);
		Objeto2D = helperPTW.buleano(Leer(X, "i2d", "Objeto2D", "0"), false);
		VisibleenPanel = helperPTW.buleano(Leer(X, "VeP", "VisibleenPanel", "1"), true);
		Modificable = helperPTW.buleano(Leer(X, "M", "Modificable", "0"), false);
		Humanoide = helperPTW.buleano(Leer(X, "H", "Humanoid", "0"), false);
		string zo = Leer(X, "Zo", "Zorder", "");
		if (zo != "")
			Zorder = StringExtensions.ToINT(zo);

		Assets = new List<AssetMMLoad>();
		if (CargarHijos && Assets_XML.ToString() != "")
		{
			List<AssetMMLoad> Hijos = helperPTW.CargarListaAssest(Assets_XML, null, null);
			if (Hijos != null)
			{
				for (int i = 0; i < Hijos.Count; i++)
				{
					Hijos[i].PadreAsset = this;
					Assets.Add(Hijos[i]);
				}
			}
		}
	}

	private static string Leer(PTW_XML X, string Corto, string Largo, string SiNulo)
	{
		X.InitReadPosition();
		string v = X.Nodo(Corto, "", "", true, false, false);
		if (v == "" && Largo != Corto)
		{
			X.InitReadPosition();
			v = X.Nodo(Largo, "", "", true, false, false);
		}
		return v == "" ? SiNulo : v;
	}
	#endregion

	#region Carga
	/// <summary>
	/// Corrutina (Timing): consigue el GameObject del asset. Un asset de un fichero MM (su bundle trae
	/// FicheroMM) se recompone con helperPTW.InstanciarMM; otro se saca del bundle (o del banco OBJ) y se
	/// copia; carpetas, cotas y lo que no se encuentre quedan como un objeto vacío con su nombre.
	/// Después se le asocian sus sub-assets y queda PostCarga_Completado.
	/// </summary>
	public IEnumerator<float> PostCarga(ProgresoPTW Progreso)
	{
		PostCarga_Completado = false;
		if (_GameObject == null)
		{
			Bundle Bundle = DameBundle();
			if (Bundle != null && Bundle.FicheroMM != null && Bundle.FicheroMM.Length > 0)
			{
				GameObject Root = helperPTW.CintaMain_MeshEditor != null ? helperPTW.CintaMain_MeshEditor.RootObject : null;
				yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.InstanciarMM(Bundle, AssetDB, helperPTW.MaterialesyShaders, Root, Progreso, helperPTW.Progreso2, helperPTW.Progreso3)));
				if (helperPTW.Objetoinstanciado != null)
					SetGameObject(helperPTW.Objetoinstanciado);
			}
			if (_GameObject == null)
				SetGameObject(DameObjetoDelBundle());
		}
		yield return 0f;
		AsociarSubAssets();
		PostCarga_Completado = true;
	}

	/// <summary>PostCarga en la misma llamada: del fichero MM solo sirve la copia ya cargada en el bundle.</summary>
	public void PostCarga_Sync(ProgresoPTW Progreso)
	{
		PostCarga_Completado = false;
		if (_GameObject == null)
		{
			Bundle Bundle = DameBundle();
			if (Bundle != null && Bundle.FicheroMM != null && Bundle.FicheroMM.Length > 0)
			{
				GameObject Root = helperPTW.CintaMain_MeshEditor != null ? helperPTW.CintaMain_MeshEditor.RootObject : null;
				ObjetoInstanciado Objeto = helperPTW.InstanciarMM_Sync(Bundle, AssetDB, Root, helperPTW.Progreso2, helperPTW.Progreso3);
				if (Objeto != null)
					SetGameObject(Objeto);
			}
			if (_GameObject == null)
				SetGameObject(DameObjetoDelBundle());
		}
		AsociarSubAssets();
		PostCarga_Completado = true;
	}

	private Bundle DameBundle()
	{
		if (AssetDB.Bundle != null)
			return AssetDB.Bundle;
		if (helperPTW.escenaMM == null || IDBundle == "")
			return null;
		return helperPTW.escenaMM.DameBundlebyID(IDBundle, false);
	}

	/// <summary>Una copia del prefab del bundle (o del banco OBJ); si no hay, un objeto vacío con el nombre del asset.</summary>
	private GameObject DameObjetoDelBundle()
	{
		string Nombre = NombreAssetenEscena != "" ? NombreAssetenEscena : AssetDB.AssetName;
		UnityEngine.Object Objeto = null;
		string ID = AssetDB.Bundle != null ? AssetDB.Bundle.IDBundle : IDBundle;
		if (helperPTW.escenaMM != null && ID != "")
			Objeto = helperPTW.escenaMM.DameObjeto(ID, AssetDB.AssetName);
		GameObject GO = Objeto as GameObject;
		if (GO == null)
			return new GameObject(Nombre);
		// Carpetas y cotas vienen ya como objetos nuevos de la escena; un prefab se copia.
		if (ID == ((int)TipodeBundle.Cota).ToString() || ID == ((int)TipodeBundle.Carpeta).ToString())
		{
			GO.name = Nombre;
			return GO;
		}
		GameObject Copia = UnityEngine.Object.Instantiate(GO);
		Copia.name = Nombre;
		return Copia;
	}

	/// <summary>Los sub-assets de este asset son partes de su modelo: se buscan por nombre en él.</summary>
	private void AsociarSubAssets()
	{
		if (_GameObject == null || helperPTW.escenaMM == null || helperPTW.escenaMM.DiapositivaROOT == null)
			return;
		List<AssetMMLoad> Lineal = helperPTW.escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal;
		for (int i = 0; i < Lineal.Count; i++)
		{
			AssetMMLoad Sub = Lineal[i];
			if (Sub == this || !Sub.EsSubAsset || Sub.PadreAssetID != IDAsset || Sub._GameObject != null)
				continue;
			Transform T = BuscarHijo(_GameObject.transform, Sub.NombreAssetenEscena);
			if (T == null)
				T = BuscarHijo(_GameObject.transform, Sub.AssetDB.AssetName);
			if (T != null)
			{
				Sub.PadreAsset = this;
				Sub.SetGameObject(T.gameObject);
				Sub.PostCarga_Completado = true;
			}
		}
	}

	private static Transform BuscarHijo(Transform Padre, string Nombre)
	{
		if (string.IsNullOrEmpty(Nombre))
			return null;
		int n = Padre.childCount;
		for (int i = 0; i < n; i++)
		{
			Transform h = Padre.GetChild(i);
			if (h.name == Nombre)
				return h;
			Transform r = BuscarHijo(h, Nombre);
			if (r != null)
				return r;
		}
		return null;
	}

	/// <summary>Toma el objeto recompuesto (del fichero MM o de la caché del bundle).</summary>
	internal void SetGameObject(ObjetoInstanciado Objeto)
	{
		if (Objeto == null)
			return;
		SetGameObject(Objeto.Objeto);
	}

	internal void SetGameObject(GameObject Objeto)
	{
		if (Objeto == null)
			return;
		GameObject = Objeto;
		MeshFilters = new List<MeshFilter>(Objeto.GetComponentsInChildren<MeshFilter>(true));
	}

	/// <summary>
	/// Pone el objeto en la diapositiva: cuelga de su asset padre (si lo tiene) o de la transformada
	/// dada al leerlo, toma su transformada guardada (el del inventario sale en el origen, lo coloca el
	/// ratón) y se activa. Un clon se queda con el path del objeto clonado como path activo.
	/// </summary>
	internal void ColocarenlaEscena(bool Clonando, PathGameObject PathObjetoClonado, bool FromInventario)
	{
		if (_GameObject == null)
			return;
		if (PadreAsset == null && PadreAssetID != -1 && helperPTW.escenaMM != null && helperPTW.escenaMM.DiapositivaROOT != null)
			PadreAsset = helperPTW.escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal.Find(e => e != this && e.IDAsset == PadreAssetID);
		Transform Padre = (PadreAsset != null && PadreAsset._GameObject != null) ? PadreAsset._GameObject.transform : TransformPadre;
		if (Padre != null && _GameObject.transform.parent != Padre)
			_GameObject.transform.SetParent(Padre, false);
		if (FromInventario)
		{
			_GameObject.transform.localPosition = Vector3.zero;
		}
		else if (Transformada != null)
		{
			GameObject GO = _GameObject;
			Transformada.TrasnformadaToTransform(ref GO);
		}
		if (Clonando && PathObjetoClonado != null)
			_PathActivo = PathObjetoClonado;
		_GameObject.SetActive(Instanciar);
	}
	#endregion

	#region Piezas
	/// <summary>
	/// La pieza del modelo que se desata: el MeshFilter con esa malla (nombre y número de vértices), o
	/// la luz, el sonido o las partículas. Desatándola, el asset se queda con su MeshFilter como único,
	/// y T toma la transformada de la pieza si venía vacía. null si no está.
	/// </summary>
	internal GameObject DameGameObject(int vertexcount, string meshname, ref TransformPTW T, TipoGameObjectSeparable TipoGameObjectSeparable, TransformPTW TransformadaOriginal, bool Desatar)
	{
		if (_GameObject == null)
			return null;
		GameObject Pieza = null;
		MeshFilter MF = null;
		switch (TipoGameObjectSeparable)
		{
			case TipoGameObjectSeparable.Luz:
				Light Luz = _GameObject.GetComponentInChildren<Light>(true);
				if (Luz != null) Pieza = Luz.gameObject;
				break;
			case TipoGameObjectSeparable.Sonido:
				AudioSource Sonido = _GameObject.GetComponentInChildren<AudioSource>(true);
				if (Sonido != null) Pieza = Sonido.gameObject;
				break;
			default:
				MeshFilter[] MFs = _GameObject.GetComponentsInChildren<MeshFilter>(true);
				for (int i = 0; i < MFs.Length; i++)
				{
					Mesh m = MFs[i].sharedMesh;
					if (m != null && m.vertexCount == vertexcount && (meshname == "" || m.name == meshname))
					{
						MF = MFs[i];
						break;
					}
				}
				if (MF != null) Pieza = MF.gameObject;
				break;
		}
		if (Pieza == null)
			return null;
		if (T.Esnulo || (T.LocalScale == Vector3.zero && T.lossyScale == Vector3.zero))
			T = new TransformPTW(Pieza.transform);
		if (Desatar)
		{
			MeshFilters = new List<MeshFilter>();
			if (MF != null)
				MeshFilters.Add(MF);
		}
		return Pieza;
	}
	#endregion

	#region Deformadores
	/// <summary>Recoge los MeshDeformer del modelo; si no tiene, le crea colliders y deformadores.</summary>
	internal void InitMeshDeformers()
	{
		MeshDeformers = new List<MeshDeformer>();
		if (_GameObject == null)
			return;
		MeshDeformer[] MDs = _GameObject.GetComponentsInChildren<MeshDeformer>(true);
		if (MDs.Length == 0 && _GameObject.GetComponentsInChildren<MeshFilter>(true).Length > 0)
		{
			helperPTW.CrearColliders(_GameObject);
			MDs = _GameObject.GetComponentsInChildren<MeshDeformer>(true);
		}
		MeshDeformers.AddRange(MDs);
	}
	#endregion

	#region Spline arrays
	/// <summary>La plantilla (oculta) de la que se copian los objetos de los arrays de splines.</summary>
	internal GameObject GameObjectParaSplineArray
	{
		get
		{
			if (_GameObjectParaSplineArray == null && _GameObject != null)
			{
				_GameObjectParaSplineArray = UnityEngine.Object.Instantiate(_GameObject);
				_GameObjectParaSplineArray.name = NombreAssetPublico;
				_GameObjectParaSplineArray.SetActive(false);
			}
			return _GameObjectParaSplineArray;
		}
	}

	/// <summary>Una copia activa de la plantilla, colgada de Padre en su origen.</summary>
	internal GameObject InstanciarParaSplineArray(Transform Padre)
	{
		GameObject Plantilla = GameObjectParaSplineArray;
		if (Plantilla == null)
			return null;
		GameObject Copia = UnityEngine.Object.Instantiate(Plantilla, Padre);
		Copia.name = Plantilla.name;
		Copia.transform.localPosition = Vector3.zero;
		Copia.transform.localRotation = Quaternion.identity;
		Copia.SetActive(true);
		return Copia;
	}

	/// <summary>Como InstanciarParaSplineArray, pero dentro de un pivote: la copia queda desplazada por el pivote del asset.</summary>
	internal GameObject InstanciarPivotSplineArray(Transform Padre)
	{
		GameObject Pivot = new GameObject(NombreAssetPublico + "_Pivot");
		Pivot.transform.SetParent(Padre, false);
		GameObject Copia = InstanciarParaSplineArray(Pivot.transform);
		if (Copia != null && VerticePivot != null)
			Copia.transform.localPosition = -VerticePivot.localPosition;
		return Pivot;
	}
	#endregion

	#region Estadisticas
	/// <summary>Los vértices de todas las mallas del modelo.</summary>
	public int VertexCount
	{
		get
		{
			int n = 0;
			for (int i = 0; i < MeshFilters.Count; i++)
			{
				if (MeshFilters[i] != null && MeshFilters[i].sharedMesh != null)
					n += MeshFilters[i].sharedMesh.vertexCount;
			}
			return n;
		}
	}

	/// <summary>Los bytes que ocupan las mallas del modelo (vértices, normales, tangentes, uv, colores e índices).</summary>
	public float MemoryUsage
	{
		get
		{
			float bytes = 0;
			for (int i = 0; i < MeshFilters.Count; i++)
			{
				Mesh m = MeshFilters[i] != null ? MeshFilters[i].sharedMesh : null;
				if (m == null) continue;
				bytes += m.vertices.Length * 12f + m.normals.Length * 12f + m.tangents.Length * 16f + m.uv.Length * 8f + m.colors.Length * 16f + m.triangles.Length * 4f;
			}
			return bytes;
		}
	}
	#endregion
}
