/*
 * A plain struct holding a pos and a size, both of type Float2.
 */
namespace Voxeland5.Interface
{
    public struct Quad
    {
        public Float2 pos;
        public Float2 size;
    }
}
