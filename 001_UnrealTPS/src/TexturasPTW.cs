using UnityEngine;
using UnityEngine.UI;

#if false // second copy of TexturasPTW; TexturasPTW is built from 005_EnhancedScrollerDemos/src/DisolversPTW.cs
/// <summary>
/// Holds the texture and transition state of one screen object.
/// </summary>
public class TexturasPTW
{

    public Texture _Textura;
    long Frame;
    Texture _TexturaFrom;
    public Texture _TexturaTo;
    public float PorcentajeSUBsegmento;
    string _NombreTextura;
    bool EsRenderTexture = false;

    internal EaseType TweenType;
    public TransicionFotosPTW Transicion = new TransicionFotosPTW();

    /// <summary>
    /// Textura que queremos es la del fichero cuando no hay
    /// repoducción de video o renders texture
    /// </summary>
    public Texture Textura
    {
        get
        {
            if (_Textura == null && EsRenderTexture == true)
            {
                // Render textures are looked up again by name from the bank, because they may not
                // exist while the object is being loaded.
                _Textura = SIX2D.Canvas2D.BancoFotos.DameTextura(NombreTextura, null, -1, "");

            }
            return _Textura;
        }
        // Throws NullReferenceException on null because it reads the name.
        set { _Textura = value; NombreTextura = _Textura.name; }
    }
    public Texture TexturaFrom { get => _TexturaFrom; set => _TexturaFrom = value; }
    public Texture TexturaTo { get => _TexturaTo; set => _TexturaTo = value; }
    public string NombreTextura
    {
        get { return _NombreTextura; }
        set
        {
            _NombreTextura = value;

            // A name containing "RenderTexture", in any case, marks the texture as a render
            // texture, so Textura re-fetches it when it is empty.
            EsRenderTexture = value == null || value.IndexOf("RenderTexture", 0, System.StringComparison.InvariantCultureIgnoreCase) == -1 ? (false) : (true);
        }
    }
    public bool Transiciones = true;
    float Intensidad = 8f;


    public TexturasPTW(GameObject GameObject, bool CargandoFromXML)
    {

    }



    public void AddTextura(Texture2D Textura)
    {
        this.Textura = Textura;

    }


    public void AplicarTextura(Texture2D Textura, int MaterialNumero)
    {
    }
}

#endif
[System.Serializable]
public class ObjetosAsociadosATexturas
{
    public object Gameobject;
    public long IDAsset;
    public string Propiedad = "maintexture";
    public ObjetosAsociadosATexturas(object GameOject, long IDAsset, string Propiedad)
    {
        // IDAsset is not stored; it keeps its default of 0.
        this.Gameobject = GameOject;
        this.Propiedad = Propiedad;
    }
    public ObjetosAsociadosATexturas(object GameOject, long IDAsset)
    {
        this.Gameobject = GameOject;

        Propiedad = "maintexture";
    }
}
