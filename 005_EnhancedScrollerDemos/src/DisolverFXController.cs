/*
 * Applies a DisolverFX property to an asset's mesh. The enable and invert flags live in the mesh's
 * PropiedadesAssetMesh, and the shader is switched through the DrawPoligonPTW_Controller.
 * AplicarTo does nothing when the incoming property equals the last one applied, which is kept as
 * a clone in anterior.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DisolverFXController : ControllerAssets {
    public DrawPoligonPTW_Controller Controller;


    public bool invert {
        get {
            return Controller.AssetMesh.PropiedadesAssetMesh.InvertDisolverFX;
        }
        set {
            Controller.AssetMesh.PropiedadesAssetMesh.InvertDisolverFX = value;
        }
    }
    public bool enabled {
        get { return Controller.AssetMesh.PropiedadesAssetMesh.EnableDisolverFX;

        }
        set { Controller.AssetMesh.PropiedadesAssetMesh.EnableDisolverFX =value; }
    }

    internal void FromAsset(DisolverFX disolverFX) {
        // The controller is looked up from the property's path when not yet set; this lookup goes
        // through AssetMesh, whereas AplicarTo's goes through DrawPoligonPTW_Controller.
        if (Controller.IsNull())
            Controller = disolverFX.Path.Asset.AssetMesh.Controller;
        // Copies the mesh's current flags into the property, the opposite direction from
        // AplicarTo.
        disolverFX.enabled = enabled;
        disolverFX.invert = invert;
    }

    public DisolverFX anterior = new DisolverFX(null, false, null);
    public override void AplicarTo(PropiedadObjetoPTW Prop) {
        if (Controller.IsNull())
            Controller = Prop.Path.Asset.DrawPoligonPTW_Controller;

        DisolverFX Intensity = (DisolverFX)Prop;
        if (!Intensity.Esigual(anterior)) {
            base.AplicarTo(Intensity);
            // The clone is stored before the flags change, so a repeat of the same property is
            // skipped next time.
            anterior = Intensity.Clone();
            invert = Intensity.invert;
            enabled = Intensity.enabled;
            Controller.ActivarShaderDisolve(Intensity);
        }
    }
}
