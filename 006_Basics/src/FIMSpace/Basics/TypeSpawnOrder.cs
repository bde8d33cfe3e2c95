/*
 * Declares a three-member enum inside the FIMSpace.Basics namespace.
 */
namespace FIMSpace.Basics
{
    public enum TypeSpawnOrder { Type1, Type2, Type3 }
}
