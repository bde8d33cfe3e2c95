// Stand-in for Unity: UnityEngine.Terrain and TerrainData (plain: a terrain component holding its data asset;
// the data keeps its size).
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }

    public sealed class TerrainData : Object
    {
        public TerrainData() { }

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
    }
}
