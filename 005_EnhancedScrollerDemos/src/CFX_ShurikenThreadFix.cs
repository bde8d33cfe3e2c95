/*
 * On enable, stops and clears every particle system on the object and its children. One frame
 * later it restarts the same cached systems from a coroutine.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	ParticleSystem[] systems;

	void OnEnable ()
    {
		systems = GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem ps in systems)
        {
			ps.Stop(true);
			ps.Clear(true);
		}

		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
    {
		// Waits exactly one frame before replaying.
		yield return null;
		foreach(ParticleSystem ps in systems) {
			ps.Play(true);
		}
	}
}
