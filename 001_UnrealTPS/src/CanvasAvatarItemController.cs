/*
 * Floating name, health and chat display that sits above an avatar's head. It shows a loading
 * indicator from Awake until Init binds it to the head bone and the avatar's sync controller,
 * whose chat and audio-config messages it routes to the chat panel and the audio sphere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class CanvasAvatarItemController : MonoBehaviour
{
    public Slider SliderVida;
    public TextMeshProUGUI Nombre;
    public PanelChatAvatarPTW PanelChatAvatarPTW;
    public Image FillArea;
    public Color ColorDesde = Color.red, ColorHasta = Color.green;
    [HideInInspector]
    public AvatarSyncPTWController AvatarSyncPTWController;
    public GameObject Cargando;
    Transform cabeza;
    public bool CargandoVisible { get => Cargando.activeInHierarchy; set
        {
            Cargando.SetActive(value);
        }
    }
    public float AltoBoundinBox { get; private set; }

    private void Awake()
    {
        CargandoVisible = true;
        gameObject.SetActive(true);
    }

    bool Inicializado;
    /// <summary>
    /// Clears the loading indicator only once the canvas has been placed, and fixes the slider
    /// range to 0–1 so UpdateFillAreaColor can use the value directly.
    /// </summary>
    internal void Init(float AltoBoundinBox, Transform cabeza, AvatarSyncPTWController AvatarSyncPTWController)
    {
        this.AvatarSyncPTWController = AvatarSyncPTWController;
        AvatarSyncPTWController.MensajeRecibido += AvatarSyncPTWController_MensajeRecibido;
        this.AltoBoundinBox = AltoBoundinBox;
        this.cabeza = cabeza;       
        PanelChatAvatarPTW.Hide();
        RefreshCanvasAvatarPosition();
        CargandoVisible = false;
        Inicializado = true;
        SliderVida.maxValue = 1;
    }

    public void UpdateFillAreaColor()
    {
        // Blends from ColorDesde to ColorHasta by the slider value: 0 gives red, 1 green, and 0.5
        // a midpoint.
        FillArea.color = Color.Lerp(ColorDesde, ColorHasta, SliderVida.value);
    }

    /// <summary>
    /// Ends up parented to the head at 0.691 local units above it, so the label follows the head's
    /// animation.
    /// </summary>
    public void RefreshCanvasAvatarPosition()
    {
        try
        {
            gameObject.transform.SetParent(null);
            gameObject.transform.position = new Vector3(0, AltoBoundinBox, 0);
            gameObject.transform.SetParent(cabeza);
            gameObject.transform.localPosition = new Vector3(0, 0.691f, 0);

        }
        catch (Exception)
        {
          
        }
    }

   


    public void EnterPlayMode()
    {
        PorralCore.TimingPTW.RunCoroutine(RefrescarCanvasAsync());
    }
    /// <summary>
    /// Re-places the canvas on each of the next five frames so it follows the head once the rig has
    /// settled.
    /// </summary>
    IEnumerator<float> RefrescarCanvasAsync()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return 0;
            RefreshCanvasAvatarPosition();
        }
    }

    internal void Visible(bool valor)
    {
        gameObject.SetActive(valor);
    }

    void AvatarSyncPTWController_MensajeRecibido(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal)
    {
        switch (Mensaje.Tipo)
        {
            case TipoMensajeNetworkPTW.NetMensajeChat:
                NetMensajeChat NMC = (NetMensajeChat)Mensaje;
                PanelChatAvatarPTW.AddTexto(NMC.MensajeTexto);
                break;
            case TipoMensajeNetworkPTW.AudioConfig:
                NetAudioConfig NAC = (NetAudioConfig)Mensaje;
                AvatarSyncPTWController.SetAudioSpehere(NAC);
                break;
        }
    }

}
