// Stand-in for Unity: UnityEngine.CharacterController, CollisionFlags and ControllerColliderHit. Move moves
// the transform by the motion; a downward move stops on the first collider below (then isGrounded is true,
// collisionFlags has Below and OnControllerColliderHit is sent, as in Unity). Sideways motion is not blocked.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        CollidedSides = 1,
        Above = 2,
        CollidedAbove = 2,
        Below = 4,
        CollidedBelow = 4,
    }

    public class ControllerColliderHit
    {
        internal CharacterController m_Controller;
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        public Collider collider => m_Collider;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public Vector3 point => m_Point;
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float skinWidth { get; set; } = 0.08f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override Bounds WorldBounds()
        {
            return TransformBounds(transform, center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }

        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            Vector3 start = t.position;
            CollisionFlags flags = CollisionFlags.None;
            Vector3 target = start + motion;
            ControllerColliderHit ground = null;

            float halfHeight = Mathf.Max(height * 0.5f, radius) * Mathf.Abs(t.lossyScale.y);
            Vector3 centerW = t.TransformPoint(center);
            float down = motion.y < 0f ? -motion.y : 0f;
            // Look below the capsule's bottom for ground within the downward motion plus the skin.
            Vector3 from = centerW + new Vector3(motion.x, 0f, motion.z);
            if (Physics.Raycast(from, Vector3.down, out RaycastHit hit, halfHeight + down + skinWidth, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)
                && hit.collider != this)
            {
                float bottomAfter = centerW.y + motion.y - halfHeight;
                if (bottomAfter <= hit.point.y + skinWidth)
                {
                    target.y = start.y + (hit.point.y - (centerW.y - halfHeight));
                    if (motion.y > 0f) target.y = Mathf.Max(target.y, start.y + motion.y);
                    flags |= CollisionFlags.Below;
                    ground = new ControllerColliderHit
                    {
                        m_Controller = this,
                        m_Collider = hit.collider,
                        m_Point = hit.point,
                        m_Normal = hit.normal,
                    };
                }
            }
            t.position = target;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (target - start) / dt : Vector3.zero;
            // Only Below is ever set in this stub. Upward motion is never stopped and Above is
            // never reported, while Unity stops the capsule at a ceiling and sets Above.
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            if (ground != null) gameObject.SendMessage("OnControllerColliderHit", ground, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }
}
