// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_MergeFaces.Merge, joining faces
// into one (the first face's material and UV settings); coincident vertices inside the new face
// are joined so the inner edges drop out of its perimeter. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;

namespace ProBuilder2.MeshOperations
{
    public static class pb_MergeFaces
    {
        /// <summary>The merged face, or null when fewer than two faces were given.</summary>
        public static pb_Face Merge(pb_Object pb, IEnumerable<pb_Face> faces)
        {
            var list = new List<pb_Face>();
            if (faces != null) foreach (var f in faces) if (f != null && !list.Contains(f)) list.Add(f);
            if (list.Count < 2) return null;
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var firstOfGroup = new Dictionary<int, int>();
            var tris = new List<int>();
            foreach (var f in list)
            {
                foreach (int i in f.indices)
                {
                    int g = lookup[i];
                    if (!firstOfGroup.TryGetValue(g, out int keep)) firstOfGroup[g] = keep = i;
                    tris.Add(keep);
                }
            }
            var merged = new pb_Face(list[0]);
            merged.SetIndices(tris.ToArray());
            var all = new List<pb_Face>();
            foreach (var f in pb.faces) if (!list.Contains(f)) all.Add(f);
            all.Add(merged);
            pb.SetFaces(all);
            return merged;
        }
    }
}
