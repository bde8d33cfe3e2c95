/*
 * Each time the object is enabled, polls its particle system every half second. Once no particles
 * remain, it either deactivates or destroys the object, depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        while(ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            // Passing true makes child particle systems count too, so a nested emitter that is
            // still running keeps the object alive.
            if(!ps.IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                    Destroy(gameObject);
                break;
            }
        }
    }
}
