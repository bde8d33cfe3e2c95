// Stand-in for MORPH3D (namespace MORPH3D.COSTUMING): ContentPack (a clothing/hair pack made from a
// GameObject, with the props it offers) and ContentPackProp (one prop, found by ID = its object's
// name). Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace MORPH3D.COSTUMING
{
    public class ContentPack
    {
        public string name;
        public GameObject rootGameObject;
        public ContentPackProp[] availableProps = new ContentPackProp[0];

        public ContentPack(GameObject pack, bool instantiate)
        {
            rootGameObject = pack != null && instantiate ? Object.Instantiate(pack) : pack;
            name = pack != null ? pack.name : "";
            if (rootGameObject == null) return;
            var props = new List<ContentPackProp>(rootGameObject.GetComponentsInChildren<ContentPackProp>(true));
            if (props.Count == 0)
            {
                // A pack without marked props offers its root as its one prop.
                var p = rootGameObject.GetComponent<ContentPackProp>() ?? rootGameObject.AddComponent<ContentPackProp>();
                props.Add(p);
            }
            availableProps = props.ToArray();
        }
    }

    public class ContentPackProp : MonoBehaviour
    {
        public string ID { get { return gameObject.name; } }
    }
}

namespace MORPH3D
{
    public static class CONSTANTS
    {
        public enum MESH_TYPE
        {
            UNKNOWN,
            BODY,
            MORPH3D_CLOTHING,
            MT_GARMENT,
            FOOTWEAR,
        }
    }
}
