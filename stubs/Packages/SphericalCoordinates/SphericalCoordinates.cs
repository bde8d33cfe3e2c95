// Stand-in for the UnifyWiki SphericalCoordinates script: spherical coordinates (radius, polar and
// elevation angles in radians) kept within their limits. Written from the scripts' calls.
using UnityEngine;

public class SphericalCoordinates
{
    public float radius;
    public float polar;
    public float elevation;
    private readonly float minRadius, maxRadius, minPolar, maxPolar, minElevation, maxElevation;

    public SphericalCoordinates(float radius, float polar, float elevation, float minRadius, float maxRadius,
        float minPolar, float maxPolar, float minElevation, float maxElevation)
    {
        this.minRadius = minRadius;
        this.maxRadius = maxRadius;
        this.minPolar = minPolar;
        this.maxPolar = maxPolar;
        this.minElevation = minElevation;
        this.maxElevation = maxElevation;
        this.radius = Mathf.Clamp(radius, minRadius, maxRadius);
        this.polar = Mathf.Clamp(polar, minPolar, maxPolar);
        this.elevation = Mathf.Clamp(elevation, minElevation, maxElevation);
    }
}
