// Jobs of part 001-b (../shared/jobs/001-b.md), each from the start: the user logs in (or the editor
// comes up), uses the editor's own controls, frames run, and the result is read back from the running program's objects.
using System.Linq;
using UnityEngine;
using Xunit;

public class Part001bTests
{
	// timed-update-behaviours: the kiosk panel (ModoKioscoController, a MonoBehaviourPTW) starts out of the timed pump; the
	// user logs in again from inside the experience (the editor's login button, CintaMain.LoguinFromEscene): the login
	// turns it on (Controller_Login_UI:293), it joins MonoBehaviourPTW.MonosPTW, and the scene's pump (SystemGameObjectsPTW
	// .Update) runs its UpdatePTW, which takes the shared 16 ms timer (until then its own enabled reads false: its object is
	// only known after a first UpdatePTW).
	[Fact]
	public void TimedUpdates_TheKioskJoinsThePumpAfterLoggingInInsideTheExperience()
	{
		string usuario = Game.LogIn();
		var editor = Game.NewExperience();
		var kiosko = helperPTW.ModoKiosko;
		try
		{
			Assert.DoesNotContain(kiosko, MonoBehaviourPTW.MonosPTW);
			Assert.False(kiosko.enabled);
			editor.LoguinFromEscene();
			EngineHost.Run(3);
			var login = Game.Find<Controller_Login_UI>();
			Assert.True(login.isActiveAndEnabled);
			Game.LoginField(login, "Usuario").text = usuario;
			Game.LoginField(login, "PassWordLabel").text = "secreto1";
			login.loguin();
			Assert.True(Game.Until(() => !login.isActiveAndEnabled));
			EngineHost.Run(3);
			Assert.Contains(kiosko, MonoBehaviourPTW.MonosPTW);
			Assert.True(kiosko.enabled);
			Assert.Contains(MonoBehaviourPTW.Timers, t => t.TiempoTotalenMilisegundos == 16f);
			// logging out again from the scene takes it out of the pump
			editor.LoguinFromEscene();
			Assert.DoesNotContain(kiosko, MonoBehaviourPTW.MonosPTW);
		}
		finally
		{
			// a fresh program's values of the statics the login from inside the experience sets (CintaMain.Login .cs:159-160,
			// ModoKioscoController.Dispose :147): a later login would take the "inside the experience" path (Controller_Login_UI:279)
			helperPTW.LoginDentrodeExperiencia = false;
			helperPTW.CreandoEnviromentInicial = false;
		}
	}

