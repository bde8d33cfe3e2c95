// Flight (001-a flying, 001-b plane-flight, remote-avatar-motion-sync's flight part, tps-animation-glue), each from the start:
// the Player's scenes, a user logs in, and the flight is used as its user (or the other player's program) reaches it.
using System;
using UnityEngine;
using Xunit;

public class FlyingTests
{
	// A key held down for the given frames.
	internal static void Mantener(KeyCode tecla, int frames)
	{
		EngineHost.PressKey(tecla);
		EngineHost.Run(frames);
		EngineHost.ReleaseKey(tecla);
	}

	// plane-flight (001-b): Play as the plane (PlayerControllerAvionPTW.Init 001:151-155 resets the scene's plane: speed just
	// above 0, level); Shift is the throttle (PlaneMovement.FixedUpdate 001:176-179): the speed grows 0.1 a physics step and the
	// plane flies forward at a tenth of it (001:149); Control throttles back to 0, where the plane stalls: it falls at 5 m/s
	// spinning round its vertical axis (001:266-272); the flight attitude (heading, pitch, roll 001:55-66) read off it.
	[Fact]
	public void Plane_ShiftThrottlesUpControlDownToAStall()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var players = PlayModeTests.Jugar(editor, TipoControllerPlayer.Avion);
		var avion = editor.Players[2].GetComponent<PlaneMovement>();
		Assert.True(players.PlayerAvion.isActiveAndEnabled);
		Assert.True(avion.Actualspeed < 0.01f);
		Assert.Equal(Quaternion.identity, avion.transform.rotation);

		Mantener(KeyCode.LeftShift, 20);
		Assert.InRange(avion.Actualspeed, 1f, 2.5f);
		EngineHost.Run(2);
		Assert.True(avion.VelocidadRigidBody.z > 0.1f);
		Assert.Equal(0f, avion.VelocidadRigidBody.x, 3);
		Assert.Equal(90f, avion.heading, 2);
		Assert.Equal(0f, avion.pitch, 2);
		Assert.Equal(0f, avion.roll, 2);

