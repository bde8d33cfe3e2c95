// The author's own code, missing from the tree, written from its callers: ArrayPTW.Add, the two byte
// arrays one after the other (a message header and its body).
public static class ArrayPTW
{
	public static byte[] Add(this byte[] a, byte[] b)
	{
		if (a == null) a = new byte[0];
		if (b == null) b = new byte[0];
		byte[] salida = new byte[a.Length + b.Length];
		System.Buffer.BlockCopy(a, 0, salida, 0, a.Length);
		System.Buffer.BlockCopy(b, 0, salida, a.Length, b.Length);
		return salida;
	}
}
