/*
 * Limits base trigger-stay handling to 1000 calls per frame, with the counter reset in Update.
 * After each trigger exit, the component is disabled until two end-of-frame waits have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuxWater;

public class LuxWater_WaterVolumePTW : LuxWater_WaterVolume
{
	int ObjetosTratados = 0;

	public override void OnTriggerStay(Collider other)
	{
        if (ObjetosTratados < 1000)
        {
            base.OnTriggerStay(other);
            ObjetosTratados++;
        }
	}

	private void Update()
	{
		ObjetosTratados = 0;
	}

    public override void OnTriggerExitPTW(Collider other, Camera Cam)
    {
        base.OnTriggerExitPTW(other, Cam);
        StartCoroutine(OnExit());
    }
    IEnumerator OnExit()
    {
        enabled = false;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        enabled = true;
    }
}
