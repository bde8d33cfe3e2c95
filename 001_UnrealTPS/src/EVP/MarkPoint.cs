/*
 * Plain data holder for one mark point: position, normal and tangent vectors, two further
 * positions, an intensity and an integer index.
 */
using UnityEngine;

namespace EVP
{
    public class MarkPoint
    {
        public Vector3 pos = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public Vector4 tangent = Vector4.zero;
        public Vector3 posl = Vector3.zero;
        public Vector3 posr = Vector3.zero;
        public float intensity;
        public int lastIndex;
    }
}
