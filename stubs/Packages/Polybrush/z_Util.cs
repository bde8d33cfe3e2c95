// Stand-in for Polybrush (namespace Polybrush): z_Util.Fill, an array of count copies of a value.
// Written from the scripts' calls.
namespace Polybrush
{
    public static class z_Util
    {
        public static T[] Fill<T>(T value, int count)
        {
            var array = new T[count];
            for (int i = 0; i < count; i++) array[i] = value;
            return array;
        }
    }
}
