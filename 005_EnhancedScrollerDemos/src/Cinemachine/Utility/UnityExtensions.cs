using Cinemachine.Utility;
using UnityEngine;

namespace Cinemachine.Utility
{
    /// Vector utilities that make up for the unity deficiency
	public static class UnityVectorExtensions
    {
        /// Epsilon value good enough for Unity's floats
        public const float Epsilon = 0.0001f;

        /// Project a vector onto a plane defined by a normal orthogonal to the plane
        public static Vector3 ProjectOntoPlane(this Vector3 vector, Vector3 planeNormal)
        {
            // planeNormal must be unit length, or the removed component is scaled by its squared
            // length. Example: (1,2,3) onto normal (0,1,0) gives (1,0,3).
            return vector - Vector3.Dot(vector, planeNormal) * planeNormal;
        }

        /// <summary>Returns true if vector is very small</summary>
        public static bool AlmostZero(this Vector3 v)
        {
            // This tests the squared length, so the real length threshold is sqrt(0.0001) = 0.01.
            return v.sqrMagnitude < Epsilon;
        }

        /// <summary>
        /// Return the signed angle between from and to vectors.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 refNormal)
        {
            // Vector3.Angle is unsigned (0 to 180). The sign comes from which side of refNormal
            // the cross product falls. Parallel or opposite vectors give a zero cross, so their
            // angle stays positive.
            float angle = Vector3.Angle(from, to);
            Vector3 cross = Vector3.Cross(from, to);
            if (Vector3.Dot(cross, refNormal) < 0)
                angle = -angle;
            return angle;
        }
        
        /// <summary>
        /// Direction and length are interpolated separately. The direction turns around up and the
        /// length lerps. Example: lengths 2 and 4 at t = 0.5 give length 3.
        /// </summary>
        public static Vector3 SlerpWithReferenceUp(Vector3 vA, Vector3 vB, float t, Vector3 up)
        {
            // Special case:  if either of the start or end vectors has zero length,
            // just fall back on Lerp
            float startMag = vA.magnitude;
            float endMag = vB.magnitude;
            if (startMag < UnityVectorExtensions.Epsilon || endMag < UnityVectorExtensions.Epsilon)
                return Vector3.Lerp(vA, vB, t);
            
            // Only the direction matters to LookRotation. The magnitudes are put back on the last
            // line.
            Vector3 nA = vA / startMag;
            Vector3 nB = vB / endMag;

            Quaternion qA = Quaternion.LookRotation(nA, up);
            Quaternion qB = Quaternion.LookRotation(nB, up);

            // Rotating forward by the blended rotation recovers the blended direction, which is
            // then scaled by the blended length.
            return UnityQuaternionExtensions.SlerpWithReferenceUp(qA, qB, t, up) * Vector3.forward * Mathf.Lerp(startMag, endMag, t);
        }
    }

    /// Quaternion utilities that make up for the unity deficiency
	public static class UnityQuaternionExtensions
    {
        /// Spherically interpolate between two quaternions, maintaining a reference up vector and rotation direction
        public static Quaternion SlerpWithReferenceUp(
                            Quaternion qA, Quaternion qB, float t, Vector3 up)
        {
            // Headings are flattened onto the plane orthogonal to up. If either forward lies along
            // up, there is no heading to keep, so plain Slerp is used.
            Vector3 pA = (qA * Vector3.forward).ProjectOntoPlane(up);
            Vector3 pB = (qB * Vector3.forward).ProjectOntoPlane(up);

            if (pA.AlmostZero() || pB.AlmostZero())
                return Quaternion.Slerp(qA, qB, t);

            // Both rotations are expressed relative to a frame built from qA's heading, so their
            // Euler angles can be blended per axis.
            Quaternion refRot = Quaternion.LookRotation(pA, up);
            Quaternion relA = Quaternion.Inverse(refRot) * qA;
            Quaternion relB = Quaternion.Inverse(refRot) * qB;
            Vector3 relAE = relA.eulerAngles;
            Vector3 relBE = relB.eulerAngles;
            // LerpAngle takes the short way around each axis, so 350 to 10 passes through 0, not
            // 180.
            Quaternion relT = Quaternion.Euler(
                    Mathf.LerpAngle(relAE.x, relBE.x, t),
                    Mathf.LerpAngle(relAE.y, relBE.y, t),
                    Mathf.LerpAngle(relAE.z, relBE.z, t));
            return refRot * relT;
        }

