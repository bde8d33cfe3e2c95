/*
 * Position panel of the property form for one or more selected assets: it shows their shared
 * position, leaving each axis empty where they differ, and moves them when the user edits the
 * vector. Edits from the vector panel go through LocalPosition_ValorModificadoEvent, which records
 * undo and calls ToPath. ToPath either writes the value to the single selected orange key or moves
 * every asset, by absolute value or by delta. Asset movement events flow back into Position.Value
 * through PosicionestoVector3Nulo. Init unhooks asset events, runs the base Init and ToForm, then
 * hooks them again.
 */
using System;


using TMPro;

using UnityEngine;
using UnityEngine.UI;


public class PositionController : PropiedadesFormularioController
{
    public Color ColorLinea = Color.red;
    public GameObject SeleccionadasKeysNaranjasPanel;
    public AnimacionesTraslacionDefaulPropiedadesFormulario AnimacionesTraslacionDefaulPropiedadesFormulario;
    public Toggle PegadoalSuelo;
    public PanelVectorController Position;

    public PTWGizmos PTWGizmosVerticesReales;
    public Material MaterialLinea;

    public FlotabilidadPropiedadesController FlotabilidadPropiedades;
    public TogglePTW TranslatewithParent;
    public TogglePTW RotatePath;
    public TextMeshProUGUI TextCaption;
    /// <summary>
    /// Set by PosicionestoVector3Nulo to the first asset's position plus its offset, then passed by
    /// ref to SetLocalPositionorPositionFromPositionController; the result is shown back in the
    /// panel.
    /// </summary>
    Vector3 Position0 ;
    /// <summary>
    /// Kind of the last non-paste edit, kept so that ToPath, which takes no parameters, knows how
    /// the value was changed.
    /// </summary>
    SpinnerModificadoType SpinnerModificadoType;

    /// <summary>
    /// Raised for the whole of ToPath; a nested call made while it is set returns at once.
    /// </summary>
    bool GuardandoPath;

    public override void Awake()
    {
        base.Awake();
        Position.ValorModificadoEvent += LocalPosition_ValorModificadoEvent;
        Position.DameValorAltoBajo += Position_DameValorAltoBajo;
        Position.BeforePaste += Position_BeforePaste;
        TranslatewithParent.ValorCambiado += TranslatewithParent_ValorCambiado;
        RotatePath.ValorCambiado += RotatePath_ValorCambiado;
        Position.Enabled_HL();
        Position.Reset += Position_Reset;
        Position.CaptionText.text = helperPTW.Traducir("World Position");
        // The gizmo helper is created here, replacing any value assigned in the inspector, and
        // draws with MaterialLinea.
        PTWGizmosVerticesReales = new PTWGizmos();
        PTWGizmosVerticesReales.lineMaterial = MaterialLinea;
    }

    private void Position_BeforePaste(out bool Cancel, GameObject AvisarA, string msgOK, string msgCancel)
    {
        // Pasting is cancelled and a confirmation box is shown when the local gizmo is on and the
        // first asset's world and local positions differ. AvisarA, msgOK and msgCancel are passed
        // on to that box.
        if (helperPTW.CintaMain_MeshEditor.LocalGizmo && Assets[0].Position != Assets[0].LocalPosition)
        {
            Cancel = true;

            HelperCache.MsgBox_Iniciar(AvisarA, helperPTW.Traducir("Paste in Local Position"), helperPTW.Traducir("You are trying paste a local position over a object that have a Parent.If you want that this object have the same position that the original, paste the global position instead. Do you want continue?"), MsgboxIcon.Question, MsgboxButtons.OK_Cancel, msgOK, msgCancel);
        }
        else
        {
            Cancel = false;
        }

    }

