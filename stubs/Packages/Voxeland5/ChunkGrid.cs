// Stand-in for Voxeland 5 (namespace Voxeland5): ChunkGrid<T>, items by 2D cell coordinate.
// Written from the scripts' calls.
using System.Collections.Generic;

namespace Voxeland5
{
    public class ChunkGrid<T>
    {
        private readonly Dictionary<Coord, T> cells = new Dictionary<Coord, T>();

        public T this[Coord coord]
        {
            get { return cells.TryGetValue(coord, out var v) ? v : default; }
            set { cells[coord] = value; }
        }

        public void Clear() { cells.Clear(); }

        /// <summary>Every item (onlyPinned is kept for the callers; every item counts here).</summary>
        public IEnumerable<T> All(bool onlyPinned = false)
        {
            return new List<T>(cells.Values);
        }

        /// <summary>The item at the cell (none when missing).</summary>
        public IEnumerable<T> ObjectsFromCoord(Coord coord)
        {
            var result = new List<T>();
            if (cells.TryGetValue(coord, out var v)) result.Add(v);
            return result;
        }

        /// <summary>The items whose cells lie in the rect (cell coordinates).</summary>
        public IEnumerable<T> WithinRect(CoordRect rect, bool skipMissing = false)
        {
            var result = new List<T>();
            foreach (var pair in cells)
                if (rect.Contains(pair.Key.x, pair.Key.z)) result.Add(pair.Value);
            return result;
        }
    }
}
