// Stand-in for the Thread Ninja package (namespace CielaSpike): the markers a routine yields to move
// between the main thread (JumpToUnity) and a worker thread (JumpBack). Written from the scripts' calls.
namespace CielaSpike
{
    public static class Ninja
    {
        /// <summary>Yield this to go on on the main thread, inside the engine's frames.</summary>
        public static readonly object JumpToUnity = new JumpMarker("JumpToUnity");

        /// <summary>Yield this to go on on a worker thread.</summary>
        public static readonly object JumpBack = new JumpMarker("JumpBack");

        private sealed class JumpMarker
        {
            private readonly string name;
            public JumpMarker(string name) { this.name = name; }
            public override string ToString() { return name; }
        }
    }
}
