/*
 * Defines a path key: a point in the path asset's local space at a percentage along the path, with
 * flow flags (stop, loop, goto, ping-pong, return), motion and tween settings, and an optional
 * camera anchor asset. Position converts between local and world space through the
 * VerticeAnimacion transform, falling back to the asset's VerticeAnimacion_Rojo when that fails.
 * Speed, time and distance to the next key come from Path.Key_Siguiente and are cached once per
 * frame. ToXML and FromXML persist keys under short node names, and Clone reuses that round trip.
 * Equality and sort order depend only on Porcentaje.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PorralCore;
using UnityEngine;

/// <summary>
/// Pairs an animation type with an animation ID; a Null type with ID -1 means nothing is set.
/// </summary>
public class KeyAnimPTW
{
    public TipoAnimacion Tipo =  TipoAnimacion.Null;
    /// <summary>
    /// ID de la animacion en la path de animaciones en el ASSET
    /// </summary>
    public long IDAnimacion = -1;

    public KeyAnimPTW()
    {
    }
}
/// <summary>
/// Keeps at most one entry per TipoAnimacion, as long as entries are added only through the two
/// methods below, since both search before adding.
/// </summary>
public class KeyAnimDefault
{
        /// <summary>
        /// Si el asset es humanoid de tipo personaje y el asset tiene un mocap default
        /// </summary>
        public List<KeyAnimPTW> KeysDefaults= new List<KeyAnimPTW>();

        public float LimiteRun = -1;

        /// <summary>
        /// Updates the ID of an existing entry for this type, or adds a new entry with that ID.
        /// </summary>
        public void SetKeyDefault(TipoAnimacion Tipo, long ID)
        {
                var key = KeysDefaults.Find(q => q.Tipo == Tipo);

                if (key == null)
                {
                        key = new KeyAnimPTW();
                        key.IDAnimacion = ID;
                        key.Tipo = Tipo;
                        KeysDefaults.Add(key);
                        return;
                }

                key.IDAnimacion = ID;
        }

        /// <summary>
        /// Never returns null: a missing type is added with ID 0, so merely reading a default grows
        /// the list.
        /// </summary>
        public KeyAnimPTW DameKeyDefault(TipoAnimacion Tipo)
        {
                var key = KeysDefaults.Find(q => q.Tipo == Tipo);

                if (key == null)
                {
                        key = new KeyAnimPTW();
                        key.IDAnimacion = 0;
                        key.Tipo = Tipo;
                        KeysDefaults.Add(key);
                }
                
                return key;
        }
}


/// <summary>
/// La key es la entidad que tiene la posicion en espacio local del asset
/// </summary>
public class Key:IEquatable<Key>, IComparable<Key>
{
	public long KeyID;
	public  KeyAnimDefault KeyAnimDefault= new KeyAnimDefault();
	public long CamaraAnchorPoint_AssetID = -1;
	public float Duracion = 5;
	public Flotabiliad flotabiliad;
	/// <summary>
	/// -1 until a percentage is assigned.
	/// </summary>
	public float _Porcentaje = -1;
	public float SpeedBipedoCorrection;
	
	/// <summary>
	/// The getter looks the asset up in the current scene by ID on every read; only the ID is
	/// stored.
	/// </summary>
	public Asset CamaraAnchorPoint_Asset
	{
		get => helperPTW.escena.DameAsset(CamaraAnchorPoint_AssetID);
		set => CamaraAnchorPoint_AssetID = value.IDAsset;
	}

	/// <summary>
	/// Any ID other than -1 counts as attached; CamaraAnchor_Deatacht resets it to -1.
	/// </summary>
	public bool IsCamaraAttachtToAnchorPoint
	{
		get { return !CamaraAnchorPoint_AssetID.Equals(-1); }
	}
	private Vector3 _LocalPosition= Vector3.zero;
	public Vector3 LocalPosition3D = Vector3.zero;
	
	/// <summary>
	/// For a non-IK path whose asset is 2D and not a camera, the getter converts the stored screen
	/// percentage back to screen coordinates; otherwise it returns the 3D value. The setter always
	/// updates both forms.
	/// </summary>
	public Vector3 LocalPosition
	{
		get
		{
			if (!this.Path.EsPathIK && Path._Asset.EsCamara == false && Path._Asset.Objeto2D)
			{
				return Vector3Extensions.PercentajeToScreen(_LocalPosition, true);
			}

			return LocalPosition3D;
		}
		set
		{
			_LocalPosition = Vector3Extensions.ScreenToPercentaje(value, true);
			LocalPosition3D = value;
		}
	}
	private Vector3 _PositionReal = Vector3.zero;
	[HideInInspector]
	[PTWXML_NoCopy]
	public PathGameObject Path;
	public bool esSIX;
	public bool Stop;
	private bool _Return = false;
	public bool Loop;
	public bool GotoSIX;
	public long SIXtoGOTO;

	public bool GosubBehaviour = true;


	public int GotoKEY;
	public int Times;

	public int VecesEjecutado;
	public bool PingPong;
	public bool MarcadoEliminar;

	public bool MotionBlur = false;
	public long PathIDToGoto = -1;
	public float MotionDuration;
	public int MotionTimes;
	public int MotionTimesEjecutado = 0;
	public bool MotionEjecutandose = false;
	public EstadosMotionPTW MotionEstado;


	/// <summary>
	/// Static, so this flag is shared by every key.
	/// </summary>
	public  static bool MotionIniciado;
	public bool TweenKey = true;
	public EaseType TweenType = EaseType.EaseInOutSine;

	private string _MotionType = "";

	internal bool FakeKey;
	public bool PegadoalSuelo;
	internal bool visible = true;
	internal bool RecienCreada;
	public bool RotatePath = false;
	public float SensibilidadComenzarGiro = .1f;
	public float ViewRayDistance = 1f;
	public float Distancia = 0;
	public float Tiempo = 0;
	public bool Interpolado =true;


	/// <summary>
	/// World position is the local position multiplied by VerticeAnimacion's local-to-world matrix.
	/// If that throws, VerticeAnimacion is reset to the asset's red vertex and the transform is
	/// retried; if that is not possible, the error is logged and Vector3.zero is returned.
	/// </summary>
	public Vector3 Position
	{
		get
		{
			try
			{
				var wMatrix = (VerticeAnimacion.localToWorldMatrix);
				
				return wMatrix.MultiplyPoint3x4(LocalPosition);
			}
			catch (Exception e)
			{
				if (Path != null && Path.Asset != null && Path.Asset.VerticeAnimacion_Rojo != null)
				{
					VerticeAnimacion = Path.Asset.VerticeAnimacion_Rojo;
					if (VerticeAnimacion != null)
					{
						var wMatrix2 = (VerticeAnimacion.localToWorldMatrix);
				
						return wMatrix2.MultiplyPoint3x4(LocalPosition);
					}
				}
				
				DebugPTW.logError("Error en GET Key.Position: ", e);
				return Vector3.zero;
			}
		}
		set
		{
			try
			{
				// Uses the inverse matrix, so the setter stores the value in the same local space
				// the getter reads from, with the same fallback to the red vertex.
				var wMatrix = (VerticeAnimacion.worldToLocalMatrix);
				
				var val = wMatrix.MultiplyPoint3x4(value);
				LocalPosition = val;
			}
			catch (Exception e)
			{
				if (Path != null && Path.Asset != null && Path.Asset.VerticeAnimacion_Rojo != null)
				{
					VerticeAnimacion = Path.Asset.VerticeAnimacion_Rojo;
					if (VerticeAnimacion != null)
					{
						var wMatrix = (VerticeAnimacion.worldToLocalMatrix);
				
						var val = wMatrix.MultiplyPoint3x4(value);
						LocalPosition = val;
					}
					else
					{
						DebugPTW.logError("Error en Set Key.Position: ", e);
					}
					
				}
				else
				{
					DebugPTW.logError("Error en Set Key.Position: ", e);
				}
				
				DebugPTW.logError("Error en Set Key.Position: ", e);
			}

		}
	}

	[PTWXML_NoCopy]
	public float Porcentaje
	{
		get
		{
			return _Porcentaje;

		}
		set
		{
			// Values are stored after PathGameObject.porcentajeRound with 4, and that stored value
			// is also what Equals and CompareTo use.
			_Porcentaje = PathGameObject.porcentajeRound(value, 4);
		}
	}

	/// <summary>
	/// float.MaxValue marks the speed as not yet computed; the Velocidad getter computes it on
	/// first read.
	/// </summary>
	private float _velocidad = float.MaxValue;

	public void UpdateVelocidadTiempoDistancia()
	{
		// The out targets are the cached fields themselves, so this refreshes the cache for the
		// current frame.
		VelocidadTiempoyDistancia(out _velocidad, out Tiempo, out Distancia);
	}
	public void VelocidadTiempoyDistancia(out float Velocidad, out float Tiempo, out float distancia)
	{
		// Computes at most once per frame; later calls in the same frame return the cached
		// Distancia, Tiempo and speed.
		if (FrameCalculoVelocidadTiempoydistancia != Time.frameCount)
		{
			var sig = Path.Key_Siguiente(Porcentaje);
			if (sig != null)
			{
				distancia = Vector3.Distance(LocalPosition, sig.LocalPosition);
				// Time is the percentage gap times the path duration; for example, this key at
				// 0.2, the next at 0.5 and duracion 10 give Tiempo 3, and a distance of 6 gives
				// Velocidad 2.
				Tiempo = ((sig.Porcentaje - Porcentaje) * Path.duracion);
				Velocidad = distancia / Tiempo;
			}
			else
			{
				// With no following key, as for the last key, distance, time and speed are all 0.
				distancia = 0;
				Tiempo = 0;
				Velocidad = 0;
			}

			Distancia = distancia;
			this.Tiempo = Tiempo;
			// Goes through the Velocidad setter, so _velocidad is updated as well.
			this.Velocidad = Velocidad;
			FrameCalculoVelocidadTiempoydistancia = Time.frameCount;
		}
		else
		{
			distancia = Distancia;
			Tiempo = this.Tiempo;
			Velocidad = _velocidad;
		}
	}

	private int FrameCalculoVelocidadTiempoydistancia = -1;
	public float Velocidad
	{
		get
		{
			if (_velocidad == float.MaxValue)
			{
				VelocidadTiempoyDistancia(out _velocidad, out Tiempo, out Distancia);
			}

			return _velocidad;
		}
		set
		{
			_velocidad = value;
		}
	}

	public bool Return
	{
		get
		{
			return _Return;
		}
		set
		{
			_Return = value;
		}
	}

	public string MotionType
	{
		get
		{
			return _MotionType;
		}

		set
		{
			_MotionType = value;
		}
	}

	/// <summary>
	/// Static default read by the constructor to set PegadoalSuelo on each new key.
	/// </summary>
	public static bool GravityKeyDefault
	{
		get;
		internal set;
	}

	/// <summary>
	/// Path must be non-null and have an Asset, because the constructor reads its GameObject and
	/// VerticeAnimacion_Rojo. Each key gets a fresh ID from helperPTW.DameKeyNumerica.
	/// </summary>
	public Key(PathGameObject Path)
	{
		MotionType = "Locomotion";
		this.Path = Path;
		flotabiliad = new Flotabiliad( Path.GameObject, false, Path);
		VerticeAnimacion = Path.Asset.VerticeAnimacion_Rojo;
		KeyID = helperPTW.DameKeyNumerica();
		PegadoalSuelo = GravityKeyDefault;
	}

	/// <summary>
	/// Copies through an XML round trip, so fields not written by ToXML are not copied. A new KeyID
	/// is then assigned to the copy.
	/// </summary>
	public Key Clone()
	{
		var Copy = new  Key(this.Path);
		Copy.FromXML(this.ToXML().ToString());

		// VerticeAnimacion is not part of the XML, so it is copied by hand to keep the clone on
		// the same transform as its source rather than the constructor's red vertex.
		Copy.VerticeAnimacion = this.VerticeAnimacion;
		Copy.KeyID = helperPTW.DameKeyNumerica();
		return Copy;
	}

	public void ResetGoto()
	{
		VecesEjecutado = 0;
		// A MotionTimes of 0 sets the executed counter to -1; any other value restarts it at
		// MotionTimes.
		if (MotionTimes == 0)
		{
			MotionTimesEjecutado = -1;
		}
		else
		{
			MotionTimesEjecutado = MotionTimes;
		}

		MotionEjecutandose = false;
	}

	internal Transform VerticeAnimacion;

	#region Equals CompareTo

	/// <summary>
	/// Two keys are equal when their percentages are equal, even if they are different objects.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		Key keyObj = obj as Key;
		if (keyObj == null)
		{
			return false;
		}
		else
		{
			return Equals(keyObj);
		}
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public int SortByNameAscending(string name1, string name2)
	{
		return name1.CompareTo(name2);
	}

	/// <summary>
	/// Sorts keys by Porcentaje ascending; a null key sorts before any key.
	/// </summary>
	public int CompareTo(Key comparePart)
	{
		if (comparePart == null)
		{
			return 1;
		}

		else
			return this.Porcentaje.CompareTo(comparePart.Porcentaje);
	}

	public bool Equals(Key other)
	{
		if (other == null)
		{
			return false;
		}

		return (this.Porcentaje.Equals(other.Porcentaje));
	}

	#endregion

	public void CamaraAnchor_Atacht(Asset Asset)
	{
		CamaraAnchorPoint_AssetID =Asset.IDAsset;
	}
	public void CamaraAnchor_Deatacht()
	{
		CamaraAnchorPoint_AssetID = -1;
	}
	public void FromXML_old(StringBuilder nodoKey)
	{
	}
	#region Function_Save_Load

	public void FromXML(string nodoKey  )
	{



		// "0" is the fallback text Nodo returns for a missing node (see the KAD read below), so
		// such input leaves the key unchanged.
		if (nodoKey == "0")
		{
			return;
		}
		var x = new PTW_XML();
		Key lKey = this;
		x.XML = new StringBuilder(nodoKey);
		// Goes through the LocalPosition setter, so both the 2D and 3D positions are filled.
		lKey.LocalPosition = x.XMLtoVector(x.Nodo("m3D", "", "0", true));
		lKey.esSIX = helperPTW.buleano(x.Nodo("eS", "", "0", true));
		lKey.Duracion = helperPTW.ToFloat(x.Nodo("d", "", "0", true), -1);
		lKey.Porcentaje = helperPTW.ToFloat(x.Nodo("p", "", "0", true), -1);
		lKey.Stop = helperPTW.buleano(x.Nodo("S", "", "0", true));
		lKey.Loop = helperPTW.buleano(x.Nodo("L", "", "0", true));
		lKey.GotoKEY = helperPTW.ToINT(x.Nodo("G", "", "0", true));
		lKey.Times = helperPTW.ToINT(x.Nodo("T", "", "0", true));
		lKey.GotoSIX = helperPTW.buleano(x.Nodo("GS", "", "0", true));
		lKey.SIXtoGOTO = helperPTW.ToLong(x.Nodo("SG", "", "0", true));
		lKey.Return = helperPTW.buleano(x.Nodo("R", "", "0", true), false);
		lKey.TweenKey = helperPTW.buleano(x.Nodo("TK", "", "0", true),true);
		lKey.PingPong = helperPTW.buleano(x.Nodo("PP", "", "0", true));
		lKey.TweenType = (EaseType) helperPTW.ToINT(x.Nodo("TT", "", "22", true));

		lKey.visible = helperPTW.buleano(x.Nodo("v", "", "0", true), true);

		// GosubBehaviour and Interpolado fall back to "1" when their node is missing.
		lKey.GosubBehaviour = helperPTW.buleano(x.Nodo("GsB", "", "1", true), false);

		lKey.CamaraAnchorPoint_AssetID = helperPTW.ToLong(x.Nodo("CAID", "", "-1", true));

		lKey.MotionBlur = helperPTW.buleano(x.Nodo("mblur", "", "0", true));
		// These fallbacks are the key's current values, so a missing PAS, SCG, SBC or Rvd node
		// keeps what the constructor or initializer set.
		lKey.PegadoalSuelo = helperPTW.buleano(x.Nodo("PAS", "", PegadoalSuelo.ToString(), true));
		lKey.SensibilidadComenzarGiro =
			helperPTW.ToFloat(x.Nodo("SCG", "", SensibilidadComenzarGiro.ToString(), true), -1);
		lKey.SpeedBipedoCorrection = helperPTW.ToFloat(x.Nodo("SBC", "", SpeedBipedoCorrection.ToString(), true), -1);
		lKey.PathIDToGoto = helperPTW.ToLong(x.Nodo("PIDG", "", "0", true));
		lKey.ViewRayDistance = helperPTW.ToFloat(x.Nodo("Rvd", "", ViewRayDistance.ToString(), true), -1);
		lKey.Interpolado=x.Nodo("int","","1",true).toBool();
		lKey.KeyAnimDefault.FromXML(x.Nodo("KAD", "", "0", true));
	}




	/// <summary>
	/// Metodo guarda la key en en format XML
	/// </summary>
	public StringBuilder ToXML()
	{
		// A fake key saves as an empty builder and leaves nothing behind in the saved path.
		if (FakeKey)
		{
			return new StringBuilder(); 
		}

		var Structura = new PTW_XML();
		StringBuilder XML = Structura.CrearNodo("m3D", LocalPosition);
		XML.Append(Structura.CrearNodo("eS", esSIX));
		XML.Append(Structura.CrearNodo("d", Duracion));
		XML.Append(Structura.CrearNodo("p", Porcentaje));
		XML.Append(Structura.CrearNodo("S", Stop));
		XML.Append(Structura.CrearNodo("L", Loop));
		XML.Append(Structura.CrearNodo("G", GotoKEY));
		XML.Append(Structura.CrearNodo("T", Times));
		XML.Append(Structura.CrearNodo("GS", GotoSIX));
		XML.Append(Structura.CrearNodo("SG", SIXtoGOTO));
		XML.Append(Structura.CrearNodo("R", Return));
		XML.Append(Structura.CrearNodo("TK", TweenKey));
		XML.Append(Structura.CrearNodo("PP", PingPong));
		XML.Append(Structura.CrearNodo("TT", TweenType));
		XML.Append(Structura.CrearNodo("v", visible));
		XML.Append(Structura.CrearNodo("GsB", GosubBehaviour));
		XML.Append(Structura.CrearNodo("CAID", CamaraAnchorPoint_AssetID));
		XML.Append(Structura.CrearNodo("mblur", MotionBlur));
		XML.Append(Structura.CrearNodo("PAS", PegadoalSuelo));
		XML.Append(Structura.CrearNodo("SCG", SensibilidadComenzarGiro));
		XML.Append(Structura.CrearNodo("SBC", SpeedBipedoCorrection));
		XML.Append(Structura.CrearNodo("PIDG", PathIDToGoto));
		XML.Append(Structura.CrearNodo("Rvd", ViewRayDistance));
		XML.Append(Structura.CrearNodo("int", Interpolado));
		XML.Append(Structura.CrearNodo("KAD", KeyAnimDefault.ToXML()));
		
		// Node names here must match the ones read in FromXML; all of them are wrapped in a "Key"
		// node.
		return Structura.CrearNodo_sinGuardar("Key", XML);
	}
	
	internal int Index()
	{
		// The index is found by percentage, so it depends on the key's Porcentaje matching its
		// place in the path.
		return Path.DameKeyIndex(Porcentaje, null);
	
	}
	


	#endregion
}