		/// <summary>
		/// The conjugate (x, y, z negated): for a unit quaternion, the inverse rotation.
		/// </summary>
		public static Quaternion Conjugate(this Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		/// <summary>
		/// Normalize the quaternion.  Uses Vector4 normalization
		/// </summary>
		public static Quaternion Normalized(this Quaternion q)
		{
            // Restores unit length after float drift. Vector4.Normalize sets a vector too small to
            // normalize to zero, so a near-zero quaternion comes back all zero.
            Vector4 n = new Vector4(q.x, q.y, q.z, q.w);
            n.Normalize();
            return new Quaternion(n.x, n.y, n.z, n.w);
		}

        /// <summary>
        /// Return the 2D rotation that will achieve a target direction.
        /// Use this to compute an input value for a decoupled camera.
        /// In other words, if the camera is coupled to its target, then
        /// it will be automatcally aligned behind the target, without any
        /// additional inputs being applied to this camera.  However, if
        /// the camera is decoupled, then it will need some input in order
        /// to align to its target.  This method will compute a rotation
        /// value for the 2D input axes that will achieve that alignment.
        /// </summary>
        /// <param name="orient">The source, in world space</param>
        /// <param name="lookAt">The direction to be achieved, in world space.
        /// Does not need to be normalized</param>
        /// <param name="worldUp">Which way is up, in world space.  This is needed
        /// because the solution is done in 2D space, and a mapping is needed from
        /// 2D to 3D space.</param>
        /// <returns>The 2D normalized screen input required to achieve alignment</returns>
        public static Vector2 GetCameraRotationToTarget(
            this Quaternion orient, Vector3 lookAt, Vector3 worldUp)
        {
            // A zero-length target gives no direction, so no input is needed.
            if (lookAt.AlmostZero())
                return Vector2.zero;

            // Work in our own space
            Quaternion toLocal = Quaternion.Inverse(orient);
            // Working in orient's local frame makes local forward the current look direction.
            Vector3 up = toLocal * worldUp;
            lookAt = toLocal * lookAt;

            float yaw = 0;
            // Yaw is the target's heading in the plane orthogonal to up. A target straight along
            // up leaves yaw at 0.
            Vector3 flat = lookAt.ProjectOntoPlane(up);
            if (!flat.AlmostZero())
            {
                // Rotate flat onto the forward plane (assume it's 90 degrees)
                Vector3 forward = Vector3.forward.ProjectOntoPlane(up);
                // Local forward lies along up when the camera looks straight up or down. In that
                // case a substitute forward is taken.
                if (forward.AlmostZero())
                {
                    if (Vector3.Dot(forward, up) > 0)
                        forward = Vector3.down.ProjectOntoPlane(up);
                    else
                        forward = Vector3.up.ProjectOntoPlane(up);
                }
                yaw = UnityVectorExtensions.SignedAngle(forward, flat, up);
            }
            Quaternion yawQ = Quaternion.AngleAxis(yaw, up);

            // Measure the residual pitch
            Vector3 residual = yawQ * Vector3.forward;
            // Pitch is measured about the yawed right axis, from the yawed forward to the target.
            float pitch = UnityVectorExtensions.SignedAngle(residual, lookAt, yawQ * Vector3.right);

            // Degrees, returned as x = pitch and y = yaw. ApplyCameraRotation reads the vector in
            // the same order.
            return new Vector2(pitch, yaw);
        }

        /// <summary>
        /// This will apply the 2D axis value to the rotation so that your
        /// object will rotate by the specified amount, using the specified worldUp as reference.
        /// </summary>
        public static Quaternion ApplyCameraRotation(this Quaternion orient, Vector2 rot, Vector3 worldUp)
        {
            // Pitch is multiplied on the right, so it turns about orient's own right axis. Yaw is
            // multiplied on the left, so it turns about world up. Swapping the order would tilt
            // the yaw axis with the camera.
            Quaternion pitchRot = Quaternion.AngleAxis(rot.x, Vector3.right);
            Quaternion yawRot = Quaternion.AngleAxis(rot.y, worldUp);
            return yawRot * orient * pitchRot;
        }
    }

    /// Rect utilities
    public static class UnityRectExtensions
    {
        /// <summary>
        /// Grow the rect by delta on each side, keeping it centered
        /// </summary>
        public static Rect Inflated(this Rect r, Vector2 delta)
        {
            // Example: a 10x10 rect at (0,0) inflated by (1,2) becomes 12x14 at (-1,-2). A
            // negative delta shrinks it.
            return new Rect(
                r.xMin - delta.x, r.yMin - delta.y,
                r.width + delta.x * 2, r.height + delta.y * 2);
        }
    }
}
