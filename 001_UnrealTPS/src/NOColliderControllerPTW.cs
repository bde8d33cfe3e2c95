/*
 * Holds one mesh's physics, visibility, fracture and dissolve-effect settings, and saves and loads
 * them as a compact bit string through PropiedadesStringZeroOne. The dissolve flags reach each
 * ColliderControllerPTW in CC through ActivarShaderDisolve, either when a dissolve property
 * changes or when UpdateDisolverEstado forces it. The type property and IsGameFolder are linked,
 * so a folder always ends up with type Carpeta. Derived flags such as ActivarFisica and
 * CrearExplosion combine the stored switches with the internal TipoControllerPlayer.
 * NOColliderControllerPTW has no members.
 */
using UnityEngine;
using PorralCore;
using System.Collections.Generic;
using System;
using VolumetricFogAndMist;
public class NOColliderControllerPTW :MonoBehaviour{
	
}
[Serializable]
	public class PropiedadesAssetMesh
	{
	private List<ColliderControllerPTW> _CC;
	public List<ColliderControllerPTW> CC//Los mesh duplicados tampoco se meten aqui(Aunque en 3D max no entran por que estan Detached)
		{							//Asignado en J_CM3D_UpdatePropiedadesFisica
			get{return _CC;}
			set{_CC=value;
			 ActivarShaderDisolve(_EnableDisolverFX,_InvertDisolverFX,false);
			}
		}
		/// <summary>
		/// Filled through AddMeshDeformer and walked in order by UpdateMeshdDeformers.
		/// </summary>
		public List<MeshDeformer> MDs= new List<MeshDeformer>();	//Nombre peor imposible!!(MeshDeformers)
		public bool Visible=true;
		public bool EnabledToModify=true;		//estan por que es posible que se este llamando directamente de los meshdeformer ej:put_Front_UV
		/// <summary>
		/// Read and written only through EsCarpeta_OLD, which is the first bit of the serialized
		/// string.
		/// </summary>
		private bool _EsCarpeta;//Lo usare, para saber cuando una carpeta esta cargada, y en la importacion, distinguirla de un mesh, por eso no lo declaro public
		public bool EsCarpeta_OLD//La carpeta no tiene colliders
		{
			get{return _EsCarpeta;}
			set{_EsCarpeta=value;}
		}
		public bool VisibleInSix=false;//Para la version 100.182023, crearia un bool para los mesh de los personajes (Cabello, ropa, gafas) Anteriormente se usaban como propiedades de instancias
		public bool Link;//Importante!!!necesitamos tener en cuenta el LINK (No hace falta clase, la implementacion se realiza en J_CM3D_UsarLinkPropiedades)
		public bool FisicaActiva=true;//Si esta desaactivado este collider, no hay que perder el tiempo haciendo comprobaciones de cambios de material
		public byte PhysicsMaterialIndex;//Codificado en J_IndexToPhysicsMaterial
		public bool EsSuelo;			//Codificado en J_IndexToBoolSuelo
		private float _masa;			//Codificado en J_guaradarPropietiesCC 
		private string _PropiedadesStringZeroOne;
		/// <summary>
		/// Public backing field, so writing it directly skips both the change warning and the
		/// Carpeta folder side effect in the property setter.
		/// </summary>
		public TipodeMayaMeshMaker _TipodeMayaMeshMaker=TipodeMayaMeshMaker.nulo;//Codificado en J_TipodeMayaMeshMaker
		public TipodeMayaMeshMaker TipodeMayaMeshMaker
		{
			get { return _TipodeMayaMeshMaker; }
			set
			{
				const TipodeMayaMeshMaker TipMaker=TipodeMayaMeshMaker.Player;
					// Logs only when a type that is already set (not nulo) changes to a different
					// one, unless the new value is Player, and the value is assigned anyway. For
					// example, Asset to Rokuro logs, nulo to Asset is silent, and Asset to Player
					// is silent.
					if(value!=TipMaker && _TipodeMayaMeshMaker!=TipodeMayaMeshMaker.nulo && _TipodeMayaMeshMaker!=value)
					{DebugPTW.LogError("Se esta cambiando el _TipodeMayaMeshMaker!!!"+_TipodeMayaMeshMaker.ToString()+" -> "+value.ToString());}
				_TipodeMayaMeshMaker = value;
				// Only Carpeta has an effect. It writes the _IsGameFolder field rather than the
				// property, so it does not call back into the IsGameFolder setter.
				switch (_TipodeMayaMeshMaker)
				{
					case TipodeMayaMeshMaker.Player:				break;
					case TipodeMayaMeshMaker.nulo:				break;
					case TipodeMayaMeshMaker.DisolverUnico:		break;
					case TipodeMayaMeshMaker.Enviroment:		break;
					case TipodeMayaMeshMaker.Luz:				break;
					case TipodeMayaMeshMaker.CotaLaser:			break;
					case TipodeMayaMeshMaker.PlanodeCorte:		break;
					case TipodeMayaMeshMaker.PostPro:			break;
					case TipodeMayaMeshMaker.JesusController:	break;
					case TipodeMayaMeshMaker.AcornController:	break;
					case TipodeMayaMeshMaker.Sonido:			break;
					case TipodeMayaMeshMaker.Camara:			break;
					case TipodeMayaMeshMaker.Carpeta:
						{
							//No tiene sentido que la carpeta sea fisica
							_IsGameFolder=true;
						}break;

					case TipodeMayaMeshMaker.Pb_object:			break;
					case TipodeMayaMeshMaker.MeshPaintUV:		break;
					case TipodeMayaMeshMaker.Asset:				break;
					case TipodeMayaMeshMaker.Rokuro:			break;
					case TipodeMayaMeshMaker.ShapeBoolean:		break;
					case TipodeMayaMeshMaker.Road_SplineArray:	break;
					case TipodeMayaMeshMaker.WallSphere:		break;
					case TipodeMayaMeshMaker.Water:				break;
					default:									break;
				}
			}
		}
		public float Masa {
			get { return _masa; }
			set { _masa = value; }
		}
	public bool _IsGameFolder;
	public bool IsGameFolder//Es parte de la jerarquia del juego
		{
			get{return _IsGameFolder;}
			set{_IsGameFolder=value;
				// Setting true forces the type to Carpeta through the property, whose setter sets
				// _IsGameFolder again through the field, so there is no loop. If another type was
				// already set, this logs the change warning. Setting false leaves the type as it
				// is.
				if(value && TipodeMayaMeshMaker!=TipodeMayaMeshMaker.Carpeta)
				{TipodeMayaMeshMaker=TipodeMayaMeshMaker.Carpeta;}//Para no olvidarme de poner carpeta a las que ploy las importe del mismo juego
			}
		}
		public bool VisibleGizmo=true;//Para ignorar su visibilidad/IsGameFolder (En vez de crear otro bool para esto)
		public bool ActivarFisica_AlEmpezar;
		public bool ActivarFisica_PlayerCollision;	
		public bool ActivarFisica_Shot=true;
		public bool ActivarFisica_VehicleCollide;//Meshes pequeños, cuando pasa el coche a gran velocidad <- es pbjetos que rompen el coche
		public bool Explosion_Bullet;
		public bool Explosion_CarCollision;
		public bool ActivarFisica_ProximidadVehicle;//Mallas pequeñas, cunaod esta cerca de velocidad, que se fijan a la velocidad
	
		public bool VisibleGizmo3D=true;//Por defecto es valor VisibleGizmo
	
		public bool ActivarFisica_deLosHijos=true;
	    public QueHermanosType QueHermanos=QueHermanosType.DebajoJerarquia;
		public bool ActivarFisica_Hermanos;//Si los hijos tienen esta propiedad, executara las fisica atras suyo, de los hermanos
	
		public bool IgnorarFisica_delPadre;
		public bool IgnorarFisica_delPadre_peroPasarAHijos=true;//estes esta ok..
	
		/// <summary>
		/// Not copied by Clone and not serialized. Every derived physics, explosion and life flag
		/// below depends on it.
		/// </summary>
		internal TipoControllerPlayer TipoControllerPlayer;//NO PORNER A PUBLIC (Para no confundri con Test_PlayerController)
	
		public bool RayfireEnabled=true;
		/// <summary>
		/// Serialized as a single byte, so values above 255 wrap: 300 is saved as 44.
		/// </summary>
		public int NumeroFragmentos=15;
		public int DepthFragments=1;//0 No interno
		public bool GPUInstancing=true;

		private bool _EnableDisolverFX;
	public bool EnableDisolverFX
	{
		get{return _EnableDisolverFX;}
		// ActivarShaderDisolve runs before the field is stored, so its change check compares
		// against the old value. The field is stored even when ActivarShaderDisolve skipped the
		// colliders.
		set{ActivarShaderDisolve(value,InvertDisolverFX);
			_EnableDisolverFX=value;
		}
	}
	public bool _InvertDisolverFX;
	public bool InvertDisolverFX
	{
		get{return _InvertDisolverFX;}
		// Same order as EnableDisolverFX: the current enable flag goes along with the new invert
		// value, and the change check compares against the old invert value.
		set{ActivarShaderDisolve(_EnableDisolverFX,value);
			_InvertDisolverFX=value;
		}
	}
		/// <summary>
		/// Copies through the property setters. The clone's CC is still null, so the dissolve
		/// setters only store their fields. TipodeMayaMeshMaker is set before IsGameFolder,
		/// starting from nulo, so no warning is logged. CC, TipoControllerPlayer and the
		/// MeshDeformer list are not copied, and the clone starts with an empty MDs.
		/// </summary>
		public PropiedadesAssetMesh Clone()//Usado arriba en Mesh_AlJugarSacarValoresCopiarEnCSV
		{										//Duplica <PropiedadesAssetMesh> por cada instancia
			var clone = new PropiedadesAssetMesh
			{ EsCarpeta_OLD = this.EsCarpeta_OLD,
				Visible = Visible,
				EnabledToModify = this.EnabledToModify,
				Link = this.Link,
				VisibleInSix = this.VisibleInSix,
				FisicaActiva=this.FisicaActiva,
				EsSuelo = this.EsSuelo,
				PhysicsMaterialIndex = this.PhysicsMaterialIndex,
				Masa = this.Masa,
				ActivarFisica_AlEmpezar = this.ActivarFisica_AlEmpezar,
				ActivarFisica_Shot = this.ActivarFisica_Shot,
				ActivarFisica_PlayerCollision = this.ActivarFisica_PlayerCollision,
				ActivarFisica_VehicleCollide = this.ActivarFisica_VehicleCollide,
				Explosion_Bullet = Explosion_Bullet,
				Explosion_CarCollision = Explosion_CarCollision,
				ActivarFisica_ProximidadVehicle = this.ActivarFisica_ProximidadVehicle,
				TipodeMayaMeshMaker=this.TipodeMayaMeshMaker,
				IsGameFolder=this.IsGameFolder,
				VisibleGizmo=this.VisibleGizmo,
				ActivarFisica_deLosHijos=this.ActivarFisica_deLosHijos,
				ActivarFisica_Hermanos=this.ActivarFisica_Hermanos,
				QueHermanos=this.QueHermanos,
				IgnorarFisica_delPadre=IgnorarFisica_delPadre,
				IgnorarFisica_delPadre_peroPasarAHijos=this.IgnorarFisica_delPadre_peroPasarAHijos,
				RayfireEnabled=this.RayfireEnabled,
				NumeroFragmentos=NumeroFragmentos,
				DepthFragments=DepthFragments,
				EnableDisolverFX=this.EnableDisolverFX,
				InvertDisolverFX=InvertDisolverFX,
				VisibleGizmo3D=VisibleGizmo3D,
				GPUInstancing=GPUInstancing
				
			};
			return clone;
		}
	public string PropiedadesStringZeroOne//Ahora podemos depurar codigo!!!*********************
		{
			get
			{
				// The setter below reads in exactly this write order, so inserting or reordering a
				// write shifts every later field in strings already saved. Booleans take one bit,
				// Masa is a 32-bit float, and PhysicsMaterialIndex, QueHermanos, NumeroFragmentos
				// and DepthFragments take one byte each.
				var BitWrite=new BitArrayWritePTW();			
				BitWrite.Write(EsCarpeta_OLD);//Importante no tocar!!!!
				BitWrite.Write(Visible);		//Importante no tocar!!!!
				BitWrite.Write(EnabledToModify);			//Importate no tocar!
				BitWrite.Write(Link);
				BitWrite.Write(VisibleInSix);
				BitWrite.Write(FisicaActiva);
				BitWrite.Write(EsSuelo);
				BitWrite.WriteFloat_32(Masa);
				BitWrite.Write(ActivarFisica_AlEmpezar);
				BitWrite.Write(ActivarFisica_Shot);//LAS FISICAS SE REINICIAN AL CAMBIAR DE ESCENA..
				BitWrite.Write(ActivarFisica_PlayerCollision);
				BitWrite.Write(ActivarFisica_VehicleCollide);
				BitWrite.Write(Explosion_Bullet);
				BitWrite.Write(Explosion_CarCollision);
				BitWrite.WriteByte(PhysicsMaterialIndex);
				BitWrite.Write(ActivarFisica_ProximidadVehicle);
				BitWrite.Write(IsGameFolder);
				BitWrite.Write(VisibleGizmo);
				BitWrite.Write(ActivarFisica_deLosHijos);
				BitWrite.Write(ActivarFisica_Hermanos);
				BitWrite.WriteByte((byte) QueHermanos);
				BitWrite.Write(IgnorarFisica_delPadre);
				BitWrite.Write(IgnorarFisica_delPadre_peroPasarAHijos);
				BitWrite.Write(RayfireEnabled);
				BitWrite.WriteByte((byte)NumeroFragmentos);
				BitWrite.WriteByte((byte)DepthFragments);
				// Writes the dissolve fields directly, while the setter restores them through the
				// properties.
				BitWrite.Write(_EnableDisolverFX);
				BitWrite.Write(_InvertDisolverFX);
				BitWrite.Write(VisibleGizmo3D);
				BitWrite.Write(GPUInstancing);
				// The string is always rebuilt from the current fields and never taken from
				// _PropiedadesStringZeroOne.
				return BitWrite.ToString();
			}
			set
			{
				// "-1" leaves every field unchanged.
				if(value=="-1"){return;}
				_PropiedadesStringZeroOne=value;
				var BitRead=new BitArrayReadPTW(_PropiedadesStringZeroOne);
				EsCarpeta_OLD=BitRead.Read();
				Visible=BitRead.Read();
				EnabledToModify=BitRead.Read();//Es el bit#3, No me puede fallar..(Creo que no)
				Link=BitRead.Read();
				VisibleInSix=BitRead.Read();
				FisicaActiva=BitRead.Read();
				EsSuelo=BitRead.Read();
				Masa=BitRead.ReadFloatNumber_32();
				// Any mass below 0.0001, including zero or a negative value, becomes 1. For
				// example, a stored 0 reads back as 1.
				if(Masa<0.0001f){Masa=1f;}//Asignando 1f único que sale
				ActivarFisica_AlEmpezar=BitRead.Read();
				ActivarFisica_Shot=BitRead.Read(false);
				ActivarFisica_PlayerCollision=BitRead.Read();
				ActivarFisica_VehicleCollide=BitRead.Read();
				Explosion_Bullet=BitRead.Read();
				Explosion_CarCollision=BitRead.Read();
				PhysicsMaterialIndex=BitRead.ReadByteNumber();			
				ActivarFisica_ProximidadVehicle=BitRead.Read();				
				// Goes through the property, so true also forces type Carpeta and can log the
				// change warning if another type was read first.
				IsGameFolder=BitRead.Read();
				VisibleGizmo=BitRead.Read(true);
				ActivarFisica_deLosHijos=BitRead.Read(true);
				ActivarFisica_Hermanos=BitRead.Read();
				// Casts the raw byte to QueHermanosType without checking its range.
				QueHermanos=(QueHermanosType)BitRead.ReadByteNumber();
				IgnorarFisica_delPadre=BitRead.Read();
				IgnorarFisica_delPadre_peroPasarAHijos=BitRead.Read();
				RayfireEnabled=BitRead.Read(true);
				NumeroFragmentos=BitRead.ReadByteNumber(15);
				DepthFragments=BitRead.ReadByteNumber(1);
				// Runs ActivarShaderDisolve. While HelperCache.CargandoFichero is true, the
				// colliders are left untouched and only the fields are stored;
				// UpdateDisolverEstado can later push the values.
				EnableDisolverFX=BitRead.Read();
				InvertDisolverFX=BitRead.Read(true);
				VisibleGizmo3D=BitRead.Read(true);
				GPUInstancing=BitRead.Read();
				0f.ToString();//Comparar flotantes
			}
		}
		/// <summary>
		/// Unlike ActivarFisica, this does not count ActivarFisica_Shot for Avion or Helicoptero
		/// players. For example, an Avion with only ActivarFisica_Shot set gives ActivarFisica true
		/// but UpdateFisica false.
		/// </summary>
		public bool UpdateFisica{get{return (
				ActivarFisica_AlEmpezar
				|| (TipoControllerPlayer==TipoControllerPlayer.Nulo && ActivarFisica_PlayerCollision)
				|| (TipoControllerPlayer==TipoControllerPlayer.Nulo && ActivarFisica_Shot)
				|| ((TipoControllerPlayer==TipoControllerPlayer.Coche || TipoControllerPlayer==TipoControllerPlayer.Avion) && ActivarFisica_VehicleCollide)
				);}}
		public bool ActivarFisica{
			get{return (
				ActivarFisica_AlEmpezar
				|| (TipoControllerPlayer==TipoControllerPlayer.Nulo && ActivarFisica_PlayerCollision)
				|| ((TipoControllerPlayer==TipoControllerPlayer.Nulo ||TipoControllerPlayer==TipoControllerPlayer.Avion || TipoControllerPlayer== TipoControllerPlayer.Helicoptero) && ActivarFisica_Shot)
				|| ((TipoControllerPlayer==TipoControllerPlayer.Coche || TipoControllerPlayer==TipoControllerPlayer.Avion) && ActivarFisica_VehicleCollide)
				);
			}
		}
		/// <summary>
		/// Bullet explosions count with no player controller or with an Avion or Helicoptero.
		/// Car-collision explosions count for any vehicle, including Helicoptero.
		/// </summary>
		public bool CrearExplosion{get
			{return 
			(
				((TipoControllerPlayer==TipoControllerPlayer.Nulo || PlayerControllerEsVehiculoConDisparos) && Explosion_Bullet) || (PlayerControllerEsVehiculo && Explosion_CarCollision)
			);
			}
		}
		/// <summary>
		/// True for a non-floor mesh with Explosion_Bullet, or for any floor unless the player is
		/// Coche. For example, EsSuelo true with Coche gives false, and EsSuelo false without
		/// Explosion_Bullet gives false.
		/// </summary>
		public bool UpdateVida{get{return (Explosion_Bullet && !EsSuelo) || (EsSuelo && TipoControllerPlayer!=TipoControllerPlayer.Coche);}}
		public bool PlayerControllerEsVehiculo{get{return TipoControllerPlayer==TipoControllerPlayer.Coche || TipoControllerPlayer==TipoControllerPlayer.Avion || TipoControllerPlayer==TipoControllerPlayer.Helicoptero;}}
		public bool PlayerControllerEsVehiculoConDisparos{get{return TipoControllerPlayer==TipoControllerPlayer.Avion || TipoControllerPlayer==TipoControllerPlayer.Helicoptero;}}
		/// <summary>
		/// True only for Asset, Rokuro and Pb_object types.
		/// </summary>
		public bool EsDetructible{get{return TipodeMayaMeshMaker==TipodeMayaMeshMaker.Asset || TipodeMayaMeshMaker==TipodeMayaMeshMaker.Rokuro || TipodeMayaMeshMaker== TipodeMayaMeshMaker.Pb_object;}}
		public void AddMeshDeformer(MeshDeformer MD)
		{
			MDs.AddIfnoExist(MD);
		}
		public void UpdateMeshdDeformers(bool CargandoEscena)//Como en J_ActivarDesactivarMeshsLoad
		{
			// The count is cached, so MeshDeformers added during the loop are not visited, and
			// removing one would run the index past the end.
			var CountMDs=MDs.Count;
			for (int mdx = 0; mdx < CountMDs; mdx++)
			{
				MDs[mdx].UpdatePropiedadesAssetMesh(CargandoEscena);
			}
		}
	public void UpdateDisolverEstado()//Cambiando de Scenario en el updatedisolverStateofAllColliders podriamos cambair el shader
	{
		// obligar=true skips both the change check and the file-loading check, so the current
		// flags are re-sent to every collider.
		ActivarShaderDisolve(_EnableDisolverFX,_InvertDisolverFX,true);
	}
	public void ActivarShaderDisolve(bool value,bool Invert,bool obligar=false)
	{
		// Acts only when either flag differs from the stored one, or when forced. For example,
		// with enable stored as false and a call with (true,false) while not loading and three
		// colliders in CC, each collider receives (true,false,HelperCache.DisolveShaderType).
		if((value!=_EnableDisolverFX || !(Invert==_InvertDisolverFX)) || obligar)
		{
			// While a file is loading, only a forced call reaches the colliders.
			if(obligar || !HelperCache.CargandoFichero)
			{
			if(CC!=null)
				{
					var CCCount=CC.Count;
					for (int iIDCC = 0; iIDCC < CCCount; iIDCC++)
					{
						// The fields are written only inside the loop, so when CC is null or empty
						// this method leaves them unchanged.
						_EnableDisolverFX=value;
						 _InvertDisolverFX=Invert;
						 CC[iIDCC].ActivarShaderDisolve(_EnableDisolverFX,_InvertDisolverFX,HelperCache.DisolveShaderType);//(Para futuras optimizaicones->No hacerse el misio!!Dejando en paz shader)
					}
				}
			}
		}
	}
	/// <summary>
	/// Points every collider back at this instance. Nothing happens when CC is null.
	/// </summary>
	public void AsociarPropiedadAColliders()//Cuando se carga un nuevo tipo de escena le asigna nueva propiedad a los colliders
	{
		if(CC!=null)
				{
					var ccs = CC.Count; for (int cci = 0; cci < ccs; cci++){
						CC[cci].PropiedadesAssetMesh=this;}
				}
	}
	}
