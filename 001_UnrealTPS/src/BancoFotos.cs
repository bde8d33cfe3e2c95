/*
 * Keeps a bank of scene textures (TexturaEscena) and finds them by ID, name or Texture object. ID
 * lookups and some name and Texture lookups also record which object uses the texture and for
 * which property. ToXML writes only the photos whose ID occurs in a given file text and removes
 * plain textures that are not referenced there. FromXML is a MEC coroutine that rebuilds each
 * entry, waits for its texture to load, and adds it to the global SIX2D.BancoFotos. Dispose resets
 * the bank to a single "No Photo" entry with ID 0. FiltroTexturaAplicado pairs a camera filter
 * type with a stored copy of its reflected properties.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;
using TMPro;
using UnityEngine.SceneManagement;
using MovementEffects;

/// <summary>
/// Equality and hashing use only Tipo and Visible, so two filters of the same type and visibility
/// are equal whatever their properties are.
/// </summary>
[System.Serializable]
public class FiltroTexturaAplicado : System.IEquatable<FiltroTexturaAplicado>
{
    string _PropiedadesXML;
    [SerializeField] string _Name;
    /// <summary>
    /// When _Name is empty it is rebuilt from Tipo: for example, "CameraFilterPack_Blur_Focus"
    /// becomes " _Blur_Focus" and then "  Blur Focus", with two leading spaces.
    /// </summary>
    public string Name { get { if (_Name == "") { _Name = Tipo.ToString().Replace("CameraFilterPack", " ").Replace("_", " "); } return _Name; } set { _Name = value; } }
    public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo;
    public ReflectedObjectPTW ReflectFiltro;
    ReflectedObjectPTW ReflectFiltroPropiedades;
    /// <summary>
    /// Assigning this also loads the XML into ReflectFiltroPropiedades, a separate reflected copy
    /// that AplicarPropiedades later pushes into the live ReflectFiltro.
    /// </summary>
    public string PropiedadesXML { get { return _PropiedadesXML; } set { _PropiedadesXML = value; ReflectFiltroPropiedades.FromXML_Propiedades(_PropiedadesXML); } }
    public bool Visible;
    public override int GetHashCode()
    {
        return Tipo.GetHashCode() + Visible.GetHashCode();
    }
    public bool Equals(FiltroTexturaAplicado other)
    {
        if (other == null) { return false; }
        return (this.Tipo == other.Tipo && this.Visible == other.Visible);
    }
    public override bool Equals(System.Object other)
    {
        FiltroTexturaAplicado Temp = (FiltroTexturaAplicado)other;
        return Equals(Temp);
    }

    public FiltroTexturaAplicado(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo)
    {

        // Both fields are set before PropiedadesXML is assigned below, because its setter writes
        // into ReflectFiltroPropiedades.
        _PropiedadesXML = "";
        ReflectFiltroPropiedades = new ReflectedObjectPTW();

        Visible = true;
        this.Tipo = Tipo;
        Name = Tipo.ToString().Replace("CameraFilterPack", " ").Replace("_", " ");
        Visible = true;

        // Needs SIX2D.BancoFotos and its FotosFiltrosItem to exist, since FiltroCameraHelperPTW
        // reads through that item.
        ReflectFiltro = SIX2D.BancoFotos.FiltroCameraHelperPTW.DameReflectObject(this.Tipo);
        // The stored copy starts out equal to the filter's current properties.
        PropiedadesXML = ReflectFiltro.ToXML_Propiedades().ToString();
    }
    internal void AplicarPropiedades()
    {
        // Copies the stored properties only once some property XML has been kept.
        if (PropiedadesXML != "" && ReflectFiltro != null) { ReflectFiltro.PropiedadesFromOther(ReflectFiltroPropiedades); };
    }
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("T", (int)this.Tipo, true);
        xml.CrearNodo("V", this.Visible, true);
        // "P" is taken from the live ReflectFiltro, not from the stored copy, and is empty when
        // ReflectFiltro is null.
        xml.CrearNodo("P", this.ToXML_Propiedades(), true);
        return xml.CrearNodoFinal("FTA", xml.XML);
    }

    internal StringBuilder ToXML_Propiedades()
    {
        if (ReflectFiltro != null)
        {
            return ReflectFiltro.ToXML_Propiedades();
        }
        return new StringBuilder("");
    }

    /// <summary>
    /// Writes straight into ReflectFiltro, leaving PropiedadesXML and the stored copy unchanged.
    /// </summary>
    internal void FromXML_Propiedades(string xML)
    {
        if (ReflectFiltro != null)
        {
            ReflectFiltro.FromXML_Propiedades(xML);
        }
    }
}

[Serializable]
public class BancoFotos
{
    /// <summary>
    /// The entry with ID 0 is the "No Photo" placeholder, which ToXML never writes.
    /// </summary>
    public List<TexturaEscena> Fotos = new List<TexturaEscena>();
    public List<Asset2DFotosFiltrosPTW> FotosFiltrosItems = new List<Asset2DFotosFiltrosPTW>();
    public Texture TexturaNulo;
    /// <summary>
    /// Template that DameFotosFiltros clones; FiltroCameraHelperPTW is also read from it.
    /// </summary>
    internal Asset2DFotosFiltrosPTW FotosFiltrosItem;

    public FiltrosCameraHelperPTW FiltroCameraHelperPTW { get { return FotosFiltrosItem.FiltrosCameraHelperPTW; } }

    /// <summary>
    /// Returns -1 when no photo has that ID.
    /// </summary>
    internal int DameIndexFoto(long iDFoto)
    {
        return Fotos.FindIndex(e => e.ID == iDFoto);
    }

    public TexturaEscena DameFotoPTW(int index)
    {
        return Fotos[index];
    }
    public TexturaEscena DameTexturaPTW(string Name)
    {
        return DameTexturaPTW(Name, -1, null, "");
    }
    /// <summary>
    /// Takes the first entry with that name and attaches GO for the given property. When GO is
    /// null, it only drops associations whose object is null. Nothing is added when the name is
    /// missing.
    /// </summary>
    public TexturaEscena DameTexturaPTW(string Name, long IDAsset, GameObject GO, string Propiedad)
    {
        var TMP = Fotos.Find(e => e.Name == Name);
        if (TMP != null)
        {
            TMP.AsociarGameObjectATextura(GO, IDAsset, Propiedad);
        }
        return TMP;
    }
    public TexturaEscena DameTexturaPTW(long ID, object GO, long IDAsset, string propiedad)
    {

        var TMP = Fotos.Find(e => e.ID == ID);

        if (TMP != null)
        {
            TMP.AsociarGameObjectATextura(GO, IDAsset, propiedad);
        }

        return TMP;
    }

    /// <summary>
    /// Entries without a Texture are ignored. Contains uses reference equality, because
    /// TexturaEscena does not override Equals.
    /// </summary>
    public void AddTexturaPTW(TexturaEscena Textura)
    {

        if (Textura.Textura != null)
        {

            if (Fotos.Contains(Textura) == false)
            {

                Fotos.Add(Textura);
            }
        }
    }

    /// <summary>
    /// No confundir esta funcion con las anteriores que buscan a partir de un string. Esta funcion busca la TexturaEscena que participa de la textura y
    ///si no la encuentra puede aceptar en el parametro addifnotexit añadirla a la escena.
    /// </summary>
    public TexturaEscena DameTexturaPTW(Texture Textura, GameObject GO, long IDAsset, string propiedad, bool AddifnotExit)
    {
        if (Textura == null) { return null; }
        // Matches by reference to the Texture object, not by name.
        var TMP = Fotos.Find(e => e.Textura == Textura);
        if (TMP == null && AddifnotExit == true)
        {
            // The new entry gets a generated ID, and its constructor already attaches GO as
            // "maintexture". Setting Textura fills Name from the texture's name.
            var Tmp = (new TexturaEscena(GO, IDAsset));
            Tmp.Textura = Textura;
            Fotos.Add(Tmp);
            Tmp.AsociarGameObjectATextura(GO, IDAsset, propiedad);
            TMP = Tmp;
        }
        if (TMP == null) { return null; }
        return TMP;
    }
    public TexturaEscena DameTexturaPTW(Texture Textura, bool AddifnotExit)
    {

        return DameTexturaPTW(Textura, null, -1, "", AddifnotExit);
    }
    public TexturaEscena DameTexturaPTW(Texture Textura)
    {

        return DameTexturaPTW(Textura, null, -1, "", false);
    }




    /*CALLBACKS INI--------------------------------------*/
    public Texture DameTextura(string ID, GameObject GO, string propiedad)
    {
        // Convert.ToInt64 throws FormatException on non-numeric text, and returns 0 for a null
        // string.
        return DameTextura(Convert.ToInt64(ID), GO, -1, propiedad);
    }

    public Texture DameTextura(long ID, object GO, string propiedad)
    {
        return DameTextura(ID, GO, -1, propiedad);
    }

    public Texture DameTextura(string ID, object GO, long IDAsset, string propiedad)
    {
        return DameTextura(Convert.ToInt64(ID), GO, IDAsset, propiedad);
    }

    /// <summary>
    /// Returns TexturaProcesada, so what comes back depends on Tipo: the file texture, the render
    /// texture, or null.
    /// </summary>
    public Texture DameTextura(long ID, object GO, long IDAsset, string propiedad)
    {
        var Foto = DameTexturaPTW(ID, GO, IDAsset, propiedad);
        if (Foto != null) { return Foto.TexturaProcesada; }
        return null;
    }
    /*CALLBACKS END--------------------------------------*/

    public long DameIDFoto(Texture Textura)
    {
        var Foto = DameTexturaPTW(Textura);
        if (Foto != null)
        {
            return Foto.ID;
        }
        return -1;
    }

    /// <summary>
    /// Options follow the order of Fotos, so a dropdown index equals the index used by DameFotoPTW.
    /// </summary>
    internal void CargarCombo(DropdownPTW fotos)
    {
        fotos.ClearOptions();
        List<Dropdown.OptionData> Nombres = new List<Dropdown.OptionData>();
        for (int i = 0; i < Fotos.Count; i++)
        {
            var OptionData = new Dropdown.OptionData(Fotos[i].NamePublic);
            Nombres.Add(OptionData);
        }
        fotos.AddOptions(Nombres);
    }

    public void Dispose()
    {
        int a = Fotos.Count;

        for (int b = 0; b < a; b++)
        {
            // The first entry is not disposed. After a Dispose that entry is the "No Photo" one,
            // so the shared TexturaNulo it holds is not destroyed.
            if (b != 0) { Fotos[b].Dispose(); }

        }
        Fotos.Clear();

        // The constructor generates an ID, which is then replaced by 0 so that ToXML skips this
        // entry.
        TexturaEscena foto = new TexturaEscena(null, -1);
        foto.ID = 0;
        foto.Name = "No Photo";
        foto.Textura = TexturaNulo;
        Fotos.Add(foto);

        a = FotosFiltrosItems.Count;
        for (int b = 0; b < a; b++)
        {
            // Destroys each filter panel cloned by DameFotosFiltros.
            GameObject.DestroyImmediate(FotosFiltrosItems[b].gameObject);
        }
        FotosFiltrosItems.Clear();




    }

    /// <summary>
    /// Keeps one panel per asset IDAsset. Each new clone is moved 500 units up per panel in the
    /// list, so the third one is shifted 1500 units.
    /// </summary>
    internal Asset2DFotosFiltrosPTW DameFotosFiltros(Asset2DFoto Asset2DFoto)
    {
        var temp = FotosFiltrosItems.Find(q => q.Foto.IDAsset == Asset2DFoto.IDAsset);
        if (temp != null) { return temp; }

        temp = GameObject.Instantiate(FotosFiltrosItem, FotosFiltrosItem.transform.parent);
        temp.Init();
        FotosFiltrosItems.Add(temp);
        temp.gameObject.transform.localPosition += (Vector3.up * 500 * FotosFiltrosItems.Count);

        return temp;
    }

    /// <summary>
    /// Same name search as DameTexturaPTW(string), but it attaches no object.
    /// </summary>
    public TexturaEscena DameTextura(string nombreTextura)
    {
        return Fotos.Find(e => e.Name == nombreTextura);
    }

    public StringBuilder ToXML(string FicheroXML, List<string> ElementosMultimierdaParaEliminar)
    {
        PTW_XML xml = new PTW_XML();

        List<TexturaEscena> Eliminar = new List<TexturaEscena>();

        int a = Fotos.Count;
        // FC is the count before any removal, including the ID 0 entry and the entries that are
        // not written; FromXML uses it only as the progress total.
        xml.CrearNodo("FC", Fotos.Count, true);
        for (int b = 0; b < a; b++)
        {
            if (Fotos[b].ID != 0) //El 0 es el texturaEscena que indica el no photo
            {
                // This is a plain text search, so an ID also counts as referenced when its digits
                // appear inside a longer number in FicheroXML.
                if (FicheroXML.IndexOf(Fotos[b].ID.ToString()) != -1)
                {
                    xml.XML.Append(Fotos[b].ToXML());

                }
                else
                {

                    // Only the Textura type reaches the removal below; nulo, render and video
                    // entries are kept but not written.
                    switch (Fotos[b].Tipo)
                    {
                        case TipodeTextura.nulo:
                            continue;
                        case TipodeTextura.Textura:
                            break;
                        case TipodeTextura.RenderTextura:
                            continue;
                        case TipodeTextura.VideoTextura:
                            continue;
                        default:
                            continue;

                    }
                    ElementosMultimierdaParaEliminar.Add(Fotos[b].Name);
                    Eliminar.Add(Fotos[b]);
                }



            }


        }
        // Removal runs after the scan so that the indices used in the first loop do not shift.
        a = Eliminar.Count;
        for (int b = 0; b < a; b++)
        {
            Fotos.Remove(Eliminar[b]);
        }

        return xml.CrearNodoFinal(this.GetType().Name, xml.XML);
    }
    /// <summary>
    /// Each "TextE" node is loaded in turn and waited on before the next one. Entries whose Textura
    /// is still null afterwards, such as nulo or RenderTextura, are not added.
    /// </summary>
    public IEnumerator<float> FromXML(string xml, ProgresoPTW progreso, string TextoProgreso, ProgresoPTW progreso2)
    {

        PTW_XML XML = new PTW_XML(xml);
        string TMP = XML.Nodo("FC", "", "0", true, false, false);
        progreso.Init(TextoProgreso, TMP.ToINT(), TipoBarraProgreso.division);
        // The first node is read before the loop, and each pass reads the next one.
        TMP = XML.Nodo("TextE", "", "0", true, false, false);
        while (!XML.EOF)
        {
            TexturaEscena Tmp = new TexturaEscena(null, -1);

            yield return Timing.WaitUntilDone(Timing.RunCoroutine(Tmp.FromXML(TMP, progreso2)));
            progreso.value++;
            TMP = XML.Nodo("TextE", "", "0", true, false, false);
            if (Tmp.Textura != null)
            {
                // Adds to the global bank rather than to this instance.
                SIX2D.BancoFotos.AddTexturaPTW(Tmp);
            }

        }

        yield return 0f;

    }
}

