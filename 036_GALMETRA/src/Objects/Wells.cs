/*
 * Supplies fixed sample data for three wells as an identifiable geometry source: one well head
 * point per well and two screen line segments per well. GetSchema builds a schema string
 * describing a WellHeads point element with a WellNames string value and a WellScreens line
 * element, each tied to style pages. Callers then request data by key through GetObject. GetObject
 * routes schema keys to GeometrySchema object schemas, WellHeads and ScreenNodes to the generated
 * geometry, and any other key to GetCFValue. Besides the identity, the only state is a cached id
 * array that keeps well head ids stable across calls.
 */
namespace Objects
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using GALMETRA.V3D.Backbone;
	using GALMETRA.V3D.Backbone.GeometrySupport;
	using GALMETRA.V3D.GeoCalc.IGeometrySupport;
	using GALMETRA.V3D.Interface;
	using GALMETRA.V3D.Interface.Constants;
	using GALMETRA.V3D.Schemas.Constants;
	using GALMETRA.V3D.Schemas.Geometry;

	public class Wells : IIdentifiable, IGeometry, IStyleSettings
	{
		#region Fields

		/// <summary>
		/// Holds id, caption and description; the property setters below throw, so these keep the
		/// values given to the constructor.
		/// </summary>
		IdentifiableObject m_idObject;

		// Caches the well ids, so that every request for the well heads returns the same ids.
		Guid[] m_wellIds;

		#endregion 

		#region Constructors

		public Wells(Guid id, string caption, string description)
		{
			m_idObject = new IdentifiableObject {Id = id, Caption = caption, Description = description};
		}
		#endregion

		#region IIdentifiable Members

		/// <summary>
		/// Identity is read-only through this interface: each setter throws NotSupportedException.
		/// </summary>
		public Guid Id
		{
			get { return m_idObject.Id; }
			set { throw new NotSupportedException(); }
		}

		public string Caption
		{
			get { return m_idObject.Caption; }
			set { throw new NotSupportedException(); }
		}

		public string Description
		{
			get { return m_idObject.Description; }
			set { throw new NotSupportedException(); }
		}

		#endregion


		#region IGeometry Members

		/// <summary>
		/// The sub-element names WellHeads and ScreenNodes and the value name WellNames are the
		/// same strings GetObject answers, so renaming one side without the other breaks the
		/// lookup.
		/// </summary>
		public string GetSchema()
		{
			var schema = Geometry.CreateFirstElement("WellHeads", ElementType.Points)
				.AddSub(SubElementType.Geometry, "WellHeads")
				.AddCFValueElement("WellNames", "string")
				.AddStyleSettings("/Style/DataSettings_WellTopsNode/General", "/Style/WellTops/Vertices/General", PageType.Vertex3dGeneralPage)
				.AddStyleSettings("/Style/DataSettings_WellTopsNode/Colors", "/Style/WellTops/Vertices/Color", PageType.Vertex3dColorPage)
				.AddStyleSettings("/Style/DataSettings_WellTopsNode/DataSettings_SizeNode", "/Style/WellTops/Vertices/SizeByAttribute", PageType.Vertex3dSizeByAttributePages)
				.AddStyleSettings("/Style/DataSettings_WellTopsNode/DataSettings_LabelsNode/General", "/Style/WellTops/Vertices/Labels/General", PageType.Vertex3dLabelGeneralPage)
				.AddStyleSettings("/Style/DataSettings_WellTopsNode/DataSettings_LabelsNode/DataSettings_LabelFormatNode", "/Style/WellTops/Vertices/Labels/Format", PageType.Vertex3dLabelFormatPage)
				.AddElement("WellScreens", ElementType.Lines)
				.AddSub(SubElementType.Geometry, "ScreenNodes")
				.AddStyleSettings("/Style/DataSettings_ScreensNode/General", "/Style/Screens/Lines/General", PageType.Edge3dGeneralPage)
				.AddStyleSettings("/Style/DataSettings_ScreensNode/Colors", "/Style/Screens/Lines/Color", PageType.Vertex3dColorPage)
				.Result;

			return schema.ToString();
		}
		

		/// <summary>
		/// Only the 3D schema is offered; the 2D request always throws.
		/// </summary>
		public string GetSchemaFor2DView()
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IValues Members

		/// <summary>
		/// The typed value getters are unsupported; all data leaves through GetObject.
		/// </summary>
		public double[] GetDouble(string key)
		{
			throw new NotSupportedException();
		}

		public int[] GetInteger(string key)
		{
			throw new NotSupportedException();
		}

		public string[] GetString(string key)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Keys are matched exactly and case-sensitively with Equals, so a null key throws
		/// NullReferenceException. A key that matches none of the listed ones falls through to
		/// GetCFValue, which returns null for anything but WellNames.
		/// </summary>
		public Object[] GetObject(string keyValue)
		{
			Object[] results = null;

			if (keyValue.Equals("WellHeads/Schema"))
			{
				results = new GeometrySchema(GeometryShemaType.Points).ObjectSchema;
			}
			else if (keyValue.Equals("WellHeads"))
			{
				results = GetWellHeads();
			}
			else if (keyValue.Equals("ScreenNodes/Schema") || keyValue.Equals("*/Schema"))
			{
				results = GetGeometrySchema();
			}
			else if (keyValue.Equals("ScreenNodes"))
			{
				results = GetScreenNodes();
			}
			else
			{
				return GetCFValue(keyValue);
			}
			return results;
		}

		/// <summary>
		/// Wraps the three names as one element, so the result has length 1 and its single item is
		/// the string array.
		/// </summary>
		object[] GetWellNames ()
		{
			return new object[] { new[] {"Well1", "Well2", "Well3"} };
		}

		object[] GetCFValue (string key)
		{
			switch (key) {
				case "WellNames":
					return GetWellNames();
			}

			return null;
		}

		/// <summary>
		/// Converts three parallel coordinate arrays into a point object, so well i sits at
		/// (wellXs[i], wellYs[i], wellZs[i]), e.g. well 1 at (200, 250, 110).
		/// </summary>
		object[] GetWellHeads()
		{
			double[] wellXs = new []{100.0, 200.0, 300.0};
			double[] wellYs = new []{150.0, 250.0, 350.0};
			double[] wellZs = new []{100.0, 110.0, 114.0};

			var converter = new PointGeometryConverter (i => i);
			var featureObject = (PointGeometryObject)converter.ConvertFrom (new []{ wellXs, wellYs, wellZs });

			// The first call stores the generated ids, and later calls write the stored ids back
			// over the fresh ones, so repeated requests report the same well ids; a change in id
			// count replaces the cache instead.
			if (m_wellIds == null || 
				((Guid[]) featureObject.ObjectArray [3]).Length != m_wellIds.Length) 
				m_wellIds = (Guid[])featureObject.ObjectArray [GeometrySchema.FeatureIdIndex];
			else
				featureObject.ObjectArray [GeometrySchema.FeatureIdIndex] = m_wellIds;

			return featureObject.ObjectArray;
		}
		/// <summary>
		/// Screens come from parallel start and end arrays indexed [well][screen]; e.g. well 2,
		/// screen 1 runs from (300, 350, 84) to (310, 360, 40).
		/// </summary>
		object[] GetScreenNodes()
		{
			var geometries = new List<double[][]>();
			var selectors = new List<int>();
			var screenStartXs = new [] {new []{100.0, 100.0}, new[] {200.0, 200.0}, new[] {300.0, 300.0}};
			var screenEndXs = new[] {new[] {100.0, 100.0}, new[] {200.0, 200.0}, new[] {300.0, 310}};
			var screenStartYs = new[] {new[] {150.0, 150.0}, new[] {250.0, 250.0}, new[] {350.0, 350.0}};
			var screenEndYs = new[] {new[] {150.0, 150.0}, new[] {250.0, 250.0}, new[] {350.0, 360.0}};
			var screenStartZs = new [] {new []{100.0, 70.0},  new []{110.0, 80.0},  new []{114.0, 84.0}};
			var screenEndZs = new[] {new [] {70.0, 20.0},  new [] {80.0, 30.0},  new [] {84.0, 40.0}};

			// Produces one inner sequence per well, each holding that well's two screens with
			// their well and screen indices.
			var wellScreens = (from iWell in Enumerable.Range(0, 3)
								select from iScreen in Enumerable.Range(0, 2)
								select new {
									start = new []{screenStartXs[iWell][iScreen], screenStartYs[iWell][iScreen], screenStartZs[iWell][iScreen]},
									end = new []{screenEndXs[iWell][iScreen], screenEndYs[iWell][iScreen], screenEndZs[iWell][iScreen]},
									wellSelector = iWell,
									screenSelector = iScreen
								}).ToArray();

			// Each vertex gets two selector values, the well index and a per-screen code
			// well*1000+screen; e.g. well 2, screen 1 gives 2 and 2001.
			Func<int, int, int> individualScreenSelector = (iWell, iScreen) => iWell * 1000 + iScreen;
			Func<int, int> wellScreenSelector = iWell => iWell;

			// Flattens each well's screens into start,end pairs, four vertices per well, e.g. x =
			// [s0.start, s0.end, s1.start, s1.end]; selectors gains eight entries per well, 24 in
			// all, in the same vertex order.
			foreach (var wellScreen in wellScreens) {
				var xArray = wellScreen.Select (s => new[]{s.start[0], s.end[0]}).SelectMany(x => x).ToArray();
				var yArray = wellScreen.Select (s => new[]{s.start[1], s.end[1]}).SelectMany(y => y).ToArray();
				var zArray = wellScreen.Select (s => new[]{s.start[2], s.end[2]}).SelectMany(z => z).ToArray();

				selectors.AddRange(wellScreen.Select (s => new []{wellScreenSelector(s.wellSelector), individualScreenSelector(s.wellSelector, s.screenSelector)}).SelectMany (s => s));
				geometries.Add (new []{ xArray, yArray, zArray });
			}

			// The lambda captures the filled selectors list and looks its entries up by index i.
			var converter = new PolylineGeometryConverter (i => selectors[i]);
			var lineObject = (LineGeometryObject)converter.ConvertFrom (geometries.ToArray ());
			var values = lineObject.ObjectArray;
			// Overwrites slots 4 to 8 with fixed 12-entry arrays, one entry per vertex for 3 wells
			// times 4 vertices. Slot 5 repeats the well index over each four vertices, slot 8
			// numbers the vertices 0 to 11, and slots 4, 6 and 7 pair vertices two by two, one
			// value per segment.
			values[4] = new []{0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5};
			values[5] = new []{0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2};
			values[6] = new []{0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5};
			values[7] = new []{0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5};
			values[8] = new []{0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11};

			return values;
		}

		object[] GetGeometrySchema()
		{
			return new GeometrySchema(GeometryShemaType.Lines).ObjectSchema;
		}

		#endregion

		#region IElementCollection Members


		/// <summary>
		/// Child geometry collections are unsupported; the call always throws.
		/// </summary>
		public IEnumerable<IGeometry> GetGeometries(string key)
		{
			throw new NotSupportedException();
		}

		#endregion


    }
}
