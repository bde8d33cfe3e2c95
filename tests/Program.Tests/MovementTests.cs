// Moving in play mode (001-a/001-b: the third person's walk, the car's drive and fuel, the plane's flight), each from the start:
// the Player's scenes, a user logs in, opens a new experience and plays it as its user does, keys held for frames.
using UnityEngine;
using Xunit;

public class MovementTests
{
	// third-person-avatar-control (001-b): Play as the third person, W held 40 frames: the TPC kit's character takes the
	// input's vertical axis (UInput) into its motor, which moves it forward through its body (TPCMotor.ControlSpeed, the
	// running speed, 3 m/s): 2 m in 0.67 s, straight ahead; let go, it stops.
	[Fact]
	public void ThirdPerson_WWalksTheCharacterForward()
	{
		var editor = PlayModeTests.Editor();
		var personaje = PlayModeTests.Jugar(editor, TipoControllerPlayer.TerceraPersona).PlayerTPS.Target;
		Vector3 antes = personaje.position;
		FlyingTests.Mantener(KeyCode.W, 40);
		Vector3 paso = personaje.position - antes;
		Assert.InRange(Vector3.Dot(paso, personaje.forward), 1.5f, 2.5f);
		Assert.Equal(0f, Vector3.Dot(paso, personaje.right), 3);
		EngineHost.Step();
		Vector3 parado = personaje.position;
		EngineHost.Run(10);
		Assert.Equal(parado, personaje.position);
	}

	// car-player-controller + the car's gauges (001-b): Play as the car, the up arrow held 60 frames: the vehicle input
	// (VehicleController_PTW.FixedUpdate 001:535) throttles the car, which drives forward; its speedometer (the car panel's,
	// Init 001:284) measures the distance, which the tank spends (UpdateFuel 001:510-515): the fuel gauge shows less than the
	// 800 m it started with.
	[Fact]
	public void Car_UpArrowDrivesTheCarAndSpendsFuel()
	{
		var editor = PlayModeTests.Editor();
		PlayModeTests.Jugar(editor, TipoControllerPlayer.Coche);
		var coche = editor.Players[(int)TipoControllerPlayer.Coche].GetComponent<VehicleController_PTW>();
		Vector3 antes = coche.transform.position;
		FlyingTests.Mantener(KeyCode.UpArrow, 60);
		Assert.True(Vector3.Dot(coche.transform.position - antes, coche.transform.forward) > 10f);
		float recorrido = float.Parse(coche.Velicimetro.Distancia.text.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
		float gasolina = float.Parse(coche.Fuel.Autonomia.text.TrimEnd('m'), System.Globalization.CultureInfo.InvariantCulture);
		Assert.True(recorrido > 10f);
		// the tank spends each frame the distance the speedometer measured the frame before
		Assert.InRange(800f - gasolina, recorrido - 200f / 60f - 0.1f, recorrido);
	}

	// plane-flight (001-b): Play as the plane, Shift (the throttle) held 30 frames: the plane's speed sets its body's velocity
	// (PlaneMovement 001:149) and the body flies it forward.
	[Fact]
	public void Plane_ShiftFliesThePlaneForward()
	{
		var editor = PlayModeTests.Editor();
		PlayModeTests.Jugar(editor, TipoControllerPlayer.Avion);
		var avion = editor.Players[(int)TipoControllerPlayer.Avion];
		Vector3 antes = avion.position;
		FlyingTests.Mantener(KeyCode.LeftShift, 30);
		EngineHost.Run(30);
		Assert.True(Vector3.Dot(avion.position - antes, avion.forward) > 0.1f);
	}
}
