// MORPH3D characters: a morph character comes from the store as a bundle (the engine stand-in's plain bundle format,
// stubs/UnityEngine/Modules/Networking/AssetBundle.cs) whose prefab carries the program's Morph3DPTW over the MORPH3D
// character (the package stand-in's M3DCharacterManager); its forms open from the properties panel as its user opens them.
using System.Linq;
using UnityEngine;
using Xunit;

public class MorphTests
{
	// A morph character's store bundle: its prefab (Morph3DPTW over the MORPH3D character "Figura", whose morphs the prefab
	// holds; the body's skinned mesh with its eye, body and head materials; the two eyes; the character's own clothes pack
	// "Ropa": a boot, footwear worn at the "Pie" attach point; a JSON text asset is the value of a [Serializable] member the
	// prefab holds) and the morph groups and expressions its Morph3DPTW reads (XMLMale: "Gmph" groups of "Mph" morph/label
	// pairs; XMLFaceExpresion: the face, eye and talk morphs).
	public static string BundlePersonaje(string nombre)
	{
		string grupos = "<Gmph><key>Cara</key><Mph><k>Sonrisa</k><v>Smile</v></Mph><Mph><k>Ceno</k><v>Frown</v></Mph><Mph><k>Sorpresa</k><v>Surprise</v></Mph>"
			+ "<Mph><k>Enfado</k><v>Anger</v></Mph><Mph><k>Tristeza</k><v>Sadness</v></Mph></Gmph>"
			+ "<Gmph><key>Ojos</key><Mph><k>Parpadeo</k><v>Blink</v></Mph></Gmph><Gmph><key>Boca</key><Mph><k>AA</k><v>AA</v></Mph><Mph><k>OO</k><v>OO</v></Mph></Gmph>";
		string expresiones = "<FaceExpresions><k>Sonrisa</k><k>Ceno</k><k>Sorpresa</k><k>Enfado</k><k>Tristeza</k></FaceExpresions>"
			+ "<EyesExpresion><k>Parpadeo</k></EyesExpresion><TalkExpresions><k>AA</k><k>OO</k></TalkExpresions>";
		string morfos = "{\"morphs\":[" + string.Join(",", new[] { "Sonrisa", "Ceno", "Sorpresa", "Enfado", "Tristeza", "Parpadeo", "AA", "OO" }.Select(n => "{\"name\":\"" + n + "\",\"displayName\":\"" + n.ToLowerInvariant() + "\"}")) + "]}";
		return Game.Bundle + "[" + nombre + "]\nMorph3DPTW+AudioSource\n"
			+ "Morph3DPTW/Figura=MORPH3D.M3DCharacterManager\n"
			+ "Morph3DPTW/Figura=MORPH3D.M3DCharacterManager/LOD0=SkinnedMeshRenderer+MORPH3D.FOUNDATIONS.CIbody\n"
			+ "Morph3DPTW/Figura=MORPH3D.M3DCharacterManager/OjoI=MeshFilter+MeshRenderer\n"
			+ "Morph3DPTW/Figura=MORPH3D.M3DCharacterManager/OjoD=MeshFilter+MeshRenderer\n"
			+ "Morph3DPTW/Ropa=ContentsPackPTW_Controller\n"
			+ "Morph3DPTW/Ropa=ContentsPackPTW_Controller/Bota=MeshFilter+MeshRenderer+MORPH3D.COSTUMING.CoreMeshMetaData\n"
			+ "@Bota/MORPH3D.COSTUMING.CoreMeshMetaData.meshType=Calzado.json\n"
			+ "@Morph3DPTW.XMLMale=Grupos.xml\n@Morph3DPTW.XMLFaceExpresion=Expresiones.xml\n@Morph3DPTW.M3DMale_LOD0=LOD0\n"
			+ "@Morph3DPTW.OjoIzquierdo=OjoI\n@Morph3DPTW.OjoDerecho=OjoD\n@Figura/MORPH3D.M3DCharacterManager.coreMorphs=Morfos.json\n"
			+ "@Ropa/ContentsPackPTW_Controller.ContentsPackPTW=Ropa.json\n@LOD0/SkinnedMeshRenderer.sharedMaterials=Materiales.json\n"
			+ "[Grupos.xml]\n" + grupos + "\n[Expresiones.xml]\n" + expresiones + "\n[Morfos.json]\n" + morfos
			+ "\n[Ojos.mat]\n[Cuerpo.mat]\n[Cabeza.mat]\n[Materiales.json]\n[\n\"Ojos.mat\",\"Cuerpo.mat\",\"Cabeza.mat\"\n]"
			+ "\n[Calzado.json]\n\"FOOTWEAR\"\n[Ropa.json]\n{\"ContentPackSex\":0,\"IDContent\":" + System.DateTime.UtcNow.Ticks
			+ ",\"ContentsPack\":[{\"Content\":\"Bota\",\"IDContent\":\"bota\",\"AnchorsPointsProps_PTW\":[{\"Name\":\"Pie\",\"enabled\":true}]}]}\n";
	}

