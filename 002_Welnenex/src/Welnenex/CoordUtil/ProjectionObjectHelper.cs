/*
 * Turns the XML records into MapObjects2 COM objects, going from the projected system to its
 * projection, unit and geographic system, and from that to unit, datum, spheroid and prime
 * meridian. Each Create method returns null for null input and makes its COM object from a class
 * id outside the try, so a failed creation propagates. It then sets either the predefined Type
 * when the record's type is positive or the record's own component values. Exceptions while
 * setting values are swallowed and the partly set object is returned.
 */
using ESRI.MapObjects2.Core;
using System;
using System.Collections.Generic;

namespace Welnenex.CoordUtil
{
	#region ProjectionObjectHelper
	internal class ProjectionObjectHelper
	{
		/*
		 * Create method
		 */
		public static ProjCoordSys CreateProjCoord(MapProjCoordSys mapProjCoord)
		{
			ProjCoordSys proj = null;
			if (mapProjCoord == null) { return null; }

			// In the custom branch the steps run in order: projection, unit, geographic system,
			// then parameters. The first step that throws ends setup and leaves the later parts
			// unset.
			proj = (ProjCoordSys)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C06024-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapProjCoord.type > 0)
				{
					proj.Type = (ProjectedCoordSysConstants)mapProjCoord.type;
				}
				else
				{
					proj.Projection = CreateProjection(mapProjCoord.projection);
					proj.Unit = CreateUnit(mapProjCoord.unit);
					proj.GeoCoordSys = CreateGeoCoordSys(mapProjCoord.geo);
					SetParameters(proj, mapProjCoord.parameters);
				}
			}
			catch
			{ }
			return proj;
		}

		public static Unit CreateUnit(MapUnit mapUnit)
		{
			Unit unit = null;
			if (mapUnit == null) { return null; }

			unit = (Unit)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C0602A-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapUnit.type > 0)
				{
					unit.Type = (UnitConstants)mapUnit.type;
				}
				else
				{
					// A non-positive type, such as 0, copies factor instead of choosing a
					// predefined unit.
					unit.factor = mapUnit.factor;
				}
			}
			catch
			{ }
			return unit;
		}

		public static Projection CreateProjection(MapProjection mapProjection)
		{
			Projection projection = null;
			if (mapProjection == null) { return null; }

			projection = (Projection)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("43FD9772-D8FF-11D1-AF14-006097DA3688")));
			try
			{
				// Unlike the other builders there is no custom branch here; the type is applied
				// whatever its sign.
				projection.Type = (ProjectionConstants)mapProjection.type;
			}
			catch
			{ }
			return projection;
		}

		public static void SetParameters(ProjCoordSys proj, List<MapParameter> parameters)
		{
			// Parameters apply in list order; if one SetParameter throws, the earlier ones stay
			// set and the rest are skipped.
			if (proj == null || parameters == null) { return; }

			try
			{
				for (int counter = 0; counter < parameters.Count; counter++)
				{
					proj.SetParameter((ParameterTypeConstants)(parameters[counter].id),
						parameters[counter].value);
				}
			}
			catch
			{ }
		}

		public static GeoCoordSys CreateGeoCoordSys(MapGeoCoordSys mapGeo)
		{
			GeoCoordSys geo = null;
			if (mapGeo == null) { return null; }

			geo = (GeoCoordSys)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C06027-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapGeo.type > 0)
				{
					geo.Type = (GeographicCoordSysConstants)mapGeo.type;
				}
				else
				{
					// A null record member gives null from its Create method, and that null is
					// assigned as is.
					geo.Unit = CreateUnit(mapGeo.unit);
					geo.Datum = CreateDatum(mapGeo.datum);
					geo.PrimeMeridian = CreatePrimeMeridian(mapGeo.meridian);
				}
			}
			catch
			{ }
			return geo;
		}

		public static Datum CreateDatum(MapDatum mapDatum)
		{
			Datum datum = null;
			if (mapDatum == null) { return null; }

			datum = (Datum)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C0602D-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapDatum.type > 0)
				{
					datum.Type = (DatumConstants)mapDatum.type;
				}
				else
				{
					// With a non-positive type only the spheroid is set, and CreateSpheroid then
					// applies its own type or axis and flattening.
					datum.Spheroid = CreateSpheroid(mapDatum.spheroid);
				}
			}
			catch
			{ }
			return datum;
		}

		public static Spheroid CreateSpheroid(MapSpheroid mapSpheroid)
		{
			Spheroid sphe = null;
			if (mapSpheroid == null) { return null; }

			sphe = (Spheroid)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C06030-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapSpheroid.type > 0)
				{
					sphe.Type = (SpheroidConstants)mapSpheroid.type;
				}
				else
				{
					sphe.Axis = mapSpheroid.axis;
					sphe.Flattening = mapSpheroid.flattening;
				}
			}
			catch
			{ }
			return sphe;
		}

		private static PrimeMeridian CreatePrimeMeridian(MapPrimeMeridian mapMeridian)
		{
			PrimeMeridian prime = null;
			if (mapMeridian == null) { return null; }

			prime = (PrimeMeridian)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C06033-DA8D-11D1-AF16-006097DA3688")));
			try
			{
				if (mapMeridian.type > 0)
				{
					prime.Type = (PrimeMeridianConstants)mapMeridian.type;
				}
				else
				{
					// Longitude matters only for non-positive types; a positive type such as the
					// record default 8901 picks the predefined meridian.
					prime.Longitude = mapMeridian.longitude;
				}
			}
			catch
			{ }
			return prime;
		}

		/*
		 * function to create MapProjCoord from ProjCoordSys
		 */
		public static MapProjCoordSys CreateMapProjCoord(ProjCoordSys proj)
		{
			MapProjCoordSys m = null;
			if (proj == null) { return null; }
			return m;
		}
	}
	#endregion

	#region Spheroid

	[System.Xml.Serialization.XmlRoot("Spheroid")]
	public class MapSpheroid
	{
		/// <summary>
		/// type -1 selects the custom branch, so new MapSpheroid() yields a spheroid with Axis
		/// 6378137.0 and Flattening 0.0033528.
		/// </summary>
		public MapSpheroid()
		{
			type = -1;
			name = "";
			axis = 6378137.0;
			flattening = 0.0033528;
		}

		[System.Xml.Serialization.XmlAttribute("Type")]
		public int type;
		[System.Xml.Serialization.XmlAttribute("Name")]
		public string name;
		[System.Xml.Serialization.XmlAttribute("Axis")]
		public double axis;
		[System.Xml.Serialization.XmlAttribute("Flattening")]
		public double flattening;
	}

    #endregion

}
