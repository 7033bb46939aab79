// Stands in for the reference tables of ESRI MapObjects 2 (the names, codes and defining values
// behind its datums, spheroids, units, prime meridians and predefined coordinate systems). Codes
// are the constant enums' own (EPSG numbers); names are the constants' names without their
// "mo..._" prefix; defining values are the published EPSG ones, for the entries listed here only.
using System;
using System.Collections.Generic;

namespace ESRI.MapObjects2.Core
{
    /// <summary>WGS 1984 UTM zones, as predefined projected systems (EPSG 326zz north, 327zz south).</summary>
    public enum ProjectedCoordSysConstants
    {
        moProjCS_WGS1984UTM_1N = 32601, moProjCS_WGS1984UTM_2N, moProjCS_WGS1984UTM_3N, moProjCS_WGS1984UTM_4N, moProjCS_WGS1984UTM_5N,
        moProjCS_WGS1984UTM_6N, moProjCS_WGS1984UTM_7N, moProjCS_WGS1984UTM_8N, moProjCS_WGS1984UTM_9N, moProjCS_WGS1984UTM_10N,
        moProjCS_WGS1984UTM_11N, moProjCS_WGS1984UTM_12N, moProjCS_WGS1984UTM_13N, moProjCS_WGS1984UTM_14N, moProjCS_WGS1984UTM_15N,
        moProjCS_WGS1984UTM_16N, moProjCS_WGS1984UTM_17N, moProjCS_WGS1984UTM_18N, moProjCS_WGS1984UTM_19N, moProjCS_WGS1984UTM_20N,
        moProjCS_WGS1984UTM_21N, moProjCS_WGS1984UTM_22N, moProjCS_WGS1984UTM_23N, moProjCS_WGS1984UTM_24N, moProjCS_WGS1984UTM_25N,
        moProjCS_WGS1984UTM_26N, moProjCS_WGS1984UTM_27N, moProjCS_WGS1984UTM_28N, moProjCS_WGS1984UTM_29N, moProjCS_WGS1984UTM_30N,
        moProjCS_WGS1984UTM_31N, moProjCS_WGS1984UTM_32N, moProjCS_WGS1984UTM_33N, moProjCS_WGS1984UTM_34N, moProjCS_WGS1984UTM_35N,
        moProjCS_WGS1984UTM_36N, moProjCS_WGS1984UTM_37N, moProjCS_WGS1984UTM_38N, moProjCS_WGS1984UTM_39N, moProjCS_WGS1984UTM_40N,
        moProjCS_WGS1984UTM_41N, moProjCS_WGS1984UTM_42N, moProjCS_WGS1984UTM_43N, moProjCS_WGS1984UTM_44N, moProjCS_WGS1984UTM_45N,
        moProjCS_WGS1984UTM_46N, moProjCS_WGS1984UTM_47N, moProjCS_WGS1984UTM_48N, moProjCS_WGS1984UTM_49N, moProjCS_WGS1984UTM_50N,
        moProjCS_WGS1984UTM_51N, moProjCS_WGS1984UTM_52N, moProjCS_WGS1984UTM_53N, moProjCS_WGS1984UTM_54N, moProjCS_WGS1984UTM_55N,
        moProjCS_WGS1984UTM_56N, moProjCS_WGS1984UTM_57N, moProjCS_WGS1984UTM_58N, moProjCS_WGS1984UTM_59N, moProjCS_WGS1984UTM_60N,
        moProjCS_WGS1984UTM_1S = 32701, moProjCS_WGS1984UTM_2S, moProjCS_WGS1984UTM_3S, moProjCS_WGS1984UTM_4S, moProjCS_WGS1984UTM_5S,
        moProjCS_WGS1984UTM_6S, moProjCS_WGS1984UTM_7S, moProjCS_WGS1984UTM_8S, moProjCS_WGS1984UTM_9S, moProjCS_WGS1984UTM_10S,
        moProjCS_WGS1984UTM_11S, moProjCS_WGS1984UTM_12S, moProjCS_WGS1984UTM_13S, moProjCS_WGS1984UTM_14S, moProjCS_WGS1984UTM_15S,
        moProjCS_WGS1984UTM_16S, moProjCS_WGS1984UTM_17S, moProjCS_WGS1984UTM_18S, moProjCS_WGS1984UTM_19S, moProjCS_WGS1984UTM_20S,
        moProjCS_WGS1984UTM_21S, moProjCS_WGS1984UTM_22S, moProjCS_WGS1984UTM_23S, moProjCS_WGS1984UTM_24S, moProjCS_WGS1984UTM_25S,
        moProjCS_WGS1984UTM_26S, moProjCS_WGS1984UTM_27S, moProjCS_WGS1984UTM_28S, moProjCS_WGS1984UTM_29S, moProjCS_WGS1984UTM_30S,
        moProjCS_WGS1984UTM_31S, moProjCS_WGS1984UTM_32S, moProjCS_WGS1984UTM_33S, moProjCS_WGS1984UTM_34S, moProjCS_WGS1984UTM_35S,
        moProjCS_WGS1984UTM_36S, moProjCS_WGS1984UTM_37S, moProjCS_WGS1984UTM_38S, moProjCS_WGS1984UTM_39S, moProjCS_WGS1984UTM_40S,
        moProjCS_WGS1984UTM_41S, moProjCS_WGS1984UTM_42S, moProjCS_WGS1984UTM_43S, moProjCS_WGS1984UTM_44S, moProjCS_WGS1984UTM_45S,
        moProjCS_WGS1984UTM_46S, moProjCS_WGS1984UTM_47S, moProjCS_WGS1984UTM_48S, moProjCS_WGS1984UTM_49S, moProjCS_WGS1984UTM_50S,
        moProjCS_WGS1984UTM_51S, moProjCS_WGS1984UTM_52S, moProjCS_WGS1984UTM_53S, moProjCS_WGS1984UTM_54S, moProjCS_WGS1984UTM_55S,
        moProjCS_WGS1984UTM_56S, moProjCS_WGS1984UTM_57S, moProjCS_WGS1984UTM_58S, moProjCS_WGS1984UTM_59S, moProjCS_WGS1984UTM_60S,
    }

