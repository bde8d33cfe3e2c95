// Playing as the car (001-b car-player-controller, vehicle lights).
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests
{
	// car-player-controller + vehicle lights (001-b): "Car" in the editor's player dropdown, Play (PlayersControllersCam.Init
	// 001:163-167 activates the car, PlayerControllerCarPTW.Init 001:110), then L as its user presses it: the car's Update
	// (VehicleController_PTW:563-569) toggles its lights and VehicleLuces.EncenderLuces (001:32-38) switches the headlights on.
	[Fact]
	public void Car_LKeySwitchesTheLightsOn()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		PlayModeTests.Jugar(editor, TipoControllerPlayer.Coche);
		var coche = editor.Players[(int)TipoControllerPlayer.Coche].GetComponent<VehicleController_PTW>();
		var luces = coche.GetComponent<VehicleLuces>();
		Assert.True(coche.isActiveAndEnabled);
		Assert.Equal(2, luces.Luces.Count);
		Assert.False(luces.Luces.Any(l => l.activeSelf));
		EngineHost.PressKey(KeyCode.L);
		EngineHost.Step();
		EngineHost.ReleaseKey(KeyCode.L);
		EngineHost.Run(3);
		Assert.True(coche.LucesEncendidas);
		Assert.True(luces.LucesEncendidas);
		Assert.True(luces.Luces.All(l => l.activeSelf));
	}
}
