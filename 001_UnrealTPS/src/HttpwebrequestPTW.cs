using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class HttpwebrequestPTW
{
	public string url;

	private bool EjecutandoINT;

	private WWW www;

	public WWWForm Datos;

	public bool esBundle;

	private bool descodificarRespuestaAutomaticamente;

	private string NombreFichero;

	public bool FicheroEnCache;

	public string Respuesta = "";

	public AssetBundle _assetBundle;

	private Texture2D Textura;

	private bool Local;

	public static string helperPTWServidorURL;

	public static bool helperPTWLocalHost;

	/// <summary>
	/// When a bundle came from the in-memory cache there is no WWW, so the stored bundle is
	/// returned instead.
	/// </summary>
	public AssetBundle assetBundle
	{
		get
		{
			if (www == null)
			{
				return _assetBundle;
			}
			return www.assetBundle;
		}
	}

	public byte[] bytes => www.bytes;

	public int size
	{
		get
		{
			if (www != null)
			{
				return www.size;
			}
			return 0;
		}
	}

	public string error
	{
		get
		{
			if (www != null && www.error != null)
			{
				return www.error;
			}
			return "";
		}
	}

	public string text
	{
		get
		{
			if (www != null)
			{
				return www.text;
			}
			return "";
		}
	}

	public Sprite SpriteFromTexture
	{
		get
		{
			if (texture.Isnull())
			{
				return null;
			}
			return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
		}
	}

	public Texture2D texture
	{
		get
		{
			// Each read while a download is live writes the cache file again and builds a new
			// texture from the response.
			if (www != null && !FicheroEnCache)
			{
				if (!www.texture.Isnull() && www.texture.width != 0)
				{
					HelperCache.GuardarTextureenCache(www.texture, NombreFichero, subdirectorioCache, 75, true);
					Textura = new Texture2D(0, 0, TextureFormat.RGBA32, mipChain: false);
					www.LoadImageIntoTexture(Textura);
				}
				else
				{
					Textura = HelperCache.TexturaNula.Clone();
				}
			}
			else if (Textura == null)
			{
				string rutaCache = HelperCache.CrearPathFichero(HelperCache.CacheFolder, NombreFichero);
				if (File.Exists(rutaCache))
				{
					Textura = new Texture2D(0, 0, TextureFormat.RGBA32, mipChain: false);
					Textura.LoadImage(File.ReadAllBytes(rutaCache));
				}
				else
				{
					Textura = null;
				}
			}
			return Textura;
		}
	}

	public Texture2D LoadImageIntoTexture(bool Miniatura = false, float MultiplicadorNewSize = 0.5f)
	{
		try
		{
			Texture2D texture2D = new Texture2D(0, 0, TextureFormat.RGBA32, mipChain: false);
			if (!FicheroEnCache)
			{
				string errorDescarga = www.error;
				if (errorDescarga != null && errorDescarga != "")
				{
					DebugPTW.LogWarning("Error www.error LoadImageIntoTexture: " + errorDescarga);
					return null;
				}
				www.LoadImageIntoTexture(texture2D);
				texture2D.name = NombreFichero;
				if (texture2D.width != 0 && !texture2D.Isnull())
				{
					HelperCache.GuardarTextureenCache(texture2D, NombreFichero, subdirectorioCache, 75, true);
				}
				else
				{
					texture2D = HelperCache.TexturaNula.Clone();
				}
				// The full-size image is cached before resizing, so both the original and the
				// "-min" copy exist on disk.
				if (Miniatura && texture2D.width != 0 && !texture2D.Isnull())
				{
					// Only images wider than 256 px are resized. For example, 1024x768 at the
					// default 0.5 gives 512x384.
					if (texture2D.width > 256)
					{
						TextureScale.Bilinear(texture2D, (int)(texture2D.width * MultiplicadorNewSize), (int)(texture2D.height * MultiplicadorNewSize));
					}
					// Only the first and last dot-separated parts are kept: "foto.png" becomes
					// "foto-min.png" and "a.b.png" becomes "a-min.png".
					string[] partesNombre = NombreFichero.Split(".".ToCharArray());
					string nombreMiniatura = partesNombre[0] + "-min." + partesNombre[partesNombre.Length - 1];
					HelperCache.GuardarTextureenCache(texture2D, nombreMiniatura, subdirectorioCache, 75, true);
				}
			}
			else
			{
				if (Miniatura)
				{
					string[] partesNombre = NombreFichero.Split(".".ToCharArray());
					// This overwrites NombreFichero on the instance, so later reads use the
					// thumbnail name.
					NombreFichero = partesNombre[0] + "-min." + partesNombre[partesNombre.Length - 1];
				}
				string rutaCache = HelperCache.CrearPathFichero(HelperCache.CacheFolder, NombreFichero);
				if (File.Exists(rutaCache))
				{
					texture2D.LoadImage(File.ReadAllBytes(rutaCache));
				}
				else
				{
					DebugPTW.LogError("Error LoadImageIntoTexture: " + rutaCache);
				}
				if (texture2D.width == 0 || texture2D.Isnull())
				{
					texture2D = HelperCache.TexturaNula;
				}
				texture2D.name = NombreFichero;
			}
			return texture2D;
		}
		catch (Exception ex)
		{
			DebugPTW.LogError("Error LoadImageIntoTexture: " + ex.Message);
			return null;
		}
	}

	private string subdirectorioCache { get; set; } = "";


	public HttpwebrequestPTW(string url, long FileSize)
	{
		HttwebrequestPTW_Crear(url, "", ParametrosCodificados: true, esBundle: false, 0u, descodificarRespuestaAutomaticamente: false, "", FileSize);
	}

	public HttpwebrequestPTW(string url, string parametros = "", bool ParametrosCodificados = true, bool esBundle = false, uint CRC = 0u, bool descodificarRespuestaAutomaticamente = false, string subdirectorioCache = "", long FileSize = 0L, bool CodificarParametros = true)
	{
		HttwebrequestPTW_Crear(url, parametros, ParametrosCodificados, esBundle, CRC, descodificarRespuestaAutomaticamente, subdirectorioCache, FileSize, CodificarParametros);
	}

	private void HttwebrequestPTW_Crear(string url, string parametros = "", bool ParametrosCodificados = true, bool esBundle = false, uint CRC = 0u, bool descodificarRespuestaAutomaticamente = false, string subdirectorioCache = "", long FileSize = 0L, bool CodificarParametros = true)
	{
		try
		{
			Local = false;
			this.subdirectorioCache = subdirectorioCache;
			FicheroEnCache = false;
			Textura = null;
			this.descodificarRespuestaAutomaticamente = descodificarRespuestaAutomaticamente;
			this.url = url;
			// The match is case-sensitive. The path is re-escaped with '+' turned into %20,
			// because EscapeURL writes spaces as '+'.
			if (url.Contains("File:///"))
			{
				url = url.Replace("File:///", "");
				this.url = "File:///" + SafeFilePath(url);
			}
			this.esBundle = esBundle;
			if (parametros != "")
			{
				Datos = new WWWForm();
				string textoLog = "";
				string[] pares = parametros.Split("&".ToCharArray());
				foreach (string par in pares)
				{
					// Each pair must contain '='. A pair without one throws when index 1 is read.
					string[] partes = par.Split("=".ToCharArray());
					if (CodificarParametros)
					{
						textoLog = textoLog + partes[0] + "=" + Encode64(partes[1]) + "&";
						Datos.AddField(partes[0], Encode64(partes[1]));
						continue;
					}
					textoLog = textoLog + partes[0] + "=";
					string valor = "";
					// Splitting drops every '=', so the segments after the key are joined back with '='. For
					// example, "k=abc==" splits to ["k","abc","",""] and is rebuilt as "abc==".
					for (int j = 1; j < partes.Length; j++)
					{
						valor += ((j > 1) ? "=" : "") + partes[j];
						textoLog += ((j > 1) ? "=" : "") + partes[j];
					}
					textoLog += "&";
					Datos.AddField(partes[0], valor);
				}
				// This string is only for logging. The request is sent as a POST with Datos.
				textoLog = this.url + "?" + textoLog;
				if (helperPTWLocalHost)
				{
					this.url = this.url.Replace("/" + helperPTWServidorURL, "localhost:49941");
					textoLog = textoLog.Replace("/" + helperPTWServidorURL, "localhost:49941");
				}
				DebugPTW.Log(textoLog);
				www = new WWW(this.url, Datos);
			}
			else if (esBundle)
			{
				PorralCore.BundlesPTW bundlesPTW = PorralCore.HTTPPTW.DameBundle(this.url);
				if (bundlesPTW == null)
				{
					www = WWW.LoadFromCacheOrDownload(this.url, 0);
					return;
				}
				// With no WWW and FicheroEnCache set, Finalizado reports completion at once and
				// assetBundle returns the stored bundle.
				www = null;
				EjecutandoINT = true;
				FicheroEnCache = true;
				_assetBundle = bundlesPTW.Bundle;
			}
			else
			{
				if (url.IndexOf(".jpg", 0, StringComparison.InvariantCultureIgnoreCase) != -1 || url.IndexOf(".png", 0, StringComparison.InvariantCultureIgnoreCase) != -1)
				{
					string[] partesUrl = url.Split("/".ToCharArray());
					NombreFichero = partesUrl[partesUrl.Length - 1];
					if (HelperCache.FicheroEnCache(NombreFichero, FileSize))
					{
						FicheroEnCache = true;
						return;
					}
				}
				www = new WWW(this.url);
				DebugPTW.Log(this.url);
			}
		}
		catch (Exception)
		{
			throw;
		}
	}

	internal float UploadProgress()
	{
		if (EjecutandoINT || www != null)
		{
			return www.uploadProgress;
		}
		return 0f;
	}

	public HttpwebrequestPTW(string url, WWWForm Datos)
	{
		this.url = url;
		www = new WWW(this.url, Datos);
	}

	public void Dispose()
	{
		try
		{
			if (www != null)
			{
				www.Dispose();
			}
			Datos = null;
			www = null;
		}
		catch (Exception)
		{
			throw;
		}
	}

	public Texture2D LoadImageIntoTexture()
	{
		try
		{
			Texture2D texture2D = new Texture2D(0, 0, TextureFormat.RGBA32, mipChain: false);
			if (!FicheroEnCache)
			{
				www.LoadImageIntoTexture(texture2D);
				texture2D.name = NombreFichero;
				// A failed decode leaves Unity's 8x8 placeholder, so any 8x8 result, even a real
				// one, is treated as failure and returns null.
				if (texture2D.width == 8 && texture2D.height == 8)
				{
					return null;
				}
				HelperCache.GuardarTextureenCache(texture2D, NombreFichero, subdirectorioCache, 75, true);
			}
			else
			{
				string rutaCache = HelperCache.CrearPathFichero(HelperCache.CacheFolder, NombreFichero);
				if (File.Exists(rutaCache))
				{
					texture2D.LoadImage(File.ReadAllBytes(rutaCache));
				}
				if (texture2D.width == 8 && texture2D.height == 8)
				{
					return null;
				}
				texture2D.name = NombreFichero;
			}
			return texture2D;
		}
		catch (Exception)
		{
			return null;
		}
	}

	private string SafeFilePath(string _enter)
	{
		// Spaces become %20 rather than '+', because '+' inside a file path is not read back as a
		// space.
		return WWW.EscapeURL(_enter, Encoding.Default).Replace("+", "%20");
	}

	private void Start()
	{
		Respuesta = "";
	}

	public string CodificarParametros(string parametros)
	{
		string resultado = "";
		string[] pares = parametros.Split("&".ToCharArray());
		foreach (string par in pares)
		{
			string[] partes = par.Split("=".ToCharArray());
			partes[1] = Encode64(partes[1]);
			resultado = resultado + partes[0] + "=" + partes[1] + "&";
		}
		return resultado;
	}

	public string Encode64(string cadena)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(cadena));
	}

	public bool Finalizado()
	{
		if (FicheroEnCache)
		{
			return true;
		}
		if (www != null && www.isDone)
		{
			try
			{
				// On failure Respuesta holds the error text instead of the body. An undecodable
				// Base64 body becomes "".
				Respuesta = ((www.error == null || www.error == "") ? (descodificarRespuestaAutomaticamente ? Decode64toString(www.text) : www.text) : www.error);
			}
			catch (Exception)
			{
			}
			EjecutandoINT = false;
			return true;
		}
		if (www == null)
		{
			DebugPTW.LogError("www es nulo!!!");
		}
		Respuesta = "";
		return false;
	}

	public bool Ejecutando()
	{
		if (((EjecutandoINT || www.isDone) && Finalizado()) ? true : false)
		{
			return true;
		}
		return false;
	}

	public float progress()
	{
		if (www != null)
		{
			return www.progress;
		}
		return 0f;
	}

	public IEnumerator Execute()
	{
		// The coroutine yields once at most; callers poll Finalizado or Ejecutando for completion.
		if (!Ejecutando())
		{
			EjecutandoINT = true;
			yield return null;
		}
	}

	public static string Decode64toString(string base64Encoded)
	{
		try
		{
			// Empty or invalid Base64 returns "", so an empty result does not distinguish the two.
			if (base64Encoded == "")
			{
				return "";
			}
			return BytetoString(Convert.FromBase64String(base64Encoded));
		}
		catch (Exception ex)
		{
			DebugPTW.Log(ex.Message);
			return "";
		}
	}

	public static string BytetoString(byte[] data)
	{
		return Encoding.UTF8.GetString(data);
	}
}
