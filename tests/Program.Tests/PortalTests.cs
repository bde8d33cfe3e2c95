// Portals (001-b portal-pair-teleport), from the start: a user with an avatar makes two boxes in a new experience, sets the first
// to "Portal Object" in its object form with the second as its target and the round trip on, the timeline cursor applies the
// form's subkey (PathGameObject.Refresh -> PbObject_Propiedad.AplicarTo -> pb_ObjectController.CargarPortal), plays, and walks
// the avatar into the portal's far side on the target.
using System;
using UnityEngine;
using Xunit;

public class PortalTests
{
	// portal-pair-teleport: the object portal (TipodePortal.Simple, CargarPortal 005:405) puts its far side on the target
	// (WelriRex.Update); the avatar entering it (its exit trigger, PortalTransitPTW.OnTriggerEnter -> Entrado) is taken back to
	// the portal's entry side, one metre along its forward (WelriRex.PortalHastaTransit_Entrado 001:96-111), and two frames later
	// SaltoDadoHace2Fotogramas tells the return trip (IDA false). (The forward trip of a Simple portal teleports nobody:
	// PortalDesdeTransit_Entrado's switch, 001:141-157, has cases for Normal and SIX only: walking into the portal itself only
	// announces the jump, AntesdeSaltar with IDA true.)
	[Fact]
	public void PortalObject_TheAvatarWalkingIntoTheTargetSideIsTakenBackToThePortal()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		var editor = Game.NewExperience();
		var portal = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		((Asset)portal.Asset).InitVertices();
		portal.Asset.Position = new Vector3(-10, 0, 0);
		var destino = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		((Asset)destino.Asset).InitVertices();
		destino.Asset.Position = new Vector3(20, 0, 0);

		// the object form of the selected box (the properties panel's "Object" kind)
		editor.ObjetosSeleccionados.Add(portal);
		var propiedades = Game.Find<FormularioPropiedadesController>();
		propiedades.gameObject.SetActive(true);
		propiedades.Assets = new Asset[] { (Asset)portal.Asset };
		propiedades.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.pb_Oject);
		var form = Assert.IsType<Pb_ObjectPropiedadesController>(propiedades.FormularioActivo);
		var controlador = portal.Asset.DameController<pb_ObjectController>();
		Assert.Same(controlador, form.Controller);
		// its target picked in the scene ("select a go to object", then the click on the other box)
		form.SelectGotoObject_Click();
		editor.DrawPoligonPTW_Activo = destino;
		EngineHost.Run(2);
		Assert.Equal(destino.IDAsset, controlador.IDAssetGoto);
		// round trip on, the type "Portal Object" in its list
		form.IDAyVuelta.isOn = true;
		form.TipoPb_Object.value = (int)TipoPbObject.PortalObject;
		form.TipoPb_Object_Change();
		// the general cursor moved: the path applies the form's subkey to the object
		editor.Cursor_BeguiDrag();
		editor.CursorGeneral.value = 0;
		editor.Cursor_Drag();
		editor.Cursor_EndDrag();
		EngineHost.Run(2);
		Assert.Equal(TipoPbObject.PortalObject, controlador.Tipo);
		var welri = controlador.Portal;
		Assert.NotNull(welri);
		Assert.Equal(TipodePortal.Simple, welri.Tipo);

		// Play as the third person
		editor.ObjetosSeleccionados.Clear();
		editor.TipoControllerPlayerDropDonw.value = (int)TipoControllerPlayer.TerceraPersona;
		editor.TipoControllerPlayerDropDonw_Change();
		editor.Play_Click(false);
		var salida = welri.PortalHastaExit.GetComponent<BoxCollider>();
		Assert.True(Game.Until(() => salida.enabled && salida.bounds.center.x == 20f, 10));
		Assert.Equal(destino.Asset.Position, welri.PortalHasta.transform.position);
		int vueltas = 0, idas = 0;
		welri.SaltoDadoHace2Fotogramas += (t, ida, p) => { if (!ida) vueltas++; };
		welri.AntesdeSaltar += (Knife.Portal.IPortalTransient t, bool ida, WelriRex p, out bool cancelar) => { cancelar = false; if (ida) idas++; };

		// the avatar walks into the far side
		var avatar = metaverso.MiAvatarSyncController.AvatarSyncPTWController;
		avatar.transform.position = new Vector3(20, 0, 0);
		Vector3 llegada = welri.PortalDesde.transform.position + welri.PortalDesde.transform.forward;
		Assert.True(Game.Until(() => vueltas > 0, 5));
		Assert.Equal(llegada, avatar.transform.position);
		Assert.Equal(new Vector3(-10, 0, 1), llegada);
		EngineHost.Run(5);
		Assert.Equal(1, vueltas);
		Assert.Equal(0, idas);

		// walking into the portal itself (its entry side): the jump is announced (AntesdeSaltar, IDA true), nobody is moved
		var entrada = new Vector3(-10, 0, 0);
		avatar.transform.position = entrada;
		Assert.True(Game.Until(() => idas > 0, 5));
		EngineHost.Run(5);
		Assert.Equal(1, idas);
		Assert.Equal(entrada, avatar.transform.position);
		Assert.Equal(1, vueltas);
	}
}