    internal static class Catalog
    {
        /// <summary>Name of a constant: its enum name without the "mo..._" prefix; a UTM system gets "WGS_1984_UTM_Zone_33N".</summary>
        public static string Name(Type enumType, int code)
        {
            if (enumType == typeof(ProjectedCoordSysConstants))
            {
                int zone;
                bool north;
                return Utm(code, out zone, out north) ? "WGS_1984_UTM_Zone_" + zone + (north ? "N" : "S") : "";
            }
            string name = Enum.GetName(enumType, code);
            if (name == null)
            {
                return "";
            }
            int cut = name.IndexOf('_');
            return cut >= 0 ? name.Substring(cut + 1) : name;
        }

        /// <summary>"Name [code]" for every constant of the enum, as MapObjects' Strings lists them.</summary>
        public static List<string> List(Type enumType)
        {
            List<string> list = new List<string>();
            foreach (int code in Enum.GetValues(enumType))
            {
                list.Add(Name(enumType, code) + " [" + code + "]");
            }
            return list;
        }

        public static bool Utm(int code, out int zone, out bool north)
        {
            north = code >= 32601 && code <= 32660;
            zone = north ? code - 32600 : code - 32700;
            return north || (code >= 32701 && code <= 32760);
        }

        /// <summary>EPSG: a geographic system 4xxx rests on datum 6xxx.</summary>
        public static int DatumOfGeoCoordSys(int code)
        {
            return code + 2000;
        }

        public static readonly Dictionary<int, SpheroidConstants> DatumSpheroid = new Dictionary<int, SpheroidConstants>
        {
            { (int)DatumConstants.moDatum_WGS1984, SpheroidConstants.moSpheroid_WGS1984 },
            { (int)DatumConstants.moDatum_NAD1983, SpheroidConstants.moSpheroid_GRS1980 },
            { (int)DatumConstants.moDatum_ETRS1989, SpheroidConstants.moSpheroid_GRS1980 },
            { (int)DatumConstants.moDatum_GDA1994, SpheroidConstants.moSpheroid_GRS1980 },
            { (int)DatumConstants.moDatum_NAD1927, SpheroidConstants.moSpheroid_Clarke1866 },
            { (int)DatumConstants.moDatum_OSGB1936, SpheroidConstants.moSpheroid_Airy1830 },
            { (int)DatumConstants.moDatum_DHDN, SpheroidConstants.moSpheroid_Bessel1841 },
            { 6230 /* European 1950 */, SpheroidConstants.moSpheroid_International1924 },
        };

        /// <summary>Semi-major axis (metres) and inverse flattening.</summary>
        public static readonly Dictionary<SpheroidConstants, double[]> Spheroids = new Dictionary<SpheroidConstants, double[]>
        {
            { SpheroidConstants.moSpheroid_WGS1984, new[] { 6378137.0, 298.257223563 } },
            { SpheroidConstants.moSpheroid_GRS1980, new[] { 6378137.0, 298.257222101 } },
            { SpheroidConstants.moSpheroid_Clarke1866, new[] { 6378206.4, 294.978698214 } },
            { SpheroidConstants.moSpheroid_Airy1830, new[] { 6377563.396, 299.3249646 } },
            { SpheroidConstants.moSpheroid_Bessel1841, new[] { 6377397.155, 299.1528128 } },
            { SpheroidConstants.moSpheroid_International1924, new[] { 6378388.0, 297.0 } },
            { SpheroidConstants.moSpheroid_Krasovsky1940, new[] { 6378245.0, 298.3 } },
        };

