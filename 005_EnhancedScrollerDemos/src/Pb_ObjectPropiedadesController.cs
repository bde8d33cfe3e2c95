/*
 * Drives the property panel that sets a ProBuilder object's role: normal, trigger, portal to
 * another asset, portal to a share link, or world edge. ToForm copies the pb_ObjectController's
 * values into the dropdown, toggles and sub-panels. ToPath writes the form back into the active
 * path's PbObject_Propiedad and then calls ToForm again. The Cargando flag is raised around both,
 * so change events fired while the form is being filled do not write back. Share links are first
 * parsed locally and then checked by an HTTP request whose callbacks show or hide the OK marker.
 */
using System;
using UnityEngine;
using PorralCore ;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class Pb_ObjectPropiedadesController : PropiedadesFormularioController
{
    PorralCore.HTTPPTW HTTPShareLink;
    public Dropdown TipoPb_Object ;
    public GameObject WorldEdgePanel;
    public GameObject AdvertenciaConvexMesh;

    public GameObject PanelPortalObject;
    public GameObject PanelPortalSIX;
    public GameObject GotoObjectButton;
    public TMP_InputField GotoObject;
    public TMP_InputField ShareLink;
    public GameObject ShareLinkOK;
    
    public UVSObjetoEnteroController UVsObjetoEntero;
    public pb_ObjectController Controller;
    public Toggle SiempreVisible;
    public Toggle SiempreVisible1;
    public Toggle IDAyVuelta;
    public Toggle ViewPortalEffect;
    public Toggle ViewPortalEffect1;
    public Toggle VerOtroLado;

    public override void Awake()
    {
        base.Awake();
        // The whole-object UV controller is looked up once, inactive children included, because
        // ToPath toggles its Tapartodo cover for triggers.
        UVsObjetoEntero = HelperCache.ReferenciasExternas.UVsObjetoEntero.GetComponentInChildren<UVSObjetoEnteroController>(true);
    }
   
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        // Only the first asset's controller feeds the form, even when several assets are selected.
        Controller = Assets[0].DameController<pb_ObjectController>();
        ToForm();
    }
      public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones, float porcentaje)
    {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        // This overload also reads the controller from Assets[0], so base.Init must leave at least
        // one asset there.
        Controller = Assets[0].DameController<pb_ObjectController>();
        ToForm();
    }

    public override void Show()
    {
        base.Show();
        gameObject.SetActive(true);
    }
    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
    }

    public override void ToForm()
    {
        try
        {
            // Re-entry guard: a ToForm started while Cargando is set returns without touching the
            // UI. ToPath clears the flag before it calls ToForm, so its own refresh still runs.
            if (Cargando) return;
            base.ToForm();
            // All four type panels are hidden first, so the switch below shows only the one that
            // matches the current type.
            PanelPortalObject.SetActive(false);
            AdvertenciaConvexMesh.SetActive(false);
            PanelPortalSIX.SetActive(false);
            WorldEdgePanel.SetActive(false);

            // Raised after base.ToForm, so the dropdown and toggle assignments below, which fire
            // their change events, reach TipoPb_Object_Change and ToPath only to be ignored.
            Cargando = true;

            // The dropdown index is the enum's integer value, so the option order must match the
            // order of TipoPbObject.
            TipoPb_Object.value = (int)Controller.Tipo; 

            switch (Controller.Tipo)
            {                
                case TipoPbObject.Triger:
                    AdvertenciaConvexMesh.SetActive(true);
                    break;
                case TipoPbObject.PortalObject:
                    PanelPortalObject.SetActive(true);
                    // An id of -1 means no destination. Otherwise the asset is looked up; if it is
                    // gone, a translated missing warning replaces the name and the go-to button is
                    // hidden.
                    if ( Controller.IDAssetGoto != -1)
                    {
                        Asset Asset = helperPTW.CintaMain_MeshEditor.DameAsset( Controller.IDAssetGoto );
                        if (Asset != null)
                        {
                            GotoObject.text = Asset.NombreAssetPublico;
                            GotoObjectButton.SetActive(true);  
                        }
                        else
                        {
                            GotoObject.text = helperPTW.Traducir("Missing Object!!!!");
                            GotoObjectButton.SetActive(false);
                        }                                                
                    }
                    else
                    {
                        GotoObject.text = "";
                        GotoObjectButton.SetActive(false);
                    }

                    IDAyVuelta.isOn = Controller.IDAyVuelta;
                    ViewPortalEffect.isOn = Controller.ViewPortalEffect;
                    // The effect and always-visible toggles each exist twice, and both copies get
                    // the same value; ToPath later reads the pair whose SiempreVisible copy is
                    // active in the hierarchy.
                    ViewPortalEffect1.isOn = Controller.ViewPortalEffect;
                    SiempreVisible.isOn = Controller.SiempreVisible;
                    SiempreVisible1.isOn = Controller.SiempreVisible;
                    VerOtroLado.isOn = Controller.VerOtroLado;

                    // The always-visible and other-side options are shown only while the portal
                    // effect toggle is on.
                    SiempreVisible.gameObject.SetActive(ViewPortalEffect.isOn);
                    SiempreVisible1.gameObject.SetActive(ViewPortalEffect1.isOn);
                    VerOtroLado.gameObject.SetActive(ViewPortalEffect.isOn);
                    break;
               case TipoPbObject.PortaltoSIX:
                    PanelPortalSIX.SetActive(true);
                    ShareLink.text = Controller.ShareLink;
                    // Setting the text does not validate the link; CheckShareLink runs the local
                    // parse and the server request.
                    CheckShareLink();
                    break;
                case TipoPbObject.WorldEdge:
                    WorldEdgePanel.SetActive(true);
                    break;
            }
        }
        catch (Exception)
        {

        }
        // Cleared outside the try, so a failure while filling the form cannot leave the guard
        // raised.
        Cargando = false;
    }

    public void PasteShareLink_Click()
    {        
        // The controller is updated as well as the text box, because ToPath copies
        // Controller.ShareLink, not the field text.
        Controller.ShareLink = helperPTW.ShareLinkLiteCopied;
        ShareLink.text = helperPTW.ShareLinkLiteCopied;
        // ToPath saves the link to the property and then refreshes the form, which checks it.
        ToPath();
    }

    void CheckShareLink()
    {
         // The OK marker starts hidden and only the success callback shows it, so an empty link or
         // a failed check leaves it off.
         ShareLinkOK.SetActive(false);
         if (Controller.ShareLink!="")
        {            
            // An unparseable link shows an error box and sends no request.
            if (!ArgumentosSIX.CargarArgumentos(Controller.ShareLink))
            {
                HelperCache.MsgBox_Iniciar (null, "ShareLink Error", helperPTW.Traducir("This is not a valid ShareLink, try with a valid ShareLink!!"), MsgboxIcon.openinbrowser, MsgboxButtons.OK, "", "");
                ShareLinkOK.SetActive(false);
                return;
            }
            
            if (HTTPShareLink != null) HTTPShareLink.Dispose();
            var Peticion = new HTTPPTW( helperPTW.ServidorURL + "/formularios/account/social/DameSIXInfo.aspx");
            // The parsed user id and item id are sent joined by '#'. ArgumentosSIX is cleared once
            // the request is sent, and the callbacks use only the reply.
            Peticion.AddField("code", ArgumentosSIX.IDusuario + "#" + ArgumentosSIX.IDSix1);
            Peticion.Send(true, RecienteItemdataOK, RecienteItemdataError);
            ArgumentosSIX.Clear(); 
        }
    }


    void RecienteItemdataError(string result, HTTPPTW HTTPPTW)
    {
        // On a connection error the marker is hidden and the text box is emptied, while
        // Controller.ShareLink keeps its value.
        HelperCache.MsgBox_Iniciar (null, "ShareLink Error", helperPTW.Traducir("Error to connect SIX3D Server "), MsgboxIcon.openinbrowser, MsgboxButtons.OK,"","");
        ShareLinkOK.SetActive(false);
        ShareLink.text = "";
    }

    void RecienteItemdataOK(string result, HTTPPTW HTTPPTW)
    {  
        // The reply is '#'-separated and only its first field is checked. For example, "OK#x"
        // shows the marker; any other first field shows the invalid-link box and empties the text
        // box.
        var data = result.Split("#");
        if (data[0]=="OK")
        {
            ShareLinkOK.SetActive(true);
        }
        else
        {
            HelperCache.MsgBox_Iniciar (null, "ShareLink Error", helperPTW.Traducir("This is not a valid ShareLink, try with a valid ShareLink!!"), MsgboxIcon.openinbrowser, MsgboxButtons.OK,"","");
            ShareLinkOK.SetActive(false);
            ShareLink.text = "";
        }      
    }

    public void GotoObjectButton_Click()
    {
        // With no destination (-1) the button does nothing; a deleted destination only changes the
        // text to the missing warning.
        if ( Controller.IDAssetGoto != -1)
        {
            Asset Asset = helperPTW.CintaMain_MeshEditor.DameAsset( Controller.IDAssetGoto );

            if (Asset != null)
            {
                helperPTW.CintaMain_MeshEditor.EnContrarObjeto(Asset.DrawPoligonPTW_Controller);
            }
            else   
            {
                GotoObject.text = helperPTW.Traducir("Missing Object!!!!");
            }                                                
        }        
    }

    public void SelectGotoObject_Click()
    {
        DebugPTW. Log( helperPTW.Traducir("Select a go to object from the Scene"));
        // Picking is handed to the mesh editor along with this object and the name of the
        // receiving method below, which gets the picked object.
        helperPTW.CintaMain_MeshEditor.SeleccionarDelaEscena(this.gameObject, nameof(ObjetoSeleccionadoFromEscene_MSG),false);
    }

    public void ObjetoSeleccionadoFromEscene_MSG(object Objeto)
    {
        // A null object leaves the destination unchanged. Otherwise the object is cast to
        // DrawPoligonPTW_Controller, and its IDAsset becomes the go-to id.
        if ( Objeto != null )
        {
            DrawPoligonPTW_Controller DrawPoligonPTW_Controller = (DrawPoligonPTW_Controller)Objeto;
            Controller.IDAssetGoto = DrawPoligonPTW_Controller.IDAsset;           
            ToPath();
            ToForm();
        }
    }
   
    
    public override void ToPath()
    {     
        try
        {
            // Same guard as ToForm: changes fired while the form is being filled return here.
            if (Cargando) return;
            Cargando = true;
            base.ToPath();
            // With no selected assets the environment asset is used, so the code below always has
            // an Assets[0].
            if (Assets == null) Assets = new Asset[] { helperPTW.CintaMain_MeshEditor.DrawpoligonoEnviroment.Asset };           
            // Values go into the active sub key of the pb_Oject property on the active path, not
            // straight into the controller; pb_ObjectController.AplicarTo is what copies such a
            // property into a controller.
            var Propiedad = (PbObject_Propiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.pb_Oject);
                Propiedad.Tipo = (TipoPbObject)TipoPb_Object.value;
                Propiedad.IDAssetGoto = Controller.IDAssetGoto;
                Propiedad.ShareLink = Controller.ShareLink;
                // Only one toggle of each pair is visible at a time, so the pair whose
                // SiempreVisible is active in the hierarchy supplies the values.
                if (SiempreVisible.gameObject.activeInHierarchy)
                {
                    Propiedad.SiempreVisible = SiempreVisible.isOn;
                    Propiedad.ViewPortalEffect = ViewPortalEffect.isOn;
                }
                else
                {
                    Propiedad.SiempreVisible = SiempreVisible1.isOn;
                    Propiedad.ViewPortalEffect = ViewPortalEffect1.isOn;
                }
                Propiedad.IDAyVuelta = IDAyVuelta.isOn;                
                Propiedad.VerOtroLado = VerOtroLado.isOn;
                

            // The UV panel's Tapartodo cover is shown only for triggers.
            UVsObjetoEntero.Tapartodo.SetActive(Propiedad.Tipo == TipoPbObject.Triger);
            helperPTW.Refresh();
            helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.UpdateIconos();
            // Vertex and face editing options are enabled or disabled again from the first asset's
            // controller after the type change.
            helperPTW.CintaMain_MeshEditor.PanelTipoSelector.HabilitarOpciones(Assets[0].DrawPoligonPTW_Controller.EditableVerticesyCaras);
 
        }
        catch(Exception e)
        {
            // Errors are logged and not rethrown, so the guard reset and the ToForm refresh below
            // still run.
            DebugPTW.LogError("Error en Topath pb_objectpropiedadesController: "  + e.Message);
        }
        Cargando = false;
        ToForm();
    }

    public void TipoPb_Object_Change()
    {
        // Dropdown change handler, ignored while ToForm is setting the value.
        if (Cargando == false) ToPath();
    }
}
