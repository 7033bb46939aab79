/*
 * Loads a raster image together with its world file, turns the six world-file numbers into four
 * map corners, and exposes the image footprint as a single polygon that the scene can drape on a
 * surface or lift to a constant height. RefreshGeometry drives the load: it finds the world file
 * beside the image, decodes the bitmap, computes the corners and reference points, then builds a
 * closed rectangle whose points live in DataTable rows wrapped by MapPoints and AttributedPoint.
 * The elevation methods either rewrite that polygon's heights in place or replace it with a set of
 * draped triangles. GetObject flattens whatever polygon is current into parallel arrays for the
 * renderer. Style tables bound in LoadSettings are shared with the Visible and Transparency
 * setters, which write through to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Business.Model.Readers;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Map;
using CF = GALMETRA.V3D.Backbone.Defaults;
using GALMETRA.DataManagement.SceneViewerModule.Properties;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries {
	public class ImageGeometry : ContourableGeometry, IPolygons, IStyleSettings {
		/// <summary>
		/// Path of the world file derived from the image path; set on every refresh and read by
		/// GetRegion and GeometryType.
		/// </summary>
		private string m_esriFile;

		#region Private Fields
		private Bitmap m_bitmap;
		/// <summary>
		/// The one polygon this geometry reports; rebuilt as a rectangle by MakeMapPolygon or
		/// replaced by a triangle set in ApplySurfaceElevation.
		/// </summary>
		private MapPolygon m_polygon = new MapPolygon();
		/// <summary>
		/// Identity written as the Primary value of every exported node and returned under the
		/// "Map" key; fixed for the lifetime of the instance.
		/// </summary>
		private Guid m_polygonId = System.Guid.NewGuid();
		/// <summary>
		/// Map coordinates of the four image corners in the order upper-left, upper-right,
		/// lower-right, lower-left, filled by GetRegion.
		/// </summary>
		private double[] m_xs;
		private double[] m_ys;
		private ReferencedBitmap m_referencedBitmap;

		private bool m_visible = true;
		private int m_transparency;
		/// <summary>
		/// Polygon style table from the external settings; while it is set, Visible reads and
		/// writes its area-fill flag instead of m_visible.
		/// </summary>
		private PropertyTable m_polygonProperties;
		private PropertyTable m_visualSettings;
		// store external settings names here:
		private List<string> keys = new List<string>();
		#endregion Private Fields

		#region Constructor
		/// <summary>
		/// Runs a full refresh at once, so Errors already tells whether the image and world file
		/// could be loaded when construction returns.
		/// </summary>
		public ImageGeometry(string filename, List<SurfaceGeometry> availableSurfaces)
			: base(filename, availableSurfaces) {
			this.Caption = Path.GetFileNameWithoutExtension(filename);
			this.Description = this.Caption;

			RefreshGeometry();
		}
		#endregion Constructor

		/// <summary>
		/// Probes for an image file next to the base name by appending suffixes, returning the
		/// first candidate that exists or an empty string when none does.
		/// </summary>
		private string GetFilenameForJPG(string name) {
			if(File.Exists(name + ".jpg") == true) {
				return (name + ".jpg");
			} else if(File.Exists(name + "jpeg") == true) {
				return (name + "jpeg");
			} else {
				return ("");
			}
		}
		private string GetFilenameForPNG(string name) {
			if(File.Exists(name + ".png") == true) {
				return (name + ".png");
			} else {
				return ("");
			}
		}
		private string GetFilenameForTIF(string name) {
			if(File.Exists(name + ".tif") == true) {
				return (name + ".tif");
			} else if(File.Exists(name + "tiff") == true) {
				return (name + "tiff");
			} else {
				return ("");
			}
		}
		private string GetFilenameForBMP(string name) {
			if(File.Exists(name + ".bmp") == true) {
				return (name + ".bmp");
			} else {
				return ("");
			}
		}
		/// <summary>
		/// Starts a fresh ReferencedBitmap on every call, so reference points from an earlier load
		/// are discarded; an empty name leaves m_bitmap null, which GetRegion cannot work with.
		/// </summary>
		private void MakeBitmap(string filename) {
			m_referencedBitmap = new ReferencedBitmap();
			if(string.IsNullOrEmpty(filename)) {
				m_bitmap = null;
				m_referencedBitmap.Path = string.Empty;
				m_referencedBitmap.SourcePath = string.Empty;
				return;
			}
			// Path, SourcePath and MIME type come from SourceFilePath rather than the filename
			// argument; RefreshGeometry passes the same value for both.
			m_referencedBitmap.Path = SourceFilePath;
			m_referencedBitmap.SourcePath = SourceFilePath;
			string extension = Path.GetExtension(SourceFilePath).ToUpper();
			// Extensions not listed here, such as .PNG, leave MimeType as a new ReferencedBitmap
			// holds it.
			switch(extension) {
				case ".BMP": m_referencedBitmap.MimeType = "image/bmp"; break;
				case ".TIF": m_referencedBitmap.MimeType = "image/tiff"; break;
				case ".JPG": m_referencedBitmap.MimeType = "image/jpeg"; break;
				case ".GIF": m_referencedBitmap.MimeType = "image/gif"; break;
			}
			// The image is decoded inside the using block and copied, so the bitmap does not need
			// the stream, which is closed afterwards and does not hold the file open.
			using(var bitmapStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
			using(var loaded = Image.FromStream(bitmapStream)) {
				m_bitmap = new Bitmap(loaded);
			}
		}
		/// <summary>
		/// Builds the world-file path by swapping the image extension for the matching world-file
		/// one, e.g. C:\maps\site.tif becomes C:\maps\site.tfw; an extension not in the switch is
		/// replaced by nothing, so site.gif maps to site.
		/// </summary>
		private string GetEsriFileName(string imageFileName) {
			string fullName = Path.GetFullPath(imageFileName);
			string extension = Path.GetExtension(fullName);
			string name = Path.GetFileNameWithoutExtension(fullName);
			string esriExtension = "";
			switch(extension.ToLower()) {
				case ".jpg": esriExtension = ".jgw";
					break;
				case ".tif": esriExtension = ".tfw";
					break;
				case ".png": esriExtension = ".pgw";
					break;
				case ".bmp": esriExtension = ".bpw";
					break;
			}
			return imageFileName.Replace(extension, esriExtension);
		}
		private void GetRegion() {
			// Needs MakeBitmap to have run first, both for the pixel size and for the
			// ReferencedBitmap that receives the reference points.
			int height = m_bitmap.Size.Height;
			int width = m_bitmap.Size.Width;
			m_xs = new double[4];
			m_ys = new double[4];

			using(StreamReader reader = new StreamReader(m_esriFile)) {
				// Reads the six world-file lines in order (x pixel size, the two rotation terms, y
				// pixel size, upper-left x and y) and maps pixel offsets (col, row) to x = ulx +
				// xsize·col + pixelrotate·row and y = uly + rotation·col + ysize·row.
				double pixelsize_x = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());
				double rotation = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());
				double pixelrotate = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());
				double pixelsize_y = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());
				double upperleft_x = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());
				double upperleft_y = ReaderUtils.ConvertToDoubleInvariantCulture(reader.ReadLine());

				// Example: a 101 × 51 image with x size 2, y size -2, no rotation and upper-left
				// (1000, 5000) gives corners (1000, 5000), (1200, 5000), (1200, 4900) and (1000,
				// 4900); width - 1 is used because the offsets run from the first pixel to the
				// last.
				m_xs[0] = upperleft_x;
				m_ys[0] = upperleft_y;
				m_xs[1] = upperleft_x + pixelsize_x * (width - 1);
				m_ys[1] = upperleft_y + rotation * (width - 1);
				m_xs[2] = upperleft_x + pixelsize_x * (width - 1) + pixelrotate * (height - 1);
				m_ys[2] = upperleft_y + rotation * (width - 1) + pixelsize_y * (height - 1);
				m_xs[3] = upperleft_x + pixelrotate * (height - 1);
				m_ys[3] = upperleft_y + pixelsize_y * (height - 1);
			}

			// Stores two reference points tying the upper-left corner to normalized image position
			// (0, 0) and the lower-right corner to (1, 1); MakeMapPolygon reads them back as index
			// 0 and 1.
			GALMETRA.V3D.Schemas.Map.Point p = m_referencedBitmap.ReferencePoints.PointCollection.Add();
			p.X = m_xs[0];
			p.MapX = 0;
			p.Y = m_ys[0];
			p.MapY = 0;
			p = m_referencedBitmap.ReferencePoints.PointCollection.Add();
			p.X = m_xs[2];
			p.MapX = 1;
			p.Y = m_ys[2];
			p.MapY = 1;
		}
		private object[] GetVertices() {
			return new object[]{
					m_xs, m_ys
				};
		}
		/// <summary>
		/// Totals the points across all parts of all polygons so GetObject can size its arrays
		/// before filling them.
		/// </summary>
		private int GetVertexCount(IPolygons polygons) {
			int count = 0;
			for(int i = 0; i < polygons.Count; i++) {
				IPolygon polygon = polygons.GetPolygon(i) as IPolygon;
				for(int j = 0; j < polygon.PartCount; j++) {
					IPoints part = polygon.Parts[j];
					count += part.Count;
				}
			}
			return count;
		}
		/// <summary>
		/// Rebuilds the current polygon as one closed ring at Z = 0 from the two reference points,
		/// pairing x of one with y of the other for the remaining corners; clearing Parts first
		/// keeps repeated refreshes from stacking rings.
		/// </summary>
		private void MakeMapPolygon() {
			MapPolygon polygon = m_polygon;
			polygon.Parts.Clear();
			DataTable data = new DataTable() {
				Columns = {
					{"X",typeof(double)},
					{"Y",typeof(double)},
					{"Z",typeof(double)}
				}
			};
			DataRow row = data.Rows.Add();
			double z = 0;
			row["X"] = m_referencedBitmap.ReferencePoints[0].X;
			row["Y"] = m_referencedBitmap.ReferencePoints[0].Y;
			row["Z"] = z;
			row = data.Rows.Add();
			row["X"] = m_referencedBitmap.ReferencePoints[1].X;
			row["Y"] = m_referencedBitmap.ReferencePoints[0].Y;
			row["Z"] = z;
			row = data.Rows.Add();
			row["X"] = m_referencedBitmap.ReferencePoints[1].X;
			row["Y"] = m_referencedBitmap.ReferencePoints[1].Y;
			row["Z"] = z;
			row = data.Rows.Add();
			row["X"] = m_referencedBitmap.ReferencePoints[0].X;
			row["Y"] = m_referencedBitmap.ReferencePoints[1].Y;
			row["Z"] = z;
			// The fifth row repeats the first to close the ring; with the corners above it runs
			// (1000, 5000), (1200, 5000), (1200, 4900), (1000, 4900), (1000, 5000).
			row = data.Rows.Add();
			row["X"] = m_referencedBitmap.ReferencePoints[0].X;
			row["Y"] = m_referencedBitmap.ReferencePoints[0].Y;
			row["Z"] = z;
			MapPoints points = new MapPoints(data);
			polygon.Parts.Add(points);
		}
		/// <summary>
		/// Binds this geometry to the per-view style tables when external settings exist for the
		/// view, then applies the saved settings; the tables are bound before SetSettings so the
		/// Visible and Transparency setters can push their values into them.
		/// </summary>
		public void LoadSettings(Guid viewId, ImageSceneSettings settings) {
			ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(this.Id);
			ExternalSettings externalSettings = objectSettings.GetExternalSettings(viewId);
			if(externalSettings != null) {
				// Registers the general settings group only when it is missing, so repeated loads
				// do not register it twice.
				if(objectSettings.Value[StringKey.Path_General] == null) {
					objectSettings.RegisterSettings(new SettingsGeneral(), "General", "Viewer independent settings");
				}
				VisualSettings = externalSettings.Value.GetByPath("/Style");
				// Outline and polygon labels are switched off for images, leaving the area fill,
				// whose flag Visible maps to.
				externalSettings.Value.GetByPath("/Style/Lines/General")[StringKey.ShowLineOption] = false;
				m_polygonProperties = externalSettings.Value.GetByPath("/Style/Polygon/General");
				externalSettings.Value.GetByPath("/Style/Polygon/Labels/General")[StringKey.ShowLabelOption] = false;
			}
			if(settings != null) {
				this.SetSettings(settings);
			}
		}
		/// <summary>
		/// The draped surface is the first available surface whose file exists and whose path
		/// matches case-insensitively; when none matches, DrapedSurface keeps its previous value.
		/// </summary>
		public void SetSettings(ImageSceneSettings settings) {
			this.ConstantElevationValue = settings.CustomZValue;

			foreach(SurfaceGeometry surface in AvailableSurfaces) {
				if(File.Exists(surface.SourceFilePath) && surface.SourceFilePath.Equals(settings.DrapedSurfaceFile, StringComparison.InvariantCultureIgnoreCase)) {
					DrapedSurface = surface;
					break;
				}
			}

			this.ElevationSource = settings.ElevationSource;
			this.Visible = settings.Visible;
			this.Transparency = settings.Transparency;
			// A blank saved text keeps the current caption, which the constructor set from the
			// file name.
			if(!string.IsNullOrWhiteSpace(settings.Text)) {
				this.Caption = settings.Text;
			}
			// Surface elevation is applied only when a draped surface is known, so FromSurface
			// without one leaves the current heights; every other source sets all points to the
			// constant Z.
			switch(ElevationSource) {
				case ElevationSource.FromSurface: {
						if(DrapedSurface != null) {
							if(ElevationSource == ElevationSource.FromSurface) {
								ApplySurfaceElevation(DrapedSurface);
							}
						}
						break;
					}
				default: {
						ApplyConstantElevation(ConstantElevationValue);
						break;
					}
			}
		}
		/// <summary>
		/// Mirrors SetSettings so the result can be stored and later passed back to it; a missing
		/// draped surface is saved as an empty path.
		/// </summary>
		public ImageSceneSettings GetSettings() {
			ImageSceneSettings settings = new ImageSceneSettings();
			settings.ImageFileName = this.SourceFilePath;
			settings.CustomZValue = this.ConstantElevationValue;
			settings.ElevationSource = this.ElevationSource;
			if(this.DrapedSurface != null) {
				settings.DrapedSurfaceFile = this.DrapedSurface.SourceFilePath;
			} else {
				settings.DrapedSurfaceFile = string.Empty;
			}
			settings.Id = Id;
			settings.Visible = Visible;
			settings.Transparency = Transparency;
			settings.Text = Caption;
			return settings;
		}

		protected override string FileFilter {
			get {
				return Resources.ImageFilesFilter;
			}
		}

		/// <summary>
		/// Images carry no heights of their own, so source elevation is not offered and
		/// ApplySourceElevation does nothing.
		/// </summary>
		public override bool SupportsSourceElevation {
			get { return false; }
		}

		#region GetObject
		/// <summary>
		/// Serves data by key: "PolygonNodes" returns the current polygon flattened into parallel
		/// per-point arrays, the two schema keys return names and types for those arrays, "Map"
		/// returns the polygon id and bitmap, and any other key yields null.
		/// </summary>
		public override object[] GetObject(string key) {
			object[] objects = null;
			if(key.Equals("PolygonNodes")) {
				IPolygons polygons = this as IPolygons;
				int count = GetVertexCount(polygons);
				// Eleven slots: ten per-point arrays in schema order, then the ReferencedBitmap in
				// slot 10, which the schema does not describe.
				objects = new object[11];
				Guid[] guids = new Guid[count];
				double[] xs = new double[count];
				double[] ys = new double[count];
				double[] zs = new double[count];
				int[] parts = new int[count];
				// Orientation stays 0 for every point.
				int[] orientations = new int[count];
				int[] polygonids = new int[count];
				int[] keys2 = new int[count];
				int[] keys1 = new int[count];
				int[] keys0 = new int[count];
				int cnt = 0;
				for(int i = 0; i < polygons.Count; i++) {
					IPolygon polygon = polygons.GetPolygon(i) as IPolygon;
					Guid primaryid = m_polygonId;
					for(int j = 0; j < polygon.PartCount; j++) {
						IPoints part = polygon.Parts[j];
						for(int k = 0; k < part.Count; k++) {
							IPoint point = part.GetPoint(k);
							DataRow attributes = point.Attributes();
							guids[cnt] = primaryid;
							xs[cnt] = point.X;
							ys[cnt] = point.Y;
							zs[cnt] = point.Z;
							parts[cnt] = j;
							polygonids[cnt] = i;
							// Packs the polygon index into the high 16 bits and the part index
							// into the low bits, e.g. polygon 1, part 3 gives 65539; since Count
							// is 1 it always equals the part index here.
							keys2[cnt] = (i << 16) + j;
							// Line and point keys are both the running point index, so after
							// draping every triangle vertex gets its own key.
							keys1[cnt] = cnt;
							keys0[cnt] = cnt;
							++cnt;
						}
					}
				}
				objects[0] = xs;
				objects[1] = ys;
				objects[2] = zs;
				objects[3] = guids;
				objects[4] = parts;
				objects[5] = orientations;
				objects[6] = polygonids;
				objects[7] = keys2;
				objects[8] = keys1;
				objects[9] = keys0;
				objects[10] = this.m_referencedBitmap;
			}
			if(key.Equals("PolygonNodes/Schema") || key.Equals("*/Schema")) {
				// Each of these four arrays has ten entries that index-match slots 0 to 9 of the
				// PolygonNodes result.
				string[] types = new string[10];
				string[] columns = new string[10];
				string[] keys = new string[10];
				string[] elements = new string[10];
				// Points information

				types[0] = "double";
				types[1] = "double";
				types[2] = "double";
				types[3] = "GUID";
				types[4] = "int";
				types[5] = "int";
				types[6] = "int";
				types[7] = "int";
				types[8] = "int";
				types[9] = "int";
				columns[0] = "X";
				columns[1] = "Y";
				columns[2] = "Z";
				columns[3] = "Primary";
				columns[4] = "Parts";
				columns[5] = "Orientation";
				columns[6] = "Key/2D";
				columns[7] = "Key/1D";
				columns[8] = "Key/1D";
				columns[9] = "Key/0D";
				keys[0] = "X";
				keys[1] = "Y";
				keys[2] = "Z";
				keys[3] = "Primary";
				keys[4] = "Parts";
				keys[5] = "Orientation";
				keys[6] = "Features";
				keys[7] = "PartsBorder";
				keys[8] = "Lines";
				keys[9] = "Points";
				elements[0] = "";
				elements[1] = "";
				elements[2] = "";
				elements[3] = "";
				elements[4] = "";
				elements[5] = "";
				elements[6] = "";
				elements[7] = "";
				elements[8] = "";
				elements[9] = "";

				objects = new object[4];
				objects[0] = types;
				objects[1] = columns;
				objects[2] = keys;
				objects[3] = elements;
			}
			if(key == "Map") {
				// Nested one-element arrays: slot 0 holds the polygon id, slot 1 the
				// ReferencedBitmap named by the schema's CFValue entry.
				objects = new object[2];
				object[] objects1 = new object[1];
				objects1[0] = m_polygonId;
				object[] objects2 = new object[1];
				objects2[0] = m_referencedBitmap;
				objects[0] = objects1;
				objects[1] = objects2;
			}
			return objects;
		}
		#endregion GetObject

		#region Utility
		public override string GetSchema() {
			// Declares a polygon element with node and outline sub-elements and ties each settings
			// page to a style path; the PolygonNodes and Map keys are the ones GetObject answers.
			return "<Geometry xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\""
				+ "http://www.w3.org/2001/XMLSchema\" Name=\"Polygon\" xmlns=\"http://" +
				"schemas.example/aquamod/geometry\">" +
			"   <Element Name=\"Polygon\" Type=\"Polygon\" xmlns=\"\">" +
			"    <Sub Type=\"Points\" Key=\"PolygonNodes\"><SettingsPath>/Style/Vertices/General</SettingsPath></Sub>" +
			"    <Sub Type=\"Polyline\" Key=\"PolygonOutline\"><SettingsPath>/Style/Lines/General</SettingsPath></Sub>" +
			"    <SettingsPath>/Style/Polygon/General</SettingsPath>" +
			"    <SettingsPath>/Style/Polygon/Colors</SettingsPath>" +
			"    <SettingsPath>/Style/Polygon/Labels</SettingsPath>" +
			"    <Settings Tree=\"/Style/Area/General\" Page=\"/Polygon/General\">" +
			"/Style/Polygon/General" +
			"</Settings>" +
			"    <Settings Tree=\"/Style/Area/Labels/General\" Page=\"/Labels/General\">" +
			"/Style/Polygon/Labels/General" +
			"</Settings>" +
			"    <Settings Tree=\"/Style/Area/Labels/Format\" Page=\"/Labels/Format\">" +
			"/Style/Polygon/Labels/Format" +
			"</Settings>" +
			"    <Settings Tree=\"/Style/Area/Colors\" Page=\"/Colors\">" +
			"/Style/Polygon/Colors" +
			"</Settings>" +
			"    <Settings Page=\"/Lines/General\">/Style/Lines/General</Settings>" +
			"    <Settings Page=\"/Vertices/General\">/Style/Vertices/General</Settings>" +
			"    <CFValue Key=\"Map\" AttributeType=\"ReferencedBitmap\" />" +
			"  </Element></Geometry>";
		}
		/// <summary>
		/// Accepts .bmp, .tif, .jpg and .png in any letter case; other spellings such as .jpeg or
		/// .tiff return false.
		/// </summary>
		public static bool IsImageFile(string filePath) {
			string extension = Path.GetExtension(filePath).ToLower();
			if(extension.Equals(".bmp")) {
				return true;
			}
			if(extension.Equals(".tif")) {
				return true;
			}
			if(extension.Equals(".jpg")) {
				return true;
			}
			if(extension.Equals(".png")) {
				return true;
			}
			return false;
		}
		#endregion Utility

		#region Properties
		/// <summary>
		/// Once LoadSettings has bound the polygon style table, visibility is that table's
		/// area-fill flag; m_visible is updated as well and is what the getter returns while no
		/// table is bound.
		/// </summary>
		[Browsable(false)]
		public override bool Visible {
			get {
				if(this.m_polygonProperties != null) {
					return (bool)this.m_polygonProperties[StringKey.ShowAreaFillOption];
				} else {
					return m_visible;
				}
			}
			set {
				if(this.m_polygonProperties != null) {
					this.m_polygonProperties[StringKey.ShowAreaFillOption] = value;
				}
				m_visible = value;
			}
		}
		[TypeConverter(typeof(global::System.ComponentModel.IntegerTypeConverter))]
		[DisplayName("Transparency")]
		[Category("General")]
		[Description("The percentage of the transparency of the suface. 0 is completely opaque. 100 is completely transparent.")]
		public int Transparency {
			get { return m_transparency; }
			// Clamps to 0..100 (150 is stored as 100, -5 as 0) and writes the clamped value into
			// every style subtable when visual settings are bound.
			set {
				int t = value;
				if(value < 0) { t = 0; }
				if(value > 100) { t = 100; }
				if(this.VisualSettings != null) { this.SetVisualSettings(StringKey.Transparency, t); }
				m_transparency = t;
			}
		}

		#region IStyleSettings Implementation
		/// <summary>
		/// Assigning a table rebuilds the list of its top-level names used by SetVisualSettings;
		/// assigning null stores null and leaves the old name list.
		/// </summary>
		[Browsable(false)]
		public PropertyTable VisualSettings {
			get { return m_visualSettings; }
			set {
				m_visualSettings = value;
				if(m_visualSettings != null) {
					keys.Clear();
					keys =
						(from key in m_visualSettings.PropertyValues.Keys.Cast<string>()
						 select key).ToList();
				}
			}
		}
		/// <summary>
		/// Sets the same property on every entry named in keys; each of those entries must be a
		/// PropertyTable or the cast throws.
		/// </summary>
		private void SetVisualSettings(string propertyName, object value) {
			for(int i = 0; i < keys.Count; i++) {
				((PropertyTable)m_visualSettings[keys[i]])[propertyName] = value;
			}
		}
		/// <summary>
		/// Reads from the first named entry only, so it needs at least one key.
		/// </summary>
		private object GetVisualSettings(string propertyName) {
			return ((PropertyTable)m_visualSettings[keys[0]])[propertyName];
		}
		#endregion

		#region IPolygons Implementation
		/// <summary>
		/// Always one polygon; GetPolygon ignores its index and returns the current polygon, which
		/// after draping holds one part per triangle.
		/// </summary>
		[Browsable(false)]
		public int Count {
			get {
				return 1;
			}
		}
		#endregion IPolygons Implementation
		public object GetPolygon(int index) {
			return m_polygon;
		}
		#endregion Properties

		#region Method
		/// <summary>
		/// Clears errors and warnings, then loads in the order the steps depend on: the bitmap's
		/// size feeds GetRegion, its reference points feed MakeMapPolygon, and elevation is applied
		/// to that fresh rectangle.
		/// </summary>
		public override void RefreshGeometry() {
			Errors.Clear();
			Warnings.Clear();

			m_esriFile = GetEsriFileName(SourceFilePath);
			// A missing image or world file is reported and the previous bitmap and polygon stay
			// as they were.
			if(!File.Exists(SourceFilePath)) {
				Errors.Add(string.Format(Resources.FileNotFound, SourceFilePath));
				return;
			}
			if(!File.Exists(m_esriFile)) {
				Errors.Add(string.Format(Resources.msgErrorGeoreferenceFileNotFound, m_esriFile));
				return;
			}
			if(Errors.Count == 0) {
				try {
					MakeBitmap(SourceFilePath);
					GetRegion();
					MakeMapPolygon();
					ApplyElevation();
				} catch(OutOfMemoryException) {
					Errors.Add(string.Format(Resources.msgErrorOutOfMemory,
						Path.GetFileName(this.SourceFilePath), this.SourceFilePath));
				} catch(Exception) {
					Errors.Add(string.Format(Resources.msgErrorWithCorruptedImage,
						this.SourceFilePath));
				}
			}
		}
		/// <summary>
		/// Reports Image only while both files exist and the last refresh recorded no error;
		/// otherwise Unknown.
		/// </summary>
		public override GeometryType GeometryType {
			get {
				if(File.Exists(this.SourceFilePath) &&
					File.Exists(m_esriFile) &&
					this.Errors.Count == 0) {
					return GeometryType.Image;
				}
				return GeometryType.Unknown;
			}
		}
		/// <summary>
		/// Replaces the rectangle with triangles whose corners take their heights from the surface.
		/// </summary>
		public override void ApplySurfaceElevation(ISurface surface) {
			List<Triangle> triangles;
			if(Properties.Settings.Default.UseVirtualGrid) {
				triangles = Triangle.MakeTriangles(this.m_polygon);
			} else {
				double MinX = double.MaxValue;
				double MinY = double.MaxValue;
				double MaxX = double.MinValue;
				double MaxY = double.MinValue;
				for(int i = 0; i < m_polygon.PartCount; i++) {
					IPoints part = m_polygon.Parts[i];
					for(int j = 0; j < part.Count; j++) {
						IPoint point = part.GetPoint(j);
						if(point.X < MinX) { MinX = point.X; }
						if(point.Y < MinY) { MinY = point.Y; }
						if(point.X > MaxX) { MaxX = point.X; }
						if(point.Y > MaxY) { MaxY = point.Y; }
					}
				}
				// The largest triangle edge is 1/120 of the bounding box's width plus height; a
				// 200 × 100 footprint gives 300 / 120 = 2.5.
				double length = MaxX - MinX + MaxY - MinY;
				double largestLength = length / 120;
				triangles = Triangle.MakeTriangles(this.m_polygon, largestLength);
			}

			double[] Nans = CF.GetNans();
			double MinZ = ((IMinMax)surface).GetMinZ();
			double MaxZ = ((IMinMax)surface).GetMaxZ();
			bool O1 = false;
			bool O2 = false;
			bool O3 = false;
			MapPolygon newPolygon = new MapPolygon();
			for(int i = 0; i < triangles.Count; i++) {
				IPoint P1 = triangles[i].GetPoint(0);
				IPoint P2 = triangles[i].GetPoint(1);
				IPoint P3 = triangles[i].GetPoint(2);
				DataTable data = new DataTable();
				data.Columns.Add("X", typeof(double));
				data.Columns.Add("Y", typeof(double));
				data.Columns.Add("Z", typeof(double));
				double O1Z = surface.GetValue(P1.X, P1.Y);
				double O2Z = surface.GetValue(P2.X, P2.Y);
				double O3Z = surface.GetValue(P3.X, P3.Y);
				// A sample counts as valid only inside the surface's own Z range; NaN fails both
				// comparisons and so counts as missing.
				O1 = O1Z >= MinZ && O1Z <= MaxZ;
				O2 = O2Z >= MinZ && O2Z <= MaxZ;
				O3 = O3Z >= MinZ && O3Z <= MaxZ;
				// Triangles with no valid corner are dropped; with one valid corner all three take
				// its height, and with two the missing one takes their mean, e.g. 10 and 14 give
				// 12.
				if(O1 || O2 || O3) {
					if(!(O1) && !(O2)) {
						O1Z = O3Z;
						O2Z = O3Z;
					} else if(!(O2) && !(O3)) {
						O2Z = O1Z;
						O3Z = O1Z;
					} else if(!(O1) && !(O3)) {
						O1Z = O2Z;
						O3Z = O2Z;
					} else if(!(O1)) {
						O1Z = (O2Z + O3Z) / 2;
					} else if(!(O2)) {
						O2Z = (O1Z + O3Z) / 2;
					} else if(!(O3)) {
						O3Z = (O1Z + O2Z) / 2;
					}
					DataRow row = data.Rows.Add();
					row["X"] = P1.X;
					row["Y"] = P1.Y;
					row["Z"] = O1Z;
					row = data.Rows.Add();
					row["X"] = P2.X;
					row["Y"] = P2.Y;
					row["Z"] = O2Z;
					row = data.Rows.Add();
					row["X"] = P3.X;
					row["Y"] = P3.Y;
					row["Z"] = O3Z;
					MapPoints points = new MapPoints(data);
					newPolygon.Parts.Add(points);
				}
			}
			// The triangle set replaces the polygon outright; RefreshGeometry later rebuilds the
			// rectangle through MakeMapPolygon, which clears these triangle parts.
			this.m_polygon = newPolygon;
		}
		public override void ApplySourceElevation() { }
		/// <summary>
		/// Writes the same Z into every point of every part, whether the polygon is the rectangle
		/// or a draped triangle set.
		/// </summary>
		public override void ApplyConstantElevation(double elevation) {
			IPolygon polygon = null;
			for(int i = 0; i < this.Count; i++) {
				polygon = (IPolygon)this.GetPolygon(i);
				for(int j = 0; j < polygon.Parts.Count; j++) {
					PointsAritmeticOperations.ZEqualsConstant(polygon.Parts[j], elevation);
				}
			}
		}
		#endregion Method
	}

	#region IPolygon Implementation
	/// <summary>
	/// Polygon made of point parts; Parts exposes the live list, so callers add and clear parts
	/// directly.
	/// </summary>
	public class MapPolygon : IPolygon {
		protected List<IPoints> m_parts;
		protected DataRow m_attri;
		public MapPolygon() {
			m_parts = new List<IPoints>();
		}
		public int PartCount { get { return m_parts.Count; } }
		public List<IPoints> Parts {
			get { return m_parts; }
			set { m_parts = value; }
		}
		public DataRow Attributes() {
			return m_attri;
		}
	}
	/// <summary>
	/// Point list backed by a DataTable with X, Y and Z columns; each AttributedPoint it hands out
	/// reads and writes those rows directly.
	/// </summary>
	class MapPoints : IPoints {
		private DataTable m_data;
		private AttributedPoint m_point;
		public MapPoints(DataTable data) {
			m_data = data;
			m_point = new AttributedPoint();
		}
		public DataTable DataStorage {
			get { return m_data; }
		}
		/// <summary>
		/// Returns the same AttributedPoint on every call, repointed to the requested row, so a
		/// point from an earlier call now reads the new row; CurrentRows leaves deleted rows out of
		/// the indexing.
		/// </summary>
		public IPoint GetPoint(int index) {
			DataView view = new DataView(m_data);
			view.RowStateFilter = System.Data.DataViewRowState.CurrentRows;
			m_point.Row = view[index].Row;
			return m_point;
		}
		public int Count {
			get {
				DataView view = new DataView(m_data);
				view.RowStateFilter = System.Data.DataViewRowState.CurrentRows;
				int rowCount = m_data.Rows.Count;
				return view.Count;
			}
		}
		public DataRow Attributes {
			get {
				return null;
			}
		}
	}
	/// <summary>
	/// View over a single DataRow; Row must be set before any coordinate is read, and setters write
	/// straight into the table.
	/// </summary>
	class AttributedPoint : IPoint {
		private DataRow m_row;
		public DataRow Row { set { m_row = value; } }
		public double Y { get => (double)m_row["Y"]; set => m_row["Y"] = value; }
		public DataRow Attributes() {
			return m_row;
		}
		public double Z { get => (double)m_row["Z"]; set => m_row["Z"] = value; }
		public double X { get => (double)m_row["X"]; set => m_row["X"] = value; }

		/// <summary>
		/// True when the column value at index has non-blank text; DBNull prints as empty and so
		/// counts as invalid.
		/// </summary>
		public bool IsValid(int index) {
			return m_row.ItemArray[index].ToString().Trim().Length != 0;
		}
	}
	#endregion IPolygon Implementation
}
