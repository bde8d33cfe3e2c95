// The author's own code, missing from the tree, written from its callers: PorralCore.TimingPTW, the
// coroutine runner of the author's core library (MEC-like: IEnumerator<float>, `yield return 0` waits
// a frame, `yield return TimingPTW.WaitForSeconds(s)` waits s seconds), with CallPeriodically and the
// list of PTWZoom tweens it steps each frame. It runs over the engine's frames through a hidden
// MonoBehaviour (CorredorTimingPTW) made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PorralCore
{
	/// <summary>
	/// Corrutinas y tweens que avanzan con los frames. No es estática para que SolvotoCore.TimingPTW
	/// herede los mismos miembros.
	/// </summary>
	public class TimingPTW
	{
		protected TimingPTW()
		{
		}

		/// <summary>
		/// Identifica una corrutina lanzada. El valor por defecto no es válido y matarlo no hace nada.
		/// </summary>
		public struct PorralCoroutineHandle
		{
			internal readonly int ID;

			internal PorralCoroutineHandle(int ID)
			{
				this.ID = ID;
			}

			/// <summary>True mientras la corrutina sigue corriendo.</summary>
			public bool IsValid
			{
				get { return ID != 0 && Corrutinas.ContainsKey(ID); }
			}
		}

		private class Corrutina
		{
			public int ID;
			public IEnumerator<float> Rutina;
			public float EsperarHasta;
		}

		/// <summary>Los tweens que se actualizan cada frame (AddPTWZoom, y cada PTWZoomSync).</summary>
		public static List<PTWZoom> Zooms = new List<PTWZoom>();

		/// <summary>Tiempo local del corredor: suma de los deltaTime de los frames que ha corrido.</summary>
		public static float LocalTime { get; private set; }

		private static readonly Dictionary<int, Corrutina> Corrutinas = new Dictionary<int, Corrutina>();
		private static readonly List<Corrutina> Orden = new List<Corrutina>();
		private static int SiguienteID = 1;
		private static CorredorTimingPTW Corredor;
		private static bool CorredorCreado;

		public static PorralCoroutineHandle RunCoroutine(IEnumerator<float> corrutina)
		{
			if (corrutina == null) return default(PorralCoroutineHandle);
			AsegurarCorredor();
			Corrutina c = new Corrutina();
			c.ID = SiguienteID++;
			c.Rutina = corrutina;
			c.EsperarHasta = float.NegativeInfinity;
			Corrutinas[c.ID] = c;
			Orden.Add(c);
			// Como en MEC, la corrutina corre hasta su primer yield en el momento de lanzarla.
			Avanzar(c);
			return new PorralCoroutineHandle(c.ID);
		}

		/// <summary>
		/// Llama a la acción cada period segundos durante timeframe segundos (la primera vez al
		/// pasar el primer periodo).
		/// </summary>
		public static PorralCoroutineHandle CallPeriodically(float timeframe, float period, Action action, Action onDone = null)
		{
			return RunCoroutine(Periodicamente(timeframe, period, action, onDone));
		}

		private static IEnumerator<float> Periodicamente(float timeframe, float period, Action action, Action onDone)
		{
			float fin = LocalTime + timeframe;
			while (LocalTime < fin)
			{
				yield return WaitForSeconds(period);
				if (LocalTime > fin) break;
				if (action != null) action();
			}
			if (onDone != null) onDone();
		}

		/// <summary>Para devolver con yield return: espera los segundos dados.</summary>
		public static float WaitForSeconds(float seconds)
		{
			if (float.IsNaN(seconds)) seconds = 0f;
			return LocalTime + seconds;
		}

		/// <summary>Mata todas las corrutinas. Devuelve cuántas había.</summary>
		public static int KillCoroutines()
		{
			int n = Corrutinas.Count;
			Corrutinas.Clear();
			Orden.Clear();
			return n;
		}

		/// <summary>Mata la corrutina del handle. Devuelve 1 si corría, 0 si no.</summary>
		public static int KillCoroutines(PorralCoroutineHandle handle)
		{
			Corrutina c;
			if (handle.ID == 0 || !Corrutinas.TryGetValue(handle.ID, out c)) return 0;
			Corrutinas.Remove(handle.ID);
			Orden.Remove(c);
			return 1;
		}

		/// <summary>El tween se actualiza cada frame hasta que termina o se quita.</summary>
		public static void AddPTWZoom(PTWZoom Zoom)
		{
			if (Zoom == null) return;
			AsegurarCorredor();
			if (!Zooms.Contains(Zoom)) Zooms.Add(Zoom);
		}

		public static void RemovePTWZoom(PTWZoom Zoom)
		{
			Zooms.Remove(Zoom);
		}

		private static void AsegurarCorredor()
		{
			if (Corredor != null) return;
			if (CorredorCreado)
			{
				// El corredor anterior fue destruido (el motor se reinició): lo suyo era de aquel mundo.
				Corrutinas.Clear();
				Orden.Clear();
				Zooms.Clear();
			}
			GameObject go = new GameObject("TimingPTW");
			go.hideFlags = HideFlags.HideAndDontSave;
			UnityEngine.Object.DontDestroyOnLoad(go);
			Corredor = go.AddComponent<CorredorTimingPTW>();
			CorredorCreado = true;
		}

		/// <summary>Un frame: lo llama el corredor en su Update.</summary>
		internal static void Frame()
		{
			LocalTime += Time.deltaTime;

			if (Orden.Count > 0)
			{
				Corrutina[] copia = Orden.ToArray();
				for (int i = 0; i < copia.Length; i++)
				{
					Corrutina c = copia[i];
					if (!Corrutinas.ContainsKey(c.ID)) continue;
					if (c.EsperarHasta > LocalTime) continue;
					Avanzar(c);
				}
			}

			if (Zooms.Count > 0)
			{
				PTWZoom[] zooms = Zooms.ToArray();
				for (int i = 0; i < zooms.Length; i++)
				{
					PTWZoom z = zooms[i];
					if (!Zooms.Contains(z)) continue;
					try
					{
						z.Update();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
					if (z.TerminadoTotal) Zooms.Remove(z);
				}
			}
		}

		private static void Avanzar(Corrutina c)
		{
			bool sigue;
			try
			{
				sigue = c.Rutina.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				sigue = false;
			}
			if (!sigue)
			{
				Corrutinas.Remove(c.ID);
				Orden.Remove(c);
				return;
			}
			float v = c.Rutina.Current;
			// Un tiempo futuro (WaitForSeconds) se espera; cualquier otro valor espera al frame siguiente.
			c.EsperarHasta = (!float.IsNaN(v) && v > LocalTime) ? v : float.NegativeInfinity;
		}
	}

	/// <summary>
	/// El MonoBehaviour oculto que da los frames a TimingPTW.
	/// </summary>
	internal sealed class CorredorTimingPTW : MonoBehaviour
	{
		private void Update()
		{
			TimingPTW.Frame();
		}
	}
}
