/*
 * Keeps the keyframe path of one scene asset: an ordered list of Key positions placed by scene
 * percentage, plus SubKeys that hold rotation, scale and other property values at their own
 * percentages. Callers set Porcentaje or call Refresh, which passes the percentage to the asset's
 * Refresh. The position math runs through three steps: PorcentajeToKey finds the segment and
 * records SegmentoActivo, PorcenjatePathObjeto gives the fraction inside that segment, and
 * PutOnPath evaluates a Catmull-Rom point. Editing methods shift, stretch, reverse or retime key
 * and subkey percentages together so they keep their relative order. ToXML and FromXML write and
 * read the whole path, including the cached start and end keys, the flags and the initial
 * transform values that GuardarEstado captures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MoonSharp.Interpreter;
using System.Text;
using MeshMakerPTW;
using PorralCore;

public class PathGameObject : IEquatable<PathGameObject>
{
	public SixMontajesEscena SixMontajeActivo;
	public RaycastHit hit;
	public Quaternion LocalRotacion0;
	public Quaternion Rotacion0;
	PathAsincrono _PathAsincronoEjecutandose;
	public bool IsPlaying;
	public PathGameObject PathNormal;
	public bool FollowLookAt;
	public bool FollowAsset;
	public bool PostProcesar_FollowAsset_Sincronas;
	public bool PostProcesar_FollowAsset_Asincronas;
	/// <summary>
	/// Index of the key whose segment was last entered. PorcenjatePathObjeto compares each newly
	/// found key with it to detect a key change, and ComprobarLoop stores the new index here.
	/// </summary>
	public int KeyActivo = 0;
	internal bool EsPathCero;

	/// <summary>
	/// Holds the LocalRotations, LocalScales and PropsObj lists. Most editing methods below walk
	/// these three lists together so that every kind of subkey moves the same way.
	/// </summary>
	public SubKeys SubKeys;
	public GameObject _gameobject;
	private int Segmentosline;
	private int SegmentosAnteriores;
	private PathGameObject PathCamaraObjeto;
	private string Statename0;
	public bool GrabandoPath;
	private GameObject _SiguiendoObjeto;
	private ControllerAssets _controllerAssets;
	internal bool UpdateCurvy;
	internal bool EsPathIK;
	internal bool AnularTraslacion;
	internal bool Dirtykeys;
	internal bool RotacionTangencialPorDefecto;
	private bool _cursorAtras;
	private int FrameActual;
	internal bool ColoCandoObjeto;
	internal Vector3 OffsetPivot_FloatObjectAboveTerrain;
	internal AirplanePathPTW AirplanePathPTW;
	private float _porcentajecamara;
	public float _porcentaje;
	private Key _KeyActiva;
	private CLocalRotation _LocalRotationActiva;
	private CLocalScale _LocalScaleActiva;
	internal float InicioOffset;
	private bool _pingpong;
	private bool _Asincrono;
	private int nameHas0 = -1;
	public float tiempoRotacion = 0.25f;
	private int KeyQuartenionAnterior = -1;
	/// <summary>
	/// TiempoSegmentoKEY returns TiempoSegmentoKEY0 for any index, and that field starts at -1.
	/// RecalcularTiempoSegmento clears only keyTiempoSegmentoKey0.
	/// </summary>
	private int keyTiempoSegmentoKey0 = -1;
	private float TiempoSegmentoKEY0 = -1f;
	/// <summary>
	/// Every successful PorcentajeToKey call sets this to the found index plus one. So 0 means the
	/// percentage is before the first key, and Keys.Count means it is at or past the last key. It
	/// stays -1 until the first lookup.
	/// </summary>
	internal int SegmentoActivo = -1;
	internal bool ActionPathFinalizado = true;
	internal float RollIntensityPorDefecto = 2.5f;
	internal float PorcentajeAnterior_FloatObjectAboveTerrain = -1f;
	/// <summary>
	/// Local-to-world matrix of the old parent, captured by UpdateLocalPositionAfterChangeParent.
	/// It is identity when the object had no parent.
	/// </summary>
	private Matrix4x4 LocalToWorldMatrixAntigua = Matrix4x4.zero;

	public Vector3 _LocalPosition0 = Vector3.zero;

	public Vector3 LocalPosition0
	{
		get { return _LocalPosition0; }
		set { _LocalPosition0 = value; }
	}

	public Vector3 Position0 = new Vector3();
	public Vector3 _VerticeLocalPosition0 = new Vector3();

	public Vector3 VerticeLocalPosition0
	{
		get { return _VerticeLocalPosition0; }
		set { _VerticeLocalPosition0 = value; }
	}

	public Vector3 _VerticePosition0 = new Vector3();

	public Vector3 VerticePosition0
	{
		get { return _VerticePosition0; }
		set { _VerticePosition0 = value; }
	}

	public Vector3 LocalScale0 = Vector3.one;

	/// <summary>
	/// SubKeys is created before anything else reads it. Assigning Asset through its setter already
	/// copies the asset's public name into the empty PathName, and the name is then set again
	/// explicitly. With no asset the path gets a fixed name, and both look-at and tangential
	/// rotation are off.
	/// </summary>
	public PathGameObject(AssetBase asset)
	{
		SubKeys = new SubKeys(this, 0);
		if (asset != null)
		{
			LookAt = asset.EsAnimacionNatural;
			RotacionTangencialPorDefecto = asset.RotacionTangencialPorDefecto();
			Asset = asset;
			PathName = asset.NombreAssetPublico;
		}
		else
		{
			LookAt = false;
			RotacionTangencialPorDefecto = false;
			PathName = "PathRealizacion";
		}
		// Each new path draws a fresh numeric ID. PostClonado and a pasted FromXML replace it
		// again, so copies made through those routes get their own ID.
		PathID = helperPTW.DameKeyNumerica();
	}

	public void InitClimayLuz()
	{
	}

	/// <summary>
	/// Stores the camera follow offset in the active CineMachine subkey. When the subkey follows
	/// another asset and that asset's transform is found, the offset is the given position minus
	/// that asset's world position; otherwise the raw position is kept. Example: position (5,2,0)
	/// with the followed asset at (3,0,0) gives offset (2,2,0). DameSubKeyActiva is called with
	/// creation on, so the subkey is added at the path-bar percentage if it is missing.
	/// </summary>
	internal void AddCamaraKey(Vector3 position)
	{
		CineMachinePropiedadPTW Propiedad = (CineMachinePropiedadPTW)DameSubKeyActiva(TipoPropiedadObjeto.CineMachine);
		Propiedad.FromAsset(Asset);

		if (Propiedad.Follow_AssetID != -1)
		{
			Asset tmpAsset;
			Transform NuevoTransform = helperPTW.CintaMain_MeshEditor.DameTransformAsset(Propiedad.Follow_AssetID, out tmpAsset);
			if (NuevoTransform != null)
			{
				Propiedad.FollowOffset = position - NuevoTransform.position;
			}
			else
			{
				Propiedad.FollowOffset = position;
			}
		}
		else
		{
			Propiedad.FollowOffset = position;
		}
	}

    [SerializeField]
    long _PathID = -1;
    /// <summary>
    /// The ID is generated lazily. -1 means no ID yet, so the first read draws a new numeric key
    /// and keeps it. Assigning -1 likewise draws a new key instead of storing the -1.
    /// </summary>
    public long PathID
	{
		get
		{
            if (_PathID == -1)
                _PathID = helperPTW.DameKeyNumerica();
			return _PathID;
		}
		set { if (value == -1) value = helperPTW.DameKeyNumerica(); _PathID = value; }
	}

	public string PathName = "";
	public string PathOriginalXML = "";
	public ActionPathActivo ActionPathActivo = new ActionPathActivo();
	bool _LookAt = true;
	public bool FollowPath = true;
	/// <summary>
	/// Stays -1 until DistanciaTotal fills it.
	/// </summary>
	public float DistanciaTotalPath = -1;


	/// <summary>
	/// Setting the running asynchronous playback also sets IsPlaying, so IsPlaying is true exactly
	/// while a PathAsincrono is held.
	/// </summary>
	public MeshMakerPTW.PathAsincrono PathAsincronoEjecutandose
	{
		get { return _PathAsincronoEjecutandose; }
		set
		{
			_PathAsincronoEjecutandose = value;
			IsPlaying = _PathAsincronoEjecutandose != null;
		}
	}

	/// <summary>
	/// Starts asynchronous playback for the rest of the path. The time passed is (1 - Porcentaje) *
	/// duracion, so at 0.25 of an 8-second path the run lasts 6 seconds. The returned handle is
	/// also kept so that Stop can reach it.
	/// </summary>
	internal MeshMakerPTW.PathAsincrono Play()
	{
		PathAsincronoEjecutandose = helperPTW.escena.PathsActivosAsincronos_Add(this, false, 1, false, (1 - this.Porcentaje) * duracion, AnularTraslacion);
		return PathAsincronoEjecutandose;
	}

	public void UpdateAnimacion(float porcentaje)
	{
		Refresh(porcentaje);
	}

	/// <summary>
	/// Sincrono is set back first, so Porcentaje can follow the global scene percentage again; then
	/// any running playback is stopped.
	/// </summary>
	internal void Stop()
	{
		Sincrono = true;
		if (PathAsincronoEjecutandose != null)
			PathAsincronoEjecutandose.Stop();
	}

	private int key0 = -1;

	public bool LookAt
	{
		get
		{
			return _LookAt;
		}
		set
		{
			_LookAt = value;
		}
	}


	public bool Dirty_AnadidoKey = true;
	private bool AplicarFisica = true;

	/// <summary>
	/// Changing the flag immediately registers the path with, or removes it from, the scene's
	/// asynchronous list, so assigning it while loading has the same side effect.
	/// </summary>
	public bool Asincrono
	{
		get
		{
			return _Asincrono;
		}

		set
		{
			_Asincrono = value;
			AddOrRemovePathAsincrono();
		}
	}

	/// <summary>
	/// Same side effect as Asincrono: the registration is redone with the new ping-pong setting.
	/// </summary>
	public bool PingPong
	{
		get
		{
			return _pingpong;
		}

		set
		{
			_pingpong = value;
			AddOrRemovePathAsincrono();
		}
	}

	internal bool Loop;

	/// <summary>
	/// Registers the path for asynchronous playback with a repeat count of -1 when Loop is set and
	/// 1 otherwise, passing PingPong and the current duracion. When Asincrono is off, the path is
	/// removed instead. Loop is a plain field, so changing it alone does not re-register the path.
	/// </summary>
	public void AddOrRemovePathAsincrono()
	{
		if (Asincrono)
			helperPTW.escenaMM.PathsActivosAsincronos_Add(this, false, Loop ? -1 : 1, PingPong, duracion, false);
		else
			helperPTW.escenaMM.PathsActivosAsincronos_Remove(this);
	}
	private int Segmentos = 100;
	public Vector3[] lineSegmento = new Vector3[1];
	private long _SIXOrden = -1;

	public long SIXOrden
	{
		get { return _SIXOrden; }
		set { _SIXOrden = value; }
	}

	public float _duracion = 5F;

	/// <summary>
	/// For camera assets the duration comes from the virtual camera's look-at path duration. The
	/// setter still writes only _duracion, so on a camera, assigning duracion does not change what
	/// the getter returns. Every time conversion in this class (TiempoKey, AddTime,
	/// ModificarDuracion) reads through this getter.
	/// </summary>
	public float duracion
	{
		get
		{
            if (Escamara)
                return ((Asset)Asset).VirtualCamara.DuracionPathLookAt;
			else
				return _duracion;
		}
		set
		{
			_duracion = value;
		}
	}
	public Material lineMat;

	public bool Sincrono = true;
	public PathDefault PathDefaults = new PathDefault();
	/// <summary>
	/// Default status is stored per Six. The getter asks PathDefaults about the active Six's ID.
	/// The setter adds or removes this path both in PathDefaults and in that Six's own path list.
	/// </summary>
	public bool IsDefault
	{
		get { return PathDefaults.isDefault(helperPTW.SixActivo.SixID); }
		set
		{
			if (value)
				SetDefaultPath(helperPTW.SixActivo);
			else
				RemoveDefaultPath(helperPTW.SixActivo);
		}


	}
	public void SetDefaultPath(MeshMakerPTW.Six Six)
	{
		if (Six != null)
		{
			PathDefaults.Add(Six.SixID);
			Six.PathsAdd(this);
		}
	}
	public void RemoveDefaultPath(MeshMakerPTW.Six Six)
	{
		PathDefaults.Remove(Six.SixID);
		Six.PathsRemove(this);
	}
	/// <summary>
	/// Last position produced by LocalPosicion.
	/// </summary>
	public Vector3 UltimaPosicion;

	private List<PropiedadAplicada> UltimasPropiedadesAplicadas = new List<PropiedadAplicada>();

	/// <summary>
	/// Keeps one record per property type with the last percentage applied. A repeated type updates
	/// its record instead of adding a second one.
	/// </summary>
	internal void PropiedadAplicada_Update(TipoPropiedadObjeto Tipo, float porcentaje)
	{
		PropiedadAplicada Propiedad = UltimasPropiedadesAplicadas.Find(e => e.Tipo == Tipo);
		if (Propiedad == null)
		{
			Propiedad = new PropiedadAplicada(Tipo, porcentaje);
			UltimasPropiedadesAplicadas.Add(Propiedad);
		}
		else
		{
			Propiedad.Porcentaje = porcentaje;
		}
	}

	/// <summary>
	/// -1 marks a property type that has never been applied, so it cannot be confused with a real
	/// percentage.
	/// </summary>
	internal float PropiedadAplicada_Ultima(TipoPropiedadObjeto Tipo)
	{
		PropiedadAplicada Propiedad = UltimasPropiedadesAplicadas.Find(e => e.Tipo == Tipo);
		if (Propiedad == null)
		{
			return -1;
		}
		else
		{
			return Propiedad.Porcentaje;
		}
	}
	/// <summary>
	/// Rebuilds the rotation subkeys from the keys. All LocalRotation subkeys are deleted, then one
	/// rotation subkey with LookAt off is added at each key's percentage. For example, a path with
	/// keys at 0, 0.5 and 1 ends with three rotation subkeys at those percentages.
	/// </summary>
	internal void CrearPathLookAtFromPath()
	{
		//Creamos sus LocalRotations
		SubKeys.LocalRotations.DeleteAll(TipoPropiedadObjeto.LocalRotation, ControllerAssets);
		for (int i = 0; i < Keys.Count; i++)
		{
			CLocalRotation ClocalRotation = new CLocalRotation(this);
			ClocalRotation.PorcentajeSegmento = Keys[i].Porcentaje;
			ClocalRotation.LookAt = false;

			SubKeys.LocalRotations.ADDorModify(ClocalRotation);
		}
	}

	/// <summary>
	/// Holds one trigger per property type, found by a linear search on TipoPropiedad.
	/// </summary>
	public List<PropiedadTrigger> PropiedadesTriggers = new List<PropiedadTrigger>();

	public void ClearPropiedadesTriggers()
	{
		PropiedadesTriggers.Clear();
	}
	/// <summary>
	/// Tracks, per property type, whether playback has just entered the segment that starts at
	/// From. EnSuSegmento is true when the scene is at or past From, or when From and To differ.
	/// CambiadoSegmento is true on the first call for the type, or when From's percentage differs
	/// from the last one recorded, or when the trigger is Dirty; repeated calls inside the same
	/// segment return it false. When From equals To and the scene is still before it, the trigger
	/// is reset to not-in-segment with last percentage 0.
	/// </summary>
	internal PropiedadTrigger UpdatePropiedadTrigger(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeEscena)
	{
		int index = PropiedadesTriggers.FindIndex(e => e.TipoPropiedad == From.TipoPropiedadObjeto);
		if (index == -1)
		{
			PropiedadTrigger Propiedad = new PropiedadTrigger(From.TipoPropiedadObjeto, From.PorcentajeSegmento, false, true, false);
			if (From == To)
			{
				if (PorcentajeEscena < From.PorcentajeSegmento)
				{
					Propiedad.Dirty = false;
					Propiedad.UltimoFromPorcentaje = 0;
					Propiedad.CambiadoSegmento = false;
					Propiedad.EnSuSegmento = false;
				}
				else
				{
					Propiedad.Dirty = false;
					Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
					Propiedad.CambiadoSegmento = true;
					Propiedad.EnSuSegmento = true;
				}
			}
			else
			{
				Propiedad.Dirty = false;
				Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
				Propiedad.CambiadoSegmento = true;
				Propiedad.EnSuSegmento = true;
			}
			PropiedadesTriggers.Add(Propiedad);
			return Propiedad;
		}
		else
		{
			// A different From percentage or a Dirty flag means a new segment was reached, so the
			// trigger fires again and Dirty is cleared.
			if ((PropiedadesTriggers[index].UltimoFromPorcentaje != From.PorcentajeSegmento) || PropiedadesTriggers[index].Dirty)
			{
				PropiedadTrigger Propiedad = PropiedadesTriggers[index];
				if (From == To)
				{
					if (PorcentajeEscena < From.PorcentajeSegmento)
					{
						Propiedad.Dirty = false;
						Propiedad.UltimoFromPorcentaje = 0;
						Propiedad.CambiadoSegmento = false;
						Propiedad.EnSuSegmento = false;
					}
					else
					{
						Propiedad.Dirty = false;
						Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
						Propiedad.CambiadoSegmento = true;
						Propiedad.EnSuSegmento = true;
					}
				}
				else
				{
					Propiedad.Dirty = false;
					Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
					Propiedad.CambiadoSegmento = true;
					Propiedad.EnSuSegmento = true;
				}
				PropiedadesTriggers[index] = Propiedad;
				return Propiedad;
			}
			else
			{
				// Same segment as last time: the in-segment state and Dirty are kept, but
				// CambiadoSegmento is cleared so the change is not reported twice.
				PropiedadTrigger Propiedad = PropiedadesTriggers[index];
				if (From == To)
				{
					if (PorcentajeEscena < From.PorcentajeSegmento)
					{
						Propiedad.Dirty = false;
						Propiedad.UltimoFromPorcentaje = 0;
						Propiedad.CambiadoSegmento = false;
						Propiedad.EnSuSegmento = false;
					}
					else
					{
						Propiedad.CambiadoSegmento = false;
						Propiedad.EnSuSegmento = true;
						Propiedad.Dirty = PropiedadesTriggers[index].Dirty;
						Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
					}
				}
				else
				{
					Propiedad.CambiadoSegmento = false;
					Propiedad.EnSuSegmento = true;
					Propiedad.Dirty = PropiedadesTriggers[index].Dirty;
					Propiedad.UltimoFromPorcentaje = From.PorcentajeSegmento;
				}
				PropiedadesTriggers[index] = Propiedad;
				return Propiedad;
            }
        }
    }

    internal void ReverseSubkeys()
	{
		List<Propiedad_BasePTW> Propiedades = SubKeys.DamePropiedades();
		int Count = Propiedades.Count;
		for (int i = 0; i < Count; i++)
		{
			SubKeys.ReverseSubkeys(Propiedades[i].TipoPropiedadObjeto);
		}
	}

	/// <summary>
	/// Mirrors key timing: each key takes the percentage of the key at the opposite end, then the
	/// list is sorted. Keys at 0, 0.3 and 1 receive 1, 0.3 and 0, so the old last key now starts
	/// the path. Percentages are not mirrored around 0.5: with keys at 0.1, 0.2 and 0.9, the middle
	/// key stays at 0.2.
	/// </summary>
	internal void ReverseKeys()
	{
		List<float> TMP = new List<float>();
		int Count = Keys.Count;
		for (int i = 0; i < Count; i++)
		{
			TMP.Add(Keys[i].Porcentaje);
		}
		int Cont = Count - 1;
		for (int i = 0; i < Count; i++)
		{
			Keys[i].Porcentaje = TMP[Cont];
			Cont -= 1;
		}
		Keys.Sort();
	}


	/// <summary>
	/// Unlike UpdatePropiedadTrigger, this forces the stored state. It creates the trigger if it is
	/// missing, or overwrites Dirty, the last percentage and CambiadoSegmento, so the next
	/// UpdatePropiedadTrigger call fires again when Dirty is true.
	/// </summary>
	public void PropiedadTrigger_SetDirty(TipoPropiedadObjeto Tipo, bool Dirty, float PorcentajeSubKey, bool CambiadoSegmento)
	{
		int index = PropiedadesTriggers.FindIndex(e => e.TipoPropiedad == Tipo);
		if (index == -1)
		{
			PropiedadTrigger Propiedad = new PropiedadTrigger(Tipo, PorcentajeSubKey, true, true, Dirty);
			PropiedadesTriggers.Add(Propiedad);
		}
		else
		{
			PropiedadTrigger Propiedad = PropiedadesTriggers[index];
			Propiedad.Dirty = Dirty;
			Propiedad.UltimoFromPorcentaje = PorcentajeSubKey;
			Propiedad.CambiadoSegmento = CambiadoSegmento;
			PropiedadesTriggers[index] = Propiedad;
		}
	}

	bool GuardandoEstado = false;

	/// <summary>
	/// El cálculo del Object Local Position no siempre funciona bien, por ejemplo si se padrea a otro objeto puede tener una posición inicial incorrecta se puede usar
	/// PorcentajeCero como true para forzar la posición inicial mediante el cálculo de la persistencia de datos.
	/// </summary>
	/// <param name="PorcentajeCero">Si se quiere calcular con la Posición actual (false) o con la posición para porcentaje=0 (true)</param>
	internal void GuardarEstado(bool PorcentajeCero)
	{
		//Guardamos su posición inicial
		if (!GuardandoEstado)
		{
			// Guard against re-entry: a nested call during the refreshes below does nothing. The
			// flag is cleared once the captures are done.
			GuardandoEstado = true;
			float PorcentajeCachear = Porcentaje;
			// With PorcentajeCero the asset is first moved to its percentage-0 pose, so the values
			// captured below describe the path start. Afterwards it is returned to the percentage
			// cached above.
			if (PorcentajeCero) Asset.Refresh(this, 0);
			UpdateRotacion0();
			UpdateLocalPosition0();
			UpdateVerticePosition0();
			UpdateAssetLocalScale0();
			if (PorcentajeCero) Asset.Refresh(this, PorcentajeCachear);
			GuardandoEstado = false;
		}
	}

	/// <summary>
	/// A type with no trigger yet counts as fired, so the first evaluation of a property is not
	/// held back.
	/// </summary>
	public bool PropiedadTrigger_Disparada(TipoPropiedadObjeto Tipo)
	{
		int index = PropiedadesTriggers.FindIndex(e => e.TipoPropiedad == Tipo);
		if (index == -1)
		{
			return true;
		}
		else
		{
			return PropiedadesTriggers[index].CambiadoSegmento;
		}
	}

	/// <summary>
	/// Maps a scene percentage onto the span from the first key to the last key and clamps the
	/// result to 0..1. With keys at 0.2 and 0.6, scene 0.4 gives (0.4 - 0.2) / 0.4 = 0.5, and scene
	/// 0.7 gives 1. Keys must not be empty.
	/// </summary>
	public float PorcentajeRelativoalPath(float PorcenajeEscena)
	{
		float FirstKey = Keys[Keys.Count - 1].Porcentaje - Keys[0].Porcentaje;
		return Mathf.Clamp01((PorcenajeEscena - Keys[0].Porcentaje) / FirstKey);
	}
	/// <summary>
	/// Synchronous subkeys come first in the result, then asynchronous ones. Both lists go through
	/// the look-at filter of DameTodosLosSubkeys(bool).
	/// </summary>
	internal List<Propiedad_BasePTW> DameTodosLosSubkeys()
	{
		List<Propiedad_BasePTW> Subkeys = DameTodosLosSubkeys(false);
		List<Propiedad_BasePTW> Subkeys2 = DameTodosLosSubkeys(true);
		List<Propiedad_BasePTW> DestinoSubkeys = new List<Propiedad_BasePTW>();
		DestinoSubkeys.AddRange(Subkeys);
		DestinoSubkeys.AddRange(Subkeys2);
		return DestinoSubkeys;
	}

	public bool TieneSubkeysAsincronos;
	public void Update_TieneSubkeysAsincronos()
	{
		TieneSubkeysAsincronos = DameTodosLosSubkeys(true).Count > 0 ? true : false;
	}
	/// <summary>
	/// True when at least one subkey of the type passes the look-at filter of DameTodosLosSubkeys.
	/// </summary>
	public bool ExisteSubkeyTipo(TipoPropiedadObjeto tipo)
	{
		var Subkeys = DameTodosLosSubkeys(tipo);
		return Subkeys is not null && Subkeys.Count != 0;
	}

	internal List<Propiedad_BasePTW> DameTodosLosSubkeys(TipoPropiedadObjeto tipo)
	{
		List<Propiedad_BasePTW> TMP = DameTodosLosSubkeys();
		return TMP.FindAll(e => e.TipoPropiedadObjeto == tipo);
	}


	/// <summary>
	/// Collects the subkeys whose Asincrona equals the argument. Rotation subkeys are added only
	/// when the path is not a look-at path or FollowLookAt is on. The outer test also lets
	/// FollowAsset through, but the inner test then adds no rotations for it. Scale and
	/// object-property subkeys are added whenever their Asincrona matches.
	/// </summary>
	internal List<Propiedad_BasePTW> DameTodosLosSubkeys(bool Asincronos)
	{
		List<Propiedad_BasePTW> Subkeys = new List<Propiedad_BasePTW>();
		if (!LookAt ||
			LookAt && (FollowLookAt || FollowAsset)
			)//si es un LookAt solo nos interesan las sub keys del Asset
		{
			for (int j = 0; j < SubKeys.LocalRotations.items.Count; j++)
			{
				if (!LookAt || (LookAt && FollowLookAt))
				{
					if (SubKeys.LocalRotations.items[j].Asincrona == Asincronos)
						Subkeys.Add(SubKeys.LocalRotations.items[j]);
				}
			}
		}
		for (int j = 0; j < SubKeys.LocalScales.items.Count; j++)
		{
			if (SubKeys.LocalScales.items[j].Asincrona == Asincronos)
				Subkeys.Add(SubKeys.LocalScales.items[j]);
		}

		//Objetos
		{
			for (int j = 0; j < SubKeys.PropsObj.items.Count; j++)
			{
				if (SubKeys.PropsObj.items[j].Asincrona == Asincronos)
					Subkeys.Add(SubKeys.PropsObj.items[j]);
			}
		}
		return Subkeys;
	}

	[SerializeField]
	private UnityEngine.RangeAttribute _inicioFin;

	public void SubkeyModificadoPorcentajeLlamar(Propiedad_BasePTW subkey)
	{
		if (SubkeyModificadoPorcentaje != null) SubkeyModificadoPorcentaje(subkey);
	}

	/// <summary>
	/// Wraps every subkey from SubKeys.DameTodaslasSubkeys in a SliderDataPath, without the look-at
	/// filter that DameTodosLosSubkeys applies.
	/// </summary>
	internal List<SliderDataPath> SubKeysToSliderPath()
	{
		List<SliderDataPath> Data = new List<SliderDataPath>();
		List<Propiedad_BasePTW> TMP = SubKeys.DameTodaslasSubkeys();
		int Count = TMP.Count;
		for (int i = 0; i < Count; i++)
		{
			SliderDataPath Dat = new SliderDataPath(TMP[i]);
			Data.Add(Dat);
		}
		return Data;
	}

	internal List<SliderDataPath> KeysToSliderPath()
	{
		List<SliderDataPath> Data = new List<SliderDataPath>();

		int Count = Keys.Count;
		for (int i = 0; i < Count; i++)
		{
			SliderDataPath Dat = new SliderDataPath(Keys[i]);
			Data.Add(Dat);
		}
		return Data;
	}



	/// <summary>
	/// Scene percentage seen by the previous frame's UpdateCursorAtras call.
	/// </summary>
	public float PorcentajeAnterior = -1;


	/// <summary>
	/// Sums CalcularEspacioSegmento over all keys and stores the total in DistanciaTotalPath; the
	/// last key adds 0. That method caches only one key index, so this loop mostly recomputes each
	/// segment on every call.
	/// </summary>
	public float DistanciaTotal()
	{
		DistanciaTotalPath = 0;

		for (int i = 0; i < Keys.Count; i++)
		{
			DistanciaTotalPath += CalcularEspacioSegmento(i);
		}
		return DistanciaTotalPath;
	}

	/// <summary>
	/// Restores the path saved in PathOriginalXML, dropping keys added at runtime, and clears
	/// KeysFake.
	/// </summary>
	public void PreStopDiapositiva()
	{
		DeleteKeysCreadosEnRuntime();
	}

	public delegate void KeyCreadaDelegado(Key key);
	public delegate void KeyBeforeDeleteDelegado(Key key, out bool Cancel);
	public delegate void SubkeyBeforeDeleteDeleagdo(Propiedad_BasePTW subkey, out bool Cancel);
	public delegate void SubkeyCreadaDeleagdo(Propiedad_BasePTW subkey);

	public event KeyCreadaDelegado KeyCreada;
	public event KeyBeforeDeleteDelegado BeforeKeyEliminada;
	public event KeyCreadaDelegado AfterKeyEliminada;
	public event SubkeyBeforeDeleteDeleagdo BeforeSubkeyEliminada;
	public event SubkeyCreadaDeleagdo AfterSubkeyEliminada;
	public event SubkeyCreadaDeleagdo SubkeyModificadoPorcentaje;


	/// <summary>
	/// Cancel starts false, and a BeforeSubkeyEliminada handler may set it to veto the deletion.
	/// </summary>
	internal void BeforeDeleteSubkey(Propiedad_BasePTW propiedad_BasePTW, out bool Cancel)
	{
		Cancel = false;
		if (BeforeSubkeyEliminada != null) BeforeSubkeyEliminada(propiedad_BasePTW, out Cancel);
	}

	internal void AfterDeleteSubkey(Propiedad_BasePTW propiedad_BasePTW)
	{
		if (AfterSubkeyEliminada != null) AfterSubkeyEliminada(propiedad_BasePTW);
	}

	internal void KeyCreadaTMP(Key key)
	{
		if (KeyCreada != null) KeyCreada(key);

	}

	/// <summary>
	/// True when a KeyCreada handler is attached; the other events are not checked.
	/// </summary>
	public bool EventosAsociados
	{
		get { return KeyCreada != null; }
	}

	/// <summary>
	/// Identity is PathID alone, so two path objects loaded from the same XML without pasting
	/// compare equal.
	/// </summary>
	public bool Equals(PathGameObject other)
	{
		if (other == null)
			return false;
		return PathID.Equals(other.PathID);

	}

    #region KEYS y Subkeys
    /// <summary>
    /// Moves the whole path so that its earliest point starts at NuevoPorcentajeInicio. The
    /// earliest point is the smaller of the first key and the first listed subkey, with -1 meaning
    /// absent. Example: first key 0.3, first subkey 0.2 and new start 0.5 give a shift of 0.3, so
    /// the key moves to 0.6 and the subkey to 0.5. Subkeys come from the look-at-filtered
    /// DameTodosLosSubkeys, so rotations left out there are not shifted.
    /// </summary>
    public void Update_PorcentajeInicioPath(float NuevoPorcentajeInicio)
    {
		float PorcentajeInicioAnterior = -1;
		PathGameObject Path = this;
		float PrimeraKey = -1;
		float PrimeraSubkey = -1;
		if (Path.Keys.Count != 0)
			PrimeraKey = Path.Keys[0].Porcentaje;
		PrimeraSubkey = Path.DamePorcentajePrimeraSubkey();
		

		PorcentajeInicioAnterior = PrimeraKey != -1 && PrimeraSubkey != -1 ? PrimeraKey <= PrimeraSubkey ? PrimeraKey : PrimeraSubkey : PrimeraKey == -1 && PrimeraSubkey != -1 ? PrimeraSubkey : PrimeraKey != -1 && PrimeraSubkey == -1 ? PrimeraKey : PrimeraKey == -1 && PrimeraSubkey == -1 ? -1 : PrimeraKey;
		if (PrimeraKey == -1 && PrimeraSubkey == -1)
			Debug.Log("Action Path sin Keys ni Subkeys");

		if (PorcentajeInicioAnterior != -1)
		{
			// The shift itself is rounded to 4 decimals; the shifted percentages are not rounded
			// again.
			float Desplazamiento = helperPTW.Round(NuevoPorcentajeInicio - PorcentajeInicioAnterior, 4);

			//Keys
			for (int i = 0; i < Path.Keys.Count; i++)
			{
				Path.Keys[i].Porcentaje += Desplazamiento;
			}
			
			//Subkeys
			List<Propiedad_BasePTW> TMP;
			TMP = Path.DameTodosLosSubkeys(false);
			for (int i = 0; i < TMP.Count; i++)
			{
				TMP[i].PorcentajeSegmento += Desplazamiento;
			}
			TMP = Path.DameTodosLosSubkeys(true);
			for (int i = 0; i < TMP.Count; i++)
			{
				TMP[i].PorcentajeSegmento += Desplazamiento;
			}
		}

    }

    /// <summary>
    /// These Update methods fill the asset's reference transform fields. GuardarEstado fills all of
    /// them, and ToXML stores them as LP0, P0, LR0, R0, VL0, V0 and L0. Each method logs an error
    /// and leaves its fields unchanged when the path has no asset.
    /// </summary>
    internal void UpdateLocalPosition0()
	{
		if (Asset != null)
		{
			LocalPosition0 = Asset.LocalPosition;
			Position0 = Asset.Position;
		}
		else
		{
			DebugPTW.LogError("Paths Sin Asset Asociado!!!, no se puede actualizar el UpdatePosition0");
		}
	}

	internal void UpdateRotacion0()
	{
		if (Asset != null)
		{
			LocalRotacion0 = Asset.GetLocalRotation();
			Rotacion0 = Asset.GetRotation();
		}
		else
		{
			DebugPTW.LogError("Paths Sin Asset Asociado!!!, no se puede actualizar el Rotation0");
		}
	}

	internal void UpdateVerticePosition0()
	{
		if (Asset != null)
		{
			VerticeLocalPosition0 = Asset.VerticePivot0.localPosition;
			VerticePosition0 = Asset.VerticePivot0.position;
		}
		else
		{
			DebugPTW.LogError("Paths Sin Asset Asociado!!!, no se puede actualizar el UpdateVerticePosition0");
		}
	}

	internal void UpdateAssetLocalScale0()
	{
		if (Asset != null)
		{
			LocalScale0 = Asset.GetLocalScale();
		}
		else
		{
			DebugPTW.LogError("Paths Sin Asset Asociado!!!, no se puede actualizar el UpdateVerticeLossyScale0");
		}
	}

	/// <summary>
	/// Precondition: Keys is not empty.
	/// </summary>
	internal Key DameUltimaKey()
	{
		return Keys[Keys.Count - 1];
	}

	/// <summary>
	/// Devuelve la key 0 del path
	/// </summary>
	/// <returns>Key 0 del Path</returns>
	internal Key DamePrimeraKey()
	{
		if (Keys.Count > 0)
			return Keys[0];
		else
			return null;
	}
	/// <summary>
	/// Unlike Clear, this leaves the cached KeyInicio and KeyFinal as they were.
	/// </summary>
	public void DeleteAllKeysAndSubkeys()
	{
		Keys.Clear();
		SubKeys.DeleteAll();
	}

	/// <summary>
	/// Actualiza las rotaciones que element el path a lo largo de la escena.
	/// </summary>
	/// <param name="NuevaLocalRotation">Nuevo Valor de la LocalRotacion inicial</param>
	/// <param name="NuevaRotation">Nuevo valor de la Rotacion Inicial</param>
	/// <param name="PivotPosition">Pivot que marca la posicion inicial del Path</param>
	/// <param name="CambiandoPadre">Es true cuando se está cambiando el padre del padre</param>
	internal void UpdateRotaciones(Quaternion NuevaLocalRotation, Quaternion NuevaRotation, Transform PivotPosition, bool CambiandoPadre)
	{
		// The first rotation subkey takes NuevaLocalRotation. The delta that
		// RotacionPTW.RotacionDelta gives between the new value and the old first value is then
		// multiplied onto every later subkey, so the relative turns between subkeys are kept.
		// LocalRotacion0 and Rotacion0 are updated even when there are no rotation subkeys.
		int Count = SubKeys.LocalRotations.items.Count;
		Quaternion Delta = Quaternion.identity;

		for (int i = 0; i < Count; i++)
		{
			CLocalRotation ClocalRotation = (CLocalRotation)SubKeys.LocalRotations.items[i];
			if (i == 0)
			{
				Delta = RotacionPTW.RotacionDelta(NuevaLocalRotation, ClocalRotation.LocalRotation);
				ClocalRotation.LocalRotation = NuevaLocalRotation;
			}
			else
			{
				ClocalRotation.LocalRotation *= Delta;
			}
		}
		LocalRotacion0 = NuevaLocalRotation;
		Rotacion0 = NuevaRotation;

	}

	/// <summary>
	/// Writes the asset's scale into the first LocalScale subkey. With no scale subkey the index
	/// throws and the empty catch ends the call. The return value is Vector3.zero in every case.
	/// </summary>
	public Vector3 UpdateLocalScale(Vector3 LocalScaleAsset)
	{
		try
		{
			List<CLocalScale> ClocalsScale = SubKeys.LocalScales.items.OfType<CLocalScale>().ToList();
			if (ClocalsScale != null)
			{
				ClocalsScale[0].Value = LocalScaleAsset;
			}
		}
		catch (Exception)
		{

		}
		return Vector3.zero;

	}

	/// <summary>
	/// La posicion en el path es relativa al padre, si el padre cambia hay que actualizar los keys con el cambio de padre.
	/// </summary>
	/// <param name="PadreAntiguo">El padre del objeto antes de cambiarlo</param>
	/// <param name="PadreNuevo">Nuevo padre del objeto</param>
	public void UpdateLocalPositionAfterChangeParent(Transform PadreAntiguo, Transform PadreNuevo)
	{
		//Debemos actualizar la posicion de los keys luego de un cambio de padre
		if (PadreAntiguo != null)
			LocalToWorldMatrixAntigua = PadreAntiguo.localToWorldMatrix;
		else
		{
			LocalToWorldMatrixAntigua = Matrix4x4.identity;
		}
		// Each key's local position becomes a world point through the old parent's matrix. It is
		// then re-expressed under the new parent by placing the shared RotacionPTW.Tmp transform
		// at that point and parenting it to PadreNuevo. Example: old parent at (10,0,0) with no
		// rotation or scale, new parent at (4,0,0) and key local (1,0,0) give world (11,0,0) and
		// new local (7,0,0).
		int CountKeys = Keys.Count;
		for (int i = 0; i < CountKeys; i++)
		{
			RotacionPTW.Tmp.SetParent(null);
			Vector3 Position=LocalToWorldMatrixAntigua.MultiplyPoint3x4(Keys[i].LocalPosition);
			RotacionPTW.Tmp.position = Position;
			RotacionPTW.Tmp.SetParent(PadreNuevo);
			Keys[i].LocalPosition = RotacionPTW.Tmp.localPosition;
		}
		// Tmp is detached again so it is not left under the new parent.
		RotacionPTW.Tmp.SetParent(null);
	}

	public void UpdateLocalScaleAfterChangeParent(Transform PadreAntiguo, Transform PadreNuevo)
	{
		// Runs only when there was an old parent. Each scale subkey is multiplied, through
		// MultiplicarComponentes, by a factor built from the old and new parents' lossy scales.
		// With no old parent the values stay as they are.
		if (PadreAntiguo != null)
		{
			int CountLocalScales = SubKeys.LocalScales.items.Count;
			//la escala anterior dividida por el nuevo padre.
			Vector3 FactorDivisorEscala = ColliderExtensions.DividirComponentes(PadreAntiguo.lossyScale, PadreNuevo.lossyScale);
			for (int i = 0; i < CountLocalScales; i++)
			{
				CLocalScale ClocalScale=(CLocalScale)SubKeys.LocalScales.items[i];
				ClocalScale.Value = ColliderExtensions.MultiplicarComponentes(ClocalScale.Value, FactorDivisorEscala);
			}
		}
	}

    /// <summary>
    /// Cached copy of the first key, used by PutOnPath as the control point before the start. It is
    /// cloned lazily, or made as a blank key when the path is empty. It is refreshed by its setter,
    /// by UpdateKeyInicialFinal and by FromXML. A cached key missing its VerticeAnimacion gets the
    /// asset's red vertex.
    /// </summary>
    public Key KeyInicio
	{ 
	  get
		{
			if (_KeyInicio == null)
				_KeyInicio = Keys.Count > 0 ? Keys[0].Clone() : new Key(this);
			else
			{
				if (_KeyInicio.VerticeAnimacion == null)
					_KeyInicio.VerticeAnimacion = _KeyInicio.Path.Asset.VerticeAnimacion_Rojo;
			}
			return _KeyInicio;	
		}
		set { _KeyInicio = value; }
	}


	/// <summary>
	/// Same caching as KeyInicio, for the last key. PutOnPath uses it as the control point after
	/// the final key.
	/// </summary>
	public Key KeyFinal
	{
		get
		{
			if (_KeyFinal == null)
				_KeyFinal = Keys.Count > 0 ? Keys[Keys.Count - 1].Clone() : new Key(this);
			else
			{
				if (_KeyFinal.VerticeAnimacion == null)
					_KeyFinal.VerticeAnimacion = _KeyFinal.Path.Asset.VerticeAnimacion_Rojo;
			}

			return _KeyFinal;
		}
		set { _KeyFinal = value; }
	}

	/// <summary>
	/// Este método debe ser llamado cuando se realizan cambios en las keys para actualizar las KeyInicio y KeyFinal si se ha modificado alguna de las dos.
	/// </summary>
	/// <param name="KeyPorcentaje">Porcentaje de la key modificada; con -1 se reinician KeyInicio y KeyFinal</param>
	public void UpdateKeyInicialFinal(float KeyPorcentaje)
	{
		// Finds the key at or before the given percentage (DameKeyPos without the +1). It
		// re-clones KeyFinal when that is the last index and KeyInicio when it is index 0.
		// Example: keys at 0, 0.5 and 1 and a change at 1 give index 2, so only KeyFinal is
		// refreshed. Passing -1 replaces both with blank keys, which Clear relies on.
		if (KeyPorcentaje != -1)
		{
			int index = DameKeyPos(KeyPorcentaje, false);
			if (index == Keys.Count - 1)
			{
				_KeyFinal = Keys.Count > 0 ? Keys[Keys.Count - 1].Clone() : new Key(this);
			}
			if (index == 0)
			{
				_KeyInicio = Keys.Count > 0 ? Keys[0].Clone() : new Key(this);
			}
		}
		else
		{
			_KeyFinal = new Key(this);
			_KeyInicio = new Key(this);
		}
	}
	private Key _KeyInicio;
	private Key _KeyFinal;

	internal void DesplazarPorcentaje_Path(float PorcentajeDelta, bool Asincronos)
    {
		//Las keys no pueden menores que 0, por lo tanto la key0.porcentaje debe ser igual o mayor que 0
		if (Keys.Count!=0 && Keys[0].Porcentaje + PorcentajeDelta < 0)
			return;

		// Keys move whatever Asincronos says; only the subkeys are filtered by it. Each sum goes
		// through helperPTW.Round. The guard above refuses the whole shift when the first key
		// would drop below 0, for example a first key at 0.1 with delta -0.2.
		for (int i = 0; i < Keys.Count; i++)
		{
			Keys[i].Porcentaje = helperPTW.Round(Keys[i].Porcentaje + PorcentajeDelta);
		}

		for (int i = 0; i < SubKeys.LocalScales.items.Count; i++)
		{
			if (SubKeys.LocalScales.items[i].Asincrona == Asincronos)
				SubKeys.LocalScales.items[i].PorcentajeSegmento = helperPTW.Round(SubKeys.LocalScales.items[i].PorcentajeSegmento + PorcentajeDelta);
		}

		for (int i = 0; i < SubKeys.LocalRotations.items.Count; i++)
		{
			if (SubKeys.LocalRotations.items[i].Asincrona == Asincronos)
				SubKeys.LocalRotations.items[i].PorcentajeSegmento = helperPTW.Round(SubKeys.LocalRotations.items[i].PorcentajeSegmento + PorcentajeDelta);
		}

		for (int i = 0; i < SubKeys.PropsObj.items.Count; i++)
		{
			if (SubKeys.PropsObj.items[i].Asincrona == Asincronos)
				SubKeys.PropsObj.items[i].PorcentajeSegmento = helperPTW.Round(SubKeys.PropsObj.items[i].PorcentajeSegmento + PorcentajeDelta);
		}
	}

	/// <summary>
	/// Asynchronous subkeys of every kind are remapped from the old segment range to the new one
	/// through PorcentajePTW.PorcentajeNuevo. Synchronous subkeys are left as they are.
	/// </summary>
	internal void PorcentajeSubkeys_Asincronas_Actualizar(Vector2 InicioFin_SegmentoAntiguo, Vector2 InicioFin_Segmentonuevo)
	{
		PorcentajePTW Formula = new PorcentajePTW(InicioFin_SegmentoAntiguo);
		for (int i = 0; i < SubKeys.LocalRotations.items.Count; i++)
		{
			if (SubKeys.LocalRotations.items[i].Asincrona)
				SubKeys.LocalRotations.items[i].PorcentajeSegmento = Formula.PorcentajeNuevo(InicioFin_Segmentonuevo, SubKeys.LocalRotations.items[i].PorcentajeSegmento);
		}
		for (int i = 0; i < SubKeys.LocalScales.items.Count; i++)
		{
			if (SubKeys.LocalScales.items[i].Asincrona)
				SubKeys.LocalScales.items[i].PorcentajeSegmento = Formula.PorcentajeNuevo(InicioFin_Segmentonuevo, SubKeys.LocalScales.items[i].PorcentajeSegmento);
		}
		for (int i = 0; i < SubKeys.PropsObj.items.Count; i++)
		{
			if (SubKeys.PropsObj.items[i].Asincrona)
				SubKeys.PropsObj.items[i].PorcentajeSegmento = Formula.PorcentajeNuevo(InicioFin_Segmentonuevo, SubKeys.PropsObj.items[i].PorcentajeSegmento);
		}
	}

	/// <summary>
	/// Both bounds are exclusive. FindAll returns an empty list rather than null, so the result is
	/// a list that may be empty.
	/// </summary>
	public List<Key> KeysEntrePorcentajes(float PorcentajeInferior, float PorcentajeSuperior)
	{
		List<Key> Superiores = Keys.FindAll(e => e.Porcentaje > PorcentajeInferior);
		if (Superiores != null)
		{
			List<Key> Entre = Superiores.FindAll(e => e.Porcentaje < PorcentajeSuperior);
			if (Entre != null)
				return Entre;
		}
		return null;
	}

	/// <summary>
	/// Skipped while a file is loading. Otherwise each key updates its speed, time and distance. An
	/// exception is swallowed and stops the loop at the key that failed.
	/// </summary>
	internal void CalcularVelocidadesSegmentos()
	{
		try
		{
			if (!helperPTW.CargandoFichero)
			{
				int Count = Keys.Count;
				for (int i = 0; i < Count; i++)
				{
					Keys[i].UpdateVelocidadTiempoDistancia();
				}
			}
		}
		catch (Exception)
		{
		}
	}
    
    /// <summary>
    /// Takes the first percentage listed for synchronous subkeys and the first for asynchronous
    /// ones, and returns the smaller. -1 means there are no subkeys on either side, and a value
    /// from only one side is returned as is. "First" is first in list order, which is rotations,
    /// then scales, then object properties.
    /// </summary>
    public float DamePorcentajePrimeraSubkey()
    {
        List<float> porcentajes = DameListadePorcentajedeSubkeys(false);
        float PrimerPorcentajeFalse = -1;
        float PrimerPorcentajeTrue = -1;
        if (porcentajes.Count != 0)
            PrimerPorcentajeFalse = porcentajes[0];
        porcentajes = DameListadePorcentajedeSubkeys(true);
        if (porcentajes.Count != 0)
            PrimerPorcentajeTrue = porcentajes[0];

        if (PrimerPorcentajeTrue != -1 && PrimerPorcentajeFalse != -1)
        {
            if (PrimerPorcentajeTrue <= PrimerPorcentajeFalse)
            {
                return PrimerPorcentajeTrue;
            }
            else
            {
                return PrimerPorcentajeFalse;
            }

        }
        if (PrimerPorcentajeTrue == -1 && PrimerPorcentajeFalse != -1)
        {
            return PrimerPorcentajeFalse;
        }
        if (PrimerPorcentajeTrue != -1 && PrimerPorcentajeFalse == -1)
        {
            return PrimerPorcentajeTrue;
        }
        if (PrimerPorcentajeTrue == -1)
        {
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Builds the percentages from the look-at-filtered subkeys in list order: rotations, then
    /// scales, then object properties.
    /// </summary>
    internal List<float> DameListadePorcentajedeSubkeys(bool Asincronos)
    {
        List<float> Porcentajes = new List<float>();
        List<Propiedad_BasePTW> Subkeys = DameTodosLosSubkeys(Asincronos);
        for (int i = 0; i < Subkeys.Count; i++)
        {
            if (Porcentajes.Find(e => e == Subkeys[i].PorcentajeSegmento) == 0)
                Porcentajes.Add(Subkeys[i].PorcentajeSegmento);
        }
        return Porcentajes;
    }

    /// <summary>
    /// The start is the first key at or above 0 and the end is the last key at or below 1; 0 is
    /// used for either when no key qualifies. RangeAttribute serves here only as a min/max pair.
    /// </summary>
    private UnityEngine.RangeAttribute Porcentaje_inicioFinSinSubkeys()
	{
		float inicio = 0;
		float final = 0;
		Key key0 = Keys.Find(e => e.Porcentaje >= 0);

		if (key0 != null)
			inicio = key0.Porcentaje;

		key0 = Keys.FindLast(e => e.Porcentaje <= 1);
		if (key0 != null)
			final = key0.Porcentaje;

		return new RangeAttribute(inicio, final);
	}


	/// <summary>
	/// With subkeys counted, the range starts at the smaller of the earliest subkey of the
	/// requested kind and the first key in 0..1. It ends at the larger of the latest subkey and the
	/// last key in 0..1.
	/// </summary>
	public UnityEngine.RangeAttribute Porcentaje_InicioFin(bool TenerEncuentalasSubkeys, bool SubkeysAsincronas)
	{
		if (!TenerEncuentalasSubkeys)
			return Porcentaje_inicioFinSinSubkeys();

		float inicio = 0;
		float final = 0;
		inicio = SubKeys.minSubkey(SubkeysAsincronas);
		Key key0 = Keys.Find(e => e.Porcentaje >= 0);

		if (key0 != null)
			if (key0.Porcentaje < inicio)
				inicio = key0.Porcentaje;
		final = SubKeys.maxSubkey(SubkeysAsincronas);
		key0 = Keys.FindLast(e => e.Porcentaje <= 1);
		if (key0 != null)
			if (key0.Porcentaje > final)
				final = key0.Porcentaje;

		return new RangeAttribute(inicio, final);
	}
	#endregion

	public AssetBase _Asset;
	private Asset _assetAsset;
	public AssetBase Asset
	{
		get
		{
			return _Asset;
		}
		// When PathName is empty and an asset is given, the asset's public name is copied in; in
		// every other case PathName is cleared. So setting an asset on a named path, as FromXML
		// does before reading PN--T, blanks the name until the XML restores it.
		set
		{
			_Asset = value;
			if (PathName == "" && _Asset != null)
				PathName = _Asset.NombreAssetPublico;
			else
				PathName = "";
		}
	}

	/// <summary>
	/// Cast once from Asset and cached in _assetAsset.
	/// </summary>
	public Asset AssetAsset
	{
		get
		{
			if (_assetAsset == null)
				_assetAsset = (Asset)Asset;
			return _assetAsset;
		}
	}


	private Vector3 _OffsetPivot=Vector3.zero;

	public Vector3 OffsetPivot
	{
		get { return _OffsetPivot; }
		set { _OffsetPivot = value; }
	}

	public GameObject GameObject
	{
		get
		{
			return Asset.GameObject;
		}
	}

	/// <summary>
	/// Looks for a Camera under the path's own _gameobject and falls back to the main camera.
	/// </summary>
	public Camera CamaradelPath()
	{
		Camera camara = _gameobject.GetComponentInChildren<Camera>();
		if (camara == null)
		{
			camara = Camera.main.GetComponent<Camera>();
		}
		return camara;
	}

	/// <summary>
	/// Both neighbour lookups use strict comparisons, so a key exactly at the percentage is neither
	/// the next nor the previous one.
	/// </summary>
	public Key Key_Siguiente(float porcentaje)
	{
		return Keys.Find(e => e.Porcentaje > porcentaje);
	}
	public Key Key_Anterior(float porcentaje)
	{
		return Keys.FindLast(e => e.Porcentaje < porcentaje);
	}

	#region KeysNumericas
	/// <summary>
	/// Keys are kept sorted by Porcentaje. PorcentajeToKey, KeyPos and PutOnPath read neighbours by
	/// index and depend on that order.
	/// </summary>
	[SerializeField]
	public List<Key> Keys = new List<Key>();
    [SerializeField]
	private List<Key> KeysFake = new List<Key>();

	#endregion

	#region Propiedades
	public bool SiguiendoA_un_Objeto
	{
		get { return _SiguiendoObjeto != null; }
	}

	public GameObject SiguiendoObjeto
	{
		get { return _SiguiendoObjeto; }
		// Reparenting happens only when the target changes. The asset's object moves under the
		// followed object, or back under the slide root when the target is cleared. SetParent with
		// its default keeps the world position.
		set
		{
			if (_SiguiendoObjeto != value)
			{
				if (value != null)
					GameObject.transform.SetParent(value.transform);
				else
					GameObject.transform.SetParent(helperPTW.escena.DiapositivaROOT._GameObject.transform);
			}
			_SiguiendoObjeto = value;
		}
	}

	public ControllerAssets ControllerAssets
	{
		get
		{
			// Unity's implicit bool makes a destroyed cached component count as missing, so the
			// component is fetched again from the asset's GameObject.
			if (!_controllerAssets)
				_controllerAssets = GameObject.GetComponent<ControllerAssets>();
			return _controllerAssets;
		}
	}

	public bool CursorAtras
	{
		get { return _cursorAtras; }
		set { _cursorAtras = value; }
	}

	public float PorcentajeCamara
	{
		get { return _porcentajecamara; }
		set { _porcentajecamara = value; }
	}

	/// <summary>
	/// For cameras this returns the stored camera percentage. For other assets it reads the
	/// path-bar cursor and also stores the value in _porcentaje, which the Porcentaje getter can
	/// return.
	/// </summary>
	public float PorcentajeRealPathBar
	{
		get
		{
			if (Escamara)
				return _porcentajecamara;
			_porcentaje = helperPTW.CintaMain_MeshEditor.PathBar.Cursor.value;
			return _porcentaje;
		}
	}

	public float Porcentaje
	{
		get
		{
			// Non-camera assets, and cameras without a look-at target, use this path's own
			// percentage. Cameras with a look-at target read the virtual camera's look-at
			// percentage.
			if (!Asset.EsCamara || Asset.EsCamara && ((Asset)Asset).VirtualCamara.LookAt_AssetID == -1)
			{
				if (Sincrono)
				{
					// In synchronous mode the global scene percentage is returned when neither the
					// mesh editor nor a presentation is running, or while leaving a Six in the
					// editor. In other states the stored _porcentaje is returned.
					if (!helperPTW.EditandoMeshMaker && !helperPTW.IsPlayingPresentacion || helperPTW.EditandoMeshMaker && helperPTW.SaliendodeSix)
						return helperPTW.Porcentaje;
				}
				return _porcentaje;
			}
			return PorcentajePathLookAt;
		}
		// Stored through helperPTW.Round with 4 decimals.
		set { _porcentaje = helperPTW.Round(value, 4); }
	}

	public float PorcentajePathLookAt
	{
		get { return ((Asset)Asset).VirtualCamara.PorcentajePathLookAt; }
		// Writes the same rounded value to both the local _porcentaje and the virtual camera's
		// look-at percentage.
		set
		{
			_porcentaje = helperPTW.Round(value, 4);
			((Asset)Asset).VirtualCamara.PorcentajePathLookAt = _porcentaje;
		}
	}

	/// <summary>
	/// Reuses the cached key only when it sits exactly at the current Porcentaje on this path.
	/// Otherwise DameKey(Porcentaje) runs with creation on, so reading KeyActiva at a percentage
	/// that has no key adds a new key there.
	/// </summary>
	internal Key KeyActiva
	{
		get
		{
			if (_KeyActiva != null && _KeyActiva.Porcentaje == Porcentaje && _KeyActiva.Path.PathID == PathID)
				return _KeyActiva;
			_KeyActiva = DameKey(Porcentaje);
			return _KeyActiva;
		}
	}

	/// <summary>
	/// Returns the first LocalScale subkey, or null when there is none.
	/// </summary>
	internal CLocalScale PrimeraEscala
	{
		get
		{
			if (SubKeys.LocalScales != null && SubKeys.LocalScales.items.Count > 0)
			{
				if (SubKeys == null)
					SubKeys = new SubKeys(this, 0);
				return (CLocalScale)SubKeys.LocalScales.items[0];
			}
			return null;
		}
	}

	internal CLocalRotation PrimeraRotacion
	{
		get
		{
			if (SubKeys.LocalRotations != null && SubKeys.LocalRotations.items.Count > 0)
			{
				if (SubKeys == null)
					SubKeys = new SubKeys(this, 0);
				return (CLocalRotation)SubKeys.LocalRotations.items[0];
			}
			return null;
		}
	}

	/// <summary>
	/// Cached rotation subkey for the path-bar percentage; on a miss it is looked up through
	/// LocalRotations.DameSubkey. DeletedSubkey clears this cache when its subkey is removed.
	/// </summary>
	internal CLocalRotation LocalRotationActiva
	{
		get
		{
			if (_LocalRotationActiva != null && PorcentajeRealPathBar == _LocalRotationActiva.PorcentajeSegmento)
				return _LocalRotationActiva;
			_LocalRotationActiva = (CLocalRotation)SubKeys.LocalRotations.DameSubkey(PorcentajeRealPathBar);
			return _LocalRotationActiva;
		}
	}

	internal CLocalRotation LocalRotationActivaAndModify()
	{
		return LocalRotationActivaAndModify(PorcentajeRealPathBar);
	}

	/// <summary>
	/// Unlike LocalRotationActiva, a miss adds or updates a rotation subkey at the given
	/// percentage, holding the GameObject's current local rotation.
	/// </summary>
	internal CLocalRotation LocalRotationActivaAndModify(float Porcentaje)
	{
		if (_LocalRotationActiva != null && Porcentaje == _LocalRotationActiva.PorcentajeSegmento)
			return _LocalRotationActiva;
		if (SubKeys == null)
			SubKeys = new SubKeys(this, 0);
		_LocalRotationActiva = (CLocalRotation)SubKeys.LocalRotations.ADDorModify(Porcentaje, GameObject.transform.localRotation);
		return _LocalRotationActiva;
	}

	internal bool Objeto2D
	{
		get { return Asset.Objeto2D; }
	}

	/// <summary>
	/// On a miss, reading this adds or updates a scale subkey at Porcentaje with the GameObject's
	/// current local scale, so it writes as well as reads.
	/// </summary>
	internal CLocalScale LocalScaleActiva
	{
		get
		{
			if (_LocalScaleActiva != null && Porcentaje == _LocalScaleActiva.PorcentajeSegmento)
				return _LocalScaleActiva;
			if (SubKeys == null)
				SubKeys = new SubKeys(this, 0);
			_LocalScaleActiva = (CLocalScale)SubKeys.LocalScales.ADDorModify(Porcentaje, GameObject.transform.localScale);
			return _LocalScaleActiva;
		}
	}

	public bool Escamara
	{
		get { return Asset.EsCamara; }
	}

	/// <summary>
	/// Path whose percentage drives this one. It is this path itself, unless the asset is a camera
	/// with a look-at target; then it is the followed asset's active path.
	/// </summary>
	public PathGameObject PathAssetFollow
	{
		get
		{
			if (!Escamara || Escamara && ((Asset)Asset).VirtualCamara.LookAt_AssetID == -1)
				return this;
			return ((Asset)Asset).VirtualCamara.AssetFollow.PathActivo;
		}
	}

	public float PorcentajeDuracionSobreMontajeEscenaActivo
	{
		get { return floatExtensions.CabiarBase_ObtenerPorcentajeSobrenuevaDuracion(duracion, helperPTW.SixActivo.SixMontajeActivo.Duracion); }
	}
	#endregion

	/// <summary>
	/// For segment index KeyIndex, key0 is the previous key (null at index 0) and Key1 is the key
	/// at that index.
	/// </summary>
	internal void DameKeysSegmentoActivo(int KeyIndex, out Key key0, out Key Key1)
	{
		if (KeyIndex > 0)
			key0 = Keys[KeyIndex - 1];
		else
			key0 = null;
		Key1 = Keys[KeyIndex];
	}

	/// <summary>
	/// Uses SegmentoActivo, filling it first from the global percentage when it is unset. Inside
	/// the key range the segment is the previous key plus the key at SegmentoActivo. Past the last
	/// key the last two keys are returned, and with a single key only Key1 is set. Example: keys at
	/// 0, 0.5 and 1 with scene 0.7 give SegmentoActivo 2, so key0 is the key at 0.5 and Key1 the
	/// key at 1.
	/// </summary>
	internal void DameKeysSegmentoActivo(out Key key0, out Key Key1)
	{
		if (SegmentoActivo == -1)
			PorcentajeToKey(helperPTW.Porcentaje);
		if (SegmentoActivo < Keys.Count)
		{
			key0 = SegmentoActivo > 0 ? Keys[SegmentoActivo - 1] : null;
			Key1 = Keys[SegmentoActivo];
			return;
		}
		if (SegmentoActivo - 2 >= 0)
		{
			key0 = Keys[SegmentoActivo - 2];
			Key1 = Keys[SegmentoActivo - 1];
			return;
		}
		key0 = null;
		if (SegmentoActivo - 1 >= 0)
			Key1 = Keys[SegmentoActivo - 1];
		else
			Key1 = null;
	}

	public void Deshabilitarfisica()
	{
		try
		{
			if (GameObject != null)
			{
				_ = ((Asset)Asset).Rigidbody;
			}
		}
		catch (Exception) { Debug.Log("Error Deshabilitarfisica:" + (GameObject != null ? GameObject.name : "")); }

	}


	/// <param name="porcentaje"></param>
	/// <param name="EditandoKey">Si se calcula al editar un key se comporta de forma diferente judo a que si se llama para añadir una key</param>
	internal int KeyPos(float porcentaje, bool EditandoKey)
	{
		// Chooses the list index for a key at the given percentage. Percentage 0 maps to 0.
		// Otherwise it takes the index of the last key at or before the percentage, and a
		// single-key path gives 1. When editing, the index is capped at Keys.Count - 1. When
		// adding, an index past Keys.Count is stepped back, and any index short of Keys.Count
		// moves up one so the new key goes after its predecessor. Example: keys at 0, 0.5 and 1,
		// adding at 0.7: lookup gives 1, then 2.
		int keypos = 0;
		if (porcentaje != 0)
		{

			keypos = PorcentajeToKey(porcentaje);
			//comprobamos el caso de Keys.count==1
			if (Keys.Count == 1)
				keypos = 1;
			if (EditandoKey)
			{
				if (keypos > Keys.Count - 1)
					keypos = keypos - 1;
			}
			else
			{
				if (keypos > Keys.Count)
				{
					keypos = keypos - 1;
				}
				else
				{
					//Nos aseguramos de poder añadir los keys al final tambien
					if (keypos != Keys.Count)
						keypos++;
				}

			}
		}
		else
		{
			keypos = 0;
		}
		return keypos;
	}

	/// <summary>
	/// Crea la subkey con el porcentaje indicado, si es -1 se crea con el porcentaje por defecto que corresponda a la barra de la cinta desde el menú del path
	/// pero por defecto si no se llamara con el PorcentajeSegmento = -1, que pondrá el porcentaje actual de la barra de la cinta como el de la propiedad.
	/// </summary>
	/// <param name="Propiedad">Propiedad de tipo PropiedadObjetoPTW a actualizar o añadir en el path.</param>
	/// <param name="PorcentajeSegmento">Porcentaje de subkey a modificar o añadir</param>

	internal void CrearSubKey_PropObjeto(PropiedadObjetoPTW Propiedad, float PorcentajeSegmento)
	{
		// -1 means the global scene percentage becomes the subkey's position.
		if (PorcentajeSegmento == -1)
			PorcentajeSegmento = helperPTW.Porcentaje;

		Propiedad.PorcentajeSegmento = PorcentajeSegmento;

		CrearSubKey_PropObjeto(Propiedad);
	}

	internal void CrearSubKey_PropObjeto(PropiedadObjetoPTW Propiedad)
	{
		bool SubkeyCreada = false;
		bool Cancel = false;
		CrearSubKey_PropObjeto(Propiedad, out SubkeyCreada, null, out Cancel);

	}

	internal void CrearSubKey_PropObjeto(PropiedadObjetoPTW Propiedad, ControllerAssets CA, out bool Cancel)
	{
		bool SubkeyCreada = false;
		CrearSubKey_PropObjeto(Propiedad, out SubkeyCreada, CA, out Cancel);
	}


	public void CrearSubKey_PropObjeto(PropiedadObjetoPTW Propiedad, out bool SubkeyCreada)
	{
		bool Cancel = false;
		CrearSubKey_PropObjeto(Propiedad, out SubkeyCreada, null, out Cancel);
	}

	/// <summary>
	/// Makes sure the object-property list exists and calls SubKeys.DameSubkey for the subkey's
	/// percentage, kind and sync mode with its creation flag on. It then ties the property to this
	/// path and adds it, or overwrites the one already there; SubkeyCreada reports which happened.
	/// Cancel stays false here.
	/// </summary>
	public void CrearSubKey_PropObjeto(PropiedadObjetoPTW Propiedad, out bool SubkeyCreada, ControllerAssets CA, out bool Cancel)
	{
		Cancel = false;
		if (SubKeys.PropsObj == null)
			SubKeys.PropsObj = new PropiedadesObjetoPTW();

		SubKeys.DameSubkey(Propiedad.PorcentajeSegmento, Propiedad.Asincrona, true, Propiedad.TipoPropiedadObjeto);
		Propiedad.Path = this;
		SubKeys.PropsObj.ADDorModify(Propiedad, out SubkeyCreada);
	}

	/// <summary>
	/// Rounds through decimal so float noise does not leak into the digits. Math.Round on decimal
	/// rounds halves to even by default, so 0.12345 becomes 0.1234 and 0.12355 becomes 0.1236. NaN
	/// or infinity makes Convert.ToDecimal throw; that is logged and turned into 0.
	/// </summary>
	public static float porcentajeRound(float percentage, int decimales = 4)
	{
		try
		{
			return helperPTW.ToSingle((float)Math.Round(Convert.ToDecimal(percentage), decimales));
		}
		catch (Exception)
		{
			Debug.LogError("Error en porcentajeRound: " + percentage);
			return 0;
		}
	}

	/// <summary>
	/// Reloads the path from PathOriginalXML with the current asset, replacing keys and subkeys
	/// added since that XML was taken. An empty string makes FromXML return without loading.
	/// </summary>
	public void DeleteKeysCreadosEnRuntime()
	{
		if (PathOriginalXML != null)
		{

			FromXML(PathOriginalXML, Asset);

			KeysFake.Clear();

		}

	}




	/// <summary>
	/// Moves every key by the same local offset; subkeys are not touched.
	/// </summary>
	public void AddOffset(Vector3 offset)
	{

		int countkeys = Keys.Count;
		for (int i = 0; i < countkeys; i++)
		{
			Keys[i].LocalPosition = Keys[i].LocalPosition + offset;
		}
	}
	/// <returns>Devuelve la posición en la que crea el Key</returns>
	public int Addkey(float porcentaje, Vector3 LocalPositionMasOffset, Key key = null)
	{
		// The percentage is rounded with porcentajeRound first, so the key matches DameKey
		// lookups, which round the same way.
		porcentaje = porcentajeRound(porcentaje);

		// KeyPos runs in add mode. The returned index is where the key is inserted before KeyAdd2D
		// re-sorts, and it is also stored as the selected key index.
		int keypos = KeyPos(porcentaje, false);
		//creamos el keyframe
		if (key == null)
		{
			key = new Key(this);
			key.RecienCreada = true;
			key.Porcentaje = porcentaje;
		}
		key.LocalPosition = LocalPositionMasOffset;
		// A key passed in gets the same position, percentage and field values as a newly created
		// one.
		key.Duracion = -1;
		key.esSIX = false;
		key.Porcentaje = porcentaje;

		if (Keys.Count > 0)
		{
            helperPTW.KeySeleccionadoIndex = keypos;
			KeyAdd2D(keypos, key);
			return keypos;
		}
		else
		{
			helperPTW.KeySeleccionadoIndex = 0;
			KeyAdd2D(0, key);
		}
		return 0;
	}

	/// <summary>
	/// Crea un nuevo key en el path, el valor de porcentaje actualizará su porcentaje
	/// </summary>
	public void KeyAdd2D(Key key)
	{
		KeyAdd2D(0, key);
	}

	/// <summary>
	/// Inserts at Index and then sorts by percentage, so the final position depends only on the
	/// percentage; Index matters only until the sort. For 2D assets, a LocalScale subkey holding
	/// the RectTransform size is added or updated at the key's percentage. KeyCreada is raised only
	/// for keys flagged RecienCreada. The cached start and end keys are refreshed last so they see
	/// the sorted list.
	/// </summary>
	public void KeyAdd2D(int Index, Key key)
	{
		key.Porcentaje = helperPTW.Round(key.Porcentaje);

		Keys.Insert(Index, key);

		#region 2D
		if (Asset != null && Asset.Objeto2D)
		{
			var scale = SubKeys.LocalScales.DameSubKeyAnterior(key.Porcentaje, false, false);
			CLocalScale sc = new CLocalScale(this);
			sc.Value = _gameobject.GetComponent<RectTransform>().rect.size;
			sc.PorcentajeSegmento = key.Porcentaje;
			if (scale != null)
			{
				sc.Value = _gameobject.GetComponent<RectTransform>().rect.size;
				sc.OffsetPivot = Vector3.zero;
			}
			SubKeys.LocalScales.ADDorModify(sc);

		}
		#endregion

		Keys.Sort(delegate (Key x, Key y)
		{
			return x.Porcentaje.CompareTo(y.Porcentaje);
		});
		if (key.RecienCreada)
			KeyCreadaTMP(key);


		UpdateKeyInicialFinal(key.Porcentaje);
	}

	public void KeyAdd3D(Key key)
	{
		KeyAdd2D(0, key);
	}
	/// <summary>
	/// Overload for callers that pass a parent transform. Padre is not read, both extra outputs are
	/// zero, and the work goes to LocalPosition(float, out Key, out int, out float).
	/// </summary>
	internal Vector3 LocalPosition(float Porcentaje, Transform Padre, out Vector3 AssetObjeto_localPosition, out Vector3 VerticeRotatcionPivotGizmo_Amarillo_LocalPosition, out Key key)
	{
		int KeyPos = 0;
		float PorcentajeSubSegmento = 0;
		AssetObjeto_localPosition = Vector3.zero;
		VerticeRotatcionPivotGizmo_Amarillo_LocalPosition = Vector3.zero;
		return LocalPosition(Porcentaje, out key, out KeyPos, out PorcentajeSubSegmento);
	}

	/// <summary>
	/// Converts global time into this path's percentage. Non-camera paths, and cameras with no
	/// follow target, subtract the start offset (InicioOffset as a share of the Six duration) and
	/// divide by duracion. Example: tiempoGeneral 10 s, InicioOffset 0.2, Six 20 s and duracion 5 s
	/// give 10 - 4 = 6 s, so Refresh(1.2); that value is not clamped here, and a remainder of 0 or
	/// less refreshes at 0. A camera following another asset copies that asset's path percentage
	/// when the path exists.
	/// </summary>
	public void RefreshFromEscenaMM(float tiempoGeneral)
	{
		if (!Escamara || Escamara && ((Asset)Asset).VirtualCamara.Follow_AssetID == -1)
		{
			tiempoGeneral -= InicioOffset * helperPTW.SixActivo.Duracion;
			if (tiempoGeneral > 0)
			{
				float PorcentajeOffsetAssetPath = tiempoGeneral / duracion;
				Refresh(PorcentajeOffsetAssetPath);
			}
			else
			{
				Refresh(0);
			}
		}
		else
		{
			var SegundoAsset = ((Asset)Asset).VirtualCamara.AssetFollow;
			PathGameObject PathSegundoAsset = SegundoAsset.PathActivoSinCrearNuevo;
			if (PathSegundoAsset != null)
				Refresh(PathSegundoAsset._porcentaje);
		}
	}

	/// <summary>
	/// Percentage of the last Refresh(float) call, used to skip repeated calls.
	/// </summary>
	float porcentaje0=-1;
	public void Refresh(float porcentaje)
	{
		// Skips the work when the percentage has not changed since the last call, except in the
		// mesh editor, where every call refreshes.
		if (porcentaje0 != porcentaje || helperPTW.EditandoMeshMaker)
		{
			porcentaje0 = porcentaje;
			// The global percentage is swapped for this path's value during Asset.Refresh and
			// restored afterwards. Code that reads helperPTW.Porcentaje while the asset refreshes
			// therefore sees this path's percentage. The swap writes helperPTW._porcentaje
			// directly.
			float porcentajeaux = helperPTW.Porcentaje;
			helperPTW._porcentaje = porcentaje;
			Porcentaje = porcentaje;
			Asset.Refresh(this, Porcentaje);
			helperPTW._porcentaje = porcentajeaux;
		}
	}

	/// <summary>
	/// Método que Refresca al obeto del path con el porcentaje relativo actual de la cinta de paths.
	/// </summary>
	public void RefreshFromPathBar()
	{
		Asset.Refresh(this, true);
	}
	internal void Refresh(List<TipoPropiedadObjeto> Propiedades)
	{
		Refresh(Propiedades, helperPTW.Porcentaje, false);
	}

	/// <summary>
	/// Sets Porcentaje and, for values of 0 or more, updates each listed property type through the
	/// object-property list. When that update interpolated or changed a value, the value is applied
	/// to the GameObject. The open properties form is refreshed too if the asset is selected and
	/// the form shows that type.
	/// </summary>
	internal void Refresh(List<TipoPropiedadObjeto> Propiedades, float Porcentaje, bool Asincronas)
	{
		this.Porcentaje = Porcentaje;
		if (Porcentaje >= 0)
		{
			int Count = Propiedades.Count;

			for (int j = 0; j < Count; j++)
			{
				SubKeys.PropsObj.Update(Porcentaje, Propiedades[j], Asincronas, this);
				if (SubKeys.PropsObj.Interpolado_o_Modificado)
				{
					SubKeys.PropsObj.InterpoladoValor.AplicarTo(GameObject);
					if (Asset.Seleccionado && helperPTW.FormularioPropiedadesController.FormularioActivoEsTipo(Propiedades[j]))
						helperPTW.FormularioPropiedadesController.FormularioActivo.ToForm_FromPathGameobjectRefresh(SubKeys.PropsObj.InterpoladoValor);
				}
			}
		}
	}

	/// <summary>
	/// Captures the asset's current values into the active subkeys for each listed type, leaving
	/// position, rotation and scale alone. Subkeys are looked up at the path-bar percentage without
	/// creating new ones.
	/// </summary>
	internal void CrearFromAsset(List<TipoPropiedadObjeto> Propiedades, float Porcentaje)
	{
		int Count = Propiedades.Count;
		this.Porcentaje = Porcentaje;

		for (int j = 0; j < Count; j++)
		{
			if (Propiedades[j] != TipoPropiedadObjeto.LocalRotation && Propiedades[j] != TipoPropiedadObjeto.LocalScale && Propiedades[j] != TipoPropiedadObjeto.LocalPosition)
			{
				Propiedad_BasePTW subkey = DameSubKeyActiva(Propiedades[j], false);
				if (subkey != null)
					subkey.FromAsset(Asset);
			}
		}
	}

	/// <summary>
	/// Set by UpdatePorcentajeKeyFinal.
	/// </summary>
	internal float PorcentajeKeyFinal;
	/// <summary>
	/// Ends at the later of the last subkey of the given kind and the last key. If neither exists,
	/// the previous value is kept.
	/// </summary>
	internal void UpdatePorcentajeKeyFinal(bool Asincrona)
	{
		Propiedad_BasePTW Prim = SubKeys.DameultimaSubkey(Asincrona);
		if (Prim != null)
		{
			PorcentajeKeyFinal = Prim.PorcentajeSegmento;
		}
		if (Keys != null && Keys.Count != 0)
			if (PorcentajeKeyFinal < Keys[Keys.Count - 1].Porcentaje)
				PorcentajeKeyFinal = Keys[Keys.Count - 1].Porcentaje;
	}



    /// <summary>
    /// For a camera, returns the transformed main camera's local position. Otherwise it returns the
    /// object's local position, minus the previous key's local position when keyPos is above 0,
    /// which gives the move since that key.
    /// </summary>
    private Vector3 Dame_MovePath2D(int keyPos, bool CreandoFotoGramaIntermedioCamara = false)
    {
        PathGameObject Path = this;
        if (Asset.EsCamara)
            return helperPTW.CamaraPrincipalTransformada.localPosition;

        GameObject go = Asset._GameObject;
        if (keyPos == 0)
        {
            return go.transform.localPosition;
        }
        else
        {
            return go.transform.localPosition - Path.Keys[keyPos - 1].LocalPosition;
        }
    }

    /// <summary>
    /// Key index lookup used by UpdateKeyInicialFinal. It gives 0 for percentage 0; otherwise the
    /// last key at or before the percentage, plus one when SumarUno is set. A single-key path
    /// forces 1, and an index past Keys.Count is stepped back once.
    /// </summary>
    private int DameKeyPos(float porcentaje, bool SumarUno = true)
    {
        PathGameObject Path = this;
        int keypos = 0;
        if (porcentaje != 0)
        {
            keypos = Path.PorcentajeToKey(porcentaje);
            if (SumarUno) keypos++;
            //comprobamos el caso de Keys.count==1
            if (Path.Keys.Count == 1)
                keypos = 1;

            if (keypos > Path.Keys.Count) keypos--;

        }
        else
            keypos = 0;
        return keypos;
    }

    #region "MovimentoPath"

	/// <summary>
	/// Recognises a camera by name: the object itself, or its direct parent, is named Camera.
	/// </summary>
	private bool EsCamara(GameObject ObjetoPath)
	{
		if (ObjetoPath.name == "Camera")
			return true;
		else if (ObjetoPath.transform.parent != null && ObjetoPath.transform.parent.name == "Camera")
			return true;
		else
			return false;
	}

	public Vector3[] MovePath(int KeyFrom, int KeyTo)
	{
		return null;
	}

	/// <summary>
	/// Returns an array holding one zero vector per key; ReDim only sizes it.
	/// </summary>
	public Vector3[] MovePath()
	{
		Vector3[] Vectores = new Vector3[0];
		if (Keys == null)
			return Vectores;
		ReDim(ref Vectores, Keys.Count);
		return Vectores;
	}

	internal RigidbodyConstraints AplicarConstraints(Key key, Rigidbody Cuerpo)
	{
		Cuerpo.constraints = RigidbodyConstraints.None;
		return Cuerpo.constraints;
	}

	/// <summary>
	/// Empties keys and subkeys and resets the cached start and end keys to blank ones.
	/// </summary>
	internal void Clear()
	{
		Keys.Clear();
		SubKeys.ClearAll();
		UpdateKeyInicialFinal(-1);
	}

	public void KeysRemove(Key key)
	{
		KeysRemove(key, Vector3.zero);
	}

	/// <summary>
	/// BeforeKeyEliminada may veto the removal through Cancel. On removal, the cached start and end
	/// keys are refreshed for the removed key's percentage and AfterKeyEliminada is raised.
	/// </summary>
	public void KeysRemove(Key key, Vector3 AntiguoOrigen)
	{
		bool Cancel = false;
		if (BeforeKeyEliminada != null)
			BeforeKeyEliminada(key, out Cancel);
		if (!Cancel)
		{
			Keys.Remove(key);
			UpdateKeyInicialFinal(key.Porcentaje);

			if (AfterKeyEliminada != null)
				AfterKeyEliminada(key);
		}
	}
	#endregion

	#region SintPath

	/// <summary>
	/// Uses only Porcentaje and the key's TweenType. The fraction is eased with FloatPTW.Lerp from
	/// 0 to 1 and then placed on the spline with PutOnPath, so Inicio and Final do not affect the
	/// result.
	/// </summary>
	public Vector3 Lerp(Vector3 Inicio, Vector3 Final, float Porcentaje, int key)
	{
		float offset = Porcentaje;
		float lerpValu = FloatPTW.Lerp(0, 1, offset, Keys[key].TweenType);
		return PutOnPath(key, lerpValu, 0.01f);
	}
	public Vector3 SeguirCamino(int key, float PorcentajeObjeto, float SensibilidadComenzarGiro)
	{
		return SeguirCamino(key, PorcentajeObjeto, SensibilidadComenzarGiro, false);
	}
	public Vector3 SeguirCamino(int key, float PorcentajeObjeto, float SensibilidadComenzarGiro, bool SoloDireccion)
	{
		return SeguirCamino(key, PorcentajeObjeto, SensibilidadComenzarGiro, SoloDireccion, null);
	}
	public Vector3 SeguirCamino(int key, float PorcentajeObjeto, float SensibilidadComenzarGiro, GameObject Raton)
	{
		return SeguirCamino(key, PorcentajeObjeto, SensibilidadComenzarGiro, false, Raton);
	}
	/// <summary>
	/// Returns a look-ahead point for steering. The look-ahead distance is SensibilidadComenzarGiro
	/// scaled by the key's ViewRayDistance. A non-tween key looks at the end of its segment, or at
	/// its start when Raton is given, and turns the GameObject toward that point. A tween key at
	/// the last index returns Vector3.zero. Otherwise the point lies ahead by the scaled
	/// sensitivity plus 0.01 of the segment, spilling into the next segment when that passes the
	/// end.
	/// </summary>
	public Vector3 SeguirCamino(int key, float PorcentajeObjeto, float SensibilidadComenzarGiro, bool SoloDireccion, GameObject Raton)
	{
		if (key >= 0 && key < Keys.Count)
		{
			SensibilidadComenzarGiro *= Keys[key].ViewRayDistance;
		}

		float offset = PorcentajeObjeto;
		Vector3 pos;
		if (key < Keys.Count - 1)
		{
			if (!Keys[key].TweenKey)
			{
                if (Raton == null)
                    pos = PutOnPath(key, 1, 0.01f);

                else
                    pos = PutOnPath(key, 0, 0.01f);

                GameObject.transform.LookAt(pos);
				return pos;
			}
		}
		else
		{
			if (!Keys[key].TweenKey)
			{
                if (Raton == null)
                    pos = PutOnPath(key, 1, 0.01f);
                else
                    pos = PutOnPath(key, 0, 0.01f);
                GameObject.transform.LookAt(pos);
				return pos;
			}
			else
			{
				return Vector3.zero;
			}
		}
		// Example: offset 0.5 and sensitivity 0.1 give a point at 0.61 in the same segment. Offset
		// 0.95 leaves only 0.05, so the point is taken at 0.1 - 0.05 = 0.05 of the next segment.
		if ((1 - offset) > SensibilidadComenzarGiro)
		{
			if (key == 0)
				pos = PutOnPath(key, offset + SensibilidadComenzarGiro + 0.01f, 0.01f);
			else
				pos = PutOnPath(key, offset + SensibilidadComenzarGiro + 0.01f, 0.01f);
		}
		else
		{
			if (key < Keys.Count - 1)
			{
				pos = PutOnPath(key + 1, SensibilidadComenzarGiro - (1 - offset), 0.01f);
			}
			else
			{
				if (key > 1)
					pos = PutOnPath(key, 1f, 0.01f);
				else
					pos = PutOnPath(key, 1, 0.01f);
			}
		}


		return pos;
	}


	public Vector3 SeguirLookAt(float PorcentajeEscena, float SensibilidadComenzarGiro)
	{
		return Vector3.zero;
	}

	#endregion
	bool CambiarLongituddelPath_Cancel = false;

	/// <summary>
	/// Cambia la longitud del path cambiando sus key y keysubkeys
	/// </summary>
	/// <param name="NuevoPorcentajeKeyInicial">Porcentaje del nuevo keyframe inicial del Path y de sus Subkeys</param>
	/// <param name="NuevoporcentajeKeyFinal">Porcentaje del nuevo keyframe final del Path</param>
	internal bool CambiarLongituddelPath(float NuevoPorcentajeKeyInicial, float NuevoporcentajeKeyFinal, bool Asincronos)
	{
		try
		{
			// The flag is true only while the change runs and is cleared on every exit, including
			// the validation return and the catch.
			CambiarLongituddelPath_Cancel = true;
			//leer key inicial y final
			float KeyInicial, KeyFinal, KeyPorcentajeAnterior, KeyPorcentajeAnterior2, KeyPorcentajeSiguiente;
			KeyInicial = Keys[0].Porcentaje;
			KeyFinal = Keys[Keys.Count - 1].Porcentaje;
			// DamePorcentajeKey_Anterior returns its input when no key is earlier, so a result
			// equal to the first key means nothing is before it and is turned into 0. Likewise,
			// the key after the start becomes 1 when it is the last key.
			KeyPorcentajeAnterior = DamePorcentajeKey_Anterior(KeyInicial);
			if (KeyPorcentajeAnterior == Keys[0].Porcentaje)
				KeyPorcentajeAnterior = 0;
			KeyPorcentajeAnterior2 = DamePorcentajeKey_Anterior(KeyFinal);
			if (KeyPorcentajeAnterior2 == Keys[0].Porcentaje)
				KeyPorcentajeAnterior2 = 0;
			// The new start must stay before the key that follows the current start, and the new
			// end must stay after the key that precedes the current end. For example, keys at 0.2,
			// 0.5 and 0.8 reject a new start of 0.5 or a new end of 0.5.
			KeyPorcentajeSiguiente = DamePorcentajeKey_Siguiente(KeyInicial);
			if (KeyPorcentajeSiguiente == Keys[Keys.Count - 1].Porcentaje)
				KeyPorcentajeSiguiente = 1;
			//Comprobar posibles desplazamientos ilegales, es decir si mueves la key inicial con su anterior o el la final con su siguiente
			if (NuevoPorcentajeKeyInicial >= KeyPorcentajeSiguiente || NuevoporcentajeKeyFinal <= KeyPorcentajeAnterior2)
			{
				CambiarLongituddelPath_Cancel = false;
				return false;
			}
			//recalcular los porcentajes de las keys
			for (int i = 0; i < Keys.Count; i++)
			{
				float Porcentaje = Keys[i].Porcentaje;
				//keys anterior y siguiente
				KeyPorcentajeAnterior = DamePorcentajeKey_Anterior(Porcentaje);

				KeyPorcentajeSiguiente = DamePorcentajeKey_Siguiente(Porcentaje);
				// Each key's new percentage comes from remapping the old start..end range onto the
				// new one. The subkeys between the previous and next key are remapped around this
				// key before the key itself moves, because PorcentajeSubkeys_Actualizar works from
				// the key's old percentage.
				float NuevoPorcentaje = PorcentajeKeysIntermedios_Nuevo(KeyInicial, KeyFinal, Keys[i].Porcentaje, NuevoPorcentajeKeyInicial, NuevoporcentajeKeyFinal);
				{
					//de momento esta funcion no se utiliza en el editor de fotos de path de camara 2D.
					PorcentajeSubkeys_Actualizar(Porcentaje, NuevoPorcentaje, KeyPorcentajeAnterior, KeyPorcentajeSiguiente, Asincronos, false);
				}
				Keys[i].Porcentaje = PorcentajeKeysIntermedios_Nuevo(KeyInicial, KeyFinal, Keys[i].Porcentaje, NuevoPorcentajeKeyInicial, NuevoporcentajeKeyFinal);
			}
			// After the loop, the first key is set to the requested start directly.
			Keys[0].Porcentaje = NuevoPorcentajeKeyInicial;
			CambiarLongituddelPath_Cancel = false;
			return true;
		}
		catch (Exception)
		{
			CambiarLongituddelPath_Cancel = false;
			return false;
		}
	}

	/// <summary>
	/// Builds a PorcentajePTW on the old range and asks it for the matching value in the new range.
	/// CambiarLongituddelPath calls it for each key.
	/// </summary>
	internal float PorcentajeKeysIntermedios_Nuevo(float AntiguoPorcentajeInicio, float AntiguoPorcentajeFinal, float AntiguoPorcentajeKey,
		float NuevoPorcentajeKeyInicial, float NuevoporcentajeKeyFinal)
	{

		PorcentajePTW Formula = new PorcentajePTW(new Vector2((float)AntiguoPorcentajeInicio, (float)AntiguoPorcentajeFinal));
		return Formula.PorcentajeNuevo(new Vector2((float)NuevoPorcentajeKeyInicial, (float)NuevoporcentajeKeyFinal), AntiguoPorcentajeKey);
	}

	/// <summary>
	/// Does nothing when AddTime_KeyCamara is true. Otherwise, subkeys of the given kind from the
	/// previous key up to the old percentage are remapped from [previous, old] onto [previous,
	/// new]. For synchronous subkeys, those after the old percentage up to the next key are also
	/// remapped from (old, next] onto [new, next]. All subkey lists are re-sorted at the end, and
	/// any failure is logged and swallowed.
	/// </summary>
	internal void PorcentajeSubkeys_Actualizar(float AntiguoPorcentaje, float NuevoPorcentaje, float PorcentajeKeyAnterior, float PorcentajeKeySiguiente, bool Asincronos, bool AddTime_KeyCamara)
	{
		try
		{
			if (!AddTime_KeyCamara)
			{
				List<Propiedad_BasePTW> TMP;
				PorcentajePTW Formula = new PorcentajePTW(new Vector2((float)PorcentajeKeyAnterior, (float)AntiguoPorcentaje));
				//Actualizar las que anteriores al nuevo porcentaje
				//LocalScale
				TMP = SubKeys.LocalScales.items.FindAll(e => e.PorcentajeSegmento <= AntiguoPorcentaje && e.PorcentajeSegmento >= PorcentajeKeyAnterior &&
					e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)PorcentajeKeyAnterior, (float)NuevoPorcentaje), TMP[j].PorcentajeSegmento);
					}
				}
				//LocalRotation
				TMP = SubKeys.LocalRotations.items.FindAll(e => e.PorcentajeSegmento <= AntiguoPorcentaje && e.PorcentajeSegmento >= PorcentajeKeyAnterior &&
					e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)PorcentajeKeyAnterior, (float)NuevoPorcentaje), TMP[j].PorcentajeSegmento);
					}
				}
				//Objetos
				TMP = SubKeys.PropsObj.items.FindAll(e => e.PorcentajeSegmento <= AntiguoPorcentaje && e.PorcentajeSegmento >= PorcentajeKeyAnterior &&
					e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)PorcentajeKeyAnterior, (float)NuevoPorcentaje), TMP[j].PorcentajeSegmento);
					}
				}
				if (!Asincronos)
				{
					//Actualizar las posteriores al antiguo porcentaje
					Formula = new PorcentajePTW(new Vector2((float)AntiguoPorcentaje, (float)PorcentajeKeySiguiente));
					//LocalScale
					TMP = SubKeys.LocalScales.items.FindAll(e => e.PorcentajeSegmento > AntiguoPorcentaje && e.PorcentajeSegmento <= PorcentajeKeySiguiente && e.Asincrona == Asincronos);
					if (TMP != null)
					{
						for (int j = 0; j < TMP.Count; j++)
						{
							TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)NuevoPorcentaje, (float)PorcentajeKeySiguiente), TMP[j].PorcentajeSegmento);
						}
					}
					//rotation
					TMP = SubKeys.LocalRotations.items.FindAll(e => e.PorcentajeSegmento > AntiguoPorcentaje && e.PorcentajeSegmento <= PorcentajeKeySiguiente && e.Asincrona == Asincronos);
					if (TMP != null)
					{
						for (int j = 0; j < TMP.Count; j++)
						{
							TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)NuevoPorcentaje, (float)PorcentajeKeySiguiente), TMP[j].PorcentajeSegmento);
						}
					}

					//objetos
					TMP = SubKeys.PropsObj.items.FindAll(e => e.PorcentajeSegmento > AntiguoPorcentaje && e.PorcentajeSegmento <= PorcentajeKeySiguiente && e.Asincrona == Asincronos);
					if (TMP != null)
					{
						for (int j = 0; j < TMP.Count; j++)
						{
							TMP[j].PorcentajeSegmento = Formula.PorcentajeNuevo(new Vector2((float)NuevoPorcentaje, (float)PorcentajeKeySiguiente), TMP[j].PorcentajeSegmento);
						}
					}
				}
				SubKeys.Ordenar();
			}
		}
		catch (Exception)
		{
			Debug.LogError("Error en PorcentajeSubkeys_Actualizar");
		}
	}


	/// <summary>
	/// Lengthens the path by the time gained when the point at AntiguoPorcentaje moves to
	/// NuevoPorcentaje, keeping every other point at its absolute time. Example: duracion 10, old
	/// 0.5 and new 0.6 add 1 s for a total of 11 s. A key at 0.8 (8 s) becomes (8 + 1) / 11 =
	/// 0.818, a key at 0.2 becomes 2 / 11 = 0.182, and a key exactly at 0.5 is left unchanged.
	/// Subkeys move only when Asincronos is false; keys move in both cases.
	/// </summary>
	public void PorcentajeSubkeys_AddTime(float AntiguoPorcentaje, float NuevoPorcentaje, float PorcentajeKeyAnterior, float PorcentajeKeySiguiente, bool Asincronos,
		ref float PorcentajeKeyConNuevoTiempo)
	{
		try
		{
			#region Cambiar keys
			//El punto principal aumenta lo mismo que la duración de la cinta, los otros aumentan en función de si estan antes del antiguo o después del cambio
			float NuevoTiempo = (NuevoPorcentaje - AntiguoPorcentaje) * duracion;
			float TiempoTotal = duracion + NuevoTiempo;

			// PorcentajeKeyConNuevoTiempo is shifted like a later key: 0.5 becomes (5 + 1) / 11 =
			// 0.545 in the example above.
			PorcentajeKeyConNuevoTiempo = (PorcentajeKeyConNuevoTiempo * duracion + NuevoTiempo) / TiempoTotal;
			List<Key> TMP2 = Keys.FindAll(e => e.Porcentaje < AntiguoPorcentaje || e.Porcentaje > AntiguoPorcentaje);
			if (TMP2 != null)
			{
				for (int j = 0; j < TMP2.Count; j++)
				{
					if (TMP2[j].Porcentaje > AntiguoPorcentaje)
						TMP2[j].Porcentaje = ((TMP2[j].Porcentaje * duracion) + NuevoTiempo) / TiempoTotal;
					else
						TMP2[j].Porcentaje = (TMP2[j].Porcentaje * duracion) / TiempoTotal;
				}
			}
			List<Propiedad_BasePTW> TMP;
			if (!Asincronos)
			{
				TMP = SubKeys.LocalScales.items.FindAll(e => (e.PorcentajeSegmento < AntiguoPorcentaje || e.PorcentajeSegmento > AntiguoPorcentaje) &&
				e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						if (TMP[j].PorcentajeSegmento > AntiguoPorcentaje)
							TMP[j].PorcentajeSegmento = ((TMP[j].PorcentajeSegmento * duracion) + NuevoTiempo) / TiempoTotal;
						else
							TMP[j].PorcentajeSegmento = (TMP[j].PorcentajeSegmento * duracion) / TiempoTotal;
					}
				}
				//rotation
				TMP = SubKeys.LocalRotations.items.FindAll(e => (e.PorcentajeSegmento < AntiguoPorcentaje || e.PorcentajeSegmento > AntiguoPorcentaje) &&
				e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						if (TMP[j].PorcentajeSegmento > AntiguoPorcentaje)
							TMP[j].PorcentajeSegmento = ((TMP[j].PorcentajeSegmento * duracion) + NuevoTiempo) / TiempoTotal;
						else
							TMP[j].PorcentajeSegmento = (TMP[j].PorcentajeSegmento * duracion) / TiempoTotal;
					}
				}
				//objetos
				TMP = SubKeys.PropsObj.items.FindAll(e => (e.PorcentajeSegmento < AntiguoPorcentaje || e.PorcentajeSegmento > AntiguoPorcentaje) &&
				e.Asincrona == Asincronos);
				if (TMP != null)
				{
					for (int j = 0; j < TMP.Count; j++)
					{
						if (TMP[j].PorcentajeSegmento > AntiguoPorcentaje)
							TMP[j].PorcentajeSegmento = ((TMP[j].PorcentajeSegmento * duracion) + NuevoTiempo) / TiempoTotal;
						else
							TMP[j].PorcentajeSegmento = (TMP[j].PorcentajeSegmento * duracion) / TiempoTotal;
					}
				}
			}

			SubKeys.Ordenar();
			// duracion is updated last because every conversion above multiplies by the old
			// duration.
			duracion = TiempoTotal;
			#endregion

		}
		catch (Exception)
		{
			throw;
		}
	}

	/// <summary>
	/// Moves every subkey of any kind that sits exactly at the old percentage to the new one, sets
	/// its Asincrona flag, rounds the result and re-sorts. Exact float equality is used, so the old
	/// percentage must match the stored value exactly.
	/// </summary>
	internal void PorcentajeSubkey_Actualizar(float AntiguoPorcentajeSubkey, float NuevoPorcentajeSubkey, Boolean Asincrono)
	{
		List<Propiedad_BasePTW> TMP = SubKeys.LocalScales.items.FindAll(e => e.PorcentajeSegmento == AntiguoPorcentajeSubkey);
		if (TMP != null)
		{
			for (int j = 0; j < TMP.Count; j++)
			{
				if (j < TMP.Count)
				{
					TMP[j].Asincrona = Asincrono;
					TMP[j].PorcentajeSegmento = NuevoPorcentajeSubkey;
					TMP[j].PorcentajeSegmento = helperPTW.Round(TMP[j].PorcentajeSegmento, 4);
				}
			}
		}
		//rotation
		TMP = SubKeys.LocalRotations.items.FindAll(e => e.PorcentajeSegmento == AntiguoPorcentajeSubkey);
		if (TMP != null)
		{
			for (int j = 0; j < TMP.Count; j++)
			{
				TMP[j].Asincrona = Asincrono;
				TMP[j].PorcentajeSegmento = NuevoPorcentajeSubkey;
				TMP[j].PorcentajeSegmento = helperPTW.Round(TMP[j].PorcentajeSegmento, 4);
			}
		}
		//objetos
		TMP = SubKeys.PropsObj.items.FindAll(e => e.PorcentajeSegmento == AntiguoPorcentajeSubkey);
		if (TMP != null)
		{
			for (int j = 0; j < TMP.Count; j++)
			{
				TMP[j].Asincrona = Asincrono;
				TMP[j].PorcentajeSegmento = NuevoPorcentajeSubkey;
				TMP[j].PorcentajeSegmento = helperPTW.Round(TMP[j].PorcentajeSegmento);
			}
		}
		SubKeys.Ordenar();
	}

	/// <summary>
	/// Clears the cached active rotation when that exact subkey object is deleted, so
	/// LocalRotationActiva looks it up again.
	/// </summary>
	internal void DeletedSubkey(Propiedad_BasePTW subkey)
	{
		if (subkey.TipoPropiedadObjeto == TipoPropiedadObjeto.LocalRotation && ((object)_LocalRotationActiva == (object)subkey))
		{
			_LocalRotationActiva = null;
		}
	}

	#region CLONE
	List<Vector3> LocalPositionsAntesCambiarPadre = new List<Vector3>();
	#endregion


	/// <summary>
	/// This overload creates the key when none sits at the percentage.
	/// </summary>
	public Key DameKey(float porcentaje)
	{ return DameKey(porcentaje, this, true); }

	Matrix4x4 localToWorldMatrix = Matrix4x4.identity;
	#region PORCENTAJES KEYS

	/// <summary>
	/// False for sub-assets and for paths that follow an object, which SiguiendoObjeto parents
	/// under that object.
	/// </summary>
	internal bool PerteneceaRootGame()
	{
		if (Asset != null && Asset.EsSubAsset)
		{
			return false;
		}
		if (SiguiendoObjeto)
			return false;

		return true;
	}

	/// <summary>
	/// Runs at most once per frame. CursorAtras becomes true when the scene percentage went down
	/// since the previous call.
	/// </summary>
	internal void UpdateCursorAtras(float porcentajeEscena)
	{
		if (FrameActual == Time.frameCount) return;

		FrameActual = Time.frameCount;

		CursorAtras = PorcentajeAnterior > porcentajeEscena;
		PorcentajeAnterior = porcentajeEscena;
	}


	/// <summary>
	/// Aplica el quaternion Calculado a los objetos
	/// </summary>
	public Quaternion PutOnPathQuaternion(int key, float PorcentajeSegmento, out bool Interpolado)
	{
		Interpolado = false;

		return Quaternion.identity;
	}
	#endregion

	#region "LookAt"
	internal bool DibujarLookPath()
	{
		return (LookAt && FollowLookAt);
	}
	#endregion
	/// <summary>
	/// Gives the cloned path a fresh ID, records the old ID in the returned data, and redoes the
	/// asynchronous playback registration for the copy.
	/// </summary>
	internal ClonadoDataPath PostClonado()
	{
		ClonadoDataPath DataPath = new ClonadoDataPath(ClonadoDataBase.ClonadoDataType.Path);
		DataPath.OldID = PathID;
		PathID = helperPTW.DameKeyNumerica();
		DataPath.New = this;
		AddOrRemovePathAsincrono();
		return DataPath;
	}

	internal void PostClonado(List<ClonadoDataBase> clonados)
	{
		DebugPTW.Log("PostClonado Path no Implementado!!!");
	}

	#region "Percentage Path Editor"

	/// <summary>
	/// Returns the fraction travelled within the current segment, or along the whole key range when
	/// Parcial is false. The loop offset is removed first; if that leaves the percentage before the
	/// first key, the raw value is used again. In partial mode, a percentage before every key
	/// returns 0. An input of 1 returns 1, and so does the last key's segment. Example: keys at 0,
	/// 0.4 and 1 with 0.5 give (0.5 - 0.4) / 0.6 = 0.167 in partial mode, or 0.5 over the whole
	/// range.
	/// </summary>
	public float PorcenjatePathObjeto(float Percentaje, bool Parcial = true)
	{
		int keyp;

		if (Percentaje == 1)
			return 1;

		float PercentajeRaw = Percentaje;
		Percentaje = PorcentajeLoop(Percentaje);

		keyp = PorcentajeToKey(Percentaje);
		if (keyp == -1)
			Percentaje = PercentajeRaw;

		if (keyp == -1 & Parcial)
		{
			return 0;
		}

		// Entering a different key records the old and new indexes, sets KeyCambiado and runs loop
		// handling, which also stores the new KeyActivo. KeyCambiado is not cleared here.
		if (keyp != KeyActivo)
		{
			KeyCambiado = true;
			KeyAnterior = KeyActivo;
			KeyNuevo = keyp;

			ComprobarLoop(keyp, PercentajeRaw);
		}

		if (keyp == Keys.Count - 1)
		{
			return 1;
		}

		if (keyp != -1)
		{
			//Porcentaje
			float PorcentajeOInicioTotal;
			if (Parcial)
				PorcentajeOInicioTotal = Keys[keyp].Porcentaje;
			else
				PorcentajeOInicioTotal = Keys[0].Porcentaje;

			float PorcentajeOFinalTotal;
			if (Parcial)
				PorcentajeOFinalTotal = Keys[keyp + 1].Porcentaje;
			else
				PorcentajeOFinalTotal = Keys[Keys.Count - 1].Porcentaje;

			return (Percentaje - PorcentajeOInicioTotal) / (PorcentajeOFinalTotal - PorcentajeOInicioTotal);
		}

		return 0;
	}

	/// <summary>
	/// Same calculation as PorcenjatePathObjeto, but over the rotation subkeys instead of the keys
	/// and without the key-change and loop bookkeeping.
	/// </summary>
	public float PorcenjatePathObjeto_LookAt(float Percentaje, bool Parcial = true)
	{
		int Index;
		int Count = SubKeys.LocalRotations.items.Count;
		if (Percentaje == 1)
			return 1;

		float PercentajeRaw = Percentaje;
		Percentaje = PorcentajeLoop(Percentaje);
		Index = SubKeys.LocalRotations.DameSubkeyIndex(Percentaje);
		if (Index == -1)
			Percentaje = PercentajeRaw;

		if (Index == -1 & Parcial)
			return 0;

		if (Index == Count - 1)
			return 1;

		if (Index != -1)
		{
			float PorcentajeInicio;
			if (Parcial)
				PorcentajeInicio = SubKeys.LocalRotations.items[Index].PorcentajeSegmento;
			else
				PorcentajeInicio = SubKeys.LocalRotations.items[0].PorcentajeSegmento;

			float PorcentajeFinal;
			if (Parcial)
				PorcentajeFinal = SubKeys.LocalRotations.items[Index + 1].PorcentajeSegmento;
			else
				PorcentajeFinal = SubKeys.LocalRotations.items[Count - 1].PorcentajeSegmento;

			return (Percentaje - PorcentajeInicio) / (PorcentajeFinal - PorcentajeInicio);
		}
		return 0;
	}

	internal bool EsPathPorDefectoVacio()
	{
		int index = 0;
		bool PathNormal = false;
		return index == 0 && !PathNormal;

	}
	#endregion
	#region Percentage
	/// <returns>Devuelve la velocidad en metros por segundo en este segmento</returns>
	public float CalcularVelocidadSegmento(int Key)
	{
		// Speed is segment distance divided by TiempoSegmentoKEY. It is 0 for the last key, or
		// when that time is 0.
		if (Key < Keys.Count - 1)
		{
			float Distancia = CalcularEspacioSegmento(Key);
			float Tiempo = TiempoSegmentoKEY(Key);
			if (Tiempo != 0)
				return Distancia / Tiempo;
			else
				return 0;
		}
		else
		{
			return 0;
		}
	}

	public void RecalcularEspacioSegmento()
	{
		keyEspacioSegmento0 = -1;
	}
	private float CalcularEspacioSegmento0 = -1;
	private int keyEspacioSegmento0 = -1;
	/// <summary>
	/// Caches only the last key index asked for. RecalcularEspacioSegmento clears the cache, and it
	/// must be cleared after keys move, or the old length comes back for that index. The first
	/// segment is the straight distance between its two keys. Later segments are measured along the
	/// spline by summing chords between PutOnPath samples 0.01 apart.
	/// </summary>
	public float CalcularEspacioSegmento(int Key)
	{
		if (keyEspacioSegmento0 == Key)
			return CalcularEspacioSegmento0;

		keyEspacioSegmento0 = Key;
		float distancia;
		if (Key < Keys.Count - 1)
		{
			if (Key == 0)
			{
				distancia = Vector3.Distance(Keys[Key].LocalPosition, Keys[Key + 1].LocalPosition);
			}
			else
			{
				distancia = 0;//Distancia del segmento 
				float percentage = 0;
				// The loop runs while the sample start is below 0.9, so the chords cover about 0
				// to 0.9 of the segment in steps of 0.01.
				while (percentage < 0.9f)
				{
					distancia += Vector3.Distance(PutOnPath(Key, percentage), PutOnPath(Key, percentage + 0.01f));
					percentage += 0.01f;
				}
			}
			CalcularEspacioSegmento0 = distancia;
			return distancia;
		}
		else
		{
			CalcularEspacioSegmento0 = 0;
			return 0;
		}
	}
	public float CalcularTiempoSegmento(int Key)
	{
		return TiempoSegmentoKEY(Key);
	}

	public void CrearSegmento()
	{
	}

	/// <summary>
	/// Straight-line distance to the next key, or 0 for the last key. Unlike
	/// CalcularEspacioSegmento, it does not sample the spline.
	/// </summary>
	public float DistanciaKEY(int Key)
	{
		float Distancia = 0;
		if (Key < Keys.Count - 1)
			Distancia = Vector3.Distance(Keys[Key].LocalPosition, Keys[Key + 1].LocalPosition);
		else
			Distancia = 0;
		return Distancia;
	}

	public void RecalcularTiempoSegmento()
	{
		keyTiempoSegmentoKey0 = -1;
	}

	public float TiempoSegmentoKEY(int Key)
	{
		return TiempoSegmentoKEY0;
	}

	public bool EsUltimoKey(int KeyIndex)
	{
		if (KeyIndex < Keys.Count - 1)
			return false;
		return true;
	}

	/// <summary>
	/// Changes one segment's length in seconds and stretches duracion by the difference, keeping
	/// the other segments' times. Example: duracion 10 with keys at 0, 0.2, 0.6 and 1; percentage
	/// 0.3 selects segment 1, which runs from 2 s to 6 s (4 s). Setting it to 6 s gives a
	/// difference of 2 and a new duration of 12. The keys become 0, 2/12 = 0.167 and (6 + 2)/12 =
	/// 0.667, and the last key stays at 1. TiempoKey reads the old duracion, so duracion is
	/// replaced only at the end.
	/// </summary>
	internal void CambiarTiempoSegmento(float percentage, float nuevotiempo)
	{
		int key = PorcentajeToKey(percentage);
		float TiempoSegmento = TiempoKey(key + 1) - TiempoKey(key);
		float Diferencia = nuevotiempo - TiempoSegmento;
		float NuevaDuracion = duracion + Diferencia;
		for (int i = 0; i < key + 1; i++)
		{
			Keys[i].Porcentaje = TiempoKey(i) / NuevaDuracion;
		}
		for (int i = key + 1; i < Keys.Count - 1; i++)
		{
			Keys[i].Porcentaje = (TiempoKey(i) + Diferencia) / NuevaDuracion;
		}
		duracion = NuevaDuracion;
	}

	public float TiempoKey(int Key)
	{
		return Keys[Key].Porcentaje * duracion;
	}

	internal float Velocidad_PorcentajeMaximo(int KeyInicialSegmento)
	{
		return 0.5f;
	}

	/// <summary>
	/// Diferencia is the added time in seconds. Alfinal rescales key percentages with
	/// CambiarBasePorcentual from the old duration to the new one. AlPrincipio pushes every key
	/// later by the difference. QuitarTiempoExtra shifts keys and subkeys so the earliest point is
	/// at 0, then calls itself with Alfinal to shrink the duration to the latest point's time.
	/// After the switch, duracion is set to NuevaDuracion in every case.
	/// </summary>
	internal void ModificarDuracion(TipoAddTime TipoAddTime, float NuevaDuracion)
	{
		float Diferencia = NuevaDuracion - duracion;
		switch (TipoAddTime)
		{
			case TipoAddTime.Alfinal:
				for (int i = 0; i < Keys.Count; i++)
				{
					Keys[i].Porcentaje = floatExtensions.CambiarBasePorcentual(Keys[i].Porcentaje, duracion, NuevaDuracion);
				}
				SubKeys.ModificarDuracion(TipoAddTime, NuevaDuracion, duracion);
				break;
			// Example: going from 10 s to 15 s moves a key at 0.4 (4 s) to (4 + 5) / 15 = 0.6.
			case TipoAddTime.AlPrincipio:
				for (int i = 0; i < Keys.Count; i++)
				{
					float Tiempo = Keys[i].Porcentaje * duracion;
					Keys[i].Porcentaje = (Tiempo + Diferencia) / NuevaDuracion;
				}
				SubKeys.ModificarDuracion(TipoAddTime, NuevaDuracion, duracion);
				break;
			case TipoAddTime.QuitarTiempoExtra:
				float PrimerPorcentaje = float.MaxValue;
				float UltimoPorcentaje = float.MinValue;
				if (Keys.Count > 0)
					PrimerPorcentaje = Keys[0].Porcentaje;
				float PrimeraSubkey = SubKeys.PorcetajePrimeraSubkey();
				PrimerPorcentaje = PrimerPorcentaje > PrimeraSubkey ? PrimeraSubkey : PrimerPorcentaje;
				for (int i = 0; i < Keys.Count; i++)
				{
					Keys[i].Porcentaje -= PrimerPorcentaje;
				}
				SubKeys.RestarPorcentaje(PrimerPorcentaje);
				if (Keys.Count > 0)
					UltimoPorcentaje = Keys[Keys.Count - 1].Porcentaje;
				float UltimaSubkey = SubKeys.PorcetajeUltimaSubkey();
				UltimoPorcentaje = UltimoPorcentaje < UltimaSubkey ? UltimaSubkey : UltimoPorcentaje;
				ModificarDuracion(TipoAddTime.Alfinal, duracion * UltimoPorcentaje);
				break;
			case TipoAddTime.NoDefinido:
				break;
		}
		duracion = NuevaDuracion;
	}
	#endregion
	#region Loop

	internal void ResetLoop()
	{
		offsetporcentajeLoop = 0;
	}

	/// <summary>
	/// For a loop key, counts how many times the scene has passed through the loop span, capped at
	/// Times. It sets offsetporcentajeLoop to that count times the Goto key's percentage, or times
	/// the loop key's own percentage when GotoKEY is 0. PorcentajeLoop later subtracts this offset.
	/// </summary>
	internal void ComprobarLoop(int key, float PorcenjateEscena)
	{
		if (key < Keys.Count)
		{
			if (Keys[key].Loop)
			{
				Keys[key].VecesEjecutado = VecesEjecutado(key, PorcenjateEscena);
				//buscar el porcentaje de tiempo igual a porcentaje.
				if (Keys[key].VecesEjecutado >= Keys[key].Times)
				{
					Keys[key].VecesEjecutado = Keys[key].Times;
				}
				int IndexKeyDestino = Keys[key].GotoKEY;
				if (IndexKeyDestino != 0)
					offsetporcentajeLoop = Keys[key].VecesEjecutado * Keys[IndexKeyDestino].Porcentaje;
				else
					offsetporcentajeLoop = Keys[key].VecesEjecutado * Keys[key].Porcentaje;
			}
		}
		KeyActivo = key;

	}

	/// <summary>
	/// Whole laps completed between the Goto key and this key. Example: loop key at 0.5, Goto key
	/// at 0.2 and scene 0.85 give (0.85 - 0.2) / (0.5 - 0.2) = 2.17, truncated to 2.
	/// </summary>
	public int VecesEjecutado(int key, float PorcentajeEscena)
	{
		int IndexKeyDestino = Keys[key].GotoKEY;
		float PorcentajeDestino = Keys[IndexKeyDestino].Porcentaje;
		float PorcentajeRecorridoSegmento1 = Keys[key].Porcentaje - PorcentajeDestino;
		float elapsed_porcentaje = PorcentajeEscena - PorcentajeDestino;
		return (int)Math.Truncate(elapsed_porcentaje / PorcentajeRecorridoSegmento1);
	}

	/// <summary>
	/// Removes the loop offset when it does not exceed the percentage, and records the result times
	/// 100 in PorcentajeLoopINT. A larger offset leaves the percentage unchanged. Example: offset
	/// 0.4 and input 0.85 give 0.45.
	/// </summary>
	internal float PorcentajeLoop(float Percentaje)
	{
		if (offsetporcentajeLoop > Percentaje)
			return Percentaje;

		PorcentajeLoopINT = ((Percentaje - offsetporcentajeLoop) * 100);
		return Percentaje - offsetporcentajeLoop;
	}


	/// <summary>
	/// Percentage removed by PorcentajeLoop. ComprobarLoop sets it and ResetLoop clears it.
	/// </summary>
	[SerializeField]
	float offsetporcentajeLoop;
	[SerializeField]
	float PorcentajeLoopINT;

	internal void ResetGotos()
	{
		foreach (Key key in Keys)
		{
			key.ResetGoto();
		}
	}

	internal void ResetMotionLoop()
	{
	}



	#endregion
	/// <summary>
	/// Filled by PorcenjatePathObjeto when the active key changes.
	/// </summary>
	public int KeyAnterior;
	public int KeyNuevo;
	public bool KeyCambiado;
	public bool SuperadoKeyFinal;

	#region POSICION
	/// <summary>
	/// Resolves a scene percentage to a local position. It takes the fraction inside the segment
	/// from PorcenjatePathObjeto and the segment key from PorcentajeToKey, then calls
	/// LocalPosicion. Before the first key it returns Vector3Extensions.nulo, with a null key and
	/// index -1.
	/// </summary>
	public Vector3 LocalPosition(float PorcentajeEscena, out Key Key, out int index, out float PorcentajeSubSegmento)
	{
		PorcentajeSubSegmento = PorcenjatePathObjeto(PorcentajeEscena);

		int keyp = PorcentajeToKey(PorcentajeEscena);
		index = keyp;
		if (keyp != -1)
		{
			Key = Keys[keyp];

			return LocalPosicion(keyp, PorcentajeSubSegmento);
		}
		else
		{
			Key = null;
			return Vector3Extensions.nulo;
		}
	}

	/// <summary>
	/// Calcula LocalPosition a lo largo de todos lo keys, incluido la posicion final. No filtra por Porcentaje.
	/// </summary>
	public Vector3[] MovePathCurvy()
	{
		// Samples each key's start point with linear mode forced, giving one point per key
		// including the last. No percentage filter is applied.
		List<Vector3> _movetc = new List<Vector3>();
		for (int i = 0; i < Keys.Count; i++)
		{
			Vector3 Vector = LocalPosicion(i, 0, true);
			_movetc.Add(Vector);
		}
		return _movetc.ToArray();
	}

	/// <summary>
	/// Like MovePathCurvy, but without forcing linear mode.
	/// </summary>
	internal Vector3[] LocalPosition3D()
	{
		int Count = Keys.Count;
		Vector3[] Posiciones = new Vector3[Count];
		for (int i = 0; i < Count; i++)
		{
			Posiciones[i] = LocalPosicion(i, 0, false);
		}
		return Posiciones;
	}

	/// <param name="ObligarPosicionLinear">Devuelve la posición lineal para ese segmento, por defecto siempre es lerp, para obligarle
	/// a no hacer cosasrraras como por ejemplo los objetos 2D</param>
	public Vector3 LocalPosicion(int key, float PorcentajeSubSegmento, bool ObligarPosicionLinear = false)
	{
        try
        {
            // Key -1 is logged and yields zero. A tween key whose easing is not selfFunction, with
            // linear mode not forced, eases the fraction and places it on the spline, snapping to
            // terrain when the key asks for it. In that branch a single-key path uses fraction 1,
            // and the last key returns its own start point. selfFunction or forced linear mode
            // passes the fraction to PutOnPath unchanged, and a non-tween key sits at the start of
            // its segment.
            if (key == -1)
            {
                DebugPTW.LogError("Key=-1!!!!");
                return Vector3.zero;
            }
            if (Keys[key].TweenKey == true)
            {
                if (Keys[key].TweenType != EaseType.selfFunction && !ObligarPosicionLinear)
                {
                    if (key == 0)
                    {
                        if (Keys.Count > 1)
                        { UltimaPosicion = Lerp(Keys[key].Position, Keys[key + 1].Position, PorcentajeSubSegmento, key); }
                        else
                        {
                            UltimaPosicion = Lerp(Keys[key].Position, Keys[key].Position, 1, key);
                        }
                        UltimaPosicion = FloatObjectAboveTerrain(UltimaPosicion, Keys[key], 0.01f);
                        return UltimaPosicion;
                    }
                    else if (key < Keys.Count - 1)
                    {
                        UltimaPosicion = Lerp(Keys[key].Position, Keys[key + 1].Position, PorcentajeSubSegmento, key);
                        UltimaPosicion = FloatObjectAboveTerrain(UltimaPosicion, Keys[key], 0.01f);
                        return UltimaPosicion;
                    }
                    else
                    {
                        UltimaPosicion = PutOnPath(key, 0, 0.01f);
                        return UltimaPosicion;
                    }

                }
                else
                {

                    UltimaPosicion = PutOnPath(key, (float)PorcentajeSubSegmento, 0.01f);
                    return UltimaPosicion;
                }



            }
            else
            {
                UltimaPosicion = PutOnPath(key, 0, 0.01f);
                return UltimaPosicion;
            }
        }
        catch (Exception)
        {
            throw;
        }

	}

	/// <summary>
	/// Floats the object above terrain if terrain collider is available.
	/// </summary>
	private Vector3 FloatObjectAboveTerrain(Vector3 objectPos, Key KeyActual, float offsetY = 0.01f)
	{
		// Returns the position unchanged unless the key is marked PegadoalSuelo. In that case
		// PegadoAlSuelo.Calcular places it against the asset mesh's colliders.
		if (KeyActual.PegadoalSuelo == false)
			return objectPos;

		return PegadoAlSuelo.Calcular(objectPos, AssetAsset.AssetMesh.Colliders);
	}

	internal Key DameKeyByIndex(int keyIndex)
	{
		try
		{
			return Keys[keyIndex];
		}
		catch (Exception)
		{
			throw;
		}


	}

	/// <summary>
	/// Wraps neighbour indexes: -1 becomes the last index, Count becomes 0, and anything above
	/// Count becomes 1. Example with 4 keys: -1 gives 3, 4 gives 0, 5 gives 1 and 2 stays 2.
	/// </summary>
	private int ClampListPosCatmullRom(int pos)
	{
		int Count = Keys.Count;
		if (pos < 0)
		{ pos = Count - 1; }
		if (pos > Count)
		{ pos = 1; }
		else if (pos > Count - 1)
		{ pos = 0; }
		return pos;
	}

	/// <summary>
	/// Evaluates the Catmull-Rom spline of the segment that starts at key, where PorcentajeTramo 0
	/// is that key and 1 is the next. The key before is taken from the list only when key is 2 or
	/// more; for keys 0 and 1 the cached KeyInicio supplies it. KeyFinal supplies the point after
	/// the next key when the list ends there. The last key returns its own position, a path with
	/// one key returns the first key's position, and the result then goes through the terrain snap.
	/// </summary>
	public Vector3 PutOnPath(int key, float PorcentajeTramo, float OffsetY = 0.01f)
	{
		//Leer Keys
        if (Keys == null) 
        {
            Debug.LogError("PutonPath con keys null: "+((Asset != null ? Asset.NombreAssetenEscena : "")));
            return Vector3.zero;
        }
		int countkeys = Keys.Count;

		Vector3 Pos = Vector3.zero;
		if (key <= -1 && countkeys != 0) { Debug.LogError("Key<-1!!!1"); }
		else if (countkeys > 1 && key < countkeys)
		{
			//calcular si es el ultimo key o no.
			if (key == countkeys - 1)
			{ Pos = Keys[key].Position; }
			else
			{
				//Interpolando entre keys
				int p0 = key;
				int p1 = key + 1;

				Vector3 punto0;
				if (p0 - 1 > 0)
					punto0 = Keys[p0 - 1].Position;
				else
					punto0 = KeyInicio.Position;
				Vector3 punto1 = Keys[p0].Position;
				Vector3 punto2 = Keys[ClampListPosCatmullRom(p1)].Position;
				Vector3 punto3;
				if (p1 + 1 < Keys.Count)
					punto3 = Keys[p1 + 1].Position;
				else
					punto3 = KeyFinal.Position;

				// Catmull-Rom passes through punto1 at 0 and punto2 at 1. punto0 and punto3 only shape the
				// tangents.
				Pos = Vector3PTW.CatmullRom(punto0, punto1, punto2, punto3, PorcentajeTramo);

			}
		}
		else
		{
			Pos = Keys[0].Position;
		}

		Vector3 _objetopos;
		_objetopos = FloatObjectAboveTerrain(Pos, Keys[key], OffsetY);
		return _objetopos;
	}

	public int PorcentajeToKey(float porcentaje, bool DevolverKeyCero)
	{
		return PorcentajeToKey(porcentaje, null, DevolverKeyCero);
	}

	/// <summary>
	/// Returns the index of the last key at or before the percentage, or -1 before the first key (0
	/// with DevolverKeyCero). It assumes Keys is sorted. As a side effect it sets SegmentoActivo to
	/// index + 1, which DameKeysSegmentoActivo reads. Example: keys at 0, 0.5 and 1 map 0.5 to 1
	/// and 0.49 to 0.
	/// </summary>
	public int PorcentajeToKey(float porcentaje, PathGameObject PathObjeto = null, bool DevolverKeyCero = false)
	{
		try
		{
			if (PathObjeto == null)
				PathObjeto = this;
			int index = Keys.FindLastIndex(e => e.Porcentaje <= porcentaje);
			SegmentoActivo = index + 1;
			if (index != -1)
				return index;
			return DevolverKeyCero ? 0 : -1;
		}
		catch (Exception)
		{
			return -1;
		}
	}

	#endregion

	#region Subkeys
	/// <summary>
	/// Both lookups round the percentage to 4 decimals and query only the object-property list for
	/// the given type.
	/// </summary>
	public List<Propiedad_BasePTW> DameSubkeysPosteriores(TipoPropiedadObjeto tipopropiedad, float porcentaje)
	{
		porcentaje = helperPTW.Round(porcentaje, 4);
		return SubKeys.PropsObj.DameSubkeysSiguientes_o_Iguales(porcentaje, tipopropiedad, false, true, true);
	}

	public List<Propiedad_BasePTW> DameSubkeysAnteriores(TipoPropiedadObjeto tipopropiedad, float porcentaje)
	{
		porcentaje = helperPTW.Round(porcentaje, 4);
		return SubKeys.PropsObj.DameSubKeysAnteriores_o_Iguales(porcentaje, tipopropiedad, false, false);
	}

	public Propiedad_BasePTW DameSubKeyActiva(TipoPropiedadObjeto tipoPropiedad, bool CrearSiNoExiste)
	{
		return DameSubKeyActiva(tipoPropiedad, PorcentajeRealPathBar, CrearSiNoExiste);
	}

	public Propiedad_BasePTW DameSubKeyActiva(TipoPropiedadObjeto tipoPropiedad)
	{
		return DameSubKeyActiva(tipoPropiedad, PorcentajeRealPathBar, true);
	}

	/// <summary>
	/// While a properties form is being filled, the list's current interpolated value is tried
	/// first and kept if its type matches; otherwise an exact subkey at the rounded percentage is
	/// looked up. When nothing fits and creation is allowed (not during a form update), a new
	/// property is built from the asset's current state, placed at the percentage and added. Null
	/// is returned if no property can be built.
	/// </summary>
	public Propiedad_BasePTW DameSubKeyActiva(TipoPropiedadObjeto tipoPropiedad, float porcentaje, bool CrearSinoExiste)
	{
		porcentaje = helperPTW.Round(porcentaje, 4);
		Propiedad_BasePTW Subkey;
		if (helperPTW.ActualizandoFormulario || helperPTW.IniciandoFormularioPropiedades)
		{
			Subkey = SubKeys.PropsObj.InterpoladoValor;
			if (Subkey.TipoPropiedadObjeto != tipoPropiedad)
				Subkey = SubKeys.PropsObj.ExisteSubkey(porcentaje, tipoPropiedad, false);
		}
		else
		{
			Subkey = SubKeys.PropsObj.ExisteSubkey(porcentaje, tipoPropiedad, false);
		}
		if (Subkey == null || Subkey.TipoPropiedadObjeto != tipoPropiedad)
		{
			if (CrearSinoExiste && !helperPTW.ActualizandoFormulario)
			{
				PropiedadObjetoPTW Propiedad = PropiedadObjetoPTW.CrearPropiedadObjetoStatic(tipoPropiedad, Asset.GameObject, false, this);
				if (Propiedad != null)
				{
					Propiedad.FromAsset(Asset);
					Propiedad.PorcentajeSegmento = porcentaje;
					return SubKeys.PropsObj.ADDorModify(Propiedad, true);
				}
			}
			return null;
		}
		return Subkey;
	}

	/// <summary>
	/// Both overloads attach the subkey to this path and add it to the object-property list, or
	/// overwrite the one already there.
	/// </summary>
	public void AddorModifySubkey(PropiedadObjetoPTW pro, bool RespetarTweenTypeOriginal)
	{
		pro.Path = this;
		SubKeys.PropsObj.ADDorModify(pro, true);
	}

	public void AddorModifySubkey(Propiedad_BasePTW pro, bool RespetarTweenTypeOriginal)
	{
		pro.Path = this;
		SubKeys.PropsObj.ADDorModify(pro, true);
	}
	#endregion

	#region Keys
	private Key DameKeyActiva()
	{
		return DameKey(Porcentaje);
	}

	/// <summary>
	/// Returns the key at or before the percentage, or null before the first key.
	/// </summary>
	public Key DameKeyIgual_o_Anterior(float porcentaje)
	{
		try
		{
			return Keys.FindLast(e => e.Porcentaje <= porcentaje);
		}
		catch (Exception)
		{
			return null;
		}
	}

	public int DameKeyIndex_Anterior(float porcentaje, PathGameObject PathObjeto = null)
	{
		try
		{
			if (PathObjeto == null)
				PathObjeto = this;
			return Keys.FindLastIndex(e => e.Porcentaje < porcentaje);
		}
		catch (Exception)
		{
			return -1;
		}
	}

	/// <summary>
	/// Returns the percentage of the last key strictly before the given one, or the input itself
	/// when none is earlier; CambiarLongituddelPath tests for that returned input.
	/// DamePorcentajeKey_Siguiente does the same for the next key.
	/// </summary>
	public float DamePorcentajeKey_Anterior(float porcentaje, PathGameObject PathObjeto = null)
	{
		if (PathObjeto == null)
			PathObjeto = this;
		int index = DameKeyIndex_Anterior(porcentaje, PathObjeto);
		if (index != -1)
			return PathObjeto.Keys[index].Porcentaje;
		return porcentaje;
	}

	/// <summary>
	/// SuperadaUltimaKey is true when no later key exists or when the percentage is past the last
	/// key.
	/// </summary>
	public int DameKeyIndex_Siguiente(float porcentaje, out bool SuperadaUltimaKey)
	{
		int index = DameKeyIndex_Siguiente(porcentaje, this);
		if (index == -1 || porcentaje > Keys[Keys.Count - 1].Porcentaje)
		{
			SuperadaUltimaKey = true;
			return index;
		}
		SuperadaUltimaKey = false;
		return index;
	}

	public int DameKeyIndex_Siguiente(float porcentaje, PathGameObject PathObjeto = null)
	{
		try
		{
			if (PathObjeto == null)
				PathObjeto = this;
			return Keys.FindIndex(e => e.Porcentaje > porcentaje);
		}
		catch (Exception)
		{
			return -1;
		}
	}

	/// <summary>
	/// Exact match after rounding to 4 decimals; -1 when there is no match.
	/// </summary>
	public int DameKeyIndex(float porcentaje, PathGameObject PathObjeto = null)
	{
		try
		{
			if (PathObjeto == null)
				PathObjeto = this;
			porcentaje = helperPTW.Round(porcentaje, 4);
			if (Keys == null)
				return -1;
			return Keys.FindIndex(e => e.Porcentaje == porcentaje);
		}
		catch (Exception)
		{
			return -1;
		}
	}

	private Key ExisteKey(float porcentaje)
	{
		if (Keys != null)
			return Keys.Find(e => e.Porcentaje == porcentaje);
		Debug.LogError("Path sin Keys: " + GameObject?.ToString());
		return null;
	}

	public Key DameKeyFromPathBar()
	{
		return DameKey(PorcentajeRealPathBar);
	}

	public Key DameKey()
	{
		return DameKey(Porcentaje);
	}

	public Key DameKeyExistente()
	{
		return Keys.FindLast(e => e.Porcentaje <= helperPTW.Porcentaje);
	}

	/// <summary>
	/// Rounds with porcentajeRound and looks for a key at exactly that value. With creation on, a
	/// missing key is built at the asset's PositionToPathGameObject and inserted through Addkey,
	/// which sorts the list and raises KeyCreada. Any exception yields null.
	/// </summary>
	public static Key DameKey(float porcentaje, PathGameObject PathObjeto, bool CrearsinoExiste)
	{
		try
		{
			porcentaje = porcentajeRound(porcentaje);
			Key key = PathObjeto.Keys.Find(e => e.Porcentaje == porcentaje);
			if (key == null & CrearsinoExiste)
			{
				key = new Key(PathObjeto);
				key.RecienCreada = true;
				key.Porcentaje = porcentaje;
				PathObjeto.Addkey(porcentaje, PathObjeto.Asset.PositionToPathGameObject, key);
			}
			return key;
		}
		catch (Exception)
		{
			return null;
		}
	}

	public float DamePorcentajeKey_Siguiente(float porcentaje, PathGameObject PathObjeto = null)
	{
		if (PathObjeto == null)
			PathObjeto = this;
		int index = DameKeyIndex_Siguiente(porcentaje, PathObjeto);
		if (index != -1)
			return PathObjeto.Keys[index].Porcentaje;
		return porcentaje;
	}

	/// <summary>
	/// For cameras, a key still at -1 gets an even share of the range by its index: with 5 keys
	/// each step is 0.25, so key 3 becomes 0.75. The value is written back to the key.
	/// </summary>
	private float DamePorcentaje(int KeyFrameNumber)
	{
		if (Asset.EsCamara)
		{
			if (Keys[KeyFrameNumber].Porcentaje == -1)
			{
				float PorcentajePorKey = 1f / (Keys.Count - 1);
				Keys[KeyFrameNumber].Porcentaje = PorcentajePorKey * KeyFrameNumber;
			}
			return Keys[KeyFrameNumber].Porcentaje;
		}
		return Keys[KeyFrameNumber].Porcentaje;
	}
	#endregion

	#region Refactorizar
	/// <summary>
	/// Updates object-name references inside text subkeys. A reference sits between two Caracter
	/// markers in the form object.variable. When the object part equals the old name, the whole
	/// reference is replaced with one that uses the new name. Modificado is reset after each text,
	/// so only changed texts are written back.
	/// </summary>
	internal void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
	{
		string Caracter = LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Variables;
		bool Modificado = false;
		List<Propiedad_BasePTW> Textos = DameTodosLosSubkeys(TipoPropiedadObjeto.TextoPTW);
		for (int i = 0; i < Textos.Count; i++)
		{
			TextoPTW Texto = (TextoPTW)Textos[i];
			string Contenido = Texto.Texto;
			List<string> Referencias = LUAPTW_Interprete.DameElementosEntreToken(Caracter, Contenido);
			for (int j = 0; j < Referencias.Count; j++)
			{
				// References that do not split into exactly two parts on the dot are left alone.
				string[] Partes = Referencias[j].Replace(Caracter, "").Split('.');
				if (Partes.Length == 2)
				{
					string NombreObjeto = Partes[0];
					string NombreVariable = Partes[1];
					if (NombreObjeto == AntiguoNombreObjeto)
					{
						string NuevaReferencia = new StringBuilder(Caracter).Append(NuevoNombreObjeto).Append(".").Append(NombreVariable).Append(Caracter).ToString();
						Contenido = Contenido.Replace(Referencias[j], NuevaReferencia);
						Modificado = true;
					}
				}
			}
			if (Modificado)
			{
				Texto.Texto = Contenido;
				Modificado = false;
			}
		}
	}

	/// <summary>
	/// Renames a variable in references whose variable part matches and whose object belongs to the
	/// given class, compared by IDClase. Other objects with a variable of the same name keep their
	/// text.
	/// </summary>
	internal void Refactorizar(ClaseBasix clase, string nombreVariableAntigua, string nombreVariableNueva)
	{
		string Caracter = LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Variables;
		bool Modificado = false;
		List<Propiedad_BasePTW> Textos = DameTodosLosSubkeys(TipoPropiedadObjeto.TextoPTW);
		for (int i = 0; i < Textos.Count; i++)
		{
			TextoPTW Texto = (TextoPTW)Textos[i];
			string Contenido = Texto.Texto;
			List<string> Referencias = LUAPTW_Interprete.DameElementosEntreToken(Caracter, Contenido);
			for (int j = 0; j < Referencias.Count; j++)
			{
				string[] Partes = Referencias[j].Replace(Caracter, "").Split('.');
				if (Partes.Length == 2)
				{
					string NombreObjeto = Partes[0];
					string NombreVariable = Partes[1];
					if (NombreVariable == nombreVariableAntigua)
					{
						ClaseBasix ClaseObjeto = LUAPTW_Interprete.BasixProgram.DameClaseFromObject(NombreObjeto);
						if (clase.IDClase == ClaseObjeto.IDClase)
						{
							string NuevaReferencia = new StringBuilder(Caracter).Append(NombreObjeto).Append(".").Append(nombreVariableNueva).Append(Caracter).ToString();
							Contenido = Contenido.Replace(Referencias[j], NuevaReferencia);
							Modificado = true;
						}
					}
				}
			}
			if (Modificado)
			{
				Texto.Texto = Contenido;
				Modificado = false;
			}
		}
	}
	#endregion

    #region ROTACION

    internal void DespuesCambiarPadre()
	{
	}

	internal void AntesCambiarPadre()
	{
	}

	public Quaternion PutOnPathQuaternion_old(int key, float PorcentajeSegmento)
	{
		return Quaternion.identity;
	}


	/// <summary>
	/// Converts a fraction inside a segment into a scene percentage. Example: keys at 0.2 and 0.6
	/// with fraction 0.5 give 0.2 + 0.4 * 0.5 = 0.4. The last key of a multi-key path gives 1, and
	/// a single-key path gives 0.
	/// </summary>
	public float PorcetageSegmentoToPorcentajeEscena(int key, float PorcentajeSegmento)
	{
		float PorcentajeKeyAnterior = Keys[key].Porcentaje;
		if (key == Keys.Count - 1 && Keys.Count > 1)
		{
			return 1;
		}
		else if (Keys.Count == 1)
		{
			return 0;
		}
		else
		{

			float PorcentajeTotalKey = Keys[key + 1].Porcentaje - PorcentajeKeyAnterior;
			return PorcentajeKeyAnterior + PorcentajeTotalKey * PorcentajeSegmento;
		}
	}



	internal void PutOnpath_old(int key, float percentage)
	{
	}
	#endregion

	#region XML
	/// <summary>
	/// Copies the path by writing it to XML and loading that into a new path for the given asset.
	/// PegandoPath decides whether the copy keeps the PathID from the XML or gets a new one. An
	/// empty path writes an empty string, so the clone keeps its constructor state.
	/// </summary>
	public PathGameObject Clone(Asset Asset, bool PegandoPath)
	{
		PathGameObject ClonPath = new PathGameObject(Asset);
		StringBuilder clonado = ToXML();
		ClonPath.FromXML(clonado.ToString(), Asset, PegandoPath);
		return ClonPath;
	}

	public StringBuilder ToXML()
	{
		return ToXML(null, true);
	}

	/// <summary>
	/// A path counts as empty when no key differs from the asset's initial position and the only
	/// subkeys are scales equal to the initial scale; camera and 2D assets do not count as empty.
	/// As a side effect, an empty path stores the object's current world position as the asset's
	/// initial position.
	/// </summary>
	internal bool EsPathVacio()
	{
		bool KeysModificadas = false;
		bool SubkeysModificadas = false;
		if (Asset.EsCamara || Asset != null && Asset.Objeto2D)
			return false;

		for (int i = 0; i < Keys.Count; i++)
		{
			if (Keys[i].LocalPosition3D != Asset._PosicionInicial)
				KeysModificadas = true;
		}
		List<Propiedad_BasePTW> Subkeys = DameTodosLosSubkeys();
		for (int i = 0; i < Subkeys.Count; i++)
		{
			if (Subkeys[i].TipoPropiedadObjeto != TipoPropiedadObjeto.LocalScale)
			{
				SubkeysModificadas = true;
				break;
			}
			if (((CLocalScale)Subkeys[i]).Value != Asset.EscalaInicial)
			{
				SubkeysModificadas = true;
				break;
			}
		}
		if (!KeysModificadas && !SubkeysModificadas)
			Asset.PosicionInicial = Asset._GameObject.transform.position;
		return !KeysModificadas && !SubkeysModificadas;
	}

	public StringBuilder Vacio_ToXML()
	{
		PTW_XML XML = new PTW_XML();
		return XML.CrearNodoFinal("Vc", XML.XML);
	}

	/// <summary>
	/// Path zero and empty paths write an empty string. Keys are written only when
	/// Clonar_o_PegarPath is true, and PropiedadesSeleccionadas is passed to SubKeys to limit which
	/// subkeys are written. FromXML reads the same node names back.
	/// </summary>
	public StringBuilder ToXML(List<TipoPropiedadObjeto> PropiedadesSeleccionadas, bool Clonar_o_PegarPath)
	{
		if (EsPathCero)
			return new StringBuilder("");
		if (EsPathVacio())
			return new StringBuilder("");

		PTW_XML XML = new PTW_XML();
		StringBuilder KeysXML = new StringBuilder();
		if (Clonar_o_PegarPath)
		{
			for (int i = 0; i < Keys.Count; i++)
			{
				KeysXML.Append(Keys[i].ToXML());
			}
		}
		XML.CrearNodo("PathID", PathID, true);
		XML.CrearNodo("T", duracion, true);
		XML.CrearNodo("PN--T", PathName, true);
		XML.CrearNodo("SO", SIXOrden, true);
		XML.CrearNodo("Ks", KeysXML, true);
		XML.CrearNodo("SKs", SubKeys.ToXML(PropiedadesSeleccionadas, Clonar_o_PegarPath), true);
		XML.CrearNodo("Bol", BuleanosToXML(), true);
		XML.CrearNodo("LR0", LocalRotacion0, true);
		XML.CrearNodo("R0", Rotacion0, true);
		XML.CrearNodo("LP0", LocalPosition0, true);
		XML.CrearNodo("P0", Position0, true);
		XML.CrearNodo("VL0", VerticeLocalPosition0, true);
		XML.CrearNodo("V0", VerticePosition0, true);
		XML.CrearNodo("L0", LocalScale0, true);
		XML.CrearNodo("IOFF", InicioOffset, true);
		XML.CrearNodo("", DefaultPathToXML(), true);
		XML.CrearNodo("KI", KeyInicio.ToXML(), true);
		XML.CrearNodo("KF", KeyFinal.ToXML(), true);
		XML.CrearNodo("Asy", Asincrono, true);
		XML.CrearNodo("PP", PingPong, true);
		XML.CrearNodo("Lo", Loop, true);
		return XML.CrearNodo_sinGuardar("Path", XML.XML);
	}

	private StringBuilder DefaultPathToXML()
	{
		return PathDefaults.ToXML();
	}

	private void DefaulPathFromXML(string nodo)
	{
		PathDefaults.FromXML(nodo);
	}

	/// <summary>
	/// Flag order is LookAt, FollowPath, FollowLookAt, FollowAsset, EsPathIK. BuleanosFromXML reads
	/// one character per flag in that order, so both methods must change together.
	/// </summary>
	public StringBuilder BuleanosToXML()
	{
		StringBuilder Buleanos = new StringBuilder("");
		Buleanos.Append(boolExtensions.ToStringPTW(LookAt, "1"));
		Buleanos.Append(boolExtensions.ToStringPTW(FollowPath, "1"));
		Buleanos.Append(boolExtensions.ToStringPTW(FollowLookAt, "1"));
		Buleanos.Append(boolExtensions.ToStringPTW(FollowAsset, "1"));
		Buleanos.Append(boolExtensions.ToStringPTW(EsPathIK, "1"));
		return Buleanos;
	}

	/// <summary>
	/// A shorter string throws at the first missing character. The catch keeps the flags already
	/// read and leaves the rest unchanged.
	/// </summary>
	public void BuleanosFromXML(string xml)
	{
		try
		{
			int i = 0;
			LookAt = CharExtensions.ToBool(xml[i]);
			i++;
			FollowPath = CharExtensions.ToBool(xml[i]);
			i++;
			FollowLookAt = CharExtensions.ToBool(xml[i]);
			i++;
			FollowAsset = CharExtensions.ToBool(xml[i]);
			i++;
			EsPathIK = CharExtensions.ToBool(xml[i]);
		}
		catch (Exception)
		{
		}
	}

	public bool FromXML(string XML1, AssetBase Asset)
	{
		return FromXML(XML1, Asset, false);
	}
	/// <summary>
	/// The asset is set before the empty check, so even an empty XML updates Asset and, through its
	/// setter, PathName.
	/// </summary>
	public bool FromXML(string XML1, AssetBase Asset, bool PegandoPath)
	{
		this.Asset = Asset;
		if (XML1 == "")
		{
			return false;
		}
		return FromXML(XML1, PegandoPath);
	}


	public bool FromXML(string XML1, bool PegandoPath)
	{
		PTW_XML XML = new PTW_XML(XML1);

		#region Path
		// A paste gets a new ID so it does not share the source's ID; otherwise the saved ID is
		// kept. Missing nodes fall back to the default given as the third argument, such as
		// duration 5 and unit scale.
		if (!PegandoPath)
		{
			PathID = helperPTW.ToLong(XML.Nodo("PathID", "", "0"));
		}
		else
		{
			PathID = helperPTW.DameKeyNumerica();
		}	
		// Duration is read as a float, so a fractional saved duration keeps its decimals.
		duracion = XML.Nodo("T", "", "5").ToFloat();

		PathName = XML.Nodo("PN--T", "", "");
		SIXOrden = helperPTW.ToINT(XML.Nodo("SO", "", "-1"));

		// The loaded keys replace the existing ones.
		Keys_FromXML(XML.Nodo("Ks", "", "0"), true);
		SubKeys.FromXML(XML.NodotoStringBuilder("SKs", "", "0"), PegandoPath);
		BuleanosFromXML(XML.Nodo("Bol", "", "0"));
		LocalRotacion0 = XML.Nodo("LR0", "", "0,0,0,1").toQuaternion();
		Rotacion0 = XML.Nodo("R0", "", "0,0,0,1").toQuaternion();
		LocalPosition0 = XML.Nodo("LP0", "", "0,0,0").toVector3(true);
		Position0 = XML.Nodo("P0", "", "0,0,0").toVector3(true);
		VerticeLocalPosition0 = XML.Nodo("VL0", "", "0,0,0").toVector3(true);
		VerticePosition0 = XML.Nodo("V0", "", "0,0,0").toVector3(true);
		LocalScale0 = XML.Nodo("L0", "", "1,1,1").toVector3(true);
		InicioOffset = XML.Nodo("IOFF", "", "0").ToFloat();
		DefaulPathFromXML(XML.Nodo("DFs", "", ""));
        // Keys are loaded before KeyInicio and KeyFinal are read, so an empty cache is first
        // cloned from the loaded keys and then overwritten by the KI and KF nodes.
        KeyInicio.FromXML(XML.Nodo("KI", "", "0"));
		KeyFinal.FromXML(XML.Nodo("KF", "", "0"));

		// These setters register or remove the path for asynchronous playback as they are
		// assigned. Loop is read afterwards, so the registration made here uses the Loop value the
		// path had before loading.
		Asincrono = XML.Nodo("Asy", "", "0").toBool();
		PingPong =XML.Nodo("PP", "", "0").toBool();
		Loop = XML.Nodo("Lo", "", "0").Tobool();


		// The cached active key is dropped because it may belong to the key list that was just
		// replaced.
		_KeyActiva = null;
        #endregion
        return true;
	}
	/// <param name="NodoKeys"></param>
	/// <param name="BorrarKeysExistentes">si se borran los existentes antes de cargar los de xml o no</param>
	public void Keys_FromXML(string NodoKeys, bool BorrarKeysExistentes)
	{
		PTW_XML Todoerknodo = new PTW_XML();
		Todoerknodo.XML = new StringBuilder(NodoKeys);
		PTW_XML xml = new PTW_XML();
		xml.XML = Todoerknodo.NodotoStringBuilder("Key", "", "0");
		if (BorrarKeysExistentes)
			Keys.Clear();
		while (!Todoerknodo.EOF)
		{
			//Creamos o cogemos una key
			Key key;
			// When merging, the key is looked up by the percentage read from the node.
			// DameKey(float) adds a missing key itself, so the explicit new-key branch runs only
			// if that lookup returns null.
			if (!BorrarKeysExistentes)
			{
				key = DameKey((float)helperPTW.ToFloat(Todoerknodo.Nodo("porcentaje", "", "0"), -1, ""));

				if (key == null)
				{
					key = new Key(this);
					Keys.Add(key);
				}
			}
			else
			{
				key = new Key(this);
				Keys.Add(key);
			}
			key.FromXML(xml.XML.ToString());
			xml.XML = Todoerknodo.NodotoStringBuilder("Key", "", "0");
		}
	}
	#endregion
	#region Spline
	/// <summary>
	/// Resizes by copying the first min(old length, new length) items into a new array; any extra
	/// slots hold default values.
	/// </summary>
	void ReDim<T>(ref T[] arr, int length)
	{
		T[] arr2 = new T[length];

		if (length > arr.Length)
		{
			Array.Copy(arr, 0, arr2, 0, arr.Length);
			arr = arr2;
		}
		else
		{
			Array.Copy(arr, 0, arr2, 0, length);
			arr = arr2;
		}
	}

    #endregion

    private void Start()
	{
	}

	/// <summary>
	/// Hay que llamar a este método cuando se actualizan los porcentajes de los keys para que estén ordenados en el helperPTW.Keys
	/// </summary>
	internal void ReordenarKeys()
	{
		// Sorts with Key's own comparison, whereas KeyAdd2D sorts with an explicit percentage
		// comparison.
		Keys.Sort();
	}
}
