// The author's own code, missing from the tree, written from its callers: SolvotoCore, the earlier name
// of the author's core library (PorralCore). The files that still import or qualify SolvotoCore get
// the same things under this name, handed on to their one implementation: in PorralCore (TimingPTW,
// PTWZoom, objectExtensions, the PTWXML attributes and IPTW_XML) or in the global extension classes
// (GameObjectExtensions).
using System.Collections.Generic;
using UnityEngine;

namespace SolvotoCore
{
	/// <summary>PorralCore.TimingPTW con su handle de antes.</summary>
	public class TimingPTW : PorralCore.TimingPTW
	{
		protected TimingPTW()
		{
		}

		public struct SolvotoCoroutineHandle
		{
			private PorralCore.TimingPTW.PorralCoroutineHandle Handle;

			public SolvotoCoroutineHandle(PorralCore.TimingPTW.PorralCoroutineHandle Handle)
			{
				this.Handle = Handle;
			}

			/// <summary>True mientras la corrutina sigue corriendo.</summary>
			public bool IsValid
			{
				get { return Handle.IsValid; }
			}

			public static implicit operator SolvotoCoroutineHandle(PorralCore.TimingPTW.PorralCoroutineHandle Handle)
			{
				return new SolvotoCoroutineHandle(Handle);
			}

			public static implicit operator PorralCore.TimingPTW.PorralCoroutineHandle(SolvotoCoroutineHandle Handle)
			{
				return Handle.Handle;
			}
		}
	}

	/// <summary>PorralCore.PTWZoom con este nombre.</summary>
	public class PTWZoom : PorralCore.PTWZoom
	{
		public PTWZoom()
		{
		}

		public PTWZoom(float Desde, float Hasta, float TiempoTotal, EaseType Tween, bool PingPong = false, int Veces = 1)
			: base(Desde, Hasta, TiempoTotal, Tween, PingPong, Veces)
		{
		}
	}

	/// <summary>El campo no va al XML (PorralCore.PTWXML_HideField).</summary>
	public class PTWXML_HideFieldAttribute : PorralCore.PTWXML_HideFieldAttribute
	{
	}

	/// <summary>Avisos del serializador (PorralCore.IPTW_XML).</summary>
	public interface IPTW_XML : PorralCore.IPTW_XML
	{
	}

	/// <summary>El XML reflexivo y CopyTo de PorralCore.objectExtensions.</summary>
	public static class objectExtensions
	{
		public static string ToXML(this object Objeto)
		{
			return PorralCore.objectExtensions.ToXML(Objeto);
		}

		public static void FromXML(this object Objeto, string XML)
		{
			PorralCore.objectExtensions.FromXML(Objeto, XML);
		}

		public static void CopyTo(this object Origen, object Destino)
		{
			PorralCore.objectExtensions.CopyTo(Origen, Destino);
		}

		public static int ToInt(this object Valor, int ValorSiNulo = 0)
		{
			return PorralCore.objectExtensions.ToInt(Valor, ValorSiNulo);
		}
	}

	/// <summary>Llamadas cualificadas a las extensiones de GameObject.</summary>
	public static class GameObjectExtensions
	{
		public static T AddComponentSiNoExiste<T>(GameObject go) where T : Component
		{
			return global::GameObjectExtensions.AddComponentSiNoExiste<T>(go);
		}
	}

	/// <summary>Las claves numéricas únicas de PTW_XML.</summary>
	public static class PTW_XML
	{
		private static readonly object Cerrojo = new object();
		private static long ClaveAnterior;

		/// <summary>
		/// Una clave de 64 bits que no se repite en la sesión: los ticks de ahora, o la anterior más uno
		/// si en el mismo tick se piden varias.
		/// </summary>
		public static long DameKeyNumerica_SuperFast_Int64()
		{
			lock (Cerrojo)
			{
				long clave = System.DateTime.UtcNow.Ticks;
				if (clave <= ClaveAnterior) clave = ClaveAnterior + 1;
				ClaveAnterior = clave;
				return clave;
			}
		}
	}
}

namespace SolvotoCore
{
	/// <summary>StartCoroutineAsync de PorralCore.MultiHiloPTW.</summary>
	public static class MultiHiloPTW
	{
		public static Coroutine StartCoroutineAsync<T>(this T Comportamiento, System.Collections.IEnumerator Rutina) where T : MonoBehaviour
		{
			return PorralCore.MultiHiloPTW.StartCoroutineAsync(Comportamiento, Rutina);
		}
	}
}
