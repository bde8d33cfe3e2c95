// Stand-in for Voxeland 5 (namespace Voxeland5): Generator, how new terrain is made (planar: a flat
// layer of one block type up to a level; the other kinds make the same flat layer here).
// Written from the scripts' calls.
using System;

namespace Voxeland5
{
    [Serializable]
    public class Generator
    {
        public enum GeneratorType
        {
            Planar,
            Noise,
        }

        [Serializable]
        public class PlanarGenerator
        {
            public int blockType;
            public int level = 10;
        }

        public GeneratorType generatorType = GeneratorType.Planar;
        public PlanarGenerator planarGen = new PlanarGenerator();
        public float heightFactor = 200f;
    }
}
