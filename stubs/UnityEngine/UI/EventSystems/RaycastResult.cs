// Stand-in for Unity: UnityEngine.EventSystems.RaycastResult (one hit of a raycaster).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        private GameObject m_GameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public int displayIndex;

        public GameObject gameObject
        {
            get => m_GameObject;
            set => m_GameObject = value;
        }

        /// <summary>
        /// Unity also gives "" when module is null; here only gameObject is checked.
        /// </summary>
        public override string ToString() => gameObject == null ? "" : "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth;
    }
}
