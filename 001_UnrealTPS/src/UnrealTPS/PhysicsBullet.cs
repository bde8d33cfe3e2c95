// Stand-in for the TPC Engine kit (author-modified; not in the tree): PhysicsBullet, a fired bullet object. Written from the
// scripts' calls: a bullet prefab (TipoArmaPTW.BalaPrefab, a BalaPTWController with its Rigidbody, Collider and this part)
// flies with its Rigidbody's velocity (the engine stand-in's physics step moves the body), sweeps its path each physics step
// against the scene's colliders, skipping its shooter's own, and on a hit stops at the contact and sends OnCollisionEnter to itself and
// to the object hit, as the physics engine would (BalaPTWController.OnCollisionEnter raises its OnColisionEnter).
// BalaPTWController removes this part on its hit (DeshabilitarAlDestruir); a bullet that hits nothing is gone after lifeTime.
using UnityEngine;

namespace UnrealTPS
{
    public class PhysicsBullet : MonoBehaviour
    {
        public float lifeTime = 5f;
        /// <summary>The shooter (its colliders are never hit: the weapon fires from inside them).</summary>
        public Transform Shooter;
        private Rigidbody body;
        private float vida;

        void Awake()
        {
            body = GetComponent<Rigidbody>();
        }

        void FixedUpdate()
        {
            vida += Time.deltaTime;
            if (vida > lifeTime)
            {
                Destroy(gameObject);
                return;
            }
            if (body == null || body.isKinematic || !body.detectCollisions)
            {
                return;
            }
            if (body.useGravity)
            {
                body.velocity += Physics.gravity * Time.deltaTime;
            }
            Vector3 paso = body.velocity * Time.deltaTime;
            float distancia = paso.magnitude;
            if (distancia <= 0f)
            {
                return;
            }
            RaycastHit[] hits = Physics.RaycastAll(transform.position, paso, distancia, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
            foreach (RaycastHit hit in hits)
            {
                Transform t = hit.collider.transform;
                if (t.IsChildOf(transform) || (Shooter != null && t.IsChildOf(Shooter)))
                {
                    continue;
                }
                Vector3 velocidad = body.velocity;
                transform.position = hit.point;
                Collision choque = new Collision(hit.collider, hit.point, hit.normal, velocidad);
                gameObject.SendMessage("OnCollisionEnter", choque, SendMessageOptions.DontRequireReceiver);
                if (hit.collider != null)
                {
                    hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision(GetComponent<Collider>(), hit.point, -hit.normal, -velocidad), SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
    }
}