        /// <summary>Metres per unit for linear units, radians per unit for angular ones.</summary>
        public static readonly Dictionary<UnitConstants, double> UnitFactors = new Dictionary<UnitConstants, double>
        {
            { UnitConstants.moUnit_Meter, 1.0 },
            { UnitConstants.moUnit_Kilometer, 1000.0 },
            { UnitConstants.moUnit_Foot, 0.3048 },
            { UnitConstants.moUnit_SurveyFoot, 1200.0 / 3937.0 },
            { UnitConstants.moUnit_StatuteMile, 1609.344 },
            { UnitConstants.moUnit_NauticalMile, 1852.0 },
            { UnitConstants.moUnit_Radian, 1.0 },
            { UnitConstants.moUnit_Degree, Math.PI / 180.0 },
            { UnitConstants.moUnit_ArcMinute, Math.PI / 10800.0 },
            { UnitConstants.moUnit_ArcSecond, Math.PI / 648000.0 },
            { UnitConstants.moUnit_Grad, Math.PI / 200.0 },
            { UnitConstants.moUnit_Gon, Math.PI / 200.0 },
        };

        /// <summary>Longitude from Greenwich, in degrees.</summary>
        public static readonly Dictionary<PrimeMeridianConstants, double> Meridians = new Dictionary<PrimeMeridianConstants, double>
        {
            { PrimeMeridianConstants.moPrimeM_Greenwich, 0.0 },
            { PrimeMeridianConstants.moPrimeM_Lisbon, -9.0754862 },
            { PrimeMeridianConstants.moPrimeM_Paris, 2.33722917 },
            { PrimeMeridianConstants.moPrimeM_Bogota, -74.08091667 },
            { PrimeMeridianConstants.moPrimeM_Madrid, -3.68793750 },
            { PrimeMeridianConstants.moPrimeM_Rome, 12.45233333 },
            { PrimeMeridianConstants.moPrimeM_Bern, 7.43958333 },
            { PrimeMeridianConstants.moPrimeM_Jakarta, 106.80771944 },
            { PrimeMeridianConstants.moPrimeM_Ferro, -17.66666667 },
            { PrimeMeridianConstants.moPrimeM_Brussels, 4.36797500 },
            { PrimeMeridianConstants.moPrimeM_Stockholm, 18.05827778 },
            { PrimeMeridianConstants.moPrimeM_Athens, 23.71633750 },
            { PrimeMeridianConstants.moPrimeM_Oslo, 10.72291667 },
        };

        /// <summary>The parameters each projection takes (the common set for projections not listed).</summary>
        public static ParameterTypeConstants[] Parameters(ProjectionConstants projection)
        {
            switch (projection)
            {
                case ProjectionConstants.moProjection_TransverseMercator:
                case ProjectionConstants.moProjection_GaussKruger:
                    return new[] { ParameterTypeConstants.moParm_FalseEasting, ParameterTypeConstants.moParm_FalseNorthing,
                        ParameterTypeConstants.moParm_CentralMeridian, ParameterTypeConstants.moParm_ScaleFactor, ParameterTypeConstants.moParm_OriginLatitude };
                case ProjectionConstants.moProjection_LambertConformalConic:
                case ProjectionConstants.moProjection_Albers:
                    return new[] { ParameterTypeConstants.moParm_FalseEasting, ParameterTypeConstants.moParm_FalseNorthing,
                        ParameterTypeConstants.moParm_CentralMeridian, ParameterTypeConstants.moParm_StandardParallel1,
                        ParameterTypeConstants.moParm_StandardParallel2, ParameterTypeConstants.moParm_OriginLatitude };
                case ProjectionConstants.moProjection_Mercator:
                    return new[] { ParameterTypeConstants.moParm_FalseEasting, ParameterTypeConstants.moParm_FalseNorthing,
                        ParameterTypeConstants.moParm_CentralMeridian, ParameterTypeConstants.moParm_StandardParallel1 };
                default:
                    return new[] { ParameterTypeConstants.moParm_FalseEasting, ParameterTypeConstants.moParm_FalseNorthing,
                        ParameterTypeConstants.moParm_CentralMeridian, ParameterTypeConstants.moParm_OriginLatitude };
            }
        }
    }
}
