// Part 005-b: a left click in the mesh editor.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Click005Tests
{
	// A left click in the empty 3D view of a new experience, with the exceptions the frames log meanwhile.
	static List<string> ClickEnElVacio()
	{
		return Game.Excepciones(() =>
		{
			EngineHost.SetMousePosition(new Vector3(5, 5, 0));
			EngineHost.Run(2);
			EngineHost.PressMouseButton(0);
			EngineHost.Step();
			EngineHost.ReleaseMouseButton(0);
			EngineHost.Run(3);
		});
	}

	// The floor-plan generator is closed until "draw polygon" opens it (PoligonGeneratorController.Init 005:197): its Update
	// (005:1016), which reads what Init sets, runs no frame before, so a left click in the editor logs no exception.
	[Fact]
	public void LeftClickInTheEditor_LogsNoException()
	{
		Game.LogIn();
		Game.NewExperience();
		EngineHost.Run(5);
		Assert.False(Game.Find<PoligonGeneratorController>().gameObject.activeSelf);
		Assert.Empty(ClickEnElVacio());
	}
}
