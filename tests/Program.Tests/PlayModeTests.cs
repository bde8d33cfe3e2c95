// Play mode (005-a play-mode, 001-a play state, 001-b player controllers and destructible meshes), each from the start: the Player's
// scenes are loaded, a user logs in and opens a new experience, and the editor's Play button is used as its user reaches it.
using System;
using UnityEngine;
using Xunit;

public class PlayModeTests
{
	// A developer account logged in with the editor's login form, then a new experience opened from the recents window (the
	// loading screen gives the main camera back when it is open): play mode plays the opened scene (its player gizmo).
	internal static CintaMain_MeshEditor Editor()
	{
		Game.LogIn();
		return Game.NewExperience();
	}

	// The Escape key, pressed for one frame (CintaMain .UpdateYTeclado EscapeUpdate -> EscapeKey_Click), then the frames of the exit. The open
	// network panels take an Escape first (.UpdateYTeclado:290 HelperNetWork.OcultarTodoslosPanelesActivos, a static list): panels of an
	// earlier test's scene, destroyed with it, are not open in this program.
	internal static void Escape()
	{
		HelperNetWork.PanelesNetworkActivos.RemoveAll(p => p == null);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Run(10);
	}

	// play-mode (005-a) + play-mode-and-scene-state (001-a): the Play button (Play_Click(false), the dropdown on "Third Person")
	// hides the editor and starts the third-person player on the main camera, which follows the editor's character; Escape
	// gives the editor back: the player stops, the character is hidden, the camera leaves the player's rig.
	[Fact]
	public void PlayButton_ThirdPerson_AndEscapeBackToTheEditor()
	{
		var editor = Editor();
		var players = Game.Find<PlayersControllersCam>();
		var camara = Camera.main;
		editor.Play_Click(false);
		EngineHost.Run(10);
		Assert.Equal(HelperCache.TipoModoSeleccion.PlayMode, editor.ModoSeleccionActiva);
		Assert.True(HelperCache.IsPlayingPresentacion);
		Assert.False(editor.RuntimeEditor.gameObject.activeSelf);
		Assert.True(players.Activo);
		Assert.Equal(TipoControllerPlayer.TerceraPersona, players.TipoControllerActivo);
		var tps = players.PlayerTPS;
		Assert.Same(camara.gameObject, tps.gameObject);
		Assert.True(tps.isActiveAndEnabled);
		Assert.Same(editor.Players[0], tps.Target);
		Assert.True(tps.Target.gameObject.activeInHierarchy);
		Assert.Same(editor.MainCameraPadre, camara.transform.parent);

		Escape();
		Assert.Equal(HelperCache.TipoModoSeleccion.moverobjetos, editor.ModoSeleccionActiva);
		Assert.False(HelperCache.IsPlayingPresentacion);
		Assert.False(players.Activo);
		Assert.True(editor.RuntimeEditor.gameObject.activeSelf);
		Assert.False(tps.Target.gameObject.activeSelf);
		Assert.Null(camara.transform.parent);
		Assert.Same(camara, Camera.main);
	}
	// The player kind chosen in the editor's dropdown (its change handler moves the player gizmo, CintaMain .MainYEventos:598), then Play.
	internal static PlayersControllersCam Jugar(CintaMain_MeshEditor editor, TipoControllerPlayer tipo)
	{
		editor.TipoControllerPlayerDropDonw.value = (int)tipo;
		editor.TipoControllerPlayerDropDonw_Change();
		editor.Play_Click(false);
		EngineHost.Run(10);
		return Game.Find<PlayersControllersCam>();
	}

	// play-mode-controller-switch + car-player-controller (001-b): "Car" in the dropdown, Play: the car's player rig drives the
	// scene's car (its vehicle camera follows it, the car's HUD panel is up) and the mouse wheel zooms its camera in; Escape
	// puts the car's rig away.
	[Fact]
	public void Car_PlayFollowsTheCarAndTheWheelZooms()
	{
		var editor = Editor();
		var players = Jugar(editor, TipoControllerPlayer.Coche);
		var coche = players.PlayerCar;
		Assert.True(players.Activo);
		Assert.Same(coche.transform, players.Transformada);
		Assert.True(coche.isActiveAndEnabled);
		Assert.Same(editor.Players[1], coche.CamaraController.target);
		Assert.True(coche.Panel.gameObject.activeInHierarchy);
		Assert.IsType<PanelCar>(coche.Panel);
		float distancia = coche.CamaraController.smoothFollow.distance;
		EngineHost.ScrollMouse(1);
		EngineHost.Step();
		EngineHost.ScrollMouse(0);
		Assert.Equal(distancia - 0.25f, coche.CamaraController.smoothFollow.distance, 3);

		Escape();
		Assert.False(players.Activo);
		Assert.False(coche.gameObject.activeSelf);
		Assert.False(coche.Panel.gameObject.activeSelf);
	}

