// Store assets from asset bundles: each test publishes its own store asset on the web server's stand-in (publicar.aspx,
// as the store's publish panel sends it: the bundle file in the engine stand-in's plain bundle format, see
// stubs/UnityEngine/Modules/Networking/AssetBundle.cs, and the asset's XML from the program's own template), then takes it
// from the store as its user does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BundleTests
{
	// A new experience after the login (the recents panel's "new"), as S005aTests.EscenaNueva.
	static CintaMain_MeshEditor EscenaNueva()
	{
		Game.LogIn();
		return Game.NewExperience();
	}

	// asset-bundle-instancing: a store asset downloaded into the scene is built from its bundle's prefab (its parts as the
	// prefab holds them) and listed among the slide's loaded assets
	[Fact]
	public void StoreAsset_BuiltFromItsBundlesPrefab()
	{
		EscenaNueva();
		string nombre = "Silla" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string id = Game.Publicar(nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Pata=MeshFilter+MeshRenderer\n");
		var tienda = Game.Find<AssetStoreController>();
		tienda.Descargar(id, Ologin.IDUsuario, true);
		Assert.True(Game.Until(() => helperPTW.AssetInstanciado != null && helperPTW.AssetInstanciado.AssetDB.AssetName == nombre));
		var go = helperPTW.AssetInstanciado.GameObject;
		Assert.NotNull(go.GetComponent<MeshFilter>());
		Assert.NotNull(go.transform.Find("Pata").GetComponent<MeshRenderer>());
		Assert.Contains(helperPTW.AssetInstanciado, helperPTW.escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal);
		// a name holding a word that is also an old long node name of the store's XML keeps it, and its prefab is found
		var primero = helperPTW.AssetInstanciado;
		string robot = "Humanoid" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		tienda.Descargar(Game.Publicar(robot, TipoGameObject.Asset3D, Game.Bundle + "[" + robot + "]\nMeshFilter+MeshRenderer\n"), Ologin.IDUsuario, true);
		Assert.True(Game.Until(() => helperPTW.AssetInstanciado != null && helperPTW.AssetInstanciado != primero));
		Assert.Equal(robot, helperPTW.AssetInstanciado.AssetDB.AssetName);
		Assert.NotNull(helperPTW.AssetInstanciado.GameObject.GetComponent<MeshFilter>());
	}

	// helper-asset-instancing: a store asset whose XML lists a part of it as a sub-asset (its nested "Assets"): the slide's
	// linear asset list holds the asset, then its part, and the part is the prefab's object of that name in the scene
	[Fact]
	public void StoreAsset_PartsBecomeSubAssets()
	{
		var editor = EscenaNueva();
		string nombre = "Mesa" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string cajon = "<Asset><AssetID>2</AssetID><PadreAssetID>1</PadreAssetID><ESA>1</ESA><NAE>Cajon--22091974</NAE><AssetDB><Bundle><IDBundle>@idbundle@"
			+ "</IDBundle></Bundle><AssetName>Cajon</AssetName></AssetDB><TGO>3</TGO></Asset>";
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Cajon=MeshFilter+MeshRenderer\n", cajon);
		var lineal = helperPTW.escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal;
		int i = lineal.FindIndex(a => a.AssetDB.AssetName == nombre);
		var parte = lineal[i + 1];
		Assert.True(parte.EsSubAsset);
		Assert.Equal("Cajon", parte.AssetDB.AssetName);
		Assert.Same(lineal[i], parte.PadreAsset);
		Assert.Same(lineal[i].GameObject.transform.Find("Cajon").gameObject, parte.GameObject);
	}

	// A WAV file (16-bit mono PCM) of the given seconds of a tone, as a sound asset's clip is shipped: Base64, a bundle line.
	internal static string Wav(float segundos, int hz = 8000)
	{
		int n = (int)(segundos * hz);
		var ms = new System.IO.MemoryStream();
		var w = new System.IO.BinaryWriter(ms);
		w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + n * 2); w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(hz); w.Write(hz * 2); w.Write((short)2); w.Write((short)16);
		w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(n * 2);
		for (int i = 0; i < n; i++) w.Write((short)(8000 * System.Math.Sin(i * 0.3)));
		w.Flush();
		return System.Convert.ToBase64String(ms.ToArray());
	}

	// store-sound-preview: the store's "more info" of a sound asset previews it: the clip of its bundle's sound prefab,
	// its length and waveform; play starts it on the store's audio source
	[Fact]
	public void StoreSoundPreview_ClipFromTheBundle()
	{
		EscenaNueva();
		string nombre = "Lluvia" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string id = Game.Publicar(nombre, TipoGameObject.SonidoLoopWWW_AudioMC, Game.Bundle + "[" + nombre + ".wav]\n" + Wav(2f) + "\n[" + nombre + "]\nAudioSource\n@AudioSource.clip=" + nombre + ".wav\n");
		var tienda = Game.Find<AssetStoreController>();
		tienda.Masinfo_click(new TileAssetStore { Name = nombre, idassetDB = id, TipoGameObject = TipoGameObject.SonidoLoopWWW_AudioMC });
		var preview = tienda.MasInfoPanel.PreviewAudio;
		Assert.True(Game.Until(() => preview.Audio != null));
		Assert.Equal(2f, preview.Audio.length, 2);
		Assert.NotNull(preview.WaveImage.texture);
		preview.Play_Click();
		Assert.Same(preview.Audio, tienda.AudioSource.clip);
		Assert.True(preview.Playing);
	}

	// A sound pack from the store, in the scene (its prefab's ControllerAsset_PackSonidos puts its clips in the scene's sound
	// bank): two clips named after the tag. The editor's object made for it.
	static DrawPoligonPTW_Controller PackDeSonidos(CintaMain_MeshEditor editor, string tag)
	{
		string nombre = "Sonidos" + tag;
		return Game.DeLaTienda(editor, nombre, TipoGameObject.SoundBank, Game.Bundle + "[Lluvia" + tag + ".wav]\n" + Wav(1f) + "\n[Trueno" + tag + ".wav]\n" + Wav(0.5f)
			+ "\n[" + nombre + "]\nControllerAsset_PackSonidos\nControllerAsset_PackSonidos/Lluvia=AudioSource\nControllerAsset_PackSonidos/Trueno=AudioSource\n"
			+ "@Lluvia/AudioSource.clip=Lluvia" + tag + ".wav\n@Trueno/AudioSource.clip=Trueno" + tag + ".wav\n");
	}

	// The object's positional-sound form, as the properties panel opens it.
	static SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller FormularioSonido(DrawPoligonPTW_Controller objeto)
	{
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)objeto.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.SonidoPosicionalPTW);
		EngineHost.Run(2);
		return Assert.IsType<SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller>(panel.FormularioActivo);
	}

	// The picker's shown row of that clip.
	static EnhancedScrollerDemos.SelectionDemo_PTW4.LayerDataPTWCellView_SelectSound Fila(EnhancedScrollerDemos.SelectionDemo_PTW4.LayerController_SelectSound picker, string clip)
	{
		return picker.GetComponentsInChildren<EnhancedScrollerDemos.SelectionDemo_PTW4.LayerDataPTWCellView_SelectSound>().SingleOrDefault(c => c.name == "Vertical " + clip);
	}

	// sound-picker-list: the sound picker lists the scene's sound bank (the clips of a sound pack from the store) under its
	// header; a search leaves the matching rows; a row clicked goes back to the caller (the positional-sound form)
	[Fact]
	public void SoundPicker_ListsSearchesAndReturnsTheClip()
	{
		var editor = EscenaNueva();
		string tag = System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var form = FormularioSonido(PackDeSonidos(editor, tag));
		form.SelectClipAudio_Click();
		var picker = form.SoundPicker;
		Assert.True(picker.gameObject.activeInHierarchy);
		Assert.True(picker.GetNumberOfCells(picker.vScroller) >= 3);
		picker.BuscarItem.text = "trueno" + tag;
		picker.Buscar();
		Assert.Equal(1, picker.GetNumberOfCells(picker.vScroller));
		Fila(picker, "Trueno" + tag).OnSelected();
		Assert.Equal("Trueno" + tag, form.AudioClipPTW.Clip.name);
		Assert.False(picker.gameObject.activeSelf);
	}

	// positional-sound-panel: the positional-sound form of a sound pack from the store: the distances typed and the clip
	// chosen in its picker become a positional-sound subkey of the object's path; the button shows the clip
	[Fact]
	public void PositionalSoundForm_ClipAndDistancesIntoTheSubkey()
	{
		var editor = EscenaNueva();
		string tag = System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var objeto = PackDeSonidos(editor, tag);
		var form = FormularioSonido(objeto);
		form.DistanciaMin.text = "2";
		form.DistanciaMax.text = "30";
		form.SelectClipAudio_Click();
		form.SoundPicker.BuscarItem.text = "lluvia" + tag;
		form.SoundPicker.Buscar();
		Fila(form.SoundPicker, "Lluvia" + tag).OnSelected();
		var sub = Assert.IsType<SonidoPosicionalPTW>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.SonidoPosicionalPTW));
		Assert.Equal("Lluvia" + tag, sub.AudioClipPTW.Clip.name);
		Assert.Equal(2f, sub.DistanciaMin);
		Assert.Equal(30f, sub.DistanciaMax);
		Assert.Equal("Lluvia" + tag, form.SelectClipAudio.GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	// asset3d-animation-clips: the 3D-animation form of an animated store asset reads the clip list its bundle ships
	// ("<bundle>_<asset>_Animaciones.xml") into the asset's animation controller; the grid's "to path" makes a 3D-animation
	// subkey of the object's path at the cursor
	[Fact]
	public void AnimationForm_ClipsFromTheBundleAndSubkey()
	{
		var editor = EscenaNueva();
		string nombre = "Avion" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string clips = "<Animaciones><AnimGroup><NG>Motor</NG><Anims3DItems><Anim3DItem><N>Helice</N><D></D><AnimClip><N>Girar</N><D>gira</D>"
			+ "<TA>0</TA><KeysAnim></KeysAnim><V>1</V><S>1</S><On>1</On><Off>0</Off><Rescalar>1</Rescalar></AnimClip></Anim3DItem></Anims3DItems></AnimGroup></Animaciones>";
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3DAnimationPTW, Game.Bundle + "[" + nombre + "]\nAnimacionesAnim3d_Controller+MeshFilter+MeshRenderer\n"
			+ "[@ID@_Animaciones.xml]\n" + clips + "\n");
		var form = Assert.IsType<Asset3DAnimationPTW_PropiedadesFormularioObjeto3D_Controller>(EditorTests.Formulario(TipoPropiedadObjeto.Asset3DAnimationPTW, (Asset)objeto.Asset));
		Assert.Equal("gira", form.AnimacionesAnim3d_Controller.DameAnimationClipPTW("Motor", "Helice", "Girar").Descripcion);
		form.AnimationPTWGrid_Controller.ToPath();
		var sub = Assert.IsType<Asset3DAnimationPTW>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Asset3DAnimationPTW));
		Assert.Same(form.AnimacionesAnim3d_Controller, sub.AnimacionesAnim3d_Controller);
		Assert.Equal(helperPTW.Porcentaje, sub.PorcentajeSegmento);
	}

	// free-smoke: a smoke store asset (its prefab's HumoLibre under the asset's animation controller) keeps a hidden
	// template and spawns its copies (Instancias, 1 by default) as the frames run
	[Fact]
	public void FreeSmoke_SpawnsCopiesOfItsTemplate()
	{
		var editor = EscenaNueva();
		string nombre = "Humo" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nAnimacionesAnim3d_Controller\nAnimacionesAnim3d_Controller/Fuego=HumoLibre+ParticleSystem\n");
		var humo = objeto.Asset.GameObject.transform.Find("Fuego").GetComponent<HumoLibre>();
		Assert.True(humo.EsItem);
		HumoLibre[] Copias() => Object.FindObjectsOfType<HumoLibre>().Where(h => h.transform.parent != null && h.transform.parent.name == "Fuego_Humos").ToArray();
		Assert.True(Game.Until(() => Copias().Length > 0));
		Assert.Equal(humo.Instancias, Copias().Length);
		Assert.All(Copias(), c => Assert.False(c.EsItem));
	}
}
