/*
 * Edits the scale of one or more selected assets through a three-component vector panel and a
 * toggle that sets whether children scale too. Awake wires the panel's change, high/low and reset
 * callbacks. Init detaches the asset handlers, runs the base setup, loads the panel from the
 * assets, then reattaches the handlers and switches the gizmo to scale mode. Panel edits take undo
 * snapshots and reach ToPath, which writes the value or delta into each asset and its active
 * local-scale key. Asset scaling events flow back to the panel through PosicionestoVector3Nulo,
 * which marks components the assets disagree on with the null value.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using TMPro;
using I2.Loc;
using VacuumShaders.TextureAdjustments;
using RTEditor_V12;

public class ScaleController : PropiedadesFormularioController
{
    /// <summary>
    /// Vector panel that shows the shared scale and raises the edit events handled below; ToPath
    /// reads its Value and Delta.
    /// </summary>
    public PanelVectorController Scale;
    /// <summary>
    /// Replaced by a new instance in Awake, so an inspector assignment does not survive; used only
    /// by OnPostRenderPTW.
    /// </summary>
    public PTWGizmos PTWGizmosVerticesReales;
    public Material MaterialLinea;
    public Color ColorLinea = Color.green;
    /// <summary>
    /// Tri-state toggle that is set to TogglePTWValor.Nulo when the selected assets disagree;
    /// ToPath copies it to the assets only when it is not Nulo.
    /// </summary>
    public TogglePTW EscalarHijos;

    public override void Awake()
    {
        base.Awake();
        Scale.ValorModificadoEvent += Scale_ValorModificadoEvent;
        Scale.DameValorAltoBajo += Scale_DameValorAltoBajo;
        Scale.Enabled_HL();
        EscalarHijos.ValorCambiado += EscalarHijos_ValorCambiado;
        Scale.Reset += PanelScale_Reset;
        Scale.CaptionText.text= helperPTW.Traducir("World Scale");
        PTWGizmosVerticesReales = new PTWGizmos();
        PTWGizmosVerticesReales.lineMaterial = MaterialLinea;
    }

    private void EscalarHijos_ValorCambiado(TogglePTWValor valor,bool IsOn)
    {
        ToPath();
    }

    /// <summary>
    /// Answers the panel's request for the highest or lowest value of one component (0 = x, 1 = y,
    /// 2 = z) across the selected assets. For example, x scales of 1, 3 and 2 give 3 for
    /// ValorMasAlto and 1 for ValorMasBajo. Any other request type returns the null value.
    /// </summary>
    private void Scale_DameValorAltoBajo(SpinnerModificadoType AltoBajo, int ComponenteVector, out float valor)
    {
        valor = floatExtensions.nullvalue;
        float valor1;
        switch (AltoBajo)
        {
            case SpinnerModificadoType.ValorMasAlto:
                // Starting at float.MinValue lets the first asset always replace it; with no
                // assets the result stays float.MinValue, not the null value.
                valor1 = float.MinValue;
                for (int i = 0, loopTo = this.Assets.Length; i < loopTo; i++)
                {
                    var local = this.Assets[i].LocalorGlobalScale ;
                    if (ComponenteVector == 0 && local.x > valor1)
                    {
                        valor1 = local.x;
                    }

                    if (ComponenteVector == 1 && local.y > valor1)
                    {
                        valor1 = local.y;
                    }

                    if (ComponenteVector == 2 && local.z > valor1)
                    {
                        valor1 = local.z;
                    }
                }

                valor = valor1;
                return;

            case SpinnerModificadoType.ValorMasBajo:
                valor1 = float.MaxValue;
                for (int i = 0, loopTo1 = this.Assets.Length; i < loopTo1; i++)
                {
                    var local = this.Assets[i].LocalorGlobalScale;
                    if (ComponenteVector == 0 && local.x < valor1)
                    {
                        valor1 = local.x;
                    }

                    if (ComponenteVector == 1 && local.y < valor1)
                    {
                        valor1 = local.y;
                    }

                    if (ComponenteVector == 2 && local.z < valor1)
                    {
                        valor1 = local.z;
                    }

                }

                valor = valor1;
                break;

        }
    }

    private void PanelScale_Reset(out Vector3 VectoValor)
    {
        VectoValor = Vector3.one;
    }
     

    /// <summary>
    /// Ignores the release of the plus spinner. Pressing a spinner records an undo for each asset.
    /// Iterator, typed and slider edits record one only when every component of Valor is set;
    /// otherwise the edit is not applied and a log message is shown instead.
    /// </summary>
    private void Scale_ValorModificadoEvent(Vector3 Valor, Vector3 delta, SpinnerModificadoType SpinnerModificadoType)
    {
        if (SpinnerModificadoType != SpinnerModificadoType.ReleasedSpinnerPlus)
        {
            bool mostrarerrorMultiple = false;
            for (int i = 0, loopTo = this.Assets.Length; i < loopTo; i++)
            {
                switch (SpinnerModificadoType)
                {
                    case SpinnerModificadoType.PressedSpinnerPlus:
                    case SpinnerModificadoType.PressedSpinnerMinus:
                        // An undo snapshot is taken for each selected asset.
                        helperPTW.CintaMain_MeshEditor.AddUndo(Assets[i].DrawPoligonPTW_Controller,false, TipoUndoMesh.Completo,true);
                        break;
                    case SpinnerModificadoType.IteratorSpinnerPlus:
                    case SpinnerModificadoType.IteratorSpinnerMinus:
                    case SpinnerModificadoType.InputFieldEditValue:
                    case SpinnerModificadoType.RangeSlider_true:
                        // A null component marks an axis on which the selected assets differ (see
                        // PosicionestoVector3Nulo), so this case only raises the flag.
                        if (Vector3Extensions.EsnuloFloatAlgunComponente(Valor))
                        {
                            mostrarerrorMultiple = true;
                        }
                        else
                        {
                            helperPTW.CintaMain_MeshEditor.AddUndo(Assets[i].DrawPoligonPTW_Controller,false, TipoUndoMesh.Completo,true);
                        }

                        break;
                }
            }

            // Pressed-spinner changes never raise the flag, so they always reach ToPath.
            if (mostrarerrorMultiple == false)
            {
                ToPath();
            }
            else
            {
                helperPTW.CintaMain_MeshEditor.AddLog("Escalado Multiple no permitido!!!",TipodeLog.Normal);
            }

        }
    }


    /// <summary>
    /// Writes the panel into each selected asset. With a delta of zero (within 0.001) the absolute
    /// Value is set; otherwise the delta is added to each asset's current scale, so assets of
    /// different sizes change by the same amount. The resulting local scale is then stored in the
    /// asset's active local-scale key.
    /// </summary>
    public override void ToPath()
    {
        // Both flags are set before the base call and the loop, and cleared only after every asset
        // is written; CancelEvent belongs to the panel whose event started this call.
        helperPTW.CreandoKey = true;
        Scale.CancelEvent = true;
        base.ToPath();
        for (int i = 0, loopTo = this.Assets.Length; i < loopTo; i++)
        {
            if (Vector3Extensions.EsExatamenteIgual(Scale.Delta, Vector3.zero, true, 0.001f))
            {
                Assets[i].SetScaleFromLocalScale(Scale.Value);
            }
            else
            {
                Assets[i].SetScaleADDDelta_FromLossyScale(Scale.Delta);
            }

            if (helperPTW.EditandoSix)
            {
                Assets[i].VerticeAmarillo2VerticeRojo();
            }

            CLocalScale objCLocalScale = null;
            objCLocalScale = Assets[i].PathActivo.LocalScaleActiva;
            objCLocalScale.Value = Assets[i].GetLocalScale();
            // A Nulo toggle leaves each asset's child-scaling setting untouched. The key's setting
            // changes only outside mesh-maker editing, while the asset flag changes in both cases.
            if(EscalarHijos.isOnPTW != TogglePTWValor.Nulo)
            {
                if (!helperPTW.EditandoMeshMaker)
                {
                    objCLocalScale.EscalarHijos = EscalarHijos.isOnPTW.ToBool();
                }
                Assets[i].EscalarHijosEnabled = EscalarHijos.isOnPTW.ToBool();
            }        

        }

        Scale.CancelEvent = false;
        helperPTW.CreandoKey = false;
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Detaching before base.Init and reattaching after it keeps repeated Init calls from adding
    /// the same handlers twice. Asset_EscaladoEvent runs in between to load the panel, and the
    /// gizmo gets the first asset, or null when none is selected.
    /// </summary>
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        AsociarEventos(false);
        base.Init(Assets, TipoPropiedad);
        Asset_EscaladoEvent();
        AsociarEventos(true);
        helperPTW.CintaMain_MeshEditor.ChangeGizmo(GizmoType.SCALE,Assets != null && Assets.Length > 0 ? Assets[0] : null);
    }

    /// <summary>
    /// Adds or removes the three handlers on Path.Asset. Nothing happens when Path is null, and any
    /// exception thrown is caught and ignored.
    /// </summary>
    public void AsociarEventos(bool value)
    {
        try
        {
            if (Path != null)
            {
                if (value)
                {
                    Path.Asset.EscaladoEvent += Asset_EscaladoEvent;
                    Path.Asset.EscalandoEvent += Asset_EscalandoEvent;
                    Path.Asset.BeforeDeleteEvent += Asset_BeforeDeleteEvent;
                }
                else
                {
                    Path.Asset.EscaladoEvent -= Asset_EscaladoEvent;
                    Path.Asset.EscalandoEvent -= Asset_EscalandoEvent;
                    Path.Asset.BeforeDeleteEvent -= Asset_BeforeDeleteEvent;
                }
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Leaves the panel as it is when there are no assets.
    /// </summary>
    public override void ToForm()
    {
        if (Assets != null)
        {
            if (Assets.Length > 0)
            {
                Scale.Value = PosicionestoVector3Nulo();
            }
        }
    }

    /// <summary>
    /// Detaching before hiding stops the deleted asset from calling back into this form.
    /// </summary>
    private void Asset_BeforeDeleteEvent()
    {
        AsociarEventos(false);
        this.Hide();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Disabled()
    {
        base.Disabled();
        AsociarEventos(false);
        // With Assets cleared, PosicionestoVector3Nulo returns (-1,-1,-1) until the next Init.
        Assets = null;
    }

    //Actualizar el formulario con la escala del objeto
    private void Asset_EscaladoEvent()
    {
        Scale.Value = PosicionestoVector3Nulo();

    }
    private void Asset_EscalandoEvent()
    {
        Scale.Value = PosicionestoVector3Nulo();

    }
    /// <summary>
    /// Returns the scale shared by the selected assets. A component that differs from the first
    /// asset's by more than 0.0001 becomes the null value, so (1,2,1) and (1,3,1) give (1,null,1).
    /// It also sets the child toggle to the first asset's flag, or Nulo if any asset differs. Any
    /// null component disables plus/minus, copy/paste and high/low. Without an assets array it
    /// returns (-1,-1,-1).
    /// </summary>
    public Vector3 PosicionestoVector3Nulo()
    {
        if (Assets != null)
        {
            Vector3 result = Assets[0].LocalorGlobalScale ;
            bool EscalarHijosAux = Assets[0].EscalarHijosEnabled;
            Vector3 VectorResult = result;
            this.EscalarHijos.Value = Assets[0].EscalarHijosEnabled.TogglePTW();

            // Index 0 is compared with itself, which never changes the result.
            for (int i = 0, loopTo = Assets.Length; i < loopTo - 0; i++)
            {
                var local = Assets[i].LocalorGlobalScale;
                if (!result.x.PracticamenteIgual(local.x, 0.0001f))
                {
                    VectorResult.x = floatExtensions.nullvalue;
                }

                if (!result.y.PracticamenteIgual(local.y, 0.0001f))
                {
                    VectorResult.y = floatExtensions.nullvalue;
                }

                if (!result.z.PracticamenteIgual(local.z, 0.0001f))
                {
                    VectorResult.z = floatExtensions.nullvalue;
                }

                if(EscalarHijosAux != Assets[i].EscalarHijosEnabled)
                {
                    this.EscalarHijos.Value = TogglePTWValor.Nulo;
                }
            }

            var EsNuloResult = Vector3Extensions.EsnuloFloatAlgunComponente(VectorResult);
            Scale.DisablePlusMinus(EsNuloResult);
            Scale.DisableCopyPaste(EsNuloResult);
            Scale.DisableHL(EsNuloResult);
            return VectorResult;
        }
        else
        {
            return Vector3.one * -1;
        }
    }


    /// <summary>
    /// Draws a ColorLinea line from the asset's pivot vertex to its scale point on each render
    /// pass. SetColor comes before SetPass(0), so the pass is activated with the colour already
    /// set.
    /// </summary>
    public override void OnPostRenderPTW()
    {
        base.OnPostRenderPTW();
        if (Asset != null)
        {
            PTWGizmosVerticesReales.lineMaterial.SetColor("_Color", ColorLinea);
            PTWGizmosVerticesReales.lineMaterial.SetPass(0);
            var ini = Asset.VerticePivot.position;
            var final = Asset.ScaleTransformada.position;
            PTWGizmosVerticesReales.DrawLine(ini, final, ColorLinea);
        }
    }
}
