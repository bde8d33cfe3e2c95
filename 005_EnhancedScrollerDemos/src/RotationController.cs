/*
 * Rotation panel of the property form: it shows the Euler rotation shared by the selected assets,
 * leaving differing axes empty, and applies edits to all of them. Edits from the vector panel
 * record undo, then ToPath writes the rotation to each asset through SetRotationFromRotation and
 * copies the LadoLittle toggle onto each returned local-rotation record. Rotation events from the
 * path's asset refresh the panel through PosicionestoVector3Nulo. In mesh-maker mode the edit is
 * bracketed by AntesdeModificarTransformadaMeshMaker and DespuesModificarTransformadaMeshMaker
 * calls on the main asset.
 */
using PorralCore;
using System;
using TMPro;
using UnityEngine;

public class RotationController : PropiedadesFormularioController {
    public Color ColorLinea = Color.green;
    public PanelVectorController Rotation;
    public PTWGizmos PTWGizmosVerticesReales;
    public Material MaterialLinea;
    public TogglePTW LadoLittle;
    bool CancelRotadoEvent = true;
    public override void Awake()
    {
        base.Awake();
        Rotation.ValorModificadoEvent += LocalPosition_ValorModificadoEvent;
        Rotation.Reset += Rotation_Reset;
        Rotation.CaptionText.text = helperPTW.Traducir("Local Rotation");
        // The gizmo helper is created here, replacing any inspector value, and draws with
        // MaterialLinea.
        PTWGizmosVerticesReales = new PTWGizmos();
        PTWGizmosVerticesReales.lineMaterial = MaterialLinea;

        LadoLittle.ValorCambiado += LadoLittle_ValorCambiado;
    }

    private void Rotation_Reset(out Vector3 VectoValor)
    {
        // Besides zeroing the value, a reset switches to the rotate gizmo on the first asset and
        // zeroes the gizmo's own Euler angles so it matches.
        VectoValor = Vector3.zero;
        helperPTW.CintaMain_MeshEditor.ChangeGizmo(RTEditor_V12.GizmoType.Rotate, Assets != null && Assets.Length != 0 ? Assets[0] : null);
        helperPTW.CintaMain_MeshEditor.EditorGizmoSystem.ActiveGizmo.transformPTW.eulerAngles = Vector3.zero;
    }

    void LocalPosition_ValorModificadoEvent(Vector3 Valor, Vector3 Delta, SpinnerModificadoType SpinnerModificadoType)
    {
        // Paste edits are ignored: no undo is recorded and ToPath is not called.
        if (SpinnerModificadoType != SpinnerModificadoType.paste)
        {
           
            int Count = Assets.Length;

            for (int i = 0; i < Count; i++)
            {

                switch (SpinnerModificadoType)
                {
                    case SpinnerModificadoType.SpinnerValue:
                    case SpinnerModificadoType.SpinnerArrows:
                    case SpinnerModificadoType.SingleUI:
                    case SpinnerModificadoType.Incremento:
                    case SpinnerModificadoType.DragUI:

                        // Records undo for each selected asset; unlike the
                        // position panel, Incremento is included.
                        helperPTW.CintaMain_MeshEditor.AddUndo(Assets[i].DrawPoligonPTW_Controller, false, TipoUndoMesh.Completo, true);//No me acaba de gustar el true
                        break;
                    default:
                        break;
                }



            }

            // AntesdeModificarTransformadaMeshMaker runs for every non-paste edit, but its paired
            // call and the path redraw happen only in mesh-maker mode.
            Asset.AntesdeModificarTransformadaMeshMaker();
            ToPath();

            if (helperPTW.EditandoMeshMaker)
            {
                Asset.DespuesModificarTransformadaMeshMaker(true);
                Asset.DrawPoligonPTW_Controller.DrawDefaultPath(true);
            }


        }
    }

    public override void ToPath() {

        helperPTW.CreandoKey = true;
        // CancelEvent on the vector panel and CreandoKey on the helper stay raised while the
        // rotation is written, and both are lowered at the end.
        Rotation.CancelEvent = true;

        base.ToPath();

        {
            
            int c = Assets.Length;
            for (int i = 0; i < c; i++)
            {
               // Every asset gets the same panel rotation, in local or global space according to
               // the local-gizmo setting. When a local-rotation record comes back, its LadoLittle
               // is taken from the toggle, with the current value passed to DameValor.
               CLocalRotation local = Assets[i].SetRotationFromRotation(Rotation.Value, helperPTW.CintaMain_MeshEditor.LocalGizmo);
                if (local != null)
                {
                    local.LadoLittle = LadoLittle.DameValor(local.LadoLittle);
                }

            }
        }
        helperPTW.Refresh();
        helperPTW.CintaMain_MeshEditor.PathBar.RefreshPath();
        Rotation.CancelEvent = false;
        helperPTW.CreandoKey = false;
    } //--------TOPATH


    public override void Start()
    {
        base.Start();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        // Handlers are taken off the path's asset before base.Init and put back after ToForm;
        // unlike the position form, they are attached only to Path.Asset, not to every selected
        // asset.
        AsociarEventos(false);

        base.Init(Assets, TipoPropiedad);

        ToForm();

        AsociarEventos(true);
        helperPTW.CintaMain_MeshEditor.ChangeGizmo(RTEditor_V12.GizmoType.Rotate, Assets != null && Assets.Length != 0 ? Assets[0] : null);
       
    }


