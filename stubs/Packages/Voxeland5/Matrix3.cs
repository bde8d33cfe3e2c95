// Stand-in for Voxeland 5 (namespace Voxeland5): Matrix3<T> (a 3D array placed at an offset, x fastest,
// then z, then y) and Matrix2<T> (the 2D one; the author's grass layer of a Matrix3).
// Written from the scripts' calls.
using System;

namespace Voxeland5
{
    [Serializable]
    public class Matrix3<T>
    {
        public CoordCube cube;
        public T[] array;
        public int count;
        /// <summary>Author: the 2D layer (grass) that goes with this matrix.</summary>
        public Matrix2<T> Matrix2;

        public Matrix3(int offsetX, int offsetY, int offsetZ, int sizeX, int sizeY, int sizeZ, T[] array = null)
        {
            cube = new CoordCube(new CoordDir(offsetX, offsetY, offsetZ), new CoordDir(sizeX, sizeY, sizeZ));
            count = Math.Max(0, sizeX) * Math.Max(0, sizeY) * Math.Max(0, sizeZ);
            this.array = array != null && array.Length == count ? array : new T[count];
            Matrix2 = new Matrix2<T>(offsetX, offsetZ, sizeX, sizeZ);
        }

        public Matrix3(CoordDir offset, CoordDir size) : this(offset.x, offset.y, offset.z, size.x, size.y, size.z) { }

        /// <summary>The value at world block (x, y, z).</summary>
        public T this[int x, int y, int z]
        {
            get { return array[Index(x, y, z)]; }
            set { array[Index(x, y, z)] = value; }
        }

        public int Index(int x, int y, int z)
        {
            return ((y - cube.offset.y) * cube.size.z + (z - cube.offset.z)) * cube.size.x + (x - cube.offset.x);
        }

        public Matrix3<T> Copy()
        {
            var copy = new Matrix3<T>(cube.offset.x, cube.offset.y, cube.offset.z, cube.size.x, cube.size.y, cube.size.z, (T[])array.Clone());
            copy.Matrix2 = Matrix2?.Copy();
            return copy;
        }
    }

    [Serializable]
    public class Matrix2<T>
    {
        public CoordRect rect;
        public T[] array;
        public int count;

        public Matrix2(int offsetX, int offsetZ, int sizeX, int sizeZ)
        {
            rect = new CoordRect(offsetX, offsetZ, sizeX, sizeZ);
            count = Math.Max(0, sizeX) * Math.Max(0, sizeZ);
            array = new T[count];
        }

        public T this[int x, int z]
        {
            get { return array[(z - rect.offset.z) * rect.size.x + (x - rect.offset.x)]; }
            set { array[(z - rect.offset.z) * rect.size.x + (x - rect.offset.x)] = value; }
        }

        public Matrix2<T> Copy()
        {
            var copy = new Matrix2<T>(rect.offset.x, rect.offset.z, rect.size.x, rect.size.z);
            copy.array = (T[])array.Clone();
            return copy;
        }
    }
}
