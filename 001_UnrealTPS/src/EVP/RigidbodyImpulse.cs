/*
 * On each frame the configured key is first pressed, adds a single impulse to the attached
 * Rigidbody.
 */
using UnityEngine;

namespace EVP
{
    //Simple forced impulse main physics entity.
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyImpulse : MonoBehaviour
    {
        Rigidbody m_rigidbody;

        public float velocity = 6.0f; // value to determine the force
        public Vector3 direction = Vector3.up;
        public KeyCode key = KeyCode.E;

        private void OnEnable()
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            if (Input.GetKeyDown(key))
            {
                // Normalizing the direction means only velocity sets the strength, so direction
                // (0,2,0) with velocity 6 gives an impulse of (0,6,0).
                m_rigidbody.AddForce(direction.normalized * velocity, ForceMode.Impulse);
            }
        }
    }
}
