/*
 * Keeps a pixel copy of an iris texture, tints it with a chosen colour and stamps the result into
 * the main texture of a renderer's first material. The constructor fills IrisBase and
 * IrisResultado once; SustituirIRIS then recomputes IrisResultado from IrisBase on each call, so
 * repeated tints do not compound. Both textures must be CPU-readable for GetPixel and SetPixels32
 * to work.
 */
using UnityEngine;

[System.Serializable]
public class IrisMorphPTW
{
    public Color32[] IrisBase;
    public Color32[] IrisResultado;
    public Texture2D IrisBaseTextura;

    public IrisMorphPTW(Texture2D IrisBase)
    {
        IrisBaseTextura = IrisBase;
        this.IrisBase = CrearIrisBase();
    }

    public Color32[] CrearIrisBase()
    {
        var TotalPixels = IrisBaseTextura.width * IrisBaseTextura.height;
        IrisBase = new Color32[TotalPixels];
        IrisResultado= new Color32[TotalPixels];
        var Index = 0;
        // Pixels are stored row by row, y outer and x inner, matching Unity's row
        // order for SetPixels32.
        for (var a = 0; a < IrisBaseTextura.height; a++)
        {
            for (var i = 0; i < IrisBaseTextura.width; i++)
            {
                IrisBase[Index] = IrisBaseTextura.GetPixel( i, a);
                IrisResultado[Index] = IrisBase[Index];
                Index++;
            }
        }

        return IrisBase;
    }

    private Color32[] UpdateIrisColor(Color32 IrisColor)
    {
        var Index = 0;
        // The loop order differs from CrearIrisBase, but each index from 0 to width*height-1 is
        // tinted from the same index of the base, so the result is the same either way.
        for (var i = 0; i < IrisBaseTextura.width; i++)
        {
            for (var a = 0; a < IrisBaseTextura.height; a++)
            {
                // Brightens the base by 100 before tinting, e.g. colour 128 on base 100 gives
                // 128*200/255 = 100; results over 255 are clamped before the cast.
                IrisResultado[Index].r = (byte)Mathf.Min(255, (IrisColor.r * (IrisBase[Index].r + 100) )/ 255);
                IrisResultado[Index].g = (byte)Mathf.Min(255, (IrisColor.g * (IrisBase[Index].g + 100)) / 255);
                IrisResultado[Index].b = (byte)Mathf.Min(255, (IrisColor.b * (IrisBase[Index].b + 100)) / 255);
                IrisResultado[Index].a = IrisBase[Index].a;

                Index ++;
            }
        }
        return IrisResultado;
    }
    public void SustituirIRIS( SkinnedMeshRenderer M3DMale_LOD0, Color32 IrisColor )
    {
        // Pure white is treated as no tint and leaves the texture untouched; PropiedadMorph starts
        // its IrisColor at this value.
        if (IrisColor.r == 255 &&IrisColor.g == 255 &&IrisColor.b == 255)
        {
            return;
        }
        UpdateIrisColor(IrisColor);
        Texture2D tex = (Texture2D)M3DMale_LOD0.materials[0].mainTexture;
        if (tex != null)  // Ensure there is a texture assigned before trying to change it.
        {
            // The same tinted block is written at two fixed offsets, then Apply uploads the
            // changes to the GPU.
            tex.SetPixels32(523, 14,  IrisBaseTextura.width, IrisBaseTextura.height, IrisResultado);
            tex.SetPixels32(629, 14,  IrisBaseTextura.width, IrisBaseTextura.height, IrisResultado);
            tex.Apply();
            
            M3DMale_LOD0.materials[0].mainTexture = tex;
        }
        else
        {
            Debug.LogError("SkinnedMeshRenderer sin Material: comprobar que el prefab tiene asociado los materiales a un material fisico");
        }
    }
}
