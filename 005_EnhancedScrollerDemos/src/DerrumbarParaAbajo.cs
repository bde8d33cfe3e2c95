/*
 * Makes an object shake as it collapses and puts smoke above it. Awake measures the collider and
 * then turns it off. Start places a smoke effect at the measured spot. Update jitters the rotation
 * each frame. When the object is destroyed, the smoke stops looping and is set up to remove
 * itself.
 */
using UnityEngine;

public class DerrumbarParaAbajo : MonoBehaviour
{
    public GameObject SmokeDerrumbe;
    GameObject Smoke1;
    Vector3 Center;
    Vector3 Size;
    private void Awake()
    {
        Collider coll = this.gameObject.GetComponent<Collider>();
        coll.isTrigger = true;
        // The smoke sits 8 units above the object's pivot, centred on the collider bounds in X and
        // Z, and matches the bounds extents with a height of 1.
        Center = new Vector3(coll.bounds.center.x, this.gameObject.transform.position.y + 8, coll.bounds.center.z);
        Size = new Vector3(coll.bounds.extents.x, 1, coll.bounds.extents.z);
        coll.enabled = false;
    }

    public void Start()
    {
        Smoke1 = Instantiate(SmokeDerrumbe);
        Smoke1.transform.position = Center;
        Smoke1.transform.localScale = Size * 0.25f;
    }

    int vez = 1;

    void Update()
    {
        // Because vez flips sign every frame, each random tilt is roughly cancelled by the next
        // one. The object shakes instead of spinning.
        this.gameObject.transform.localEulerAngles += new Vector3(Random.Range(0.5f, 1.25f), Random.Range(0.5f, 1.25f), Random.Range(0.5f, 1.25f)) * vez;
        vez *= -1;
    }

    void OnDestroy()
    {
        Smoke1.AddComponent<AutoDestruir>();
        foreach (ParticleSystem ps in Smoke1.GetComponentsInChildren<ParticleSystem>())
        {
            var main = ps.main;
            // With looping off, the particles that are already alive finish playing before the
            // smoke object removes itself.
            main.loop = false;
        }
    }

}
