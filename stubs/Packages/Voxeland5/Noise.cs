// Stand-in for Voxeland 5 (namespace Voxeland5): Noise, seeded value noise: a repeatable pseudo-random
// 0..1 value per integer (x, z). Written from the scripts' calls.
namespace Voxeland5
{
    public class Noise
    {
        private readonly float[] values;
        private readonly int size;

        public Noise(int seed, int permutationCount)
        {
            size = permutationCount <= 0 ? 64 : permutationCount;
            values = new float[size * size];
            var random = new System.Random(seed);
            for (int i = 0; i < values.Length; i++) values[i] = (float)random.NextDouble();
        }

        public float Random(int x, int z)
        {
            int ix = ((x % size) + size) % size, iz = ((z % size) + size) % size;
            return values[iz * size + ix];
        }
    }
}
