// Stand-in for Voxeland 5 (namespace Voxeland5): Data, the voxel terrain: areas of 64x64 columns; each
// area holds one line per x and one column per z; a line keeps the runs of its columns back to back
// (types[i] stacked level[i] blocks high, bottom up, emptyByte for air) and each column knows its start
// and count of runs, its top type and its top level (the sum of its levels). New areas come from the
// generator (planar: one run of blockType up to level). Blocks are read into and written from
// Matrix3<byte> boxes; grass and objects are kept per block; the whole terrain serializes to bytes and
// back (the format is this stand-in's own). Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Voxeland5
{
    [Serializable]
    public class Data
    {
        public const int AreaSize = 64;
        public static byte emptyByte = 255;

        public ChunkGrid<Area> areas = new ChunkGrid<Area>();
        public Generator generator = new Generator();
        private readonly Dictionary<CoordDir, int> objects = new Dictionary<CoordDir, int>();

        [Serializable]
        public class Area
        {
            public CoordRect rect;
            public Line[] lines;
            internal byte[] grass;

            [Serializable]
            public class Line
            {
                public List<byte> types = new List<byte>();
                public List<byte> level = new List<byte>();
                public Column[] columns;

                [Serializable]
                public struct Column
                {
                    public int start;
                    public byte count;
                    public byte topType;
                    public ushort topLevel;
                }

                public Line(int columnCount)
                {
                    columns = new Column[columnCount];
                    Reset();
                }

                /// <summary>Empties every column.</summary>
                public void Reset()
                {
                    types.Clear();
                    level.Clear();
                    for (int i = 0; i < columns.Length; i++) columns[i] = new Column { start = 0, count = 0, topType = emptyByte, topLevel = 0 };
                }

                /// <summary>The column's blocks, bottom up (emptyByte for air).</summary>
                internal byte[] Decode(int column)
                {
                    var c = columns[column];
                    var stack = new List<byte>();
                    for (int i = c.start; i < c.start + c.count && i < types.Count && i < level.Count; i++)
                        for (int k = 0; k < level[i]; k++) stack.Add(types[i]);
                    return stack.ToArray();
                }

                /// <summary>Replaces the column's runs by those of the stack (bottom up) and moves the later columns.</summary>
                internal void Encode(int column, byte[] stack)
                {
                    int top = stack.Length;
                    while (top > 0 && stack[top - 1] == emptyByte) top--;
                    var newTypes = new List<byte>();
                    var newLevels = new List<byte>();
                    for (int y = 0; y < top;)
                    {
                        byte t = stack[y];
                        int run = 1;
                        while (y + run < top && stack[y + run] == t && run < 255) run++;
                        newTypes.Add(t);
                        newLevels.Add((byte)run);
                        y += run;
                    }
                    var c = columns[column];
                    int oldCount = c.count;
                    types.RemoveRange(c.start, Math.Min(oldCount, types.Count - c.start));
                    level.RemoveRange(c.start, Math.Min(oldCount, level.Count - c.start));
                    types.InsertRange(c.start, newTypes);
                    level.InsertRange(c.start, newLevels);
                    int delta = newTypes.Count - oldCount;
                    c.count = (byte)Math.Min(255, newTypes.Count);
                    c.topType = newTypes.Count > 0 ? newTypes[newTypes.Count - 1] : emptyByte;
                    c.topLevel = (ushort)top;
                    columns[column] = c;
                    for (int i = column + 1; i < columns.Length; i++) columns[i].start += delta;
                }
            }

            public Area(Coord position, Generator generator)
            {
                rect = new CoordRect(position.x * AreaSize, position.z * AreaSize, AreaSize, AreaSize);
                lines = new Line[AreaSize];
                grass = new byte[AreaSize * AreaSize];
                for (int i = 0; i < grass.Length; i++) grass[i] = 0;
                for (int x = 0; x < AreaSize; x++)
                {
                    lines[x] = new Line(AreaSize);
                    if (generator == null) continue;
                    int height = Math.Max(0, generator.planarGen.level);
                    var stack = new byte[height];
                    for (int y = 0; y < height; y++) stack[y] = (byte)generator.planarGen.blockType;
                    for (int z = 0; z < AreaSize; z++) lines[x].Encode(z, stack);
                }
            }

            /// <summary>Empties the column.</summary>
            public void ClearColumn(int line, int column)
            {
                if (line < 0 || line >= lines.Length) return;
                var l = lines[line];
                if (column < 0 || column >= l.columns.Length) return;
                l.Encode(column, new byte[0]);
            }

            /// <summary>Makes the column's top type and level agree with its runs again (zero-level runs dropped).</summary>
            public void RepairColumn(int line, int column)
            {
                if (line < 0 || line >= lines.Length) return;
                var l = lines[line];
                if (column < 0 || column >= l.columns.Length) return;
                l.Encode(column, l.Decode(column));
            }
        }

        /// <summary>The area holding column (x, z); made from the generator when create and missing.</summary>
        public Area GetArea(int x, int z, bool create)
        {
            var key = new Coord(CoordRect.FloorDiv(x, AreaSize), CoordRect.FloorDiv(z, AreaSize));
            var area = areas[key];
            if (area == null && create)
            {
                area = new Area(key, generator);
                areas[key] = area;
            }
            return area;
        }

        /// <summary>The block type at (x, y, z), emptyByte for air.</summary>
        public byte GetBlock(int x, int y, int z)
        {
            var area = GetArea(x, z, false);
            if (area == null) return y < generator.planarGen.level && y >= 0 ? (byte)generator.planarGen.blockType : emptyByte;
            byte[] stack = area.lines[x - area.rect.offset.x].Decode(z - area.rect.offset.z);
            return y >= 0 && y < stack.Length ? stack[y] : emptyByte;
        }

        /// <summary>Reads the blocks of the matrix's box into it.</summary>
        public void FillMatrix(Matrix3<byte> matrix)
        {
            var cube = matrix.cube;
            for (int x = cube.offset.x; x < cube.offset.x + cube.size.x; x++)
                for (int z = cube.offset.z; z < cube.offset.z + cube.size.z; z++)
                {
                    var area = GetArea(x, z, true);
                    byte[] stack = area.lines[x - area.rect.offset.x].Decode(z - area.rect.offset.z);
                    for (int y = cube.offset.y; y < cube.offset.y + cube.size.y; y++)
                        matrix[x, y, z] = y >= 0 && y < stack.Length ? stack[y] : emptyByte;
                    if (matrix.Matrix2 != null) matrix.Matrix2[x, z] = area.grass[(x - area.rect.offset.x) * AreaSize + (z - area.rect.offset.z)];
                }
        }

        /// <summary>Writes the matrix's blocks into the terrain (and its grass layer when withGrass).</summary>
        public void SetMatrix(Matrix3<byte> matrix, bool withGrass = true)
        {
            var cube = matrix.cube;
            for (int x = cube.offset.x; x < cube.offset.x + cube.size.x; x++)
                for (int z = cube.offset.z; z < cube.offset.z + cube.size.z; z++)
                {
                    var area = GetArea(x, z, true);
                    var line = area.lines[x - area.rect.offset.x];
                    int col = z - area.rect.offset.z;
                    var stack = new List<byte>(line.Decode(col));
                    int topNeeded = cube.offset.y + cube.size.y;
                    while (stack.Count < topNeeded) stack.Add(emptyByte);
                    for (int y = Math.Max(0, cube.offset.y); y < topNeeded; y++) stack[y] = matrix[x, y, z];
                    line.Encode(col, stack.ToArray());
                }
            if (withGrass && matrix.Matrix2 != null) SetGrass(matrix.Matrix2);
        }

        /// <summary>Sets the grass type of each column of the matrix.</summary>
        public void SetGrass(Matrix2<byte> grass)
        {
            var r = grass.rect;
            for (int x = r.offset.x; x < r.offset.x + r.size.x; x++)
                for (int z = r.offset.z; z < r.offset.z + r.size.z; z++)
                {
                    var area = GetArea(x, z, true);
                    area.grass[(x - area.rect.offset.x) * AreaSize + (z - area.rect.offset.z)] = grass[x, z];
                }
        }

        /// <summary>Puts object type on the block (a negative type removes it).</summary>
        public void SetObject(int x, int y, int z, int type)
        {
            var key = new CoordDir(x, y, z);
            if (type < 0) objects.Remove(key);
            else objects[key] = type;
        }

        public byte[] ToByteArray(bool compressed)
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(0x354C5856); // "VXL5"
                var all = new List<Area>(areas.All());
                w.Write(all.Count);
                foreach (var area in all)
                {
                    w.Write(area.rect.offset.x);
                    w.Write(area.rect.offset.z);
                    foreach (var line in area.lines)
                    {
                        w.Write(line.types.Count);
                        w.Write(line.types.ToArray());
                        w.Write(line.level.ToArray());
                        foreach (var c in line.columns) { w.Write(c.start); w.Write(c.count); w.Write(c.topType); w.Write(c.topLevel); }
                    }
                    w.Write(area.grass);
                }
                w.Write(objects.Count);
                foreach (var pair in objects) { w.Write(pair.Key.x); w.Write(pair.Key.y); w.Write(pair.Key.z); w.Write(pair.Value); }
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>Replaces the terrain by the one ToByteArray wrote.</summary>
        public void FromByteArray(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 8) return;
            using (var r = new BinaryReader(new MemoryStream(bytes)))
            {
                if (r.ReadInt32() != 0x354C5856) throw new InvalidDataException("Not Voxeland data.");
                areas.Clear();
                objects.Clear();
                int count = r.ReadInt32();
                for (int a = 0; a < count; a++)
                {
                    int ox = r.ReadInt32(), oz = r.ReadInt32();
                    var key = new Coord(CoordRect.FloorDiv(ox, AreaSize), CoordRect.FloorDiv(oz, AreaSize));
                    var area = new Area(key, null);
                    foreach (var line in area.lines)
                    {
                        int n = r.ReadInt32();
                        line.types = new List<byte>(r.ReadBytes(n));
                        line.level = new List<byte>(r.ReadBytes(n));
                        for (int c = 0; c < line.columns.Length; c++)
                            line.columns[c] = new Area.Line.Column { start = r.ReadInt32(), count = r.ReadByte(), topType = r.ReadByte(), topLevel = r.ReadUInt16() };
                    }
                    area.grass = r.ReadBytes(AreaSize * AreaSize);
                    areas[key] = area;
                }
                int objectCount = r.ReadInt32();
                for (int i = 0; i < objectCount; i++)
                {
                    var k = new CoordDir(r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
                    objects[k] = r.ReadInt32();
                }
            }
        }
    }
}
