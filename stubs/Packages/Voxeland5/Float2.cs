// Stand-in for Voxeland 5's plugin math (namespace Voxeland5): Float2, two floats. Written from the scripts' calls.
namespace Voxeland5
{
    [System.Serializable]
    public struct Float2
    {
        public float x;
        public float y;

        public Float2(float x, float y) { this.x = x; this.y = y; }
    }
}
