// Stand-in for Unity: UnityEngine.GL, the immediate-mode drawing calls (plain: nothing is drawn).
namespace UnityEngine
{
    public static class GL
    {

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }
}
