/*
 * Drives one cell of an asset store grid. Assigning Tile fills the labels, prices, rating and
 * purchase badges, picks folder or icon visuals, asks AssetStore for the preview texture and
 * starts the pop-in animation. Show scales the button up from zero with an elastic tween of random
 * length, then loops a spinner until PonerIcono delivers the texture and hides it. The selection
 * toggles report to AssetStore and pulse their backgrounds, and hovering zooms the icon once the
 * pop-in has finished. Hide stops pending texture loading through static flags on TileAssetStore,
 * clears the tile and deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static LeanTween;
using PorralCore;

public class CasillaAssetController 
	: MonoBehaviour
{

	 public LeanTweenType LeanTweenTypelinear = LeanTweenType.easeInElastic;
	/// <summary>
	/// Scale added at full hover. With p = 1 the icon scale is 1.05 + 1.05 = 2.10, and with p = 0
	/// it is 1.05.
	/// </summary>
	public float ZoomValue = 1.05f;
	public float TimeInSecondsZoom = 0.5f;
	/// <summary>
	/// The x and y values bound the random duration of both the pop-in tween and each spinner turn.
	/// </summary>
	public Vector2 TiempoAnimacionMaximo = new Vector2(0.5f, 1.25f);
	public LeanTweenType LeanMostrarInformacion = LeanTweenType.easeInElastic;
	public float TiempoMostrarInformacion = 0.35f;

	public Store_PreviewAudioController PreviewAudio;
	public Material MaterialFotoFolder;

	public InputField	Renombrar		;
	public Text	 Iddirectorio;
	public Text NumerodeAssets		;
	public RawImage	 FotoDirectorio	;

	public GameObject RenombrarBoton;
	public GameObject RenombrarBoton1;
	public Image PanelMM;
	public GameObject GotoDirectoryBoton;
	public ValoracionController Valoracion;
	public Text PrecioPesetas;
	public Text PrecioDiamantes;
	[SerializeField]
	private TileAssetStore _Tile;
	public GameObject folderIcon;
	public Toggle	 SeleccionadoParaDescargar		;
	public Image	 BackGroundSeleccinada			;
	/// <summary>
	/// Drives the "_TimeX" float of the folder material in Update. Setting EsDirectorio rebuilds it
	/// with a random value between 1.5 and 2.5 as its third argument.
	/// </summary>
	public PTWZoom Time = new PTWZoom(0,1,2,EaseType.easeInOutBack,false);
	/// <summary>
	/// Holds the last hover tween value, so a new hover tween starts from the current zoom instead
	/// of jumping.
	/// </summary>
	float ZoomPorcentaje;
	public Toggle SeleccionadoParaComprar;
	public Image BackGroundSeleccinadaParaComprar;
	/// <summary>
	/// One instance pulses both selection backgrounds. When both toggles are on, it advances twice
	/// per call.
	/// </summary>
	public PTWZoom PTWZoom = new PTWZoom();
	float Alpha = 1;
	bool _esdirectorio;
	[SerializeField]
	private RawImage Icono;
	public GameObject Loading;
	public AssetStoreController AssetStore;
	public Text LabelName;
	public Text LabelName1;
	public GameObject Boton;


	public GameObject InformacionPanel;
	public GameObject Comprado;
	public GameObject CartelComprar;
	
	float TiempoAnimacion;
	public GridLayoutGroup Grid;
	private int IDMostrarinformacion=0;
	public Image Caption;
	public Color ColorDirectorio;
	public Color ColorTile;
	public bool InformacionVisible;
	public bool OcultandoInformacion;
	/// <summary>
	/// The badges and toggles are reset first, so a reused cell never shows the previous tile's
	/// purchase or selection state. For null, only the Comprado badge is touched.
	/// </summary>
	public TileAssetStore Tile {
		get { return _Tile; }
		set {
			_Tile = value;
			Comprado.SetActive(false);
			CartelComprar.SetActive(false);
			SeleccionadoParaDescargar.isOn = false;
			SeleccionadoParaComprar.isOn = false;
			if (value != null) {
			
				Iddirectorio.text = _Tile.idassetDB;
				// Zero is shown as "0000"; any other count is shown as a plain number, for example
				// 7 becomes "7".
				NumerodeAssets.text = (_Tile.numeroAssets == 0) ? "0000" : _Tile.numeroAssets.ToString();
				switch (value.comprado) {
					case TileAssetStore.EstadoCompra.Comprado:
						Comprado.SetActive (true);
						SeleccionadoParaDescargar.isOn = AssetStore.SeleccionadoParadescargar(_Tile);
						BackGroundSeleccinada.gameObject.SetActive (SeleccionadoParaDescargar.isOn);
						CartelComprar.SetActive (false);
						break;
					case TileAssetStore.EstadoCompra.NoComprado:
						Comprado.SetActive (false);
						// Because && binds tighter than ||, this reads as "not a directory, or a
						// directory while the user is a superuser".
						if (!Tile.EsDirectorio || Tile.EsDirectorio && Ologin.SuperUsuario)
						{
							CartelComprar.SetActive (true);
							SeleccionadoParaComprar.isOn = AssetStore.SeleccionadoParadescargar(_Tile);
							BackGroundSeleccinadaParaComprar.gameObject.SetActive(SeleccionadoParaComprar.isOn);
						}
						break;
					case TileAssetStore.EstadoCompra.PendienteCompra:
						Comprado.SetActive (false);
						CartelComprar.SetActive (true);
						SeleccionadoParaComprar.isOn = AssetStore.SeleccionadoParadescargar(_Tile);
						BackGroundSeleccinadaParaComprar.gameObject.SetActive(SeleccionadoParaComprar.isOn);
						break;
				}
				InformacionVisible = false;
				OcultandoInformacion = false;
				Caption.color = Tile.EsDirectorio ? ColorDirectorio : ColorTile;
				if (value.EsDirectorio) {
					InformacionPanel.SetActive (false);
					Icono.gameObject.SetActive (false);
					folderIcon.SetActive (true);
					Caption.gameObject.SetActive(false);
				} else {
					Caption.gameObject.SetActive(true);
					Icono.gameObject.SetActive (true);
					folderIcon.SetActive (false);
					Valoracion.PonerValoracion (Tile.valoracion, Tile.NumeroValoraciones, Tile.Publicador);
					InformacionPanel.SetActive (true);
					PrecioPesetas.text = value.preciopesetas.ToString ();
					// A diamond price of -1 is shown as "---".
					if (value.preciodiamantes != -1) {
						PrecioDiamantes.text = value.preciodiamantes.ToString ();
					}
					else
					{
						PrecioDiamantes.text = "---";
					}
					Show();

				}
                // Image-like types and directories ask AssetStore for the texture and hide the
                // audio preview. Audio tiles show the preview player instead.
                switch (Tile.TipoGameObject)
                {
					case TipoGameObject.Prefab:
					case TipoGameObject.Textura2D:
					case TipoGameObject.VideoPlayer:
					case TipoGameObject.Directorio:
					case TipoGameObject.Fbx:
						AssetStore.CargarTextura(this, value, _Tile.texturabytes);
						PreviewAudio.SetActive(false);
						break;
					case TipoGameObject.AudioSource:
						PreviewAudio.SetActive(true);
						PreviewAudio.Init(Tile,false);
						break;
                }


			}
			else
			{
				Comprado.SetActive(false);
			}

		}
	}

	/// <summary>
	/// The setter also swaps the folder animation for a fresh one.
	/// </summary>
	public bool EsDirectorio
	{
		get {
			return _esdirectorio;
		}
		set
		{
			Time = new PTWZoom(0, 1, UnityEngine.Random.Range(1.5f, 2.5f), EaseType.easeInOutBack, true);
			_esdirectorio = value;
			// The component is enabled only for directories, so Update animates the folder
			// material only then.
			enabled = _esdirectorio;
			// The go-to-directory button appears only for non-directories while the search box has
			// text.
			GotoDirectoryBoton.SetActive(!_esdirectorio && AssetStore.Buscar.text != "");
		}
	}

	/// <summary>
	/// Directories open through AssetStore; other tiles go through MasInfo_click.
	/// </summary>
	public void Seleccionado()
	{
		if (Tile.EsDirectorio)
		{
			AssetStore.AssetSeleccionado(Tile, "");
		}
		else
		{
			MasInfo_click();
		}
	}

	/// <summary>
	/// The else belongs to the inner if, so a null Tile does nothing. Otherwise the toggle state is
	/// mirrored to AssetStore and to the highlight background.
	/// </summary>
	public void SeleccionadoParaDescargar_click()
	{
		if (Tile != null)
			if (SeleccionadoParaDescargar.isOn)
			{
				AssetStore.SeleccionadoParaDescargar_Comprar(Tile);
				BackGroundSeleccinada.gameObject.SetActive(true);
			}
			else
			{
				AssetStore.SeleccionadoParaDescargar_Comprar_Remove(Tile);
				BackGroundSeleccinada.gameObject.SetActive(false);
			}
	}
	public void SeleccionadoParaComprar_click()
	{
		if (Tile != null) 
		if (SeleccionadoParaComprar.isOn)
		{
			AssetStore.SeleccionadoParaDescargar_Comprar(Tile);
			BackGroundSeleccinadaParaComprar.gameObject.SetActive(true);
		}
		else
		{
			AssetStore.SeleccionadoParaDescargar_Comprar_Remove(Tile);
			BackGroundSeleccinadaParaComprar.gameObject.SetActive(false);
		}
	}
	

	/// <summary>
	/// Only the toggles that are on get their background alpha updated from the shared pulse value.
	/// </summary>
	public void UpdateSeleciconadoParaDescargar()
	{
		if (SeleccionadoParaDescargar.isOn)
		{
			PTWZoom.Update();
			Alpha=PTWZoom.Valor;
			BackGroundSeleccinada.color = new Color(BackGroundSeleccinada.color.r, BackGroundSeleccinada.color.g, BackGroundSeleccinada.color.b, Alpha);
		};
		if (SeleccionadoParaComprar.isOn)
		{
			PTWZoom.Update();
			Alpha = PTWZoom.Valor;
			BackGroundSeleccinadaParaComprar.color = new Color(BackGroundSeleccinadaParaComprar.color.r, BackGroundSeleccinadaParaComprar.color.g, BackGroundSeleccinadaParaComprar.color.b, Alpha);
		};

	}

	/// <summary>
	/// The input is hidden before AssetStore renames the item. This cell is passed so the store can
	/// refer back to it.
	/// </summary>
	public void Renombrar_OK_Click()
	{
			Renombrar.gameObject.SetActive(false);
            
            AssetStore.RenombrarItem(Tile, Renombrar.text, this);
	}

	public void Renombrar_Cancel_Click()
	{
			Renombrar.gameObject.SetActive(false);
	}

	public void Renombrar_click()
	{
		// The input is prefilled with the current name before it is shown.
		Renombrar.text = Tile.Name;
		Renombrar.gameObject.SetActive(true);
	}

	public void Destruir()
	{
		Destroy(this.gameObject);

	}
	private void Start()
	{
     
	}

	void Awake () {
        // The material is copied per cell, so setting "_TimeX" in Update affects only this cell's
        // folder image.
        FotoDirectorio.material = new Material(FotoDirectorio.material);
        MaterialFotoFolder = FotoDirectorio.material;
		// Rename buttons and the id label are visible only to superusers.
		RenombrarBoton.SetActive(Ologin.SuperUsuario);
		RenombrarBoton1.SetActive(Ologin.SuperUsuario);
		Iddirectorio.gameObject.SetActive(Ologin.SuperUsuario);
	}


	private void UpdateZoom(float p)
	{
		ZoomPorcentaje = p; 
		var val=ZoomValue*p;
		Icono.transform.localScale = new Vector3(1.05f + val, 1.05f + val, 1.05f + val);
	}


	public void OnPointerEnter()
	{
		// Hover is ignored during the pop-in, so it cannot cancel the show tween.
		if (!ShowAnimacion)
		{
			// Every tween on this object is cancelled before the zoom tween towards 1 starts.
			LeanTween.cancel(this.gameObject);
			LeanTween.value(gameObject, UpdateZoom, ZoomPorcentaje, 1, TimeInSecondsZoom).setEase(LeanTweenTypelinear).setOnComplete(Fin);
		}
	}

	public void OnPointerExit()
	{
		if (!ShowAnimacion)
		{
			LeanTween.cancel(this.gameObject);
			LeanTween.value(gameObject, UpdateZoom, ZoomPorcentaje, 0, TimeInSecondsZoom).setEase(LeanTweenTypelinear).setOnComplete(Fin);
		}
	}

	public void Comprar_Click()
	{
		AssetStore.Comprar_Click(Tile);
	}

	void Fin()
	{
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// The spinner is shown only while the icon has no texture yet.
		if (Icono.texture == null)
		    Loading.SetActive(true);
		else{
		    Loading.SetActive(false);
		    
		}
	    // The duration is drawn at random from TiempoAnimacionMaximo, so cells in a grid pop in at
	    // different times.
	    TiempoAnimacion = UnityEngine.Random.Range(TiempoAnimacionMaximo.x,TiempoAnimacionMaximo.y);
        Boton.transform.localScale = Vector3.zero;
		LeanTween.cancel(this.gameObject);
	    OcultandoInformacion = false;
		ShowAnimacion = true;
		// This clears the global cancel flag that Hide sets, so texture loading may proceed again.
		TileAssetStore.CancelCargandoTextura = false;
		LeanTween.value(gameObject, UpdateShowHide, 0f, 1f, TiempoAnimacion).setEase(LeanTweenType.easeInOutElastic).setOnComplete(FinShow);
	}

	/// <summary>
	/// Starts as true, so hover does nothing until the first Show has completed.
	/// </summary>
	bool ShowAnimacion = true;
	void UpdateShowHide(float Valor)
	{
		Boton.transform.localScale = new Vector3(Valor, Valor, 1);
	}

	/// <summary>
	/// Ends the pop-in, which re-enables hover, and starts the spinner loop.
	/// </summary>
	void FinShow()
	{
		ShowAnimacion = false;
		LeanTween.cancel(this.gameObject);
		OcultandoInformacion = false;
		LoadingAnimacion();
	}

	/// <summary>
	/// Cancels tweens, hides the spinner and deactivates the whole cell.
	/// </summary>
	void FinHide()
	{
		LeanTween.cancel(this.gameObject);
			OcultandoInformacion = false;
		Loading.SetActive(false);
				gameObject.SetActive (false);
	}

	public void GotoDirectory_Click()
	{
		AssetStore.GotoDirectory(Tile,"");
	}
	/// <summary>
	/// Spins the loader one full turn, 0 to 360 degrees, over a random duration.
	/// FinLoadingAnimacion restarts it.
	/// </summary>
	public void LoadingAnimacion()
	{
		TiempoAnimacion = UnityEngine.Random.Range(TiempoAnimacionMaximo.x, TiempoAnimacionMaximo.y);
		LeanTween.value(gameObject, UpdateLoading, 0f, 1f, TiempoAnimacion).setEase(LeanTweenType.linear).setOnComplete(FinLoadingAnimacion);
	}
	void UpdateLoading(float Valor)
	{
		Loading.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 360 * Valor);
	}

	/// <summary>
	/// Only runs while the component is enabled, which the EsDirectorio setter limits to
	/// directories.
	/// </summary>
	public void Update()
	{

		if (EsDirectorio)
			if (MaterialFotoFolder!=null)
			{
                Time.Update();
				MaterialFotoFolder.SetFloat("_TimeX", Time.Valor);
			}
	}

	/// <summary>
	/// Downloads a tile's preview image, one download at a time across all cells.
	/// </summary>
	IEnumerator CargarTextura(TileAssetStore tile, long filesize)
	{

		// A texture name of "0" skips loading entirely.
		if (tile.NombreTextura!="0")
		{
            // Waits while any other cell holds the shared CargandoTextura flag.
            while (TileAssetStore.CargandoTextura)
            {
                yield return null;
            }
            // Skips the download if Hide has cancelled loading in the meantime.
            if (!TileAssetStore.CancelCargandoTextura)
            {
				

                TileAssetStore.CargandoTextura = true;
                this.enabled = true;

                // The URL has the form server + "/SIX/bundles/" + tile path + "/" + texture name.
                var url2 = helperPTW.ServidorURL + "/SIX/bundles/" + tile.path + "/" + tile.NombreTextura;
                DebugPTW.Log(url2);
                HttpwebrequestPTW web = new HttpwebrequestPTW(url2, filesize);
                if (web != null)
                {
                    while (!web.Finalizado())
                    {
                        yield return null;
                    }
                }
                try
                {
                    // The shared flag is released before decoding, and again in the catch, so a
                    // failed decode cannot block other cells. Setting tile.Textura hands the image
                    // to the tile's cell through PonerIcono.
                    TileAssetStore.CargandoTextura = false;
                    tile.Textura = web.LoadImageIntoTexture(true, 0.5f);
                }
                catch (Exception ex)
                {
                    TileAssetStore.CargandoTextura = false;
                    DebugPTW.LogError("Error CargarTextura: " + ex.Message);
                }
            }
			
		}


	}

	/// <summary>
	/// The loop continues only while the spinner is active in the hierarchy. PonerIcono hiding it
	/// ends the loop.
	/// </summary>
	void FinLoadingAnimacion()
	{
		if (Loading.activeInHierarchy)
		{
			LoadingAnimacion();
		}
	}

	/// <summary>
	/// Marks the information panel as hidden and cancels the tween with id IDMostrarinformacion.
	/// </summary>
	void Fin_Ocultar_informacion()
	{
		InformacionVisible = false;
		OcultandoInformacion = false;
		LeanTween.cancel(this.gameObject, IDMostrarinformacion);
	}
	void Finmostrarinformacion()
	{
		InformacionVisible = true;
		OcultandoInformacion = false;
		LeanTween.cancel(this.gameObject,IDMostrarinformacion);
	}

	/// <summary>
	/// Clicks on an audio tile are ignored while its preview is playing.
	/// </summary>
	public void MasInfo_click()
	{
		    if (Tile.TipoGameObject== TipoGameObject.AudioSource)
		    {
		        if (PreviewAudio.Playing)return;
		   }
		AssetStore.Masinfo_click(Tile);
	}

    internal void Hide()
    {
		// The flags are set first, so a waiting or running load sees the cancel and the shared
		// flag is free.
		TileAssetStore.CancelCargandoTextura = true;
		TileAssetStore.CargandoTextura = false;
		LabelName.text = "";
		LabelName1.text = "";
        // This goes through the Tile setter, which hides the purchased badge and unticks both
        // toggles.
        Tile = null;
		Icono.DisposeTexture();
		FotoDirectorio.DisposeTexture();
		SeleccionadoParaDescargar.isOn = false;
		SeleccionadoParaComprar.isOn = false;
		UpdateSeleciconadoParaDescargar();
		// FinHide runs last and deactivates the object.
		FinHide();

	}

	internal bool isActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Ticks the toggle that fits the purchase state and runs its handler, so AssetStore is
	/// notified. Inactive cells and PendienteCompra tiles are left unchanged.
	/// </summary>
	internal void SeleccionadoParaDescargar_Comprar()
	{

		if (isActive()==false)
		{
			return;
		}
		if (_Tile != null)
		{

			switch (_Tile.comprado)
			{
				case TileAssetStore.EstadoCompra.NoComprado:
					SeleccionadoParaComprar.isOn = true;
					SeleccionadoParaComprar_click();
					break;
				case TileAssetStore.EstadoCompra.Comprado:
					SeleccionadoParaDescargar.isOn = true;
					SeleccionadoParaDescargar_click();
					break;
			}


		}
	}

	/// <summary>
	/// Mirrors the select method but unticks the toggles instead.
	/// </summary>
	internal void DesSeleccionadoParaDescargar_Comprar()
	{
		if (isActive() == false)
		{
			return;
		}
		if (_Tile != null)
		{

			switch (_Tile.comprado)
			{
				case TileAssetStore.EstadoCompra.NoComprado:
					SeleccionadoParaComprar.isOn = false;
					SeleccionadoParaComprar_click();
					break;
				case TileAssetStore.EstadoCompra.Comprado:
					SeleccionadoParaDescargar.isOn = false;
					SeleccionadoParaDescargar_click();
					break;
				// For pending purchases, only the toggle is unticked; its handler is not called.
				case TileAssetStore.EstadoCompra.PendienteCompra:
					SeleccionadoParaComprar.isOn = false;
					break;
			}


		}
	}

	/// <summary>
	/// Hiding the spinner ends its loop. Both images have DisposeTexture called on them before the
	/// new texture goes to the folder image or the icon, depending on EsDirectorio.
	/// </summary>
	internal void PonerIcono(Texture text)
	{
		Loading.SetActive(false);
		Icono.DisposeTexture();
	    FotoDirectorio.DisposeTexture();
	    if (EsDirectorio)
	    {
	        FotoDirectorio.texture = text;
	    }
	    else
	    {
		    Icono.texture = text;
		    Icono.gameObject.SetActive(true);
	    }


	}
}
