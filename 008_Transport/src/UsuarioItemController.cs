/*
 * Shows one user as a scroller row: SetData fills the name text and the profile photo from a
 * Usuario and records the row's data index, which the user list uses for selection.
 */
using System;
using EnhancedUI.EnhancedScroller;
using PorralCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UsuarioItemController : EnhancedScrollerCellView
{
    public SelectedDelegate selected;


    public ProfileIconController ProfileIcon;

    public TextMeshProUGUI Nombreusuario;

    public Usuario Usuario;







    private CentroNotificacionesController Padre;

    private RectTransform MyRect;

    /// <summary>
    /// Cached on first use, and GetComponentInChildren checks this GameObject first, so this is
    /// normally the row's own height.
    /// </summary>
    public float Alto
    {
        get
        {
            if (MyRect == null)
            {
                MyRect = gameObject.GetComponentInChildren<RectTransform>(true);
            }
            return MyRect.rect.height;
        }

    }


    public int DataIndex
    {
        get;
        set;
    }

    /// <summary>
    /// Read by CentroUsuariosController to decide whether to attach its VerSIXs handler to this
    /// row's icon.
    /// </summary>
    public bool VerSixsAsociado
    {
        get
        {
            return ProfileIcon.VerSixsAsociado;
        }

    }

    private void SelectedChanged(bool selected)
    {

    }

    public void OnSelected()
    {
        if (this.selected != null)
        {
            this.selected(this);
        }
    }


    public void SetData(int dataIndex, Usuario data, CentroUsuariosController Padre)
    {


        this.Init(data, Padre, dataIndex);
        this.DataIndex = dataIndex;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Any exception while filling the row is logged with its stack trace and not rethrown, so
    /// SetData still activates the row.
    /// </summary>
    private void Init(Usuario data, CentroUsuariosController padre, int dataIndex)
    {
        try
        {


            Nombreusuario.text = data.NombreUsuarioyPublico;
            Usuario = data;
            ProfileIcon.CargarFoto(data.ProfileIconData);

        }
        catch (Exception ex)
        {
            DebugPTW.logError("Erroe en UsuarioItemController.init: " + ex.StackTrace);
        }
    }


}
