// Stands in for DotSpatial.Positioning's Datum, Ellipsoid, Distance and DistanceUnit (DotSpatial):
// the geodetic datums the projection module's transforms name, found by EPSG datum number, each with
// its ellipsoid (EPSG values).
using System;
using System.Collections.Generic;

namespace DotSpatial.Positioning
{
    /// <summary>
    /// Only the five datums in the table can be found. Each ellipsoid's polar radius is derived as
    /// a·(1 − 1/f), so WGS 1984 gets 6378137 × (1 − 1/298.257223563) ≈ 6356752.3 m. Distances
    /// convert through a metres factor for each unit.
    /// </summary>
    public class Datum
    {
        private static readonly Dictionary<int, Datum> s_datums = new Dictionary<int, Datum>
        {
            { 6326, new Datum(6326, "WGS 1984", new Ellipsoid("WGS 1984", 6378137.0, 298.257223563)) },
            { 6269, new Datum(6269, "North American 1983", new Ellipsoid("GRS 1980", 6378137.0, 298.257222101)) },
            { 6267, new Datum(6267, "North American 1927", new Ellipsoid("Clarke 1866", 6378206.4, 294.978698213898)) },
            { 6230, new Datum(6230, "European 1950", new Ellipsoid("International 1924", 6378388.0, 297.0)) },
            { 6277, new Datum(6277, "OSGB 1936", new Ellipsoid("Airy 1830", 6377563.396, 299.3249646)) },
        };

        private Datum(int epsgNumber, string name, Ellipsoid ellipsoid)
        {
            EpsgNumber = epsgNumber;
            Name = name;
            Ellipsoid = ellipsoid;
        }

        public int EpsgNumber { get; }

        public string Name { get; }

        public Ellipsoid Ellipsoid { get; }

        /// <summary>The datum with this EPSG number, or null when it is not known.</summary>
        public static Datum FromEpsgNumber(int number)
        {
            Datum datum;
            return s_datums.TryGetValue(number, out datum) ? datum : null;
        }
    }

    public class Ellipsoid
    {
        public Ellipsoid(string name, double equatorialRadiusMeters, double inverseFlattening)
        {
            Name = name;
            EquatorialRadius = new Distance(equatorialRadiusMeters, DistanceUnit.Meters);
            InverseFlattening = inverseFlattening;
            PolarRadius = new Distance(equatorialRadiusMeters * (1.0 - 1.0 / inverseFlattening), DistanceUnit.Meters);
        }

        public string Name { get; }

        public Distance EquatorialRadius { get; }

        public Distance PolarRadius { get; }

        public double InverseFlattening { get; }
    }

    public enum DistanceUnit
    {
        Meters,
        Kilometers,
        Feet
    }

    public struct Distance
    {
        public Distance(double value, DistanceUnit units)
        {
            Value = value;
            Units = units;
        }

        public double Value { get; }

        public DistanceUnit Units { get; }

        public Distance ToUnitType(DistanceUnit units)
        {
            return new Distance(Value * Meters(Units) / Meters(units), units);
        }

        private static double Meters(DistanceUnit unit)
        {
            switch (unit)
            {
                case DistanceUnit.Meters: return 1.0;
                case DistanceUnit.Kilometers: return 1000.0;
                case DistanceUnit.Feet: return 0.3048;
                default: throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }
    }
}
