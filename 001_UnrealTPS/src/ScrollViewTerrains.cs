/*
 * Lists one image toggle button per land type of the voxeland. The button ID equals both the land
 * type's index and the button's index in Botones, and the handlers index Botones directly with it.
 * A click normally selects or deselects that land type in the VoxelandController, switching off
 * the others unless Left Shift is held. While Material1 or Material2 is on, clicks and
 * UpdateTierrasSwap instead fill that swap slot, and SwapMaterials_click asks the controller to
 * exchange the two chosen materials.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Voxeland5;

public class ScrollViewTerrains : MonoBehaviour
{
    public OpcionesTierraController OpcionesTierra;
    public BotonImagen BotonItem;
    public GameObject Content;
    public Toggle Material1;
    public Toggle Material2;
    private VoxelandController VoxelandController;
    private List<BotonImagen> Botones = new List<BotonImagen>();

    private bool CancelEvent;

    /// <summary>
    /// -1 means the slot has not been filled; SwapMaterials_click does nothing until both slots
    /// hold an ID.
    /// </summary>
    private int ID_Material1 = -1;
    private int ID_Material2 = -1;

    public void Init(VoxelandController VoxelandController)
    {
        for (int i = 0, max = VoxelandController.voxeland.landTypes.array.Length; i < max; i++)
        {
            // Buttons made by an earlier call (Init runs each time the editor is shown) are kept, so
            // none is made twice.
            if (i >= Botones.Count)
            {
                GameObject go = Instantiate(BotonItem.gameObject, Content.transform);
                var TMP = go.GetComponentInChildren<BotonImagen>(true);
                go.gameObject.SetActive(true);
            
                TMP.Init(EnviromentPTW.DameTexturaEnviromentIcon(i), VoxelandController.voxeland.landTypes.array[i].name, i);
                TMP.ClickEvent += TMP_ClickEvent;
                TMP.ClickPricipal += TMP_ClickPricipal;
                TMP.SeleccionadaTierraSwap += SeleccionadaTierraSwap;
                TMP.ClickOpcionesEvent += TMP_ClickOpcionesEvent;
                // The button is added first, so SetTierraPrincipal's bounds check finds it.
                Botones.Add(TMP);
            }
            // Marks the controller's main land type. SetTierraPrincipal sets CancelEvent, so this
            // does not report back through TMP_ClickPricipal.
            if(i== EnviromentPTW.EnviromentPTW_Controller.TierraPricipal)
            {
                SetTierraPrincipal(i);
            }
        }
        CancelEvent = true;
        // Needs at least one land type. The first button is toggled on with CancelEvent set, so no
        // selection reaches the controller.
        Botones[0].Toggle.isOn = true;
        this.VoxelandController = VoxelandController;
        CancelEvent = false;
    }
    private void TMP_ClickOpcionesEvent(string nombre, int ID, int probabilidad)
    {
        var x=VoxelandController.voxeland.landTypes.array[ID];
        OpcionesTierra.Show(x, VoxelandController.voxeland);
    }
    public void SetTierraPrincipal(int id)
    {
        if (id < Botones.Count)
        {
            CancelEvent =true;
            Botones[id].Principal.isOn = true;
            CancelEvent =false;
        }
    }

    private void TMP_ClickPricipal(string nombre, int ID, int probabilidad)
    {
        if (CancelEvent) return;
        VoxelandController.TierraPricipalClick(ID, probabilidad);
    }
    public void Reinit()
    {
        for (int i = 0, max = Botones.Count; i < max; i++)
        {
            if (Botones[i].Toggle.isOn)
            {
                TMP_ClickEvent(Botones[i].Nombre.text, Botones[i].ID, (int)Botones[i].Probabilidad.value);
            }
        }
    }

    private void TMP_ClickEvent(string nombre, int ID, int Probabilidad)
    {
        if (CancelEvent) return;
        
        // In swap mode, the clicked land type fills the active slot and both slot toggles are
        // switched off. This button's toggle is then inverted with CancelEvent set, and the method
        // returns before anything is selected or deselected in the controller.
        if (Material1.isOn || Material2.isOn)
        {
            SeleccionadaTierraSwap( nombre,  ID,  Probabilidad);
            CancelEvent = true;

            Botones[ID].Toggle.isOn = !Botones[ID].Toggle.isOn;

            CancelEvent = false;

            return;
        }

        CancelEvent = true;
        if (!Input.GetKey(KeyCode.LeftShift))
        {
            for (int i = 0, max = Botones.Count; i < max; i++)
            {
                // The comparison uses the list index, which matches ID because buttons are created
                // in land-type order.
                if (i != ID && Botones[i].Toggle.isOn)
                {
                    VoxelandController.DesSeleccionarTierra(Botones[i].ID);
                    Botones[i].Toggle.isOn = false;
                }
            }
        }
        if (Botones[ID].Toggle.isOn)
            VoxelandController.SeleccionarTierra(ID,Probabilidad);
        else
            VoxelandController.DesSeleccionarTierra(ID);
        CancelEvent = false;
    }


    public void SeleccionadaTierraSwap( string nombre, int ID, int Probabilidad)
    {
        SeleccionarTierra(ID,true);
    }

    public void UpdateTierrasSwap(CoordDir aimcoord)
    {
        if (Material1.isOn || Material2.isOn)
        {
            // Reads the voxel at the aimed coordinate through a 1 by 1 by 1 matrix and takes its
            // byte as the land-type ID. The slot toggles stay on unless the right mouse button
            // went down this frame.
            var aim = new Matrix3<byte>(aimcoord.x, aimcoord.y, aimcoord.z, 1, 1, 1, null);
            EnviromentPTW.EnviromentPTW_Controller.Voxeland.data.FillMatrix(aim);
            if (aim.count > 0)
            {
                SeleccionarTierra(aim.array[0], Input.GetMouseButtonDown(1));
            }
            DebugPTW.Log("matrix");
        }
    }
    public void SeleccionarTierra(int ID,bool CancelSelect)
    {
        // Material1 takes priority; in every other case, including when neither toggle is on, slot
        // 2 is written.
        if (Material1.isOn)
        {
            Material1.GetComponentInChildren<RawImage>().texture = EnviromentPTW.DameTexturaEnviromentIcon(ID);
            ID_Material1 = ID;
        }
        else
        {
            Material2.GetComponentInChildren<RawImage>().texture = EnviromentPTW.DameTexturaEnviromentIcon(ID);
            ID_Material2 = ID;
        }
        if (CancelSelect)
        {
            Material1.isOn = false;
            Material2.isOn = false;
        }
    }

    public void SwapMaterials_click()
    {
        if (ID_Material1 != -1 && ID_Material2 != -1)
        {
            this.VoxelandController.IntercambiarMaterialesClick(ID_Material1, ID_Material2);
        }
    }
}
