using System;






using SunCalcNet.Model;

namespace SunCalcNet.Internal

{
    /// <summary>

    /// Calculations for moon pseudo ecliptic systems.

    /// </summary>

    internal static class Moon

    {
        /// <summary>
        /// Degrees-to-radians factor. The angle terms below are written in degrees and become
        /// radians before Math.Sin, e.g. 6.289 * Rad ≈ 0.1098.
        /// </summary>
        private const double Rad = Math.PI / 180;

        /// <summary>

        /// Calculates geocentric coordinates of moon

        /// </summary>

        /// <param name="days">Days since 2000-M01-01 Epoch</param>

        /// <returns>Geocentric local position in respect to observer</returns>

        public static GeocentricCoords GetGeocentricCoords(double days)

        {
            // mean longitude
            var meanLongitude = Rad * (218.316 + 13.176396 * days);



            // mean anomaly

            var meanAnomaly = Rad * (134.963 + 13.064993 * days);



            // mean distance

            var MeanAnomalyOfMoon = Rad * (93.272 + 13.229350 * days);



            // corrected longitude

            var correctedLongitude = meanLongitude + Rad * 6.289 * Math.Sin(meanAnomaly);



            // latitude of Moon

            var latitudeOfMoon = Rad * 5.128 * Math.Sin(MeanAnomalyOfMoon);



            // Distance between object and Earth

            var distanceBetweenObjectAndEarth = 385001 - 20905 * Math.Cos(meanAnomaly);

            // RADIANS: 5.128 -> 0.089, 6.289 -> 0.1098


            var rightAscension = Position.GetRightAscension(correctedLongitude, latitudeOfMoon);

            // Both calls take the corrected longitude and the latitude as radians.
            var declination = Position.GetDeclination(correctedLongitude, latitudeOfMoon);



            // The distance comes from 385001 - 20905 * cos(meanAnomaly), so it stays between
            // 364096 and 405906.
            return new GeocentricCoords(rightAscension, declination, distanceBetweenObjectAndEarth);
        }
    }
}
