// Stands in for the coordinate-system coclasses of ESRI MapObjects 2 (ESRI.MapObjects2.Core):
// Strings, GeoCoordSys, ProjCoordSys, Datum, Spheroid, Unit, PrimeMeridian, Projection,
// GeoTransformation, MapLayer and the Point shape. Plain managed classes, with only the members
// Welnenex.CoordUtil calls; setting a Type fills the object from the constants (see Catalog).
// Transform reprojects through ProjNET (see Reprojection); a GeoTransformation's datum shift is
// not applied, as the stand-in holds no parameters for the transformation codes.
using System;
using System.Collections.Generic;

namespace ESRI.MapObjects2.Core
{
    public class Strings : IMoStrings
    {
        private List<string> m_items = new List<string>();

        public short Count { get { return (short)m_items.Count; } set { Truncate(value); } }
        public int Count2 { get { return m_items.Count; } set { Truncate(value); } }
        public bool PopulateUsingNewConstants { get; set; }

        public string Item(object Item)
        {
            return m_items[Convert.ToInt32(Item)];
        }

        public void Clear() { m_items.Clear(); }
        public void PopulateWithUnits() { m_items.AddRange(Catalog.List(typeof(UnitConstants))); }
        public void PopulateWithSpheroids() { m_items.AddRange(Catalog.List(typeof(SpheroidConstants))); }
        public void PopulateWithDatums() { m_items.AddRange(Catalog.List(typeof(DatumConstants))); }
        public void PopulateWithMeridians() { m_items.AddRange(Catalog.List(typeof(PrimeMeridianConstants))); }
        public void PopulateWithProjections() { m_items.AddRange(Catalog.List(typeof(ProjectionConstants))); }
        public void PopulateWithProjectedCoordSys() { m_items.AddRange(Catalog.List(typeof(ProjectedCoordSysConstants))); }
        public void PopulateWithGeographicCoordSys() { m_items.AddRange(Catalog.List(typeof(GeographicCoordSysConstants))); }
        public void PopulateWithGeoTransformations() { m_items.AddRange(Catalog.List(typeof(GeographicTransformationConstants))); }

        public void PopulateWithParameters(ProjectionConstants Projection)
        {
            foreach (ParameterTypeConstants p in Catalog.Parameters(Projection))
            {
                m_items.Add(Catalog.Name(typeof(ParameterTypeConstants), (int)p) + " [" + (int)p + "]");
            }
        }

        /// <summary>The stand-in has no table of transformation methods: the list stays as it is.</summary>
        public void PopulateWithMethods() { }

        private void Truncate(int count)
        {
            if (count >= 0 && count < m_items.Count)
            {
                m_items.RemoveRange(count, m_items.Count - count);
            }
        }
    }

    public class Spheroid
    {
        private SpheroidConstants m_type;