/// <summary>
/// One bank texture, either a file texture or a render texture chosen by Tipo, with its IDs, names,
/// size and the objects that use it.
/// </summary>
[Serializable]
public class TexturaEscena
{

    public long FileSize;

    int _width;
    int _height;
    /// <summary>
    /// The size is refreshed from the processed texture when there is one; otherwise the value read
    /// from XML is kept, which lets FromXML size a video render texture.
    /// </summary>
    int width { get { if (TexturaProcesada != null) { _width = TexturaProcesada.width; } return _width; } set { _width = value; } }
    int height { get { if (TexturaProcesada != null) { _height = TexturaProcesada.height; } return _height; } set { _height = value; } }


    [SerializeField] Texture _Textura;
    [SerializeField] RenderTexture _RenderTexture;

    public TipodeTextura _Tipo;
    float _RatioSize0;
    public string Name;
    [SerializeField] string _NamePublic = "";

    public string URL = "";

    public List<ObjetosAsociadosATexturas> GameObjectsAsociados = new List<ObjetosAsociadosATexturas>();

    /// <summary>
    /// Every assignment overwrites NamePublic with Name and sets Repeat wrapping on a non-null
    /// texture.
    /// </summary>
    public Texture Textura
    {
        get { return _Textura; }
        set
        {

            _Textura = value;
            if (string.IsNullOrEmpty(Name) && _Textura != null) { Name = _Textura.name; }
            if (_Textura != null) { _Textura.wrapMode = TextureWrapMode.Repeat; }
            NamePublic = Name;
        }
    }

