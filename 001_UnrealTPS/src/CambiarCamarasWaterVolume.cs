// The author's own code, missing from the tree, written from its callers (PlayersControllersCam): 
// CambiarCamarasWaterVolume, the switch between the cameras that can go under water: the list of
// them (the player's main camera is the first), and ActivarCamara, which leaves only that one active
// for the underwater effects and says so in its Log.
using System.Collections.Generic;
using UnityEngine;

public class CambiarCamarasWaterVolume : MonoBehaviour
{
	public delegate void DelegadoEventolog(string Texto, TipodeLog tipo, float Tiempo);
	public event DelegadoEventolog Log;

	public List<CamaraUnderWaterPTW> CamarasUnderWater = new List<CamaraUnderWaterPTW>();
	public int CamaraActiva = -1;

	public void ActivarCamara(int Indice)
	{
		if (Indice < 0 || Indice >= CamarasUnderWater.Count)
			return;
		for (int i = 0; i < CamarasUnderWater.Count; i++)
		{
			if (CamarasUnderWater[i] != null)
				CamarasUnderWater[i].enabled = i == Indice;
		}
		if (CamaraActiva != Indice && Log != null)
			Log("Underwater camera " + Indice.ToString(), TipodeLog.info, 2f);
		CamaraActiva = Indice;
	}
}
