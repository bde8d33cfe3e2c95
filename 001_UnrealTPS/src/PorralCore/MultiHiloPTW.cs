// The author's own code, missing from the tree, written from its callers: PorralCore.MultiHiloPTW, the
// author's thread hopping for coroutines (yield return JumpBack: go on in a worker thread; yield return
// JumpToUnity: back to the main thread), started with StartCoroutineAsync. Handed on to the Thread
// Ninja replacement (CielaSpike) in stubs/Packages, which does the hopping.
using System.Collections;
using UnityEngine;

namespace PorralCore
{
	public static class MultiHiloPTW
	{
		/// <summary>Para devolver con yield return: lo que sigue corre en un hilo de trabajo.</summary>
		public static readonly object JumpBack = CielaSpike.Ninja.JumpBack;

		/// <summary>Para devolver con yield return: lo que sigue corre en el hilo principal.</summary>
		public static readonly object JumpToUnity = CielaSpike.Ninja.JumpToUnity;

		/// <summary>Lanza la corrutina en el comportamiento, pudiendo saltar de hilo con JumpBack/JumpToUnity.</summary>
		public static Coroutine StartCoroutineAsync<T>(this T Comportamiento, IEnumerator Rutina) where T : MonoBehaviour
		{
			return CielaSpike.NinjaMonoBehaviourExtensions.StartCoroutineAsync(Comportamiento, Rutina);
		}
	}
}
