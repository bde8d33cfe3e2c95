// The author's own code, missing from the tree, written from its callers: TimerPTW, a timer in
// milliseconds of real (wall-clock) time, polled with Terminado: it is used both once a frame and
// inside loops that spin within a frame ("yield a frame every 250 ms of work"), so it cannot count
// frames.
using System.Diagnostics;

public class TimerPTW
{
	/// <summary>Milisegundos de cada intervalo.</summary>
	public float TiempoTotalenMilisegundos;
	/// <summary>Al terminar un intervalo empieza otro (si no, Terminado sigue en true hasta ReStart).</summary>
	public bool Repetir;
	/// <summary>Mientras no está en marcha, Terminado es false.</summary>
	public bool Iniciado;

	private readonly Stopwatch Reloj = new Stopwatch();
	private bool TerminadoPendiente;

	/// <param name="TiempoTotalenMilisegundos">El intervalo en milisegundos.</param>
	/// <param name="Repetir">Al cumplirse vuelve a empezar.</param>
	/// <param name="Iniciar">Empieza a contar ya.</param>
	/// <param name="TerminadoAlInicio">La primera consulta de Terminado ya da true.</param>
	public TimerPTW(float TiempoTotalenMilisegundos, bool Repetir = false, bool Iniciar = true, bool TerminadoAlInicio = false)
	{
		this.TiempoTotalenMilisegundos = TiempoTotalenMilisegundos;
		this.Repetir = Repetir;
		TerminadoPendiente = TerminadoAlInicio;
		if (Iniciar) Start();
	}

	public void Start()
	{
		Iniciado = true;
		Reloj.Restart();
	}

	/// <summary>Vuelve a empezar con otro intervalo.</summary>
	public void ReStart(float TiempoTotalenMilisegundos)
	{
		this.TiempoTotalenMilisegundos = TiempoTotalenMilisegundos;
		Start();
	}

	public void ReStart()
	{
		Start();
	}

	/// <summary>Milisegundos pasados del intervalo actual.</summary>
	public float TiempoTranscurrido
	{
		get { return (float)Reloj.Elapsed.TotalMilliseconds; }
	}

	/// <summary>
	/// True si ha pasado el intervalo. Con Repetir, al darlo empieza el siguiente intervalo.
	/// </summary>
	public bool Terminado
	{
		get
		{
			if (!Iniciado) return false;
			if (TerminadoPendiente)
			{
				TerminadoPendiente = false;
				if (Repetir) Reloj.Restart();
				return true;
			}
			if (TiempoTranscurrido < TiempoTotalenMilisegundos) return false;
			if (Repetir) Reloj.Restart();
			return true;
		}
	}

	/// <summary>Lo que falta del intervalo, como "m:ss".</summary>
	public string TiempoRestanteString
	{
		get
		{
			float restante = TiempoTotalenMilisegundos - TiempoTranscurrido;
			if (restante < 0f) restante = 0f;
			int segundos = (int)System.Math.Ceiling(restante / 1000f);
			return (segundos / 60).ToString() + ":" + (segundos % 60).ToString("00");
		}
	}
}
