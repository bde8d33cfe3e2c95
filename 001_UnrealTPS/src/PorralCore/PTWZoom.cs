// The author's own code, missing from the tree, written from its callers: PorralCore.PTWZoom, an eased
// value that goes from Desde to Hasta in TiempoTotal seconds, stepped by Update() once a frame (by its
// owner, or by TimingPTW when added with TimingPTW.AddPTWZoom), with ping-pong, repeats, pause and the
// value/finish callbacks.
using UnityEngine;

namespace PorralCore
{
	public class PTWZoom
	{
		public delegate void OnChangeValue(float valor, PTWZoom PTWZoom);
		public delegate void OnFinishDelegate(PTWZoom PTWZoom);

		public float Desde;
		public float Hasta = 1f;
		/// <summary>Segundos de un recorrido de Desde a Hasta (con PingPong, de cada tramo).</summary>
		public float TiempoTotal = 1f;
		public EaseType Tween = EaseType.linear;
		/// <summary>Ida y vuelta: una vez es ir a Hasta y volver a Desde.</summary>
		public bool PingPong;
		/// <summary>Cuántas veces se recorre; 0 o menos es sin fin.</summary>
		public int Veces = 1;
		/// <summary>Sin fin, aunque Veces diga otra cosa.</summary>
		public bool Infinito;
		/// <summary>En pausa Update no avanza.</summary>
		public bool Pause;

		/// <summary>Segundos transcurridos del tramo actual.</summary>
		public float tiempo;
		/// <summary>El valor actual, entre Desde y Hasta según la curva.</summary>
		public float Valor;
		/// <summary>Cuánto del camino de Desde a Hasta lleva el valor (0 en Desde, 1 en Hasta), con la curva.</summary>
		public float Porcentaje;
		/// <summary>True en el Update en que acaba una vez (un recorrido, o una ida y vuelta).</summary>
		public bool TerminadoCiclo;
		/// <summary>True cuando ha hecho todas las veces; desde entonces Update ya no avanza.</summary>
		public bool TerminadoTotal;
		/// <summary>Veces completadas.</summary>
		public int Ciclos;
		/// <summary>True en el tramo de vuelta de un PingPong.</summary>
		public bool Vuelta;
		/// <summary>Dato libre de quien lo crea.</summary>
		public object ObjectoAsociado;

		private OnChangeValue ValorCambiado;
		private OnFinishDelegate Terminado;

		public PTWZoom()
		{
			Valor = Desde;
		}

		public PTWZoom(float Desde, float Hasta, float TiempoTotal, EaseType Tween, bool PingPong = false, int Veces = 1)
		{
			Iniciar(Desde, Hasta, TiempoTotal, Tween, PingPong, Veces);
		}

		/// <summary>
		/// Con avisos: OnChange en cada paso con el valor nuevo, OnFinish al terminar todas las veces.
		/// </summary>
		public PTWZoom(float Desde, float Hasta, float TiempoTotal, EaseType Tween, bool PingPong, OnChangeValue OnChange, OnFinishDelegate OnFinish = null)
		{
			Iniciar(Desde, Hasta, TiempoTotal, Tween, PingPong, 1);
			ValorCambiado = OnChange;
			Terminado = OnFinish;
		}

		protected void Iniciar(float Desde, float Hasta, float TiempoTotal, EaseType Tween, bool PingPong, int Veces)
		{
			this.Desde = Desde;
			this.Hasta = Hasta;
			this.TiempoTotal = TiempoTotal;
			this.Tween = Tween;
			this.PingPong = PingPong;
			this.Veces = Veces;
			Reset();
		}

		/// <summary>Vuelve al principio (sin tocar Pause).</summary>
		public void Reset()
		{
			tiempo = 0f;
			Ciclos = 0;
			Vuelta = false;
			TerminadoCiclo = false;
			TerminadoTotal = false;
			Valor = Desde;
			Porcentaje = 0f;
		}

		public bool Update()
		{
			return Update(1f);
		}