	// A new experience after the login with a morph character from the store in it. The editor's object.
	internal static DrawPoligonPTW_Controller Personaje(out CintaMain_MeshEditor editor)
	{
		// the general cursor's place is a static of the program (helperPTW._porcentaje) that outlives Game.Start: a fresh
		// program's 0, as an earlier test may have moved it
		helperPTW._porcentaje = 0;
		Game.LogIn();
		editor = Game.NewExperience();
		string nombre = "Chica" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string id = Game.Publicar(nombre, TipoGameObject.Asset3DAnimBipedoMorph, BundlePersonaje(nombre));
		Game.Find<AssetStoreController>().Descargar(id, Ologin.IDUsuario, true);
		var e = editor;
		System.Func<DrawPoligonPTW_Controller, bool> suyo = o => o.Asset != null && o.Asset.AssetDB != null && o.Asset.AssetDB.AssetName == nombre;
		Assert.True(Game.Until(() => e.Objetos.Any(suyo)));
		return e.Objetos.Last(suyo);
	}

	// Six mode (the mode switch), where the editor keys what the forms change along the object's path.
	static void ModoSix()
	{
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
	}

	// The object's form of that kind, as the properties panel opens it.
	static T Formulario<T>(DrawPoligonPTW_Controller objeto, TipoPropiedadObjeto tipo) where T : PropiedadesFormularioController
	{
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)objeto.Asset };
		panel.TipoPropiedadesController_Seleccionada(tipo);
		EngineHost.Run(2);
		return Assert.IsType<T>(panel.FormularioActivo);
	}

	// The general cursor dragged to v, as its user drags it.
	static void Cursor(CintaMain_MeshEditor editor, float v)
	{
		editor.CursorGeneral.value = v;
		editor.Cursor_Drag();
		editor.Cursor_EndDrag();
		EngineHost.Run(2);
	}

	static BipedoMorphBRANELOR[] Claves(DrawPoligonPTW_Controller objeto)
	{
		return objeto.Asset.PathActivo.DameTodosLosSubkeys(TipoPropiedadObjeto.BipedoMorphBRANELOR).Cast<BipedoMorphBRANELOR>().ToArray();
	}

	// morph-character-form + avatar-morph-panels (eyes tab): the morph form of a store character takes the character's
	// Morph3DPTW; in its eyes tab, the left pupil dragged far right stops at its limit and the form keys the character's
	// morph state (that eye's direction) at the cursor; a new iris colour goes into the same key
	[Fact]
	public void MorphForm_EyesBecomeAKey()
	{
		var objeto = Personaje(out var editor);
		ModoSix();
		var form = Formulario<PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.BipedoMorphBRANELOR);
		Assert.Same(objeto.Asset.GameObject.GetComponentInChildren<Morph3DPTW>(true), form.Morph3DPTW);
		Cursor(editor, 0.4f);
		var panel = form.PanelMorph3d_Controller;
		panel.ActivarOpcion(2);
		Assert.True(panel.Ojos_Controller.gameObject.activeSelf);
		Assert.False(panel.PanelesOpciones[0].activeSelf);
		EngineHost.SetMousePosition(new Vector3(5000, 300, 0));
		panel.Ojos_Controller.Izquierdo.Pupila_Drag();
		var clave = Assert.Single(Claves(objeto));
		Assert.Equal(0.4f, clave.PorcentajeSegmento, 3);
		Assert.Equal(35f, clave.PropiedadMorph.MorphOjosPTW.OjoIzquierdo.x);
		Assert.Equal(Vector3.zero, clave.PropiedadMorph.MorphOjosPTW.OjoDerecho);
		Assert.Equal(35f, form.Morph3DPTW.PropiedadMorph.MorphOjosPTW.OjoIzquierdo.x);
		// the iris colour sliders (0-255) and their change: the same key takes the colour
		var ojos = panel.Ojos_Controller;
		ojos.Red.value = 200;
		ojos.Green.value = 100;
		ojos.Blue.value = 50;
		ojos.ColorCambiado();
		clave = Assert.Single(Claves(objeto));
		Assert.Equal(new Color32(200, 100, 50, 255), clave.PropiedadMorph.IrisColor);
		Assert.Equal(35f, clave.PropiedadMorph.MorphOjosPTW.OjoIzquierdo.x);
	}

	// avatar-morph-panels (paste) + morph-character-form's paste: with keys at the start and the end, the eyes changed at the
	// start and "paste" in the eyes tab copy the eyes into the later key too, and key the start again
	[Fact]
	public void MorphForm_PasteCopiesTheEyesIntoLaterKeys()
	{
		var objeto = Personaje(out var editor);
		ModoSix();
		var form = Formulario<PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.BipedoMorphBRANELOR);
		var panel = form.PanelMorph3d_Controller;
		var ojos = panel.Ojos_Controller;
		panel.ActivarOpcion(2);
		Cursor(editor, 0f);
		ojos.Reset_Click();
		Cursor(editor, 1f);
		EngineHost.SetMousePosition(new Vector3(5000, 300, 0));
		ojos.Derecho.Pupila_Drag();
		Assert.Equal(new[] { 0f, 35f }, Claves(objeto).Select(c => c.PropiedadMorph.MorphOjosPTW.OjoDerecho.x));
		Cursor(editor, 0f);
		EngineHost.SetMousePosition(new Vector3(-5000, 300, 0));
		ojos.Derecho.Pupila_Drag();
		panel.PegarSubkey_Click();
		var claves = Claves(objeto);
		Assert.Equal(new[] { 0f, 1f }, claves.Select(c => c.PorcentajeSegmento));
		Assert.All(claves, c => Assert.Equal(-35f, c.PropiedadMorph.MorphOjosPTW.OjoDerecho.x));
	}

	// avatar-morph-editing + avatar-morph-panels (morph rows): the morph form readies the store character (Morph3DPTW.Init: its
	// morph groups from the bundle's XML, a row per morph under its group's block, the automatic face expressions running on
	// the character's morphs); a row's slider sets that morph on the character, and "paste" in the morphs tab keys the
	// character's active morphs at the cursor, the key's XML bringing them back
	[Fact]
	public void MorphForm_RowsDriveTheCharactersMorphsAndKeyThem()
	{
		var objeto = Personaje(out var editor);
		ModoSix();
		var form = Formulario<PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.BipedoMorphBRANELOR);
		var personaje = form.Morph3DPTW;
		var panel = form.PanelMorph3d_Controller;
		Assert.Equal(new[] { "Cara", "Ojos", "Boca" }, panel.SubGrupoMorphPTWControllers.Select(g => g.Titulo.text));
		Assert.Equal(8, panel.MorphPTWITEM_Controllers.Count);
		MORPH3D.FOUNDATIONS.Morph Morph(string n) => personaje.charMan.coreMorphs.morphs.Single(x => x.name == n);
		Assert.True(Game.Until(() => Morph("Sonrisa").value > 0, 10));
		var fila = panel.MorphPTWITEM_Controllers.Single(r => r.morphPTW.MorphName == "AA");
		Assert.Equal("aa", fila.Nombre.text);
		fila.Slider.value = 60;
		Assert.Equal(60f, Morph("AA").value);
		Assert.True(Morph("AA").attached);
		Cursor(editor, 0.3f);
		panel.ActivarOpcion(0);
		panel.PegarSubkey_Click();
		var clave = Assert.Single(Claves(objeto));
		Assert.Equal(0.3f, clave.PorcentajeSegmento, 3);
		Assert.Equal(60f, Assert.Single(clave.PropiedadMorph.MorphsActivos, a => a.MorphName == "AA").value);
		var leida = new BipedoMorphBRANELOR(objeto.Asset.GameObject);
		leida.Especifico_FromXML(clave.Especifico_ToXML().ToString());
		Assert.Equal(60f, Assert.Single(leida.PropiedadMorph.MorphsActivos).value);
	}

	// avatar-morph-panels (skin tab) + avatar-morph-editing (sweat): the sweat slider dragged goes onto the character's body and
	// head materials and into a key at the cursor
	[Fact]
	public void MorphForm_SweatGoesOnTheSkinAndIntoTheKey()
	{
		var objeto = Personaje(out var editor);
		ModoSix();
		var form = Formulario<PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.BipedoMorphBRANELOR);
		var panel = form.PanelMorph3d_Controller;
		panel.ActivarOpcion(3);
		Cursor(editor, 0.6f);
		var piel = panel.PanelSkinController;
		piel.Sudor.value = 0.7f;
		piel.Sudor_Drag();
		var cuerpo = form.Morph3DPTW.M3DMale_LOD0.materials;
		Assert.Equal(0.7f, cuerpo[1].GetFloat("_SmoothnessTweak2"), 3);
		Assert.Equal(0.7f, cuerpo[2].GetFloat("_SmoothnessTweak2"), 3);
		var clave = Assert.Single(Claves(objeto));
		Assert.Equal(0.6f, clave.PorcentajeSegmento, 3);
		Assert.Equal(0.7f, clave.PropiedadMorph.Sudor, 3);
		EngineHost.Run(2);
		Assert.Equal(0.7f, piel.Sudor.value, 3);
	}

	// content-packs-wardrobe (the wardrobe panels): the morph form registers the character's own clothes pack (Morph3DPTW.Init);
	// the wardrobe tab lists it, one group per pack with a row per piece (its kind, the footwear's attach points); the boot's
	// row ticked and clicked puts it on the character and keys the worn pack (owner pack, piece, attach point); unticked and
	// clicked, takes it off
	[Fact]
	public void Wardrobe_ListsThePackAndKeysTheWornPiece()
	{
		var objeto = Personaje(out var editor);
		ModoSix();
		var form = Formulario<PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.BipedoMorphBRANELOR);
		var personaje = form.Morph3DPTW;
		var ropa = Assert.Single(form.ContentPackManager.ContentsPack);
		Assert.Equal("Ropa", ropa.name);
		var panel = form.PanelMorph3d_Controller;
		panel.ActivarOpcion(1);
		EngineHost.Run(1);
		var grupo = Assert.Single(panel.PanelVesturaio_Controller.ContentsPacks);
		Assert.Equal("Ropa", grupo.CaptionText.text);
		var bota = Assert.Single(grupo.ContentsPacks);
		Assert.Equal("Bota", bota.CaptionText.text);
		Assert.Equal("FOOTWEAR", bota.Type.text);
		Assert.Equal(new[] { "Pie" }, bota.AttachPoint.options.Select(o => o.text));
		bota.Seleccionado.isOn = true;
		bota.Add_Click();
		var puesto = Assert.Single(Assert.Single(Claves(objeto)).PropiedadMorph.ContentPacksData);
		Assert.Equal(ropa.ContentsPackPTW.IDContent, puesto.IDContentPadre);
		Assert.Equal("bota", puesto.IDContent);
		Assert.Equal("Pie", puesto.AnchorPointPropsSeleccionado.Name);
		Assert.Same(personaje.charMan.transform, bota.tempPack.transform.parent);
		// unticked and clicked: taken off, the key keeps no worn piece
		bota.Seleccionado.isOn = false;
		bota.Add_Click();
		Assert.Empty(Assert.Single(Claves(objeto)).PropiedadMorph.ContentPacksData);
		Assert.Empty(personaje.ContentPacks);
	}

	// lip-sync-panel: the lip-sync form of a store character takes the character's Morph3DPTW
	[Fact]
	public void LipSyncForm_TakesTheCharactersMorph()
	{
		var objeto = Personaje(out var editor);
		var form = Formulario<PropiedadSincronizacionLabios_PropiedadesFormularioObjeto3D_Controller>(objeto, TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW);
		Assert.NotNull(form.Morph3DPTW);
		Assert.Same(objeto.Asset.GameObject.GetComponentInChildren<Morph3DPTW>(true), form.Morph3DPTW);
		Assert.True(form.gameObject.activeInHierarchy);
		Assert.Equal("Lip sync", form.CaptionLabel.text);
	}
}
