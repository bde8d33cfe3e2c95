/*
 * Drives the save dialog for a scene. Show fills the form from the current recent-item data and
 * hides the main canvas, and Hide restores it. GuardarFichero takes the scene and environment
 * bytes and picks the preview photo. For a manual save it queues one ElementoGuardar and starts
 * MandarBancos, which uploads every song bank before EnviarElemento posts the scene as a form to
 * the server. A reply starting with OK leads to local cache copies, dated history entries and
 * removal of autosave history; any other reply shows the error panel, and EnviarElemento ends by
 * calling CintaMain_MeshEditor.FinGuardarFichero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CielaSpike;
using MovementEffects;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using WWW = UnityEngine.WWW;

public class guardando_UI : MonoBehaviour {
    public GameObject AllCanvas;
    public Toggle AutoRun;
    public Toggle CambiarJugador;
    public Toggle UsarArmas;
    public Toggle RomperObjetos;
    public Toggle MatarGente;
    public GameObject SaveAsCopy;
    public Text TextoError;

    /// <summary>
    /// Show passes this text through helperPTW.Traducir into TextoError for a normal save;
    /// ErrorSaveasCopy is used instead for Save as Copy.
    /// </summary>
    public string
        ErrorSave =
            "Saving Error.... Check Internet and try again.If you can´t save, <color='red'>don´t worry, i made a backup scene in this computer</color>, so the next time you load it in this computer, you can recovery this escene.";

    public string
        ErrorSaveasCopy =
            "Saving Error.... Check Internet and try again. If the error continue, disconnect the computer of intenet, and try save using 'Save' option instead 'Save as Copy' so you get a Local BackUp of the SIX that recovery later";

    public CintaMain_MeshEditor CintaMain_MeshEditor;

    public GameObject[]
        ObjetosOcultarActivaralSacarFoto;

    public GameObject CanvasLogin;
    public GameObject ExitDirectorMode;

    public Toggle EsPlantilla;
    public RecientesController Recientes;
    public Slider PorcentajeEscena;
    public bool CamaraNavegadorEstado;

    public RawImage IconoPresentacion;
    public RawImage IconoPresentacionAutoSave;
    public GameObject SeleccionarFichero;
    public InputField Descripcion;
    public InputField TextoFicheroXML;
    [SerializeField] private GameObject Error;
    [SerializeField] private GameObject SaveOK;
    [SerializeField] private InputField LabelNombre;
    [SerializeField] private InputField SIXTER;
    [SerializeField] private GameObject SAVE;
    [SerializeField] private GameObject Cancel;
    [SerializeField] public Text CaptionProgreso;
    [SerializeField] private Slider Progreso;
    [SerializeField] private Slider ProgresoGeneral;
    [SerializeField] public Text LabelProgreso;
    /// <summary>
    /// Queue of items to upload. GuardarFichero clears it and adds one entry per manual save, and
    /// ElementoaGuardar indexes into it.
    /// </summary>
    private List<ElementoGuardar> Elementos = new List<ElementoGuardar>();
    private WWW web;
    private int ElementoaGuardar;
    private EstadoEnvio Estado = EstadoEnvio.Esperando;
    /// <summary>
    /// This reads helperPTW.escenaMM on every access, so it follows whatever item the scene
    /// currently holds. That item can differ from Ologin.RecienteItem_Data until the assignment
    /// made after a successful upload.
    /// </summary>
    private RecienteItem_Data RecienteItem_Data => helperPTW.escenaMM.RecienteItemData;


    private string url;
    /// <summary>
    /// Keeps EnviarElemento from running twice. It is set while an upload is in progress and
    /// cleared when the upload finishes, or by inicializar.
    /// </summary>
    private bool CancelEnviar;
    internal byte[] Fichero;
    private RenderTexture RenderTextureFoto;
    private bool SaveAs;
    /// <summary>
    /// Photo taken during this opening of the dialog. Show clears it, so null means no new photo
    /// has been taken.
    /// </summary>
    private Texture2D Foto;
    private Texture2D FotoHistory;

    private void Start() {
    }

    public void PorcentajeEscena_Drag() {
    }

    public void ExitDirectorMode_MSG() {
        inicializar();
    }

    /// <summary>
    /// Resets the dialog for a new save. It hides the result panels and progress bars, clears the
    /// upload guard, and reloads the fields and toggles from stored data.
    /// </summary>
    public void inicializar() {
        CancelEnviar = false;
        Error.transform.gameObject.SetActive(false);
        SaveOK.transform.gameObject.SetActive(false);
        FromRecienteItem();
        SIXTER.text = Ologin.NombreUsuario_Login;

        SAVE.transform.gameObject.SetActive(true);
        Cancel.transform.gameObject.SetActive(true);
        Progreso.transform.gameObject.SetActive(false);
        ProgresoGeneral.transform.gameObject.SetActive(false);
        TextoFicheroXML.text = "";
        SeleccionarFichero.gameObject.SetActive(true);
        ToForm();
    }

    /// <summary>
    /// This is set while ToForm writes the toggles. If ToData is fired by their value-changed
    /// events, it then copies no half-updated values back into GameOptions.
    /// </summary>
    private bool Cancelar = false;

    public void ToForm() {
        if (Cancelar == false) {
            Cancelar = true;
            AutoRun.isOn = helperPTW.escenaMM.GameOptions.AutoRun;
            CambiarJugador.isOn = helperPTW.escenaMM.GameOptions.CambiarJugador;
            UsarArmas.isOn = helperPTW.escenaMM.GameOptions.UsarArmas;
            RomperObjetos.isOn = helperPTW.escenaMM.GameOptions.RomperObjetos;
            MatarGente.isOn = helperPTW.escenaMM.GameOptions.MatarGente;
            Cancelar = false;
        }
    }

    public void ToData() {
        if (Cancelar == false) {
            helperPTW.escenaMM.GameOptions.AutoRun = AutoRun.isOn;
            helperPTW.escenaMM.GameOptions.CambiarJugador = CambiarJugador.isOn;
            helperPTW.escenaMM.GameOptions.UsarArmas = UsarArmas.isOn;
            helperPTW.escenaMM.GameOptions.RomperObjetos = RomperObjetos.isOn;
            helperPTW.escenaMM.GameOptions.MatarGente = MatarGente.isOn;
        }
    }

    /// <summary>
    /// The capture reports back to this object through CapturaFinalizada_MSG. Both canvases are
    /// hidden so they stay out of the picture, and the objects in ObjetosOcultarActivaralSacarFoto
    /// are passed to the capture.
    /// </summary>
    public void HacerFoto_Click() {
        CintaMain_MeshEditor.CapturarPantalla(IconoPresentacion, gameObject, "CapturaFinalizada_MSG",
            ObjetosOcultarActivaralSacarFoto);
        AllCanvas.gameObject.SetActive(false);
        CanvasLogin.SetActive(false);
    }

    public void CapturaFinalizada_MSG() {
        CanvasLogin.SetActive(true);
        // The captured image is resized to 1351 by 792 and kept as Foto, which marks that a new
        // photo exists for the upload.
        UnityEngine.Vector2 Imagesize = new Vector2(1351, 792);
        Foto = (Texture2D)IconoPresentacion.texture;
        Foto = Foto.ResizePTW((int)Imagesize.x, (int)Imagesize.y);
        IconoPresentacion.texture = Foto;
    }

    public void TextoFicheroXML_Show() {
        TextoFicheroXML.gameObject.SetActive(true);
    }

    public void TextoFicheroXML_Hide() {
        TextoFicheroXML.gameObject.SetActive(false);
    }

    public void Save_Click() {
        Progreso.transform.gameObject.SetActive(true);
        SeleccionarFichero.gameObject.SetActive(false);

        // Saving continues in CintaMain_MeshEditor. It receives the progress bar, the label, and
        // whether this is a Save as Copy.
        CintaMain_MeshEditor.Guardando_GuardarFichero(Progreso, LabelProgreso, SaveAs, false);
    }

    public void OK_Click() {
        Hide();
    }

    public void OKError_Click() {
        Hide();
    }

    /// <summary>
    /// Undoes Show. It releases the 3D camera's render target, restores buttons and panels for the
    /// next opening, and hides the dialog. After CintaMain_MeshEditor.AfterSaveall it brings the
    /// main canvas back.
    /// </summary>
    public void Hide() {
        helperPTW.CamaraPrincipal_3D.targetTexture = null;
        Error.gameObject.SetActive(false);
        SAVE.SetActive(true);
        SaveOK.SetActive(false);
        Cancel.SetActive(true);
        gameObject.SetActive(false);
        Progreso.transform.gameObject.SetActive(false);
        SeleccionarFichero.gameObject.SetActive(true);
        CanvasLogin.SetActive(false);
        CintaMain_MeshEditor.AfterSaveall();

        AllCanvas.SetActive(true);
    }

    public void PublishInSixStore_Click() {
        CintaMain_MeshEditor.PublicarMM_Click();
    }

    public void GuardarFichero(byte[] ContenidoBytes, byte[] FicheroEnviroment, bool Autoguardado, bool SaveAs) {
        string SaveFicheroXMLToHD = TextoFicheroXML.text;
        Debug.Assert(SaveFicheroXMLToHD != "");
        Elementos.Clear();

        // A new Foto is used as it is. Otherwise the current icon is converted to a Texture2D for
        // the local history, and on Save as Copy it also becomes Foto, so the copy is uploaded
        // with it.
        if (Foto != null) {
            IconoPresentacion.texture = Foto;
            FotoHistory = Foto;
        }
        else if (IconoPresentacion.texture != null) {
            FotoHistory=IconoPresentacion.texture.ToTexture2D();
            if (SaveAs)
            {
                Foto = FotoHistory;
            }

            IconoPresentacion.texture = Foto;

        }
        else {
            FotoHistory = null;
        }

        ProgresoGeneral.value = 0;
        // A manual save uploads now. An autosave only captures the screen, and the capture reports
        // to CintaMain_MeshEditor's object rather than to this one.
        if (Autoguardado == false) {
            ElementoGuardar Elemento = new ElementoGuardar();
            Elemento.Tipo = "Bytes";
            Elemento.ContenidoBytes = ContenidoBytes;
            Elemento.enviroment = FicheroEnviroment;
            Elementos.Add(Elemento);

            ElementoaGuardar = 0;

            Estado = EstadoEnvio.Enviando;

            StartCoroutine(MandarBancos(Autoguardado));
        }
        else
            CintaMain_MeshEditor.CapturarPantalla(IconoPresentacion, CintaMain_MeshEditor.gameObject,
                "FinCapturarPantallaAutoSave_MSG", null);
    }

    /// <summary>
    /// Encodes the current icon as JPG at quality 75 and records it as an AutoSave history entry
    /// under the recent item's IDSix1.
    /// </summary>
    public void FinCapturarPantallaAutoSave() {
        byte[] ImageJPGRaw = ((Texture2D)IconoPresentacion.texture).EncodeToJPG(75);
        CrearHistorialFicherosCache(ImageJPGRaw, (Ologin.RecienteItem_Data.IDSix1), true);
    }

    /// <summary>
    /// Copies the edited name and description back to Ologin's recent item; EnviarElemento calls
    /// this before building the form.
    /// </summary>
    public void ToRecienteItem() {
        Ologin.RecienteItem_Data.NombreSixCaption = LabelNombre.text;
        Ologin.RecienteItem_Data.DescripcionCaption = Descripcion.text;
    }

    public void FromRecienteItem() {
        LabelNombre.text = Ologin.RecienteItem_Data.NombreSixCaption;
        EsPlantilla.isOn = Ologin.RecienteItem_Data.Plantilla;
        Descripcion.text = Ologin.RecienteItem_Data.DescripcionCaption;
    }

    /// <summary>
    /// Song banks are sent first, one at a time. The caption shows, for example, Saving Songs Bank
    /// 2/3, and one frame is yielded so the caption can draw. Then the bank's MandarCancion
    /// coroutine runs on Timing and is awaited. With no banks the scene upload starts at once.
    /// </summary>
    private IEnumerator MandarBancos(bool Autoguardado) {
        int NumBancos = helperPTW.escenaMM.BancoCanciones.Count;
        for (int i = 0; i < NumBancos; i++) {
            CaptionProgreso.text = helperPTW.Traducir("Saving Songs Bank " + (i + 1).ToString() + "/" +
                                                      NumBancos.ToString());
            yield return 0;
            yield return Timing.WaitUntilDone(
                Timing.RunCoroutine(helperPTW.escenaMM.BancoCanciones.MandarCancion(i, Progreso)));
        }

        // ElementoaGuardar is 0 here, so this is the single element that GuardarFichero queued.
        StartCoroutine(EnviarElemento(Elementos[ElementoaGuardar], Autoguardado));
    }

    private IEnumerator EnviarElemento(
        ElementoGuardar Elemento, bool Autoguardado) {
        // If an upload is already running, the body is skipped but FinGuardarFichero is still
        // called at the end.
        if (CancelEnviar == false) {
            CaptionProgreso.text = helperPTW.Traducir("Saving File");
            ToRecienteItem();
            CancelEnviar = true;
            RecienteItem_Data.NombreSixCaption = LabelNombre.text;
            Progreso.maxValue = 1;
            Progreso.value = 0;
            Progreso.transform.gameObject.SetActive(true);
            SeleccionarFichero.gameObject.SetActive(false);
            SAVE.transform.gameObject.SetActive(false);
            Cancel.transform.gameObject.SetActive(false);
            enabled = true;
            byte[] JPGBytes = null;
            switch (Elemento.Tipo) {
                case "Bytes":
                    // Text fields go through an Encode64. The local one, used for idusuario,
                    // nombre and fichero, returns Base64 of the UTF-8 bytes, so a nombre of 1 is
                    // sent as MQ==.
                    url = helperPTW.ServidorURL + "/Formularios/Account/guardar.aspx";
                    WWWForm Form;
                    Form = new WWWForm();
                    Form.AddField("IDsix", helperPTW.Encode64(RecienteItem_Data.NombreFicheroSIXGuardar));
                    Form.AddField("Nombreusuario",
                        helperPTW.Encode64(RecienteItem_Data.NombreUsuario_Login));
                    Form.AddField("idusuario", Encode64(RecienteItem_Data.IDusuario));
                    Form.AddField("nombre", Encode64(LabelNombre.text));
                    Form.AddField("multimediad", helperPTW.Encode64(HelperCache.DirectorioMultimierda()));
                    Form.AddField("fichero", Encode64(""));
                    Form.AddField("IDold", helperPTW.Encode64(RecienteItem_Data.IDSix1_Old));
                    // The scene bytes are always attached; the environment bytes only when
                    // present.
                    Form.AddBinaryData("ficheroZip", Elemento.ContenidoBytes);
                    if (Elemento.enviroment != null) {
                        Form.AddBinaryData("ficheroEnviroment", Elemento.enviroment);
                    }

                    Form.AddField("plantilla", helperPTW.Encode64(EsPlantilla.isOn ? "1" : "0"));
                    // Only a new or adopted Foto is uploaded, at the default JPG quality.
                    // Otherwise FotoHistory is encoded at quality 75 only for the local history
                    // below. JPGBytes stays null when neither exists.
                    if (Foto != null) {
                        JPGBytes = Foto.EncodeToJPG();

                        Form.AddBinaryData("JPG", JPGBytes);
                    }
                    else {
                        JPGBytes = FotoHistory?.EncodeToJPG(75);
                    }

                    Form.AddField("descripcion", helperPTW.Encode64(Descripcion.text));
                    Form.AddField("mm", helperPTW.Encode64("1"));
                    Form.AddField("ver", helperPTW.Encode64(helperPTW.CintaMain_MeshEditor
                        .VersionFicheroXML_ToSave.ToString())); // Version del fichero XML
                    Form.AddField("el", helperPTW.Encode64(helperPTW.escenaMM.ElementosMultimierdaParaEliminarStr));
                    Form.AddField("GameOptions",
                        helperPTW.Encode64(helperPTW.escenaMM.GameOptions.ToXML()));
                    // Constructing the WWW starts the POST, and the loop below polls it once per
                    // frame.
                    web = new WWW(url, Form);
                    Progreso.value = 0;
                    yield return new WaitForEndOfFrame();
                    float BytesTotales = Elemento.BytesTotales;
                    // Size shown beside the percentage, rounded to two decimals. For 3,145,728
                    // bytes the label reads 3 MB.
                    double MB = System.Math.Round((BytesTotales / 1048576.0), 2);
                    while (web != null && web.isDone == false) {
                        Progreso.value = web.uploadProgress;
                        // uploadProgress runs from 0 to 1, so 0.4567 is shown as 45.67%.
                        LabelProgreso.text = "Sending File..." + System.Math.Round(Progreso.value * 100.0f, 2) + "%(" + MB + " MB)";
                        yield return new WaitForEndOfFrame();
                    }

                    Progreso.value = 1;
                    yield return new WaitForEndOfFrame();

                    string Nombre = web.text;
                    // The reply is split on '#'. The first part must be OK and the second is the
                    // scene id, so a reply of OK#abc yields IDSix1 abc.
                    string[] NombreSeparado = Nombre.Split("#".ToCharArray());
                    if (NombreSeparado[0] == "OK") {
                        web = null;
                        Estado = EstadoEnvio.Enviado;
                        Estado = EstadoEnvio.Esperando;

                        Progreso.transform.gameObject.SetActive(false);
                        ProgresoGeneral.transform.gameObject.SetActive(false);

                        SaveOK.transform.gameObject.SetActive(true);

                        string IDSix1 = NombreSeparado[1];

                        // When the file name is -1, an error is logged and the id returned by the
                        // server is adopted as IDSix1.
                        if (Ologin.RecienteItem_Data.NombreFicheroSIXGuardar == "-1")
                        {
                            DebugPTW.LogError(
                                "IDSix1 ya no puede ser -1, ahora el IDSix1 se manda desde el cliente, se genera al crear la escena.!!!");
                            Ologin.RecienteItem_Data.IDSix1 = IDSix1;
                        }

                        helperPTW.escenaMM.RecienteItemData = Ologin.RecienteItem_Data;

                        // The uploaded scene and environment bytes are cached under the returned
                        // id. Dated history entries are then made, and the AutoSave history for
                        // that id is deleted.
                        HelperCache.GuardaFicheroSixMM(IDSix1, RecienteItem_Data.IDusuario, Elemento.ContenidoBytes);
                        HelperCache.GuardaFicheroSixEnviroment(IDSix1, RecienteItem_Data.IDusuario, Elemento.enviroment);


                        CrearHistorialFicherosCache(JPGBytes, IDSix1, false);
                        FileHistory.DeleteAllFileHistory(Ologin.IDUsuario, IDSix1,
                            TipoFileHistory.AutoSave);

                        // Clearing the modified flags marks the scene and environment as saved.
                        if (!Autoguardado)
                        {
                            helperPTW.escenaMM.Modificada = false;
                            EnviromentPTW.Modificado = false;
                        }
                    }
                    else {
                        // A failed Save as Copy first moves the backup files to the old id's
                        // names, and then the error panel is shown.
                        if (SaveAs)
                        {
                            RenameBackUpfiles();
                        }

                        ShowError();
                    }

                    break;

                case "PNG":
                    break;
            }

            JPGBytes = null;

            CancelEnviar = false;
        }

        CintaMain_MeshEditor.FinGuardarFichero();
    }

    /// <summary>
    /// Records three history entries that share one timestamp: the .sixmm scene backup, the
    /// .SixLandZ land backup and the .jpg photo, which GuardarFoto writes first. For IDSix1 abc,
    /// each entry pairs a current name such as abc_BackUp.sixmm with a dated name such as
    /// abc_&lt;stamp&gt;.sixmm, in folder mm\ plus the user id. Autoguardado selects AutoSave
    /// instead of FileHistory as the entry type.
    /// </summary>
    public void CrearHistorialFicherosCache(byte[] JPGRaw, string IDSix1, bool Autoguardado) {
        TipoFileHistory SaveType =
            Autoguardado ?
                TipoFileHistory.AutoSave
                : TipoFileHistory.FileHistory;

        DateTime DateTimeNow = DateTime.Now;
        // The stamp joins year, month, day, hour, minute and second with underscores. Format 00
        // pads single digits, so minute 5 becomes 05, and the year keeps all its digits.
        string Modificacion = DateTime.Now.Year.ToString("00") + "_" +
                              DateTime.Now.Month.ToString("00") + "_" +
                              DateTime.Now.Day.ToString("00") + "_" +
                              DateTime.Now.Hour.ToString("00") + "_" +
                              DateTime.Now.Minute.ToString("00") + "_" +
                              DateTime.Now.Second.ToString("00")
            ;
        HelperCache.CrearHistorialFicheroCache(Ologin.RecienteItem_Data.DescripcionCaption,
            DateTimeNow,
            TipoFileItemHistory.XML,
            IDSix1 + "_BackUp.sixmm",
            IDSix1 + "_" + Modificacion + ".sixmm",
            RecienteItem_Data.IDusuario,
            IDSix1,
            "mm\\" + RecienteItem_Data.IDusuario,
            SaveType);
        HelperCache.CrearHistorialFicheroCache(
            Ologin.RecienteItem_Data.DescripcionCaption,
            DateTimeNow,
            TipoFileItemHistory.Land,
            IDSix1 + "_BackUp.SixLandZ",
            IDSix1 + "_" + Modificacion + ".SixLandZ",
            RecienteItem_Data.IDusuario,
            IDSix1,
            "mm\\" + RecienteItem_Data.IDusuario,
            SaveType);
        HelperCache.GuardarFoto(JPGRaw, RecienteItem_Data.IDusuario, IDSix1 + ".jpg", "mm");
        HelperCache.CrearHistorialFicheroCache(
            Ologin.RecienteItem_Data.DescripcionCaption, 
            DateTimeNow,
            TipoFileItemHistory.Foto,
            IDSix1 + ".jpg",
            IDSix1 + "_" + Modificacion + ".jpg",
            RecienteItem_Data.IDusuario,
            IDSix1,
            "mm\\" + RecienteItem_Data.IDusuario,
            SaveType);
    }

    /// <summary>
    /// Moves the scene and land backups from the current file name to IDSix1_Old's names in the
    /// user's cache folder, creating the folder first when it is missing.
    /// </summary>
    private void RenameBackUpfiles() {
        string UserID = RecienteItem_Data.IDusuario;
        string BaseDir = HelperCache.CacheFolderPath("mm\\" + UserID);
        if (!Directory.Exists(BaseDir))
            Directory.CreateDirectory(BaseDir);

        //Rename Fichero Principal

        string FicheroOrigen = HelperCache.CrearPathFichero(BaseDir,
            helperPTW.escenaMM.RecienteItemData.NombreFicheroSIXGuardar + "_BackUp.sixmm");
        string FicheroDestino = HelperCache.CrearPathFichero(BaseDir,
            helperPTW.escenaMM.RecienteItemData.IDSix1_Old + "_BackUp.sixmm");
        // File.Move does not overwrite an existing file, so the destination is deleted first;
        // File.Delete does nothing when no such file exists.
        if (File.Exists(FicheroOrigen)) {
            File.Delete(FicheroDestino); // Mata todo lo que pudiera existir con 'IDOLD'
            File.Move(FicheroOrigen, FicheroDestino);
        }

        FicheroOrigen = HelperCache.CrearPathFichero(BaseDir,
            helperPTW.escenaMM.RecienteItemData.NombreFicheroSIXGuardar + "_BackUp.SixLandZ");
        FicheroDestino = HelperCache.CrearPathFichero(BaseDir,
            helperPTW.escenaMM.RecienteItemData.IDSix1_Old + "_BackUp.SixLandZ");
        if (File.Exists(FicheroOrigen)) {
            File.Delete(FicheroDestino); // Mata todo lo que pudiera existir con 'IDOLD'
            File.Move(FicheroOrigen, FicheroDestino);
        }
    }

    private void ShowError() {
        Progreso.gameObject.SetActive(false);
        Error.gameObject.SetActive(true);
    }

    //Encode a string using Base64 encode
    public string Encode64(string cadena) {
        return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(cadena));
    }

    /// <summary>
    /// Opens the dialog. SaveAs chooses the error text and whether the Save as Copy panel shows,
    /// and the form is filled from RecienteItem_Data. The main canvas is hidden while the login
    /// canvas and the dialog appear. Foto is cleared so a photo from an earlier opening is not
    /// reused.
    /// </summary>
    internal void Show(RenderTexture Redertexture, bool SaveAs) {
        this.SaveAs = SaveAs;
        if (SaveAs) {
            TextoError.text = helperPTW.Traducir(ErrorSaveasCopy);
            SaveAsCopy.SetActive(true);
        }
        else {
            TextoError.text = helperPTW.Traducir(ErrorSave);
            SaveAsCopy.SetActive(false);
        }

        IconoPresentacion.texture = RecienteItem_Data.IconoPresentacion != null
            ? RecienteItem_Data.IconoPresentacion
            : null;
        LabelNombre.text = RecienteItem_Data.NombreSixCaption;
        Descripcion.text = RecienteItem_Data.DescripcionCaption;
        SIXTER.text = RecienteItem_Data.NombreUsuario_Login;

        AllCanvas.SetActive(false);
        CanvasLogin.SetActive(true);
        gameObject.SetActive(true);
        helperPTW.CamaraPrincipal_3D.enabled = true;
        Foto=null;
        ToForm();
    }

    /// <summary>
    /// Estado moves to Enviando when GuardarFichero starts an upload, and back to Esperando after a
    /// successful reply.
    /// </summary>
    public enum EstadoEnvio {
        Esperando,
        Enviando,
        Enviado,
        Enviar
    }
}