	// selectable-bounds: "draw polygon" (the floor-plan generator), three points: each marker is made selectable
	// (SeleccionableRuntimeTransformController.AwakeINT, PoligonoData:96) with its world box on its point; a
	// left click in the generator hands the three to the runtime editor's list of selectable objects (PoligonGenerator
	// Controller.Update :1016).
	[Fact]
	public void SelectableBounds_FloorPlanMarkersBecomeTheEditorsSelectables()
	{
		Game.Start(30);
		helperPTW.CintaMain_MeshEditor.DibujarPoligono_Click();
		EngineHost.Run(2);
		var datos = Game.Find<PoligonGeneratorController>().PoligonoData;
		var puntos = new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 3) };
		foreach (var p in puntos) datos.AddPunto(p, false);
		EngineHost.Run(2);
		var editor = helperPTW.CintaMain_MeshEditor.RuntimeEditor;
		editor.SceneObjects.Clear();
		EngineHost.PressMouseButton(0);
		EngineHost.Run(1);
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(1);
		Assert.Equal(3, editor.SceneObjects.Count);
		for (int i = 0; i < 3; i++)
		{
			var s = editor.SceneObjects.Single(o => o.name == "Punto_" + i);
			Assert.True(s.OrientedBox.IsValid());
			Assert.True((s.OrientedBox.Center - puntos[i]).magnitude < 1e-4f, s.OrientedBox.Center + " " + puntos[i]);
			Assert.True((s.Bounds.center - puntos[i]).magnitude < 1e-4f, s.Bounds.center + " " + puntos[i]);
		}
	}

	// photo-transition-player: a picture added with the 2D editor; its options panel's transition list (ComboCortinilla_Change)
	// set to "circle": at its next refresh the photo's transition player (PhotoshopRealTimeController.UpdatePTW, driven by the
	// photo's filters, Asset2DFotosFiltrosPTW.UpdatePTW) shows it through a blend material of the circle shader, the picture in
	// both slots (no second picture) at blend 0; "fire dissolve": its ramp slot gets the transition's ramp picture; "no
	// transition" again: the photo shows its bare picture.
	[Fact]
	public void PhotoTransition_ThePanelsTransitionShowsThroughItsBlendShader()
	{
		var (editor, foto) = Canvas2DTests.FotoEnLaPagina();
		try
		{
			var imagen = foto.Foto;
			var panel = editor.OpcionesAssets2D.OpcionesFoto;
			var pantalla = foto.FotosFiltros.PhotoshopRealTimeController.ScreenImage;
			panel.CortinillaSelector.value = (int)PhotoshopRealTimeController.BlendShadersPTW_Type.CircleShader + 1;
			panel.ComboCortinilla_Change();
			EngineHost.Run(30);
			Assert.Equal(PhotoshopRealTimeController.BlendShadersPTW_Type.CircleShader, ((Asset2DFotoData)foto.Rect2DAssetData).TipoCortinilla);
			Assert.Same(SIX2D.Canvas2D.BlendShaders[(int)PhotoshopRealTimeController.BlendShadersPTW_Type.CircleShader], pantalla.material.shader);
			Assert.Same(imagen.Textura, pantalla.material.GetTexture("_MainTex"));
			Assert.Same(imagen.Textura, pantalla.material.GetTexture("_MainTex2"));
			Assert.Equal(0f, pantalla.material.GetFloat("_Blend"));
			Assert.Null(pantalla.texture);
			panel.CortinillaSelector.value = (int)PhotoshopRealTimeController.BlendShadersPTW_Type.DissolveFireShader + 1;
			panel.ComboCortinilla_Change();
			EngineHost.Run(30);
			var transicion = foto.FotosFiltros.PhotoshopRealTimeController.Transicion;
			Assert.Same(SIX2D.Canvas2D.BlendShaders[(int)PhotoshopRealTimeController.BlendShadersPTW_Type.DissolveFireShader], pantalla.material.shader);
			Assert.Same(SIX2D.Canvas2D.RampTextures[transicion.RampTexture_ID], pantalla.material.GetTexture("_Ramp"));
			panel.CortinillaSelector.value = 0;
			panel.ComboCortinilla_Change();
			EngineHost.Run(30);
			Assert.Equal(PhotoshopRealTimeController.BlendShadersPTW_Type.NoTransition, foto.TipoCortinilla);
			Assert.Same(imagen.Textura, foto.FotoRaw.texture);
		}
		finally
		{
			// editing off (Canvas2DController.EditMode, a static) and the page emptied, as its user leaves it
			editor.Exit_Click();
			SIX2D.Canvas2D.Dispose();
		}
	}

	// vr-enter-exit: a user with an avatar ticks the editor's VR box and plays in VR (Play_ClickVR) with a headset answering (the
	// XR stand-in's VRHurricanePTW.XRPresente, a device): MainCameraXR.EnterVR makes the VR rig once, VR turns on (both eyes on
	// the main camera, the controllers and the VR canvas up, the tracked headset under the height holder); the headset reports
	// 1.7 m: the holder takes it off so the view starts at the rig's origin, and the user's avatar is taken for the camera
	// height (VRPosicionadoVisor -> CintaMain .ModoSeleccionYPlay:815). Escape: the exit's frames, VR off, the VR canvas and controllers away.
	[Fact]
	public void VR_PlayInVRWithAHeadsetAndEscapeLeavesIt()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + System.Guid.NewGuid().ToString("N") + ".glb");
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		var editor = Game.NewExperience();
		var xr = editor.MainCameraXR;
		VRHurricanePTW.XRPresente = true;
		try
		{
			editor.VREnabled.isOn = true;
			editor.Play_ClickVR();
			EngineHost.Run(5);
			Assert.Equal(HelperCache.TipoModoSeleccion.PlayMode, editor.ModoSeleccionActiva);
			Assert.True(MainCameraXR.VRActiva);
			Assert.NotNull(Game.Find<VRHurricanePTW>());
			Assert.Equal(StereoTargetEyeMask.Both, HelperCache.MainCamera.stereoTargetEye);
			Assert.True(MandosVRController.VRActiva);
			Assert.True(xr.Mandos.activeSelf);
			Assert.True(xr.CanvasVR.activeSelf);
			Assert.Same(xr.CameraScale, xr.TrackedPoseDriver.transform.parent);
			// the headset's tracked height
			xr.TrackedPoseDriver.transform.localPosition = new Vector3(0, 1.7f, 0);
			EngineHost.Run(3);
			Assert.Equal(-1.7f, xr.CameraScale.localPosition.y, 4);
			Assert.Same(AvatarBaseController.MiAvatar.GetComponentInChildren<PlayerTransformsUtiles>(), xr.PlayerTransformsUtiles);

			HelperNetWork.PanelesNetworkActivos.RemoveAll(p => p == null);
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Step();
			EngineHost.ReleaseKey(KeyCode.Escape);
			EngineHost.Run(15);
			Assert.Equal(HelperCache.TipoModoSeleccion.moverobjetos, editor.ModoSeleccionActiva);
			Assert.False(MainCameraXR.VRActiva);
			Assert.False(xr.SaliendoVR);
			Assert.Equal(StereoTargetEyeMask.None, HelperCache.MainCamera.stereoTargetEye);
			Assert.False(xr.CanvasVR.activeSelf);
			Assert.False(xr.Mandos.activeSelf);
		}
		finally
		{
			// no headset in a fresh program (a static of the XR stand-in)
			VRHurricanePTW.XRPresente = false;
		}
	}

	// A free store asset published as the store's publisher fills its XML (the public name base64, as the program reads it:
	// InventarioController.AssetInventario.FromXML 005:733, AssetMMLoad:115-117); the store item's id.
	static string PublicarEnTienda(string nombre, TipoGameObject tipo, string bundle)
	{
		string idBundle = System.DateTime.Now.Ticks.ToString(), fichero = idBundle + "_" + nombre;
		string xml = new AssetBundleStorePTW_Info().XMLAsset.Replace("@idbundle@", idBundle).Replace("@BundleFile@", fichero)
			.Replace("@AssetName@", nombre).Replace("@IDAssetDB@", idBundle).Replace("@NombreAssetPublico@", ProgramServerStub.Peticion.Encode64(nombre))
			.Replace("@TipoGameObject@", ((int)tipo).ToString()).Replace("@mm@", "0").Replace("@zipfile@", "").Replace("@AssetsDB@", "").Replace("@PathDB@", "");
		var campos = new System.Collections.Generic.Dictionary<string, string> { ["mm"] = "0" };
		foreach (var (k, v) in new[] { ("IDbundle", idBundle), ("IDAsset", idBundle), ("Nombre", nombre), ("BundleFile", fichero), ("PathDB", ""),
			("TipoGameObject", ((int)tipo).ToString()), ("Precio", "0"), ("preciodiamantes", "0"), ("IDpublicador", Ologin.IDUsuario),
			("nombrepublicador", Ologin.NombreUsuario_Login), ("BuildTargetSufijo", "Windows"), ("XMLAsset", xml) })
			campos[k] = ProgramServerStub.Peticion.Encode64(v);
		Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/assets/publicar.aspx", campos,
			new System.Collections.Generic.Dictionary<string, byte[]> { { "File1", System.Text.Encoding.UTF8.GetBytes(bundle) } }));
		lock (Game.Server.Lock) return Game.Server.Estado.Tienda.Values.Single(i => i.IDBundle == idBundle).Id.ToString();
	}

	// terrain-grass-objects: a store asset downloaded into the user's inventory; in the terrain editor ("make environment") the
	// grass palette's "add from inventory" (ShowInventarioFromGrass_Click) shows the inventory, the asset is picked
	// (VoxelandController.AddElementoAVoxelGrassPTW 001:275 -> the store object made, VoxelGrassPTW.AddGrassType): a new user
	// grass type whose model is the store object, with its button in the grass palette; the environment's XML (what the scene
	// save writes, EnviromentPTW_Controller.ToXML 001:225) lists it in VLGrass/GrsU for the load to bring it back.
	[Fact]
	public void TerrainGrass_AStoreAssetBecomesAUserGrassType()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		string nombre = "Hierba" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string id = PublicarEnTienda(nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\n");
		Game.Find<AssetStoreController>().Descargar(id, Ologin.IDUsuario, true);
		var inventario = helperPTW.CintaMain.Inventario;
		Assert.True(Game.Until(() => inventario.AssetsInventario.Any(a => a.AssetDB.AssetName == nombre)));
		editor.MakeEnviroment_Click();
		var terreno = editor.CanvasEnviromentPTW;
		try
		{
			Assert.True(Game.Until(() => terreno.ScrollViewTerrains.Content.transform.childCount > 0, 10));
			terreno.ShowInventarioFromGrass_Click();
			var panel = terreno.InvertarioSA;
			Assert.True(Game.Until(() => panel.Items.Any(i => i.gameObject.activeSelf && i.Caption.text == nombre), 10));
			panel.Items.First(i => i.Caption.text == nombre).AssetSeleccionado_Click();
			EngineHost.Run(5);
			var tipo = terreno.VoxelGrassPTW.grassTypes.Last();
			Assert.Equal(nombre, tipo.AssetName);
			Assert.True(tipo.SelectByUser);
			Assert.Equal(TipoObjetoVoxel.hierva, tipo.TipoObjetoVoxel);
			Assert.Equal(nombre, tipo.ItemPrincipal.name);
			Assert.NotNull(tipo.ItemPrincipal.GetComponent<MeshFilter>());
			Assert.Contains(terreno.ScrollViewGrass.GetComponentsInChildren<BotonImagen>(true), b => b.Nombre.text == nombre);
			string xml = EnviromentPTW.EnviromentPTW_Controller.ToXML().ToString();
			string bundle = inventario.AssetsInventario.Single(a => a.AssetDB.AssetName == nombre).AssetDB.Bundle.IDBundle;
			Assert.Contains("<VLGrass><GrsU><IDBundle>" + bundle + "</IDBundle><AssetName>" + nombre + "</AssetName>", xml);
		}
		finally
		{
			// the terrain editor's quit button (EnviromentPTW.EditandoMundo, a static, down again)
			terreno.MakeEnviroment_Quit_Click();
		}
	}
}