    private void RotatePath_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }

    private void TranslatewithParent_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }

    private void Position_DameValorAltoBajo(SpinnerModificadoType AltoBajo, int ComponenteVector, out float valor)
    {
        // Returns the highest or lowest value of one axis (0 = x, 1 = y, 2 = z) across all
        // selected assets; for any other AltoBajo the null marker stays. Example: x positions 1, 4
        // and -2 give 4 for ValorMasAlto and -2 for ValorMasBajo. With no assets the result stays
        // float.MinValue or float.MaxValue.
        valor = floatExtensions.nullvalue;
        switch (AltoBajo)
        {
            case SpinnerModificadoType.ValorMasAlto:
                float alto = float.MinValue;
                for (int i = 0, j = Assets.Length; i < j; i++)
                {
                    Vector3 beatlex = Assets[i].GetPositionOrLocalPosition();
                                  
                    if (ComponenteVector == 0 && beatlex.x > alto)
                    {
                           alto = beatlex.x;          
                    }
                    if (ComponenteVector == 1 && beatlex.y > alto)
                    {
                        alto = beatlex.y;
                    }
                    if (ComponenteVector == 2 && beatlex.z > alto)
                    {
                        alto = beatlex.z;
                    }
                }
                valor = alto;
                break;
            case SpinnerModificadoType.ValorMasBajo:
                float bajo = float.MaxValue;
                for (int i = 0, j = Assets.Length; i < j; i++)
                {
                    Vector3 beatlex = Assets[i].GetPositionOrLocalPosition();
                   
                    if (ComponenteVector == 0 && beatlex.x < bajo)
                    {
                        bajo = beatlex.x;
                    }
                    if (ComponenteVector == 1 && beatlex.y < bajo)
                    {
                        bajo = beatlex.y;
                    }
                    if (ComponenteVector == 2 && beatlex.z< bajo)
                    {
                        bajo = beatlex.z;
                    }
                }
                valor = bajo;
                break;

        }
    }

    private void Position_Reset(out Vector3 valor)
    {
        valor = Vector3.zero;
    }

    void LocalPosition_ValorModificadoEvent(Vector3 Valor, Vector3 delta, SpinnerModificadoType SpinnerModificadoType)
    {
      
        // Paste edits are ignored here: they do not store the edit kind, record undo or call
        // ToPath.
        if (SpinnerModificadoType != SpinnerModificadoType.paste)
        {
            this.SpinnerModificadoType = SpinnerModificadoType;
            int Count = Assets.Length;

            for (int i = 0; i < Count; i++)
            {

                // Undo is recorded for each asset only for spinner, single-UI and drag edits;
                // Incremento and the other kinds move without an undo entry here.
                switch (SpinnerModificadoType)
                {
                    case SpinnerModificadoType.SpinnerValue:
                    case SpinnerModificadoType.SpinnerArrows:
                    case SpinnerModificadoType.SingleUI:
                    case SpinnerModificadoType.DragUI:

                        helperPTW.CintaMain_MeshEditor.AddUndo(Assets[i].DrawPoligonPTW_Controller, false, TipoUndoMesh.Completo,true);//No me acaba de gustar el true

                        break;
                    default:
                        break;
                }

               

            }
            // ToPath runs once after the undo loop, not once per asset, because it already walks
            // the whole selection.
            ToPath();

            // In mesh-maker mode the main asset's default path is redrawn, since ToPath refreshes
            // the path bar only outside that mode.
            if (helperPTW.EditandoMeshMaker)
            {
                Asset.DrawPoligonPTW_Controller.DrawDefaultPath(true);
            }
            
           
        }
    }
    public override void ToPath()
    {
        if (GuardandoPath)
        {
            return;
        }
        GuardandoPath = true;
        try
        {

            // CreandoKey and GuardandoPath are reset after the try block, so they are cleared even
            // when an exception was caught and ignored.
            helperPTW.CreandoKey = true;

            base.ToPath();


            // With exactly one orange key selected, the value goes to that key instead of the
            // assets. Its key position and local position both take the panel value, the ground
            // flag is copied from the toggle, the assets are refreshed and the gizmo is put on the
            // key.
            if (helperPTW.KeysNaranjasSeleccionadas.Count == 1)//Objetos Estáticos en collider
            {
                helperPTW.KeysNaranjasSeleccionadas[0].key.Position = Position.Value;
                helperPTW.KeysNaranjasSeleccionadas[0].localPosition = Position.Value;
                helperPTW.KeysNaranjasSeleccionadas[0].key.PegadoalSuelo = PegadoalSuelo.isOn;

                int c = Assets.Length;


                for (int i = 0; i < c; i++)
                {
                    Assets[i].Refresh();
                }

                helperPTW.CintaMain_MeshEditor.PathBar.RefreshPath();



                helperPTW.CintaMain_MeshEditor.SeleccionarObjeto_ActiveGizmo(helperPTW.KeysNaranjasSeleccionadas[0].gameObject, true);
            }
            else
            {


                int c = Assets.Length;

                for (int i = 0; i < c; i++)
                {
                     
                    //NO quitar los delta de aquí que añaden errores a las conversiones
                    if (Position.Delta.EsExatamenteIgual(Vector3.zero, true))
                        {
                            // When the delta is exactly zero, the absolute panel value is applied
                            // and Position0 comes back by ref and is shown in the panel. For
                            // SpinnerValue, Incremento and SpinnerArrows edits the call is made a
                            // second time, starting from the Position0 that the first call
                            // returned.
                            Assets[i].SetLocalPositionorPositionFromPositionController(Position.Value, ref Position0,SpinnerModificadoType);
                        

                        //Lo aplico asi pq para usar el anterior, pierde la historia en las situacion de LocalGizmo
                        if (SpinnerModificadoType == SpinnerModificadoType.SpinnerValue || SpinnerModificadoType == SpinnerModificadoType.Incremento || SpinnerModificadoType == SpinnerModificadoType.SpinnerArrows)
                        {
                            Assets[i].SetLocalPositionorPositionFromPositionController(Position.Value, ref Position0, SpinnerModificadoType);
                        }

                            Position.Value = Position0;
                    }
                    else 
                    { 
                        // Otherwise only the delta is passed on to each asset, instead of the
                        // shared absolute value.
                        Assets[i].SetLocalPositionAddDelta_FromPositionController( Position.Delta); 
                    }

                    // RotatePath is refreshed from the toggle on every move, passing the key's
                    // current value into DameValor.
                    Assets[i].PathActivo.KeyActiva.RotatePath = RotatePath.DameValor(Assets[i].PathActivo.KeyActiva.RotatePath);


                    if (helperPTW.EditandoSix)
                        Assets[i].VerticeAmarillo2VerticeRojo();
                }

                // Outside mesh-maker mode the path bar is refreshed here; in that mode
                // LocalPosition_ValorModificadoEvent redraws the path instead.
                if (!helperPTW.EditandoMeshMaker)  helperPTW.CintaMain_MeshEditor.PathBar.RefreshPath();

            }
        }
        catch (Exception)
        {


        }
        helperPTW.CreandoKey = false;
        GuardandoPath = false;
    }//--------TOPATH


    public override void Start()
    {
        base.Start();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {


        // While helperPTW.EntradoSaliendodeSIX is set, the whole Init is skipped and the previous
        // assets and handlers stay in place.
        if (!helperPTW.EntradoSaliendodeSIX)
        {
            // Handlers are removed from the old selection before base.Init replaces Assets, and
            // added to the new one at the end, so the old assets stop notifying this form.
            AsociarEventos(false);

            base.Init(Assets, TipoPropiedad);

            // Appends the first asset's vertex total to the caption, so Assets must not be empty
            // here.
            CaptionLabel.text = CaptionLabel.text + " :: " + Assets[0].DrawPoligonPTW_Controller.UpdateVerticesTotales().ToStringSeparacion(Ologin.cultureInfo) + " vtx.";
            ToForm();


            if (Assets[0].EsAnimacionNatural)
            {
                AnimacionesTraslacionDefaulPropiedadesFormulario.Init(this);
            }
            else
            {
                AnimacionesTraslacionDefaulPropiedadesFormulario.Hide();
            }

            FlotabilidadPropiedades.Show(Assets);
          

            AsociarEventos(true);
          
            // Switches the editor to the translate gizmo, placed on the first asset when there is
            // one.
            helperPTW.CintaMain_MeshEditor.ChangeGizmo (RTEditor_V12.GizmoType.Translate, Assets != null && Assets.Length != 0 ? Assets[0] : null);
            
            helperPTW.Refresh();
        }

    }


    public override void ToForm()
    {
       
        // With no orange keys selected, the panel shows the assets' shared position and the
        // caption says whether the global or local gizmo is on. With orange keys selected, it
        // shows the first key's local position under the world caption.
        if (Assets != null && Assets.Length != 0)
        {

            if (helperPTW.KeysNaranjasSeleccionadas.Count == 0)
            {
                
                    Asset_MovidoEvent();

                    TextCaption.text = helperPTW.CintaMain_MeshEditor.GlobalGizmo.isOn ?
                        helperPTW.Traducir("World Position (Global)") :
                        helperPTW.Traducir("Relative Position (Local)");

                TogglesToForm();
                
             }
            else
            {
                Position.Value = helperPTW.KeysNaranjasSeleccionadas[0].localPosition;

                TextCaption.text = helperPTW.Traducir("World Position (Global)");
            }
            
        }

        // Assets[0] is read in the else branch only when Assets is neither null nor empty.
        if (helperPTW.SeleccionadasKeysNaranjas)
        {
            SeleccionadasKeysNaranjasPanel.SetActive(true);
            PegadoalSuelo.isOn = helperPTW.KeysNaranjasSeleccionadas[0].key.PegadoalSuelo;
            helperPTW.CintaMain_MeshEditor.TranslationGizmo_Y(!PegadoalSuelo.isOn);
        }
        else
        {
            if (Assets != null && Assets.Length != 0 && Assets[0].EsAnimacionNatural)
            {
                AnimacionesTraslacionDefaulPropiedadesFormulario.ToForm(((Asset)Assets[0]).AnimacionesPTWController.KeyAnimDefault);
            }
            SeleccionadasKeysNaranjasPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the RotatePath toggle from the first asset's key, then marks it empty if any later
    /// asset's key differs. If the first asset has no key, the comparison value is false, so any
    /// later key with RotatePath true also empties the toggle. Assets without a key are skipped.
    /// </summary>
    private void TogglesToForm()
    {
        Key Key = Assets[0].PathActivo.DameKeyExistente();
        bool active= false;
        if (Key != null)
        {
            RotatePath.ValueBool =  Key.RotatePath;
            active = Key.RotatePath;
        }

        int Cont = Assets.Length;
        for (int i = 1; i < Cont; i++)
        {
            Key = Assets[i].PathActivo.DameKeyExistente();

            if (Key != null && active != Key.RotatePath)
            {
                RotatePath.Value = TogglePTWValor.Nulo;
            }
        }
    }

    void OnEnable()
    {
        // Refreshes the shown position from the current assets whenever the component is enabled
        // with a selection.
        if (Assets != null)
        {
            Asset_MovidoEvent();
        }

    }


    public void AsociarEventos(bool value)
    {

        // Adds (value true) or removes (false) this form's move and delete handlers on every
        // asset. An exception part-way through is caught and ignored, so the assets handled before
        // it stay as they were changed.
        try
        {
            if (Assets != null)
            {
                int Count = Assets.Length;
                for (int i = 0; i < Count; i++)
                {
                    if (value)
                    {

                        Assets[i].MovidoEvent += Asset_MovidoEvent;
                        Assets[i].MoviendoEvent += Asset_MoviendoEvent;

                        Assets[i].BeforeDeleteEvent += Asset_BeforeDeleteEvent;
                    }
                    else
                    {
                        Assets[i].MovidoEvent -= Asset_MovidoEvent;
                        Assets[i].MoviendoEvent -= Asset_MoviendoEvent;
                        Assets[i].BeforeDeleteEvent -= Asset_BeforeDeleteEvent;

                    }
                }
            }
        }
        catch (Exception e)
        {

           
        }

    }


    void Asset_BeforeDeleteEvent()
    {
        // Handlers are dropped before hiding, so the deleted asset no longer calls into this form.
        AsociarEventos(false);


        Hide();

    }

    public override void Hide()
    {

        base.Hide();
    }

    public override void Disabled()
    {
        // Unhooks first, while Assets is still the array the handlers were added to.
        AsociarEventos(false);

        base.Disabled();
    }




    void Asset_MovidoEvent()
    {
        Position.Value = PosicionestoVector3Nulo();
    }

    void Asset_MoviendoEvent(Vector3 NewLocalPosition)
    {
        // During a drag the panel and the path bar follow the assets; NewLocalPosition is not
        // used, and the value is read back from the assets instead.
        Position.Value = PosicionestoVector3Nulo();

        helperPTW.CintaMain_MeshEditor.PathBar.RefreshPath();

    }

    public Vector3 PosicionestoVector3Nulo()
    {
        // Builds the vector shown in the panel: the first asset's position minus its offset, with
        // an axis set to the null marker wherever PracticamenteIgual with tolerance 0.0001 reports
        // another asset as different. Later assets are compared without subtracting their offset.
        // Example: positions (1,2,3) and (1,5,3) with zero offsets give (1, null, 3). A null array
        // or any exception gives (-1,-1,-1).
        if (Assets != null)
        {
            try
            {
                Vector3 primero = Assets[0].GetPositionOrLocalPosition() - Assets[0].OffsetPositionController;
                Position0 = Assets[0].GetPositionOrLocalPosition() + Assets[0].OffsetPositionController;

                Vector3 aDevolver = primero;

                int Count = Assets.Length;
                for (int i = 1; i < Count; i++)
                {
                    Vector3 elrest = Assets[i].GetPositionOrLocalPosition();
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
            catch (Exception e)
            {
                return Vector3.one * -1;
            }

        }
        else
        {
            return Vector3.one * -1;
        }
    }

    public override void OnPostRenderPTW()
    {
        // Each render pass draws the look-at helper for every selected asset; the base render is
        // not called here.
        if (Assets != null)
        {
            int Count = Assets.Length;
            for (int i = 0; i < Count; i++)
            {
                Assets[i].DrawLookAt();
            }
        }

    }
}
