/*
 * Each frame checks the particle system, and once it has no particles, deactivates this object and
 * disables itself, or destroys the object.
 */
using UnityEngine;

public class ArcReactor_EmitterDestructor : MonoBehaviour
{
    public ParticleSystem partSystem;
    public bool onlyDisable;
    void Update()
    {
        if (partSystem.particleCount == 0)
        {
            if (onlyDisable)
            {
                gameObject.SetActive(false);
                this.enabled = false;
            }
            else Destroy(gameObject);
        }
    }
}
