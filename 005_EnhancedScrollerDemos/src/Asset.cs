// The author's own code, missing from the tree, written from its callers: Asset, the 3D scene object
// of the editor and the player (sibling of Asset2D; what both share is in AssetBase). It is the data
// side of one object: its AssetMesh row in the layers tree, its DrawPoligonPTW_Controller (the
// GameObject with the mesh), the transforms the gizmos move (PositionTransformada, RotationTransformada,
// ScaleTransformada, the pivot vertex), its parent and children in the scene tree, its camera when it
// is one, and what the editor may do with it (clone, scale, rotate, delete, detach).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Asset : AssetBase
{
	#region Enlaces
	[NonSerialized]
	private DrawPoligonPTW_Controller _DrawPoligonPTW_Controller;

	/// <summary>El controlador de la malla: el puesto, o el de su AssetMesh.</summary>
	public override DrawPoligonPTW_Controller DrawPoligonPTW_Controller
	{
		get
		{
			if (_DrawPoligonPTW_Controller != null) return _DrawPoligonPTW_Controller;
			return AssetMesh != null ? AssetMesh._Controller : null;
		}
		set { _DrawPoligonPTW_Controller = value; }
	}

	/// <summary>
	/// Su ID: el de su fila AssetMesh (que toma uno nuevo al crearse y el del fichero al cargarse), como
	/// Asset2D el de su Rect2DAsset; sin fila todavía, el propio.
	/// </summary>
	public override long IDAsset
	{
		get { return AssetMesh != null ? AssetMesh.IDAsset : base.IDAsset; }
		set
		{
			if (AssetMesh != null) AssetMesh.IDAsset = value;
			else base.IDAsset = value;
		}
	}

	/// <summary>La cámara del objeto cuando es una cámara (EsCamara).</summary>
	public Camera Camara;
	/// <summary>La segunda cámara (la de efectos) de un objeto cámara.</summary>
	public Camera CamaraSecundaria;
	public AnimacionesPTWController AnimacionesPTWController;
	public GPUInstancingControllerPTW GPUInstancingControllerPTW;
	public Rigidbody Rigidbody;
	/// <summary>La transformada que giran los gizmos (PositionTransformada es la que mueven).</summary>
	public Transform RotationTransformada;
	#endregion

	#region Tipo
	public TipoPbObject TipoPbObject = TipoPbObject.Normal;
	/// <summary>El índice de la malla dentro del fichero del que viene (0: la principal).</summary>
	public int TipoIndexMalla;
	/// <summary>El tipo de carpeta cuando el objeto es una carpeta.</summary>
	public int TipoCarpeta;
	/// <summary>Es la raíz de una diapositiva.</summary>
	public bool EsDiapositiva;
	#endregion

	#region Permisos
	public bool Clonable = true;
	public bool SePuedeEliminar = true;
	public bool SepuedeEscalar = true;
	public bool SepuedeRotar = true;
	public bool PuedeTenerLOD = true;
	/// <summary>Se ha separado (desatado) de su padre original.</summary>
	public bool Desatado;
	/// <summary>Se puede borrar de la escena.</summary>
	public bool EsDestruible
	{
		get { return SePuedeEliminar && !EsDiapositiva; }
	}
	/// <summary>Se puede separar de su padre.</summary>
	public bool EsDeatable
	{
		get { return !EsDiapositiva && Padre != null; }
	}
	#endregion

	#region Editor
	public bool DrawGizmosEnabled;
	public bool IsExpandedinTreeView;
	/// <summary>El porcentaje del path al empezar a reproducir.</summary>
	public float porcentaje0;
	public bool EnModoSix { get; private set; }
	public bool EnPlayMode { get; private set; }
	private Vector3 GizmoRotacionInicio;
	#endregion

	public Asset()
	{
		Tipo = TipoAsset.normal;
	}

	#region Arbol
	[NonSerialized]
	public Asset Padre;
	[NonSerialized]
	public List<Asset> Hijos = new List<Asset>();

	public int NumHijos
	{
		get { return Hijos.Count; }
	}

	/// <summary>
	/// "Mostrar los objetos de la clase" del panel de script (LUAPTW_Interprete.UpdateShowObjectsofThisClass): el objeto se
	/// marca como el editor marca la descendencia del seleccionado (DrawPoligonPTW_Controller.MarcarVertices), o se desmarca;
	/// el seleccionado entero conserva su marca de selección.
	/// </summary>
	internal override void MarcarClase(bool enabled)
	{
		DrawPoligonPTW_Controller Controller = DrawPoligonPTW_Controller;
		if (Controller != null && !Controller.SeleccionadoEntero) Controller.MarcarVertices(enabled, true);
	}

	internal override void AddHijo(AssetBase hijo)
	{
		Asset h = hijo as Asset;
		if (h == null || h == this) return;
		if (h.Padre != null && h.Padre != this) h.Padre.Hijos.Remove(h);
		if (!Hijos.Contains(h)) Hijos.Add(h);
		h.Padre = this;
	}

	/// <summary>Cuelga el objeto de otro (null: de la raíz).</summary>
	internal void SetParent(Asset NuevoPadre)
	{
		if (NuevoPadre == Padre) return;
		if (Padre != null) Padre.Hijos.Remove(this);
		Padre = null;
		if (NuevoPadre != null) NuevoPadre.AddHijo(this);
	}
	#endregion

	#region Transformadas
	/// <summary>
	/// Toma las transformadas del controlador: la del objeto entero (su PositionTransformada, la del
	/// GameObject del objeto, que el fichero guarda como OLP/OLR/OLS y la carga repone) es la que mueven,
	/// giran y escalan los gizmos y el formulario de posición (la raíz mientras no la tenga), y
	/// VerticesPivot es el vértice pivote.
	/// </summary>
	internal void AsociarPosicionRotacionyEscala(DrawPoligonPTW_Controller Controller)
	{
		if (Controller == null) return;
		_DrawPoligonPTW_Controller = Controller;
		// Only a fallback: the object's GameObject is the mesh object the controller's Objeto setter gives
		// (fromPb_objet, CrearobjetoVacio); re-associating the transforms must not swap it for the controller's.
		if (_GameObject == null) _GameObject = Controller.gameObject;
		PositionTransformada = Controller.PositionTransformada != null ? Controller.PositionTransformada : Controller.transform;
		RotationTransformada = PositionTransformada;
		ScaleTransformada = PositionTransformada;
		if (Controller.VerticesPivot != null)
		{
			VerticePivot = Controller.VerticesPivot;
			if (VerticePivot0 == null) VerticePivot0 = Controller.VerticesPivot;
		}
		// el vértice rojo de la animación (el espacio de las keys del path, Key.cs:351) es el del controlador
		if (VerticeAnimacion_Rojo == null) VerticeAnimacion_Rojo = Controller.VerticeAnimacion_Rojo;
		AddPropiedadesTransformada();
	}

	/// <summary>
	/// Las propiedades (los botones del panel de propiedades, FormularioPropiedadesController.OnEnablePTW, y las keys
	/// activas del path, PanelKeysActivasController) que da tener transformadas: posición, giro y escala delante de las
	/// demás (el panel abre la primera), la escala solo si se puede escalar (AssetMesh.UpdateSepuedeEscalar la quita a las
	/// carpetas de juego). El entorno no se mueve.
	/// </summary>
	private void AddPropiedadesTransformada()
	{
		if (TipoGameObject == TipoGameObject.Enviroment) return;
		List<TipoPropiedadObjeto> Transformada = new List<TipoPropiedadObjeto> { TipoPropiedadObjeto.LocalPosition, TipoPropiedadObjeto.LocalRotation };
		if (SepuedeEscalar) Transformada.Add(TipoPropiedadObjeto.LocalScale);
		Propiedades.InsertRange(0, Transformada.FindAll(e => !Propiedades.Contains(e)));
	}

	/// <summary>
	/// Las propiedades que da su tipo (AssetBase.TipoGameObject las pide al cambiar): un lago, su agua (AguaPTWController,
	/// EnviromentPTW.DameAgua(IDAsset)); un personaje morph, su morph y su sincronización de labios (los formularios toman
	/// el Morph3DPTW de su GameObject); el entorno, el cielo, la hora, la fecha, el horizonte, las tormentas, la
	/// iluminación y los disolvers de la escena (EnviromentAssetController From/To de cada una; sus subkeys van en el path
	/// de helperPTW.AssetEnviroment).
	/// </summary>
	internal override void CrearListadePropiedadesdelGameObject()
	{
		switch (TipoGameObject)
		{
			case TipoGameObject.Water:
				Propiedades.AddIfnoExist(TipoPropiedadObjeto.Water);
				break;
			case TipoGameObject.Asset3DAnimBipedoMorph:
				Propiedades.AddIfnoExist(new[] { TipoPropiedadObjeto.BipedoMorphBRANELOR, TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW });
				break;
			case TipoGameObject.Enviroment:
				Propiedades.AddIfnoExist(new[] { TipoPropiedadObjeto.Cielo, TipoPropiedadObjeto.Hora, TipoPropiedadObjeto.CDateyGPS, TipoPropiedadObjeto.Horizonte,
					TipoPropiedadObjeto.Tormentas, TipoPropiedadObjeto.SceneIlumination, TipoPropiedadObjeto.EnviromentLight, TipoPropiedadObjeto.Disolvers });
				break;
		}
	}

	/// <summary>
	/// Las propiedades que da cada ControllerAsset del objeto: las que lee el formulario de su tipo (DameController del
	/// controlador, o la subkey que el controlador aplica en AplicarTo).
	/// </summary>
	private static TipoPropiedadObjeto[] PropiedadesDe(ControllerAssets Controller)
	{
		switch (Controller)
		{
			case pb_ObjectController _: return new[] { TipoPropiedadObjeto.pb_Oject };
			case PlayerController _: return new[] { TipoPropiedadObjeto.Player };
			case LucesPTWController _: return new[] { TipoPropiedadObjeto.Luz };
			case MaterialPropiedad_ControllerAsset _: return new[] { TipoPropiedadObjeto.MaterialAsset };
			case AudioSource_ControllerAsset _: return new[] { TipoPropiedadObjeto.AudioSource };
			case ControllerAsset_SonidoPosicional _: return new[] { TipoPropiedadObjeto.SonidoPosicionalPTW };
			case ControllerAsset_PackSonidos _: return new[] { TipoPropiedadObjeto.PackSonidosPTW };
			case AvatarReyesPropiedad_ControllerAsset _: return new[] { TipoPropiedadObjeto.AvatarReyesPropiedad };
			case Texto2dWorldPropiedad_ControllerAsset _: return new[] { TipoPropiedadObjeto.Texto2dWorldPropiedad };
			case VideoPlayerAssetController _: return new[] { TipoPropiedadObjeto.VideoPlayer };
			case AnimacionesPTWController_ControllerAsset _: return new[] { TipoPropiedadObjeto.AnimacionesPTWController };
			case ControllerAssets_Asset3dAnimationPTW _: return new[] { TipoPropiedadObjeto.Asset3DAnimationPTW };
			case DisolverUnicoController _: return new[] { TipoPropiedadObjeto.DisolverUnico };
			case DisolverFXController _: return new[] { TipoPropiedadObjeto.DisolverFX };
			case DisolversController _: return new[] { TipoPropiedadObjeto.Disolvers };
			case LaserCotasController _: return new[] { TipoPropiedadObjeto.CotaLaser };
			case AguaHQ_ControllerAsset _: return new[] { TipoPropiedadObjeto.AguaHQ };
			default: return new TipoPropiedadObjeto[0];
		}
	}

	/// <summary>
	/// Al recibir su GameObject (DrawPoligonPTW_Controller.Objeto), el objeto toma como suyos los
	/// ControllerAssets que lleva él o sus hijos (la luz, el material, la carpeta, el player, el sonido
	/// ...), en el orden de la jerarquía: su controlador los enlaza (ControllerAssetADD) y quedan en
	/// ControllerAssets, donde los buscan los formularios (DameController) y el clonado (los del original
	/// y los de la copia, uno a uno). El de los materiales toma además los renderers del objeto
	/// (MaterialPropiedad_ControllerAsset.Init: su formulario los lista, EscenaMM.AplicarMateriales los repone). Cada uno
	/// añade al objeto las propiedades que da (PropiedadesDe); el objeto, la de su script.
	/// </summary>
	public override void AsociarScriptsalGameObject()
	{
		DrawPoligonPTW_Controller Controller = DrawPoligonPTW_Controller;
		if (_GameObject == null || Controller == null) return;
		// A ProBuilder mesh gets its runtime side (type, collider, portal) here: its form and the loader find it
		// (Pb_ObjectPropiedadesController.Init 005:44, CintaMain .CargarObjetosFichero:158 DameController<pb_ObjectController>()), and
		// pb_ObjectController.Init (005:336) takes the object and this asset.
		if (_GameObject.GetComponent<ProBuilder2.Common.pb_Object>() != null && _GameObject.GetComponent<pb_ObjectController>() == null)
			_GameObject.AddComponent<pb_ObjectController>().Init(_GameObject, this);
		ControllerAssets[] Controllers = _GameObject.GetComponentsInChildren<ControllerAssets>(true);
		for (int i = 0; i < Controllers.Length; i++)
		{
			Controller.ControllerAssetADD(Controllers[i]);
			Propiedades.AddIfnoExist(PropiedadesDe(Controllers[i]));
			if (Controllers[i] is MaterialPropiedad_ControllerAsset Materiales) Materiales.Init(Controller);
		}
		// su script: el formulario crea el objeto de script del GameObject al usarlo (AssetBase.CrearBasixObject)
		Propiedades.AddIfnoExist(TipoPropiedadObjeto.BasixScript);
	}

	/// <summary>Pone posición, giro y escala locales de una transformada guardada.</summary>
	internal void SetTransformada(TransformPTW T)
	{
		if (PositionTransformada == null) return;
		if (T.Esnulo) return;
		PositionTransformada.localPosition = T.LocalPosition;
		(RotationTransformada ?? PositionTransformada).localEulerAngles = T.LocalEulerRotation;
		(ScaleTransformada ?? PositionTransformada).localScale = T.LocalScale;
	}

	public override Vector3 Position
	{
		get { return PositionTransformada != null ? PositionTransformada.position : Vector3.zero; }
		set { SetPosition(value); }
	}

	internal override void SetPosition(Vector3 position)
	{
		if (PositionTransformada == null) return;
		PositionTransformada.position = position;
		DispararMoviendoEvent(PositionTransformada.localPosition);
	}

	public override Vector3 LocalPosition
	{
		get { return PositionTransformada != null ? PositionTransformada.localPosition : Vector3.zero; }
		set
		{
			if (PositionTransformada == null) return;
			PositionTransformada.localPosition = value;
			DispararMoviendoEvent(value);
		}
	}

	public override Vector3 PositionToPathGameObject
	{
		get { return LocalPosition; }
	}

	/// <summary>Del vértice pivote (lo que el formulario de posición muestra) al origen del objeto.</summary>
	public override Vector3 Offset
	{
		get
		{
			if (VerticePivot0 == null) return Vector3.zero;
			Transform padre = PositionTransformada.parent;
			return GetPositionOrLocalPosition() - (Padre != null && padre != null ? padre.InverseTransformPoint(VerticePivot0.position) : VerticePivot0.position);
		}
	}

	internal override Vector3 GetPositionOrLocalPosition()
	{
		return Padre != null ? LocalPosition : Position;
	}

	/// <summary>La posición desde el panel de posición o un raycast: global, o local si se pide.</summary>
	internal void SetpositionFromPositionController(Vector3 Posicion, bool Local)
	{
		if (Local) LocalPosition = Posicion;
		else Position = Posicion;
		MovidoEventInvoke(Posicion);
	}

	/// <summary>
	/// La posición escrita en el formulario de posición, que muestra GetPositionOrLocalPosition() menos el Offset
	/// (PositionController.PosicionestoVector3Nulo): la misma, con el Offset devuelto. Lo que el propio formulario pone al
	/// mostrar el objeto (script, su ToForm) no lo mueve.
	/// </summary>
	internal override void SetLocalPositionorPositionFromPositionController(Vector3 Position, ref Vector3 Position0, SpinnerModificadoType SpinnerModificadoType)
	{
		if (SpinnerModificadoType != SpinnerModificadoType.script)
		{
			if (Padre != null) LocalPosition = Position + Offset;
			else this.Position = Position + Offset;
			// el vértice pivote (hijo del controlador) y el gizmo siguen al objeto, como tras un arrastre
			if (DrawPoligonPTW_Controller != null) DrawPoligonPTW_Controller.UpdateVerticePivot();
			helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
		}
		Position0 = Position;
	}

	/// <summary>Al soltar el gizmo de mover: el formulario de posición muestra dónde quedó.</summary>
	internal override void EndDragPosition()
	{
		DispararMoviendoEvent(LocalPosition);
	}

	internal override void SetLocalPositionAddDelta_FromPositionController(Vector3 Delta)
	{
		LocalPosition = LocalPosition + Delta;
	}

	public override Vector3 EulerRotation
	{
		set
		{
			Transform t = RotationTransformada ?? PositionTransformada;
			if (t != null) t.eulerAngles = value;
		}
	}

	public override Vector3 LocalEulerRotation
	{
		set
		{
			Transform t = RotationTransformada ?? PositionTransformada;
			if (t != null) t.localEulerAngles = value;
		}
	}

	internal override Vector3 GetEulerRotation()
	{
		Transform t = RotationTransformada ?? PositionTransformada;
		return t != null ? t.eulerAngles : Vector3.zero;
	}

	internal override Vector3 GetLocalEulerRotation()
	{
		Transform t = RotationTransformada ?? PositionTransformada;
		return t != null ? t.localEulerAngles : Vector3.zero;
	}

	/// <summary>El giro que muestra el formulario de rotación (RotationController.PosicionestoVector3Nulo): global, o local con el gizmo local.</summary>
	public override Vector3 LocalorGlobalEulerRotation
	{
		get { return !helperPTW.CintaMain_MeshEditor.LocalGizmo ? GetEulerRotation() : GetLocalEulerRotation(); }
	}

	internal override Quaternion GetRotation()
	{
		Transform t = RotationTransformada ?? PositionTransformada;
		return t != null ? t.rotation : Quaternion.identity;
	}

	internal override Quaternion GetLocalRotation()
	{
		Transform t = RotationTransformada ?? PositionTransformada;
		return t != null ? t.localRotation : Quaternion.identity;
	}

	public override Vector3 LocalScale
	{
		set
		{
			Transform t = ScaleTransformada ?? PositionTransformada;
			if (t != null) t.localScale = value;
		}
	}

	internal override Vector3 GetLocalScale()
	{
		Transform t = ScaleTransformada ?? PositionTransformada;
		return t != null ? t.localScale : Vector3.one;
	}

	internal override Vector3 GetScale()
	{
		Transform t = ScaleTransformada ?? PositionTransformada;
		return t != null ? t.lossyScale : Vector3.one;
	}

	internal override Vector3 SetScaleFromLocalScale(Vector3 LocalScale)
	{
		if (!SepuedeEscalar) return GetLocalScale();
		this.LocalScale = LocalScale;
		return GetLocalScale();
	}

	internal override Vector3 SetScaleADDDelta_FromLossyScale(Vector3 Deltavalue)
	{
		if (!SepuedeEscalar) return GetLocalScale();
		Vector3 escala = GetLocalScale() + Deltavalue;
		LocalScale = escala;
		return escala;
	}

	/// <summary>
	/// El giro del formulario de rotación (RotationController.ToPath): local o global según el gizmo, y guardado en la
	/// subkey de giro del path activo en el cursor del path (como ScaleController guarda el de LocalScaleActiva).
	/// </summary>
	internal override CLocalRotation SetRotationFromRotation(Vector3 EulerAngles, bool LocalRotation)
	{
		if (!SepuedeRotar) return null;
		if (LocalRotation) LocalEulerRotation = EulerAngles;
		else EulerRotation = EulerAngles;
		CLocalRotation Rotacion = PathActivo.LocalRotationActivaAndModify();
		Rotacion.LocalRotation = GetLocalRotation();
		return Rotacion;
	}

	/// <summary>Cuánto se ha movido desde que empezó el arrastre (cero si no se arrastra).</summary>
	public Vector3 DeltaPosition
	{
		get
		{
			if (Vector3Extensions.Esnulo(Posicion0)) return Vector3.zero;
			return Position - Posicion0;
		}
	}
	#endregion

	#region Pivote y vertices
	/// <summary>Crea los vértices pivote (el amarillo y el rojo de la animación) si no existen.</summary>
	internal void InitVertices()
	{
		if (VerticePivot == null && PositionTransformada != null)
		{
			VerticePivot = new GameObject("VerticePivot").transform;
			VerticePivot.SetParent(PositionTransformada, false);
		}
		if (VerticePivot0 == null) VerticePivot0 = VerticePivot;
		if (VerticeAnimacion_Rojo == null && PositionTransformada != null)
		{
			VerticeAnimacion_Rojo = new GameObject("VerticeAnimacion_Rojo").transform;
			VerticeAnimacion_Rojo.SetParent(PositionTransformada, false);
		}
		InitVerticePivotRotation();
	}

	/// <summary>El vértice pivote gira con el objeto: su giro local vuelve a cero.</summary>
	internal void InitVerticePivotRotation()
	{
		if (VerticePivot != null) VerticePivot.localRotation = Quaternion.identity;
		if (VerticeAnimacion_Rojo != null) VerticeAnimacion_Rojo.localRotation = Quaternion.identity;
	}

	/// <summary>Pone el vértice pivote en esa posición del mundo.</summary>
	internal void SetPivotObjet(Vector3 position)
	{
		if (VerticePivot == null) InitVertices();
		if (VerticePivot != null) VerticePivot.position = position;
	}

	public override void VerticeAmarillo2VerticeRojo()
	{
		if (VerticePivot != null && VerticeAnimacion_Rojo != null)
		{
			VerticeAnimacion_Rojo.position = VerticePivot.position;
			VerticeAnimacion_Rojo.rotation = VerticePivot.rotation;
		}
	}

	/// <summary>
	/// La posición en el mundo del vértice VertexIndex de la malla MeshIndex del objeto; el vector
	/// nulo si no existe.
	/// </summary>
	internal Vector3 PosicionVertice(int MeshIndex, int VertexIndex)
	{
		DrawPoligonPTW_Controller c = DrawPoligonPTW_Controller;
		if (c == null) return Vector3Extensions.nulo;
		MeshFilter[] filtros = c.GetComponentsInChildren<MeshFilter>(true);
		if (MeshIndex < 0 || MeshIndex >= filtros.Length || filtros[MeshIndex].sharedMesh == null) return Vector3Extensions.nulo;
		Vector3[] vertices = filtros[MeshIndex].sharedMesh.vertices;
		if (VertexIndex < 0 || VertexIndex >= vertices.Length) return Vector3Extensions.nulo;
		return filtros[MeshIndex].transform.TransformPoint(vertices[VertexIndex]);
	}
	#endregion

	#region Paths
	/// <summary>
	/// El path que mueve el objeto: el elegido (SetPathActivo_Basix, el path bar, el path cero) o,
	/// si no hay ninguno, el de por defecto, que se crea entonces.
	/// </summary>
	public override PathGameObject PathActivo
	{
		get
		{
			if (_PathActivo == null) _PathActivo = Paths.DameDefaultPath(true);
			return _PathActivo;
		}
		set { _PathActivo = value; }
	}

	public bool HayPathActivo
	{
		get { return _PathActivo != null; }
	}

	/// <summary>El path activo tal como está, sin crear el de por defecto.</summary>
	public PathGameObject PathActivoSinCrearNuevo
	{
		get { return _PathActivo; }
	}

	/// <summary>Crea el path cero (la posición de partida) si no lo hay.</summary>
	internal void PathCeroCrear()
	{
		CrearPathCeroFromAsset();
	}

	/// <summary>Quita el path cero; si era el activo, el objeto se queda sin path activo.</summary>
	internal void EliminarPathCero()
	{
		if (PathCero == null) return;
		if (_PathActivo == PathCero) _PathActivo = null;
		PathCero = null;
	}
	#endregion

	#region Refresco
	/// <summary>
	/// Pone el objeto como está en el path a ese porcentaje: su posición entre las keys del path
	/// (guardadas como su posición local, PositionToPathGameObject) y los valores de las subkeys
	/// sincronas de sus propiedades (las asincronas las reproduce su PathAsincrono).
	/// </summary>
	internal override void Refresh(PathGameObject Path, float porcentaje)
	{
		if (Path == null) return;
		if (Path.Keys.Count > 0 && PositionTransformada != null)
		{
			Vector3 Posicion = Path.LocalPosition(porcentaje, out Key key, out int index, out float PorcentajeSubSegmento);
			if (key != null && !Vector3Extensions.Esnulo(Posicion))
			{
				// Key.Position lleva la posición local de la key al mundo por su VerticeAnimacion; se deshace igual.
				LocalPosition = key.VerticeAnimacion != null ? key.VerticeAnimacion.InverseTransformPoint(Posicion) : Posicion;
			}
		}
		// Giro y escala van en sus propias subkeys (SubKeys.LocalRotations / LocalScales); en un path LookAt el giro es
		// del LookAt salvo con FollowLookAt (como cuenta DameTodosLosSubkeys).
		Path.SubKeys.LocalRotations.Update(porcentaje, false, Path);
		if (Path.SubKeys.LocalRotations.Modificado && (!Path.LookAt || Path.FollowLookAt) && (RotationTransformada ?? PositionTransformada) != null)
			(RotationTransformada ?? PositionTransformada).localRotation = Path.SubKeys.LocalRotations.InterpoladoValor.LocalRotation;
		Path.SubKeys.LocalScales.Update(Objeto2D, porcentaje, false, Path);
		if (Path.SubKeys.LocalScales.Modificado) LocalScale = Path.SubKeys.LocalScales.InterpoladoValor.Value;
		List<TipoPropiedadObjeto> Propiedades = new List<TipoPropiedadObjeto>();
		List<Propiedad_BasePTW> Subkeys = Path.SubKeys.PropsObj.items;
		for (int i = 0; i < Subkeys.Count; i++)
		{
			if (!Subkeys[i].Asincrona && !Propiedades.Contains(Subkeys[i].TipoPropiedadObjeto)) Propiedades.Add(Subkeys[i].TipoPropiedadObjeto);
		}
		Path.Refresh(Propiedades, porcentaje, false);
	}

	/// <summary>El path al porcentaje de la cinta de paths (PorcentajeRealPathBar) o al suyo.</summary>
	internal override void Refresh(PathGameObject Path, bool PorcentajePathBar)
	{
		if (Path == null) return;
		Refresh(Path, PorcentajePathBar ? Path.PorcentajeRealPathBar : Path.Porcentaje);
	}

	/// <summary>El path activo a su porcentaje (tras editar sus keys o subkeys).</summary>
	internal override void Refresh()
	{
		if (_PathActivo != null) Refresh(_PathActivo, _PathActivo.Porcentaje);
	}

	/// <summary>El path activo a ese porcentaje.</summary>
	internal override void Refresh(float porcentaje)
	{
		if (_PathActivo != null) Refresh(_PathActivo, porcentaje);
	}
	#endregion

	#region Arrastres
	internal void DragStart()
	{
		Posicion0 = Position;
		LocalPosicionPath0 = LocalPosition;
	}

	internal void DragTranslationEnd()
	{
		MovidoEventInvoke(Position);
		Posicion0 = Vector3Extensions.nulo;
	}

	internal void DragRotationStart(Vector3 PosicionGizmo)
	{
		GizmoRotacionInicio = PosicionGizmo;
	}

	internal void DragRotationEnd()
	{
		RotadoEventInvoke();
	}
	#endregion

	#region Modos
	/// <summary>
	/// Un frame del objeto activo (CintaMain.Update). No mira a PositionLookAt: ningún código lo pone (se queda en
	/// (0,0,0), que no es el nulo de UpdateLookAt) y el objeto activo giraba cada frame hacia el origen del mundo.
	/// </summary>
	internal void UpdatePTW(bool MovidaCamara)
	{
	}

	/// <summary>Al entrar o salir de la reproducción de un Six se guarda o se olvida el porcentaje de partida.</summary>
	internal void EntrarSalirModoSix(bool Entrando)
	{
		EnModoSix = Entrando;
		if (Entrando && _PathActivo != null) porcentaje0 = _PathActivo.Porcentaje;
	}

	internal void EnterPlayMode()
	{
		EnPlayMode = true;
	}

	internal void ExitPlayMode()
	{
		EnPlayMode = false;
	}

	/// <summary>Cuando termina de cargarse la escena: asegura sus vértices.</summary>
	internal void FinCargaEscena()
	{
		Creandose = false;
		if (PositionTransformada != null) InitVertices();
	}

	/// <summary>
	/// La subkey de material (MaterialPropiedadPTW.AplicarTo) pone su material elegido en los
	/// renderers del objeto.
	/// </summary>
	internal void AplicarTextura(MaterialPropiedadPTW Propiedad)
	{
		if (_GameObject == null || Propiedad.Material == null) return;
		Renderer[] renderers = _GameObject.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = Propiedad.Material.Material;
		}
	}
	#endregion

	#region Fichero
	/// <summary>
	/// Su nodo "Asset" en el fichero de la escena (DrawPoligonPTW_Controller.ToXML, que LoadMeshMakerFile lee como
	/// AssetSIX_XML y CrearObjeto le devuelve en FromXML): la clase de su script, que el programa del fichero (PBaSix)
	/// guarda con ese ID; al abrir su script, CrearBasixObject ("viniendo de fichero") le pone esa clase.
	/// </summary>
	public override System.Text.StringBuilder ToXML()
	{
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("IDCB", IDClaseBasix);
		return XML.CrearNodoFinal("Asset", XML.XML);
	}

	public override void FromXML(string xml, long AssetID = -1, long IDClaseBasix = -1)
	{
		PTW_XML XML = new PTW_XML(xml);
		this.IDClaseBasix = IDClaseBasix != -1 ? IDClaseBasix : XML.Nodo("IDCB", "", "-1").ToLong();
	}
	#endregion

	/// <summary>
	/// La copia de este asset para el objeto clonado del editor (DrawPoligonPTW_Controller
	/// CrearAssetMeshFromClone): un IDAsset nuevo, la fila NuevoAssetMesh, el tipo, los permisos y el
	/// AssetDB; con ClonarPaths, sus paths clonados. El par original-copia queda en ClonadosData para
	/// recolocar las referencias después (PostClonado).
	/// </summary>
	internal Asset Clone(AssetMesh NuevoAssetMesh, bool ClonarPaths, ref ClonadosPTW ClonadosData)
	{
		Asset copia = new Asset();
		copia.IDAsset = PTW_XML.DameKeyNumerica_SuperFast_Int64();
		copia.AssetMesh = NuevoAssetMesh;
		copia.AssetDB = AssetDB;
		copia.TipoGameObject = TipoGameObject;
		copia.TipoPbObject = TipoPbObject;
		copia.TipoIndexMalla = TipoIndexMalla;
		copia.TipoCarpeta = TipoCarpeta;
		copia.Clonable = Clonable;
		copia.SePuedeEliminar = SePuedeEliminar;
		copia.SepuedeEscalar = SepuedeEscalar;
		copia.SepuedeRotar = SepuedeRotar;
		copia.PuedeTenerLOD = PuedeTenerLOD;
		copia.EsCamara = EsCamara;
		copia.EsEnviroment = EsEnviroment;
		if (ClonarPaths && Paths.Paths != null)
		{
			for (int i = 0; i < Paths.Paths.Count; i++)
			{
				copia.PathsAdd(Paths.Paths[i].Clone(copia, false));
			}
		}
		if (ClonadosData == null) ClonadosData = new ClonadosPTW();
		ClonadosData.Add(new ClonadoDataAsset(ClonadoDataBase.ClonadoDataType.Asset) { Old = this, New = copia });
		return copia;
	}

	/// <summary>Suelta sus enlaces del árbol y de la escena.</summary>
	internal void Dispose()
	{
		SetParent(null);
		for (int i = Hijos.Count - 1; i >= 0; i--)
		{
			Hijos[i].Padre = null;
		}
		Hijos.Clear();
		_DrawPoligonPTW_Controller = null;
		Camara = null;
		CamaraSecundaria = null;
		VirtualCamara = null;
		Rigidbody = null;
	}
}
