/*
 * Captures the screen with the UI canvas hidden and uploads it as a JPEG form post, showing
 * progress and the result in HelperCache message boxes. Alt+Q starts a capture, but only at
 * 1920x1080. OK_PublicarFoto runs CapturarPantallayMandarAlservidor. If an AssetDB is set, that
 * coroutine uploads under its bundle and asset IDs. Otherwise it asks for a directory ID, and
 * PublicarFotoDirectorio_MSG passes that ID to CapturarPantallaFolderyMandaralServidor as both IDs
 * with esdir set. Both capture paths call GetScreenshot, then PublicarScreenShoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using UnityEngine.SceneManagement;
using PorralCore;
using CielaSpike;
using MovementEffects;


public class FotosParaTiendaControler : MonoBehaviour
{
	/// <summary>
	/// Target size for AppCapture_Synch screenshots; from the required 1920x1080 screen this is a
	/// 0.65 scale (1920*0.65=1248, 1080*0.65=702).
	/// </summary>
	public Vector2 Resolucion = new Vector2(1248f, 702f);
	public string ExtensionFichero_Formato = ".jpg";
	public float Calidad = 75f;
	public GameObject AllCanvas;
	AssetDB _AssetDB;
    string NombreFichero;
    int ShotNumer = 0;
    /// <summary>
    /// True while PublicarScreenShoot is running an upload.
    /// </summary>
    bool Publicando;
    static int tempFileCount = 0;
    public string IdDirectorio;
    public AssetDB AssetDB { get => _AssetDB; set => _AssetDB = value; }

	void Update()
	{
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Q))
		{
            // Any other screen size is refused with an error box instead of capturing, so every
            // upload starts from a 1920x1080 frame before the resize.
            if (Screen.width == 1920 && Screen.height == 1080)
            {
                OK_PublicarFoto();
            }
            else
            {
                HelperCache.MsgBox_Iniciar(false, "", gameObject, "Publicar Foto", "La resolucion debe ser 1920 x 1080",MsgboxIcon.Error,MsgboxButtons.OK,"","");
            }
		}
	}

    void FinCapturaPanlla()
    {
    }




	public void OK_PublicarFoto()
	{
		StartCoroutine(CapturarPantallayMandarAlservidor());
	}
    public void PublicarFotoDirectorio_MSG(string texto)
    {
        // An empty entry starts no upload.
        if (texto != "")
        {
            StartCoroutine(CapturarPantallaFolderyMandaralServidor(texto));
        }
    }
    IEnumerator CapturarPantallaFolderyMandaralServidor(string id)
    {
        helperPTW.AntesHacerFoto();
        AllCanvas.SetActive(false);
        NombreFichero = "ScreenShot";
        // Waiting for end of frame lets ReadPixels read the finished frame, which no longer
        // contains the canvas hidden just before.
        yield return new WaitForEndOfFrame();
        Texture2D slice = GetScreenshot(CaptureMethod.AppCapture_Synch);
        // The directory ID is sent as both the bundle and the asset ID, with esdir set so the form
        // marks it "1".
        StartCoroutine(PublicarScreenShoot(true, slice, id, id, true));
        // The canvas is shown again right away because the pixels were already read above; the
        // upload goes on in its own coroutine.
        AllCanvas.SetActive(true);
    }
    IEnumerator CapturarPantallayMandarAlservidor()
    {
        // Keeps the AssetDB from before helperPTW.AntesHacerFoto and puts it back afterwards, so
        // the upload uses that earlier value whatever the call does to it.
        var CacheAssetDB = this.AssetDB;
        helperPTW.AntesHacerFoto();
        this.AssetDB = CacheAssetDB;
        AllCanvas.SetActive(false);

        NombreFichero = "ScreenShot";
        yield return new WaitForEndOfFrame();
        // The try holds no yield, since the wait comes before it; any exception is shown as an
        // error box, and the canvas is shown again on both paths.
        try
        {
            if (this.AssetDB != null)
            {
                Texture2D slice = GetScreenshot(CaptureMethod.AppCapture_Synch);
                StartCoroutine(PublicarScreenShoot(true, slice, this.AssetDB.Bundle.IDBundle, this.AssetDB.IDAssetDB, false));
            }
            else
            {
                // The callback is named by string and matches PublicarFotoDirectorio_MSG, so the
                // two must be renamed together.
                HelperCache.MsgBox_InputField(false, "",this.gameObject, "Publicar Foto Directorio", "Introduce ID Directorio", MsgboxIcon.Question, MsgboxButtons.OK_Cancel,"PublicarFotoDirectorio_MSG", "");
            }
        }
        catch (Exception ex)
        {
            HelperCache.MsgBox_Iniciar(false, "",this.gameObject, "Publicar Foto", "Error: " + ex.Message,MsgboxIcon.Error,MsgboxButtons.OK,"","");
        }
		AllCanvas.SetActive(true);
	}

    /// <summary>
    /// Returns a new full-screen texture read with ReadPixels, except AppCapture_Synch, which then
    /// resizes it to Resolucion, and an unknown method, which returns null.
    /// </summary>
    public Texture2D GetScreenshot(CaptureMethod method)
    {
        if (method == CaptureMethod.AppCapture_Synch)
        {
            string tempFile = Environment.GetEnvironmentVariable("TEMP") + "/screenshotBuffer" + tempFileCount + ".png";
            tempFileCount++;
            Texture2D sshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);//texture format kept same in case of multipass rendering
            sshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);            

            // ResizePTW's result replaces sshot, so the caller gets the Resolucion-sized texture.
            sshot = sshot.ResizePTW((int)Resolucion.x, (int)Resolucion.y);

            return sshot;//I don't delete the texture 
        }
        else if (method == CaptureMethod.ReadPixels_Synch)
        {
            Texture2D sshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);//texture format kept same in case of multipass rendering
            sshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            return sshot;//I don't delete the texture
        }
        else if (method == CaptureMethod.RenderToTex_Synch)//all available cameras
        {
            RenderTexture rendTex = new RenderTexture(Screen.width, Screen.height, 24);
            Texture2D sshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            // Every camera renders in turn into the same RenderTexture and is detached straight
            // after, so the read below sees all of them combined.
            foreach (var cam in Camera.allCameras)
            {
                cam.targetTexture = rendTex;
                cam.Render();
                cam.targetTexture = null;
            }
            RenderTexture.active = rendTex;
            sshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(rendTex);

            return sshot;
        }
        return null;
    }

    /// <summary>
    /// Posts the photo with base64 fields through helperPTW.Encode64 (esdir is sent plain as "1" or
    /// "0"), polls the upload every frame, then destroys the texture.
    /// </summary>
    IEnumerator PublicarScreenShoot(bool PublicarenSix, Texture2D foto,string IDBundle, string IDAsset,bool esdir)
    {
        Publicando = true;
        string servidoripURL = "";
        if (PublicarenSix)
        {
            servidoripURL = "http://www.fotos-tienda.example/formularios/assets/publicarscreenshot.aspx";
        }
        else
        {
            servidoripURL = "http://localhost:62955/Formularios/assets/publicarscreenshot.aspx";
        }
        
        var actual = this;


        Byte[] bytes = null;
        WWW www = null;
        if (foto != null)
        {
            WWWForm form = new WWWForm();
            form.AddField("ssnumber", helperPTW.Encode64("0"));
            form.AddField("Format", helperPTW.Encode64("jpg"));
            form.AddField("IDbundle", helperPTW.Encode64(IDBundle));
            form.AddField("IDAsset", helperPTW.Encode64(IDAsset));
            form.AddField("esdir", esdir ? "1" : "0");
            
            bytes = foto.ToTexture2D().EncodeToJPG();
            form.AddBinaryData("PNG", bytes);



            www = new UnityEngine.WWW(servidoripURL, form);
            // Upload progress from 0 to 1 is pushed into the open message box once per frame until
            // the request finishes.
            while (!www.isDone)
            {
                HelperCache.MsgBox_UpdateProgreso(www.uploadProgress, 0, 1);
                yield return new WaitForEndOfFrame();
            }


            // A null or empty error counts as success on the transport level; the success box then
            // appears only when the reply's first '#'-separated part, trimmed, is "OK", as with
            // "OK#12".
            if (www.error == null || www.error == "")
            {
                if (www.text.Split("#".ToCharArray())[0].Trim() == "OK")
                {
                    var dist_Pero_Olavido = www.text.Split("#".ToCharArray());
                    HelperCache.MsgBox_Iniciar(false, "",actual.gameObject, "Publicar Foto", "Foto Publicada Correctamente ", MsgboxIcon.Info, MsgboxButtons.OK, "", "");

                }
            }
            else
            {
                HelperCache.MsgBox_Iniciar(false, "",actual.gameObject, "Publicar Foto", "Error: " + www.error, MsgboxIcon.Error, MsgboxButtons.OK,"","");
            }
            www = null;
            try
            {
                // Any failure while destroying the texture is swallowed, so Publicando is still
                // reset below.
                foto.Destruir();
            }
            catch (Exception)
            {
                
            }
            www = null;
        }
        Publicando = false;
    }
}