	// plane-player-controller (001-b): "Plane" in the dropdown, Play: the plane's player (on the main camera) flies the scene's
	// plane with its instrument panel; the crosshair shows only in the camera attached to the plane (camera mode changes); its
	// hits make explosions at most one per 0.2 s.
	[Fact]
	public void Plane_PlayFliesThePlaneAndTheCrosshairFollowsTheCameraMode()
	{
		var editor = Editor();
		var players = Jugar(editor, TipoControllerPlayer.Avion);
		var avion = players.PlayerAvion;
		Assert.True(players.Activo);
		Assert.Equal(TipoControllerPlayer.Avion, players.TipoControllerActivo);
		Assert.True(avion.isActiveAndEnabled);
		var avionEscena = editor.Players[2].GetComponent<PlaneMovement>();
		Assert.True(avionEscena.gameObject.activeInHierarchy);
		Assert.Same(avionEscena.AttachPivot, avion.CamaraController.attachTo.attachTarget);
		Assert.True(avion.Panel.gameObject.activeInHierarchy);
		Assert.IsType<PanelAvion>(avion.Panel);
		avion.CamaraController.mode = EVP.VehicleCameraController.Mode.AttachTo;
		Assert.True(avion.Mirilla.activeSelf);
		avion.CamaraController.mode = EVP.VehicleCameraController.Mode.SmoothFollow;
		Assert.False(avion.Mirilla.activeSelf);
		// its guns' hits (the plane's hit event, PlaneMovement.ExplosionEvento 001:299; the bullets' physics is plain here): one
		// explosion per DeltaExplosionesMS (0.2 s), a second hit 0.1 s later makes none, one 0.3 s later makes the next
		var explosiones = Game.Find<ExplosionesSystemController>();
		var roca = new GameObject("Roca").transform;
		int antes = explosiones.ExplosionesActivas.Count;
		avionEscena.ExplosionEvento(Vector3.one, null, roca);
		EngineHost.Run(6);
		avionEscena.ExplosionEvento(Vector3.one, null, roca);
		Assert.Equal(antes + 1, explosiones.ExplosionesActivas.Count);
		EngineHost.Run(12);
		avionEscena.ExplosionEvento(Vector3.one, null, roca);
		Assert.Equal(antes + 2, explosiones.ExplosionesActivas.Count);
	}

	// plane-player-controller, the helicopter (001-b): "Helicopter" in the dropdown, Play: the helicopter's player (on the main
	// camera) flies the scene's helicopter, its attached camera rides on the helicopter's VR anchor, its instrument panel is up;
	// Escape: the helicopter is put away and the main camera is the editor's again.
	[Fact]
	public void Helicopter_PlayFliesTheHelicopterAndEscapeReturns()
	{
		var editor = Editor();
		var players = Jugar(editor, TipoControllerPlayer.Helicoptero);
		var helicoptero = players.PlayerHelicoptero;
		var escena = editor.Players[3].GetComponent<HelicopterController>();
		Assert.True(players.Activo);
		Assert.True(helicoptero.isActiveAndEnabled);
		Assert.True(escena.gameObject.activeInHierarchy);
		Assert.Same(escena.AnchorVR_PTW.transform, helicoptero.VCC.attachTo.attachTarget);
		Assert.Same(escena.transform, helicoptero.VCC.target);
		Assert.IsType<PanelHelicoptero>(helicoptero.Panel);
		Assert.True(helicoptero.Panel.gameObject.activeInHierarchy);

		Escape();
		Assert.False(players.Activo);
		Assert.False(escena.gameObject.activeSelf);
		Assert.False(helicoptero.Panel.gameObject.activeSelf);
		Assert.Same(helicoptero.GetComponent<Camera>(), Camera.main);
		Assert.True(editor.MoveCamaraOrtografica.isActiveAndEnabled);
	}

