using System;
using System.IO;
using ESRI.MapObjects2.Core;
using Welnenex.CoordUtil;

namespace CoordUtil
{
	/// <summary>
	/// Does what a COM host of Welnenex.CoordUtil does: creates CoCoordUtil and uses it through
	/// ICoordUtil only, with its settings file in the current folder (CoordSettings.xml). It builds
	/// WGS 1984 and one of its UTM zones the way the configuration forms store them, finds the
	/// predefined zone by its name, converts a point into each system and opens the projected
	/// system's configuration form. Arguments: [datum name] [zone] [N|S], by default WGS 1984 33 N.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			string datum = args.Length > 0 ? args[0] : "WGS 1984";
			int zone = args.Length > 1 ? int.Parse(args[1]) : 33;
			bool north = args.Length < 3 || args[2].Equals("N", StringComparison.OrdinalIgnoreCase);

			// A COM client creates the coclass by its class id and holds only the interface.
			ICoordUtil util = (ICoordUtil)Activator.CreateInstance(typeof(CoCoordUtil));
			util.SystemFile = Path.GetFullPath("CoordSettings.xml");

			int id = util.GetCoordSysUTM(datum, zone, north);
			Console.WriteLine("GetCoordSysUTM(\"{0}\", {1}, {2}) = {3}", datum, zone, north, id);
			if (id < 0)
			{
				Console.WriteLine("The library knows no coordinate system named \"{0} UTM Zone {1}{2}\".", datum, zone, north ? "N" : "S");
				return;
			}

			// Geographic system as FormConfigGeoCoord stores it: datum, unit and prime meridian.
			GeoCoordSys geographic = new GeoCoordSys
			{
				Name = "WGS 1984",
				Datum = new Datum { Type = DatumConstants.moDatum_WGS1984 },
				Unit = new UnitClass { Type = UnitConstants.moUnit_Degree },
				PrimeMeridian = new PrimeMeridian { Type = PrimeMeridianConstants.moPrimeM_Greenwich }
			};
			// Projected system as FormConfigProjCoord stores it: projection, unit, geographic
			// system and the projection's parameters.
			ProjCoordSys projected = new ProjCoordSys
			{
				Name = "WGS 1984 UTM Zone " + zone + (north ? "N" : "S"),
				Projection = new ProjectionClass { Type = ProjectionConstants.moProjection_TransverseMercator },
				Unit = new UnitClass { Type = UnitConstants.moUnit_Meter },
				GeoCoordSys = geographic
			};
			projected.SetParameter(ParameterTypeConstants.moParm_CentralMeridian, zone * 6 - 183);
			projected.SetParameter(ParameterTypeConstants.moParm_ScaleFactor, 0.9996);
			projected.SetParameter(ParameterTypeConstants.moParm_FalseEasting, 500000.0);
			projected.SetParameter(ParameterTypeConstants.moParm_FalseNorthing, north ? 0.0 : 10000000.0);

			// 52 N on the central meridian lies at easting 500000 and northing 0.9996 times the
			// meridian arc from the equator, 5763343.55 m on WGS 1984: 5761038.21.
			object shape = null;
			util.TransformShape(geographic, projected, new Point { X = zone * 6 - 183, Y = 52.0 }, ref shape);
			Point utm = (Point)shape;
			Console.WriteLine("{0:F6} E, {1:F6} N -> {2:F2} E, {3:F2} N ({4})", zone * 6 - 183, 52.0, utm.X, utm.Y, projected.Name);

			object back = null;
			util.TransformShape(new ProjCoordSys { Type = (ProjectedCoordSysConstants)id }, geographic, new Point { X = 400000.0, Y = 5800000.0 }, ref back);
			Point geo = (Point)back;
			Console.WriteLine("{0:F2} E, {1:F2} N (predefined {2}) -> {3:F6} E, {4:F6} N", 400000.0, 5800000.0, id, geo.X, geo.Y);

			FormConfigProjCoord form = new FormConfigProjCoord { ProjCoord = projected };
			form.Init(new EnumConstants());
			form.ShowDialog();
		}
	}
}