		/// <summary>
		/// Avanza Time.deltaTime * Velocidad. Devuelve true si ha dado un valor nuevo; false si está en
		/// pausa o ya había terminado todas las veces.
		/// </summary>
		public bool Update(float Velocidad)
		{
			TerminadoCiclo = false;
			if (Pause || TerminadoTotal) return false;

			tiempo += Time.deltaTime * Velocidad;

			bool fin = false;
			for (int guarda = 0; guarda < 4 && tiempo >= TiempoTotal; guarda++)
			{
				if (PingPong && !Vuelta)
				{
					Vuelta = true;
					tiempo = TiempoTotal > 0f ? tiempo - TiempoTotal : 0f;
					if (TiempoTotal > 0f) continue;
				}
				Ciclos++;
				TerminadoCiclo = true;
				if (Infinito || Veces <= 0 || Ciclos < Veces)
				{
					Vuelta = false;
					tiempo = TiempoTotal > 0f ? tiempo - TiempoTotal : 0f;
					if (TiempoTotal <= 0f) break;
				}
				else
				{
					tiempo = TiempoTotal;
					fin = true;
					break;
				}
			}

			if (fin)
			{
				TerminadoTotal = true;
				Porcentaje = PingPong ? 0f : 1f;
				Valor = PingPong ? Desde : Hasta;
			}
			else
			{
				float t = TiempoTotal > 0f ? Mathf.Clamp01(tiempo / TiempoTotal) : 1f;
				float curva = FloatPTW.Curva(t, Tween);
				Porcentaje = Vuelta ? 1f - curva : curva;
				Valor = Desde + (Hasta - Desde) * Porcentaje;
			}

			AvisarValor();
			if (fin) AvisarFin();
			return true;
		}

		protected virtual void AvisarValor()
		{
			if (ValorCambiado != null) ValorCambiado(Valor, this);
		}

		protected virtual void AvisarFin()
		{
			if (Terminado != null) Terminado(this);
		}

		/// <summary>Deja de actualizarse (si lo hacía TimingPTW) y suelta los avisos.</summary>
		public virtual void Dispose()
		{
			TimingPTW.RemovePTWZoom(this);
			ValorCambiado = null;
			Terminado = null;
			ObjectoAsociado = null;
		}
	}

	/// <summary>
	/// Un PTWZoom que se actualiza solo, cada frame, desde que se crea hasta que termina o se hace
	/// Dispose, y avisa con sus propios delegados.
	/// </summary>
	public class PTWZoomSync : PTWZoom
	{
		public new delegate void OnChangeValue(float valor, PTWZoomSync PTWZoom);
		public new delegate void OnFinishDelegate(PTWZoomSync PTWZoom);

		private OnChangeValue ValorCambiadoSync;
		private OnFinishDelegate TerminadoSync;

		public PTWZoomSync(float _from, float _to, float _duration, EaseType _ease, bool backandforth, int times = 1, OnChangeValue OnChangeValue = null, OnFinishDelegate OnFinish = null, object UserData = null)
		{
			Iniciar(_from, _to, _duration, _ease, backandforth, times);
			ValorCambiadoSync = OnChangeValue;
			TerminadoSync = OnFinish;
			ObjectoAsociado = UserData;
			TimingPTW.AddPTWZoom(this);
		}

		public PTWZoomSync(PTWZoomConfigData Data, OnChangeValue OnChangeValue, OnFinishDelegate OnFinish = null, object UserData = null)
			: this(Data.desde, Data.hasta, Data.duracion, Data.EaseType, Data.backandforth, Data.times, OnChangeValue, OnFinish, UserData)
		{
		}

		protected override void AvisarValor()
		{
			if (ValorCambiadoSync != null) ValorCambiadoSync(Valor, this);
		}

		protected override void AvisarFin()
		{
			TimingPTW.RemovePTWZoom(this);
			if (TerminadoSync != null) TerminadoSync(this);
		}

		public override void Dispose()
		{
			base.Dispose();
			ValorCambiadoSync = null;
			TerminadoSync = null;
		}
	}

	/// <summary>
	/// Los datos de un PTWZoomSync que se ajustan en el inspector (desde y hasta los pone el código).
	/// </summary>
	[System.Serializable]
	public class PTWZoomConfigData
	{
		public float desde;
		public float hasta = 1f;
		public float duracion = 0.5f;
		public EaseType EaseType = EaseType.easeOutCubic;
		public bool backandforth;
		public int times = 1;
	}
}
