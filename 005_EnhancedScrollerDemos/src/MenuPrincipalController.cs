/*
 * Runs a main menu panel that slides in and out from the left. Hide and Show use LeanTween to move
 * its anchoredPosition.x between 0 and minus the panel width. Most buttons hide the panel and then
 * pass the action to CintaMain_MeshEditor. The account options panel is created once and then
 * reused, and avatar loading subscribes to the MetaversoController load events for each request
 * and removes them when a result arrives. Awake must run first, because it stores the
 * RectTransform that the position logic needs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

public class MenuPrincipalController : MonoBehaviour
{
    public CintaMain_MeshEditor CintaMain_Mesh;
    public GameObject PreferenciasUsuarioItem;
    PreferenciasUsuarioController PreferenciasUsuario;
    public float TiempoHide=1;
    public LeanTweenType HideTween=LeanTweenType.linear;
    public List<GameObject> ItemsTodos=new List<GameObject>();
    public List<GameObject> ItemsSix=new List<GameObject>();
    public Transform CanvasTop;
    public Button SaveAs;

    /// <summary>
    /// Hidden state comes only from position, so the panel counts as hidden once x drops below
    /// zero. With a zero-width rect, x never goes below zero, so it never counts as hidden.
    /// </summary>
    bool Oculto { 
        get {
            return RectTransform.anchoredPosition.x<.0f;
        } 
    }

    /// <summary>
    /// Set to true on every tween frame by UpdateHide and cleared by FinShow and FinHide. While it
    /// is true, Hide and Show return early.
    /// </summary>
    bool MostrandoOcultando=false;
    RectTransform RectTransform;
    public void Hide()
    {
        if(Oculto ||MostrandoOcultando) {
            return;
        }
        MostrandoOcultando=false;
        // Cancelling any running tween first stops two tweens from fighting over the position.
        // Going from 0 to 1 moves x from 0 to minus the width.
        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, UpdateHide, 0, 1, TiempoHide).setEase(HideTween).setOnComplete(FinHide);
    }
    public void Show()
    {
        if(!Oculto||MostrandoOcultando) {
            return;
        }
        MostrandoOcultando=false;
        gameObject.SetActive(true);

        // While MeshMaker editing is on, every item is shown. Otherwise only items that are also
        // in ItemsSix are shown.
        if(helperPTW.EditandoMeshMaker) {
            for(int i = 0, a=ItemsTodos.Count;i<a;++i) {
                ItemsTodos[i].SetActive(true);
            }
        } else {
            for(int i = 0,a=ItemsTodos.Count;i<a;++i) {
                if(!ItemsSix.Contains(ItemsTodos[i])) {
                    ItemsTodos[i].SetActive(false);
                } else {
                    ItemsTodos[i].SetActive(true);
                }
            }
        }
        // These fixed slots override the loop above, so ItemsTodos needs at least nine entries or
        // this throws.
        ItemsTodos[0].SetActive(ArgumentosSIX.CrearNuevaEscena);
        ItemsTodos[1].SetActive(ArgumentosSIX.CargarEscena);

        ItemsTodos[8].SetActive(!ArgumentosSIX.LoginasGuest);


        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, UpdateHide, 1,0, TiempoHide).setEase(HideTween).setOnComplete(FinShow);


        // Save As is disabled while the scene is still new.
        SaveAs.interactable=!helperPTW.escenaMM.NuevaEscena;
    }
    void FinShow()
    {
        MostrandoOcultando=false;
    }

   
    public void ShowHide()
    {
        // The flag is cleared first so a toggle is never blocked by an unfinished tween. The
        // direction comes from the current x.
        MostrandoOcultando=false;
        if(!Oculto) {
            Hide();
        } else {
            Show();
        }
    }
    void FinHide()
    {

        MostrandoOcultando=false;
    }

    void UpdateHide(float Porcentaje)
    {
        MostrandoOcultando=true;
        // Example: with a width of 300 and Porcentaje 0.25, x becomes -75 and y is unchanged.
        RectTransform.anchoredPosition=new Vector2(-RectTransform.rect.width*Porcentaje, RectTransform.anchoredPosition.y);
    }
    void Awake()
    {
        RectTransform=GetComponent<RectTransform>();
        // Account messages from the metaverse controller open options or log in again. Only the
        // two names checked below are handled.
        helperPTW.MetaversoController.MataversoControllerMSG+=MetaversoController_MataversoControllerMSG;
    }

    private void MetaversoController_MataversoControllerMSG(string Mensaje)
    {
        if(Mensaje=="ShowAccountOptions") {
            Opciones_click();
        }
        if(Mensaje=="LogOut") {
            Loguearse_Click();
        }
    }

    public void Load_click()
    {
        Hide();
        CintaMain_Mesh.LoadAll_Click();
    }

    public void Merge_click()
    {
        Hide();
        CintaMain_Mesh.Merge_Click();
    }

    public void Save_click()
    {
        Hide();
        CintaMain_Mesh.SaveAll_Click(false);
    }

    public void SaveAs_click()
    {
        Hide();
        CintaMain_Mesh.SaveAll_Click(true);
    }
    public void Tienda_click()
    {
        Hide();
        CintaMain_Mesh.AssetStore_Click();
    }

    public void Opciones_click()
    {
        // Handlers are subscribed only when the panel is created, so reopening the options does
        // not add them twice.
        if(PreferenciasUsuario==null) {
            PreferenciasUsuario=Instantiate(PreferenciasUsuarioItem, CanvasTop).GetComponentInChildren<PreferenciasUsuarioController>(true);
            PreferenciasUsuario.Exit+=PreferenciasUsuario_Exit;
            PreferenciasUsuario.FotoMandada+=PreferenciasUsuario_FotoMandada;
            PreferenciasUsuario.CargarAvatarFromNewURL+=CargarAvatarFromNewURL;
            PreferenciasUsuario.MsgBox_Show+=PreferenciasUsuario_MsgBox_Show;
            PreferenciasUsuario.MsgBox_Hide+=PreferenciasUsuario_MsgBox_Hide;
            PreferenciasUsuario.CrearCuentausaurio+=PreferenciasUsuario_CrearCuentausaurio;
        }
        HelperCache.EditandoPreferenciasUsuario=true;
        HelperCache.MiAvatar.EditandoPreferenciasUsuario=true;

        // If Init returns true, play mode starts and the menu hides. If it returns false, the menu
        // hides and the cursor is unlocked and shown.
        if(PreferenciasUsuario.Init(helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.AvatarSeleccionar, HelperCache.MiAvatar.AvatarSyncPTWController)) {
            helperPTW.CintaMain_MeshEditor.Play_Click(true);
            Hide();

        } else {
            Hide();
            CursorPTW.lockState=CursorLockMode.None;
            CursorPTW.visible=true;
        }
    }

    private void PreferenciasUsuario_CrearCuentausaurio(string valor)
    {
         helperPTW.PanelOpcionesModoAutoPlayController.CrearCuentaUsuario();

    }

    private void PreferenciasUsuario_MsgBox_Hide(string nada)
    {
        HelperCache.MsgBox_Hide();
    }

    private void PreferenciasUsuario_MsgBox_Show(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK="MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        HelperCache.MsgBox_Iniciar(AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK,  MensajeCancel);
    }

    private void CargarAvatarFromNewURL(string NewURL)
    {
        HelperCache.MsgBox_Iniciar(gameObject, "Loading Avatar", "Loading Avatar, please wait...", MsgboxIcon.Info, MsgboxButtons.Cancel, "", "");
        // Both handlers are registered before the load starts, and each one calls
        // RemoveAvatarLoadEvents, so only one result is handled for each request.
        helperPTW.MetaversoController.AddErrorCargarAvatarEvent(ErrorCargarAvatar);
        helperPTW.MetaversoController.AddCargadoAvatarOKEvent(CargadoAvartarOK);
        helperPTW.MetaversoController.CrearAvatarFromURL(NewURL);
    }

    private void CargadoAvartarOK(AvatarBaseController Avatar)
    {
        helperPTW.MetaversoController.RemoveAvatarLoadEvents();
        Avatar.EditandoPreferenciasUsuario=true;
        Avatar.HideCanvas();
        PreferenciasUsuario.CargadoAvatarOK(Avatar.AvatarURL, Avatar.AvatarSyncPTWController);
        helperPTW.SetAvatarFollow(Avatar);
    }

    private void ErrorCargarAvatar(string URLAvatar)
    {
        helperPTW.MetaversoController.RemoveAvatarLoadEvents();
        PreferenciasUsuario.ErrorAlCargarAvatar(URLAvatar);
    }

    private void PreferenciasUsuario_FotoMandada(Texture2D Texture)
    {
        // The texture is created once, at the size of the first photo. Later photos are passed to
        // FromTexture on that same texture.
        if(Ologin.Textura==null) {
            Ologin.Textura=new Texture2D(Texture.width, Texture.height);
        }
        Ologin.Textura.FromTexture(Texture);
    }

    private void PreferenciasUsuario_Exit(bool EstabaEditandoEscena)
    {
        HelperCache.EditandoPreferenciasUsuario=false;
        HelperCache.MiAvatar.EditandoPreferenciasUsuario=false;
        // If the user was editing the scene before opening the options, the editor's escape action
        // runs before input goes back to the editor module.
        if(EstabaEditandoEscena) {
            helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
        }
        InputPTW.SetModuloActivo(helperPTW.CintaMain_MeshEditor.name);
    }

    public void Salir_click()
    {
        // Both dialogs give "SalirOK" as the OK message, the name of the method below that quits.
        // An unsaved, modified scene gets the longer warning.
        if(helperPTW.escenaMM.Modificada) {
            HelperCache.MsgBox_Iniciar(gameObject, "Exit Program", "Warning!. The SIX has been modified and you don`t save it.The changes will be lose if you don't save. Do you really want exit whitout save?", MsgboxIcon.Question, MsgboxButtons.OK_Cancel, "SalirOK", "");
        } else {
            HelperCache.MsgBox_Iniciar(gameObject, "Exit Program", "Do you want quit", MsgboxIcon.Question, MsgboxButtons.OK_Cancel, "SalirOK", "");
        }
    }
    public void SalirOK()
    {
        helperPTW.CintaMain_MeshEditor.Quit();
    }

    public void Nuevo_click()
    {
        Hide();
        CintaMain_Mesh.CrearNuevo_Click();
    }
    public void Loguearse_Click()
    {
        Hide();
        // Login gets true only while the Cargando object is not active in the hierarchy.
        CintaMain_Mesh.Login(!helperPTW.Cargando.activeInHierarchy);
    }
}
