/*
 * Coroutine Start waits lifeTime seconds, five by default, then destroys the whole game object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalDestroyer : MonoBehaviour
{

    public float lifeTime = 5.0f;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }

}
