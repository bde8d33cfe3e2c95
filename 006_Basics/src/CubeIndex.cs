// The author's own code, missing from the tree, written from its callers (GridMono): CubeIndex, the
// cube coordinates of a hexagonal tile (x + y + z = 0). Two coordinates give the third. ToString is
// the key of the grid's dictionary.
using System;
using UnityEngine;

[Serializable]
public struct CubeIndex
{
	public int x;
	public int y;
	public int z;

	public CubeIndex(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>Desde coordenadas axiales (x, z): y = -x - z.</summary>
	public CubeIndex(int x, int z)
	{
		this.x = x;
		this.z = z;
		this.y = -x - z;
	}

	public static CubeIndex operator +(CubeIndex uno, CubeIndex dos)
	{
		return new CubeIndex(uno.x + dos.x, uno.y + dos.y, uno.z + dos.z);
	}

	public override string ToString()
	{
		return "[" + x.ToString() + "," + y.ToString() + "," + z.ToString() + "]";
	}
}