        public SpheroidConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(SpheroidConstants), (int)value);
                double[] def;
                if (Catalog.Spheroids.TryGetValue(value, out def))
                {
                    Axis = def[0];
                    Flattening = 1.0 / def[1];
                }
            }
        }

        public string Name { get; set; } = "";
        public double Axis { get; set; }
        public double Flattening { get; set; }
    }

    public class Datum
    {
        private DatumConstants m_type;

        public DatumConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(DatumConstants), (int)value);
                SpheroidConstants sph;
                if (Catalog.DatumSpheroid.TryGetValue((int)value, out sph))
                {
                    Spheroid = new Spheroid { Type = sph };
                }
            }
        }

        public string Name { get; set; } = "";
        public Spheroid Spheroid { get; set; }
    }

    public class Unit
    {
        private UnitConstants m_type;

        public UnitConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(UnitConstants), (int)value);
                double f;
                if (Catalog.UnitFactors.TryGetValue(value, out f))
                {
                    factor = f;
                }
            }
        }

        public string Name { get; set; } = "";

        /// <summary>Metres per unit (linear) or radians per unit (angular).</summary>
        public double factor { get; set; }
    }

    public class UnitClass : Unit
    {
    }

    public class PrimeMeridian
    {
        private PrimeMeridianConstants m_type;

        public PrimeMeridianConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(PrimeMeridianConstants), (int)value);
                double lon;
                if (Catalog.Meridians.TryGetValue(value, out lon))
                {
                    Longitude = lon;
                }
            }
        }

        public string Name { get; set; } = "";
        public double Longitude { get; set; }
    }

    public class Projection
    {
        private ProjectionConstants m_type;

        public ProjectionConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(ProjectionConstants), (int)value);
                IsCustom = false;
            }
        }

        public string Name { get; set; } = "";
        public bool IsCustom { get; set; } = true;
    }

    public class ProjectionClass : Projection
    {
    }

    public class GeoTransformation
    {
        public GeographicTransformationConstants Type { get; set; }
        public DirectionConstants Direction { get; set; }
        public GeographicTransformationConstants SecondType { get; set; }
        public DirectionConstants SecondDirection { get; set; }
    }

    public class MapLayer
    {
        public object CoordinateSystem { get; set; }
        public GeoTransformation GeographicTransformation { get; set; }
    }

    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class GeoCoordSys : IMoGeoCoordSys
    {
        private GeographicCoordSysConstants m_type;

        public GeographicCoordSysConstants Type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Name = Catalog.Name(typeof(GeographicCoordSysConstants), (int)value);
                Datum = new Datum { Type = (DatumConstants)Catalog.DatumOfGeoCoordSys((int)value) };
                Unit = new Unit { Type = UnitConstants.moUnit_Degree };
                PrimeMeridian = new PrimeMeridian { Type = PrimeMeridianConstants.moPrimeM_Greenwich };
            }
        }

        public string Name { get; set; } = "";
        public Datum Datum { get; set; }
        public Unit Unit { get; set; }
        public PrimeMeridian PrimeMeridian { get; set; }

        public object Transform(object FromCoordSys, object FromShape, object DensificationTolerance, object GeoTransformation)
        {
            // Only FromCoordSys and FromShape are used. DensificationTolerance is ignored, so no
            // vertices are added along lines or polygon edges as MapObjects adds them.
            // Reprojection accepts a Point alone, where MapObjects also transforms lines, polygons
            // and rectangles.
            return Reprojection.Transform(FromCoordSys, this, FromShape);
        }
    }

    public class ProjCoordSys : IMoProjCoordSys
    {
        private ProjectedCoordSysConstants m_type;
        private Dictionary<ParameterTypeConstants, double> m_parameters = new Dictionary<ParameterTypeConstants, double>();

        public ProjectedCoordSysConstants Type
        {
            get { return m_type; }
            set
            {
                int zone;
                bool north;
                // A code for which Catalog.Utm gives false throws here, while MapObjects accepts
                // every predefined projected system constant. An accepted code always becomes a
                // WGS 1984 Transverse Mercator system: for example, zone 33 north gives central
                // meridian 33 * 6 - 183 = 15, false easting 500000 and false northing 0.
                if (!Catalog.Utm((int)value, out zone, out north))
                {
                    throw new ArgumentException("Unknown projected coordinate system " + (int)value);
                }
                m_type = value;
                Name = Catalog.Name(typeof(ProjectedCoordSysConstants), (int)value);
                GeoCoordSys = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_WGS1984 };
                Unit = new Unit { Type = UnitConstants.moUnit_Meter };
                Projection = new Projection { Type = ProjectionConstants.moProjection_TransverseMercator };
                m_parameters.Clear();
                SetParameter(ParameterTypeConstants.moParm_FalseEasting, 500000.0);
                SetParameter(ParameterTypeConstants.moParm_FalseNorthing, north ? 0.0 : 10000000.0);
                SetParameter(ParameterTypeConstants.moParm_CentralMeridian, zone * 6 - 183);
                SetParameter(ParameterTypeConstants.moParm_ScaleFactor, 0.9996);
                SetParameter(ParameterTypeConstants.moParm_OriginLatitude, 0.0);
            }
        }

        public string Name { get; set; } = "";
        public GeoCoordSys GeoCoordSys { get; set; }
        public Unit Unit { get; set; }
        public Projection Projection { get; set; }

        public void SetParameter(ParameterTypeConstants ParameterType, double ParameterValue)
        {
            m_parameters[ParameterType] = ParameterValue;
        }

        /// <summary>An unset parameter reads as 0, except the scale factor, which reads as 1.</summary>
        public double GetParameter(ParameterTypeConstants ParameterType)
        {
            double value;
            if (m_parameters.TryGetValue(ParameterType, out value))
            {
                return value;
            }
            return ParameterType == ParameterTypeConstants.moParm_ScaleFactor ? 1.0 : 0.0;
        }

        public object Transform(object FromCoordSys, object FromShape, object DensificationTolerance, object GeoTransformation)
        {
            // As in GeoCoordSys.Transform, the tolerance and transformation arguments are ignored
            // and only Points are transformed.
            return Reprojection.Transform(FromCoordSys, this, FromShape);
        }
    }
}
