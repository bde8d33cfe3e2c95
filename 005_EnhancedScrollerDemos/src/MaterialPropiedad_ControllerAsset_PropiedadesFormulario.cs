/*
 * Drives the material panel for a set of assets. Init takes the material controller of the first
 * asset, fills a dropdown with its materials and opens the editor on the selected one. ToPath
 * writes that controller's active property, with the shared flag from the toggle, into the
 * material sub-key of every asset, and can apply it to each game object. Turning the shared toggle
 * on asks for confirmation through a message box whose answer calls ChangeShared_OK or
 * ChangeShared_KO by name. Cancel and Cargando keep programmatic updates from re-triggering the
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dropdown = UnityEngine.UI.Dropdown;

public class MaterialPropiedad_ControllerAsset_PropiedadesFormulario : PropiedadesFormularioController
{
    public MaterialPropiedad_ControllerAsset ControllerAsset;
    public MaterialEditorController MaterialEditor;
    public MaterialItemData MaterialEditando;
    public Dropdown Materiales;
    public Toggle SharedMaterial;
    public override void Awake()
    {
        if (!Iniciado)
        {
            base.Awake();

    
        }
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        MaterialEditando = null;
        ControllerAsset = Assets[0].DameController<MaterialPropiedad_ControllerAsset>();
        CargarCombo();
        // Marks the property dirty so that the following ToForm actually refreshes the form.
        ControllerAsset.PropertyDirty = true;
        ToForm();
    }


    void CargarCombo()
    {
        // With a dissolver active, the dropdown is left as it was and no material is opened.
        MaterialEditor.MaterialesNoCompatiblesDisolver = HelperCache.DisolverActivo;
        if (MaterialEditor.MaterialesNoCompatiblesDisolver)
        {
            return;
        }

        List<OptionDataPTW> lst = new List<OptionDataPTW>();
        Materiales.options.Clear();
        // Re-reads the renderers first, so the list reflects the asset's current materials.
        ControllerAsset.FromAsset();
        int count = ControllerAsset.PropiedadActiva.Materiales.Material.Count;
        if (count == 0)
        {
            MaterialEditor.MaterialesNoCompatibles = true;
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                OptionDataPTW tmp = new OptionDataPTW(ControllerAsset.PropiedadActiva.Materiales.Material[i].Name, ControllerAsset.PropiedadActiva.Materiales.Material[i].IDMaterial);
                lst.Add(tmp);
            }
            Materiales.AddOptions((from e in lst
                                   where e is Dropdown.OptionData
                                   select e as Dropdown.OptionData).ToList<Dropdown.OptionData>());
            // Selecting index 0 is followed by an explicit Materiales_Change, since assigning the
            // value the dropdown already holds does not raise its change event.
            Materiales.value = 0;
            Materiales_Change();
            MaterialEditor.MaterialesNoCompatibles = false;
        }
    }

    public void Materiales_Change()
    {
        if (!Cancel)
        {
            // The option is cast back to OptionDataPTW to read its value, which is looked up as
            // the material together with the current shared flag.
            var idmaterilItemData = (OptionDataPTW)Materiales.options[Materiales.value];
            MaterialEditando = ControllerAsset.PropiedadActiva.Materiales.DameMaterial(idmaterilItemData.value, ControllerAsset.PropiedadActiva.Materiales.SharedMaterial);
            MaterialEditor.Init(this, MaterialEditando);
        }
    }

    
    public void ChangeMaterialFromInstanceToShared_Click()
    {
        if (!Cancel)
        {
            if (SharedMaterial.isOn)
            {
                
                HelperCache.MsgBox_Iniciar(false, "", gameObject, "Change Material Status", "Warning!!! if Change to \'Apply to All Scene Material\', all elements withs this materials can be change, this action can\'t be revert!!!. Do you want continue?", MsgboxIcon.WarningOption, MsgboxButtons.Yes_No, "ChangeShared_OK", "ChangeShared_KO");
               
            }
            else
            {
                ToPath(true);
            }
        }
        
    }

    public void ChangeShared_OK()
    {
        ToPath(true);
    }

    public void ChangeShared_KO()
    {
        // Cancel is raised while the toggle is reset, so handlers that check it, such as the click
        // handler, do nothing.
        Cancel = true;
        SharedMaterial.isOn = false;
        Cancel = false;
        
    }
    public override void ToForm()
    {
        if (!Cancel && ControllerAsset.PropertyDirty)
        {
            Cancel = true;
            base.ToForm();
            var propActiva = ControllerAsset.PropiedadActiva;            
            SharedMaterial.isOn = ControllerAsset.PropiedadActiva.Materiales.SharedMaterial;
            ControllerAsset.PropertyDirty = false;
            Cancel = false;
        }
    }

    public override void ToPath(bool Refresh)
    {
        
        // Cargando blocks nested calls. It is reset after the catch, so an exception is logged and
        // does not leave ToPath blocked.
        if (Cargando) { return; }
        Cargando = true;
        
        base.ToPath();

        try
        {
        
            HelperCache.CambiadoMaterialAsset = true;
            FromToPath = true;

                int count = Assets.Length;
                for (int i = 0; i < count; i++)
                {
                    ControllerAsset.PropiedadActiva.Materiales.SharedMaterial = SharedMaterial.isOn;
                    MaterialPropiedad Propiedad = DameSubkeyActiva(Assets[i]);
                    // Every asset gets a copy of the first asset's controller property, marked
                    // dirty; with Refresh it is also applied to that asset's game object.
                    ControllerAsset.PropiedadActiva.CopyPropiedadTo(Propiedad);
                    Propiedad.isDirty = true;
                
                    if (Refresh)
                    Propiedad.AplicarTo(Assets[i].GameObject);
                    helperPTW.Refresh();
                }

        }

        catch (System.Exception ex)
        {
   
            Debug.LogError( "Error en ToPath: " + ex.StackTrace);
        }
        Cargando = false;
        FromToPath = false;
    }

    public MaterialPropiedad DameSubkeyActiva(AssetBase Asset)
    {
        MaterialPropiedad Prop;
            
        if (helperPTW.EditandoMeshMaker)
        {
            Prop = (MaterialPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.MaterialAsset);
          
        }
        else
        {
            Prop = (MaterialPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.MaterialAsset);
           
        }

        return Prop;
    }
}
