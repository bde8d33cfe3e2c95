// Lights, materials and instancing of scene objects: each test starts the program, logs in, opens a new
// experience and uses the job's control or handler as its user does (store assets come from bundles, as BundleTests shows).
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneLightsTests
{
	// (The store assets' names are of a length that is no multiple of 4: a name that reads as Base64 comes back decoded.)
	static CintaMain_MeshEditor EscenaNueva()
	{
		Game.LogIn();
		return Game.NewExperience();
	}

	// gpu-instancing: two copies of the same store asset (a mesh without colliders: the editor makes its mesh colliders,
	// DrawPoligonPTW_Controller.InitColliders → GPUInstancingControllerPTW.Init → GPUInstancingPTW.AddGPUInstancePTW) go
	// into the one instancing group of their IDAssetDB, a controller each holding the copy's renderers. (A "Prefab"-kind
	// asset: AssetBase.IDAssetDB gives an Asset3D a key of its own per copy, nothing sets it from the store's AssetDB.)
	[Fact]
	public void GpuInstancing_CopiesOfAStoreAssetShareOneGroup()
	{
		var editor = EscenaNueva();
		string nombre = "Farola" + System.Guid.NewGuid().ToString("N").Substring(0, 5);
		string id = Game.Publicar(nombre, TipoGameObject.Prefab, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Poste=MeshFilter+MeshRenderer\n");
		var tienda = Game.Find<AssetStoreController>();
		tienda.Descargar(id, Ologin.IDUsuario, true);
		Assert.True(Game.Until(() => editor.Objetos.Count(o => o.name.StartsWith(nombre + "--")) == 1));
		tienda.Descargar(id, Ologin.IDUsuario, true);
		Assert.True(Game.Until(() => editor.Objetos.Count(o => o.name.StartsWith(nombre + "--")) == 2));
		var copias = editor.Objetos.Where(o => o.name.StartsWith(nombre + "--")).ToArray();
		var grupo = GPUInstancingPTW.Instancias.Single(g => g.IDAssetDB == copias[0].Asset.IDAssetDB);
		Assert.Equal(copias[0].Asset.IDAssetDB, copias[1].Asset.IDAssetDB);
		Assert.All(copias, c => Assert.Contains(c.AssetMesh.Asset.GPUInstancingControllerPTW, grupo.Controllers));
		Assert.All(copias, c => Assert.Subset(c.AssetMesh.Asset.GPUInstancingControllerPTW.MRs.ToHashSet(),
			c.Objeto.GetComponentsInChildren<MeshRenderer>().Cast<Renderer>().ToHashSet()));
	}

	// screen-capture-and-lights: a store lamp whose light casts soft shadows (its bundle's prefab: a mesh with a Light
	// child) is registered with the editor's lights when it arrives (DrawPoligonPTW_Controller.CargarLuces); after each
	// render of the main camera (CintaMain's OnRenderObject → UpdateLuces) its shadows are on while the camera is within the
	// shadow distance (25 m) and off beyond it
	[Fact]
	public void SceneLightShadows_FollowTheCameraDistance()
	{
		var editor = EscenaNueva();
		string nombre = "Lampara" + System.Guid.NewGuid().ToString("N").Substring(0, 4);
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Prefab, Game.Bundle + "[Sombra.json]\n2\n[" + nombre
			+ "]\nMeshFilter+MeshRenderer\nMeshFilter/Bombilla=Light\n@Bombilla/Light.shadows=Sombra.json\n");
		Game.Colocar();
		var luz = objeto.Objeto.GetComponentInChildren<Light>(true);
		Assert.Contains(editor.Luces, l => l.Light == luz && l.LightShadows == LightShadows.Soft);
		var camara = Camera.main.transform;
		camara.position = luz.transform.position + new Vector3(0, 2, -5);
		Assert.True(Game.Until(() => luz.shadows == LightShadows.Soft, 10));
		camara.position = luz.transform.position + new Vector3(0, 2, -60);
		Assert.True(Game.Until(() => luz.shadows == LightShadows.None, 10));
		camara.position = luz.transform.position + new Vector3(0, 2, -10);
		Assert.True(Game.Until(() => luz.shadows == LightShadows.Soft, 10));
	}

	// screen-capture-and-lights: the save window's "take photo" hides the canvases, the next render of the main camera
	// captures the screen (CintaMain's OnRenderObject → CapturarPantalla), the picture becomes the experience's cover
	// (CapturaFinalizada_MSG: rescaled to 1351x792) and the login canvas comes back
	[Fact]
	public void SaveWindowPhoto_CapturesTheScreenAsTheCover()
	{
		var editor = EscenaNueva();
		editor.SaveAll_Click(false);
		var guardar = Game.Find<guardando_UI>();
		Assert.True(guardar.gameObject.activeInHierarchy);
		guardar.HacerFoto_Click();
		Assert.False(guardar.CanvasLogin.activeSelf);
		Assert.True(Game.Until(() => guardar.CanvasLogin.activeSelf, 20));
		var foto = Assert.IsType<Texture2D>(guardar.IconoPresentacion.texture);
		Assert.Equal(1351, foto.width);
		Assert.Equal(792, foto.height);
	}

	// A store light (its bundle's prefab: the light's controller with its Light, Aura light, the visible bulb and its
	// material, and a lens flare, each reference serialized in the prefab) in the scene. The editor's object.
	internal static DrawPoligonPTW_Controller LuzDeLaTienda(CintaMain_MeshEditor editor, string nombre)
	{
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Luz, Game.Bundle + "[Bombilla.mat]\nStandard\n[" + nombre + "]\n"
			+ "LucesPTWController+Light+Aura2API.AuraLight\nLucesPTWController/Punto=MeshFilter+MeshRenderer\nLucesPTWController/Destello=ProFlare\n"
			+ "@LucesPTWController.Light=" + nombre + "\n@LucesPTWController.Aura=" + nombre + "\n@LucesPTWController.MR=Punto\n"
			+ "@LucesPTWController.Proflare=Destello\n@LucesPTWController.LucesPTWMaterial=Bombilla.mat\n");
		return objeto;
	}

	// scene-lights: the light form of a store light (the properties panel's "Light" kind) shows the light's settings; the
	// intensity and range sliders moved (ToPath, their change handler) make the object's light key and reach its Light; the
	// controller's XML (an "LSPTW" block, as a saved scene holds it) read back puts them on the light again
	[Fact]
	public void LightForm_IntensityAndRangeReachTheLight()
	{
		var editor = EscenaNueva();
		string nombre = "Foco" + System.Guid.NewGuid().ToString("N").Substring(0, 5);
		var objeto = LuzDeLaTienda(editor, nombre);
		var controlador = objeto.Asset.GameObject.GetComponent<LucesPTWController>();
		Assert.Contains(controlador, objeto.Asset.ControllerAssets);
		controlador.Light.range = 0.7f;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)objeto.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Luz);
		var form = Assert.IsType<LucesPTWFormularioController>(panel.FormularioActivo);
		Assert.Equal(0.7f, form.range.value);
		form.intensity.value = 0.6f;
		form.range.value = 0.9f;
		form.ToPath();
		var clave = Assert.IsType<LuzSubkeyPTW>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Luz));
		Assert.Equal(0.6f, clave.intensity);
		Assert.Equal(0.9f, clave.range);
		Assert.Equal(0.6f, controlador.Light.intensity);
		Assert.Equal(0.9f, controlador.Light.range);
		var xml = controlador.ToXML_Especifico();
		Assert.Contains("<LSPTW>", xml.ToString());
		controlador.Light.range = 0.2f;
		controlador.FromXML_Especifico(xml);
		Assert.Equal(0.9f, controlador.Light.range);
	}

	// material-property-editing: the material form of a store asset (its prefab carries the material controller; its mesh
	// has the bundle's material) lists the object's material, shared; "shared" unticked, the object gets its own copy; a
	// colour picked in the material editor (ToData, its change handler) becomes the object's material key and its copy's
	// colour, the bundle's shared material untouched
	[Fact]
	public void MaterialForm_ColourIntoTheKeyAndTheRenderer()
	{
		var editor = EscenaNueva();
		string nombre = "Silla" + System.Guid.NewGuid().ToString("N").Substring(0, 5);
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Prefab, Game.Bundle + "[Madera.mat]\nStandard\n[" + nombre
			+ "]\nMaterialPropiedad_ControllerAsset+MeshFilter+MeshRenderer\n@MeshRenderer.sharedMaterial=Madera.mat\n");
		var render = objeto.Asset.GameObject.GetComponent<MeshRenderer>();
		var madera = render.sharedMaterial;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)objeto.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.MaterialAsset);
		var form = Assert.IsType<MaterialPropiedad_ControllerAsset_PropiedadesFormulario>(panel.FormularioActivo);
		Assert.Equal(new[] { "Madera" }, form.Materiales.options.Select(o => o.text));
		Assert.False(form.MaterialEditor.MaterialesNoCompatibles);
		Assert.True(form.SharedMaterial.isOn);
		form.SharedMaterial.isOn = false;
		form.ChangeMaterialFromInstanceToShared_Click();
		form.MaterialEditor.MainColor.Color = Color.red;
		form.MaterialEditor.ToData();
		var clave = Assert.IsType<MaterialPropiedad>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.MaterialAsset));
		Assert.Equal(Color.red, clave.Materiales.Material[0].Color);
		Assert.Equal(Color.red, render.sharedMaterial.color);
		Assert.NotSame(madera, render.sharedMaterial);
		Assert.NotEqual(Color.red, madera.color);
	}

	// water-hq: a new HQ water (the editor's "water HQ" button) carries its controller on the object made for it, above its
	// water (DrawPoligonPTW_Controller.CrearAguaHQ); its Water HQ form's turbidity changed (the water panel's ToData → DataChange
	// → the form's ToPath) makes the object's AguaHQ key and applies it to the water; the controller's XML keeps it and,
	// read back, puts it on the water again
	[Fact]
	public void WaterHQForm_TurbidityIntoTheKeyAndTheXml()
	{
		var editor = EscenaNueva();
		editor.CrearAguaHQ_click();
		EngineHost.Run(2);
		var objeto = editor.DrawPoligonPTW_Activo;
		var agua = objeto.Objeto.GetComponentInChildren<WaterSystemKiptoFX_PTW>(true);
		var controlador = objeto.Asset.DameController<AguaHQ_ControllerAsset>();
		Assert.Same(objeto.Objeto, controlador.gameObject);
		Assert.Same(agua, controlador.Agua);
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)objeto.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.AguaHQ);
		var form = Assert.IsType<AguaHQ_ControllerAsset_PropiedadesFormulario>(panel.FormularioActivo);
		form.propiedadesWaterController.Turbidity.value = 0.5f;
		form.propiedadesWaterController.ToData();
		var clave = Assert.IsType<AguaHQ>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AguaHQ));
		Assert.Equal(0.5f, clave.Data.Turbidity);
		Assert.Equal(0.5f, agua.WaterSystem.Turbidity);
		var xml = controlador.ToXML_Especifico();
		agua.WaterSystem.Turbidity = 0.2f;
		controlador.FromXML_Especifico(xml);
		Assert.Equal(0.5f, agua.WaterSystem.Turbidity);
	}

	// screen-capture-and-lights (autosave): the autosave (PanelTipoSelectorController.AutoGuardado, run when its timer ends)
	// saves the experience, then the next render captures the screen for the local history and tells the editor
	// (FinCapturarPantallaAutoSave_MSG): the autosave ends, its timer running again and its progress hidden, the capture kept
	[Fact]
	public void AutoSave_CapturesTheScreenAndEnds()
	{
		EscenaNueva();
		var selector = Game.Find<PanelTipoSelectorController>();
		selector.AutoGuardado();
		Assert.True(Ologin.AutoSave.Pause);
		Assert.True(selector.ProgresoAutoGuardado.gameObject.activeSelf);
		Assert.True(Game.Until(() => !Ologin.AutoSave.Pause, 30));
		Assert.False(selector.ProgresoAutoGuardado.gameObject.activeSelf);
		Assert.IsType<Texture2D>(Game.Find<guardando_UI>().IconoPresentacion.texture);
	}

	// scene-lights (several lights): two store lights selected together: the light form writes the intensity moved to both
	[Fact]
	public void LightForm_IntensityReachesEverySelectedLight()
	{
		var editor = EscenaNueva();
		string nombre = "Foco" + System.Guid.NewGuid().ToString("N").Substring(0, 5);
		var la = LuzDeLaTienda(editor, nombre).Asset.GameObject.GetComponent<LucesPTWController>().Light;
		var lb = LuzDeLaTienda(editor, nombre + "b").Asset.GameObject.GetComponent<LucesPTWController>().Light;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)la.GetComponent<LucesPTWController>().Asset, (Asset)lb.GetComponent<LucesPTWController>().Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Luz);
		var form = Assert.IsType<LucesPTWFormularioController>(panel.FormularioActivo);
		form.intensity.value = 0.8f;
		form.ToPath();
		Assert.Equal(0.8f, la.intensity);
		Assert.Equal(0.8f, lb.intensity);
	}
}
