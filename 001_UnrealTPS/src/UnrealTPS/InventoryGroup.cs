/*
 * A serializable struct giving a name to a list of WeaponCompartment entries.
 */
using System.Collections.Generic;
using System;

namespace UnrealTPS
{
    [Serializable]
    public struct InventoryGroup
    {
        public string name;
        public List<WeaponCompartment> weaponCompartment;
    }
}