		Mantener(KeyCode.LeftControl, 40);
		Assert.Equal(0f, avion.Actualspeed);
		Assert.Equal(-5f, avion.VelocidadRigidBody.y, 3);
		Assert.True(avion.GetComponent<Rigidbody>().angularVelocity.y < 0);
	}

	// flying (001-a) + remote-avatar-motion-sync, the flight (001-b TPCMotorPTWSync): the other player takes off (her program's
	// fly message, GestionarMensajesMetaverso.ProcesarFly 001 GameAssembly:444): her avatar's copy flies (its sync motor's
	// UpdateMotor 001:78-84 -> FlyCharacterPTW.fly: no gravity, the animator's "Fly"); her pose while flying (her motor's bytes,
	// TPCMotorExtension.ToBytes 001:59-66: forward input and her camera's forward) steers it each physics step
	// (TPCMotorPTWSync.FixedUpdatePTW 001:259-265 -> FlyCharacterPTW.FixedUpdatePTW/FlyManagement): it turns toward her camera's
	// forward, lies along its flight (capsule on Z), its "V" blend goes up; she lands: gravity back, upright capsule, no speed.
	// One process: her pose is made from the user's avatar flying the same way (AvatarSincronizacionMensaje's FakeUser).
	[Fact]
	public void TheOtherPlayerTakesOffAndHerAvatarFliesWhereSheLooks()
	{
		FlyCharacterPTW.Flying = false;
		var metaverso = AvatarTests.LobbyConOtro(out var otro, out var suyo);
		var vuela = suyo.TCPMotorPTWSync.FlyCharacterPTW;
		Assert.Same(suyo.AvatarObject.GetComponent<FlyCharacterPTW>(), vuela);
		Assert.False(vuela.fly);
		Assert.True(suyo.Rigidbody.useGravity);

		otro.SendMensaje(new Fly_MSG(true, true, 77), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		Assert.True(AvatarTests.Esperar(() => vuela.fly, otro));
		Assert.False(suyo.Rigidbody.useGravity);
		Assert.True(suyo.Animator.GetBool("Fly"));

		// her program flying forward (W held), her camera looking east (+X)
		var mio = metaverso.MiAvatarSyncController;
		var miVuelo = mio.TPCMotor.FlyCharacterPTW;
		try
		{
			miVuelo.fly = true;
			mio.TPCMotor.isFlying = true;
			EngineHost.PressKey(KeyCode.W);
			miVuelo.playerCameraTransform.rotation = Quaternion.Euler(0, 90, 0);
			var sync = mio.AvatarSyncPTWController;
			Assert.True(AvatarTests.Esperar(() => sync.BytesTransformadasSerializar.Length > 4 && BitConverter.ToSingle(sync.BytesTransformadasSerializar, 0) == 1f, otro));
			otro.SendMensaje(new AvatarSincronizacionMensaje(sync, true, 77), CanalComunicacion.Canal200, TipoDatagrama.SyncForAll);
			Assert.True(AvatarTests.Esperar(() => suyo.TCPMotorPTWSync.Vertical == 1f, otro));
			Assert.True(suyo.TCPMotorPTWSync.isFlying);
			Assert.True(AvatarTests.Esperar(() => suyo.AvatarObject.transform.eulerAngles.y > 45f, otro));
			Assert.Equal(2, suyo.Collider.direction);
			Assert.True(suyo.Animator.GetFloat("V") > 0.1f);
		}
		finally
		{
			miVuelo.fly = false;
			EngineHost.ReleaseKey(KeyCode.W);
		}

		otro.SendMensaje(new Fly_MSG(true, false, 77), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		Assert.True(AvatarTests.Esperar(() => !vuela.fly, otro));
		Assert.True(suyo.Rigidbody.useGravity);
		Assert.Equal(1, suyo.Collider.direction);
		Assert.Equal(Vector3.zero, suyo.Rigidbody.velocity);
		Assert.False(FlyCharacterPTW.Flying);
	}

	// tps-animation-glue (001-b TPCAnimatorHandler): the other player walks (her pose: W held, full forward input, her motor's bytes): her
	// avatar's copy replays it each frame (AvatarBaseController.LateUpdateClient 001:644-645 -> TPCMotorPTWSync.UpdateMotor), and
	// its animator handler (set up on her avatar's Animator by FromTCPMotor 001:60-61, a synced one) drives her avatar's Animator
	// (UpdateAnimator 001:98): no root motion, the move amount at once, the speed eased toward it (damped 0.1 s), grounded.
	[Fact]
	public void TheOtherPlayersWalkDrivesHerAvatarsAnimator()
	{
		FlyCharacterPTW.Flying = false;
		var metaverso = AvatarTests.LobbyConOtro(out var otro, out var suyo);
		var mio = metaverso.MiAvatarSyncController;
		EngineHost.PressKey(KeyCode.W);
		var sync = mio.AvatarSyncPTWController;
		Assert.True(AvatarTests.Esperar(() => sync.BytesTransformadasSerializar.Length > 4 && BitConverter.ToSingle(sync.BytesTransformadasSerializar, 0) == 1f, otro));
		otro.SendMensaje(new AvatarSincronizacionMensaje(sync, true, 77), CanalComunicacion.Canal200, TipoDatagrama.SyncForAll);
		EngineHost.ReleaseKey(KeyCode.W);
		var animador = suyo.Animator;
		Assert.True(AvatarTests.Esperar(() => animador.GetFloat("MoveAmount") == 1f, otro));
		Assert.False(animador.applyRootMotion);
		float velocidad = animador.GetFloat("Speed");
		Assert.InRange(velocidad, 0.01f, 1f);
		EngineHost.Run(30);
		Assert.True(animador.GetFloat("Speed") > velocidad);
		Assert.InRange(animador.GetFloat("Speed"), 0.93f, 1f);
		Assert.Equal(suyo.TCPMotorPTWSync.IsGrounded, animador.GetBool("IsGrounded"));
	}
}
