// Stand-in for SunCalcNet (namespace SunCalcNet.Internal): Position, ecliptic to equatorial coordinates
// (right ascension and declination from ecliptic longitude and latitude, in radians, with the Earth's
// obliquity), computed for real. Written from the scripts' calls.
using System;

namespace SunCalcNet.Internal
{
    public static class Position
    {
        private const double Obliquity = Math.PI / 180.0 * 23.4397;

        public static double GetRightAscension(double longitude, double latitude)
        {
            return Math.Atan2(Math.Sin(longitude) * Math.Cos(Obliquity) - Math.Tan(latitude) * Math.Sin(Obliquity), Math.Cos(longitude));
        }

        public static double GetDeclination(double longitude, double latitude)
        {
            return Math.Asin(Math.Sin(latitude) * Math.Cos(Obliquity) + Math.Cos(latitude) * Math.Sin(Obliquity) * Math.Sin(longitude));
        }
    }
}
