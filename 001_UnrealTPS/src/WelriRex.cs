/*
 * Coordinates a two-ended portal whose ends, PortalDesde and PortalHasta, each have a
 * PortalTransitPTW trigger, a mesh and an optimization object. Init must run first: it stores the
 * settings, gives MainCamera to both views and culling components, and then either creates render
 * textures or stops rendering and shows a static texture, depending on VerOtroLado and Tipo. When
 * a transit reports an entry, the handler raises AntesdeSaltar so subscribers can cancel. It then
 * teleports the object to the opposite end, or for SIX calls HelperCache.SaltarASix. A coroutine
 * reopens the effect and raises SaltoDadoHace2Fotogramas two frames later.
 */
using Knife.Portal;
using PorralCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WelriRex : MonoBehaviour
{
    public Color ColorColliders = Color.green;
    public TipodePortal Tipo;
    private string ShareLink;
    public PortalView PortalDesde;
    public Knife.Portal.PortalMesh PortalDesdeMesh;
    public Transform RotacionSalidaDede;
    public PortalOptimization PortalDesdeOptimization;

    public PortalView PortalHasta;
    public Knife.Portal.PortalMesh PortalHastaMesh;
    public bool PortalesMeshInicializados;
    public Transform RotacionSalidaHasta;
    public PortalTransitPTW PortalDesdeExit;
    public PortalTransitPTW PortalHastaExit;
    public PortalOptimization PortalHastaOptimization;
    public BoxCollider BoxColliderEnterDesde;

    public BoxCollider BoxcolliderEnterHAsta;
    public Transform Portal2Transform;
    /// <summary>
    /// Defaults to true; Init forces it to false for SIX portals.
    /// </summary>
    public bool VerOtroLado
    {
        get { return _verotrolado;}
        set { _verotrolado = value; }
    }
    private bool _verotrolado = true;
    public bool IDAyVuelta = true;
    public bool SiempreVisible = true;
    /// <summary>
    /// The setter calls AbrirPortales or CerrarPortales on every assignment, even when the value is
    /// unchanged. Both act only on PortalDesdeExit, whose ViewPortalEffect and SiempreVisible
    /// checks can still make the call do nothing.
    /// </summary>
    public bool PortalVisible
    {
        get {
            return _portalvisible;
        }
        set
        {
            _portalvisible = value;
            if (_portalvisible)
            {
                AbrirPortales();
            }
            else
            {
                CerrarPortales();
            }
        

        }
    }
    private bool _portalvisible = true;

    public bool ViewPortalEffect;
    public bool VisibleGizmo3D;
    #region EVENTOS
    /// <summary>
    /// Subscribers set Cancel to true to stop the jump. IDA is true for PortalDesde to PortalHasta
    /// and false for the return. With several subscribers, the out value of the last one invoked
    /// wins.
    /// </summary>
    public delegate void IPortalTransientAntesdeSaltarDelegado(IPortalTransient objetoSalto, bool IDA, WelriRex Portal, out bool Cancel);
    public event IPortalTransientAntesdeSaltarDelegado AntesdeSaltar;

    public delegate void IPortalTransientDelegado(IPortalTransient objetoSalto, bool IDA, WelriRex Portal);
    public event IPortalTransientDelegado SaltoDadoHace2Fotogramas;
    #endregion EVENTOS
    public void AbrirPortales()
    {
        PortalDesdeExit.AbrirPortales();
    }
    public void CerrarPortales()
    {
        PortalDesdeExit.CerrarPortales();
    }
    /// <summary>
    /// PortalTransitPTW raises Entrado only on its exit side, and only for transients with
    /// PuedoAtravesarPortales.
    /// </summary>
    private void Awake()
    {
        PortalDesdeExit.Entrado += PortalDesdeTransit_Entrado;
        PortalHastaExit.Entrado += PortalHastaTransit_Entrado;
    }

    private void PortalHastaTransit_Entrado(IPortalTransient IPortalTransient)
    {
        try
        {
            // Entries at PortalHasta are ignored unless IDAyVuelta is set.
            if (IDAyVuelta)
            {
               
                // Starts false, so with no subscribers the jump goes ahead.
                bool test = false;
                AntesdeSaltar?.Invoke(IPortalTransient,false,this,out test);
                if (!test)
                {
                    // The destination is one unit along PortalDesde's forward axis. A portal at
                    // (0,0,0) facing +Z places the object at (0,0,1), with the rotation taken from
                    // RotacionSalidaDede.
                    IPortalTransient.Teleport(PortalDesde.transform.position + PortalDesde.transform.forward, RotacionSalidaDede.transform.rotation, null, null);
                    StartCoroutine(FinalizadoSalto(IPortalTransient, false));
                }

            }
        }
        catch (System.Exception)
        {
    
        }
      

        
    }
    /// <summary>
    /// The two end-of-frame yields delay the reopening and the event by two rendered frames after
    /// Teleport.
    /// </summary>
    public System.Collections.IEnumerator FinalizadoSalto(IPortalTransient IPortalTransient, bool IDA)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        AbrirPortales();
        SaltoDadoHace2Fotogramas?.Invoke(IPortalTransient, IDA, this);
    }
    private void PortalDesdeTransit_Entrado(IPortalTransient IPortalTransient)
    {
        try
        {
            bool test = false;
            AntesdeSaltar?.Invoke(IPortalTransient, true, this, out test);
            if (!test)
            {
                // Normal teleports to PortalHasta. SIX hands ShareLink to HelperCache.SaltarASix
                // and starts no FinalizadoSalto, so SaltoDadoHace2Fotogramas is not raised. Any
                // other value does nothing.
                switch (Tipo)
                {
                    case TipodePortal.Normal:

                        IPortalTransient.Teleport(PortalHasta.transform.position + PortalHasta.transform.forward, RotacionSalidaHasta.transform.rotation, null, null);
                        StartCoroutine(FinalizadoSalto(IPortalTransient, true));

                        break;
                    case TipodePortal.SIX:
                        HelperCache.SaltarASix(ShareLink);
                        break;


                }
            }
        }
        catch (System.Exception)
        {
           
        }
     

    }
    /// <summary>
    /// Only stores the transform; Update does the reparenting.
    /// </summary>
    public void SetPortal2(Transform Portal2)
    {
        Portal2Transform = Portal2;
    }
    public void Init(Camera MainCamera, bool SiempreVisible, bool IDAyVuelta, bool ViewPortalEffect,   bool VerOtroLado,TipodePortal TipoPortal, string ShareLink)
    {
        Tipo = TipoPortal;
        this.IDAyVuelta = IDAyVuelta;
        this.ViewPortalEffect = ViewPortalEffect;
        this.SiempreVisible = SiempreVisible;
        this.ShareLink = ShareLink;
        // Both optimization objects start inactive and are reactivated only for Normal portals
        // that show the other side.
        PortalDesdeOptimization.gameObject.SetActive(false);
        PortalHastaOptimization.gameObject.SetActive(false);

        PortalDesde.playerCamera = MainCamera;
        PortalDesdeOptimization.cullCamera = MainCamera;

        PortalHasta.playerCamera = MainCamera;
        PortalHastaOptimization.cullCamera = MainCamera;
        EnabledPortal();
        // Opens or closes the effect immediately. PortalDesdeExit.Init then forces it open or
        // closed from SiempreVisible and ViewPortalEffect.
        PortalVisible = SiempreVisible;
        PortalDesdeExit.Init(this);
        this.VerOtroLado = VerOtroLado&& Tipo != TipodePortal.SIX;
        // The flag makes the two mesh Start calls run once across repeated Init calls.
        if (!PortalesMeshInicializados) { PortalHastaMesh.Start(); PortalDesdeMesh.Start(); PortalesMeshInicializados = true; }
        // Tests the VerOtroLado parameter, not the property assigned above. For SIX, both branches
        // activate PortalDesde and load the photo, and differ only in whether the views stop
        // rendering.
        if (!VerOtroLado)
        {
            PortalDesde.StopRendering();
            PortalHasta.StopRendering();
            switch (Tipo)
            {
                case TipodePortal.Normal:
                    PortalHastaMesh.SetNullTexture();
                    PortalDesdeMesh.SetNullTexture();
                    PortalDesde.gameObject.SetActive(true);
                    break;
                case TipodePortal.SIX:
                    PortalDesde.gameObject.SetActive(true);
                    CargarFotoSIX();
                    break;

            }
        }
        else
        {
            switch (Tipo)
            {
                case TipodePortal.Normal:
                    PortalDesde.CreateRT();
                    PortalHasta.CreateRT();
                    PortalDesdeOptimization.gameObject.SetActive(true);
                    PortalHastaOptimization.gameObject.SetActive(true);
                    PortalDesde.gameObject.SetActive(true);
                    break;
                case TipodePortal.SIX:
                    PortalDesde.gameObject.SetActive(true);
                  CargarFotoSIX();
                    break;

            }
        }
        // PortalHasta stays active only for two-way portals.
        PortalHasta.gameObject.SetActive(IDAyVuelta);
    }
    public void CargarFotoSIX()
    {
      
        // A null or empty ShareLink skips loading and leaves the mesh texture as it was.
        if (ShareLink != null &&ShareLink != "")
        {
            ArgumentosSIX.CargarArgumentos(ShareLink);
            // The file name is IDSix1 plus ".jpg". The cache is checked in the miniaturas folder,
            // and a miss requests the file from a server path built from IDusuario and IDSix1. The
            // URL is built before ArgumentosSIX.Clear runs.
            var IDMini = ArgumentosSIX.IDSix1 + ".jpg";
            if (!HelperCache.FicheroEnCache(IDMini, "miniaturas", 0))
            {
                new HTTPPTW(HelperNetWork.ServidorURL + @"/SIX/presentaciones/" + ArgumentosSIX.IDusuario + @"/Sixs/" + ArgumentosSIX.IDSix1 + @"/" + IDMini)
                   .Send(false, CargarFotoOK, CargarFotoKO);
            }
            else
            {
                SetFotoSIX(HelperCache.SacarTexturadeCache(IDMini, "miniaturas"));
            }
            ArgumentosSIX.Clear();
        }
    }
    public void SetFotoSIX(Texture2D Foto)
    {

        PortalDesdeMesh.SetTexture(Foto);
    }
    void CargarFotoKO(string result, HTTPPTW HTTPPTW)
    {

    }
    /// <summary>
    /// Hands the downloaded texture to PortalDesdeMesh through SetFotoSIX.
    /// </summary>
    void CargarFotoOK(string result, HTTPPTW HTTPPTW)
    {
        SetFotoSIX(HTTPPTW.TextureFromServer);
    }

    /// <summary>
    /// While Portal2Transform is set, each frame parents PortalHasta to it at local origin so the
    /// far end follows it. PadrePortal2Destruido stops this by moving PortalHasta back under this
    /// object.
    /// </summary>
    private void Update()
    {
        if (Portal2Transform != null)
        {
            PortalHasta.transform.SetParent(Portal2Transform);
            PortalHasta.transform.localPosition = Vector3.zero;
        }
    }
    public void PadrePortal2Destruido()
    {
        PortalHasta.transform.SetParent(transform);
        Portal2Transform = null;
    }
    public void Disabled()
    {
        gameObject.SetActive(false);
    }
    public void EnabledPortal()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// When VisibleGizmo3D is on, draws both entry colliders in ColorColliders each frame through
    /// IMDraw.Collider.
    /// </summary>
    private void LateUpdate()
    {
        if (VisibleGizmo3D)
        {
            IMDraw.Collider(BoxColliderEnterDesde, ColorColliders);
            IMDraw.Collider(BoxcolliderEnterHAsta, ColorColliders);
        }
        
     
    }
}
