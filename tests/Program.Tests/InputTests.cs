// The keyboard focus of the program's input facade (InputPTW, 001) as its users meet it, from the start (the vehicles' keys in
// play while the editor keeps the focus it takes at its Init, CintaMain .MainYEventos:289: ShotTests.Plane_/Helicopter_ZFires...).
using System;
using UnityEngine;
using Xunit;

public class InputTests
{
	// The editor's keys once a panel has given the focus back ("" = nobody holds it): the materials panel takes the keyboard
	// focus when shown (PanelMaterialesController.Show 005:197), Escape closes it and it gives the focus back with
	// SetModuloActivo() (005:236); the editor's Delete (CintaMain .UpdateYTeclado:458, its own module) then asks whether to delete the
	// selection (PreguntarSiDestruir), and Return (ModalScreenController:116, a key asked with no module) answers the box.
	[Fact]
	public void Editor_DeleteAfterAPanelClosedAndReturnAnswers()
	{
		Game.LogIn();
		Game.NewExperience();
		var panel = Game.Find<PanelMaterialesController>();
		panel.Show();
		Assert.Equal(panel.name, InputPTW.ModuloActivo);
		Tecla(KeyCode.Escape);
		Assert.Equal("", InputPTW.ModuloActivo);
		var modal = Game.Find<ModalScreenController>();
		Assert.False(modal.gameObject.activeInHierarchy);

		Tecla(KeyCode.Delete);
		Assert.True(modal.gameObject.activeInHierarchy);
		Tecla(KeyCode.Return);
		Assert.True(Game.Until(() => !modal.gameObject.activeInHierarchy, 10));
	}

	static void Tecla(KeyCode tecla)
	{
		EngineHost.PressKey(tecla);
		EngineHost.Step();
		EngineHost.ReleaseKey(tecla);
		EngineHost.Run(2);
	}
}
