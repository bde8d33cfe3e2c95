using System;
using UnityEngine;
using UnrealTPS;

namespace UnrealTPS
{
    /// <summary>
    /// Identify the weapon
    /// </summary>
    public class WeaponIdentifier : MonoBehaviour
    {

        /// <summary>
        /// Weapon Scriptable Object
        /// </summary>
        [SerializeField]
        private Weapon weapon;

        /// <summary>
        /// Read-only. The Weapon asset is set only through the serialized field.
        /// </summary>
        public Weapon Weapon { get => weapon; }


    }
}
