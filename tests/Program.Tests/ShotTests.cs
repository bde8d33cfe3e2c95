// Shots (001-a bullets-and-shots), from the start: a user whose avatar URL is saved on the server logs in (her avatar is made
// with the weapons' clone on its right hand), a new experience with a box made in the editor, the editor's Play button as
// third person, key 1 draws the pistol, the mouse aims and the left button fires. The shot hits the box's mesh itself; the
// vehicles' guns explode there where the box's properties ask for it (the object properties' "explosion on bullet":
// ExplosionesSystemController.CrearExplosion 001:193-199, its MeshDeformer.CrearExplosion).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShotTests
{
	// A key (or mouse button), pressed for one frame, then a few frames.
	static void Tecla(KeyCode tecla)
	{
		EngineHost.PressKey(tecla);
		EngineHost.Step();
		EngineHost.ReleaseKey(tecla);
		EngineHost.Run(3);
	}

	// The Escape key for one frame (CintaMain .UpdateYTeclado EscapeUpdate), then the frames of the exit; network panels of an earlier
	// test's scene, destroyed with it, are not open here (they would take the Escape first, .UpdateYTeclado:290).
	static void Escape()
	{
		HelperNetWork.PanelesNetworkActivos.RemoveAll(p => p == null);
		Tecla(KeyCode.Escape);
		EngineHost.Run(10);
	}

	// bullets-and-shots (001-a), the third person's shot: with the pistol drawn, the fire button (InputPTW.Fire1, the left
	// mouse button) makes the pistol (the TPC kit's WeaponAttackSystem) fire the bullet of its weapon description
	// (ExplosionesSystemController.TiposdeArmas "Pistola".BalaPrefab, a BalaPTWController) toward where the camera aims, one
	// bullet of its 30; the bullet flies, hits the box, raises its hit event to the avatar's DisparosControllerThirdPerson
	// (Bala_OnColisionEnter 001:36), whose explosion (ExplosionesSystemController.CrearExplosion) on the box's mesh dents it
	// (MeshDeformer.AddDeformingForce: a third person's hit explodes no box, 001:193-199); the bullet stops (no Rigidbody) and is
	// gone after its delay (TiempoEnDestruirDespuesColision, 001 BalaPTWController:121).
	[Fact]
	public void ThirdPerson_FireShootsTheBulletAndItsHitDentsTheBox()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		var editor = Game.NewExperience();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var tps = PlayModeTests.Jugar(editor, TipoControllerPlayer.TerceraPersona).PlayerTPS;
		var avatar = metaverso.MiAvatarSyncController.AvatarObject.transform;
		Assert.Same(avatar, tps.Target);
		var explosiones = Game.Find<ExplosionesSystemController>();
		Tecla(KeyCode.Alpha1);
		var pistola = tps.CharacterInventory.GetActiveWeapon();
		var cargador = pistola.GetComponent<UnrealTPS.WeaponReloadSystem>();
		Assert.Equal(30, cargador.BulletCount);

		// the box 6 m in front of the avatar, the camera turned at it (the TPC kit's camera turns with the mouse; its stand-in
		// follows the avatar only)
		caja.transform.position = avatar.position + avatar.forward * 6 + Vector3.up;
		EngineHost.Step();
		tps.Camara.transform.LookAt(caja.transform.position);
		int antes = explosiones.ExplosionesActivas.Count;
		var forma = caja.Objeto.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<BalaPTWController>());

		EngineHost.PressKey(KeyCode.Mouse0);
		Assert.True(Game.Until(() => UnityEngine.Object.FindObjectsOfType<BalaPTWController>().Length > 0, 30));
		EngineHost.ReleaseKey(KeyCode.Mouse0);
		var bala = UnityEngine.Object.FindObjectsOfType<BalaPTWController>().Single();
		Assert.Equal(29, cargador.BulletCount);
		Assert.Contains(bala, HelperCache.physicsBullets);
		Collision golpe = null;
		bala.OnColisionEnter += (b, choque, v) => golpe = choque;

		Assert.True(Game.Until(() => golpe != null, 30));
		Assert.Same(caja.Objeto.transform, golpe.transform);
		Assert.Equal(antes, explosiones.ExplosionesActivas.Count);
		Assert.Contains(caja.Objeto.GetComponent<MeshFilter>().sharedMesh.vertices.Zip(forma, (v, w) => (v - w).magnitude), d => d > 0.001f);
		Assert.Null(bala.Rigidbody);
		Assert.DoesNotContain(bala, HelperCache.physicsBullets);
		Assert.True(Game.Until(() => bala == null, 30));
		Assert.Equal(29, cargador.BulletCount);

		Escape();
		Assert.False(HelperCache.IsPlayingPresentacion);
	}

	// The machine gun of a flying player (the editor's Play as "Plane" or "Helicopter"), held Z as its user fires it: the gun clip
	// of its animations (AnimacionesAnim3d_Controller, Gun_on) switches its machine gun on, whose tween times the shot of the
	// ray-cast bullet on its barrel (Balas_Controller / Bala_Controller.CalcularPuntoColision: the ray along the barrel finds
	// the box); the tween's end is the hit: Bala_Controller.Collisionado -> Balas_Controller.Explosion -> the vehicle's
	// ExplosionEvent (AnimacionesAnim3d_Controller -> PlaneMovementAnimacionesController -> PlaneMovement / HelicopterController)
	// -> its player controller makes the explosion there (ExplosionesSystemController.CrearExplosion 11). Released: the gun is off.
	// The key is read for the vehicle's own input module (InputPTW.GetKey(KeyCode.Z, name), PlaneMovement:164,
	// HelicopterController:91) while the editor keeps the keyboard focus (CintaMain .MainYEventos:289): in play no focus hides a key.
	static void AmetralladoraDispara(TipoControllerPlayer tipo)
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		PlayModeTests.Propiedades(editor, caja, p => p.Explosion_Bullet);
		PlayModeTests.Jugar(editor, tipo);
		var vehiculo = editor.Players[(int)tipo];
		var ametralladora = vehiculo.GetComponentInChildren<Balas_Controller>(true);
		Assert.False(ametralladora.gameObject.activeSelf);
		var canon = ametralladora.AnclajesBala[0].PuntoAnclaje;
		Assert.NotNull(canon.GetComponentInChildren<Bala_Controller>(true));
		caja.transform.position = canon.position + canon.forward * 10;
		EngineHost.Step();
		var explosiones = Game.Find<ExplosionesSystemController>();
		int antes = explosiones.ExplosionesActivas.Count;
		Transform blanco = null;
		Vector3 punto = Vector3.zero;
		PlaneMovement.explosiondelegado enAvion = (p, b, t) => { blanco = t; punto = p; };
		HelicopterController.explosiondelegado enHelicoptero = (p, b, t) => { blanco = t; punto = p; };
		var avion = vehiculo.GetComponent<PlaneMovement>();
		var helicoptero = vehiculo.GetComponent<HelicopterController>();
		if (avion != null) avion.ExplosionEvent += enAvion; else helicoptero.ExplosionEvent += enHelicoptero;
		try
		{
			EngineHost.PressKey(KeyCode.Z);
			Assert.True(Game.Until(() => ametralladora.gameObject.activeSelf, 30));
			Assert.Equal(antes, explosiones.ExplosionesActivas.Count);
			Assert.True(Game.Until(() => blanco != null, 30));
			Assert.Same(caja.Objeto.transform, blanco);
			Assert.Equal(antes + 1, explosiones.ExplosionesActivas.Count);
			Assert.Equal(punto, explosiones.ExplosionesActivas.Last().transform.position);
			Assert.True(Vector3.Distance(canon.position, punto) < 10);
			EngineHost.ReleaseKey(KeyCode.Z);
			EngineHost.Run(3);
			Assert.False(ametralladora.gameObject.activeSelf);
		}
		finally
		{
			EngineHost.ReleaseKey(KeyCode.Z);
			if (avion != null) avion.ExplosionEvent -= enAvion; else helicoptero.ExplosionEvent -= enHelicoptero;
		}
		Escape();
		Assert.False(HelperCache.IsPlayingPresentacion);
	}

	// bullets-and-shots (001-a), the plane's guns
	[Fact]
	public void Plane_ZFiresTheMachineGunAndItsHitExplodes()
	{
		AmetralladoraDispara(TipoControllerPlayer.Avion);
	}

	// bullets-and-shots (001-a), the helicopter's guns
	[Fact]
	public void Helicopter_ZFiresTheMachineGunAndItsHitExplodes()
	{
		AmetralladoraDispara(TipoControllerPlayer.Helicoptero);
	}
}
