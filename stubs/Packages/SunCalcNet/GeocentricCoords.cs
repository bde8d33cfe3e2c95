// Stand-in for SunCalcNet (namespace SunCalcNet.Model): GeocentricCoords, the moon position the
// vendored Moon.cs returns (right ascension, declination, distance). Written from the scripts' calls.
namespace SunCalcNet.Model
{
    public class GeocentricCoords
    {
        public double RightAscension { get; }
        public double Declination { get; }
        public double Distance { get; }

        public GeocentricCoords(double rightAscension, double declination, double distance)
        {
            RightAscension = rightAscension;
            Declination = declination;
            Distance = distance;
        }
    }
}
