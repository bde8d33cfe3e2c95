// Stand-in for Unity: UnityEngine.CanvasGroup (plain state: alpha, interactable, blocksRaycasts, ignoreParentGroups; read by
// Selectable.IsInteractable and by the graphic raycast filter).
namespace UnityEngine
{
    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public CanvasGroup() { }

        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }
}
