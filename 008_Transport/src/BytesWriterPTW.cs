// The author's own code, missing from the tree, written from its callers: BytesWriterPTW, the growable
// binary writer of the network messages (little-endian: byte 1, bool 1, ushort 2, int 4, long 8,
// float 4; a string as its int length in bytes and its UTF-8; arrays raw, their length written apart by
// the caller). A struct: the default value writes too, creating its buffer on the first write.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public struct BytesWriterPTW
{
	private List<byte> Buffer;
	private byte[] Cache;

	public BytesWriterPTW(int Capacidad)
	{
		Buffer = new List<byte>(Capacidad > 0 ? Capacidad : 16);
		Cache = null;
	}

	public BytesWriterPTW(bool Crear)
	{
		Buffer = Crear ? new List<byte>(64) : null;
		Cache = null;
	}

	/// <summary>True cuando tiene buffer (se ha creado o se ha escrito algo).</summary>
	public bool IsCreated
	{
		get { return Buffer != null; }
	}

	/// <summary>Lo escrito hasta ahora.</summary>
	public byte[] Bytes
	{
		get
		{
			if (Buffer == null) return new byte[0];
			if (Cache == null) Cache = Buffer.ToArray();
			return Cache;
		}
	}

	/// <summary>Lo escrito (el mismo array que Bytes).</summary>
	public byte[] _bytes
	{
		get { return Bytes; }
	}

	private void Poner(byte[] datos)
	{
		if (Buffer == null) Buffer = new List<byte>(64);
		Buffer.AddRange(datos);
		Cache = null;
	}

	public void WriteBytes(byte valor)
	{
		if (Buffer == null) Buffer = new List<byte>(64);
		Buffer.Add(valor);
		Cache = null;
	}

	public void WriteBytes(bool valor) { WriteBytes((byte)(valor ? 1 : 0)); }
	public void WriteBytes(short valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(ushort valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(int valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(uint valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(long valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(ulong valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(float valor) { Poner(BitConverter.GetBytes(valor)); }
	public void WriteBytes(double valor) { Poner(BitConverter.GetBytes(valor)); }

	/// <summary>La longitud en bytes (int) y el texto en UTF-8; null se escribe como vacío.</summary>
	public void WriteBytes(string valor)
	{
		byte[] texto = Encoding.UTF8.GetBytes(valor ?? "");
		WriteBytes(texto.Length);
		Poner(texto);
	}

	/// <summary>Los bytes tal cual, sin longitud.</summary>
	public void WriteBytes(byte[] valor)
	{
		if (valor == null) return;
		Poner(valor);
	}

	/// <summary>Los floats tal cual, sin longitud.</summary>
	public void WriteBytes(float[] valor)
	{
		if (valor == null) return;
		byte[] datos = new byte[valor.Length * 4];
		System.Buffer.BlockCopy(valor, 0, datos, 0, datos.Length);
		Poner(datos);
	}

	public void WriteBytes(Vector2 valor)
	{
		WriteBytes(valor.x);
		WriteBytes(valor.y);
	}

	public void WriteBytes(Vector3 valor)
	{
		WriteBytes(valor.x);
		WriteBytes(valor.y);
		WriteBytes(valor.z);
	}

	public void WriteBytes(Quaternion valor)
	{
		WriteBytes(valor.x);
		WriteBytes(valor.y);
		WriteBytes(valor.z);
		WriteBytes(valor.w);
	}

	public void WriteBytes(Color valor)
	{
		WriteBytes(valor.r);
		WriteBytes(valor.g);
		WriteBytes(valor.b);
		WriteBytes(valor.a);
	}

	/// <summary>Termina de escribir: Bytes queda con lo escrito.</summary>
	public void EndWrite()
	{
		if (Buffer == null) Buffer = new List<byte>();
		Cache = null;
	}

	/// <summary>
	/// Termina el mensaje: pone delante la cabecera con la longitud de lo escrito como LongitudDatos.
	/// </summary>
	public void EndWriteAndInsertCabecera(CabeceraMensaje Cabecera)
	{
		if (Buffer == null) Buffer = new List<byte>();
		Cabecera.LongitudDatos = (ushort)Buffer.Count;
		Buffer.InsertRange(0, Cabecera.Bytes);
		Cache = null;
	}

	/// <summary>Vacía lo escrito (el buffer se conserva).</summary>
	public void Clear()
	{
		if (Buffer != null) Buffer.Clear();
		Cache = null;
	}

	public void Dispose()
	{
		Buffer = null;
		Cache = null;
	}
}
