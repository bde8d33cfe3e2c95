// The store's tiles, the track editor's "add track", the lobby window's "make minigame" and the user's own scenes in
// File > Open, each from the start as its user does it.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreAndTracksTests
{
	// asset-store-browser: the store opened from the editor and a free asset's name searched: its tile shows the asset's name;
	// the tile ticked for download, "download selected" places the asset in the scene.
	[Fact]
	public void StoreSearch_ShowsTheTileAndPlacesTheAsset()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		string nombre = "Banco" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Game.Publicar(nombre, TipoGameObject.Prefab, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\n");
		var tienda = Game.Find<AssetStoreController>();
		editor.AssetStore_Click();
		EngineHost.Run(2);
		tienda.Buscar.text = nombre;
		tienda.Buscar_Click();
		CasillaAssetController casilla = null;
		Assert.True(Game.Until(() => (casilla = tienda.Botones.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.LabelName.text == nombre)) != null));
		// the tile's download toggle clicked (its change handler)
		casilla.SeleccionadoParaDescargar.isOn = true;
		casilla.SeleccionadoParaDescargar_click();
		tienda.DescargarSeleccionados_click(true);
		Assert.True(Game.Until(() => editor.Objetos.Any(o => o.name.StartsWith(nombre + "--"))));
	}

	// music-track-editor: the track editor's "add track" opens the file picker for a song; a WAV of the disk's chosen, then
	// "select" under its preview: the song becomes the new track, its row loaded with no exception.
	[Fact]
	public void AddTrack_TheChosenSongBecomesATrack()
	{
		Game.LogIn();
		Game.NewExperience();
		string carpeta = System.IO.Path.Combine(Application.persistentDataPath, "musica") + "/";
		System.IO.Directory.CreateDirectory(carpeta);
		System.IO.File.WriteAllBytes(carpeta + "tema.wav", Convert.FromBase64String(BundleTests.Wav(3f)));
		var pistas = helperPTW.EditTrakerPTWController;
		var picker = Game.Find<FilePicker_UI>();
		var excepciones = Game.Excepciones(() =>
		{
			pistas.Show();
			pistas.AddTrack_ClicK();
			Assert.True(picker.gameObject.activeInHierarchy);
			Assert.Equal(TipoFicheros.musica, picker.TipoFichero);
			picker.HDDSeleccionado(carpeta);
			picker.ArchivoSeleccionado("tema.wav");
			Assert.True(Game.Until(() => picker.Preview_Music.Info.text.Contains("tema.wav")));
			picker.Preview_Music.Select_Click();
			Assert.True(Game.Until(() => pistas.WaveSoundTracks.Count == 1 && !pistas.CargandoTracks));
		});
		Assert.Equal("tema.wav", pistas.WaveSoundTracks[0].Track.Cancion.NombrePublico);
		Assert.Empty(excepciones);
	}

	// minigame-options-panel: in a new experience, the lobby window's "make minigame" opens the minigame window on the scene's
	// first minigame, its end rule's panel shown; the PaintBall game is in its list.
	[Fact]
	public void MakeMinigame_OpensTheWindowOnTheScenesMinigames()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		Game.NewExperience();
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null));
		metaverso.MakeLobby_Click();
		metaverso.LobbyManager.MakeMiniGame_Click();
		EngineHost.Run(2);
		var ventana = Game.Find<MiniGameOptionsController>();
		Assert.True(ventana.gameObject.activeInHierarchy);
		Assert.Same(metaverso.Minijuegos[0], MinijuegoBase.Activo);
		Assert.IsType<FinishGameTimeController>(ventana.FinishGameController.PanelFinishActivo);
		Assert.Contains(ventana.MiniGameDrop.options, o => o.text == "PaintBall Game!!!");
	}

	// recent-scenes-browser: a scene saved, then File > Open, the user's tab and "my scenes": the scene's row is listed.
	[Fact]
	public void FileOpen_ListsTheUsersOwnScenes()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var datos = Game.Save(editor);
		editor.LoadAll_Click();
		var recientes = Game.Find<RecientesController>();
		// the user's tab clicked (its toggle on; the tab's change handler)
		var tabs = recientes.PanelMetaversesToggleController;
		tabs.UserMetaversos.Toggle.isOn = true;
		tabs.UserMetaversos.Value_Change();
		recientes.MySixs_Click();
		Assert.True(Game.Until(() => !recientes.ConectandoServidor.gameObject.activeSelf
			&& recientes.Recientes.Any(x => x.gameObject.activeSelf && x.RecienteItem_Data?.IDSix1 == datos.NombreFicheroSIXGuardar)));
	}
}
