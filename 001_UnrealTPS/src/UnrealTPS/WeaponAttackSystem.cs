// Stand-in for the TPC Engine kit (author-modified; not in the tree): WeaponAttackSystem, a weapon's attack (type, impulse, effects)
// with the author's network messages (RegistrarMensajes, PaintDecal_FromMensaje). Written from the scripts' calls: the drawn
// weapon of the local player (SoyYo, WeaponconIKPTW:27) fires while the author's fire input is held (InputPTW.Fire1, as
// TPCAnimatorHandler:145 reads it for the Fire state) in play (HelperCache.IsPlayingPresentacion), at the cadence of its
// weapon description and while it has bullets (its WeaponReloadSystem): the bullet prefab of its description (the owner's
// DisparosControllerThirdPerson.ExplosionesSystem.ArmasThirdPerson entry of its Weapon: TipoArmaPTW.BalaPrefab / TiempoCadencia
// / BalaLista / Update / Reset) leaves the weapon toward the point the camera aims at (the aim ray through the camera's
// centre, BalaPTWController.aimRay), with its Rigidbody's velocity, and its hits are handed to the owner
// (OnColisionEnter -> DisparosControllerThirdPerson.Bala_OnColisionEnter, OnDestroyBala -> Bala_OnDestroyBala; kept in
// HelperCache.physicsBullets until it is gone). No network message is simulated; the decal is plain.
using System;
using UnityEngine;

namespace UnrealTPS
{
    public class WeaponAttackSystem : MonoBehaviour
    {
        public int weaponID;
        public AttackType attackType;
        public float attackImpulse = 10f;
        /// <summary>Author: this weapon belongs to the local player.</summary>
        public bool SoyYo;
        private Action<MensajeSIXBase> mensajes;

        /// <summary>Author: the handler that sends this weapon's messages to the other players.</summary>
        public void RegistrarMensajes(Action<MensajeSIXBase> handler)
        {
            mensajes = handler;
        }

        /// <summary>Author: a remote player's shot hit: the decal it painted. Plain: no decal is drawn.</summary>
        public void PaintDecal_FromMensaje(DisparoDecal_MSG mensaje)
        {
        }

        public void AttackParticleEffect()
        {
        }

        /// <summary>Stand-in: the bullet's speed when its prefab gives none (BalaPTWController.velocidad).</summary>
        public float bulletSpeed = 100f;
        /// <summary>Stand-in: how far the aim ray looks for the aimed point.</summary>
        public float attackRange = 500f;

        void Update()
        {
            DisparosControllerThirdPerson disparos = GetComponentInParent<DisparosControllerThirdPerson>();
            if (!SoyYo || disparos == null || disparos.ExplosionesSystem == null)
            {
                return;
            }
            WeaponIdentifier identificador = GetComponent<WeaponIdentifier>();
            TipoArmaPTW tipo = disparos.ExplosionesSystem.ArmasThirdPerson.Find(e => identificador != null && e.WeaponID.Weapon == identificador.Weapon);
            if (tipo == null || tipo.BalaPrefab == null)
            {
                return;
            }
            tipo.Update();
            WeaponReloadSystem recarga = GetComponent<WeaponReloadSystem>();
            if (!HelperCache.IsPlayingPresentacion || !global::InputPTW.Fire1 || !tipo.BalaLista || (recarga != null && (recarga.IsReloading || recarga.BulletCount <= 0)))
            {
                return;
            }
            tipo.Reset();
            if (recarga != null)
            {
                recarga.BulletCount--;
            }
            Disparar(tipo.BalaPrefab, disparos);
        }

        void Disparar(BalaPTWController prefab, DisparosControllerThirdPerson disparos)
        {
            Transform tirador = disparos.transform;
            Camera camara = HelperCache.TPCamera != null ? HelperCache.TPCamera.GetComponentInChildren<Camera>() : Camera.main;
            Ray aimRay = camara != null ? new Ray(camara.transform.position, camara.transform.forward) : new Ray(transform.position, transform.forward);
            Vector3 apuntado = aimRay.GetPoint(attackRange);
            foreach (RaycastHit hit in Physics.RaycastAll(aimRay, attackRange, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                if (!hit.collider.transform.IsChildOf(tirador) && hit.collider.GetComponentInParent<BalaPTWController>() == null)
                {
                    apuntado = hit.point;
                    break;
                }
            }
            Vector3 direccion = (apuntado - transform.position).normalized;
            BalaPTWController bala = Instantiate(prefab, transform.position, Quaternion.LookRotation(direccion));
            bala.aimRay = aimRay;
            bala.Direccion = direccion;
            PhysicsBullet fisica = bala.GetComponent<PhysicsBullet>();
            if (fisica != null)
            {
                fisica.Shooter = tirador;
            }
            if (bala.Rigidbody != null)
            {
                bala.Rigidbody.velocity = direccion * (bala.velocidad > 0 ? bala.velocidad : bulletSpeed);
            }
            bala.OnColisionEnter += disparos.Bala_OnColisionEnter;
            bala.OnDestroyBala += disparos.Bala_OnDestroyBala;
            HelperCache.physicsBulletsAdd(bala);
            AttackParticleEffect();
        }
    }
}