    public Texture TexturaProcesada
    {
        get
        {
            switch (Tipo)
            {
                case TipodeTextura.nulo:
                    return null;
                case TipodeTextura.Textura:
                    return _Textura;
                case TipodeTextura.RenderTextura:
                case TipodeTextura.VideoTextura:
                    return _RenderTexture;

            }
            return null;
        }

    }
    public RenderTexture RenderTexture { get => _RenderTexture; set => _RenderTexture = value; }
    public long ID;
    public TipodeTextura Tipo { get => _Tipo; set { _Tipo = value; } }
    public bool TieneTransparencia;

    /// <summary>
    /// An empty public name falls back to Name.
    /// </summary>
    public string NamePublic { get { if (_NamePublic == "") { _NamePublic = Name; } return _NamePublic; } set => _NamePublic = value; }

    public TexturaEscena(GameObject GameObject, long IDAsset)
    {
        _TexturaEscena(GameObject, IDAsset);
    }
    public TexturaEscena(GameObject GameObject, long IDAsset, long IDFoto)
    {
        _TexturaEscena(GameObject, IDAsset, IDFoto);
    }
    public void _TexturaEscena(GameObject GameObject, long IDAsset)
    {
        _TexturaEscena(GameObject, IDAsset, -1);
    }
    /// <summary>
    /// The ID is IDFoto unless that is -1, in which case a key is generated.
    /// </summary>
    public void _TexturaEscena(GameObject GameObject, long IDAsset, long IDFoto)
    {

        if (GameObject != null)
        {
            AsociarGameObjectATextura(GameObject, IDAsset, "maintexture");
        }
        if (IDFoto != -1)
        {
            ID = IDFoto;
            return;
        }
        ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();

        xml.CrearNodo("NamePublic--T", NamePublic, true);
        xml.CrearNodo("Name--T", Name, true);
        xml.CrearNodo("ID", ID, true);
        xml.CrearNodo("URL", URL, true);
        xml.CrearNodo("T", (int)Tipo, true);
        xml.CrearNodo("FS", FileSize, true);
        xml.CrearNodo("W", width, true);
        xml.CrearNodo("H", height, true);

        return xml.CrearNodoFinal("TextE", xml.XML);
    }

