// The author's own code, missing from the tree, written from its callers: the small pieces of the
// author's core library that the callers name with PorralCore: ArrayExtensions.CRC32 and Crc32 (the
// datagram checksum), HMACMD5_PTW (the keyed hash the passwords are sent with) and
// PorralCore.PorralCore.ServerMode. (The general extension methods are in ExtensionesPTW.cs, global.)
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace PorralCore
{
	/// <summary>Estado de la librería para todo el programa.</summary>
	public static class PorralCore
	{
		/// <summary>True cuando el programa corre como servidor (lo pone PruebaServidor al arrancar).</summary>
		public static bool ServerMode;
	}

	public static class ArrayExtensions
	{
		/// <summary>El CRC-32 (IEEE 802.3, el de zip) de los bytes, de 0 a 2^32-1.</summary>
		public static long CRC32(this byte[] Datos)
		{
			Crc32 crc = new Crc32();
			crc.Update(Datos);
			return crc.Value;
		}
	}

	/// <summary>CRC-32 acumulado: Reset, Update con cada trozo y Value.</summary>
	public class Crc32
	{
		private static readonly uint[] Tabla = CrearTabla();
		private uint Crc = 0xFFFFFFFFu;

		private static uint[] CrearTabla()
		{
			uint[] tabla = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				tabla[i] = c;
			}
			return tabla;
		}

		public void Reset()
		{
			Crc = 0xFFFFFFFFu;
		}

		public void Update(byte[] Datos)
		{
			if (Datos == null) return;
			Update(Datos, 0, Datos.Length);
		}

		public void Update(byte[] Datos, int Inicio, int Longitud)
		{
			uint c = Crc;
			for (int i = Inicio; i < Inicio + Longitud; i++)
			{
				c = Tabla[(c ^ Datos[i]) & 0xFF] ^ (c >> 8);
			}
			Crc = c;
		}

		/// <summary>El CRC de lo acumulado desde el último Reset.</summary>
		public long Value
		{
			get { return (long)(Crc ^ 0xFFFFFFFFu); }
		}
	}

	/// <summary>HMAC-MD5 con una clave fija.</summary>
	public class HMACMD5_PTW
	{
		private readonly byte[] Clave;

		public HMACMD5_PTW(byte[] Clave)
		{
			this.Clave = Clave ?? new byte[0];
		}

		/// <summary>El HMAC-MD5 del texto (UTF-8) con la clave, en Base64.</summary>
		public string Encode64(string Texto)
		{
			using (HMACMD5 hmac = new HMACMD5(Clave))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(Texto ?? "")));
			}
		}
	}
}
