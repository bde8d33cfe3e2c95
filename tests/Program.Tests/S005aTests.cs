// Jobs of 005_EnhancedScrollerDemos/src (ActionPath.cs … DisolversPTW.cs: the mesh editor
// and the scene asset model, ../shared/jobs/005-a.md), each from the start: the Player's scenes are
// loaded, the editor runs, and the job's code is used on objects of the running program.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class S005aTests
{
	// The editor scene is running: CintaMain_MeshEditor is the editor found by the program.
	static CintaMain_MeshEditor Editor()
	{
		Game.Start(30);
		var editor = Game.Find<CintaMain_MeshEditor>();
		Assert.NotNull(editor);
		return editor;
	}

	// A scene object as the editor makes one: an Asset on a GameObject under the editor's root.
	static Asset NuevoAsset(CintaMain_MeshEditor editor, string nombre)
	{
		var go = new GameObject(nombre);
		go.transform.SetParent(editor.transform);
		var asset = new Asset();
		asset.GameObject = go;
		return asset;
	}

	// editor-startup-and-updates: scene 1 holds the editor, its Awake registered it and its start ran.
	[Fact]
	public void EditorStarts()
	{
		var editor = Editor();
		Assert.Same(editor, helperPTW.CintaMain_MeshEditor);
		Assert.True(helperPTW.isPlayingPrograma);
	}

	// asset-base-model: an asset's default path is made on demand, once, and XML booleans read back.
	[Fact]
	public void AssetDefaultPath()
	{
		var asset = NuevoAsset(Editor(), "cubo");
		PathGameObject path = asset.DameDefaultPath(true);
		Assert.NotNull(path);
		Assert.True(path.IsDefault);
		Assert.Same(path, asset.DameDefaultPath(false));
		Assert.True(asset.ExistePath(false));
		Assert.True(Helper_CargaXML.buleano("true"));
		Assert.False(Helper_CargaXML.buleano("0"));
	}

	// mesh-asset-tree: a child added to a parent row is its descendant; rows sort by Zorder.
	[Fact]
	public void MeshAssetTree()
	{
		var editor = Editor();
		var padre = new AssetMesh(NuevoAsset(editor, "padre"));
		var hijo = new AssetMesh(NuevoAsset(editor, "hijo"));
		var nieto = new AssetMesh(NuevoAsset(editor, "nieto"));
		padre.AddHijo(hijo);
		padre.AddHijo(hijo);
		hijo.AddHijo(nieto);
		Assert.Single(padre.Hijos);
		Assert.Same(padre, hijo.PadreAsset);
		Assert.True(nieto.EsDescendiente(padre));
		Assert.False(padre.EsDescendiente(nieto));
		hijo.Zorder = 1;
		nieto.Zorder = 2;
		Assert.Equal(-1, hijo.CompareTo(nieto));
	}

	// clone-records: a clone record is kept once per new path; AddRange does not check.
	[Fact]
	public void CloneRecords()
	{
		var asset = NuevoAsset(Editor(), "clonado");
		var path = asset.DameDefaultPath(true);
		var clonados = new ClonadosPTW();
		clonados.Add(new ClonadoDataPath(ClonadoDataBase.ClonadoDataType.Path) { New = path });
		clonados.Add(new ClonadoDataPath(ClonadoDataBase.ClonadoDataType.Path) { New = path });
		Assert.Equal(1, clonados.Count);
		clonados.AddRange(new List<ClonadoDataBase> { new ClonadoDataPath(ClonadoDataBase.ClonadoDataType.Path) { New = path } });
		Assert.Equal(2, clonados.Count);
	}

	// transform-keyframes: rotation keys on a path, looked up by percentage, survive the XML round trip.
	[Fact]
	public void RotationKeys()
	{
		var path = NuevoAsset(Editor(), "rotado").DameDefaultPath(true);
		var rotaciones = new CLocalRotations(path);
		rotaciones.ADDorModify(0.5f, Quaternion.Euler(0, 90, 0));
		rotaciones.ADDorModify(0.2f, Quaternion.identity);
		Assert.Equal(1, rotaciones.DameSubkeyIndex(0.6f));
		Assert.Equal(-1, rotaciones.DameSubkeyIndex(0.1f));
		var copia = new CLocalRotations(path);
		copia.FromXML(rotaciones.ToXML(), path, 0);
		Assert.Equal(2, copia.items.Count);
		// the key at 0.5 holds the quarter turn it was given, also after the round trip
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 90, 0), ((CLocalRotation)copia.items.Find(k => k.PorcentajeSegmento == 0.5f)).LocalRotation), 1);
	}

	// misc-object-keyframes: a material key's copy is a material key with its material, glow and add settings.
	[Fact]
	public void MaterialKeyClone()
	{
		var path = NuevoAsset(Editor(), "material").DameDefaultPath(true);
		var clave = new MaterialPropiedadPTW { Path = path, Material = new MaterialPTW("Diffuse"), Glow = true, AddEffect = true };
		PropiedadObjetoPTW copia = clave.Clone();
		var material = Assert.IsType<MaterialPropiedadPTW>(copia);
		Assert.Equal("Diffuse", material.Material.Material.shader.name);
		Assert.True(material.Glow);
		Assert.True(material.AddEffect);
	}

	// misc-object-keyframes: a motion blur key copied onto another motion blur key gives it its settings.
	[Fact]
	public void MotionBlurKeyCopyTo()
	{
		Editor();
		var clave = new CMotionBlur { ShutterAngle = 90, SampleCount = 4 };
		var destino = new CMotionBlur { PorcentajeSegmento = 0.5f };
		clave.CopyTo(ref destino);
		Assert.Equal(90f, destino.ShutterAngle);
		Assert.Equal(4, destino.SampleCount);
		Assert.Equal(0.5f, destino.PorcentajeSegmento);
	}

	// misc-object-keyframes: a zone key between two keys is placed at its fraction of the segment.
	[Fact]
	public void ZoneKeyInterpolates()
	{
		Editor();
		var a = new ZonaPTW { PorcentajeSegmento = 0.2f };
		var b = new ZonaPTW { PorcentajeSegmento = 0.6f };
		Assert.Equal(0.5f, a.Interpolar(b, 0.4f).PorcentajeSegmento, 4);
	}

	// asset-mover-links: a collider switched off for a while gets its own state back; a second
	// switch-off does not overwrite the saved state.
	[Fact]
	public void ColliderStateRestored()
	{
		var asset = NuevoAsset(Editor(), "con collider");
		var col = asset.GameObject.AddComponent<BoxCollider>();
		col.enabled = false;
		var activo = new ColliderActivo { Collider = col };
		activo.DesactivarCollider();
		col.enabled = true;
		activo.DesactivarCollider();
		activo.ReactivarCollideraEstadoAnterior();
		Assert.False(col.enabled);
	}

	// postprocess-keyframes: ambient occlusion settings go to XML and back.
	[Fact]
	public void AmbientOcclusionXml()
	{
		Editor();
		var a = new AmbientOclusionPTW { Intensity = 1f, radius = 0.7f, AmbientOnly = true };
		var b = new AmbientOclusionPTW();
		b.FromXML(a.ToXML());
		Assert.Equal(1f, b.Intensity, 4);
		Assert.Equal(0.7f, b.radius, 4);
		Assert.True(b.AmbientOnly);
	}

	// vertex-angle-surface-dimensions: a distance measurement between two vertices of a mesh is
	// saved with its vertices and read back.
	[Fact]
	public void MeasurementXml()
	{
		var editor = Editor();
		var malla = new GameObject("malla").AddComponent<MeshFilter>();
		malla.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(3, 4, 0), Vector3.up } };
		var fila = new AssetMesh(NuevoAsset(editor, "medido"));
		var cota = new CotaData();
		cota.TipoCota = TipoCotaPTW.Distancia;
		cota.AddVerticeCotas(malla, 0, fila, 0, malla.gameObject, TipoCotaPTW.Distancia);
		cota.AddVerticeCotas(malla, 1, fila, 0, malla.gameObject, TipoCotaPTW.Distancia);
		var copia = new CotaData();
		copia.FromXML(cota.ToXML().ToString());
		Assert.Equal(TipoCotaPTW.Distancia, copia.TipoCota);
		Assert.Equal(2, copia.Vertices.Count);
		Assert.Equal(1, copia.Vertices[1].Vertice_or_Face_Index);
	}

	// cinemachine-vector-math: the camera library's vector helpers.
	[Fact]
	public void CinemachineVectorMath()
	{
		Editor();
		Assert.Equal(new Vector3(1, 0, 3), Cinemachine.Utility.UnityVectorExtensions.ProjectOntoPlane(new Vector3(1, 2, 3), Vector3.up));
		Assert.Equal(-90f, Cinemachine.Utility.UnityVectorExtensions.SignedAngle(Vector3.right, Vector3.forward, Vector3.up), 3);
		Assert.Equal(new Rect(-1, -1, 4, 4), Cinemachine.Utility.UnityRectExtensions.Inflated(new Rect(0, 0, 2, 2), Vector2.one));
	}

	// particle-fx-helpers: an effect with no life left is destroyed on its first frame; the
	// auto-rotation turns 40° a second about Y.
	[Fact]
	public void ParticleHelpers()
	{
		Editor();
		var efecto = new GameObject("efecto");
		efecto.AddComponent<AutoDestruir>().Vida = 0;
		var giro = new GameObject("giro").AddComponent<CFX2_AutoRotate>();
		EngineHost.Run(60);
		Assert.True(efecto == null);
		Assert.Equal(40f, giro.transform.eulerAngles.y, 1);
	}

	// lua-autocomplete: the caret inside a quoted literal gives the literal and its span.
	[Fact]
	public void CaretInsideQuotes()
	{
		Editor();
		var auto = new GameObject("autocompletado").AddComponent<AutoCompletionBehaviour>();
		Assert.True(auto.EstoyEntreComillas("print(\"ab\")", 8, out string palabra, out Vector2 span));
		Assert.Equal("\"ab\"", palabra);
		Assert.Equal(new Vector2(6, 10), span);
		Assert.False(auto.EstoyEntreComillas("print(x)", 6, out _, out _));
	}

	// ui-small-helpers: the logo camera cycles its effects, the last wrapping to the first.
	[Fact]
	public void LogoEffectsCycle()
	{
		Editor();
		var camara = new GameObject("logo").AddComponent<Camera>();
		var e0 = camara.gameObject.AddComponent<EfectoLogo>();
		var e1 = camara.gameObject.AddComponent<EfectoLogo>();
		var e2 = camara.gameObject.AddComponent<EfectoLogo>();
		e0.enabled = false; e1.enabled = false;
		var holder = new GameObject("logo controller");
		holder.SetActive(false);
		var logo = holder.AddComponent<CameraLogoController>();
		logo.CamaraLogo = camara;
		holder.SetActive(true);
		logo.ActivarEfecto();
		Assert.False(e2.enabled);
		Assert.True(e0.enabled);
	}
	// photo-filter-color-pickers: the editor's colour picker sends its colour with the filter name.
	[Fact]
	public void ColorPickerSendsFilter()
	{
		Editor();
		var selector = Game.Find<ColorSelectorController>();
		Assert.NotNull(selector);
		var receptor = selector.AvisarA.AddComponent<ReceptorFiltro>();
		// What Show("Sepia", …) does before its panel tween: the picker is shown with the filter.
		selector.gameObject.SetActive(true);
		selector.Filtro = "Sepia";
		selector.Rojo.maxValue = 255;
		selector.Rojo.value = 255;
		selector.Aplicar_Click();
		Assert.Equal(255, selector.ColorSeleccionado.r);
		Assert.Equal("Sepia", receptor.Filtro);
	}

	// lua-console-debug-help: a warning in the script console counts as an error.
	[Fact]
	public void ConsoleWarningCounts()
	{
		Editor();
		var consola = Game.Find<ConsolaLUA_Controller>();
		Assert.NotNull(consola);
		Assert.False(consola.HayErrores());
		consola.AddMensaje(TipoMensajeConsola.info, "ok", 1);
		Assert.False(consola.HayErrores());
		consola.AddMensaje(TipoMensajeConsola.Warning, "w", 3);
		Assert.True(consola.HayErrores());
	}

	// six-montage-timeline: the montage cursor shows minutes:seconds and the hundredths apart.
	[Fact]
	public void MontageCursorTime()
	{
		Editor();
		var cursor = Game.Find<CursorGeneralController>();
		Assert.NotNull(cursor);
		// The scene gives the two labels one Text; the panel has one each.
		cursor.Centesimas = new GameObject("Centesimas").AddComponent<UnityEngine.UI.Text>();
		cursor.UpdateTiempo(65.37f);
		Assert.Equal("01:05", cursor.Tiempo.text);
		Assert.Equal(".37", cursor.Centesimas.text);
	}
	// app-shell-cinta-main: on a screen narrower than 1920 the canvases scale down in proportion.
	[Fact]
	public void CanvasScaleOnSmallScreen()
	{
		Editor();
		Assert.NotNull(Game.Find<CanvasResicePTW>());
		Assert.Equal(1f, CanvasResicePTW.ScaleFactor());
		Screen.SetResolution(1280, 720, true);
		Assert.Equal(0.667f, CanvasResicePTW.ScaleFactor(), 3);
	}

	// shopping-cart: the cart button's badge shows the item count, and hides at zero.
	[Fact]
	public void CartBadgeCount()
	{
		Editor();
		var boton = Game.Find<BotonCarritoController>();
		Assert.NotNull(boton);
		boton.PonerElementos(3);
		Assert.Equal(3, boton.ElementosCarrito.elementos);
		boton.PonerElementos(0);
		Assert.Equal(0, boton.ElementosCarrito.elementos);
	}

	// character-animation-queue: the queue's total time is each clip's length times its repeats.
	[Fact]
	public void AnimationQueueTotal()
	{
		Editor();
		var cola = new AnimacionesSeleccionadas();
		cola.Animaciones.Add(new AnimationClipPTWReferencia { Length = 2f, Veces = 3 });
		cola.Animaciones.Add(new AnimationClipPTWReferencia { Length = 1.5f, Veces = 2 });
		cola.UpdateTotalTime();
		Assert.Equal(9f, cola.TotalTime, 3);
	}

	// selection-modes: an edge and its reverse are the same edge, but not exactly equal.
	[Fact]
	public void EdgeComparison()
	{
		Editor();
		var a = new EdgePTW(Vector3.zero, Vector3.one);
		var b = new EdgePTW(Vector3.one, Vector3.zero);
		Assert.True(EdgePTW.SonIguales(a, b));
		Assert.False(EdgePTW.EsExactamenteIgual(a, b, false));
		Assert.True(EdgePTW.EsExactamenteIgual(a, b, true));
	}

	// place-asset-with-mouse: an asset is measured unrotated at the origin, so a turned cube is 1×1×1.
	[Fact]
	public void PlacedAssetSize()
	{
		var editor = Editor();
		var cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cubo.transform.position = new Vector3(5, 0, 0);
		cubo.transform.rotation = Quaternion.Euler(0, 45, 0);
		Vector3 size = editor.GetGameObjectSize(cubo);
		Assert.Equal(1f, size.x, 3);
		Assert.Equal(1f, size.z, 3);
		Assert.Equal(new Vector3(5, 0, 0), cubo.transform.position);
	}

	// asset-store-browser: the store sends its texts Base64-encoded.
	[Fact]
	public void StoreEncodesTexts()
	{
		Editor();
		var tienda = Game.Find<AssetStoreController>();
		Assert.NotNull(tienda);
		Assert.Equal("YWJj", tienda.Encode64("abc"));
	}
	// screen-capture-and-lights: a light's shadows go off out of the shadow distance and its own
	// shadow mode comes back in range.
	[Fact]
	public void LightShadowsByDistance()
	{
		Editor();
		var luz = new GameObject("luz").AddComponent<Light>();
		luz.shadows = LightShadows.Soft;
		luz.transform.position = new Vector3(0, 0, 5);
		var luces = new LucesPTW(luz, null);
		luces.ProcesarDistanciaSQR(Vector3.zero);
		Assert.True(luces.UpdateShadow(100f, true, out _));
		Assert.Equal(LightShadows.Soft, luz.shadows);
		luces.ProcesarDistanciaSQR(new Vector3(0, 0, 50));
		Assert.True(luces.UpdateShadow(100f, true, out _));
		Assert.Equal(LightShadows.None, luz.shadows);
	}

	// audio-source-asset: a sound asset's clip reference is saved and read back.
	[Fact]
	public void AudioClipXml()
	{
		Editor();
		var clip = new AudioClipPTW { IDAssetDB = "7" };
		var copia = new AudioClipPTW();
		copia.FromXML(clip.ToXML());
		Assert.Equal("7", copia.IDAssetDB);
	}

	// dissolve-effects: the scene's dissolve controller keeps each material pair once and pushes
	// the edge settings to every pair.
	[Fact]
	public void DissolveEdgeSettings()
	{
		Editor();
		var disolver = Game.Find<ControllerDisolversPTW>();
		Assert.NotNull(disolver);
		var par = new Material2MaterialDisolver { MaterialOriginal = new Material(Shader.Find("Standard")), MaterialDisolver = new Material(Shader.Find("Standard")) };
		disolver.AddMaterialDisolve(par);
		disolver.AddMaterialDisolve(par);
		Assert.Single(disolver.Materiales);
		disolver.ColorEdge = Color.red;
		disolver.DissolveEdgeWidth = 0.5f;
		Assert.Equal(Color.red, par.ColorEdge);
		Assert.Equal(0.5f, par.DissolveEdgeWidth);
		Assert.Single(disolver.MaterialesDisolverToArray());
	}
	// login-and-display-settings: the login screen's vsync toggle and monitor choice change the
	// quality settings and the screen, and the monitor is remembered.
	[Fact]
	public void LoginScreenDisplaySettings()
	{
		Editor();
		var login = Game.Find<Controller_Login_UI>();
		Assert.NotNull(login);
		login.VSync.isOn = true;
		login.Vsync_Change();
		Assert.Equal(1, QualitySettings.vSyncCount);
		login.VSync.isOn = false;
		login.Vsync_Change();
		Assert.Equal(0, QualitySettings.vSyncCount);
		login.SetMonitorIndex(0);
		Assert.Equal(0, PlayerPrefs.GetInt("UnitySelectMonitor", -1));
		Assert.Equal(Display.displays[0].systemWidth, Screen.width);
	}

	// city-generator: a generated city's settings (seed, blocks) are saved and read back.
	[Fact]
	public void CitySettingsXml()
	{
		Editor();
		var cscape = Game.Find<CScapePTW>();
		Assert.NotNull(cscape);
		var ciudad = new CityDataPTW(cscape.MaterialCalles, cscape.MaterialEdificios) { RandomSeed = 1234, BlocksX = 3, BlocksZ = 4 };
		var copia = new CityDataPTW(cscape.MaterialCalles, cscape.MaterialEdificios);
		copia.FromXML(ciudad.ToXML().ToString());
		Assert.Equal(1234, copia.RandomSeed);
		Assert.Equal(3, copia.BlocksX);
		Assert.Equal(4, copia.BlocksZ);
	}

	// city-district-panel: a district's street settings are saved and read back.
	[Fact]
	public void DistrictSettingsXml()
	{
		Editor();
		var barrio = new BarrioDataPTW { MaterialID1 = 2, MaterialSideWalk = 5, SideWalkSize = 3 };
		var copia = new BarrioDataPTW();
		copia.FromXML(barrio.ToXML().ToString());
		Assert.Equal(2, copia.MaterialID1);
		Assert.Equal(5, copia.MaterialSideWalk);
		Assert.Equal(3, copia.SideWalkSize);
	}
	// virtual-camera-keyframes: framing between two camera keys is eased value by value.
	[Fact]
	public void ComposerFramingInterpolates()
	{
		Editor();
		var a = new ComposerSettingsData { m_ScreenX = 0.2f, m_BiasX = 0f };
		var b = new ComposerSettingsData { m_ScreenX = 0.6f, m_BiasX = 1f };
		var mitad = a.Interpolar(a, b, 0.5f, EaseType.linear);
		Assert.Equal(0.4f, mitad.m_ScreenX, 3);
		Assert.Equal(0.5f, mitad.m_BiasX, 3);
	}

	// positional-sound-and-packs: a sound pack asset takes the clips of its sources and finds them
	// by name.
	[Fact]
	public void SoundPackFindsClips()
	{
		Editor();
		var pack = new GameObject("pack");
		pack.SetActive(false);
		foreach (var nombre in new[] { "a", "b" })
		{
			var fuente = new GameObject(nombre).AddComponent<AudioSource>();
			fuente.clip = AudioClip.Create(nombre, 100, 1, 44100, false);
			fuente.transform.SetParent(pack.transform);
		}
		var sonidos = pack.AddComponent<ControllerAsset_PackSonidos>();
		pack.SetActive(true);
		Assert.Equal("b", sonidos.DameSonido("b").name);
		Assert.Null(sonidos.DameSonido("c"));
	}
	// basix-runtime: a script class declares its local variables as Lua; a second local of the same
	// name is refused.
	[Fact]
	public void ScriptClassLocals()
	{
		Editor();
		var clase = new ClaseBasix(true);
		var x = new VariableLUA { Nombre = "x", Tipo = MoonSharp.Interpreter.DataType.Number, Valor_NumeroInicial = 5 };
		Assert.True(clase.AddVariableLocal(x));
		Assert.False(clase.AddVariableLocal(new VariableLUA { Nombre = "x", Tipo = MoonSharp.Interpreter.DataType.Number }));
		Assert.Equal("local x=5" + System.Environment.NewLine, clase.DefinicionVariables());
	}

	// environment-keyframes: an environment key between two others is placed at its fraction of the
	// segment.
	[Fact]
	public void EnvironmentKeyFraction()
	{
		var path = NuevoAsset(Editor(), "entorno").DameDefaultPath(true);
		var a = new CSceneIlumination(path) { PorcentajeSegmento = 0.2f };
		var b = new CSceneIlumination(path) { PorcentajeSegmento = 0.6f, AmbienOclussionVoxelland = 1f };
		a.InterPolarSubkey = true;
		a.TweenType = EaseType.linear;
		var medio = (CSceneIlumination)a.Interpolar(a, b, 0.3f, path);
		Assert.True(medio.EsSubkeyInterpolado);
		Assert.Equal(0.25f, medio.AmbienOclussionVoxelland, 2);
	}
	// subkey-copy-paste: a copied subkey can be pasted only onto a subkey of the same property.
	[Fact]
	public void SubkeyCopyPaste()
	{
		var path = NuevoAsset(Editor(), "copiado").DameDefaultPath(true);
		var panel = Game.Find<CopiarPegarSubkeysController>();
		Assert.NotNull(panel);
		var zona = new ZonaPTW { Path = path };
		panel.Copiar += () => zona;
		panel.TipoPropiedadObjeto = zona.TipoPropiedadObjeto;
		panel.Copiar_Click();
		Assert.Same(zona, panel.SubkeyCopiada);
		Assert.True(panel.PegarBoton.interactable);
		panel.TipoPropiedadObjeto = TipoPropiedadObjeto.LocalRotation;
		panel.UpdateBotones();
		Assert.False(panel.PegarBoton.interactable);
	}
	// laser-measure: a laser measure key's axes, gizmo space and spacing are saved and read back.
	[Fact]
	public void LaserMeasureXml()
	{
		var path = NuevoAsset(Editor(), "laser").DameDefaultPath(true);
		var laser = new CotaLaser(null, false, path) { X = false, LocalGizmo = false, Space = 0.5f };
		var copia = new CotaLaser(null, true, path);
		copia.Especifico_FromXML(laser.Especifico_ToXML().ToString());
		Assert.False(copia.X);
		Assert.True(copia.Y);
		Assert.False(copia.LocalGizmo);
		Assert.Equal(0.5f, copia.Space, 3);
	}

	// city-building-panel: a building read from an empty document has every setting at zero.
	[Fact]
	public void BuildingFromEmptyXml()
	{
		Editor();
		var edificio = new BuildingDataPTW { FloorLevelShape = 3, FacadeMat1 = 2 };
		edificio.FromXML("");
		Assert.Equal(0, edificio.FloorLevelShape);
		Assert.Equal(0, edificio.FacadeMat1);
	}
	// duplicate-clone-detach: a live clone registered with the editor takes its source's mesh when
	// the editor refreshes its clones; a second clone on the same mesh filter is not registered.
	[Fact]
	public void LiveCloneFollowsSource()
	{
		var editor = Editor();
		var origen = new GameObject("origen");
		var mallaOrigen = origen.AddComponent<MeshFilter>();
		var rendererOrigen = origen.AddComponent<MeshRenderer>();
		var copia = new GameObject("copia");
		copia.AddComponent<MeshFilter>();
		copia.AddComponent<MeshRenderer>();
		var clon = copia.AddComponent<ClonadoFromMesh>();
		clon.init(editor, mallaOrigen, rendererOrigen);
		editor.AddClonadoMesh(clon);
		editor.AddClonadoMesh(clon);
		Assert.Single(editor.Clonados.FindAll(e => e == clon));
		mallaOrigen.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
		editor.UpdateClonados();
		Assert.Same(mallaOrigen.sharedMesh, copia.GetComponent<MeshFilter>().sharedMesh);
	}
	// lua-block-data-codegen: an if block with empty branches is written out as Lua.
	[Fact]
	public void IfBlockToLua()
	{
		Editor();
		var si = new BloqueLua_IF_DataFinal(new BloqueLuaData());
		si.Condicion = "x>1";
		string lua = si.ToLua(0).ToString();
		// The condition is stored parsed (spaced): "x > 1".
		Assert.StartsWith("if x > 1 then", lua);
		Assert.Contains("else", lua);
		Assert.Contains("end --if x > 1", lua);
	}

	// city-weather: the city panel's snow and puddle sliders go into the street and building materials.
	[Fact]
	public void CityWeatherToMaterials()
	{
		Editor();
		var cscape = Game.Find<CScapePTW>();
		var panel = Game.Find<PanelOpcionesCScape>();
		panel.Init(cscape);
		panel.ClimaOpciones.Nieve.value = 0.3f;
		panel.ClimaOpciones.Water.value = 0.5f;
		panel.ClimaOpciones.ToPath();
		Assert.Equal(1.38f, cscape.MaterialEdificios.GetFloat("_Occlusion"), 3);
		Assert.Equal(2.2f, cscape.MaterialCalles.GetFloat("_Puddles"), 3);
		Assert.True(cscape.MaterialCalles.IsKeywordEnabled("_USE_SNOW_MOSS_DIRT_ON"));
	}

	// photo-texture-transitions: between an interpolated photo key and the next the frame blends
	// from one image to the other; a key that is not interpolated holds its own image.
	[Fact]
	public void PhotoKeyTransition()
	{
		Editor();
		var a = new TexturasPTW(null, false) { InterPolarSubkey = true };
		a.AddTextura(new Texture2D(2, 2) { name = "a" });
		var b = new TexturasPTW(null, false);
		b.AddTextura(new Texture2D(2, 2) { name = "b" });
		var t = new TexturasPTW(null, false);
		t.Interpolar_Especifico(a, b, 0.5f, null, 0.5f, null);
		Assert.Equal(0.5f, t.PorcentajeSUBsegmento, 3);
		Assert.Equal("a", t.TexturaFrom.name);
		Assert.Equal("b", t.TexturaTo.name);
		a.InterPolarSubkey = false;
		t.Interpolar_Especifico(a, b, 0.5f, null, 0.5f, null);
		Assert.Equal(1f, t.PorcentajeSUBsegmento, 3);
		Assert.Equal("a", t.TexturaTo.name);
	}

	// avatar-reyes-editor: an avatar key's look (type, hair, hat, beard) is saved and read back.
	[Fact]
	public void AvatarKeyXml()
	{
		var path = NuevoAsset(Editor(), "avatar").DameDefaultPath(true);
		var a = new AvatarReyesPropiedad(path);
		a.AvatarReyesData.Tipo = TipoAvatarReyes.Man;
		a.AvatarReyesData.hair = 3;
		a.AvatarReyesData.hatactive = true;
		a.AvatarReyesData.beard = new Vector4(0.5f, 0, 1, 1);
		var b = new AvatarReyesPropiedad(path);
		b.Especifico_FromXML(a.Especifico_ToXML().ToString());
		Assert.Equal(TipoAvatarReyes.Man, b.AvatarReyesData.Tipo);
		Assert.Equal(3, b.AvatarReyesData.hair);
		Assert.True(b.AvatarReyesData.hatactive);
		Assert.Equal(0.5f, b.AvatarReyesData.beard.x, 3);
	}

	// water-hq: in Six mode a water key is not blended: the earlier key's settings hold until the
	// cursor reaches the next key.
	[Fact]
	public void WaterKeysStep()
	{
		var editor = Editor();
		var panel = Game.Find<PanelTipoSelectorController>();
		panel.EditSix.isOn = true;
		panel.EditSix_Click();
		EngineHost.Run(2);
		Assert.False(helperPTW.EditandoMeshMaker);
		var path = NuevoAsset(editor, "agua").DameDefaultPath(true);
		var a = new AguaHQ(path) { PorcentajeSegmento = 0.2f };
		var b = new AguaHQ(path) { PorcentajeSegmento = 0.6f };
		a.Data.Transparent = 1f;
		b.Data.Transparent = 9f;
		var t = new AguaHQ(path);
		helperPTW.SetPorcentajeGeneralInPlaySix(0.4f);
		t.Interpolar_Especifico(a, b, 0.5f, null, 0.4f, path);
		Assert.Equal(1f, t.Data.Transparent);
		helperPTW.SetPorcentajeGeneralInPlaySix(0.601f);
		t.Interpolar_Especifico(a, b, 0.99f, null, 0.601f, path);
		Assert.Equal(9f, t.Data.Transparent);
	}

	// road-spline-asset-placement: an asset repeated along a road sits at its offset, mirrored on
	// the left side and centred in the middle.
	[Fact]
	public void SplineAssetOffset()
	{
		Editor();
		var punto = new AssetSplinePoint { LocalPosition = new Vector3(0, 0, 5), Rotation = Quaternion.identity };
		var datos = new AssetSplineData(null) { OffsetPosition = new Vector3(3, 1, 0) };
		Assert.Equal(new Vector3(-3, 1, 5), punto.PosicionTrasOffsetPosition(datos, AssetSplinePositionType.Izquierda));
		Assert.Equal(new Vector3(3, 1, 5), punto.PosicionTrasOffsetPosition(datos, AssetSplinePositionType.Derecha));
		Assert.Equal(new Vector3(0, 1, 5), punto.PosicionTrasOffsetPosition(datos, AssetSplinePositionType.Centro));
	}

	// asset-instancing-from-xml: a bundle's object tree is read depth first, each entry naming its
	// parent; a prefab entry's children are not read.
	[Fact]
	public void BundleTreeFlattened()
	{
		Editor();
		string xml = "<Name>casa</Name><isPf>false</isPf><As><A><Name>puerta</Name><isPf>false</isPf><As><A><Name>pomo</Name><isPf>true</isPf>"
			+ "<As><A><Name>no</Name></A></As></A></As></A><A><Name>tejado</Name><isPf>true</isPf></A></As>";
		var lista = new AssetBundle_A().FromXML(xml);
		Assert.Equal(new[] { "casa", "puerta", "pomo", "tejado" }, lista.Select(a => a.Name).ToArray());
		Assert.Equal("puerta", lista[2].Padre);
		Assert.Equal("casa", lista[3].Padre);
	}

	// audio-visualizers: a clip's waveform is plotted into a texture (amplitude 0.5 on row 75 of 100).
	[Fact]
	public void WaveformDrawn()
	{
		Editor();
		var go = new GameObject("onda");
		var v = go.AddComponent<AudioWaveFormVisualizerXXX>();
		v.rawimage = go.AddComponent<UnityEngine.UI.RawImage>();
		v.MusicPlayer = go.AddComponent<AudioSource>();
		var clip = AudioClip.Create("onda", 1000, 1, 44100, false);
		var muestras = new float[1000];
		for (int i = 0; i < muestras.Length; i++) muestras[i] = 0.5f;
		clip.SetData(muestras, 0);
		v.MusicPlayer.clip = clip;
		v.Dibujar();
		Assert.Equal(v.waveformColor, v.texture.GetPixel(10, 75));
		Assert.Equal(v.backgroundColor, v.texture.GetPixel(10, 10));
		// a stereo clip is plotted whole: its second half (amplitude -0.5, row 25) lands on the right
		var estereo = AudioClip.Create("onda2", 1000, 2, 44100, false);
		var muestras2 = new float[2000];
		for (int i = 0; i < muestras2.Length; i++) muestras2[i] = i < 1000 ? 0.5f : -0.5f;
		estereo.SetData(muestras2, 0);
		v.MusicPlayer.clip = estereo;
		v.Dibujar();
		Assert.Equal(v.waveformColor, v.texture.GetPixel(400, 25));
	}

	// mesh-undo-redo: a snapshot taken before an edit brings the mesh back on Undo, selected, and Redo
	// re-applies the edit.
	[Fact]
	public void MeshUndoRedo()
	{
		var editor = Editor();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.AddorRemoveCaraSelection(caja.m_Mesh.faces[0], false, false, false);
		editor.AddUndo(caja, false);
		caja.DeleteFacesSeleccionadas(false);
		Assert.Equal(5, caja.m_Mesh.faceCount);
		editor.DesseleccionarTodoslosObjetos();
		editor.Undo_Click();
		Assert.Equal(6, caja.m_Mesh.faceCount);
		Assert.True(caja.Seleccionado);
		Assert.True(editor.Redo_Button.interactable);
		Assert.False(editor.Undo_Button.interactable);
		editor.Redo_Click();
		Assert.Equal(5, caja.m_Mesh.faceCount);
	}

	// drawing-and-primitive-generators: the cube button starts a new cube in the scene, and its
	// panel's spinners rebuild it.
	[Fact]
	public void CubeGeneratorBuildsTheCube()
	{
		var editor = Editor();
		editor.CubeGenerator_Click();
		var panel = Game.Find<CubeGeneratorController>();
		var cubo = panel.DrawPoligonPTW_Controller;
		Assert.Contains(cubo, editor.Objetos);
		Assert.Equal(Vector3.one, cubo.m_Mesh.msh.bounds.size);
		panel.width.Value = 2;
		Assert.Equal(new Vector3(2, 1, 1), cubo.m_Mesh.msh.bounds.size);
	}

	// audio-settings-panel: a sound object's volume (a percentage) and 3D distances reach its
	// AudioSource.
	[Fact]
	public void AudioSettingsToSource()
	{
		Editor();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var audio = caja.gameObject.AddComponent<AudioControllerPTW>();
		audio.Audio = caja.gameObject.AddComponent<AudioSource>();
		audio.Init(new AudioData { Volumen = 50, MinDistance = 2, MaxDistance = 20 }, caja.Asset);
		Assert.Equal(0.5f, audio.Audio.volume, 3);
		Assert.Equal(2f, audio.Audio.minDistance, 3);
		Assert.Equal(20f, audio.Audio.maxDistance, 3);
	}

	// mesh-face-vertex-ops: the extrude button pushes the selected face out by the extrude amount
	// (four new side faces); subdivide splits the selected faces.
	[Fact]
	public void ExtrudeSelectedFace()
	{
		var editor = Editor();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.AddorRemoveCaraSelection(caja.m_Mesh.faces[0], false, false, false);
		editor.ExtrudeAmount.Value = 0.5f;
		editor.ExtrudeFaces_Click();
		Assert.Equal(10, caja.m_Mesh.faceCount);
		Assert.Equal(1.5f, caja.m_Mesh.msh.bounds.size.x, 3);
		editor.SubdividirCarasSeleccionadas_Click();
		Assert.True(caja.m_Mesh.faceCount > 10);
	}

	// align-rotate-by-vertex: "align centres" moves every selected object's centre onto the last
	// selected one's.
	[Fact]
	public void AlignCentres()
	{
		var editor = Editor();
		var a = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var b = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, new Vector3(5, 0, 0));
		a.Seleccionado = true;
		b.Seleccionado = true;
		editor.SeleccionarObjetos(false, false);
		editor.AlingCenterSelectedObjects_Click();
		for (int i = 0; i < 60; i++) { EngineHost.Step(); System.Threading.Thread.Sleep(10); }
		Vector3 ca = a.m_Mesh.transform.TransformPoint(a.m_Mesh.msh.bounds.center);
		Vector3 cb = b.m_Mesh.transform.TransformPoint(b.m_Mesh.msh.bounds.center);
		Assert.True((ca - cb).magnitude < 0.01f, ca + " " + cb);
	}

	// gizmo-control: the gizmo type buttons swap the editor's active gizmo.
	[Fact]
	public void GizmoTypeSwitch()
	{
		var editor = Editor();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.Seleccionado = true;
		editor.SeleccionarObjetos(false, false);
		editor.SetGizmoType(RTEditor_V12.GizmoType.Rotation);
		Assert.IsType<RTEditor_V12.RotationGizmo_V12>(editor.EditorGizmoSystem.ActiveGizmo);
		editor.SetGizmoType(RTEditor_V12.GizmoType.Translation);
		Assert.IsType<RTEditor_V12.TranslationGizmo_V12>(editor.EditorGizmoSystem.ActiveGizmo);
	}

	// environment-edit-and-visibility: the "hide planes" and "hide environment" toggles hide the
	// ground plane and the terrain, and showing the environment brings it back.
	[Fact]
	public void HidePlanesAndEnvironment()
	{
		var editor = Editor();
		editor.HidePLanesXZ.isOn = true;
		editor.ShowPlanes_Click();
		Assert.False(editor.PlaneXZ.activeSelf);
		editor.OcultarEnviroment.isOn = true;
		editor.Showenviroment_click();
		Assert.False(EnviromentPTW.EnviromentPTW_Controller.EnviromentCore.activeSelf);
		editor.OcultarEnviroment.isOn = false;
		editor.Showenviroment_click();
		Assert.True(EnviromentPTW.EnviromentPTW_Controller.EnviromentCore.activeSelf);
	}

	// scene-element-creation: the cut-plane button adds a named 5×5 cut plane in front of the camera,
	// registered once with the editor; a deleted plane leaves the editor's list.
	[Fact]
	public void CutPlaneCreated()
	{
		var editor = Editor();
		editor.CrearPlanodeCorte_Click();
		editor.CrearPlanodeCorte_Click();
		Assert.Equal(2, editor.PlanosdeCorte.Count);
		var segundo = editor.Objetos.Last();
		Assert.Equal("CutPlane 001", segundo.AssetMesh.Nombre);
		Assert.True(segundo.AssetMesh.EsplanodeCorte);
		Object.DestroyImmediate(editor.PlanosdeCorte[0].gameObject);
		Assert.Single(editor.PlanosdeCorte);
	}

	// soundtrack-timeline-handles: a track's caption shows its number, the song's title (its file
	// name is Base64) and its length as mm:ss; the move arrows hide at the ends of the list.
	[Fact]
	public void SoundtrackCaption()
	{
		Editor();
		var pista = Game.Find<WaveSoundTrackPTWController>();
		string fichero = System.Convert.ToBase64String(Encoding.UTF8.GetBytes("Mi cancion")) + "----7.ogg";
		var cancion = new CancionPTW(AudioClip.Create(fichero, 125000, 1, 1000, false));
		var track = new TrackPTW(0, -1, cancion) { Index = 0 };
		pista.CaptionTrack.UdateCaption(track);
		Assert.Equal("#0: 'Mi cancion' :: 02:05", pista.CaptionTrack.Label.text);
		Assert.False(pista.CaptionTrack.MoveLeft.activeSelf);
		Assert.False(pista.CaptionTrack.MoveRight.activeSelf);
		track.Index = 1;
		track.SiguienteTrack = new TrackPTW(0, -1, cancion);
		pista.CaptionTrack.UdateCaption(track);
		Assert.True(pista.CaptionTrack.MoveLeft.activeSelf);
		Assert.True(pista.CaptionTrack.MoveRight.activeSelf);
	}

	// biped-morph-lipsync: between two morph keys of a character the sweat blends, the skin stays
	// the first key's until the segment ends; the key's morphs are saved and read back.
	[Fact]
	public void BipedMorphKeys()
	{
		Editor();
		// A character's model (from its asset bundle in the program) with its morph component.
		var personaje = new GameObject("bipedo");
		personaje.AddComponent<Morph3DPTW>();
		var a = new BipedoMorphBRANELOR(personaje) { TweenType = EaseType.linear };
		var b = new BipedoMorphBRANELOR(personaje) { TweenType = EaseType.linear };
		a.PropiedadMorph.Sudor = 0;
		a.PropiedadMorph.IDPielSeleccionada = 1;
		b.PropiedadMorph.Sudor = 1;
		b.PropiedadMorph.IDPielSeleccionada = 2;
		var t = new BipedoMorphBRANELOR(personaje) { TweenType = EaseType.linear };
		t.Interpolar_Especifico(a, b, 0.5f, personaje, 0.5f, null);
		Assert.Equal(0.5f, t.PropiedadMorph.Sudor, 3);
		Assert.Equal(1, t.PropiedadMorph.IDPielSeleccionada);
		t.Interpolar_Especifico(a, b, 1f, personaje, 0.5f, null);
		Assert.Equal(2, t.PropiedadMorph.IDPielSeleccionada);
		var c = new BipedoMorphBRANELOR(personaje);
		c.Especifico_FromXML(b.Especifico_ToXML().ToString());
		Assert.Equal(1f, c.PropiedadMorph.Sudor, 3);
	}

	// editor-camera-views: the top-view button swings the editor camera round to look straight down;
	// its pose goes into the scene file's camera node and back.
	[Fact]
	public void TopViewAndCameraXml()
	{
		var editor = Editor();
		var camara = editor.Camara;
		camara.transform.position = new Vector3(0, 2, -10);
		camara.transform.rotation = Quaternion.identity;
		editor.TopCam_Click();
		Assert.True(Game.Until(() => Vector3.Dot(camara.transform.forward, Vector3.down) > 0.99f));
		Vector3 arriba = camara.transform.position;
		var xml = editor.CamaraEdicionToXML(camara);
		camara.transform.position = Vector3.zero;
		editor.CamaraEdicionFromXML(camara, xml.ToString());
		Assert.True((arriba - camara.transform.position).magnitude < 0.01f);
	}

	// editor-store-and-basix-hooks: the editor's store button opens the store on its Home tab and
	// turns the editor camera off.
	[Fact]
	public void StoreButtonOpensTheStore()
	{
		var editor = Editor();
		var tienda = Game.Find<AssetStoreController>();
		editor.AssetStore_Click();
		EngineHost.Run(2);
		Assert.True(tienda.AssetStorePanel.gameObject.activeInHierarchy);
		Assert.Equal(PestanaTiendaController.PestanasTiendaType.Home, tienda.PestanaActiva);
		Assert.False(tienda.CamaraPrincipal.gameObject.activeSelf);
	}

	// scene-file-save-load: File > Save uploads the scene file (the server stand-in keeps it), and loading it back from
	// the recents rebuilds the saved box where it was, named as it was.
	[Fact]
	public void SceneSavedAndLoaded()
	{
		var editor = EscenaNueva();
		string nombre = "caja" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, new Vector3(1, 2, 3));
		caja.AssetMesh.Nombre = nombre;
		Vector3 donde = caja.Objeto.transform.position;
		var datos = Game.Save(editor);
		editor.LoadAll_Click();
		Game.Find<RecientesController>().CargarSIX(datos);
		// the load ends (FinCargaFichero: helperPTW.CargandoFichero back to false)
		Assert.True(Game.Until(() => !helperPTW.CargandoFichero && editor.Objetos.Any(o => o.AssetMesh.Nombre == nombre && o != caja)));
		var cargada = editor.Objetos.Single(o => o.AssetMesh.Nombre == nombre);
		Assert.True((cargada.Objeto.transform.position - donde).magnitude < 0.01f, cargada.Objeto.transform.position + " " + donde);
		Assert.Contains(editor.Objetos, o => o.AssetMesh.Nombre == "Camera 1");
	}

	// layers-and-delete: "delete" in the layers panel takes the selected object out of the scene's list, keeps it aside
	// under the deleted objects' root and leaves an undo entry.
	[Fact]
	public void DeleteFromLayers()
	{
		var editor = EscenaNueva();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.Seleccionado = true;
		editor.SeleccionarObjetos(false, false);
		editor.EliminarSeleccionados_FromLayerAssets();
		Assert.DoesNotContain(caja, editor.Objetos);
		Assert.Same(editor.RootObjectEliminados.transform, caja.transform.parent);
		Assert.True(editor.Undo_Button.interactable);
	}

	// camera-properties-panel: the properties panel of the new experience's camera opens on the virtual-camera form;
	// its damping and shake controls go into the camera's key, and the damping comes back when the key is read again.
	[Fact]
	public void CameraPanelWritesTheKey()
	{
		EscenaNueva();
		var camara = helperPTW.Camara1.Asset;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { camara };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.CineMachine);
		var form = Assert.IsType<CamaraMagicaPropiedadesController>(panel.FormularioActivo);
		Assert.True(form.gameObject.activeInHierarchy);
		form.X_Damping.value = 0.5f;
		form.Amplitude.value = 0.25f;
		form.ToPath();
		var key = (CineMachinePropiedadPTW)camara.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CineMachine, true);
		Assert.Equal(0.5f, key.Damping.x, 3);
		Assert.Equal(0.25f, key.AmplitudeGain, 3);
		// the key read back from its saved form keeps the damping
		var leida = new CineMachinePropiedadPTW(camara.PathActivo, camara.VirtualCamara);
		leida.FromXML(key.ToXML());
		Assert.Equal(0.5f, leida.Damping.x, 3);
		Assert.Equal(0.5f, leida.ComposerSettingsData.m_HorizontalDamping, 3);
	}

	// basix-script-panel-and-harness: a box drawn with the cube button and its row clicked, the properties panel shows its
	// Script button; that button opens the script panel, whose edit button opens the visual script editor on the box's own
	// script object.
	[Fact]
	public void ScriptPanelOpensTheEditor()
	{
		var cinta = EscenaNueva();
		cinta.CubeGenerator_Click();
		var caja = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
		cinta.PanelTopActionController.Button_Click();
		EngineHost.Run(2);
		PropertyFormsTests.Fila(cinta, caja);
		var form = Assert.IsType<BasixScriptPTW_Controller>(PropertyFormsTests.Boton(TipoPropiedadObjeto.BasixScript));
		form.AbrirBasixEditor_Click();
		var editor = Game.Find<LUAVisualScript_Controller>();
		Assert.NotNull(caja.Asset.BasixObject);
		Assert.True(editor.gameObject.activeInHierarchy);
		Assert.Same(caja.Asset.BasixObject, editor.BasixObject);
	}

	// controller-assets-base: the environment's controller asset (registered at the editor's start) follows the environment
	// row's visibility, telling its listeners once per real change.
	[Fact]
	public void EnvironmentControllerVisibility()
	{
		var editor = Editor();
		var entorno = editor.DrawpoligonoEnviroment;
		var controller = Assert.IsType<EnviromentAssetController>(entorno.Asset.ControllerAsset);
		int cambios = 0;
		controller.VisibleChange += v => cambios++;
		entorno.Visible = false;
		entorno.Visible = false;
		Assert.False(controller.Visible);
		entorno.Visible = true;
		Assert.True(controller.Visible);
		Assert.Equal(2, cambios);
	}

	// water-volumetric-panel: the water form of a new round lake puts the level and the water's settings into the lake's
	// "Water" key and marks the environment modified.
	[Fact]
	public void WaterFormWritesTheKey()
	{
		var editor = EscenaNueva();
		editor.CrearAguaRedonda_click();
		var lago = editor.DrawPoligonPTW_Activo.Asset;
		Assert.NotNull(EnviromentPTW.DameAgua(lago.IDAsset));
		EnviromentPTW.ModificadasPropiedadesEnviroment = false;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { lago };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Water);
		var form = Assert.IsType<AguaPTWController>(panel.FormularioActivo);
		form.AguaPropiedadesController.WaterLevel.value = 0.5f;
		form.AguaPropiedadesController._Density.value = 0.25f;
		form.AguaPropiedadesController.ToWater();
		var key = form.DameSubkeyActiva(lago);
		Assert.Equal(0.5f, key.NivelMar, 3);
		Assert.Equal(0.25f, key.Propiedades._Density, 3);
		Assert.True(EnviromentPTW.ModificadasPropiedadesEnviroment);
	}

	// The editor with a user logged in, as its user gets there (a developer account: TipoUsuario 4 may make experiences).
	static void Entrar()
	{
		Game.LogIn();
	}

	// File > New after the login: "new" in the recents panel opens a new experience (its main camera made).
	static CintaMain_MeshEditor EscenaNueva()
	{
		Entrar();
		return Game.NewExperience();
	}

	// asset-store-manage-items: "new folder" in the store, confirmed in the message box, creates the
	// folder on the server at the root.
	[Fact]
	public void StoreFolderCreated()
	{
		Editor();
		var tienda = Game.Find<AssetStoreController>();
		tienda.NombreNuevoDirectorio.text = "Texturas";
		tienda.CrearDirectorio_Click();
		Game.Find<ModalScreenController>().OK_Click();
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.Tienda.Values.Any(i => i.EsDirectorio && i.Nombre == "Texturas" && i.IDDirectorioPadre == 0); }));
	}
}

// The object the colour picker tells (a photo filter panel in the program).
public class ReceptorFiltro : MonoBehaviour
{
	public string Filtro;
	public void ColorSelectorController_AplicarFiltro(string filtro) { Filtro = filtro; }
}

// A camera effect of the logo camera (an image effect in the program; here it only holds enabled).
public class EfectoLogo : MonoBehaviour { }