    /// <summary>
    /// Fields are read in the same order ToXML writes them.
    /// </summary>
    public IEnumerator<float> FromXML(string xml, ProgresoPTW progreso)
    {
        PTW_XML XML = new PTW_XML(xml);

        NamePublic = XML.Nodo("NamePublic--T", "", "0", true, false, false);
        Name = XML.Nodo("Name--T", "", "0", true, false, false);
        ID = XML.Nodo("ID", "", "0", true, false, false).ToLong();
        URL = XML.Nodo("URL", "", "0", true, false, false);
        Tipo = (TipodeTextura)XML.Nodo("T", "", "0", true, false, false).ToINT();
        FileSize = XML.Nodo("FS", "", "0", true, false, false).ToLong();
        width = XML.Nodo("W", "", "0", true, false, false).ToINT();
        height = XML.Nodo("H", "", "0", true, false, false).ToINT();


        switch (Tipo)
        {
            case TipodeTextura.nulo:
                yield return 0;
                break;
            case TipodeTextura.Textura:
                // A URL of "0" is replaced by the multimedia directory, and the file is then
                // loaded from URL + Name.
                if (URL == "0") { URL = HelperCache.DirectorioMultimediaFull(); }

                // CargarTextura sets _Textura directly, so the Textura setter's name and wrap-mode
                // handling does not run here.
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(CargarTextura(URL + Name, progreso)));
                break;
            case TipodeTextura.RenderTextura:
                yield return 0;
                break;
            case TipodeTextura.VideoTextura:

                // The size comes from the saved W and H, with no depth buffer.
                RenderTexture = new RenderTexture(this.width, this.height, 0);
                RenderTexture.wrapMode = TextureWrapMode.Repeat;
                RenderTexture.name = Name;
                // Like a new video photo (YoutubePlayerPTW.InicializarControl), Textura is the
                // RenderTexture itself, so the photo is shown and kept in the bank.
                _Textura = RenderTexture;
                break;
            default:
                yield return 0;
                break;
        }



    }


    /// <summary>
    /// Carga una textura, el Widht e Height dan igual eso es cosa del metodo que inicia la descarga, que si que lo sabe
    /// </summary>
    public IEnumerator<float> CargarTextura(string url, ProgresoPTW progreso)
    {

        progreso.Init("Load Texture...", 100f, TipoBarraProgreso.porcentaje);
        progreso.value = 0;

        var Descarga = new HttpwebrequestPTW(url, FileSize);

        // Polls the download once per frame and copies its progress to the bar.
        while (Descarga.Finalizado() == false)
        {
            progreso.value = Descarga.progress();
            yield return 0f;

        }
        if (_Textura == null)
        {
            _Textura = new Texture2D(0, 0);
        }


        _Textura = Descarga.LoadImageIntoTexture();
    }


    /// <summary>
    /// For video entries Textura is the RenderTexture, so that is what gets destroyed.
    /// </summary>
    internal void Dispose()
    {
        if (Textura != null)
        {
            GameObject.DestroyImmediate(Textura);
        }

    }

    public void AsociarGameObjectATextura(object GameObject, long IDAsset, string Propiedad)
    {
        for (int i = 0; i < GameObjectsAsociados.Count; i++)
        {
            // Associations whose object is null are dropped first, so a call with a null object
            // only does this cleanup.
            if (GameObjectsAsociados[i].Gameobject == null) { GameObjectsAsociados.Remove(GameObjectsAsociados[i]); }

        }
        if (GameObject == null)
        {
            return;
        }


        // Objects are compared by reference, and the same object and property pair is never added
        // twice.
        if (GameObjectsAsociados.Find(e => e.Gameobject == GameObject && e.Propiedad == Propiedad) == null)
        {
            var asignacion = new ObjetosAsociadosATexturas(GameObject, IDAsset, Propiedad);
            GameObjectsAsociados.Add(asignacion);
        }


    }
    public void DesAsociarGameObjectATextura(GameObject GameObject, string Propiedad)
    {
        if (GameObject == null)
        {
            return;
        }
        // An empty property means "maintexture", the default used by the constructor; only the
        // first match is removed.
        if (Propiedad == "") { Propiedad = "maintexture"; };
        var GameObjectTmp = GameObjectsAsociados.Find(e => e.Gameobject == (object)GameObject && e.Propiedad == Propiedad);
        if (GameObjectTmp != null)
        {
            GameObjectsAsociados.Remove(GameObjectTmp);
        }
    }

    /// <summary>
    /// Tenemos que tener la certeza de que el GameObject que llama a este metodo esta en la lista tambien como visualizador en sus rendes  
    /// </summary>
    internal void SetRenderTextura(RenderTexture renderTexture)
    {
        RenderTexture = renderTexture;
    }
}
