/*
 * Holds the editor's shared static state and references to its controllers, and offers helpers
 * used across the editor: value parsing and Base64 encoding, XML loading of asset lists and
 * transforms, instancing of prefab and bundle objects with one-time collider and LOD setup,
 * quality settings, and dissolve-material bookkeeping. Many members forward to HelperCache or
 * dereference CintaMain_MeshEditor, so that field must be assigned before they are used. Scene
 * lifetime runs through escenaMM: assigning a different scene closes the old one, and CloseEscena
 * frees the materials registered for that scene. Asset lists go from XML to AssetMMLoad objects
 * and then to a flattened list. Bundle objects are prepared once per ObjetosBundle before they are
 * cloned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using I2.Loc;
using MeshMakerPTW;
using MovementEffects;
using PorralCore;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class helperPTW
{
	
	public static string ProgramVersion = "";
	
	
	public static Canvas2DSIX Canvas2DSIX;
/// <summary>
/// Stored in HelperCache, so other code that reads HelperCache sees the same player as code that
/// uses this property.
/// </summary>
public static PlayerTransformsUtiles PlayerActivo { get { return HelperCache.PlayerActivo; } set { HelperCache.PlayerActivo = value; } }

	public static SIX2D_EditorController SIX2D_EditorController;
	internal static PanelOpcionesModoAutoPlayController PanelOpcionesModoAutoPlayController;
	public static Texture2D _TexturaTemporalJPG;

	
	public static CameraFade CameraFade;
	public static  List<Material2Disolve> MaterialesDisolve = new List<Material2Disolve>();
	public static EditTrakerPTWController EditTrakerPTWController;
	public static FilePicker_UI FilePicker_UI;

	/// <summary>
	/// Set by the CalidadGrafica setter, one value per quality level from 0 to 5.
	/// </summary>
	private static float _calidadgraficaporcentaje = 0.85f;

	public static Texture2D _TexturaTemporalPNG;
	
	public static MaterialesyShadersController MaterialesyShadersController;
	public static TipoCarpetas TipoCarpetas;
	public static  List<PropiedadesAssets> PropiedadesAssets;
	public static FormularioPropiedadesController FormularioPropiedadesController;
	public static PanelColorAmbienteController PanelColorAmbienteController;
	public static GameObject ToolTipBlackGameObject;
	
	public static  List<PathBarController> PathBarController_Activos = new List<PathBarController>();

	internal static bool PanningCamera;
	internal static bool RotandoCamara;

	/// <summary>
	/// A lazily created shared texture. The getter makes a 4x4 DXT1 (no alpha) placeholder on first
	/// use. The setter destroys the texture it held before taking the new one, so this helper owns
	/// whatever is assigned and callers must not destroy it themselves.
	/// </summary>
	public static Texture2D TexturaTemporalJPG
	{
		get
		{
			if (_TexturaTemporalJPG == null) { _TexturaTemporalJPG = new Texture2D(4, 4, TextureFormat.DXT1, false); }
			return _TexturaTemporalJPG;
		}
		set {
			if (_TexturaTemporalJPG != null)
			{
				_TexturaTemporalJPG.Destruir();
			}
			_TexturaTemporalJPG = value;
		}
	}

	private static string URLLogin;
	public static HttpwebrequestPTW HttpRequest;
	public static CintaMain_MeshEditor CintaMain_MeshEditor;
	public static CintaMain CintaMain;

	
	/// <summary>
	/// Builds a "MM:SS:xx" string. The duration is first cut to whole milliseconds. Minutes come
	/// from the remainder after whole hours, so hours never show. For example, 83.5 s gives 83500
	/// ms, 1 minute, 23 seconds and a last field of 83500 % 100 = 0, so "01:23:00".
	/// </summary>
	internal static string Segundos2Tiempo(float duracion)
	{
		float milisegundos = (int)(duracion * 1000);
		float horas = milisegundos / 3600000;
		float minutos = (milisegundos % 3600000) / 60000;
		float segundos = (milisegundos % 60000) / 1000;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)minutos, (int)segundos, (int)(milisegundos % 100));
	}

	/// <summary>
	/// Packs the colours as four bytes each in r, g, b, a order, so n colours give 4n bytes.
	/// BytesArrayToColor32 reads the same layout back.
	/// </summary>
	public static byte[] Color32ToBytesArray(Color32[] colorArray) {
		byte[] buffer = new byte[colorArray.Length * 4];
		int counter = 0; //index counter
		for(int i = 0; i < colorArray.Length; i++){
			buffer[counter] = colorArray[i].r;
			buffer[counter+1] = colorArray[i].g;
			buffer[counter+2] = colorArray[i].b;
			buffer[counter+3] = colorArray[i].a;
			counter += 4;
		}
		return buffer;
	}

	internal static AudioClip DameSonidoTienda(string iDAssetDB)
	{
		return escena.BanconSoundsTienda.DameSonido(iDAssetDB);
	}
	
	/// <summary>
	/// Inverse of Color32ToBytesArray. The input length must be a multiple of four, because each
	/// step reads four bytes starting at i.
	/// </summary>
	public static Color32[] BytesArrayToColor32(byte[] byteArray){
        Color32[] colorArray = new Color32[byteArray.Length/4];
        for(int i = 0; i < byteArray.Length; i+=4){
			Color32 tempColor = new Color32(byteArray[i],byteArray[i+1],byteArray[i+2],byteArray[i+3]);
			colorArray[i/4] = tempColor;
		}
		return colorArray;
    }
	
	/// <summary>
	/// The pivot is Vector2.zero (bottom-left) and pixelsPerUnit is 1, so one sprite unit equals
	/// one texture pixel. A null texture gives a null sprite.
	/// </summary>
	internal static Sprite texture2sprite(Texture2D Textura)
	{
		if (Textura != null)
		{
			return Sprite.Create(Textura, new Rect(0, 0, Textura.width, Textura.height), Vector2.zero, 1f);
		}
		return null;
	}

	public static void StartCicloUpdateToolTipBack(bool obligar)
	{
		ToolTipBlack.StartCicloUpdate(obligar);
	}
	
	/// <summary>
	/// Destroys both shared textures directly and bypasses the property setters, so the private
	/// fields still hold the destroyed objects afterwards.
	/// </summary>
	public static void TexturasTemporales_Destruir()
	{
		_TexturaTemporalJPG.Destruir();
		_TexturaTemporalPNG.Destruir();
	}

	/// <summary>
	/// Same scheme as TexturaTemporalJPG, but the placeholder is DXT5 so that it can carry alpha.
	/// </summary>
	public static Texture2D TexturaTemporalPNG
	{
		get {		
			if (_TexturaTemporalPNG == null) { _TexturaTemporalPNG = new Texture2D(4, 4, TextureFormat.DXT5, false); }
			return _TexturaTemporalPNG;
		}
		set {
			if (_TexturaTemporalPNG != null)
			{
				_TexturaTemporalPNG.Destruir();
			}
			_TexturaTemporalPNG.Destruir();
			_TexturaTemporalPNG = value;
		}
	}

	/// <summary>
	/// Rebuilds the layer list only when the camera tab is the one on show, then makes the camera's
	/// polygon controller the active one for editing.
	/// </summary>
	public static void SeleccionarCamara(CinemachinePTW Camara)
	{
		if (CintaMain_MeshEditor.TabLayerSeleccionada == PanelOpcionesLayerController.TablayerSeleccionada._Cam) {CintaMain_MeshEditor.RefreshLayers();}
		CintaMain_MeshEditor.DrawPoligonPTW_Activo = Camara.Asset.DrawPoligonPTW_Controller;
	}
	

	/// <summary>
	/// Sets position and rotation, then clears the local Euler angles and applies the world
	/// rotation again. The transform therefore ends with exactly the given world rotation.
	/// </summary>
	internal static void SetAvatarPosition(Vector3 position, Quaternion rotation)
	{
		HelperNetWork.MiAvatarTransform.SetPositionAndRotation(position, rotation);
		HelperNetWork.MiAvatarTransform.transform.localEulerAngles = Vector3.zero;
		HelperNetWork.MiAvatarTransform.transform.rotation = rotation;
	}
	
	/// <summary>
	/// Only acts when the editor camera carries a third-person controller. The controller is then
	/// pointed at the avatar's transform and its PlayerTransformsUtiles (inactive children
	/// included). Any exception is logged, not thrown.
	/// </summary>
	internal static void SetAvatarFollow(AvatarBaseController avatar)
	{
		try
		{
			var IstpcPTW = CintaMain_MeshEditor.Camara.GetComponent<PlayerControllerThirdPersonPTW>();
			if (IstpcPTW != null)
			{
				IstpcPTW.PlayerTransformsUtiles = avatar.GetComponentInChildren<PlayerTransformsUtiles>(true);
				IstpcPTW.Target = avatar.transform;
			}	
		}
		catch (Exception ex)
		{
			DebugPTW.logError("Error en SetAvatarFollow: " + ex.Message);
		}
	}


	internal static bool DragCursorGeneral
	{
		get { return HelperCache.DragCursorGeneral; }
		set { HelperCache.DragCursorGeneral = value; }
	}

	/// <summary>
	/// Reading returns Unity's current quality level. Writing applies the level with expensive
	/// changes enabled and stores it in HelperCache. Levels 0 to 4 cap the frame rate at 60, and
	/// level 5 sets 10000. Values outside 0 to 5 leave the previous percentage and frame rate
	/// unchanged. The sky's camera quality and the paths are refreshed after every write.
	/// </summary>
	public static int CalidadGrafica
	{
		get { return QualitySettings.GetQualityLevel(); }
		set {
			QualitySettings.SetQualityLevel(value, true);
			HelperCache.CalidadGrafica = value;
			switch (value)
			{
				case 0:
					_calidadgraficaporcentaje = 0.25f;
					Application.targetFrameRate = 60;
					break;
				case 1:
					_calidadgraficaporcentaje = 0.45f;
					Application.targetFrameRate = 60;
					break;
				case 2:
					_calidadgraficaporcentaje = 0.45f;
					Application.targetFrameRate = 60;
					break;
				case 3:
					_calidadgraficaporcentaje = 0.5f;
					Application.targetFrameRate = 60;
					break;
				case 4:
					_calidadgraficaporcentaje = 0.65f;
					Application.targetFrameRate = 60;
					break;
				case 5:
					_calidadgraficaporcentaje = 1f;
					Application.targetFrameRate = 10000;
					break;
			}
			EnviromentPTW.Cielo.AurasCamaeraQualitySetting_Update();
			Refresh();
		}
	}

	internal static void UpdateKeysNaranjasSeleccionadas()
	{
		FormularioPropiedadesController.UpdateKeysNaranjasSeleccionadas();
		
	}
	
	public static void SetCursor(CursoresType tipo)
	{
		CintaMain_MeshEditor.MaterialesyShaders.SetCursor(tipo);
	}

	/// <summary>
	/// Finds the dirt texture's position by name in the controller's DirtTextures list. A null
	/// texture or a name that is not in the list gives -1.
	/// </summary>
	internal static int DameDirtyTextureInt(Texture dirtyTexture)
	{
		if (dirtyTexture != null) 
			{
				var Name = dirtyTexture.name;
				return CintaMain_MeshEditor.MaterialesyShaders.DirtTextures.FindIndex(q => q.name == Name);	
			}
			else
			{
				return -1;
			}
	}

	/// <summary>
	/// Appends the asset ID between &lt;n&gt; tags. For example, ("Silla", 42) gives
	/// "Silla_&lt;n&gt;42&lt;/n&gt;".
	/// </summary>
	internal static string NombreAssetEscena(string value, long iDAsset)
	{
		return value + "_<n>" + iDAsset.ToString() + "</n>";
	}

	internal static string NombreAssetEscenaSinID(string value)
	{
		return HelperCache.NombreAssetEscenaSinID(value);
	}

	/// <summary>
	/// Looks up the dirt texture by index in the same list that DameDirtyTextureInt searches. Only
	/// positive indexes return a texture; zero and negatives return null.
	/// </summary>
	internal static Texture DameDirtyTexture(int dirtyTexture)
	{
		if (dirtyTexture > 0)
		{
			return CintaMain_MeshEditor.MaterialesyShaders.DirtTextures[dirtyTexture];
		}
		else
			{
				return null;
			}		
		
	}
	public static bool isZooming { get; internal set; }

	/// <summary>
	/// Looks up the property by type in PropiedadesAssets. If the type is not there, magenta is
	/// returned instead of failing.
	/// </summary>
	internal static Color PropiedadSubkey_Color(TipoPropiedadObjeto tipoPropiedad)
	{
		PropiedadesAssets propiedad = PropiedadesAssets.Find(e => e.TipoPropiedad == tipoPropiedad);
		if (propiedad == null)
		{
			return Color.magenta;
		}
		return propiedad.ColorPropiedad;
	}

	/// <summary>
	/// Same lookup as PropiedadSubkey_Color. If the type is not found, a translated placeholder
	/// name is returned.
	/// </summary>
	internal static string PropiedadSubkey_Nombre(TipoPropiedadObjeto tipoPropiedad)
	{
		PropiedadesAssets propiedad = PropiedadesAssets.Find(e => e.TipoPropiedad == tipoPropiedad);
		if (propiedad == null)
		{
			return Traducir("Unknow Propiertie");
		}
		return propiedad.Nombre;
	}
	
	/// <summary>
	/// Deselects every object so that selection highlights do not appear in the picture.
	/// </summary>
	internal static void AntesHacerFoto()
	{
		CintaMain_MeshEditor.DesseleccionarTodoslosObjetos();
	}



	public static Camera Cameramain { get { return HelperCache.MainCamera; } set { HelperCache.MainCamera = value; } }






	public static HMACMD5_PTW has { get { return HelperNetWork.has; } }


	/// <summary>
	/// Created on first access: HelperCache creates the folder, and its path is then kept here, so
	/// later reads skip the creation call.
	/// </summary>
	public static string CacheFolder { get 
		{ 
			if (_CacheFolder == "")
			{
				HelperCache.CrearCacheFolder();
				_CacheFolder = HelperCache.CacheFolder;
			}
			return _CacheFolder;  
		} 
	}




	public static bool LocalHost = false;
	internal static bool isMobile = false;
	private static string _CacheFolder = "";
	private static EscenaMM _escenaMM;

	/// <summary>
	/// The scene is created lazily on first read. Assigning a different scene first closes the
	/// editor's view of the scene and then the old scene itself. Assigning the same instance, or
	/// assigning when none exists yet, only stores the value.
	/// </summary>
	internal static EscenaMM escenaMM
	{
		get { if (_escenaMM == null) { _escenaMM = new EscenaMM(); } return _escenaMM; }
		set
		{
			if (_escenaMM != null && _escenaMM != value)
			{
				CintaMain_MeshEditor.CloseEscena();
				_escenaMM.Close();
			}
			_escenaMM = value;
		}
	}

	internal static Camera CamaraPrincipal_3D { get { return SystemGameObjectsPTW.CamaraActiva; } }

	public static int DecimalesPorcentajePath = 4;

	internal static string ServidorURLCargaFichero
	{
		get
		{
			return HelperCache.ServidorURLCargaFichero;
		}
	}

	internal static string ServidorURL
	{
		get
		{
			return HelperCache.ServidorURL;
		}
	}

	internal static string ServidorURL_Local
	{
		get
		{
			return HelperCache.ServidorURL_Local;
		}
	}

	/// <summary>
	/// The numeric key from DameKeyNumerica, as decimal text.
	/// </summary>
	internal static string DameKeyString()
	{
		return DameKeyNumerica().ToString();
	}

	/// <summary>
	/// Gives "-" plus the object's instance ID while the program is playing, and "" otherwise. It
	/// is used as a suffix when naming new instances.
	/// </summary>
	internal static string DameKey(UnityEngine.Object Object)
	{
		var p = "";
		if (isPlayingPrograma)
		{
			p = "-" + Object.GetInstanceID();
		}
		return p;
	}

	internal static ModalScreenController ModalScreen { get { return HelperCache.ModalScreen; } set { HelperCache.ModalScreen = value; } }

	public static Texture2D ProfileIcon { get; internal set; }

	public static bool isPlayingPrograma = false;

	public static bool CamarasVisiblesEnRuntime = true;
	public static MeshMakerPTW.Six _SixActivo;
	public static MeshMakerPTW.Six SixActivo { get { return _SixActivo; } set { _SixActivo = value; } }

	internal static EscenaMM escena { get { return escenaMM; } }
	public static bool CargandoFichero { get { return HelperCache.CargandoFichero; } set { HelperCache.CargandoFichero = value; } }

	private static Shader _StandarShader = null;
	/// <summary>
	/// Shader.Find runs only until a shader is found; after that the cached shader is returned.
	/// </summary>
	public static Shader StandardShader { get { if (_StandarShader == null) { _StandarShader = Shader.Find("Standard"); }; return _StandarShader; } }

	/// <summary>
	/// EditandoMeshMaker and EditandoSix share the one flag _MeshMakerActivo, so setting one always
	/// sets the other to the opposite value.
	/// </summary>
	public static bool EditandoMeshMaker { get { return _MeshMakerActivo; } set { _MeshMakerActivo = value; } }
	internal static ExplosionesSystemController ExplosionesSystemController;

	public static bool EditandoSix { get { return !_MeshMakerActivo; } set { _MeshMakerActivo = !value; } }
	public static long PathCamaraActivo_PathID;
	internal static int KeySeleccionadoIndex;
	internal static bool EditandoActionPath = false;

	private static bool _MeshMakerActivo = false;
	internal static int CamarasVirtualesActivas = 0;
	internal static bool SubKeySeleccionadaAsincrona = false;


	
	internal static GizmoObjetoPTW ActualGizmo;
	internal static Transform TransformObjetosSacadosBundleMM = null;


	internal static List<PathGameObject> PathsObjetos = new List<PathGameObject>();
	
	public static float _porcentaje = 0f;
	/// <summary>
	/// Reading gives 0 while the mesh maker is being edited, unless the Six is being left. While a
	/// key is being created it gives the path bar cursor's value. Otherwise it gives the stored
	/// value. Writing also moves the general cursor in the UI.
	/// </summary>
	internal static float Porcentaje
	{
		get { if (EditandoMeshMaker && !SaliendodeSix) { return 0; } if (CreandoKey) { return CintaMain_MeshEditor.PathBar.Cursor.value; } return _porcentaje; }
		set { _porcentaje = value;
			CintaMain_MeshEditor.CursorGeneral.value = value;}
	}

	public static bool CreandoKey = false;

	/// <summary>With debbug on, errors the editor otherwise swallows are logged (LogError).</summary>
	public static bool debbug = false;

	public static void LogError(string mensaje)
	{
		DebugPTW.LogError(mensaje);
	}

	/// <summary>The path bar cursor follows the general cursor (after the general cursor is dragged).</summary>
	internal static void UpdateCursoresValue()
	{
		CintaMain_MeshEditor.PathBar.UpdateCursorFromCursorGeneral();
	}

	/// <summary>
	/// Writes only the backing field, so the general cursor UI is not moved, unlike the Porcentaje
	/// setter.
	/// </summary>
	public static void SetPorcentajeGeneralInPlaySix(float value)
	{
		_porcentaje = value;
	}

	internal static bool IsPlayingPresentacion
	{
		get { return HelperCache.IsPlayingPresentacion; } set { HelperCache.IsPlayingPresentacion = value; }
	}

	private static bool _directorMode = false;
	/// <summary>
	/// Turning director mode on clears the roll (the Z Euler angle) of the player camera and keeps
	/// its pitch and yaw.
	/// </summary>
	internal static bool DirectorMode
	{
		get { return _directorMode; } set {
			_directorMode = value;
			if (_directorMode) { 
				CamaraPrincipalTransformada.eulerAngles =  new Vector3(CamaraPrincipalTransformada.eulerAngles.x, CamaraPrincipalTransformada.eulerAngles.y, 0);
			} 
		}
	}
	internal static bool AplicarFiltrosaCamaraPrincipal
	{
		get { return  HelperCache.AplicarFiltrosaCamaraPrincipal; } 
	}

	public static bool CargadoFicheroOK = false;

	internal static Camera _CamaraSecundaria;
	internal static Camera CamaraSecundaria { get { return _CamaraSecundaria; } set { _CamaraSecundaria = value; } }

	
	internal static bool BasixEditorActivo
	{
		get { return HelperCache.BasixEditorActivo; }
		// The editor gizmo system is hidden while this editor is active and shown again when it is
		// turned off.
		set { HelperCache.BasixEditorActivo = value; CintaMain_MeshEditor.EditorGizmoSystem.gameObject.SetActive(!value);	}
	}

	internal static FormularioPropiedadesReferenciasExternas ReferenciasExternas;
	internal static StringBuilder XML_Especifico;
	internal static bool EditandoCamaraMagica = false;
	internal static List<KeyFrameNaranjaController> KeysNaranjasSeleccionadas = new List<KeyFrameNaranjaController>();
	internal static List<DrawPoligonPTW_Controller> AssetsKeysNaranjasMovidas = new List<DrawPoligonPTW_Controller>();
	internal static int FPS = 0;
	internal static bool InterpolandoSubkey = false;

	internal static bool SeleccionadasKeysNaranjas
	{
		get
		{
			return (KeysNaranjasSeleccionadas.Count > 0);
		}

	}

	public static bool PostFxEnabled
	{
		get { return _PostFxEnabled; }
		// Every change recomputes whether filters apply to the main camera.
		set { _PostFxEnabled = value;
		Update_AplicarFiltrosaCamaraPrincipal();
		}
	}
	private static bool _PostFxEnabled = true;
	internal static bool CreandoCarpeta = false;
	

	private static  List<UnityEngine.Material> MaterialesAEliminar { get { return MaterialesyShaders.MaterialesAEliminar; } }




	/// <summary>
	/// Turning this mode off reinitialises the scene montage panel with the active Six's montage.
	/// </summary>
	public static bool ModoRealizador { get { return HelperCache.ModoRealizador; } set { HelperCache.ModoRealizador = value; if (!HelperCache.ModoRealizador) { CintaMain_MeshEditor.CursorGeneral.PanelMontajeEscena.Init(SixActivo.SixMontajeActivo, true); } } }
	public static float PorcentajeMontaje { get { return Porcentaje; } set { Porcentaje = value; } }

	internal static bool MoviendoCamara, MoverCamaraEnable;
	internal static GameObject ObjetoArrastrando;


	
	public static PanelMontajeEscenaController PanelMontajeEscena { get; internal set; }


	public static MontajeEscena MontajeActivo { get; internal set; }
	internal static bool ParandoAnimacion;

	public static Camera CamaraPrincipal_VR_o_3D { get { return CamaraPrincipal_3D; } }
	internal static GameObject BoundBox;



	




	internal static Texture2D Texturanula { get { return CintaMain_MeshEditor.TexturaNula; } }



	internal static Transform RootObjectVirtual;


	internal static bool SaliendodeSix = false;
	internal static bool EntradoSaliendodeSIX = false;
	internal static bool CancelCrearCarpetaGizmo = false;
	internal static bool Depurando;
	internal static CinemaChineCorePTW CineMachineCorePTW;
	internal static readonly Material lineMatCamera;

	internal static bool NewUIPointerOver
	{
		get { return OverGUI.NewUIPointerOver; }
	}

	public static Asset AssetEnviroment { get { return CintaMain_MeshEditor.DrawpoligonoEnviroment.Asset; } }



	internal static float ProcesoAsincrono_Porcentaje;

	/// <summary>
	/// The player transforms are indexed by the enum's integer value, so the Players array must
	/// follow the enum's order.
	/// </summary>
	public static Transform DamePlayerTransform(TipoControllerPlayer Tipo)
	{
		return CintaMain_MeshEditor.Players[(int)Tipo];
	}
	public static string ProcesoAsincrono_Texto { get; internal set; }

	private static KeyMontaje _KeyMontajeActiva;
	/// <summary>
	/// On first read after being cleared, this falls back to the key at index 0 of the active
	/// montage. It throws if there is no active Six or montage.
	/// </summary>
	public static KeyMontaje KeyMontajeActiva {
		get
		{
			if (_KeyMontajeActiva == null)
			{
				_KeyMontajeActiva = SixActivo.SixMontajeActivo.DameKey(0);
			}
			return _KeyMontajeActiva;
		}
		set
		{
			_KeyMontajeActiva = value;
		} }

	/// <summary>
	/// The scene speed is the active key's speed multiplied by the montage's general speed, each
	/// first passed through NagativosAQuebrados.
	/// </summary>
	public static float SpeedEscena { get { return KeyMontajeActiva.AnimationSpeed.NagativosAQuebrados() * SixActivo.SixMontajeActivo.SpeedGeneral.NagativosAQuebrados(); } }

	internal static DrawCamara_Controller Camara1;
	internal static bool IsplayingJuego;
	internal static bool EndDragPosition;
	internal static bool CreandoEnviromentInicial;
	internal static GameObject Cargando;

	/// <summary>
	/// Loads the list into the root slide's linear asset list.
	/// </summary>
	public static List<AssetMMLoad> CargarListaLinealAssest(StringBuilder NodoAssets, Transform Padre)
	{
		return CargarListaLinealAssest(NodoAssets, Padre, escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal);
	}
	/// <summary>
	/// Flattens the asset tree depth-first: each asset is followed by all of its descendants before
	/// its next sibling. Child lists are loaded from each asset's Assets_XML with a null parent.
	/// Every loaded asset is also appended to ListaAssestDiapositiva as a side effect of
	/// CargarListaAssest. The flat list is then passed through ListaLinealAssets together with the
	/// source node.
	/// </summary>
	public static  List<AssetMMLoad> CargarListaLinealAssest(StringBuilder NodoAssets, Transform Padre, List<AssetMMLoad> ListaAssestDiapositiva)
	{
		List<AssetMMLoad> ListaAssestDiapositivaNueva = new List<AssetMMLoad>();
		var ListaAssest = CargarListaAssest(NodoAssets, Padre, ListaAssestDiapositiva);
		for (int i = 0; i < ListaAssest.Count; i++)
		{
			ListaAssestDiapositivaNueva.Add(ListaAssest[i]);
			if (ListaAssest[i].Assets != null && ListaAssest[i].Assets.Count > 0)
			{
				List<AssetMMLoad> Hijos = new List<AssetMMLoad>();
				// Recursion handles any depth: every child list goes through this method again.
				Hijos = CargarListaLinealAssest(ListaAssest[i].Assets_XML, null, ListaAssestDiapositiva);
				for (int j = 0; j < Hijos.Count; j++)
				{
					ListaAssestDiapositivaNueva.Add(Hijos[j]);
				}
			}
		}
		return new ListaLinealAssets(NodoAssets, ListaAssestDiapositivaNueva).ListaLineal;
	}

	public static string EaseTypeToString(EaseType EaseType)
	{
		return EaseType.ToString();
	}

	/// <summary>
	/// Maps quality levels 0 to 5 to translated labels. Any other level gives an empty string.
	/// </summary>
	public static string CalidadGraficaToText()
	{
		switch (CalidadGrafica)
		{
			case 0:
				return Traducir("Lowest Quality (faster)");
			case 1:
				return Traducir("Low Quality (fast)");
			case 2:
				return Traducir("Medium Low Quality ");
			case 3:
				return Traducir("Medium Hight Quality");
			case 4:
				return Traducir("Higth Quality (slow)");
			case 5:
				return Traducir("Extreme Quality (slowest)");
			default:
				return "";
		}
	
	}

	internal static Texture SacarTexturadeCache_Miniaturas(string path, string fichero)
	{
		// Thumbnails live in the "FotosMin" cache folder, the folder that
		// GuardarTextureenCache_Miniaturas writes to.
		var Texture2 = HelperCache.SacarTexturadeCache_Miniaturas(path, fichero, "FotosMin");
		return Texture2;
	}

	internal static bool FicheroEnCache_Miniaturas(string path, string fichero)
	{
		// Loads the whole texture only to test that it exists.
		var Texture2 = HelperCache.SacarTexturadeCache_Miniaturas(path, fichero, "FotosMin");
		return Texture2 != null;
	}

	internal static void GuardarTextureenCache_Miniaturas(Texture2D texturaReescalada, string path, string fichero)
	{
		HelperCache.GuardarTextureenCache(texturaReescalada, fichero, "FotosMin", 75);
	}

	/// <summary>
	/// Parses every "Asset" node of the XML into an AssetMMLoad. A null, empty or "0" node gives an
	/// empty list. On any exception the node is logged and null is returned, so callers can get
	/// either an empty list or null.
	/// </summary>
	public static  List<AssetMMLoad> CargarListaAssest(StringBuilder NodoAssets, Transform Padre, List<AssetMMLoad> ListaAssestDiapositiva)
	{
		
		try
		{
			if (NodoAssets == null || NodoAssets.ToString() == "0" || NodoAssets.ToString() == "")
			{
				return new List<AssetMMLoad>();
			}
			
			List<AssetMMLoad> ListaAssest = new List<AssetMMLoad>();
			PTW_XML xml = new PTW_XML();
			xml.XML = NodoAssets;
			PTW_XML xml2 = new PTW_XML();
			// The first node is pulled out before the loop. Each pass parses the node it holds and
			// then pulls out the next one, until the reader reports EOF.
			xml2.XML = xml.NodotoStringBuilder("Asset");

			while (!xml.EOF)
			{
				AssetMMLoad componeteMMLoad1 = new AssetMMLoad();
				if (ListaAssestDiapositiva != null)
				{
					// The asset is added to the slide list before it is parsed, so it stays in
					// that list even if FromXML throws.
					ListaAssestDiapositiva.Add(componeteMMLoad1);
				}
				componeteMMLoad1.FromXML(xml2.XML, Padre);
				// Replaces the bundle read from XML with the scene's own Bundle object that has
				// the same ID, so that all assets share one instance per bundle.
				Bundle Bundle = escenaMM.DameAssetBundle(componeteMMLoad1.AssetDB.Bundle.IDBundle);
				componeteMMLoad1.AssetDB.Bundle = Bundle;
				ListaAssest.Add(componeteMMLoad1);
				xml2.XML = xml.NodotoStringBuilder("Asset");
			}
			return ListaAssest;
		}
		
		catch (Exception ex)
		{
			DebugPTW.LogError("Error en CargarListaAssets: NodoAssets = " + NodoAssets);
			
			return null;
		}
	}


	
	
	/// <summary>
	/// Reads two XML layouts. When the short "P" node comes back as "0", the long
	/// Posicion/Size/Rotacion nodes are read. Otherwise the short P, R and S nodes are read.
	/// </summary>
	public static Transformada cargarTransform(StringBuilder xml)
	{
		Transformada Tr = new Transformada();
		PTW_XML XML = new PTW_XML();
		XML.XML = xml;
		var nodo = XML.Nodo("P");
		if (nodo == "0")
		{


			nodo = XML.Nodo("Posicion");
			Tr.localPosition = XML.XMLtoVector(nodo);


			nodo = XML.Nodo("Size");
			Tr.localScale = XML.XMLtoVector(nodo);

			nodo = XML.Nodo("Rotacion");
			Tr.localEulerAngles = XML.XMLtoVector(nodo);
			XML = null;
		}
		else
		{
			Tr.localPosition = XML.XMLtoVector(nodo);
			nodo = XML.Nodo("R");
			Tr.localEulerAngles = XML.XMLtoVector(nodo);
			nodo = XML.Nodo("S");
			Tr.localScale = XML.XMLtoVector(nodo);
			XML = null;
		}
		return Tr;
	}

	/// <summary>
	/// An empty or "0" string resets the chosen components to identity: zero position, zero
	/// rotation and unit scale. Each flag only controls whether the parsed value is applied; every
	/// node is still read.
	/// </summary>
	public static void cargarTransform(StringBuilder xml, ref Transform transform, bool CargarPosicion = true, bool CargarRotacion = true, bool CargarEscala = true)
	{
		if (xml.ToString() == "" || xml.ToString() == "0")
		{
			if (CargarPosicion) { transform.localPosition = Vector3.zero; };
			if (CargarRotacion) { transform.localEulerAngles = Vector3.zero; };
			if (CargarEscala) { transform.localScale = Vector3.one; };
			return;
		}
			var XML = new PTW_XML();
			XML.XML = xml;
			var nodo = XML.Nodo("P");
			if (CargarPosicion) { transform.localPosition = XML.XMLtoVector(nodo); }
			nodo = XML.Nodo("R");
			if (CargarRotacion) { transform.localEulerAngles = XML.XMLtoVector(nodo); }
			nodo = XML.Nodo("S");
			if (CargarEscala) { transform.localScale = XML.XMLtoVector(nodo); }
			XML = null;
	
	}

	public static Color DameColor(int color)
	{
		try
		{
			return new Color(0, 0, 0, 0);
		}
		catch (Exception ex)
		{
			return new Color(0, 0, 0, 0);
		}
	}




	internal static float ToDecimal(string p, int decimales = -1, string removeSimbolo = "")
	{
		return (float)ToFloat(p, decimales, removeSimbolo);
	}

	/// <summary>
	/// Takes out removeSimbolo first, so for example ("45%", removeSimbolo "%") parses "45". "NaN"
	/// and text that cannot be parsed both give 0.
	/// </summary>
	internal static float ToFloat(string p, int decimales = -1, string removeSimbolo = "")
	{
		try
		{
			if (removeSimbolo != "")
			{
				p = p.Replace(removeSimbolo, "");
			}
			if (p == "NaN") { return 0; }
			float valor = p.ToFloat();
			if (decimales != -1) { valor = (float)helperPTW.Round(valor, decimales); }
			return valor;
		}
		catch (Exception ex)
		{
			return 0;
		}
	}

	internal static string VersionMenor;


	
	
	

	/// <summary>
	/// Drops the previous request only if it has finished, then builds a form body with the user
	/// and version in Base64 and the password through has.Encode64. It sends the body to the
	/// desktop login page on ServidorURL. The response is read later through HttpRequest.
	/// </summary>
	internal static void Loguearse(string user, string pwd)
	{
		if (HttpRequest != null && HttpRequest.Finalizado())
		{
			HttpRequest = null;
		}
		
		var p = "";				
		p = "user=" + Encode64(user) + "&pwd=" + has.Encode64(pwd)+ "&version=" + Encode64(VersionMenor) + "&nombrelic=ft2013&prefijoprograma=''&claveusuario=USER_KEY_PLACEHOLDER";
		URLLogin = helperPTW.ServidorURL + "/formularios/account/loginescritorio2.aspx";
		HttpRequest = new HttpwebrequestPTW(URLLogin, p, true, false, 0, false, "", 0, false);
		HttpRequest.Execute();
	}

	internal static float Round(float value, int decimales = 4)
	{
		return value;
	}

	/// <summary>
	/// Any parse failure gives 0.
	/// </summary>
	internal static int ToINT(string p)
	{
		try
		{
			
			return p.ToINT();

		}
		catch (Exception ex)
		{
			return 0;
		}
	}

	/// <summary>
	/// "NaN", negative values, overflow and bad text all give 0, because Convert.ToUInt32 throws on
	/// them and the exception is caught.
	/// </summary>
	internal static uint ToUint(string p)
	{
		try
		{
			
			if (p == "NaN") { return 0; }
			return Convert.ToUInt32(p);

		}
		catch (Exception ex)
		{
			return 0;
		}
	}

	internal static float ToSingle(float p)
	{
		try
		{
			return Convert.ToSingle(p);

		}
		catch (Exception ex)
		{
			return 0;
		}
	}

	internal static string RetornodeCarro()
	{
		return System.Environment.NewLine;
	}

	public static string Encode64(byte[] bytesToEncode)
	{
		return System.Convert.ToBase64String(bytesToEncode);
	}

	/// <summary>
	/// An empty string maps to an empty string. Otherwise the UTF-8 bytes are encoded.
	/// </summary>
	public static string Encode64(string cadena)
	{
		return cadena == "" ? "" : Encode64(System.Text.Encoding.UTF8.GetBytes(cadena));
	}

	/// <summary>
	/// Uses the character count as the byte count. This matches the real size only when every
	/// character is one UTF-8 byte.
	/// </summary>
	public static int LongitudCadenaCodificadaEnBase64(string cadena)
	{
		return LongitudCadenaCodificadaEnBase64(cadena.Length);
		
	}

	/// <summary>
	/// Gives the padded Base64 length: 4 characters per full 3 bytes, plus 4 for any remainder. For
	/// example, 10 bytes give 4*3 + 4 = 16.
	/// </summary>
	public static int LongitudCadenaCodificadaEnBase64(int BytesToCodificar)
	{
		return 4 * (BytesToCodificar / 3) + ((BytesToCodificar % 3) != 0 ? 4 : 0);
		
	}
	
	

	/// <summary>
	/// "1", "-1", "True" and "true" are true. "0" is true only when TruesiCero is set. Anything
	/// else, such as "TRUE" or "yes", is false.
	/// </summary>
	public static bool buleano(string valor, bool TruesiCero = false)
	{
		if (TruesiCero && valor == "0") { return true; }
		if (valor == "1" || valor == "-1" || valor == "True" || valor== "true") { return true; }
		return false;
	}
	
	/// <summary>
	/// Any nonzero value is true. Zero is true only when TruesiCero is set.
	/// </summary>
	public static bool buleano(float valor, bool TruesiCero = false)
	{
		if (TruesiCero && valor == 0) { return true; }
		if (valor != 0) { return true; }
		return false;
	}

	internal static Transform CamaraPrincipalTransformada1(bool v)
	{
		return Cameramain.transform;
	}

	internal static Transform CamaraPrincipalTransformada
	{
		get { return HelperCache.PlayerCameraTransform; }
	}

	/// <summary>
	/// "NaN", overflow and bad text give 0.
	/// </summary>
	internal static long ToLong(string p)
	{
		try
		{
			if (p == "NaN") { return 0; }

			return Convert.ToInt64(p);

		}
		catch (Exception ex)
		{
			return 0;
		}
	}

	/// <summary>
	/// Releases the path bar and the system objects first, then unloads assets that are no longer
	/// referenced and forces a garbage collection.
	/// </summary>
	internal static void Dispose()
	{
		CintaMain_MeshEditor.PathBar.Dispose();
		EnviromentPTW.SystemGameObjectsPTW.Dispose();

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// FileMode.Create overwrites an existing file or makes a new one. Any exception is logged and
	/// gives false.
	/// </summary>
	public static bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
	{
		try
		{
			// Open file for writing
			FileStream _FileStream = new FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			// Writes a block of bytes to this stream using data from a byte array.
			_FileStream.Write(_ByteArray, 0, _ByteArray.Length);

			// close file stream
			_FileStream.Close();

			return true;
		}
		catch (Exception _Exception)
		{
			// Error
			DebugPTW.Log("Exception caught in process: " + _Exception.ToString());
		}

		// error occured, return false
		return false;
	}

	/// <summary>
	/// An empty input gives "". Invalid Base64 is logged and also gives "", so callers cannot tell
	/// the two cases apart.
	/// </summary>
	public static string Decode64toString(string base64Encoded)
	{
		try
		{
			return base64Encoded == "" ? "" : BytetoString(Convert.FromBase64String(base64Encoded));
		}
		catch (Exception ex)
		{
			DebugPTW.Log(ex.Message);
			return "";
		}

	}

	public static string BytetoString(Byte[] data)
	{
		return Encoding.UTF8.GetString(data);
	}

	/// <summary>
	/// Loads "prefab/" + Prefab from Resources at the given position with no rotation. With the
	/// default name "0", the object is named after the prefab plus the DameKey suffix.
	/// </summary>
	public static GameObject InstanciarSistema(string Prefab, Vector3 LocalPosition, string NombreenEscena = "0")
	{
		GameObject _GameObject = ObjectPTW.Instantiate(Resources.Load<GameObject>("prefab/" + Prefab), LocalPosition, Quaternion.identity);
		if (NombreenEscena == "0")
		{
			_GameObject.name = Prefab + DameKey(_GameObject);
		}
		else
		{
			_GameObject.name = NombreenEscena;
		}
		return _GameObject;
	}

	internal static long DameKeyNumerica()
	{
		return PTW_XML.DameKeyNumerica_SuperFast_Int64();

	}

	
	private static long DameKeyAnterior = 0;

	/// <summary>
	/// Instances a Resources prefab when Sistema is set, or a copy of the bundle object otherwise.
	/// On every path that the method has, CargarAsincrono comes back false. A bundle object that is
	/// not found, or any exception, gives null.
	/// </summary>
	public static ObjetoInstanciado Instanciar(string IDBundle, string Prefab, AssetDB AssetDB, Vector3 LocalPosition, bool Sistema, out bool CargarAsincrono, string NombreenEscena = "0", bool InstanciarActivo = true)
	{
		ObjetoInstanciado Objeto_Instanciado = null;
		try
		{
			if (Sistema)
			{
				GameObject _GameObject = ObjectPTW.Instantiate(Resources.Load<GameObject>("prefab/" + Prefab), LocalPosition, Quaternion.identity);
				if (NombreenEscena == "0")
				{
					_GameObject.name = Prefab + DameKey(_GameObject);
				}
				else
				{
					_GameObject.name = NombreenEscena;
				}
				Objeto_Instanciado = new ObjetoInstanciado(AssetDB.IDAssetDB);
				Objeto_Instanciado.Objeto = _GameObject;
				Objeto_Instanciado.PorcentajeInstanciacion = 1;
				CargarAsincrono = false;
				return Objeto_Instanciado;
			}

			ObjetosBundle ObjetoBundle = null;
			var Objeto = escenaMM.DameObjeto(IDBundle, Prefab,out ObjetoBundle);
			if (Objeto != null)
			{
				// The bundle template gets its colliders and LODs before cloning, so every clone
				// inherits them, and the one-time flag keeps this work to a single run per bundle
				// object.
				CrearCollidersYLOD(ObjetoBundle);
				GameObject _GameObject = ObjectPTW.Instantiate(ObjetoBundle.GameObjeto, LocalPosition, Quaternion.identity);
				if (NombreenEscena == "0")
				{
					_GameObject.name = Prefab + DameKey(_GameObject);
				}
				else
				{
					_GameObject.name = NombreenEscena;
				}
				Objeto_Instanciado = new ObjetoInstanciado(AssetDB.IDAssetDB);
				Objeto_Instanciado.Objeto = _GameObject;
				Objeto_Instanciado.PorcentajeInstanciacion = 1;
				Objeto_Instanciado.ObjetoBundle = ObjetoBundle;
				// Only the bundle path uses InstanciarActivo; system prefabs stay active.
				Objeto_Instanciado.Objeto.SetActive(InstanciarActivo);
			}
			CargarAsincrono = false;
			if (Objeto_Instanciado != null)
			{
				return Objeto_Instanciado;
			}
			else
			{
				return null;
			}
		}
		catch (Exception ex)
		{
			CargarAsincrono = false;
			return null;
		}
	}
	/// <summary>
	/// Takes the last characters, for example ("abcdef", 2) gives "ef". A length greater than the
	/// string's makes Substring throw.
	/// </summary>
	public static string Right(string param, int length)
	{
		//start at the index based on the lenght of the sting minus
		//the specified lenght and assign it a variable
		int startIndex = param.Length - length;
		//return the result of the operation
		return param.Substring(startIndex, length);
	}

	public static string Left(string param, int length)
	{
		return param.Substring(0, length);
	}

	/// <summary>
	/// When length is not smaller than the string's length, the whole string is returned and
	/// startIndex is ignored.
	/// </summary>
	public static string Mid(string param, int startIndex, int length)
	{
		//start at the specified index in the string ang get N number of
		//characters depending on the lenght and assign it to a variable

		if (length < param.Length)
		{
			return param.Substring(startIndex, length);
		}
		else { return param; }
	}

	

	public static string DirectorioMultimierda()
    {
         return HelperCache.DirectorioMultimierda();
    }

	public static string DirectorioProfile()
	{

		return "Profile\\";
	}
	
	/// <summary>
	/// Gives the extension without its dot, for example "foto.jpg" gives ".jpg", which splits into
	/// ["", "jpg"] and returns "jpg". A name without an extension makes the index fail, so the name
	/// is logged and "" is returned.
	/// </summary>
	public static string FormatoFichero(string Nombrefichero)
	{
		try
		{
			return Path.GetExtension(Nombrefichero).Split(".".ToCharArray())[1];
		}
		catch (Exception e)
		{
			Debug.LogError("Error en FormatoFichero:" + Nombrefichero);
			return "";
		}
	}

	/// <summary>
	/// Starts at the desired width and lowers it one pixel at a time until the height that keeps
	/// the texture's proportions fits. Integer arithmetic is used. For example, a 200x100 texture
	/// with 150x60 desired starts at height 75, and comes down to (120, 60). A null texture gives
	/// zero.
	/// </summary>
	public static Vector2 DevolverTamanoTextura(Texture Textura, int AnchoDeseado, int AltoDeseado)
	{
		if (Textura == null)
		{
			return Vector2.zero;
		}
		Vector2 Size = Vector2.zero;

		Size.x = AnchoDeseado;
		Size.y = (AnchoDeseado * Textura.height / Textura.width);
		while (Size.y > AltoDeseado)
		{

			AnchoDeseado--;
			Size.x = AnchoDeseado;
			Size.y = (AnchoDeseado * Textura.height / Textura.width);
		}
		return Size;
	}

	/// <summary>
	/// Logs a warning for every null component (a missing script). It then destroys the
	/// MaterialesBundle, AMYG_Hijo and ToolTipPointAnchorPTW components on the object and its
	/// children. allowDestroyingAssets is true because the bundle template can be an asset.
	/// </summary>
	private static void QuitarMaterialesBundle_AMYG_HIJO_Y_ToolTipPointAnchorPTW(GameObject _GameObject)
	{
		
		
		Component[] components = _GameObject.GetComponentsInChildren<Component>();
		
			int length = components.Length;
			for (int i = 0; i < length; ++i)
			{
				if (components[i] == null)
				{
					DebugPTW.LogWarning("Script Missing:" + _GameObject.name);
				}
			}
			MaterialesBundle[] materialesHijos = _GameObject.GetComponentsInChildren<MaterialesBundle>();
				for (int i = 0, n = materialesHijos.Length; i < n; i++)
				{
					UnityEngine.Object.DestroyImmediate(materialesHijos[i], true);
				}
			AMYG_Hijo[] aMYG_Hijos = _GameObject.GetComponentsInChildren<AMYG_Hijo>();
				for (int i = 0, n = aMYG_Hijos.Length; i < n; i++)
				{
					UnityEngine.Object.DestroyImmediate(aMYG_Hijos[i], true);
				}
			ToolTipPointAnchorPTW[] toolTips = _GameObject.GetComponentsInChildren<ToolTipPointAnchorPTW>();
				for (int i = 0, n = toolTips.Length; i < n; i++)
				{
					UnityEngine.Object.DestroyImmediate(toolTips[i], true);
				}
	}

	/// <summary>
	/// For each LOD group, destroys the GameObjects of renderers in levels 1 and above, keeps level
	/// 0, and then removes the LODGroup component itself.
	/// </summary>
	public static void EliminarLOD(GameObject _GameObject)
	{
		LODGroup[] lodGroups = _GameObject.GetComponentsInChildren<LODGroup>();
		for (int i = 0, m = lodGroups.Length; i < m; i++)
		{
			var LODs = lodGroups[i].GetLODs();
			for (int x = 1; x < LODs.Length; x++)
			{
				var Renderers = LODs[x].renderers;
				for (int y = 0; y < Renderers.Length; y++)
				{
					if (Renderers[y] != null)
					{
						UnityEngine.Object.DestroyImmediate(Renderers[y].gameObject);
					}
				}
			}
			UnityEngine.Object.DestroyImmediate(lodGroups[i], true);
		}
	}

	/// <summary>
	/// Returns true only when the object has LOD groups and every level above 0 in them has at
	/// least one renderer. The first empty level found strips the LODs from the whole object and
	/// returns false. An object with no LOD groups gives false.
	/// </summary>
	public static bool MarcarLOD(GameObject _GameObject)
	{
		LODGroup[] lodGroups = _GameObject.GetComponentsInChildren<LODGroup>();
		var lengthLODGroups = lodGroups.Length;
		if (lengthLODGroups > 0)
		{
			for (int i = 0; i < lengthLODGroups; i++)
			{
				var LODs = lodGroups[i].GetLODs();
				for (int x = 1; x < LODs.Length; x++)
				{
					if (LODs[x].renderers.Length == 0)
					{
						EliminarLOD(_GameObject);
						return false;
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only when the hierarchy has both an AnimacionesPTWController and a SkinnedMeshRenderer.
	/// </summary>
	public static bool EsAnimationMesh(GameObject Objeto)
	{
		if (Objeto == null) { return false; }
		if (Objeto.GetComponentInChildren<AnimacionesPTWController>() != null)
		{
			if (Objeto.GetComponentInChildren<SkinnedMeshRenderer>() != null)
			{
				return true;
			} else { return false; }
		}
		else { return false; }
	}

	/// <summary>
	/// Builds the collider setup from colliders already present, inactive ones included. Animated
	/// meshes return true straight away, so CrearColliders adds nothing to them. A collider on an
	/// object with LODPTWController is destroyed. Any other collider gets a ColliderControllerPTW
	/// and a MeshDeformer on its renderer. Returns true when at least one renderer was found.
	/// </summary>
	private static bool CrearCollidersYaExistentes(GameObject _GameObject)
	{
		
		bool HayRenderer = false;
		if (EsAnimationMesh(_GameObject)) { return true; }
		
		List<MeshDeformer> Meshes = new List<MeshDeformer>();
		Collider[] mfs = _GameObject.GetComponentsInChildren<Collider>(true);
		int length = mfs.Length;
		for (int i = 0; i < length; i++)
		{
			if (mfs[i] != null)
			{
				if (mfs[i].gameObject.GetComponent<LODPTWController>() == null)
				{
					ColliderControllerPTW ColliderControllerPTW = (ColliderControllerPTW)mfs[i].gameObject.AddComponentSiNoExiste<ColliderControllerPTW>("ColliderControllerPTW");
					ColliderControllerPTW.Collider = mfs[i];
					PropiedadesAssetMesh PropiedadesAssetMesh = new PropiedadesAssetMesh();
					PropiedadesAssetMesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.CreadoEnGame_PTW;


					Renderer Renderer = mfs[i].GetComponent<Renderer>(true);
					// The renderer is looked for on the collider's own object first, then on its
					// parents, then on its siblings.
					if (Renderer == null) { Renderer = mfs[i].GetComponentInParent<Renderer>(true); if (Renderer == null) { Renderer = mfs[i].GetComponentInBrother<Renderer>(true); } }

				MeshFilter MeshActual = (Renderer != null) ? Renderer.GetComponent<MeshFilter>(true) : null;
				
					if (Renderer != null)
					{

						HayRenderer = true;

						MeshDeformer mf1 = Renderer.gameObject.AddComponent<MeshDeformer>();
						mf1.Init(CargandoFichero, ColliderControllerPTW.Collider, ExplosionesSystemController, PropiedadesAssetMesh, MeshActual, Renderer, ColliderControllerPTW);
						ColliderControllerPTW.ObjetoPadre = _GameObject;
						Meshes.Add(mf1);
					}
					else
					{
						DebugPTW.LogError("Collider sin Renderer ni en el componente, ni en descendencia ni en ascendencia ni en hermandos!!!!.");
					}
				}
				
				else
				{
					UnityEngine.Object.DestroyImmediate(mfs[i], true);
				}

			}
		}
		return HayRenderer;
	}

	/// <summary>
	/// ReadPixels copies from the render target that is active at the moment of the call, so what
	/// is captured depends on when this runs in the frame. The caller owns the new texture.
	/// </summary>
	public static Texture2D GetScreenshot()
	{
		Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture2D.Apply();
 
		return texture2D;
	}

	/// <summary>
	/// Used only when no existing collider produced a renderer. Each MeshFilter with a mesh reuses
	/// a collider it already has. If it has none, it gets a MeshCollider when its vertex count is
	/// below VerticesMaximosColliders, and a BoxCollider otherwise. MeshFilters on objects with
	/// LODPTWController are destroyed.
	/// </summary>
	public static void CrearColliders(GameObject _GameObject)
	{
		if (CrearCollidersYaExistentes(_GameObject))
		{
			return;
		}
		List<MeshDeformer> Meshes = new List<MeshDeformer>();
		MeshFilter[] mfs = _GameObject.GetComponentsInChildren<MeshFilter>(true);
		int length = mfs.Length;
		for (int z = 0; z < length; z++)
		{
			if (mfs[z].sharedMesh)
			{
				if (mfs[z].gameObject.GetComponent<LODPTWController>() == null)
				{
					ColliderControllerPTW ColliderControllerPTW = (ColliderControllerPTW)mfs[z].gameObject.AddComponentSiNoExiste<ColliderControllerPTW>("ColliderControllerPTW");

					Collider Existeelcollider = mfs[z].gameObject.GetComponent<Collider>();
					if (Existeelcollider == null)
					{
						if (mfs[z].sharedMesh.vertexCount < CintaMain_MeshEditor.VerticesMaximosColliders)
						{
							MeshCollider mc = mfs[z].gameObject.AddComponent<MeshCollider>();
							mc.sharedMesh = mfs[z].sharedMesh;
							ColliderControllerPTW.Collider = mc;
						}
						else
						{
							DebugPTW.LogWarning("Vertices maximos collider superados, pongo un BoxCollider!!!");
							BoxCollider mc = mfs[z].gameObject.AddComponent<BoxCollider>();
							ColliderControllerPTW.Collider = mc;
						}

					}
					else
					{
						ColliderControllerPTW.Collider = Existeelcollider;
					}
					
					ColliderControllerPTW.ObjetoPadre = _GameObject;
					PropiedadesAssetMesh PropiedadesAssetMesh = new PropiedadesAssetMesh();
					PropiedadesAssetMesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.CreadoEnGame_PTW;
					MeshDeformer mf1 = mfs[z].gameObject.AddComponent<MeshDeformer>();
					mf1.Init(CargandoFichero, ColliderControllerPTW.Collider, ExplosionesSystemController, PropiedadesAssetMesh, mfs[z], mfs[z].GetComponent<MeshRenderer>(), null);
					
					Meshes.Add(mf1);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(mfs[z], true);
				}
			}
		}

	}

	/// <summary>
	/// The flag is set before the work is done, so each ObjetosBundle is prepared only once, even
	/// by callers that come in again. The order matters: unwanted components are stripped first,
	/// then colliders are built, then the LOD controller is added.
	/// </summary>
	private static void CrearCollidersYLOD(ObjetosBundle ObjetoBundle)
	{

		if (ObjetoBundle.inicializadoColliderYLODS) { return; }
		ObjetoBundle.inicializadoColliderYLODS = true;

		GameObject _GameObject = ObjetoBundle.GameObjeto;
		QuitarMaterialesBundle_AMYG_HIJO_Y_ToolTipPointAnchorPTW(_GameObject);
		CrearColliders(_GameObject);
		CrearLODs(_GameObject);
	}

	public static void CrearLODs(GameObject gameObject)
	{
		gameObject.AddComponent<ColliderControllerLODs>().init(gameObject);
	}

	/// <summary>
	/// A MEC coroutine whose result goes to the static Objetoinstanciado rather than a return
	/// value; callers read that field once it has finished. A copy cached in the bundle is used
	/// when there is one. Otherwise the file bytes are loaded, the objects are rebuilt, the object
	/// is named after the asset and stored in the bundle, so later calls get copies.
	/// </summary>
	public static IEnumerator<float> InstanciarMM(Bundle Bundle, AssetDB AssetDB, MaterialesyShadersController MaterialesyShaders, GameObject RootObject, ProgresoPTW Progreso1, ProgresoPTW Progreso2, ProgresoPTW Progreso3)
	{
		Objetoinstanciado = Bundle.DameCopiaObjetoMMSacadodelBundle(AssetDB.IDAssetDB.ToInt64());
		if (Objetoinstanciado == null)
		{
			LoadMeshMakerFile LoadFile = new LoadMeshMakerFile();
			var ListMatsNoCalculados = new List<Material>();
			var x2 = MovementEffects.Timing.RunCoroutine(LoadFile.LoadFromBytes(Bundle.FicheroMM, ListMatsNoCalculados, MaterialesyShaders, Progreso1, Progreso2, Progreso3, true));
			// Each load stage waits until it is done before the next one starts, because
			// rebuilding the objects needs the loaded data.
			yield return MovementEffects.Timing.WaitUntilDone(x2);
			var x2Recomponer = MovementEffects.Timing.RunCoroutine(LoadFile.RecomponerObjetos(Progreso1, Progreso2, Progreso3));
			yield return MovementEffects.Timing.WaitUntilDone(x2Recomponer);

			LoadFile.ObjetoInstanciado.Objeto.name = AssetDB.AssetName;
			LoadFile.RehacerJerarquia(LoadFile.ObjetoInstanciado);
			Objetoinstanciado = LoadFile.ObjetoInstanciado;
			Bundle.AddObjetoMMSacadodelBundle(LoadFile.ObjetoInstanciado);
		}

	}

	internal static AssetMMLoad AssetInstanciado;
	internal static ProgresoPTW Progreso2;
	internal static ProgresoPTW Progreso3;
	public static LoadMeshMakerFile LoadFile;
	public static ObjetoInstanciado Objetoinstanciado;
	/// <summary>
	/// Only returns a copy cached in the bundle, and null if InstanciarMM has not yet loaded this
	/// asset. The result is also stored in Objetoinstanciado.
	/// </summary>
	public static ObjetoInstanciado InstanciarMM_Sync(Bundle Bundle, AssetDB AssetDB, GameObject RootObject, ProgresoPTW Progreso2, ProgresoPTW Progreso3 )
	{
		
		Objetoinstanciado = Bundle.DameCopiaObjetoMMSacadodelBundle(AssetDB.IDAssetDB.ToInt64());
		return Objetoinstanciado;
	}

	/// <summary>
	/// Re-encodes UTF-8 as ASCII with an empty replacement, so non-ASCII characters are dropped.
	/// For example, "café" gives "caf".
	/// </summary>
	public static string DevolverSoloCaracteresASCII(string inputString)
	{
		return System.Text.Encoding.ASCII.GetString(System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding(System.Text.Encoding.ASCII.EncodingName, new System.Text.EncoderReplacementFallback(string.Empty), new System.Text.DecoderExceptionFallback()), System.Text.Encoding.UTF8.GetBytes(inputString)));
	}

	/// <summary>
	/// Drops the last segment of Application.dataPath and keeps a trailing slash. For example,
	/// "A/B/Data" gives "A/B/".
	/// </summary>
	public static string AssetBundle_Path()
	{
		string[] Patha = UnityEngine.Application.dataPath.Split("/".ToCharArray());
		string Path = "";
		for (int i = 0; i < Patha.Length - 1; i++)
		{
			Path = Path + Patha[i] + "/";
		}

		return Path;
	}

	public static MaterialesyShadersController MaterialesyShaders;

	internal static string Traducir(string v)
	{
		return HelperNetWork.traducir(v);
	}

	public static string Plataforma()
	{
		var p = "Windows";
		return p;
	}
	internal static bool ObligarRefresh = false;

	/// <summary>
	/// Forces ObligarRefresh to true for the length of one Refresh, then puts back the earlier
	/// value so that nested calls do not leave it set.
	/// </summary>
	internal static void Refresh(bool obligar)
	{
		var ObligarRefreshAnterior = ObligarRefresh;
		ObligarRefresh = true;
		Refresh();
		ObligarRefresh = ObligarRefreshAnterior;
	}

	internal static bool RefreshSoloSeleccionados = false;
	internal static void Refresh()
	{
		CintaMain_MeshEditor.RefreshPaths();
	}
	/// <summary>
	/// Moves the active gizmo by the delta and does nothing when no gizmo is active.
	/// </summary>
	internal static void RefreshGizmoByDelta(Vector3 Delta)
	{
		if (CintaMain_MeshEditor.EditorGizmoSystem.ActiveGizmo)
		{
			CintaMain_MeshEditor.EditorGizmoSystem.ActiveGizmo.transformPTW.position += Delta;
		}
	}
	internal static void RefreshGizmo(Vector3 VerticeGizmoPosition)
	{
		CintaMain_MeshEditor.UpdateGizmoPosition(VerticeGizmoPosition);
		CintaMain_MeshEditor.UpdateRotacionGizmo();

	}

	/// <summary>
	/// Subtracts the floor of the number. For example, 3.75 gives 0.75, and -1.25 gives -1.25 -
	/// (-2) = 0.75.
	/// </summary>
	internal static float ParteDecimal(float numero, int Decimales = 2)
	{
		numero = (float)helperPTW.Round(numero, Decimales);
		double PorEntero = Math.Floor(numero);
		return (float)(numero - PorEntero);
	}

	

	internal static MetaversoController MetaversoController
	{
		get { return HelperCache.MetaversoController; }
	}

	public static bool Clonando { get { return _clonando; } set { _clonando = value; } }

	private static bool _clonando = false;
	public static bool Editable { get { return escenaMM.Editable; } }

	/// <summary>
	/// When a scene with recent item data is loaded, the Six counts as mine only if its user ID
	/// matches the logged-in user. With no scene or no item data, it counts as mine.
	/// </summary>
	public static bool EsMioelSIX
	{
		get
		{
			if (_escenaMM != null && _escenaMM.RecienteItemData != null)
			{
				return _escenaMM.RecienteItemData.IDusuario == Ologin.IDUsuario;
			}
			else
			{
					if (_escenaMM == null || _escenaMM.RecienteItemData == null)
					{
						return true;
					}
					else { return false; }
			}
		}
	}

	public static ModoKioscoController ModoKiosko { get; internal set; }

	public static bool Pause { get; internal set; }
	public static bool AudiosourceCameraEnabled
	{
		get { return HelperCache.MainCameraAudioListener.enabled; }
		set { HelperCache.MainCameraAudioListener.enabled = value; }
		
	}

	public static bool ActualizandoFormulario { get; internal set; }
	/// <summary>
	/// Filters apply to the main camera when post effects are on, or whenever director mode is off.
	/// </summary>
	internal static void Update_AplicarFiltrosaCamaraPrincipal()
	{
		HelperCache.AplicarFiltrosaCamaraPrincipal = PostFxEnabled || DirectorMode == false;
	}

	public static string ShareLinkLiteCopied = "";

	internal static int Bool2Int(bool valor)
	{
		return valor == false ? 0 : 1;
	}

	/// <summary>
	/// Stays true while Cinemachine gizmos are being edited, whatever is assigned. When it ends up
	/// false, the active montage key is refreshed.
	/// </summary>
	public static bool CancelModoRealizador { get { return _CancelModoRealizador; } set { _CancelModoRealizador = value || CintaMain_MeshEditor.CinemachineEditandoGizmos; if (!_CancelModoRealizador) { CintaMain_MeshEditor.UpdateMnotajeEscenaKeyActiva(); } } }

	private static bool _CancelModoRealizador = false;

	internal static int LayerSuelo = 27;
	internal static int MaterialSeleccionadoDuplicadoIndex = -1;
	internal static bool CreandoMaterial = false;

	internal static bool GPUInstanceElements = false;

	internal static bool PanelOpcionesModoAutoplayVisible = false;
	internal static bool LoginDentrodeExperiencia = false;
	public static bool DescargandoFichero = false;
	internal static bool IniciandoFormularioPropiedades = false;

	/// <summary>
	/// Puts the scene, the Lua interpreter and the cache into play mode. VR is taken from the
	/// editor's toggle before the cache enters play mode.
	/// </summary>
	internal static void EnterPlayMode()
	{
		escenaMM.EnterPlayMode();
		LUAPTW_Interprete.EnterPlayMode();
		HelperCache.VRActiva = CintaMain_MeshEditor.VREnabled.isOn;
		HelperCache.EnterPlayMode();
		
	}

	/// <summary>
	/// Turns VR off first, then takes the interpreter, cache, GPU instancing and scene out of play
	/// mode.
	/// </summary>
	internal static void ExitPlayMode()
	{
		HelperCache.VRActiva = false;
		LUAPTW_Interprete.ExitPlayMode();
		HelperCache.ExitPlayMode();		
		GPUInstancingPTW.ExitPlayMode();
		escenaMM.ExitPlayMode();
	}


	/// <summary>
	/// The materials registered for the scene are destroyed last, after the helper caches have
	/// closed.
	/// </summary>
	internal static void CloseEscena()
	{
		HelperCache.CloseEscena();
		helperPTW_SA.CloseEscena();
		InterpoladoresAsincronos.CloseEscena();
		helperPTW.EliminarMaterialesCambiados();
	}

	/// <summary>
	/// Duplicates are detected by name, so a different material with the same name as one already
	/// registered is not added.
	/// </summary>
	public static void MaterialesNuevosParaEliminarAldescargarEscena(Material mat)
	{
		if (MaterialesAEliminar.FindIndex(q => q.name == mat.name) == -1)
		{
			MaterialesAEliminar.Add(mat);
		}
	}

	/// <summary>
	/// Destroys every registered material at once, then empties the list so that it can be reused
	/// for the next scene.
	/// </summary>
	public static void EliminarMaterialesCambiados()
	{
		
		var length = MaterialesAEliminar.Count;
		for (int i = 0; i < length; i++)
		{
			UnityEngine.Object.DestroyImmediate(MaterialesAEliminar[i]);
		}
		MaterialesAEliminar.Clear();
	}

	public static Material ExisteMaterialDisolver(Material materialOriginal, bool invert)
	{
		return MaterialesyShadersController.ExisteMaterialDisolver(materialOriginal, invert);
	}

	/// <summary>
	/// The dissolve copy of a material (one per original and direction, made the first time and
	/// registered with the dissolve controller; freed when the scene closes).
	/// </summary>
	public static Material DameMaterialDisolve(Material MaterialOriginal, DisolveShaderType DisolveShaderType, bool invert)
	{
		// The copy gets the name suffix "_Disolve", the mask type and the invert flag as shader
		// floats. It is registered with the controller, so ExisteMaterialDisolver finds it next
		// time, and it is also kept in MaterialesDisolve for ClearMaterialesDisolve.
		if (MaterialOriginal == null) return null;
		Material Existe = ExisteMaterialDisolver(MaterialOriginal, invert);
		if (Existe != null) return Existe;
		Material Nuevo = new Material(MaterialOriginal);
		Nuevo.name = MaterialOriginal.name + "_Disolve";
		Nuevo.SetFloat("_DissolveMaskType", (int)DisolveShaderType);
		Nuevo.SetFloat("_DissolveInvert", invert ? 1f : 0f);
		AddMaterialDisolve(new Material2MaterialDisolver { MaterialOriginal = MaterialOriginal, MaterialDisolver = Nuevo, Invert = invert });
		MaterialesDisolve.Add(new Material2Disolve { MatOriginal = MaterialOriginal, MaterialDisolve = Nuevo });
		return Nuevo;
	}

	public static void AddMaterialDisolve(Material2MaterialDisolver Mat)
	{
		MaterialesyShadersController.AddMaterialDisolve(Mat);
	}

	public static void DelMaterialDisolve(Material Mat)
	{
		MaterialesyShadersController.DelMaterialDisolve(Mat);
	}

	/// <summary>
	/// Unregisters each copy from the controller by its original material, then destroys the copy.
	/// Object.Destroy waits until the end of the frame, so the copies still exist until then.
	/// </summary>
	private static void ClearMaterialesDisolve()
	{
		for (int i = 0, m = MaterialesDisolve.Count; i < m; i++)
		{
			helperPTW.DelMaterialDisolve(MaterialesDisolve[i].MatOriginal);
			UnityEngine.Object.Destroy(MaterialesDisolve[i].MaterialDisolve);
		}
		MaterialesDisolve.Clear();
	}
}
