using UnityEngine;

static class QuaternionExtensionsPTW
{
    /// <summary>
    /// The conjugate (-x, -y, -z, w): for a unit rotation, its inverse.
    /// </summary>
    public static Quaternion Conjugate(this Quaternion q)
    {
        return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    /// <summary>
    /// Component-wise sum, not a rotation composition; the result is not normalized.
    /// </summary>
    public static Quaternion Add(Quaternion a, Quaternion b)
    {
        Quaternion result;
        result.w = a.w + b.w;
        result.x = a.x + b.x;
        result.y = a.y + b.y;
        result.z = a.z + b.z;
        return result;
    }

    public static Quaternion add(this Quaternion a, Quaternion b)
    {
        return Add(a, b);
    }

    /// <summary>
    /// In place: the logarithm of a unit quaternion, (axis * half-angle, 0).
    /// </summary>
    public static void Log(this ref Quaternion q)
    {
        float len = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
        float k = len < 1e-6f ? 1f : Mathf.Atan2(len, q.w) / len;
        q = new Quaternion(q.x * k, q.y * k, q.z * k, 0f);
    }

    /// <summary>
    /// In place: the exponential of a pure quaternion (v, 0), a unit quaternion (axis sin|v|, cos|v|).
    /// </summary>
    public static void Exp(this ref Quaternion q)
    {
        float len = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
        float k = len < 1e-6f ? 1f : Mathf.Sin(len) / len;
        q = new Quaternion(q.x * k, q.y * k, q.z * k, Mathf.Cos(len));
    }

    /// <summary>
    /// In place: every component times s.
    /// </summary>
    public static void Scale(this ref Quaternion q, float s)
    {
        q = new Quaternion(q.x * s, q.y * s, q.z * s, q.w * s);
    }

    public static Quaternion Sub(Quaternion a, Quaternion b)
    {
        Quaternion result;
        result.w = a.w - b.w;
        result.x = a.x - b.x;
        result.y = a.y - b.y;
        result.z = a.z - b.z;
        return result;
    }

    /// <summary>
    /// Unlike Quaternion.Slerp, this doesn't flip the sign when dot is negative, so it can take the
    /// longer arc. factor 0 gives fro and 1 gives to.
    /// </summary>
    public static Quaternion SlerpNoInvert(Quaternion fro, Quaternion to, float factor)
    {
        float dot = Quaternion.Dot(fro, to);

        // Near-parallel or opposite inputs return fro, which avoids dividing by a sine close to
        // zero.
        if (Mathf.Abs(dot) > 0.9999f)
        {
            return fro;
        }

        float acos = Mathf.Acos(dot);
        float invSin = 1.0f / Mathf.Sin(acos);

        float c0 = Mathf.Sin(factor * acos) * invSin;
        float c1 = Mathf.Sin((1.0f - factor) * acos) * invSin;
        return new Quaternion(c1 * fro.x + c0 * to.x, c1 * fro.y + c0 * to.y, c1 * fro.z + c0 * to.z,
            c1 * fro.w + c0 * to.w);
    }
}
