using UnityEngine;
namespace Polybrush
{
    /// <summary>
    /// Provides an alternative for Vector3 calculations in time critical jobs.
    /// </summary>
    public static class z_Vector
    {
        /// <summary>
        /// Calculates the cross product of the vectors ‘a’ and 'b'. Stores the result into your own values ‘x’, ‘y’ and ‘z’
        /// </summary>
        /// <param name="a">Vector 'a'</param>
        /// <param name="b">Vector 'b'</param>
        /// <param name="x">Resulting cross product of x axes.</param>
        /// <param name="y">Resulting cross product of y axes.</param>
        /// <param name="z">Resulting cross product of z axes.</param>
        public static void Cross(Vector3 a, Vector3 b, ref float x, ref float y, ref float z)
        {
            // a and b are copies, so x, y and z may refer to fields of the source vectors without
            // changing the later components.
            x = a.y * b.z - a.z * b.y;
            y = a.z * b.x - a.x * b.z;
            z = a.x * b.y - a.y * b.x;
        }

        /// <summary>
        ///  Returns the cross product of two vectors
        /// </summary>
        /// <param name="a">Vector 'a'</param>
        /// <param name="b">Vector 'b'</param>
        /// <param name="res">Stores the result of the cross product into a reference</param>
        public static void Cross(Vector3 a, Vector3 b, ref Vector3 res)
        {
            // res may be the same variable as a or b, because the inputs are copies. Example:
            // (1,0,0) crossed with (0,1,0) gives (0,0,1).
            res.x = a.y * b.z - a.z * b.y;
            res.y = a.z * b.x - a.x * b.z;
            res.z = a.x * b.y - a.y * b.x;
        }

        /// <summary>
        /// Cross of two vectors defined by seperate float values instead of a Vector3 struct.
        /// </summary>
        /// <param name="ax">X value ov vector 'a'</param>
        /// <param name="ay">Y value ov vector 'a'</param>
        /// <param name="az">Z value ov vector 'a'</param>
        /// <param name="bx">X value ov vector 'b'</param>
        /// <param name="by">Y value ov vector 'b'</param>
        /// <param name="bz">Z value ov vector 'b'</param>
        /// <param name="x">Stores resulting cross product x variable</param>
        /// <param name="y">Stores resulting cross product Y variable</param>
        /// <param name="z">Stores resulting cross product Z variable</param>
        public static void Cross(float ax, float ay, float az, float bx, float by, float bz, ref float x, ref float y, ref float z)
        {
            // This is the same formula as the Vector3 overloads, for callers that hold loose
            // components.
            x = ay * bz - az * by;
            y = az * bx - ax * bz;
            z = ax * by - ay * bx;
        }

        /// <summary>
        /// Subtracts vector 'a' from vector 'b'
        /// </summary>
        public static void Subtract(Vector3 a, Vector3 b, ref Vector3 res)
        {
            // The result is b minus a, the reverse of the argument order. For example, a=(1,2,3)
            // and b=(4,6,8) give (3,4,5).
            res.x = b.x - a.x;
            res.y = b.y - a.y;
            res.z = b.z - a.z;
        }

    }
}
