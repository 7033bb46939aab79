/*
 * Supplies well geometry to the viewer in one of two modes, chosen by whether m_vbhData is null.
 * The first constructor deserializes a VBH_DATA document and decodes its textures from a fixed
 * file. The second takes prepared per-well point lists, well-head lists and textures. GetObject
 * routes "WellPoints", "WellHeads" and "WellNames" to a document-based or list-based builder, and
 * each returns parallel arrays. GetTexture serves the bitmaps, and RegisterExternalSettings adds a
 * visible style entry per well and per layer to the 3D view's settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using GALMETRA.V3D.Schemas.vbh;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Schemas.Constants;
using GALMETRA.V3D.Settings;
using Point = GALMETRA.V3D.Schemas.vbh.Point;

namespace Objects
{
	public class ZALNEVEXWellsGeometry : IGeometry, IStyleSettings, IIdentifiable, ITextureProvider, ICustomStyleSettings
	{
		private IdentifiableObject m_idObject;
		private string m_groupName;
		/// <summary>
		/// Well-head lists used in list mode: X, Y, Z and id. GetWellsHeads returns all four, and
		/// GetWellNames returns the id list.
		/// </summary>
		private Tuple<List<double>, List<double>, List<double>, List<string>> m_wellIdXYZ;
		private VBH_DATA m_vbhData = null;

		private Dictionary<string, Bitmap> m_textures = new Dictionary<string, Bitmap>();

		/// <summary>
		/// List-mode wells as tuples of name, X, Y and Z lists, and a per-point name list. The name
		/// list also names each well's child style entries.
		/// </summary>
		private List<Tuple<string, List<double>, List<double>, List<double>, List<string>>> m_geo = new List<Tuple<string, List<double>, List<double>, List<double>, List<string>>>();

		#region Constructor
		public ZALNEVEXWellsGeometry(Guid id, string caption, string description)
		{
			m_idObject = new IdentifiableObject
							 {
								 Id = id,
								 Caption = caption,
								 Description = description
							 };
			var serializer = new XmlSerializer(typeof(VBH_DATA));
			try
			{
				string s = new StreamReader(@".\box.3xs").ReadToEnd();
				using (var reader = new StringReader(s))
				{
					m_vbhData = (VBH_DATA)serializer.Deserialize(reader);
				}
				// Textures are decoded once here; in list mode the caller supplies the bitmaps
				// instead.
				MakeTextures();
			}
			catch (Exception e)
			{
				// Unlike CrossSections, a failed load is logged and swallowed. If it fails before
				// deserialization finishes, m_vbhData stays null, and these empty lists put the
				// object in list mode with nothing to show.
				Console.WriteLine(e.Message);
				m_wellIdXYZ = Tuple.Create(new List<double>(), new List<double>(), new List<double>(), new List<string>());
			}
		}

		public ZALNEVEXWellsGeometry(List<Tuple<string, List<double>, List<double>, List<double>, List<string>>> geo, Tuple<List<double>, List<double>, List<double>, List<string>> wellIdXYZ, Dictionary<string, Bitmap> textures, string groupName)
		{
			m_idObject = new IdentifiableObject
							 {
								 Id = Guid.NewGuid(),
								 Caption = groupName,
								 Description = groupName
							 };

			// The caller's collections are stored by reference, so later changes to them are
			// visible through this object.
			m_textures = textures;
			m_geo = geo;
			m_groupName = groupName;
			m_wellIdXYZ = wellIdXYZ;
		}
		#endregion

		public string GetSchema()
		{
			return Geometry.CreateFirstElement("ZalnevexWells", ElementType.Dimensions)
				.AddSub(SubElementType.Dimension, "WellPoints")
				.AddStyleSettings("/Style/Polygons/General", "/Style/Polygons/General",
								  PageType.Polygons)
				.AddElement("WellHeads", ElementType.Vertices)
				.AddSub(SubElementType.Dimension, "WellHeads")
				.AddCFValueElement("WellNames", "string")
				.AddStyleSettings("/Style/WellHeads/General", "/Style/Vertices/General",
								  PageType.Vertices)
				.AddStyleSettings("/Style/WellHeads/Labels/General", "/Style/Vertices/Labels/General",
								  PageType.LabelingVertices)
				.Result.ToString();
		}

		public string GetSchemaFor2DView()
		{
			throw new NotSupportedException();
		}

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
		/// Both data keys use the document when one is loaded; any other key goes to GetCFValue,
		/// which answers "WellNames" and returns null otherwise.
		/// </summary>
		public object[] GetObject(string key)
		{
			if (key == "PolyPoints/Schema" || key == "*/Schema")
				return GetGeometrySchema();
			if (key == "WellPoints")
			{
				if (m_vbhData != null)
					return GetWellsVbhValues();
				else
					return GetWellsValues();
			}
			if (key == "WellHeads")
			{
				if (m_vbhData != null)
					return GetVBHWellsHeads();
				else
					return GetWellsHeads();
			}
			return GetCFValue(key);
		}

		public IEnumerable<IGeometry> GetGeometries(string key)
		{
			throw new NotSupportedException();
		}

		#region private methods
		/// <summary>
		/// Four parallel arrays with one entry per well: the head's X, Y and Z, and the well id.
		/// </summary>
		private object[] GetVBHWellsHeads()
		{
			var xx = new List<double>();
			var yy = new List<double>();
			var zz = new List<double>();
			var id = new List<string>();

			for (int k = 0; k < m_vbhData.Wells.Count; k++)
			{
				Well w = m_vbhData.Wells.Well[k];
				xx.Add(w.X);
				yy.Add(w.Y);
				zz.Add(w.Z);
				id.Add(w.Id);
			}
			return new object[] { xx.ToArray(), yy.ToArray(), zz.ToArray(), id.ToArray() };
		}

		private object[] GetWellsHeads()
		{
			return new object[] { m_wellIdXYZ.Item1.ToArray(), m_wellIdXYZ.Item2.ToArray(), m_wellIdXYZ.Item3.ToArray(), m_wellIdXYZ.Item4.ToArray() };

		}

		/// <summary>
		/// One name per well, in the same well order as GetVBHWellsHeads, so name i labels head i.
		/// </summary>
		private object[] GetVBHWellNames()
		{
			var names = new List<string>();
			for (int k = 0; k < m_vbhData.Wells.Count; k++)
			{
				Well w = m_vbhData.Wells.Well[k];
				names.Add(w.Name);
			}
			return new object[] { names.ToArray() };
		}

		/// <summary>
		/// Uses the fourth head list, the ids, as the names, one per head.
		/// </summary>
		private object[] GetWellNames()
		{
			var names = new List<string>();
			names = m_wellIdXYZ.Item4;
			return new object[] { names.ToArray() };
		}

		private object[] GetCFValue(string key)
		{
			switch (key)
			{
				case "WellNames":
					if (m_vbhData != null)
						return GetVBHWellNames();
					else
						return GetWellNames();
				default:
					return null;
			}
		}

		#endregion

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

		/// <summary>
		/// Concatenates all list-mode wells. Each well gets one new Guid, repeated once per X
		/// value, so a well's points share a property id. The names stay aligned with the points
		/// only if each per-point name list matches its well's point count.
		/// </summary>
		private object[] GetWellsValues()
		{
			var xx = new List<double>();
			var yy = new List<double>();
			var zz = new List<double>();
			var prop = new List<Guid>();
			var name = new List<string>();

			foreach (var well in m_geo)
			{
				xx.AddRange(well.Item2);
				yy.AddRange(well.Item3);
				zz.AddRange(well.Item4);
				name.AddRange(well.Item5);

				var g = Guid.NewGuid();
				foreach (var s in well.Item2)
					prop.Add(g);
			}

			return new object[] { xx.ToArray(), yy.ToArray(), zz.ToArray(), prop.ToArray(), name.ToArray() };
		}

		/// <summary>
		/// Each interval becomes two points at the well's X and Y, one at Top and one at Bottom,
		/// both labeled with the interval's layer id. A well with 3 intervals adds 6 points that
		/// share one Guid, and every call creates new Guids.
		/// </summary>
		private object[] GetWellsVbhValues()
		{
			var xx = new List<double>();
			var yy = new List<double>();
			var zz = new List<double>();
			var prop = new List<Guid>();
			var name = new List<string>();

			var wells = m_vbhData.Wells;
			Guid g;
			for (int k = 0; k < wells.Count; k++)
			{
				g = Guid.NewGuid();
				Well w = wells.Well[k];
				double x = w.X;
				double y = w.Y;
				for (int m = 0; m < w.Interval.Count; m++)
				{
					xx.Add(x);
					yy.Add(y);
					zz.Add(w.Interval[m].Top);
					prop.Add(g);

					xx.Add(x);
					yy.Add(y);
					zz.Add(w.Interval[m].Bottom);
					prop.Add(g);

					name.Add(w.Interval[m].Layer_Id);
					name.Add(w.Interval[m].Layer_Id);
				}
			}

			return new object[] { xx.ToArray(), yy.ToArray(), zz.ToArray(), prop.ToArray(), name.ToArray() };
		}

		private object[] GetGeometrySchema()
		{
			return new GeometrySchema(GeometryShemaType.VertexTriangle).ObjectSchema;
		}

		#region private methods
		/// <summary>
		/// Drops line feeds before decoding so that text split across lines keeps its
		/// four-character groups aligned.
		/// </summary>
		private string DeleteLF(string str)
		{
			var result = new StringBuilder(str.Length);
			foreach (var c in str)
			{
				if (c != 10)
					result.Append(c);
			}
			return result.ToString();
		}

		// Convert from b64
		private byte[] ConvertFromB64(string data)
		{
			// Same scheme as in CrossSections: each character minus 32 gives six bits, and 12
			// characters yield 9 bytes; a length not divisible by four throws.
			string inputdata = DeleteLF(data);
			if ((inputdata.Length % 4) != 0)
				throw (new Exception("Invalid length for b64 string"));

			int nbytes = ((inputdata.Length / 4) * 3);

			byte[] wstr = new byte[nbytes];

			int j = 0;
			byte[] b64 = new byte[4];
			for (int i = 0; i < inputdata.Length; i += 4)
			{
				b64[0] = (byte)(Convert.ToByte(inputdata[i]) - (char)32);
				b64[1] = (byte)(Convert.ToByte(inputdata[i + 1]) - (char)32);
				b64[2] = (byte)(Convert.ToByte(inputdata[i + 2]) - (char)32);
				b64[3] = (byte)(Convert.ToByte(inputdata[i + 3]) - (char)32);

				int part1 = (Convert.ToByte(inputdata[i]) - 32) << 2;
				int part2 = (Convert.ToByte(inputdata[i + 1]) - 32) >> 4;
				wstr[j] = (byte)(part1 | part2);

				part1 = ((Convert.ToByte(inputdata[i + 1]) - 32) << 4) & 0xf0;
				part2 = (Convert.ToByte(inputdata[i + 2]) - 32) >> 2;
				wstr[j + 1] = (byte)(part1 | part2);

				part1 = ((Convert.ToByte(inputdata[i + 2]) - 32) << 6);
				part2 = Convert.ToByte(inputdata[i + 3]) - 32;
				wstr[j + 2] = (byte)(part1 | part2);

				j += 3;
			}

			return (wstr);
		}

		/// <summary>
		/// Builds one RGB bitmap per texture, using three decoded bytes per pixel in row order; a
		/// decoded array shorter than width times height times 3 throws on indexing.
		/// </summary>
		private void MakeTextures()
		{
			for (int i = 0; i < m_vbhData.Textures.Count; i++)
			{
				string id = m_vbhData.Textures.Texture[i].Id;
				Texture_Data tmp = m_vbhData.Textures.Texture[i].Texture_Data;
				var text = tmp.MixedValue;
				byte[] bval = ConvertFromB64(text);
				var width = Convert.ToInt32(tmp.Width);
				var height = Convert.ToInt32(tmp.Height);

				var bm = new Bitmap(width, height);

				int ind = 0;
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						Color c = Color.FromArgb(bval[ind], bval[ind + 1], bval[ind + 2]);
						bm.SetPixel(k, j, c);
						ind += 3;
					}
				}
				if (!m_textures.ContainsKey(id))
					m_textures.Add(id, bm);
			}
		}
		#endregion

		/// <summary>
		/// An "Int" prefix is removed before lookup, so "Int7" looks up "7"; unknown keys return
		/// null.
		/// </summary>
		public Bitmap GetTexture(string textureKey)
		{
			if (textureKey.StartsWith("Int"))
				textureKey = textureKey.Substring(3);

			if (m_textures.ContainsKey(textureKey))
				return m_textures[textureKey];
			else
				return null;
		}


		/// <summary>
		/// Registers a SettingsWell at path/name both as a property spec and as the property value,
		/// with its name and visibility set.
		/// </summary>
		private void InitWellItem(object dataObject, PropertyTable s4v, string path, string name, bool value)
		{
			var swell = new SettingsWell();
			swell.Path = path + "/" + name;
			s4v.Properties.Add(new PropertySpec(swell.Path, swell.GetType(), "Style", "Well Style"));
			swell[StringKey.Name] = name;
			swell[StringKey.Visible] = value;
			s4v[swell.Path] = swell;
		}

		/// <summary>
		/// Builds /Style/Wells/General, then /Style/Well/&lt;well&gt; for each well, with
		/// /Style/Well/&lt;well&gt;/&lt;layer&gt; for each interval or per-point name under it.
		/// </summary>
		private void MakeWellSettings(Settings4Viewer s4v)
		{
			InitWellItem(this, s4v, @"/Style/Wells", "General", true);
			if (m_vbhData != null)
			{
				foreach (Well w in m_vbhData.Wells.Well)
				{
					InitWellItem(this, s4v, @"/Style/Well", w.Name, true);
					foreach (Interval i in w.Interval)
					{
						InitWellItem(this, s4v, @"/Style/Well/" + w.Name, i.Layer_Id, true);
					}
				}
			}
			else
			{
				foreach (var well in m_geo)
				{
					InitWellItem(this, s4v, @"/Style/Well", well.Item1, true);
					foreach (string s in well.Item5)
					{
						InitWellItem(this, s4v, @"/Style/Well/" + well.Item1, s, true);
					}
				}
			}
		}

		void ICustomStyleSettings.RegisterExternalSettings(Guid viewId, string viewType)
		{
			// The object must already be in the settings store; otherwise an ArgumentNullException
			// is thrown.
			ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject(Id);
			if (os == null)
				throw new ArgumentNullException("StoreUserInputToSettings error");

			var es = os.GetExternalSettings(viewId);
			// The first time a view is seen, external settings are created and attached for it.
			if (es == null)
			{
				es = new ExternalSettings();
				os.SetViewer(viewId, viewType, es);
			}

			// Only 3D views get well styles; other view types are left unchanged.
			if (viewType == ViewType.View3D.ToString())
			{
				var settings = (Settings4Viewer)es.Value["/Style"];
				if (settings == null)
				{
					settings = new Settings4Viewer();
					os.RegisterSettings(viewId, settings, "Style", "Viewer Dependent Settings");
				}
				// The General entry shows the tree was already built, so repeated calls do not add
				// the entries again.
				if (!settings.Properties.Contains(@"/Style/Wells/General"))
				{
					MakeWellSettings(settings);
				}
			}
		}

		void ICustomStyleSettings.RegisterExternalSettingsPageControls(Guid viewId, string viewType)
		{
		}

		void ICustomStyleSettings.Update(Guid viewId)
		{
		}

	}
}
