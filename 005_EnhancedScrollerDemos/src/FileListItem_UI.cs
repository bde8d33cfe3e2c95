/*
 * Drives one row of a scrolling file list. SetData binds a FileItemDataPTW to the row and picks
 * which icon, folder image, labels and thumbnail to show from its TipoTextura and Directorio flag.
 * It also subscribes the row to the item's selectedChanged event so the selection panel color
 * follows the data. Thumbnails come from the scene's texture store (CargarFotoTextura), from a
 * thumbnail cache (CargarFoto_Foto), or from a file URL read through WWW (CargarFotoGrafia); each
 * route shrinks the display size in 1.25 steps until it fits TamanoMaximoMiniatura. When thumbnail
 * creation is held back by FilePicker_UI, EsperandoMiniatura is raised and Update retries
 * CargarFoto every frame. Clicks are forwarded to the owning FilePicker_UI.
 */
using CielaSpike;
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FileListItem_UI : EnhancedScrollerCellView 
{
    public PanelObjetosAsociadosController PanelObjetosAsociados;

    public Vector2 TamanoMaximoMiniatura = new Vector2(256, 256);
    public List<Task> Tareas = new List<Task>();

    public delegate void SelectedChangedDelegate(bool val);

    public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);

    public SelectedDelegate selected;

    private FileItemDataPTW _Data;
    /// <summary>
    /// Replacing the bound item first runs MiniaturatextureDestruir while _Data still refers to the
    /// outgoing item, so its Path check sees the old data; assigning the same reference does
    /// nothing.
    /// </summary>
    private FileItemDataPTW Data
    {
        get
        {
            return _Data;
        }
        set
        {
            if (_Data != value)
            {
                MiniaturatextureDestruir();
                _Data = value;
            }
        }

    }

    public GameObject PlayButton;

    public Image selectionPanel;
    public Color selectedColor;
    public Color unSelectedColor;

    [SerializeField] private FilePicker_UI FilePicker_UI;

    public Image ImageIcon;
    public Image ImageDirectorio;
    public RawImage Miniatura;

    public Text Label;

    public Color ColorSeleccionado;
    public Color ColorNormal;

    public Text LabelNombreFichero;
    public GameObject PanelDatosFichero;
    /// <summary>
    /// Raised only in CargarFoto_Foto when FilePicker_UI.CancelarCrearMiniaturas is set; while
    /// true, Update calls CargarFoto every frame, and SetData clears it on each rebind.
    /// </summary>
    bool EsperandoMiniatura;
    [SerializeField] private GameObject Progreso;

    void Awake()
    {
        // Reads from the serialized FilePicker_UI reference, so that reference must already be
        // assigned when Awake runs; a later AsociarFilelistPanel call does not refresh this size.
        TamanoMaximoMiniatura = this.FilePicker_UI.TamanoMaximoMiniatura;

    }
    void Start ()
    {
        Progreso.gameObject.SetActive(false);
        if (Label == null)
        {
            // Fallback takes the first Text found on this object or its children.
            Label=  gameObject.GetComponentInChildren<Text>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (EsperandoMiniatura)
        {
            CargarFoto();
        }
    }
    public void OnDisable()
    {
        
    }
    public void AsociarFilelistPanel(FilePicker_UI FilellistPanel)
    {
        this.FilePicker_UI = FilellistPanel;
    }

    public void SetEsDirectorio(bool EsDirectorio)
    {
        // Writes through to the bound item, so SetData must have run first; before that Data is
        // null.
        Data.Directorio = EsDirectorio;
    }
    /// <summary>
    /// Path is stored only for files; for folders the second argument is ignored and the folder
    /// layout set by SetData stays.
    /// </summary>
    public void SetNombreFichero ( string NFichero, string PathFichero)
    {
        Data.Fichero = NFichero;
        Miniatura.gameObject.SetActive(false);
        if (Data.Directorio == false)
        {
            Data.Path = PathFichero;
            gameObject.SetActive(true);
            ImageIcon.gameObject.SetActive(true);
            ImageDirectorio.gameObject.SetActive(false);
        }
        switch (Data.TipoTextura)
        {
            case TipodeTextura.NADA:
                break;
            case TipodeTextura.SIX:
                break;
            case TipodeTextura.NORMAL:
                try
                {
                    // The extension is the text after the first dot: "photo.PNG" gives "png" and
                    // EsJPG false, "a.tar.png" gives "tar" and EsJPG true, and a name with no dot
                    // throws IndexOutOfRangeException, which the catch also turns into true.
                    if (NFichero.Split(".".ToCharArray())[1].ToLower()== "png")
                    {
                        Data.EsJPG = false;
                    }else
                    {
                        Data.EsJPG = true;
                    }
                    
                }
                catch (Exception)
                {
                    Data.EsJPG = true;
                }
                
                break;
        }
    }
    public int DataIndex { get; private set; }

    public void CrearMiniatura_old1()
    {
    }
    public void CrearMiniatura_old()
    {
    }

    /// <summary>
    /// Colors the Image on this GameObject, which is separate from the selectionPanel that
    /// SelectedChanged colors.
    /// </summary>
    public void MarcarComoSeleccionado(bool valor)
    {
        if (valor == true)
        {
            GetComponent<Image>().color = ColorSeleccionado;
            return;
        }
        GetComponent<Image>().color = ColorNormal;
    }
    public void Addshortcut_Click()
    {
        FilePicker_UI.AddFavoritos_Click(Data.Fichero);
    }
    /// <summary>
    /// Files with no texture type are reported by name, texture items pass the whole data object,
    /// and folders are opened in the picker.
    /// </summary>
    public void OnClick()
    {
        if (Data.Directorio == false)
        {
            if (Data.TipoTextura == TipodeTextura.NADA)
            {
                FilePicker_UI.ArchivoSeleccionado(Data.Fichero);
            }
            else
            {
                FilePicker_UI.TexturaSeleccionada(Data);
            }
        }
        else
        {
            FilePicker_UI.MostrarArchivos(Data.Fichero);
        }
    }

    internal void Dispose()
    {
        MiniaturatextureDestruir();
    }
    void SelectedChanged ( bool selected )
    {
        selectionPanel.color = selected ? selectedColor : unSelectedColor;
    }
    /// <summary>
    /// Raises the selected delegate with this cell, and only when something has subscribed.
    /// </summary>
    public void OnSelected ()
    {
        if (selected != null)
            selected ( this );
    }
    public void SetData(int dataIndex, FileItemDataPTW data)
    {
        // Detaches from the previous item before rebinding, so an old item's selection changes no
        // longer recolor this reused cell.
        if ( Data != null )
            Data.selectedChanged -= SelectedChanged;

        DataIndex = dataIndex;
        Data = data;
        Data.TamanoMaximoSizeDeltaMiniatura = Miniatura.GetComponent<RectTransform>().sizeDelta;
        EsperandoMiniatura = false;


        PlayButton.SetActive(false);
        // Only the NADA branch handles folders; NORMAL also hides the associated-objects panel,
        // while SIX and VIDEO share one layout and differ only in whether the play button shows.
        switch (Data.TipoTextura)
        {
            case TipodeTextura.NADA:
                if (Data.Directorio == true)
                {
                    ImageIcon.gameObject.SetActive(false);
                    ImageDirectorio.gameObject.SetActive(true);
                    Label.gameObject.SetActive(true);
                    Label.text = Data.itemName;
                    // For folders the name is passed as the path too; SetNombreFichero stores a
                    // path only for files, so Data.Path is left unchanged.
                    SetNombreFichero(Data.itemName, Data.itemName);
                    PanelDatosFichero.SetActive ( false );
                }
                else
                {
                    PanelDatosFichero.SetActive(true);
                    LabelNombreFichero.text = Data.LabelNombreFichero;
                    ImageIcon.gameObject.SetActive(true);
                    ImageDirectorio.gameObject.SetActive(false);
                    // Replaces the text set three lines earlier; for texture types
                    // CargarFotoTextura later overwrites it again with its own label.
                    LabelNombreFichero.text = Data.itemName;
                    Label.gameObject.SetActive(false);
                    SetNombreFichero(Data.itemName, Data.Path);
                    Miniatura.gameObject.SetActive(true);
                    // Loads the image from disk unless the file is already in the thumbnail cache.
                    CargarFotoGrafia(Data.Path, Data.Fichero);
                }
                break;
            case TipodeTextura.NORMAL:
                PanelDatosFichero.SetActive(true);
                LabelNombreFichero.text = Data.LabelNombreFichero;
                ImageIcon.gameObject.SetActive(true);
                ImageDirectorio.gameObject.SetActive(false);
                LabelNombreFichero.text = Data.itemName;
                Label.gameObject.SetActive(false);
                SetNombreFichero(Data.itemName, Data.Path);
                Miniatura.gameObject.SetActive(true);
                CargarFotoTextura();
                PanelObjetosAsociados.gameObject.SetActive(false);
                break;
            case TipodeTextura.SIX:
            case TipodeTextura.VIDEO:
                PanelDatosFichero.SetActive(true);
                LabelNombreFichero.text = Data.LabelNombreFichero;
                ImageIcon.gameObject.SetActive(true);
                ImageDirectorio.gameObject.SetActive(false);
                LabelNombreFichero.text = Data.itemName;
                Label.gameObject.SetActive(false);
                SetNombreFichero(Data.itemName, Data.Path);
                Miniatura.gameObject.SetActive(true);
                CargarFotoTextura();
                PlayButton.SetActive(Data.TipoTextura  == TipodeTextura.VIDEO);             
                break;
        }
        Data.selectedChanged -= SelectedChanged;
        // Removing before adding keeps a single subscription even when the cell is rebound to the
        // same item.
        Data.selectedChanged += SelectedChanged;
        // Applies the item's current selection state at once rather than waiting for the event.
        SelectedChanged(data.Selected);

        gameObject.SetActive(true);
    }

    public void Play_Click()
    {
        // The object count is read once into i, and j walks from 0 to that count; each video
        // player whose YoutubePlayerPTW texture is this thumbnail's texture has play or pause
        // toggled.
        for( int i = helperPTW.CintaMain_MeshEditor.Objetos.Count, j =0; j< i; j++ )
        {
            if ( helperPTW.CintaMain_MeshEditor.Objetos[j].Asset.TipoGameObject == TipoGameObject.VideoPlayer)
            {
                VideoPlayerAssetController playerController = helperPTW.CintaMain_MeshEditor.Objetos[j].Asset.DameController<VideoPlayerAssetController>();
                if ( playerController != null && playerController.YoutubePlayerPTW.Texture == Miniatura.texture )
                {
                    playerController.YoutubePlayerPTW.PlayPause();
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the file is already in the thumbnail cache, leaving the UI
    /// untouched; otherwise it returns true even if the load reports an error.
    /// </summary>
    public bool CargarFotoGrafia(string Path, string Fichero)
    {
        if (helperPTW.FicheroEnCache_Miniaturas(Path, Fichero))
        {
            return false;
        }

        // Path and Fichero are joined with no separator, so Path must end with one; EscapeURL
        // encodes spaces as "+", and the Replace turns them into %20, so "mi foto.jpg" becomes
        // "mi%20foto.jpg".
        string url = "File:///" + WWW.EscapeURL(Path + Fichero,  System.Text.Encoding.Default).Replace("+", "%20");
        WWW www = new WWW(url);
        if (www.error == "" || www.error == null)
        {
            // The 4x4 texture is only a starting buffer; LoadImageIntoTexture replaces its size
            // and contents with the decoded image.
            Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(texture);
            www.Dispose();
            www = null;
            int maxWidth = (int)TamanoMaximoMiniatura.x, maxHeight = (int)TamanoMaximoMiniatura.y;
            int currWidth = texture.width, currHeight = texture.height;
            // Both sides shrink by the same factor with truncation: with a 256x256 limit,
            // 1920x1080 steps through 1536x864, 1228x691, … down to 256x143, where both sides are
            // within the limit.
            while (currWidth > maxWidth || currHeight > maxHeight)
            {
                // make smaller right away to save a whole lot of resizing and pixel checking
                currWidth = (int)(currWidth / 1.25f);
                currHeight = (int)(currHeight / 1.25f);
            }
            Vector2 tamaño = helperPTW.DevolverTamanoTextura(texture, currWidth, currHeight);
            Miniatura.texture = texture;                
            Miniatura.GetComponent<RectTransform>().sizeDelta = tamaño;
            Miniatura.gameObject.SetActive(true);
            ImageIcon.gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Takes the MP3 icon from helperPTW.FilePicker_UI rather than this row's own picker reference.
    /// </summary>
    public bool CrearMiniatura_Musica(string Path, string Fichero)
    {
        Miniatura.gameObject.SetActive(false);
        ImageIcon.gameObject.SetActive(true);
        ImageIcon.sprite = helperPTW.FilePicker_UI.iconoMP3;
        return true;
    }

    /// <summary>
    /// Graphics return false with nothing built, music swaps in the MP3 icon, and video and any
    /// other type return true without changing anything.
    /// </summary>
    public bool CrearMiniatura(string Path, string Fichero, TipoFicheros TipoFichero)
    {
        switch (TipoFichero)
        {
            case TipoFicheros.grafico:
                return false;
            case TipoFicheros.musica:
                return CrearMiniatura_Musica(Path, Fichero);
            case TipoFicheros.video:
                return true;
        }
        return true;
    }

    public void CargarFotoTextura ()
    {
        // Starts empty, so for NADA, which never fills it, PanelObjetosAsociados.init still
        // receives an empty list.
        List<ObjetosAsociadosATexturas> objetosAsociadosATexturas = new List<ObjetosAsociadosATexturas>();
        switch ( Data.TipoTextura)
        {
            case TipodeTextura.NADA:
                break;
            case TipodeTextura.NORMAL:
                LabelNombreFichero.text = "SIX PHOTO";
                Miniatura.texture = helperPTW.escena.DameTextura(Data.Fichero, out objetosAsociadosATexturas);
                break;
            case TipodeTextura.SIX:
                LabelNombreFichero.text = "Magic Photo :: " + Data.NombrePublico;
                Miniatura.texture = helperPTW.escena.DameTextura(Data.Fichero, out objetosAsociadosATexturas);
                break;
            case TipodeTextura.VIDEO:
                LabelNombreFichero.text = "Video Photo ::" + Data.NombrePublico;
                Miniatura.texture = helperPTW.escena.DameTextura(Data.Fichero, out objetosAsociadosATexturas);
                break;
        }
        PanelObjetosAsociados.init(objetosAsociadosATexturas);
        // A missing texture shows the generic icon and leaves the RawImage size unchanged.
        if (Miniatura.texture == null)
        {

            Miniatura.gameObject.SetActive(false);
            ImageIcon.gameObject.SetActive(true);
            return;
        }
        EsperandoMiniatura = false;
        Miniatura.gameObject.SetActive(true);
        ImageIcon.gameObject.SetActive(false);
        
        int maxWidth = (int)TamanoMaximoMiniatura.x, maxHeight = (int)TamanoMaximoMiniatura.y;
        int currWidth = Miniatura.texture.width, currHeight = Miniatura.texture.height;
        while (currWidth > maxWidth || currHeight > maxHeight)
        {
            // make smaller right away to save a whole lot of resizing and pixel checking
            currWidth = (int)(currWidth / 1.25f);
            currHeight = (int)(currHeight / 1.25f);
        }
        Vector2 tamaño = helperPTW.DevolverTamanoTextura(Miniatura.texture, currWidth, currHeight);
        Miniatura.GetComponent<RectTransform>().sizeDelta = tamaño;
    }

    internal void SetActive(bool v)
    {
        gameObject.SetActive(v);
    }
    /// <summary>
    /// Tries the thumbnail cache first. On a miss, if creation is allowed it calls CrearMiniatura
    /// and shows the icon when that still yields no texture. If creation is cancelled, it shows the
    /// icon and sets EsperandoMiniatura so Update retries later.
    /// </summary>
    public void CargarFoto_Foto()
    {
        PanelObjetosAsociados.gameObject.SetActive(false);

        Miniatura.texture = helperPTW.SacarTexturadeCache_Miniaturas(Data.Path, Data.Fichero);
        if (Miniatura.texture == null)
        {
            if (this.FilePicker_UI.CancelarCrearMiniaturas == false)
            {
                // For graphics CrearMiniatura builds nothing and returns false, so
                // Miniatura.texture can still be null, and then the icon is shown instead.
                CrearMiniatura(Data.Path, Data.Fichero, this.FilePicker_UI.TipoFichero);
                if (Miniatura.texture == null)
                {
                    EsperandoMiniatura = false;
                    Miniatura.gameObject.SetActive(false);
                    ImageIcon.gameObject.SetActive(true);
                    return;
                }
            }else
            {
                EsperandoMiniatura = true;
                Miniatura.gameObject.SetActive(false);
                ImageIcon.gameObject.SetActive(true);
                return;
            }
        }
        EsperandoMiniatura = false;
        Miniatura.gameObject.SetActive(true);
        ImageIcon.gameObject.SetActive(false);
        int maxWidth = (int)TamanoMaximoMiniatura.x, maxHeight = (int)TamanoMaximoMiniatura.y;
        int currWidth = Miniatura.texture.width, currHeight = Miniatura.texture.height;
        while (currWidth > maxWidth || currHeight > maxHeight)
        {
            // make smaller right away to save a whole lot of resizing and pixel checking
            currWidth = (int)(currWidth / 1.25f);
            currHeight = (int)(currHeight / 1.25f);
        }
        Vector2 tamaño = helperPTW.DevolverTamanoTextura(Miniatura.texture.ToTexture2D(), currWidth, currHeight);
        Miniatura.GetComponent<RectTransform>().sizeDelta = tamaño;
    }
    void MiniaturatextureDestruir()
    {
        // Skipped when nothing is bound or when the bound item's Path is the literal "SIX";
        // otherwise EsDelSistema is called on the current thumbnail texture.
        if (Data != null && Data.Path != "SIX")
        {
            Texture miniatura = Miniatura.texture;
            if (miniatura != null)
            {
                miniatura.EsDelSistema();
            }
        }
    }

    private void CargarFoto_Musica()
    {
        Miniatura.gameObject.SetActive(false);
        ImageIcon.gameObject.SetActive(true);
        ImageIcon.sprite = helperPTW.FilePicker_UI.iconoMP3;
    }

    /// <summary>
    /// Chooses the loader by the picker's TipoFichero, not by the item; video does nothing. This is
    /// the method Update calls while EsperandoMiniatura is set.
    /// </summary>
    public void CargarFoto()
    {
        switch ( this.FilePicker_UI.TipoFichero)
        {
            case TipoFicheros.grafico:
                CargarFoto_Foto();
                break;
            case TipoFicheros.musica:
                CargarFoto_Musica();
                break;
            case TipoFicheros.video:
                break;
        }
    }
    void OnDestroy()
    {
        // Unsubscribes so the data item stops calling SelectedChanged on a destroyed cell.
        if (Data != null)
            Data.selectedChanged -= SelectedChanged;
    }
}
