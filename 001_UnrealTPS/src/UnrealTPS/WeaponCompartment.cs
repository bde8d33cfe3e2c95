/*
 * A serializable struct pairing a Weapon reference with a Unity KeyCode.
 */
using System;
using UnityEngine;

namespace UnrealTPS
{
    [Serializable]
    public struct WeaponCompartment
    {
        public Weapon weapon;
        public KeyCode key;
    }
}
