/*
 * Holds the in-memory state of one scene: its bundles, its assets (sub-assets included), its
 * textures, its sound, song and object banks, and a root slide asset built by the constructor.
 * Texture lookups all funnel into one five-argument DameTextura, which finds a texture by name,
 * can link an asset's GameObject to it and can return a rotated copy. Bundle lookups skip bundles
 * flagged EstoyDescargado, and AddBundle keeps one bundle per IDBundle. Renombrar rewrites XML
 * text so that every key of a chosen node gets a fresh numeric key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Escena
{
    public Escena()
    {
        // The root slide gets a new empty GameObject, parented under the transform of
        // helperPTW.CintaMain, so that object must exist before any Escena is built.
        GameObject newgameObject = new GameObject();
        InfoBundleAssetStore = new AssetBundleStorePTW_Info();
        if (DiapositivaROOT == null)
        {
            DiapositivaROOT = new Asset();
        }
        //INICIALIZAR
        DiapositivaROOT.NombreAssetenEscena = "Diapositiva-22-09-1974";
        DiapositivaROOT.NombreAssetPublico = "Diapositiva-22-09-1974";
        DiapositivaROOT._GameObject = newgameObject;
        DiapositivaROOT._GameObject.transform.SetParent(helperPTW.CintaMain.transform);
        DiapositivaROOT.AssetDB.IDAssetDB = "0";
        DiapositivaROOT.AssetDB.Bundle.IDBundle = "0";
        DiapositivaROOT.AssetDB.AssetName = "Diapositiva";
        // The root is a fixed slide with asset and bundle IDs of "0", and it is marked as no
        // longer being created.
        DiapositivaROOT.InstanciarPosicionLibre = false;
        DiapositivaROOT.EsDiapositiva = true;
        DiapositivaROOT.Creandose = false;
    }

    public RecienteItem_Data RecienteItemData
    {
        get { return this._RecienteItemData; }
        // The store info is filled from the first item assigned while its IDbundle is still empty;
        // later assignments replace only the backing field and leave the store values as they
        // were.
        set
        {
            this._RecienteItemData = value;
            if (InfoBundleAssetStore.IDbundle == "")
            {
                InfoBundleAssetStore.IDbundle = _RecienteItemData.NombreFicheroSIXGuardar;
                InfoBundleAssetStore.Secret_IDPublisher = Ologin.IDUsuario;
                InfoBundleAssetStore.IDDirectory = "34";
                InfoBundleAssetStore.StoreName = _RecienteItemData.NombreSixCaption;
            }
        }
    }

    private RecienteItem_Data _RecienteItemData;  
    public bool InstanciandoAsset;
    internal float InstanciandoAssetsProgreso;
    internal int PoscargaCount;
    internal int PoscargaCargadosCount;

    internal Asset DameAsset(string nombreAssetEscena)
    {
        return null;
    }

    /// <summary>
    /// True when an asset of the scene (sub-assets are in Assets too) already has that public
    /// name (Cinta_Main.NombreObjetoValido).
    /// </summary>
    internal bool ExisteAsset_o_SubAsset(string NombreAssetPublico)
    {
        return Assets.Exists(e => e.NombreAssetPublico == NombreAssetPublico);
    }

    public void AddAsset(Asset asset, bool UpdateLayer = true)
    {
    }

    /// <summary>
    /// Works in two passes: it first reads the XML to gather every "&lt;Nodo&gt;key" whose key
    /// isn't "0", then replaces each key. StringBuilder.Replace edits the builder in place, so the
    /// caller's XML is changed as well as returned.
    /// </summary>
    public System.Text.StringBuilder Renombrar(System.Text.StringBuilder XML, String Nodo, List<string> OtrosNodosParaActualizarConElNuevoValor)
    {

        List<string> Nodos = new List<string>();
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.XML = XML;
        PTW_XML XML_KeyNodo = new PTW_XML();
        // The loop relies on PTW_XML.Nodo moving the reader forward until EOF; each key found is
        // stored with its opening tag so it can be matched as text later.
        while (!PTW_XML.EOF)
        {
            string Key = PTW_XML.Nodo(Nodo, "", "0");
            if (Key != "0")
            {
                Nodos.Add("<" + Nodo + ">" + Key);
            }
        }
        string NodoInicial;
        string NodoNuevo;
        foreach (string Nodo1 in Nodos)
        {
            NodoInicial = Nodo1;
            // Each gathered key gets its own new value from helperPTW.DameKeyNumerica.
            NodoNuevo = helperPTW.DameKeyNumerica().ToString();
            // The text "<Nodo>key<" is replaced as plain text everywhere it appears; the closing
            // "<" keeps a key from matching the start of a longer key.
            XML = XML.Replace(NodoInicial + "<", "<" + Nodo + ">" + NodoNuevo + "<");
            if (OtrosNodosParaActualizarConElNuevoValor != null)
            {
                // The same old key is also rewritten under each extra node name. For example, with
                // Nodo "ID", an extra node "Ref", key 12 and a new key 57, "<ID>12<" becomes
                // "<ID>57<" and "<Ref>12<" becomes "<Ref>57<".
                for (int i = 0; i < OtrosNodosParaActualizarConElNuevoValor.Count; i++)
                {
                    string NodoBuscado2 = NodoInicial.Replace("<" + Nodo + ">", "<" + OtrosNodosParaActualizarConElNuevoValor[i] + ">");
                    XML = XML.Replace(NodoBuscado2 + "<", "<" + OtrosNodosParaActualizarConElNuevoValor[i] + ">" + NodoNuevo + "<");
                }
            }
        }
        return XML;
    }

    public PilaLlamadas Pilallamadas = new PilaLlamadas();
    public List<Bundle> Bundles = new List<Bundle>();
    public List<Asset> Assets = new List<Asset>();
    public BancodeSonidosPTW BancodeSonidos = new BancodeSonidosPTW();
    public BancoCancionesPTW BancoCanciones = new BancoCancionesPTW();
    public BancoObjetosOBJ_PTW BancoObjetosOBJ = new BancoObjetosOBJ_PTW();
    public List<TexturaEscena> Texturas = new List<TexturaEscena>();
    internal bool EscenaCargada = false;

    public AssetBundleStorePTW_Info InfoBundleAssetStore;
    public Asset DiapositivaROOT;
    internal long DiapositivaActiva = 0;

    /// <summary>
    /// The short overloads pass "maintexture" as the property and 0 as the rotation to the full
    /// DameTextura.
    /// </summary>
    internal Texture DameTextura(string NombreTextura, Asset GameObject)
    {
        return DameTextura(NombreTextura, "maintexture", GameObject);
    }

    internal Texture DameTextura(string NombreTextura,out List<ObjetosAsociadosATexturas> GameobjectsAsociados)
    {
        return DameTextura(NombreTextura, "maintexture", null, 0, out GameobjectsAsociados);
    }

    internal Texture DameTextura(string NombreTextura, string Propiedad, out List<ObjetosAsociadosATexturas> GameobjectsAsociados)
    {
        return DameTextura(NombreTextura, Propiedad, null, 0, out GameobjectsAsociados);
    }


    internal Texture DameTextura(string NombreTextura, string Propiedad, Asset GameObject)
    {
        List<ObjetosAsociadosATexturas> list;
        return DameTextura(NombreTextura, Propiedad, GameObject, 0, out list);
    }

    /// <summary>
    /// Matches on the Unity object name of the texture, not on TexturaEscena.Name, which is the key
    /// DameTextura searches by.
    /// </summary>
    internal bool ExisteTextura(Texture Texture)
    {
        if (Texturas.Find(e => e.Textura.name == Texture.name) != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first texture whose Name matches. If an asset is given, its GameObject and
    /// IDAsset are linked to the texture under Propiedad, and the caller receives the texture's
    /// list of linked objects. A non-zero angle returns a rotated Texture2D copy rather than the
    /// stored texture. A missing name, or any exception, gives a null texture and a null list.
    /// </summary>
    internal Texture DameTextura(string NombreTextura, string Propiedad,Asset GameObject,float RotateAngle ,out List<ObjetosAsociadosATexturas> GameObjectsAsociados)
    {
        try
        {
            TexturaEscena textura = Texturas.Find(delegate (TexturaEscena e) {
                return e.Name == NombreTextura;
            });
            if (textura != null)
            {
                if (GameObject != null)
                {
                    textura.AsociarGameObjectATextura(GameObject.GameObject, GameObject.IDAsset, Propiedad);
                }
                GameObjectsAsociados = textura.GameObjectsAsociados;
                if (RotateAngle != 0)
                {
                    return textura.Textura.ToTexture2D().rotateTexture(RotateAngle);
                }
                return textura.Textura;
            }
            GameObjectsAsociados = null;
            return null;
        }
        catch (System.Exception)
        {
            GameObjectsAsociados = null;
            return null;
        }
    }

    /// <summary>
    /// Same lookup as DameAssetBundle, but a miss is logged as an error before null is returned.
    /// </summary>
    internal Bundle DameBundlebyID(string IDBundle)
    {
        Bundle Bundle = Bundles.Find(delegate (Bundle e) {
            return e.IDBundle == IDBundle && !e.EstoyDescargado;
        });
        if (Bundle != null)
        {
            return Bundle;
        }
        DebugPTW.LogError("DameBundlebyID: Bundle no encontrado: '" + IDBundle + "'");
        return null;
    }

    /// <summary>
    /// Returns true only when the bundle was added. When the ID is already present, the stored
    /// bundle is kept, and it only takes the new XMLAssetDB if its own is empty and the new one is
    /// not.
    /// </summary>
    public bool AddBundle(Bundle Bundle)
    {
        Bundle BundleExistente = Bundles.Find(delegate (Bundle e) {
            return e.IDBundle == Bundle.IDBundle;
        });
        if (BundleExistente == null)
        {
            Bundles.Add(Bundle);
            return true;
        }
        else
        {
            if (BundleExistente.XMLAssetDB == "" && Bundle.XMLAssetDB != "")
            {
                BundleExistente.XMLAssetDB = Bundle.XMLAssetDB;
            }
            Bundle=BundleExistente;
        }
        return false;
    }

    internal Asset DameAsset(long assetID, bool v)
    {
        return null;
    }

    internal void Close()
    {
    }


    internal Bundle DameAssetBundle(string IDbundle)
    {
        Bundle Bundle = Bundles.Find(delegate (Bundle e) {
            return e.IDBundle == IDbundle && !e.EstoyDescargado;
        });
        if (Bundle != null)
        {
            return Bundle;
        }
        return null;
    }
}
