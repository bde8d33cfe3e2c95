/*
 * Publishing form for uploading an asset bundle to a store server. Show loads an info record and a
 * preview image into the form. Publicar_Click copies the form back into the record and starts the
 * LlamadaWeb coroutine, which posts Base64-encoded fields plus the image and bundle bytes and
 * shows upload progress. The server's reply is split on '#': a leading OK carries the new bundle
 * ID, anything else carries an error text. Publicando is true while an upload is in flight.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PublicarFicheroMM_Controller : MonoBehaviour
{
	public InputField StoreName;

	public InputField Keywords;

	public InputField Pesetas;

	public InputField Diamantes;

	public InputField Descripcion;

	public GameObject CanvasLogin;

	private byte[] Foto;

	private AssetBundleStorePTW_Info Info;

	private bool Publicando;

	public ProgresoPTW Progreso;

	public GameObject ErrorPanel;

	public Text ErrorText;

	public RawImage IConoPresentacion;

	public GameObject PublicandoPanel;

	private IEnumerator LlamadaWeb(bool PublicarenSix, byte[] BundleFile, byte[] foto)
	{
		PublicandoPanel.SetActive(value: true);
		// The CRC of the bundle bytes, computed with the given parameters, is sent as a decimal
		// string so the server can check the upload.
		Crc crc = new Crc(new CrcParameters(32, 79764919ul, 4294967295ul, 4294967295ul, true, true));
		Info.CRC = crc.CalculateAsNumeric(BundleFile).ToString();
		string ZipFileName = "";
		Publicando = true;
		string url;
		// true posts to the configured server URL; Publicar_Click always passes true.
		if (PublicarenSix)
		{
			url = helperPTW.ServidorURL + "/formularios/assets/publicar.aspx";
		}
		else
		{
			url = "http://localhost:62955/Formularios/assets/publicar.aspx";
		}
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("IDbundle", helperPTW.Encode64(Info.IDbundle));
		wWWForm.AddField("IDAsset", helperPTW.Encode64(Info.IDAsset));
		wWWForm.AddField("Nombre", helperPTW.Encode64(Info.StoreName));
		wWWForm.AddField("BundleFile", helperPTW.Encode64(Info.BundleFileName));
		wWWForm.AddField("PathDB", helperPTW.Encode64(Info.PathDB));
		wWWForm.AddField("TipoGameObject", helperPTW.Encode64(((int)Info.TipoGameObject).ToString()));
		wWWForm.AddField("idDirectorioPadre", helperPTW.Encode64(Info.IDDirectory));
		wWWForm.AddField("Precio", helperPTW.Encode64(Info.Precio.ToString()));
		wWWForm.AddField("preciodiamantes", helperPTW.Encode64(Info.PrecioDiamantes.ToString()));
		wWWForm.AddField("IDpublicador", helperPTW.Encode64(Info.Secret_IDPublisher));
		wWWForm.AddField("size", helperPTW.Encode64("18"));
		wWWForm.AddField("keywords", helperPTW.Encode64(Info.keywords));
		wWWForm.AddField("descripcion_es", helperPTW.Encode64(Info.descripcion_es));
		wWWForm.AddField("descripcion_en", helperPTW.Encode64(Info.descripcion_en));
		wWWForm.AddField("CRC", helperPTW.Encode64(Info.CRC));
		wWWForm.AddField("BuildTargetSufijo", helperPTW.Encode64(Info.BuildTargetSufijo));
		// Fills the XML template's placeholders before encoding; the scene's asset DB and mm type
		// are inserted at this point, so the record's XMLAsset is changed in place.
		Info.XMLAsset = Info.XMLAsset.Replace("<PathDB>text</PathDB>", "<PathDB>@PathDB@</PathDB>");
		Info.XMLAsset = Info.XMLAsset.Replace("@zipfile@", "");
		Info.XMLAsset = Info.XMLAsset.Replace("@AssetsDB@", helperPTW.escenaMM.AssetDBTOXML);
		Info.XMLAsset = Info.XMLAsset.Replace("@mm@", ((int)helperPTW.escenaMM.mm).ToString());
		wWWForm.AddField("XMLAsset", helperPTW.Encode64(Info.XMLAsset));
		wWWForm.AddField("ZipFileName", helperPTW.Encode64(ZipFileName));
		// The mm value is sent a second time, here as a plain integer without Base64 encoding.
		wWWForm.AddField("mm", (int)helperPTW.escenaMM.mm);
		wWWForm.AddField("nombrepublicador", helperPTW.Encode64(Ologin.NombreUsuario_Login));
		wWWForm.AddBinaryData("foto", foto);
		wWWForm.AddBinaryData("File1", BundleFile);
		Progreso.Init("Publicando Asset", 1f, TipoBarraProgreso.porcentaje);
		WWW uWebRequest = new WWW(url, wWWForm);
		// Polls once per frame, feeding upload progress (0 to 1) into a bar initialised with a
		// maximum of 1.
		while (!uWebRequest.isDone)
		{
			Progreso.value = uWebRequest.uploadProgress;
			yield return new WaitForEndOfFrame();
		}
		PublicandoPanel.SetActive(value: false);
		// A reply of the form "OK#x" counts as success: x is decoded from Base64 into IDbundle and
		// the form closes.
		if (uWebRequest.error == null || uWebRequest.error == "")
		{
			if (uWebRequest.text.Split("#".ToCharArray())[0].Trim() == "OK")
			{
				uWebRequest.text.Split("#".ToCharArray());
				Info.IDbundle = helperPTW.Decode64toString(uWebRequest.text.Split("#".ToCharArray())[1]);
				DebugPTW.ClearDeveloperConsole();
				DebugPTW.Log(Info.IDbundle);
				helperPTW.CintaMain_MeshEditor.FinPublicacionSixStore();
				Hide();
			}
			else
			{
				// A reply that does not start with OK must still contain a '#' segment, since its
				// second part is decoded as the error message.
				ErrorText.text = helperPTW.Decode64toString(uWebRequest.text.Split("#".ToCharArray())[1]);
				ErrorPanel.gameObject.SetActive(value: true);
			}
		}
		else
		{
			// A transport error shows the raw response text instead.
			ErrorText.text = uWebRequest.text;
			ErrorPanel.gameObject.SetActive(value: true);
		}
		Publicando = false;
		uWebRequest = null;
	}

	public string MMTypetoString(MMtype mm)
	{
		switch (mm)
		{
		case MMtype.NoDefinido:
			return helperPTW.Traducir(" Unknow ");
		case MMtype.Atomico:
			return helperPTW.Traducir(" Atomic Element ");
		case MMtype.MMMolecular:
			return helperPTW.Traducir(" Molecular Element ");
		case MMtype.MMMultiMolecular:
			return helperPTW.Traducir(" Multi Molecular Element ");
		case MMtype.MMEselAssetdelaEscena:
			return "";
		default:
			return "";
		}
	}

	public void Publicar_Click()
	{
		// An item already published under another mm type is refused with a message box, and
		// nothing is sent.
		if (Info.publicado && Info.mm != helperPTW.escenaMM.mm)
		{
			HelperCache.MsgBox_Iniciar(Mensaje: "Este Elemento ya está publicado en la tienda como '" + MMTypetoString(Info.mm) + "' y no se pude republicar como '" + MMTypetoString(helperPTW.escenaMM.mm) + "'", AvisarA: base.gameObject, Caption: "Publicando en la Store", MostrarProgreso: false, TextoProgreso: "", Icono: MsgboxIcon.Icon_OK_Cancel, Botones: MsgboxButtons.OK, MensajeOK: "Eliminar_OK", MensajeCancel: "Eliminar_Cancel");
			return;
		}
		// ToInfo must run first so the record sent carries the form's current values.
		ToInfo();
		StartCoroutine(LlamadaWeb(PublicarenSix: true, helperPTW.CintaMain_MeshEditor.BytesFichero, Foto));
	}

	public void Error_Click()
	{
		ErrorPanel.SetActive(value: false);
		helperPTW.CintaMain_MeshEditor.PublicandoenlaSixStore = false;
		Hide();
	}

	public void Cancel_Click()
	{
		helperPTW.CintaMain_MeshEditor.PublicandoenlaSixStore = false;
		Hide();
	}

	internal void Show(AssetBundleStorePTW_Info Info, byte[] foto, int alto, int ancho)
	{
		Foto = foto;
		// Info is stored by reference, so ToInfo and the coroutine change the caller's object.
		this.Info = Info;
		Texture2D texture2D = new Texture2D(ancho, alto);
		// LoadImage replaces the ancho by alto size with the decoded image's own size.
		texture2D.LoadImage(foto);
		IConoPresentacion.texture = texture2D;
		base.gameObject.SetActive(value: true);
		CanvasLogin.SetActive(value: true);
		FromInfo();
	}

	public void ToInfo()
	{
		Info.StoreName = StoreName.text;
		Info.keywords = Keywords.text;
		// The price fields are parsed with ToINT.
		Info.Precio = StringExtensions.ToINT(Pesetas.text);
		Info.PrecioDiamantes = StringExtensions.ToINT(Diamantes.text);
		Info.descripcion_es = Descripcion.text;
		Info.publicado = true;
		Info.mm = helperPTW.escenaMM.mm;
		// Empty, "-1" and "0" all mean "no ID yet", and a new numeric key is generated.
		if (Info.IDbundle == "" || Info.IDbundle == "-1" || Info.IDbundle == "0")
		{
			Info.IDbundle = helperPTW.DameKeyNumerica().ToString();
		}
	}

	public void FromInfo()
	{
		StoreName.text = Info.StoreName;
		// Empty or "0" store names, and an empty description, fall back to the recent item's
		// captions.
		if (StoreName.text == "" || StoreName.text == "0")
		{
			StoreName.text = Ologin.RecienteItem_Data.NombreSixCaption;
		}
		Keywords.text = Info.keywords;
		Pesetas.text = Info.Precio.ToString();
		Diamantes.text = Info.PrecioDiamantes.ToString();
		Descripcion.text = Info.descripcion_es;
		if (Descripcion.text == "")
		{
			Descripcion.text = Ologin.RecienteItem_Data.DescripcionCaption;
		}
	}

	public void Hide()
	{
		// Destroys the preview texture created in Show, so a fresh one is built each time the form
		// opens.
		TextureExtensions.Destruir(IConoPresentacion.texture);
		base.gameObject.SetActive(value: false);
		CanvasLogin.SetActive(value: false);
		ErrorPanel.SetActive(value: false);
	}
}
