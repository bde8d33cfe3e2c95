/*
 * Hosts the create-account and password-recovery forms and switches between them, either from
 * buttons or from values passed to ShowFromURL. CrearUsuarioController.Hide calls Cerrar_Click,
 * which hides this panel or, with CloseasQuit set, quits the application.
 */
using System;
using SolvotoCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelCuentasSixController : MonoBehaviour
{

    public bool CloseEnabled;
    public bool CloseasQuit;
    public GameObject GameObjectHide;
    internal GameObject GameObjectShow;
    public GameObject Close;
    public CrearUsuarioController CrearUsuario;
    public RecuperarPasswordController RecuperarPassWord;
    private void Awake()
    {
    }
    public void Cerrar_Click()
    {
        if (!CloseasQuit)
        {
            if (CloseEnabled)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            Application.Quit();
        }
    }
    public void PanelICO_Show(bool ShowExtraButtons)
    {
        PanelICO_Show(ShowExtraButtons, false);
    }
    public void PanelICO_Show(bool ShowExtraButtons, bool CloseasQuit)
    {
    }
    private void PanelLogueado_LogueoOK()
    {
    }
    public void Show(bool CloseEneabled)
    {
        CloseEnabled = CloseEneabled;
        gameObject.SetActive(true);
    }
    public void QuitarMaterialaImagenes()
    {
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ShowCrearCuenta()
    {
        // Showing one form always hides the other.
        Show(true);
        CrearUsuario.Show(this);
        RecuperarPassWord.Hide();
    }
    public void ShowRecuperarContraseña()
    {
        Show(true);
        CrearUsuario.Hide();
        // The recovery form opens with an empty email.
        RecuperarPassWord.Show("", this);
    }
    /// <summary>
    /// The close button is hidden for link-driven entries; value is compared in lower case, so
    /// "CrearCuenta" opens the sign-up form, and an unmatched value opens neither form.
    /// </summary>
    internal void ShowFromURL(string value, string email, string Idico, string importe, string IDicoPadre, string Nombre, string Pais)
    {

        Close.gameObject.SetActive(false);
        switch (value.ToLower())
        {
            case "crearcuenta":
                CrearUsuario.ShowFormULR(email, Idico, importe, IDicoPadre, Nombre, Pais, this);
                break;
            case "recuperarpass":
                RecuperarPassWord.Show(email, this);
                break;
        }
    }
}
