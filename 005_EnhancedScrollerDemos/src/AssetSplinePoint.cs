/*
 * Describes one placement point on a spline: its local position, a rotation that faces away from a
 * target point, and the Euler angles of the view from the next point. ColorcarTransform puts a
 * transform at the point and, given AssetSplineData, applies its normal-following tilt and its
 * position, rotation and scale offsets, mirrored according to the side.
 */
using System;
using UnityEngine;

[Serializable]
public struct AssetSplinePoint
{
    public Vector3 LocalPosition;
    private Vector3 _localpositionnextpoint;
    /// <summary>
    /// Write-only. The value is stored, and RotationViewNextPoint becomes the Euler angles of a
    /// look rotation along LocalPosition minus that value, pointing from the next point back to
    /// this one; LocalPosition should therefore be set first.
    /// </summary>
    public Vector3 LocalPositionNextPoint
    {
        set
        {
            _localpositionnextpoint = value;
            Vector3 view = LocalPosition - _localpositionnextpoint;
            RotationViewNextPoint = Quaternion.LookRotation(view).eulerAngles;
        }
    }

    public Quaternion Rotation;
    public Vector3 RotationViewNextPoint;

    /// <summary>
    /// Same direction rule as LocalPositionNextPoint, but keeps a full Quaternion in Rotation,
    /// which ColorcarTransform and PosicionTrasOffsetPosition use.
    /// </summary>
    public void UpdateRotacion(UnityEngine.Vector3 LocalPositionTarget)
    {
        Vector3 view =  LocalPosition -  LocalPositionTarget;
        Rotation = Quaternion.LookRotation(view);
    }

    internal float DistanceFromOrigin;


    /// <summary>
    /// Without a side argument, the left-side rules apply.
    /// </summary>
    internal void ColorcarTransform(Transform transform, AssetSplineData AssetSplineData)
    {
        ColorcarTransform(transform, AssetSplineData, AssetSplinePositionType.Izquierda);
    }

    internal void ColorcarTransform(Transform transform, AssetSplineData AssetSplineData, AssetSplinePositionType AssetSplinePositionType)
    {
        transform.localPosition = LocalPosition;
        transform.rotation = Rotation;

        //Aplico el ofsset
        if (AssetSplineData != null)
        {
            if (AssetSplineData.FollowNormals)
            {
                // FollowNormals rolls the asset by the pitch stored in RotationViewNextPoint.x.
                // The right side takes it as is and the other sides take it negated, so left and
                // right tilt mirror each other.
                if (AssetSplinePositionType == AssetSplinePositionType.Derecha)
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, RotationViewNextPoint.x);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -RotationViewNextPoint.x);
                }
            }
            transform.localPosition = PosicionTrasOffsetPosition(AssetSplineData, AssetSplinePositionType);
            float yawCamino = transform.localEulerAngles.y;
            Vector3 A;
            // Left negates the whole rotation offset, the other sides only its x. OffsetRotation
            // (10, 30, 0) becomes (-10, -30, 0) on the left and (-10, 30, 0) on the right.
            if (AssetSplinePositionType == AssetSplinePositionType.Izquierda)
            {
                A = -AssetSplineData.OffsetRotation;
            }
            else
            {
                A = Vector3.Scale(AssetSplineData.OffsetRotation, new Vector3(-1, 1, 1));
            }
            transform.Rotate(A);

            // Without mirroring, the left side's yaw offset is negated back so it keeps the same heading
            // as the right.
            if (AssetSplinePositionType == AssetSplinePositionType.Izquierda && !AssetSplineData.Mirroring)
            {
                // With yaw 90, a y offset of 30 and no x or z rotation, the left side ends at 60
                // and is reflected to 2*90-60 = 120, which is the right side's value.
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 2 * yawCamino - transform.localEulerAngles.y, transform.localEulerAngles.z);
            }
            // Scale is not mirrored; every side gets OffsetSize.
            transform.localScale = AssetSplineData.OffsetSize;
        }
    }

    /// <summary>
    /// Left flips the offset's x, right keeps it, and any other side keeps only y; the result is
    /// rotated by Rotation and added to LocalPosition. OffsetPosition (2, 1, 0) becomes (-2, 1, 0)
    /// on the left and (0, 1, 0) in the centre.
    /// </summary>
    public Vector3 PosicionTrasOffsetPosition(AssetSplineData AssetSplineData, AssetSplinePositionType AssetSplinePositionType)
    {
        Vector3 OffsetPosition;
        if (AssetSplinePositionType == AssetSplinePositionType.Izquierda)
        {
            OffsetPosition = new Vector3(-AssetSplineData.OffsetPosition.x, AssetSplineData.OffsetPosition.y, AssetSplineData.OffsetPosition.z);
        }
        else if (AssetSplinePositionType == AssetSplinePositionType.Derecha)
        {
            OffsetPosition = AssetSplineData.OffsetPosition;
        }
        else
        {
            OffsetPosition = new Vector3(0, AssetSplineData.OffsetPosition.y, 0);
        }
        Vector3 A = LocalPosition + (Rotation * OffsetPosition);
        return A;
    }
}
