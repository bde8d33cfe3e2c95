// Stand-in for MORPH3D (namespace MORPH3D): M3DCharacterManager, the character component: its morphs,
// the content packs it wears and the props on its attach points (props are re-parented to the point).
// No blend shapes are driven. Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;
using MORPH3D.COSTUMING;
using MORPH3D.FOUNDATIONS;

namespace MORPH3D
{
    public class M3DCharacterManager : MonoBehaviour
    {
        public CoreMorphs coreMorphs = new CoreMorphs();
        private readonly List<ContentPack> packs = new List<ContentPack>();

        public void AddContentPack(ContentPack pack)
        {
            if (pack == null || packs.Contains(pack)) return;
            packs.Add(pack);
            if (pack.rootGameObject != null) pack.rootGameObject.transform.SetParent(transform, false);
        }

        public void RemoveContentPack(ContentPack pack)
        {
            packs.Remove(pack);
        }

        public AttachmentPoint[] GetAllAttachmentPoints()
        {
            return GetComponentsInChildren<AttachmentPoint>(true);
        }

        public AttachmentPoint GetAttachmentPointByName(string pointName)
        {
            foreach (var p in GetAllAttachmentPoints()) if (p.attachmentPointName == pointName) return p;
            return null;
        }

        /// <summary>Puts the prop (by ID, from the worn packs) under the attach point.</summary>
        public void AttachPropToAttachmentPoint(string propId, string pointName)
        {
            var point = GetAttachmentPointByName(pointName);
            var prop = FindProp(propId);
            if (point != null && prop != null) prop.transform.SetParent(point.transform, false);
        }

        /// <summary>Takes the prop off the attach point (back under the character).</summary>
        public void DetachPropFromAttachmentPoint(string propId, string pointName)
        {
            var point = GetAttachmentPointByName(pointName);
            var prop = point != null ? point.GetPropByName(propId) : null;
            if (prop != null) prop.transform.SetParent(transform, false);
        }

        public void SyncAllBlendShapes()
        {
        }

        private ContentPackProp FindProp(string propId)
        {
            foreach (var pack in packs)
                foreach (var p in pack.availableProps)
                    if (p != null && p.ID == propId) return p;
            return null;
        }
    }
}
