// The author's own code, missing from the tree, written from its callers: PorralCore.HTTPPTW, the
// author's HTTP request to the web server. Fields go as a form (Base64 like the rest of the program's
// forms unless told not to), files as binary parts; Send hands the request on to UnityWebRequest and
// polls it once a frame through TimingPTW, then calls DelegadoOK with the reply text (the body stays in
// FileFromServer / TextureFromServer) or DelegadoError with the error. GetAssetBundle downloads a
// bundle and keeps it in the in-memory cache of downloaded bundles (DameBundle).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace PorralCore
{
	public class HTTPPTW
	{
		public delegate void DelegadoOK(string result, HTTPPTW HTTPPTW);
		public delegate void DelegadoError(string result, HTTPPTW HTTPPTW);
		public delegate void ProgresoDelegado(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW);

		/// <summary>La dirección pedida.</summary>
		public string url;
		/// <summary>Dato libre de quien hace la petición (se lee en los avisos).</summary>
		public string Tag;
		/// <summary>True si la petición pide la primera página del paginador (SetPaginador con índice 0).</summary>
		public bool PaginaInicial;
		/// <summary>El texto de la respuesta (o el error) cuando ha terminado.</summary>
		public string Respuesta = "";
		/// <summary>El error, vacío si ha ido bien.</summary>
		public string Error = "";
		/// <summary>True mientras la petición está en marcha.</summary>
		public bool Enviando;
		/// <summary>True cuando ha terminado, bien o mal.</summary>
		public bool Terminado;
		/// <summary>El bundle de GetAssetBundle.</summary>
		public AssetBundle bundleDescargado;

		private WWWForm Datos;
		private int NumeroCampos;
		private UnityWebRequest Peticion;
		private TimingPTW.PorralCoroutineHandle Corrutina;
		private DelegadoOK OnOK;
		private DelegadoError OnError;
		private ProgresoDelegado OnProgress;
		private byte[] _FileFromServer;
		private Texture2D _TextureFromServer;
		private bool EsBundle;
		private bool Disposed;

		private static readonly List<BundlesPTW> BundlesDescargados = new List<BundlesPTW>();

		public HTTPPTW(string url)
		{
			this.url = url;
		}

		#region Campos
		/// <summary>
		/// Añade un campo al formulario. Codificar en Base64 (por defecto) como esperan los
		/// formularios del servidor.
		/// </summary>
		public void AddField(string Nombre, string Valor, bool Codificar = true)
		{
			if (Datos == null) Datos = new WWWForm();
			if (Valor == null) Valor = "";
			Datos.AddField(Nombre, Codificar ? Encode64(Valor) : Valor);
			NumeroCampos++;
		}

		public void AddField(string Nombre, int Valor, bool Codificar = true)
		{
			AddField(Nombre, Valor.ToString(System.Globalization.CultureInfo.InvariantCulture), Codificar);
		}

		public void AddField(string Nombre, long Valor, bool Codificar = true)
		{
			AddField(Nombre, Valor.ToString(System.Globalization.CultureInfo.InvariantCulture), Codificar);
		}

		public void AddField(string Nombre, float Valor, bool Codificar = true)
		{
			AddField(Nombre, Valor.ToString(System.Globalization.CultureInfo.InvariantCulture), Codificar);
		}

		public void AddField(string Nombre, double Valor, bool Codificar = true)
		{
			AddField(Nombre, Valor.ToString(System.Globalization.CultureInfo.InvariantCulture), Codificar);
		}

		/// <summary>Añade un fichero (una parte binaria del formulario con el nombre del campo).</summary>
		public void AddFileData(string Nombre, byte[] Fichero)
		{
			if (Datos == null) Datos = new WWWForm();
			Datos.AddBinaryData(Nombre, Fichero ?? new byte[0], Nombre, "application/octet-stream");
			NumeroCampos++;
		}

		/// <summary>
		/// Pide una página: PI es el índice del primer elemento y EPP cuántos elementos (sin codificar,
		/// como los manda RecientesController).
		/// </summary>
		public void SetPaginador(int Index, int NumeroElementos)
		{
			PaginaInicial = Index == 0;
			AddField("PI", Index, false);
			AddField("EPP", NumeroElementos, false);
		}
		#endregion

		#region Envio
		/// <summary>
		/// Lanza la petición: POST con los campos si hay alguno, GET si no. Los avisos llegan en
		/// frames siguientes. RespuestaTexto y UsarCache se aceptan como los pasa el código: la
		/// respuesta se guarda siempre como texto y como bytes, y nada se cachea salvo los bundles.
		/// </summary>
		public void Send(bool RespuestaTexto = true, DelegadoOK OnOK = null, DelegadoError OnError = null, ProgresoDelegado OnProgress = null, bool UsarCache = true)
		{
			if (Disposed) return;
			this.OnOK = OnOK;
			this.OnError = OnError;
			this.OnProgress = OnProgress;
			EsBundle = false;
			Lanzar();
		}

		/// <summary>
		/// Descarga un bundle. Si ya se descargó en esta sesión (DameBundle) se da el de memoria.
		/// </summary>
		public void GetAssetBundle(string url, DelegadoOK OnOK, DelegadoError OnError, ProgresoDelegado OnProgress = null)
		{
			if (Disposed) return;
			this.url = url;
			this.OnOK = OnOK;
			this.OnError = OnError;
			this.OnProgress = OnProgress;
			EsBundle = true;
			BundlesPTW enMemoria = DameBundle(url);
			if (enMemoria != null && enMemoria.Bundle != null)
			{
				bundleDescargado = enMemoria.Bundle;
				Corrutina = TimingPTW.RunCoroutine(AvisarDesdeMemoria());
				return;
			}
			Lanzar();
		}

		private IEnumerator<float> AvisarDesdeMemoria()
		{
			Enviando = true;
			yield return 0f;
			Enviando = false;
			Terminado = true;
			if (!Disposed && OnOK != null) OnOK("OK", this);
		}

		private void Lanzar()
		{
			Terminado = false;
			Respuesta = "";
			Error = "";
			_FileFromServer = null;
			_TextureFromServer = null;
			try
			{
				Peticion = NumeroCampos > 0 ? UnityWebRequest.Post(url, Datos) : UnityWebRequest.Get(url);
				Peticion.SendWebRequest();
			}
			catch (Exception e)
			{
				Peticion = null;
				Error = e.Message;
			}
			Enviando = true;
			Corrutina = TimingPTW.RunCoroutine(Esperar());
		}

		private IEnumerator<float> Esperar()
		{
			float BytesAnteriores = 0f;
			while (Peticion != null && !Peticion.isDone)
			{
				if (OnProgress != null)
				{
					float bytes = (float)Peticion.downloadedBytes;
					float total = TotalBytes(bytes);
					OnProgress(Peticion.downloadProgress, bytes - BytesAnteriores, total, this);
					BytesAnteriores = bytes;
				}
				yield return 0f;
				if (Disposed) yield break;
			}
			if (Disposed) yield break;
			Terminar();
		}

		private float TotalBytes(float bytes)
		{
			string longitud = Peticion.GetResponseHeader("Content-Length");
			long total;
			if (longitud != null && long.TryParse(longitud, out total)) return total;
			return bytes;
		}

		private void Terminar()
		{
			Enviando = false;
			Terminado = true;
			bool ok = false;
			if (Peticion != null)
			{
				if (Peticion.result == UnityWebRequest.Result.Success)
				{
					ok = true;
					_FileFromServer = Peticion.downloadHandler != null ? Peticion.downloadHandler.data : null;
					if (_FileFromServer == null) _FileFromServer = new byte[0];
					Respuesta = Encoding.UTF8.GetString(_FileFromServer);
				}
				else
				{
					Error = string.IsNullOrEmpty(Peticion.error) ? Peticion.result.ToString() : Peticion.error;
				}
				Peticion.Dispose();
				Peticion = null;
			}
			if (ok && EsBundle)
			{
				bundleDescargado = AssetBundle.LoadFromMemory(_FileFromServer);
				if (bundleDescargado == null)
				{
					ok = false;
					Error = "El fichero descargado no es un AssetBundle: " + url;
				}
				else
				{
					BundlesDescargadosAdd(new BundlesPTW(bundleDescargado, url));
				}
			}
			if (OnProgress != null && ok)
			{
				float total = _FileFromServer.Length;
				OnProgress(1f, 0f, total, this);
			}
			if (ok)
			{
				if (OnOK != null) OnOK(Respuesta, this);
			}
			else
			{
				Respuesta = Error;
				Debug.LogWarning("HTTPPTW error en " + url + ": " + Error);
				if (OnError != null) OnError(Error, this);
			}
		}
		#endregion

		#region Respuesta
		/// <summary>Los bytes de la respuesta (un fichero descargado).</summary>
		public byte[] FileFromServer
		{
			get { return _FileFromServer; }
		}

		/// <summary>La respuesta como imagen (jpg/png); null si no hay respuesta o no es imagen.</summary>
		public Texture2D TextureFromServer
		{
			get
			{
				if (_TextureFromServer == null && _FileFromServer != null && _FileFromServer.Length > 0)
				{
					Texture2D t = new Texture2D(2, 2);
					if (t.LoadImage(_FileFromServer))
					{
						t.name = url;
						_TextureFromServer = t;
					}
				}
				return _TextureFromServer;
			}
		}
		#endregion

		/// <summary>Cancela la petición si sigue en marcha; sus avisos ya no llegan.</summary>
		public void Dispose()
		{
			Disposed = true;
			TimingPTW.KillCoroutines(Corrutina);
			if (Peticion != null)
			{
				try
				{
					if (!Peticion.isDone) Peticion.Abort();
					Peticion.Dispose();
				}
				catch (Exception)
				{
				}
				Peticion = null;
			}
			Enviando = false;
			OnOK = null;
			OnError = null;
			OnProgress = null;
		}

		#region Bundles descargados
		/// <summary>El bundle ya descargado de esa dirección, o null.</summary>
		public static BundlesPTW DameBundle(string url)
		{
			for (int i = 0; i < BundlesDescargados.Count; i++)
			{
				if (BundlesDescargados[i].url == url) return BundlesDescargados[i];
			}
			return null;
		}

		/// <summary>Guarda un bundle descargado (el de la misma dirección se sustituye).</summary>
		public static void BundlesDescargadosAdd(BundlesPTW Bundle)
		{
			if (Bundle == null) return;
			for (int i = BundlesDescargados.Count - 1; i >= 0; i--)
			{
				if (BundlesDescargados[i].url == Bundle.url) BundlesDescargados.RemoveAt(i);
			}
			BundlesDescargados.Add(Bundle);
		}

		/// <summary>Descarga de memoria todos los bundles guardados y vacía la lista.</summary>
		public static void DisposeBundlesDescargados()
		{
			for (int i = 0; i < BundlesDescargados.Count; i++)
			{
				BundlesDescargados[i].Dispose();
			}
			BundlesDescargados.Clear();
		}
		#endregion

		private static string Encode64(string cadena)
		{
			// Como helperPTW.Encode64: la cadena vacía se queda vacía.
			return cadena == "" ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(cadena));
		}
	}

	/// <summary>Un bundle descargado y la dirección de la que vino.</summary>
	public class BundlesPTW
	{
		public AssetBundle Bundle;
		public string url;

		public BundlesPTW(AssetBundle Bundle, string url)
		{
			this.Bundle = Bundle;
			this.url = url;
		}

		public void Dispose()
		{
			if (Bundle != null) Bundle.Unload(false);
			Bundle = null;
		}
	}
}
