/*
 * Keeps a spawned explosion or effect alive for TiempoVida seconds, turning it toward the
 * controller's camera target each frame, then destroys it. Init registers it in
 * ExplosionesActivas, and OnDestroy removes it and its decal entry, so the controller's count of
 * live effects stays accurate for its cap.
 */
using UnityEngine;

public class ExplosionAutoDestruct : MonoBehaviour
{
    public float TiempoVida = 7.0f;
    private ExplosionesSystemController explosionesSystemController;
    AudioSource AudioSource;

    void Awake()
    {
        this.AudioSource = this.GetComponentInChildren<AudioSource>(true);
    }

    private void Update()
    {
        TiempoVida -= Time.deltaTime;
        // Example: 7 seconds at 0.02 s per frame lasts about 350 frames before destruction.
        if (this.TiempoVida < 0)
        {           
            DestroyImmediate(this.gameObject);
        }
        else if (this.explosionesSystemController != null && explosionesSystemController.CamaraTransformLookAtExplosion != null)
        {
            this.gameObject.transform.LookAt(explosionesSystemController.CamaraTransformLookAtExplosion);           
        }
    }

    private void OnDestroy()
    {
        if (this.explosionesSystemController != null)
        {
            this.explosionesSystemController.ExplosionesActivas.Remove(this);
            this.explosionesSystemController.DecalsRemove(this.gameObject);
        }
    }

    internal void Init(ExplosionesSystemController explosionesSystemController)
    {
        this.explosionesSystemController = explosionesSystemController;
        this.explosionesSystemController.ExplosionesActivas.Add(this);
        this.explosionesSystemController = explosionesSystemController;
    }

    void OnEnable()
    {
        // Restores full volume whenever the object is enabled.
        if (this.AudioSource!=null)
        {
            AudioSource.volume = 1;
        }
    }
}