	// player-hud-panel + player-controller-base + third-person-avatar-control (the health bar), 001-b: the play-mode resolution
	// slider at 50 %, Play: the third person's HUD panel shows its camera rendered at half the screen; a hit to the character
	// (its health at 40) shows on the health bar, the mouse wheel zooms the camera out; Escape hides the panel and the
	// character's health is full again.
	[Fact]
	public void ThirdPerson_HudShowsTheCameraAtTheChosenResolutionAndTheHealth()
	{
		var editor = Editor();
		editor.PlayModeResolucion.value = 50;
		editor.PlaymodeResolucion_slider();
		Assert.Equal("Play Mode Resolucion: (" + Screen.width / 2 + " x " + Screen.height / 2 + ")", editor.PlayModeResolucionCaption.text);
		var players = Jugar(editor, TipoControllerPlayer.TerceraPersona);
		var tps = players.PlayerTPS;
		var panel = tps.Panel;
		Assert.IsType<PanelTPS>(panel);
		Assert.True(panel.gameObject.activeInHierarchy);
		Assert.NotNull(tps.Camara.targetTexture);
		Assert.Equal(Screen.width / 2, tps.Camara.targetTexture.width);
		Assert.Same(tps.Camara.targetTexture, panel.ScreenImagen.texture);
		Assert.True(panel.ScreenImagen.gameObject.activeSelf);
		var salud = editor.Players[0].GetComponent<UnrealTPS.CharacterHealth>();
		salud.Health = 40;
		EngineHost.Step();
		Assert.True(tps.Vida.gameObject.activeSelf);
		Assert.Equal(40f, tps.Vida.value);
		// the mouse wheel one notch back pulls the third-person camera 0.25 away (UpdateCamara 001:346-370)
		float distancia = tps.PlayerTPS.DefaultDistance;
		EngineHost.ScrollMouse(-1);
		EngineHost.Step();
		EngineHost.ScrollMouse(0);
		Assert.Equal(distancia + 0.25f, tps.PlayerTPS.DefaultDistance, 3);

		Escape();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(100f, salud.Health);
	}

	// destructible-mesh (001-b): a box made in the scene, its physics form (the editor's object properties,
	// AssetsPropiedades_Click) with "physics on vehicle collision" on; Play as the plane: the plane's hit on the box
	// (PlaneMovement.ExplosionEvento, as its bullets raise it) makes it a physics prop (a Rigidbody, out of its parent:
	// MeshDeformer.AddDeformingForce 001:944-958 -> CrearPhysics); Escape puts it back under its asset without the body.
	[Fact]
	public void Destructible_VehicleHitMakesTheBoxPhysicalUntilEscape()
	{
		var editor = Editor();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		Propiedades(editor, caja, p => p.ActivarFisica_VehicleCollide);
		Assert.True(caja.AssetMesh.PropiedadesAssetMesh.ActivarFisica_VehicleCollide);
		var players = Jugar(editor, TipoControllerPlayer.Avion);
		var malla = caja.GetComponentInChildren<MeshDeformer>();
		var padre = malla.transform.parent;
		Assert.Null(malla.GetComponent<Rigidbody>());
		editor.Players[2].GetComponent<PlaneMovement>().ExplosionEvento(malla.transform.position, null, malla.transform);
		EngineHost.Run(2);
		Assert.NotNull(malla.GetComponent<Rigidbody>());
		Assert.Null(malla.transform.parent);

		Escape();
		Assert.False(players.Activo);
		Assert.Same(padre, malla.transform.parent);
		Assert.Null(malla.GetComponent<Rigidbody>());
	}

	// The box's physics form (the editor's object properties, AssetsPropiedades_Click, the box selected) with that option on.
	internal static void Propiedades(CintaMain_MeshEditor editor, DrawPoligonPTW_Controller caja, Func<PropiedadesObjetoController, UnityEngine.UI.Toggle> opcion)
	{
		editor.ObjetosSeleccionados.Add(caja);
		editor.AssetsPropiedades_Click();
		var propiedades = Game.Find<PropiedadesObjetoController>();
		opcion(propiedades).isOn = true;
		propiedades.ToData();
		editor.ObjetosSeleccionados.Clear();
	}

