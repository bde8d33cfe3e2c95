/*
 * Spherical quadrangle (SQUAD) interpolation between q1 and q2 at t, using the neighbours q0 and
 * q3 to build control quaternions so that a chain of keys is followed smoothly. Intermediate
 * derives each control from logarithms of a key's relation to its two neighbours, scaled by -1/4
 * and exponentiated.
 */
using PorralCore;
using UnityEngine;

static class SQUAD_QuartenionPTW
{
    public static Quaternion SQUAD_PTW(Quaternion q0, Quaternion q1, Quaternion q2, Quaternion q3, float t)
    {
        var t0 = Intermediate(q0, q1, q2);
        var t1 = Intermediate(q1, q2, q3);
        return SQUAD(q1, t0, t1, q2, t);
    }

    static Quaternion Intermediate(Quaternion q0, Quaternion q1, Quaternion q2)
    {
        var inv = Quaternion.Inverse(q1);
        var qs = inv.mul(q2);
        var qb = inv.mul(q0);
        qs.Log();
        qb.Log();
        var qab = qb.add(qs);
        var halfQ = qab;
        halfQ.Scale(-0.25f);
        halfQ.Exp();

        var qi = q1.mul(halfQ);
        qi.Normalize();
        return qi;
    }

    static Quaternion SQUAD(
        Quaternion q1, Quaternion t1,
        Quaternion t2, Quaternion q2, float t)
    {
        // S = 2t(1-t) is 0 at both ends, so the curve passes through q1 at t = 0 and q2 at t = 1;
        // at t = 0.5, S is 0.5.
        var S = 2 * t * (1 - t);
        var P = QuaternionExtensionsPTW.SlerpNoInvert(q1, q2, t);
        var T = QuaternionExtensionsPTW.SlerpNoInvert(t1, t2, t);

        return QuaternionExtensionsPTW.SlerpNoInvert(P, T, S);
    }
}
