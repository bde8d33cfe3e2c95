// Stand-in for MORPH3D (namespace MORPH3D.FOUNDATIONS): a named attach point on the character's
// skeleton that holds props (M3DCharacterManager.GetAllAttachmentPoints / GetAttachmentPointByName).
// Written from the scripts' calls.
using UnityEngine;
using MORPH3D.COSTUMING;

namespace MORPH3D.FOUNDATIONS
{
    public class AttachmentPoint : MonoBehaviour
    {
        public string attachmentPointName;

        /// <summary>The attached prop with that ID, or null.</summary>
        public ContentPackProp GetPropByName(string propName)
        {
            foreach (var p in GetComponentsInChildren<ContentPackProp>(true))
                if (p.ID == propName) return p;
            return null;
        }
    }
}
