/*
 * Wraps a HorizonMaster so UI code can read and change its displacement and its four texture
 * layers. Start refreshes the master and keeps the material whose shader is the Horizon
 * displacement one, which GetTextura reads later. The setters only change HorizonMaster
 * properties; nothing shows until UpdateMaterial or Refresh runs. ToXML and FromXML round-trip the
 * enabled flag, the displacement and its offset, and each layer's texture id, tint and tiling.
 * FromXML calls UpdateMaterial once, at the end.
 */
using Horizon;
using System.Text;
using UnityEngine;

public class HorizonController : MonoBehaviour
{
    public HorizonMaster Horizon1;
    public Material ObjectsMaterial;
    /// <summary>
    /// The getter uses activeInHierarchy, so it reads false when a parent is inactive even if the
    /// master itself is active.
    /// </summary>
    public bool Activo
    {
        get
        {
            return Horizon1.gameObject.activeInHierarchy;
        }
        set
        {
            Horizon1.gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// Holds one land texture index per layer, with -1 meaning none has been set. Its four slots
    /// fix the layer count used by LayersToXML and LayersFromXML.
    /// </summary>
    public int[] IDTextures = new int[] { -1, -1, -1, -1 };
    public void Start()
    {
        Horizon1.UpdateHorizonMaster();
        for (int i = 0; i < Horizon1.hMats.Count; i++)
        {
            if (Horizon1.hMats[i].shader.name == "Horizon[ON]/Horizon[ON] Displacement")
            {
                ObjectsMaterial = Horizon1.hMats[i];
                return;
            }
        }
    }
    public void SetTexura(int LayerIndex, int VoxellandLandIndex)
    {
        int i = LayerIndex;
        // An index of -1 leaves the stored id and the layer's diffuse and normal textures
        // unchanged.
        if (VoxellandLandIndex != -1)
        {
            IDTextures[i] = VoxellandLandIndex;
            Horizon1.hSetLayerProps[i].hTexLayerDiff = EnviromentPTW.DameTexturaEnviroment(VoxellandLandIndex);
            Horizon1.hSetLayerProps[i].hTexLayerNM = EnviromentPTW.DameTexturaNormalEnviroment(VoxellandLandIndex);
        }

    }

    internal Vector2 GetTilingLayer(int layerIndex)
    {
        int i = layerIndex;
        return new Vector2(Horizon1.hSetLayerProps[i].hSetLayerScaleOffset.x, Horizon1.hSetLayerProps[i].hSetLayerScaleOffset.y);
    }
    internal Color GetTinColorLayer(int layerIndex)
    {
        int i = layerIndex;
        return Horizon1.hSetLayerProps[i].hColLayerTint;
    }
    internal void SetTinColorLayer(int layerIndex, Color Color)
    {
        int i = layerIndex;
        Horizon1.hSetLayerProps[i].hColLayerTint = Color;
    }
    internal void SetTilingLayer(int layerIndex, Vector2 vector2)
    {
        int i = layerIndex;

        // Only x and y of the layer's scale-offset vector are written; z and w stay as they are.
        Horizon1.hSetLayerProps[i].hSetLayerScaleOffset.x = vector2.x;
        Horizon1.hSetLayerProps[i].hSetLayerScaleOffset.y = vector2.y;
    }

    /// <summary>
    /// Actualiza finalmente el material del Horizon, para que aplique los cambios...
    /// </summary>
    public void Refresh()
    {
        UpdateMaterial();
    }

    internal void UpdateMaterial()
    {
        Horizon1.hSetLockMask = true;
        Horizon1.UpdateMaterials();
    }

    public Texture GetTextura(int LayerIndex)
    {
        // Layers 0 to 3 map to the base color map and the three blend color maps of the material
        // found in Start; any other index returns null.
        switch (LayerIndex)
        {
            case 0:
                return ObjectsMaterial.GetTexture("_BaseColormap");
            case 1:
                return ObjectsMaterial.GetTexture("_BlendColorMap1");
            case 2:
                return ObjectsMaterial.GetTexture("_BlendColormap2");
            case 3:
                return ObjectsMaterial.GetTexture("_BlendColormap3");
            default:
                break;
        }
        return null;
    }

    public void SetDisplacement(float displacementAmount)
    {
        Horizon1.hSetDispHeight = displacementAmount;
    }
    public float GetDisplacement()
    {
        return Horizon1.hSetDispHeight;
    }

    public Vector2 GetOffsetDisplacement()
    {
        // The displacement offset is kept in z and w of the mask scale-offset vector.
        return new Vector2(Horizon1.hSetMaskScaleOffset.z, Horizon1.hSetMaskScaleOffset.w);
    }
    public void SetOffsetDisplacement(Vector2 offset)
    {
        Horizon1.hSetMaskScaleOffset.z = offset.x;
        Horizon1.hSetMaskScaleOffset.w = offset.y;
    }
    public StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.CrearNodo("Enabled", Activo, true);
        P.CrearNodo("Displacement", GetDisplacement(), true);
        P.CrearNodo("OffsetDisplacement", GetOffsetDisplacement(), true);
        P.CrearNodo("Layers", LayersToXML(), true);

        return P.CrearNodoFinal("Horizon", P.XML);
    }
    public StringBuilder LayersToXML()
    {
        StringBuilder XML = new StringBuilder("");
        int Count = IDTextures.Length;
        for (int i = 0; i < Count; i++)
        {
            PTW_XML P = new PTW_XML();
            P.CrearNodo("IDTexture", IDTextures[i], true);
            P.CrearNodo("TinColorLayer", GetTinColorLayer(i), true);
            P.CrearNodo("TilingLayer", GetTilingLayer(i), true);
            XML.Append(P.CrearNodoFinal("Layer", P.XML));
        }
        return XML;
    }
    public void FromXML(string xml)
    {

        PTW_XML P = new PTW_XML(xml);
        Activo = P.Nodo("Enabled").ToBool();
        SetDisplacement(P.Nodo("Displacement").ToFloat());
        SetOffsetDisplacement(P.Nodo("OffsetDisplacement").toVector2());
        LayersFromXML(P.Nodo("Layers"));
        UpdateMaterial();
    }
    public void LayersFromXML(string xml)
    {
        PTW_XML P = new PTW_XML(xml);
        // The first Layer node is read before the loop. Each pass then reads that layer's fields
        // in order and moves on to the next Layer, until the reader reports EOF. IDTextures has
        // four slots, so at most four layers are expected.
        string R = P.Nodo("Layer");
        int Indice = 0;

        while (!P.EOF)
        {
            IDTextures[Indice] = P.Nodo("IDTexture").ToINT();
            // SetTexura skips the texture lookup when the saved id is -1.
            SetTexura(Indice, IDTextures[Indice]);
            SetTinColorLayer(Indice, P.Nodo("TinColorLayer").ToColor());
            SetTilingLayer(Indice, P.Nodo("TilingLayer").toVector2());
            R = P.Nodo("Layer");
            Indice += 1;
        }
    }
}
