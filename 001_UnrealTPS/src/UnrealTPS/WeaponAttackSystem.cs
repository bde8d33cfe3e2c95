// Stand-in for the TPC Engine kit (author-modified; not in the tree): WeaponAttackSystem, a weapon's attack (type, impulse, effects)
// with the author's network messages (RegistrarMensajes, PaintDecal_FromMensaje). Plain: no shot is
// simulated; the registered handler receives the messages the weapon would send. Written from the scripts' calls.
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
    }
}