    public override void ToForm()
    {
        if (Assets != null)
        {
            Asset_RotadoEvent();

            int Count = Assets.Length;

            // The LadoLittle toggle is shown only outside mesh-maker mode and when the first asset
            // has an active local rotation. It starts from the first asset's flag and becomes
            // empty as soon as one asset differs or has no local rotation; otherwise it is cleared
            // and hidden.
            if (!helperPTW.EditandoMeshMaker &&
                Assets[0].PathActivo.LocalRotationActiva != null)
            {
                bool active = Assets[0].PathActivo.LocalRotationActiva.LadoLittle;
                LadoLittle.ValueBool = active;
                for (int i = 0; i < Count; i++)
                {
                    CLocalRotation rotPAth = Assets[i].PathActivo.LocalRotationActiva;
                    if (rotPAth != null)
                    {
                        if (active != rotPAth.LadoLittle)
                        {
                            LadoLittle.Value = TogglePTWValor.Nulo;
                            break;
                        }
                    }
                    else if (rotPAth == null)
                    {
                        LadoLittle.Value = TogglePTWValor.Nulo;
                        break;
                    }
                }
                LadoLittle.gameObject.SetActive(true);
            }
            else
            {
                LadoLittle.Value = TogglePTWValor.Nulo;
                LadoLittle.gameObject.SetActive(false);
            }
          
        }
    }

    private void LadoLittle_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }

    public void AsociarEventos(bool value)
    {

        try
        {
            // Only Path.Asset is subscribed or unsubscribed, and any exception is caught and
            // ignored.
            if (Path != null)
            {
                if (value)
                {
                    Path.Asset.RotadoEvent += Asset_RotadoEvent;
                    Path.Asset.RotandoEvent += Asset_RotandoEvent;
                    Path.Asset.BeforeDeleteEvent += Asset_BeforeDeleteEvent;
                }
                else
                {
                    Path.Asset.RotadoEvent -= Asset_RotadoEvent;
                    Path.Asset.RotandoEvent -= Asset_RotandoEvent;
                    Path.Asset.BeforeDeleteEvent -= Asset_BeforeDeleteEvent;
                }
            }
        }
        catch (Exception e)
        {
           
        }

    }


    void Asset_BeforeDeleteEvent()
    {
        AsociarEventos(false);
        Hide();

    }

    public override void Hide()
    {
        
        base.Hide();
    }

    public override void Disabled()
    {
        base.Disabled();
        // Here the base runs first and the handlers are removed afterwards, the reverse of the
        // position form's order.
        AsociarEventos(false);
    }
    void Asset_RotadoEvent()
    {
        Rotation.Value = PosicionestoVector3Nulo();
        

    }
    void Asset_RotandoEvent()
    {
        Rotation.Value = PosicionestoVector3Nulo();
    }


    public Vector3 ValorEnPantalla(Vector3 ValueE)
    {

        // When LadoLittle.DameValor(true) returns true, any axis exactly equal to 359.99 is shown
        // as 0, while other values pass through. Example: (359.99, 90, 0) becomes (0, 90, 0), but
        // 359.98 is kept.
        if (LadoLittle.DameValor(true))
        {
            return new Vector3(ValueE.x == 359.99f ? 0 : ValueE.x, ValueE.y == 359.99f ? 0 : ValueE.y, ValueE.z == 359.99f ? 0 : ValueE.z);
        }
        else
        {
            return ValueE;
        }
    }

    public Vector3 PosicionestoVector3Nulo()
    {
        // Same merge as the position form: the first asset's rotation, with an axis set to the
        // null marker wherever PracticamenteIgual with tolerance 0.0001 reports another asset as
        // different. Both sides pass through ValorEnPantalla first. Example: (0,90,0) and (0,45,0)
        // give (0, null, 0). A null array gives (-1,-1,-1).
        if (Assets != null)           
        {
                Vector3 primero = ValorEnPantalla(Assets[0].LocalorGlobalEulerRotation);
                Vector3 aDevolver = primero;

                int Count = Assets.Length;
                for (int i = 1; i < Count; i++)
                {
                Vector3 elrest = ValorEnPantalla(Assets[i].LocalorGlobalEulerRotation);
                    if (!primero.x.PracticamenteIgual(elrest.x, 0.0001f))
                    {
                        aDevolver.x = floatExtensions.nullvalue;
                    }

                    if (!primero.y.PracticamenteIgual(elrest.y, 0.0001f))
                    {
                        aDevolver.y = floatExtensions.nullvalue;
                    }

                    if (!primero.z.PracticamenteIgual(elrest.z, 0.0001f))
                    {
                        aDevolver.z = floatExtensions.nullvalue;
                    }
                }
                return aDevolver;
            

        }
        else
        {
            return Vector3.one * -1;
        }
    }

    public override void OnPostRenderPTW()
    {
        base.OnPostRenderPTW();

        // Draws a line in ColorLinea from the asset's VerticePivot0 to its PositionTransformada;
        // for game-folder meshes both ends are the pivot, so the line has zero length.
        if (Asset != null)
        {

            PTWGizmosVerticesReales.lineMaterial.SetColor("_Color", ColorLinea);
            PTWGizmosVerticesReales.lineMaterial.SetPass(0);

            Vector3 huesped = Asset.VerticePivot0.position;

            Vector3 priceble;
            if (((Asset)Asset).AssetMesh.IsGameFolder)
            {
                priceble = huesped;
            }
            else
            {
                priceble = Asset.PositionTransformada.position;
            }
            PTWGizmosVerticesReales.DrawLine(huesped, priceble, ColorLinea, 1);
        }

    }
}
