using System.Collections;
using UnityEngine;
using Knife.Portal;

/// <summary>
/// One side of a transit. With no PortalExit it is the exit (SoySalida) and raises Entrado.
/// Otherwise it is the entry: it opens the effect and activates its exit.
/// </summary>
public class PortalTransitPTW : PortalTransition
{
    public PortalTransitPTW PortalExit;
    public Collider PortalExitCollider;
    public Collider PortalExitLock;
    private bool PortalesAbiertos 
    { get { return IsPortalOpened; } set { IsPortalOpened = value; } }
    public bool Dentro;

    public PortalAnimation PortalAnimationDesde;
    public PortalAnimation PortalAnimationHasta;
    [SerializeField]
    private WelriRex Padre;
    public bool ViewPortalEffect { get { return Padre.ViewPortalEffect; } }
    public bool SiempreVisible { get { return Padre.SiempreVisible; } }
    public bool Verotrolado { get { return Padre.VerOtroLado; } }
    /// <summary>
    /// Evento que se lanza cuando un objeto del tipo implementado IPortalTransient entra por este sistema de portales
    /// </summary>
    public event IPortalTransientDelegate Entrado;
    public delegate void IPortalTransientDelegate(IPortalTransient IPortalTransient);
    public bool SoySalida
    {
        get
        {

            return PortalExit == null;
        }
    }
    /// <summary>
    /// Parte del protoclo en el que el portal desaparece para dar la sensación de ida y vuelta
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerExit(Collider other)
    {
        if (!SoySalida)
        {
            IPortalTransient TOQUE = other.GetComponent<IPortalTransient>();
            if (TOQUE != null)
            {
                if (TOQUE.PuedoCerrarPortales)
                {
                    CerrarPortales();
                }

            }
        }
    }
    /// <summary>
    /// Opens the effect, if it is not already open, while a transient stays inside, and keeps the
    /// exit collider enabled.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<IPortalTransient>() != null)
        {
            AbrirPortales();
        }
        if (PortalExitCollider != null)
        {
            PortalExitCollider.enabled = true;
        }
    }
    /// <summary>
    /// Parte del protoclo en el que se inicia el efecto de ir de un portal a otro
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerEnter(Collider other)
    {
        if (!SoySalida)
        {
            IPortalTransient TOQUE = other.GetComponent<IPortalTransient>();
            if (TOQUE != null)
            {
                AbrirPortales();
                PortalExit.gameObject.SetActive(true);
            }
        }
        else
        {
            IPortalTransient TOQUE = other.GetComponent<IPortalTransient>();
            if (TOQUE != null)
            {
                if (TOQUE.PuedoAtravesarPortales)
                {
              
                    Entrado?.Invoke(TOQUE);
                    // Turns this trigger off for one second so the same transient is not handed on
                    // again straight away.
                    StartCoroutine(AnularPortal(1));
                
                }

            }
        }
    }

    /// <summary>
    /// tiempo is in seconds.
    /// </summary>
    public IEnumerator AnularPortal(float tiempo)
    {
        
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(tiempo);
        GetComponent<Collider>().enabled = true;
    }
    /// <summary>
    /// Does nothing unless the parent has ViewPortalEffect on.
    /// </summary>
    public void AbrirPortales()
    {
        if (ViewPortalEffect)
        {
            AbrirPortales(false);
        }

    }
    public void AbrirPortales(bool obligar)
    {

        if ((!PortalesAbiertos || obligar) && ViewPortalEffect && PortalAnimationDesde != null)
        {
            PortalesAbiertos = true;
            PortalAnimationDesde.OnPortalOpen();
            PortalAnimationHasta.OnPortalOpen();
            OpenPortal();
        }
    }

    /// <summary>
    /// Closes only portals that are not always visible. The overload with obligar skips this check.
    /// </summary>
    public void CerrarPortales()
    {
        if (!SiempreVisible ) {
            CerrarPortales(false);
        }
    }
    public void CerrarPortales(bool obligar)
    {
        if ((PortalesAbiertos || obligar) && PortalAnimationDesde != null)
        {
            PortalesAbiertos = false;

            PortalAnimationDesde.OnPortalClose();
            PortalAnimationHasta.OnPortalClose();
            ClosePortal();
        }
    }
    public override void OnDrawGizmos()
    {

    }

    /// <summary>
    /// Padre is assigned first because ViewPortalEffect and SiempreVisible read it. Always-visible
    /// portals with the effect are forced open; all others are forced closed.
    /// </summary>
    internal void Init(WelriRex Padre)
    {
        this.Padre = Padre;
        if (SiempreVisible && ViewPortalEffect)
        { AbrirPortales(true); }
        else
        {
            CerrarPortales(true);
        }

    }
}