	// The user's avatar (its URL saved on the server, as the account panel saves it): logging in makes it (MetaversoController
	// .CrearAvatarFromLogin), with the weapons' clone on its right hand (AvatarBaseController.Init 001:328-331, the scene's
	// MetaversoController.WeaponsPrefabs); the new experience's player is that avatar (editor.Players[0]); then Play as third person.
	static (AvatarBaseController avatar, PlayerControllerThirdPersonPTW tps) JugarConAvatar()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		var editor = Game.NewExperience();
		var players = Jugar(editor, TipoControllerPlayer.TerceraPersona);
		Assert.Same(metaverso.MiAvatarSyncController.AvatarObject.transform, players.PlayerTPS.Target);
		return (metaverso.MiAvatarSyncController, players.PlayerTPS);
	}

	// A number key, pressed for one frame, then a few frames.
	static void Tecla(KeyCode tecla)
	{
		EngineHost.PressKey(tecla);
		EngineHost.Step();
		EngineHost.ReleaseKey(tecla);
		EngineHost.Run(3);
	}

	// character-weapon-inventory (001-b): in play the avatar's inventory holds its weapon holder's children tagged "Weapon",
	// all put away; key 1 (PlayerControllerThirdPersonPTW.Update 001:272-290, InputPTW.GetKeyDown_Arma: the first weapon)
	// selects the pistol (CharacterInventory.SelectWeapon -> ActivateWeapon by its Weapon's Id): it is drawn, the active and
	// selected weapon, its bullets on the ammo bar (30 of 30), the avatar's motor armed; key 0 (001:296-305) puts it away;
	// Escape refills the weapons (ResetBullets: every "Weapon" child's bullets 1000).
	[Fact]
	public void Weapon_Key1DrawsThePistolKey0PutsItAway()
	{
		var (avatar, tps) = JugarConAvatar();
		var inventario = tps.CharacterInventory;
		Assert.Same(avatar.AvatarObject.GetComponent<UnrealTPS.CharacterInventory>(), inventario);
		var pistola = inventario.GetWeapon("0");
		Assert.NotNull(pistola);
		Assert.True(pistola.CompareTag("Weapon"));
		Assert.Same(avatar.Animator.GetBoneTransform(HumanBodyBones.RightHand), inventario.WeaponParent.parent);
		Assert.False(pistola.gameObject.activeSelf);
		Assert.Null(inventario.GetActiveWeapon());
		Assert.Null(GameObject.FindWithTag("Weapon"));
		Assert.False(tps.Balas.gameObject.activeSelf);

		Tecla(KeyCode.Alpha1);
		Assert.True(pistola.gameObject.activeSelf);
		Assert.Same(pistola, inventario.GetActiveWeapon());
		Assert.Same(pistola.gameObject, GameObject.FindWithTag("Weapon"));
		Assert.Same(pistola.GetComponent<UnrealTPS.WeaponAttackSystem>(), tps.ArmaSeleccionada);
		Assert.Equal(0, tps.ArmaSeleccionada.weaponID);
		Assert.Same(pistola.GetComponent<UnrealTPS.WeaponReloadSystem>(), inventario.WeaponReloadSystemActivo);
		Assert.True(tps.Balas.gameObject.activeSelf);
		Assert.Equal(1f, tps.Balas.value);
		Assert.True(avatar.TPCMotor.isWeapon);

		Tecla(KeyCode.Alpha0);
		Assert.False(pistola.gameObject.activeSelf);
		Assert.Null(inventario.GetActiveWeapon());
		Assert.False(avatar.TPCMotor.isWeapon);

		Escape();
		Assert.Equal(1000, pistola.GetComponent<UnrealTPS.WeaponReloadSystem>().BulletCount);
	}

	// weapon-aim-zoom-ik (001-b): the drawn pistol's IK targets follow the avatar's right shoulder (WeaponIK.ShoulderHandler
	// 001 UnrealTPS:97) as the avatar moves; "Sight" (the right mouse button; WeaponZoom.Update :151) zooms the third-person
	// camera (FOV 30 on the character; the wheel doesn't zoom meanwhile, UpdateCamara 001:335), "Sight" again gives the camera's
	// default settings back (the TPC kit's camera's own, FOV 60). The zoom starts only with the camera inside the avatar (HelperCache.DentrodelAvatar), which the TPC
	// kit's camera tells (not in the tree, no code here sets it): the test says it.
	[Fact]
	public void Weapon_SightZoomsAndTheIKFollowsTheShoulder()
	{
		var (avatar, tps) = JugarConAvatar();
		Tecla(KeyCode.Alpha1);
		var pistola = tps.CharacterInventory.GetActiveWeapon();
		var ik = pistola.GetComponent<UnrealTPS.WeaponIK>();
		Assert.Same(ik, tps.CharacterInventory.ArmaSelecionadaIK);
		var hombro = avatar.Animator.GetBoneTransform(HumanBodyBones.RightShoulder);
		avatar.AvatarObject.transform.position += new Vector3(2, 0, 1);
		EngineHost.Step();
		Assert.Equal(hombro.position, ik.IKTargets.position);

		var camara = tps.PlayerTPS;
		try
		{
			HelperCache.DentrodelAvatar = true;
			Tecla(KeyCode.Mouse1);
			Assert.True(HelperCache.WeaponZoom);
			Assert.Equal(30f, camara.fovdefault);
			Assert.Same(avatar.AvatarObject.transform, camara.Target);
			float distancia = camara.DefaultDistance;
			EngineHost.ScrollMouse(-1);
			EngineHost.Step();
			EngineHost.ScrollMouse(0);
			Assert.Equal(distancia, camara.DefaultDistance);

			Tecla(KeyCode.Mouse1);
			Assert.False(HelperCache.WeaponZoom);
			Assert.Equal(60f, camara.fovdefault);
		}
		finally
		{
			HelperCache.DentrodelAvatar = false;
		}
		Escape();
	}

	// bullets-and-shots (001-a): skipped. The third person's shot is made by the TPC kit's WeaponAttackSystem (not in the tree;
	// its stand-in fires nothing) and no code of the tree hands a bullet to DisparosControllerThirdPerson.Bala_OnColisionEnter.
}
