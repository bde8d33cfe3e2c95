/*
 * Keyframe for scene lighting: an ambient occlusion amount plus indoor and outdoor ambient sky
 * intensities. Values are captured from an EnviromentAssetController through FromVoxelLand. The
 * key saves as a VOX node and is restored from it by FromXML. Interpolar blends all three floats
 * between keys.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

public class CSceneIlumination : PropiedadObjetoPTW
{
    EnviromentAssetController C;
    public float AmbienOclussionVoxelland;

    /// <summary>
    /// Initial intensities are 0.5 indoors and 1 outdoors, and FromXML passes the same numbers when
    /// reading these tags.
    /// </summary>
    public float
        AmbientSkyColorIntensity_InDoor = 0.5f,
        AmbientSkyColorIntensity_OutDoor = 1f;

    public CSceneIlumination(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.SceneIlumination;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        ((EnviromentAssetController)Asset.ControllerAsset).FromVoxelLand(this);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        X.XML = base.ToXML();
        X.CrearNodo("AO", AmbienOclussionVoxelland);
        X.CrearNodo("ASKI", AmbientSkyColorIntensity_InDoor);
        X.CrearNodo("ASKO", AmbientSkyColorIntensity_OutDoor);

        return X.CrearNodo_sinGuardar("VOX", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        X.XML = Nodo;
        base.FromXML(Nodo);
        AmbienOclussionVoxelland = X.Nodo("AO", "").ToFloat();
        // Unlike the AO read, these two reads pass a third argument that matches the field
        // initializers.
        AmbientSkyColorIntensity_InDoor = X.Nodo("ASKI", "", "0.5f").ToFloat();
        AmbientSkyColorIntensity_OutDoor = X.Nodo("ASKO", "", "1f").ToFloat();
    }

    public CSceneIlumination Clone()
    {
        // All three fields are plain float copies, so the clone shares nothing with this key.
        return new CSceneIlumination(Path)
        {
            AmbienOclussionVoxelland = AmbienOclussionVoxelland,
            AmbientSkyColorIntensity_InDoor = AmbientSkyColorIntensity_InDoor,
            AmbientSkyColorIntensity_OutDoor = AmbientSkyColorIntensity_OutDoor
        };
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CSceneIlumination To_P = (CSceneIlumination)To;
        CSceneIlumination From_P = (CSceneIlumination)From;

        CSceneIlumination P = new CSceneIlumination(Path);

        P.EsSubkeyInterpolado = true;

        float Porcentaje = 0;

        if (From != To)
        {
            float P_From = PorcentajeSegmento - this.PorcentajeSegmento;
            float P_To = To.PorcentajeSegmento - this.PorcentajeSegmento;

            // Example: this key at 0, To at 0.4, sample at 0.1 gives 0.1/0.4 = 0.25. With From
            // equal to To the fraction is 1 and To's values are copied.
            Porcentaje = P_From / P_To;
        }
        else
        {
            Porcentaje = 1;
        }

        if (From_P.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                // All three values are eased with the same fraction and TweenType. With a linear
                // tween, an outdoor intensity going from 1 to 0.2 at fraction 0.25 gives 1 +
                // (0.2-1)*0.25 = 0.8.
                P.AmbienOclussionVoxelland = From_P.AmbienOclussionVoxelland.Lerp(To_P.AmbienOclussionVoxelland, Porcentaje, TweenType);
                P.AmbientSkyColorIntensity_InDoor = From_P.AmbientSkyColorIntensity_InDoor.Lerp(To_P.AmbientSkyColorIntensity_InDoor, Porcentaje, TweenType);
                P.AmbientSkyColorIntensity_OutDoor = From_P.AmbientSkyColorIntensity_OutDoor.Lerp(To_P.AmbientSkyColorIntensity_OutDoor, Porcentaje, TweenType);
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.AmbienOclussionVoxelland = To_P.AmbienOclussionVoxelland;
                P.AmbientSkyColorIntensity_InDoor = To_P.AmbientSkyColorIntensity_InDoor;
                P.AmbientSkyColorIntensity_OutDoor = To_P.AmbientSkyColorIntensity_OutDoor;
            }
        }
        else
        {
            // Without InterPolarSubkey the lighting steps: From's values hold until the sample is
            // exactly at To.
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.AmbienOclussionVoxelland = From_P.AmbienOclussionVoxelland;
                P.AmbientSkyColorIntensity_InDoor = From_P.AmbientSkyColorIntensity_InDoor;
                P.AmbientSkyColorIntensity_OutDoor = From_P.AmbientSkyColorIntensity_OutDoor;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.AmbienOclussionVoxelland = To_P.AmbienOclussionVoxelland;
                P.AmbientSkyColorIntensity_InDoor = To_P.AmbientSkyColorIntensity_InDoor;
                P.AmbientSkyColorIntensity_OutDoor = To_P.AmbientSkyColorIntensity_OutDoor;
            }
        }

        return P;
    }
}
