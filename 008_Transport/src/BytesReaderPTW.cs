// The author's own code, missing from the tree, written from its callers: BytesReaderPTW, the cursor
// reader of what BytesWriterPTW writes (same sizes and order), with NetMensajeData for a message nested
// whole (header and body) inside another.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

[Serializable]
public struct BytesReaderPTW
{
	private byte[] Datos;
	/// <summary>Dónde se leerá el siguiente valor.</summary>
	public int Position;

	public BytesReaderPTW(byte[] Datos, int Posicion = 0)
	{
		this.Datos = Datos;
		Position = Posicion;
	}

	/// <summary>Empieza a leer estos bytes desde Posicion.</summary>
	public void Load(byte[] Datos, int Posicion = 0)
	{
		this.Datos = Datos;
		Position = Posicion;
	}

	public bool IsCreated
	{
		get { return Datos != null; }
	}

	/// <summary>Los bytes cargados.</summary>
	public byte[] Bytes
	{
		get { return Datos ?? new byte[0]; }
	}

	/// <summary>True cuando no queda nada por leer.</summary>
	public bool EOF
	{
		get { return Datos == null || Position >= Datos.Length; }
	}

	private int Tomar(int n)
	{
		if (Datos == null || Position + n > Datos.Length) throw new IndexOutOfRangeException("BytesReaderPTW: no quedan " + n + " bytes en la posición " + Position);
		int p = Position;
		Position += n;
		return p;
	}

	public byte Byte_Read() { return Datos[Tomar(1)]; }
	public bool Boolean_Read() { return Datos[Tomar(1)] != 0; }
	public short Short_Read() { return BitConverter.ToInt16(Datos, Tomar(2)); }
	public short Int16_Read() { return Short_Read(); }
	public ushort Ushort_Read() { return BitConverter.ToUInt16(Datos, Tomar(2)); }
	public int Int_Read() { return BitConverter.ToInt32(Datos, Tomar(4)); }
	public uint Unit_Read() { return BitConverter.ToUInt32(Datos, Tomar(4)); }
	public long Long_Read() { return BitConverter.ToInt64(Datos, Tomar(8)); }
	public ulong Ulong_Read() { return BitConverter.ToUInt64(Datos, Tomar(8)); }
	public float Float_Read() { return BitConverter.ToSingle(Datos, Tomar(4)); }
	public double Double_Read() { return BitConverter.ToDouble(Datos, Tomar(8)); }

	public string String_Read()
	{
		int n = Int_Read();
		if (n <= 0) return "";
		return Encoding.UTF8.GetString(Datos, Tomar(n), n);
	}

	public Vector2 Vector2_Read()
	{
		float x = Float_Read();
		float y = Float_Read();
		return new Vector2(x, y);
	}

	public Vector3 Vector3_Read()
	{
		float x = Float_Read();
		float y = Float_Read();
		float z = Float_Read();
		return new Vector3(x, y, z);
	}

	public Quaternion Quaternion_Read()
	{
		float x = Float_Read();
		float y = Float_Read();
		float z = Float_Read();
		float w = Float_Read();
		return new Quaternion(x, y, z, w);
	}

	public Color Color_Read()
	{
		float r = Float_Read();
		float g = Float_Read();
		float b = Float_Read();
		float a = Float_Read();
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// Los n bytes siguientes. Al final de los datos da los que quedan seguidos de ceros (como la cola sin usar de un
	/// datagrama de tamaño fijo), y la posición queda al final: así una cabecera leída en los últimos bytes de un
	/// datagrama lleno es un FinDatagrama (tipo 0), que es lo que el lector del datagrama espera.
	/// </summary>
	public byte[] Bytes_Read(int n)
	{
		if (n <= 0) return new byte[0];
		byte[] salida = new byte[n];
		int quedan = Datos == null ? 0 : Math.Max(0, Datos.Length - Position);
		if (quedan < n)
		{
			if (quedan > 0) Array.Copy(Datos, Position, salida, 0, quedan);
			Position += quedan;
			return salida;
		}
		Array.Copy(Datos, Tomar(n), salida, 0, n);
		return salida;
	}

	public byte[] Bytes_ReadToEnd()
	{
		if (Datos == null) return new byte[0];
		return Bytes_Read(Datos.Length - Position);
	}

	/// <summary>
	/// Lee un mensaje entero metido dentro de este (su cabecera y sus datos) y lo devuelve como el
	/// mensaje de su tipo: la clase con el nombre del tipo de la cabecera (TransformNetSyncPTW_Data ...)
	/// hecha con su constructor (byte[] datos, CabeceraMensaje); si no la hay, un NetMensajeBase con
	/// esos bytes.
	/// </summary>
	public NetMensajeBase NetMensajeData()
	{
		CabeceraMensaje Cabecera = new CabeceraMensaje();
		Cabecera.CabezaMensajeFromBytes(Bytes_Read(CabeceraMensaje.LongitudCabecera));
		byte[] datos = Bytes_Read(Cabecera.LongitudDatos);
		Type tipo = BuscarTipoMensaje(Cabecera.Tipo.ToString());
		if (tipo != null)
		{
			ConstructorInfo ctor = tipo.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(byte[]), typeof(CabeceraMensaje) }, null);
			if (ctor != null) return (NetMensajeBase)ctor.Invoke(new object[] { datos, Cabecera });
		}
		NetMensajeBase mensaje = new NetMensajeBase();
		mensaje.Cabecera = Cabecera;
		mensaje.writer.WriteBytes(Cabecera.Bytes);
		mensaje.writer.WriteBytes(datos);
		return mensaje;
	}

	private static Type BuscarTipoMensaje(string Nombre)
	{
		Assembly a = typeof(NetMensajeBase).Assembly;
		foreach (string n in new string[] { Nombre, Nombre + "Mensaje", "Net" + Nombre })
		{
			Type t = a.GetType(n, false);
			if (t != null && typeof(NetMensajeBase).IsAssignableFrom(t)) return t;
		}
		return null;
	}

	public void Dispose()
	{
		Datos = null;
		Position = 0;
	}
}
