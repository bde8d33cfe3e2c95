/*
 * Keeps a registry of content packs, character morphs and skin material sets, and reparents
 * registered pack objects under its own GameObject. Packs are deduplicated by their numeric
 * IDContent, morphs by reference and skins by name. Lookups go from a pack ID down to an item
 * inside that pack, or between a skin name and its numeric ID. The component has no Update of its
 * own, so morph updates and lip sync run only when their public methods are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentPackManager_Controller : MonoBehaviour
{
    public Shader Blend2Textures;
    public Texture2D IrisBase;

    public List<ContentsPackPTW_Controller> ContentsPack = new List<ContentsPackPTW_Controller>();
    public List<Morph3DPTW> Morphs3dPTW = new List<Morph3DPTW>();
    public List<MaterialesMorph> MaterialesMorph = new List<MaterialesMorph>(); //Male
    public List<MaterialesMorph> MaterialesMorph_Female = new List<MaterialesMorph>();
    public string LayerMiniaturasName = "UI";
    public float DistanceToCamera = 1f;
    /// <summary>
    /// Packs match on ContentsPackPTW.IDContent, not by reference. If a pack with that ID is
    /// already registered, the stored one is reparented and the argument is not added, so the list
    /// holds one controller per ID.
    /// </summary>
    public void AddContentPack(ContentsPackPTW_Controller ContentsPackPTW)
    {
        var esta = ContentsPack.Find(e => e.ContentsPackPTW.IDContent == ContentsPackPTW.ContentsPackPTW.IDContent);
        if (esta == null)
        {
            ContentsPack.Add(ContentsPackPTW);
            ContentsPackPTW.gameObject.transform.SetParent(gameObject.transform);
        }
        else
        {
            esta.gameObject.transform.SetParent(gameObject.transform);
        }
    }

    public void Init_AttachPoints(MORPH3D.M3DCharacterManager charMan)
    {
        for (int i = 0; i < ContentsPack.Count; i++)
        {
            ContentsPack[i].Init_AttachPoints(charMan);
        }
    }

    /// <summary>
    /// Returns the IDPielSelecionada of the first male skin whose Nombre matches, or 0 when none
    /// does. DameNombrePiel is the reverse lookup and falls back to "White".
    /// </summary>
    internal long DameIDSkin(string nombrePiel)
    {
        var esta = MaterialesMorph.Find(e => e.Nombre == nombrePiel);
        if (esta != null)
            return esta.IDPielSelecionada;

        return 0;

    }

    internal string DameNombrePiel(int iDPielSeleccionada)
    {
        var esta = MaterialesMorph.Find(e => e.IDPielSelecionada == iDPielSeleccionada);
        if (esta != null)
            return esta.Nombre;

        return "White";
    }

    /// <summary>
    /// Removal also matches by ID, so another instance with the same IDContent removes the
    /// registered one. The object is neither reparented nor destroyed.
    /// </summary>
    public void DelContentPack(ContentsPackPTW_Controller ContenstPackPTW)
    {
        var esta = ContentsPack.Find(e => e.ContentsPackPTW.IDContent == ContenstPackPTW.ContentsPackPTW.IDContent);
        if (esta != null)
            ContentsPack.Remove(esta);
    }


    internal List<ContentsPackPTW_Controller> DameContentsPacksSexo(ContentPackSex contentPackSex)
    {
        return ContentsPack.FindAll(e => e.ContentPackSex == contentPackSex);
    }
    /// <summary>
    /// Making the render texture active lets ReadPixels copy its full area into a new ARGB32
    /// texture without mipmaps, and Apply uploads the pixels.
    /// </summary>
    private Texture2D toTexture2D(RenderTexture rTex)
    {
        Texture2D myTexture = new Texture2D(rTex.width, rTex.height, TextureFormat.ARGB32, false);
        RenderTexture.active = rTex;
        myTexture.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        myTexture.Apply();
        return myTexture;
    }
    public void Start()
    {
        Init();
    }
    public void Init()
    {
   }
    internal void AddMorph3dPTW(Morph3DPTW morph3DPTW)
    {

        var esta = Morphs3dPTW.Find(e => e == morph3DPTW);
        if (esta == null)
            Morphs3dPTW.Add(morph3DPTW);
    }
    internal void DelMorph3dPTW(Morph3DPTW morph3DPTW)
    {
        Morphs3dPTW.Remove(morph3DPTW);
    }
    public void UpdateContentPackManagerController()
    {
        for (int i = 0; i < Morphs3dPTW.Count; i++)
        {
            if (Morphs3dPTW[i].enabled)
            {
                Morphs3dPTW[i].UpdateMorph();
            }
        }
    }

    public void UpdateSincronizaciondeLabios()
    {
        for (int i = 0; i < Morphs3dPTW.Count; i++)
        {
            // The && keeps AnimacionLabiosPTW from being read for disabled morphs.
            if (Morphs3dPTW[i].enabled && Morphs3dPTW[i].AnimacionLabiosPTW.SincronizacionLabial)
            {
                Morphs3dPTW[i].SincronizarLabios();
            }
        }
    }



    /// <summary>
    /// Two-level lookup: first the outer pack by its numeric ID, then the item by its string ID
    /// inside it. If the outer pack is missing, both the result and the out value are null.
    /// </summary>
    internal GameObject DameContenPack(long iDContentPadre, string iDContent, out ContenPackPTW ContenPackPTW)
    {
        var result = ContentsPack.Find(e => e.ContentsPackPTW.IDContent == iDContentPadre);
        if (result != null)
            return result.ContentsPackPTW.DameContentPack(iDContent, out ContenPackPTW);

        ContenPackPTW = null;
        return null;

    }

    /// <summary>
    /// Merges another manager's skins by name and keeps the existing entry on a clash: with local
    /// White and incoming White and Dark, only Dark is added. The source is then disabled and
    /// reparented here, and a null argument does nothing.
    /// </summary>
    public void AddSkins(ContentPackManager_Controller contentPackManager_Controller)
    {
        if (contentPackManager_Controller != null)
        {
            //skins

            for (int i = 0; i < contentPackManager_Controller.MaterialesMorph.Count; i++)
            {
                var esta = MaterialesMorph.Find(e => e.Nombre == contentPackManager_Controller.MaterialesMorph[i].Nombre);

                if (esta == null)
                {
                    MaterialesMorph.Add(contentPackManager_Controller.MaterialesMorph[i]);
                }
            }

            for (int i = 0; i < contentPackManager_Controller.MaterialesMorph_Female.Count; i++)
            {
                var esta = MaterialesMorph_Female.Find(e => e.Nombre == contentPackManager_Controller.MaterialesMorph_Female[i].Nombre);

                if (esta == null)
                {
                    MaterialesMorph_Female.Add(contentPackManager_Controller.MaterialesMorph_Female[i]);
                }
            }


            contentPackManager_Controller.enabled = false;
            contentPackManager_Controller.transform.SetParent(transform);
        }
    }
}


[System.Serializable]
public class MaterialesMorph
{
    public string Nombre = "";
    public Material Eye_1;
    public Material Body_2;
    public Material Head_3;
    public long IDPielSelecionada;
}
