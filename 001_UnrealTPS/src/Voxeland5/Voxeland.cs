// Stand-in for Voxeland 5 (author-modified; not in the tree): Voxeland, the voxel terrain component: its
// data (Voxeland5.Data), type lists, chunks, brush and the author's additions (Modificado, RecordUndoPTW,
// VoxelGrassPTW). Alter digs/adds/replaces/smooths the blocks within the brush for real (with undo
// records), PointOut finds the block a ray hits by stepping through the data, Generate fills the
// terrain from the generator. Plain: no meshes are built (chunks only get Rebuild calls, Rebuild's by a job of the
// ThreadWorker queue a few frames later).
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace Voxeland5
{
    public class Voxeland : MonoBehaviour
    {
        public enum EditMode
        {
            none,
            dig,
            add,
            replace,
            smooth,
        }

        public Data data = new Data();
        public BlockTypeList landTypes = new BlockTypeList();
        public GrassTypeList grassTypes = new GrassTypeList();
        public ObjectTypeList objectsTypes = new ObjectTypeList();
        public ObjectPool objectsPool = new ObjectPool();
        public ChunkGrid<Chunk> chunks = new ChunkGrid<Chunk>();
        public Highlight highlight = new Highlight();
        public BrushPTW brush;
        public Material material;
        public Material grassMaterial;
        public int chunkSize = 30;
        public int meshMargin = 2;
        public int ambientMargin = 5;
        public int guiDistancesMax = 300;
        public bool continuousPainting;
        /// <summary>Author: the terrain changed since it was saved.</summary>
        public bool Modificado;

        public event Action<Generator, Data.Area> OnAreaGeneratedEvent;
        public event Action OnGenerateEvent;
        public event Action OnRebuildEvent;
        /// <summary>Author: the blocks an edit is about to change (matrix, undo kind: 0 blocks, 1 an object, 2 grass; brush rect, min, max).</summary>
        public event Action<Matrix3<byte>, int, CoordRect, CoordDir, CoordDir> RecordUndoPTW;

        /// <summary>Author: the grass/objects component on the terrain.</summary>
        public VoxelGrassPTW VoxelGrassPTW { get { return GetComponent<VoxelGrassPTW>(); } }

        public void Generate()
        {
            Generate(true);
        }

        /// <summary>Drops the terrain and lets the generator make it again as areas are needed.</summary>
        public void Generate(bool rebuild)
        {
            data.areas.Clear();
            OnGenerateEvent?.Invoke();
            var area = data.GetArea(0, 0, true);
            OnAreaGeneratedEvent?.Invoke(data.generator, area);
            if (rebuild) Rebuild();
        }

        /// <summary>Rebuilds every chunk: a job of the worker queue, applied a few frames later (the scripts wait for the queue
        /// to empty: EnviromentPTW_Controller.FixedUpdate/RegenerandoUpdate 001:584-611, the load's end CintaMain .VistasYEscena:584).</summary>
        public void Rebuild()
        {
            ThreadWorker.Start("Rebuild", this, () => { foreach (var c in chunks.All()) if (c != null) c.RebuildAll(); });
            OnRebuildEvent?.Invoke();
        }

        void OnDestroy()
        {
            ThreadWorker.Drop(this);
        }

        /// <summary>Changes the blocks in the brush around aim (up to maxHeight): dig empties them, add fills them
        /// with the first land type, replace re-types the solid ones, smooth fills holes and cuts spikes.</summary>
        public void Alter(CoordDir aim, BrushPTW brush, int maxHeight, EditMode mode, int[] landTypeIndices)
        {
            Alter(aim, brush, maxHeight, mode, landTypeIndices, null, null, false);
        }

        public void Alter(CoordDir aim, BrushPTW brush, int maxHeight, EditMode mode, int[] landTypeIndices, int[] objectTypeIndices, int[] grassTypeIndices, bool recordOnly)
        {
            if (!aim.exists || mode == EditMode.none) return;
            int r = brush != null ? Mathf.Max(0, brush.extent) : 1;
            int cx = aim.x, cy = aim.y, cz = aim.z;
            if (mode == EditMode.add)
            {
                // Add builds on the face that was hit.
                switch (aim.dir) { case 0: cy++; break; case 1: cy--; break; case 2: cx++; break; case 3: cx--; break; case 4: cz++; break; case 5: cz--; break; }
            }
            var min = new CoordDir(cx - r, Mathf.Max(0, cy - r), cz - r);
            var max = new CoordDir(cx + r + 1, Mathf.Min(maxHeight > 0 ? maxHeight : int.MaxValue, cy + r + 1), cz + r + 1);
            if (max.y <= min.y) return;
            var matrix = new Matrix3<byte>(min.x, min.y, min.z, max.x - min.x, max.y - min.y, max.z - min.z);
            data.FillMatrix(matrix);
            var brushRect = new CoordRect(min.x, min.z, max.x - min.x, max.z - min.z);
            // the undo kind as VoxelandController.PerformUndo_Redo (001:1055) reads it: 0 blocks (1 an object, else grass)
            RecordUndoPTW?.Invoke(matrix.Copy(), 0, brushRect, min, max);
            if (recordOnly) return;

            byte landType = landTypeIndices != null && landTypeIndices.Length > 0 ? (byte)landTypeIndices[0] : (byte)0;
            for (int x = min.x; x < max.x; x++)
                for (int z = min.z; z < max.z; z++)
                    for (int y = min.y; y < max.y; y++)
                    {
                        int dx = x - cx, dy = y - cy, dz = z - cz;
                        if (dx * dx + dy * dy + dz * dz > (r + 0.5f) * (r + 0.5f)) continue;
                        byte current = matrix[x, y, z];
                        switch (mode)
                        {
                            case EditMode.dig: matrix[x, y, z] = Data.emptyByte; break;
                            case EditMode.add: if (current == Data.emptyByte) matrix[x, y, z] = landType; break;
                            case EditMode.replace: if (current != Data.emptyByte) matrix[x, y, z] = landType; break;
                            case EditMode.smooth:
                                bool below = y - 1 >= min.y && matrix[x, y - 1, z] != Data.emptyByte;
                                bool above = y + 1 < max.y && matrix[x, y + 1, z] != Data.emptyByte;
                                if (current == Data.emptyByte && below && above) matrix[x, y, z] = landType;
                                else if (current != Data.emptyByte && !below && !above) matrix[x, y, z] = Data.emptyByte;
                                break;
                        }
                    }
            data.SetMatrix(matrix, false);
            Modificado = true;
            foreach (var c in chunks.WithinRect(CoordRect.PickIntersectingCells(brushRect.Expanded(meshMargin), chunkSize), true))
                if (c != null) c.Rebuild();
        }

        /// <summary>The block the ray (world space) hits first, stepping through the terrain data; exists is
        /// false when nothing is hit within the GUI distance.</summary>
        public CoordDir PointOut(Ray ray, int layerMaskExclude, out RaycastHit hit)
        {
            hit = default;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 dir = transform.InverseTransformDirection(ray.direction).normalized;
            int lastX = int.MinValue, lastY = int.MinValue, lastZ = int.MinValue;
            for (float t = 0f; t < guiDistancesMax; t += 0.1f)
            {
                Vector3 p = origin + dir * t;
                int x = Mathf.FloorToInt(p.x), y = Mathf.FloorToInt(p.y), z = Mathf.FloorToInt(p.z);
                if (x == lastX && y == lastY && z == lastZ) continue;
                if (y >= 0 && data.GetBlock(x, y, z) != Data.emptyByte)
                {
                    int face = lastX == int.MinValue ? 0 : (lastY > y ? 0 : lastY < y ? 1 : lastX > x ? 2 : lastX < x ? 3 : lastZ > z ? 4 : 5);
                    return new CoordDir(x, y, z, face);
                }
                lastX = x; lastY = y; lastZ = z;
            }
            return new CoordDir(false);
        }

        /// <summary>Marks the brush area around aim (kept in highlight; nothing is drawn).</summary>
        public void Highlight(CoordDir aim, BrushPTW brush, bool pressed)
        {
            highlight.center = aim;
            highlight.active = aim.exists;
        }
    }

    /// <summary>Stand-in for Voxeland 5's highlight mesh: the marked block. Plain.</summary>
    [Serializable]
    public class Highlight
    {
        public Material material;
        internal CoordDir center;
        internal bool active;

        public void Clear()
        {
            active = false;
        }
    }
}
