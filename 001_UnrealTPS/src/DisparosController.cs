/*
 * Sets up a shooter's weapon, player transform and camera on Awake, and turns bullet hits into
 * explosions through ExplosionesSystemController.
 */
using UnityEngine;
using UnrealTPS;

public class DisparosController : MonoBehaviour
{
    public ExplosionesSystemController ExplosionesSystem;
    public Camera CamaraPlayer;
    public TipoArmaPTW ArmaSeleccionada;
    public Transform PlayerTransform;
    public GameObject Target;
    public bool MostrarTarget = true;

    void Awake()
    {
        // ExplosionesSystem and its first weapon type must exist before Awake. Target must also be
        // assigned, since it is hidden unconditionally.
        this.ArmaSeleccionada = ExplosionesSystem.TiposdeArmas[0];
        if (this.PlayerTransform == null)
        {
            this.PlayerTransform = this.gameObject.transform;
        }
        if (this.CamaraPlayer == null)
        {
            // Passing true also finds a camera on an inactive child.
            this.CamaraPlayer = this.gameObject.GetComponentInChildren<Camera>(true);
        }
        Target.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {

    }

    void Bala_OnDestroyBala(BalaPTWController bala)
    {
        bala.OnColisionEnter -= Bala_OnColisionEnter;
    }

    void Bala_OnColisionEnter(BalaPTWController bala, Collision ObjetoColision, Vector3 VelocidadBala)
    {
        if (ObjetoColision.contacts.Length != 0)
        {
            // Explodes one unit back from the first contact along the bullet's forward, or at the
            // bullet position when there are no contacts. This overload ends with BalaRaycast true
            // and no aim data.
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, ObjetoColision.contacts[0].point - bala.transform.forward, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
        else
        {
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, bala.transform.position, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
    }
}
