/*
 * Loads a VBH_DATA document by XML deserialization at construction and serves its cross-section
 * polygons to the viewer as 3D vertex arrays through GetObject. Each cross section carries a 2D
 * polyline, and each vertex stores a distance along that polyline plus a Z value; GetCoords turns
 * the distance into X and Y. GetPolyVerts first decodes the document's textures into m_textures.
 * It then walks the sections, layers and polygons of the third interpretation and emits every
 * polygon as a closed ring with parallel id arrays. Identity is fixed at construction, and the
 * setters throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using GALMETRA.V3D.Schemas.vbh;
using System.Drawing;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Schemas.Constants;
using Point = GALMETRA.V3D.Schemas.vbh.Point;

namespace Objects
{
	public class CrossSections : IGeometry, IStyleSettings, IIdentifiable
	{
		/// <summary>
		/// Holds the id, caption and description returned by the read-only properties at the end of
		/// the class.
		/// </summary>
		private IdentifiableObject m_idObject;

		/// <summary>
		/// Decoded texture bitmaps keyed by texture id, filled by MakeTextures; the first bitmap
		/// stored for an id is kept.
		/// </summary>
		private Dictionary<string, Bitmap> m_textures = new Dictionary<string, Bitmap>();
		/// <summary>
		/// Parsed document read by every geometry query; each constructor sets it or throws.
		/// </summary>
		private VBH_DATA m_vbhData;

		#region Constructor
		public CrossSections(Guid id, string caption, string description) 
		{
			m_idObject = new IdentifiableObject
			                 {Id = id, Caption = caption, Description = description};

			var serializer = new XmlSerializer(typeof(VBH_DATA));
			try
			{
				// The file name is resolved against the process working directory; no caller input
				// chooses it.
				string s = new StreamReader("box.3xs").ReadToEnd();
				using (var reader = new StringReader(s))
				{
					m_vbhData = (VBH_DATA) serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				// The message goes to the console and the exception is rethrown, so a failed load
				// never yields an object.
				Console.WriteLine(e.Message);
				throw;
			}
		}
		public CrossSections(Guid id, string fileName)
		{
			// The caption is the file name without its directory, e.g. a path ending in a.3xs
			// gives a.3xs.
			var f = new FileInfo(fileName);
			m_idObject = new IdentifiableObject
			{
				Id = id,
				Caption = f.Name,
				Description = "XSection"
			};

			var serializer = new XmlSerializer(typeof(VBH_DATA));
			try
			{
				string s = new StreamReader(fileName).ReadToEnd();
				using (var reader = new StringReader(s))
				{
					m_vbhData = (VBH_DATA)serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				throw;
			}
		}
		#endregion

		public string GetSchema()
		{
			return Geometry.CreateFirstElement("CrossSection", ElementType.DataObject)
				.AddSub(SubElementType.Polygons, "PolyPoints")
				.AddStyleSettings("/Style/Polygons/General", "/Style/Polygons/General",
								  PageType.Polygons)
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
		/// Schema keys get the vertex-triangle schema, "PolyPoints" gets the vertex arrays, and any
		/// other key gives null rather than an exception.
		/// </summary>
		public object[] GetObject(string key)
		{
			if (key == "PolyPoints/Schema" || key == "*/Schema")
				return GetGeometrySchema();
			if (key == "PolyPoints") return GetPolyVerts();
			return null;
		}

		public IEnumerable<IGeometry> GetGeometries(string key)
		{
			throw new NotSupportedException();
		}

		private object[] GetGeometrySchema()
		{
			return new GeometrySchema(GeometryShemaType.VertexTriangle).ObjectSchema;
		}

		private void MakePolygons()
		{
		}

		double sqr(double v)
		{
			return (v * v);
		}

		/// <summary>
		/// Walks the polyline segment by segment, summing lengths until the total reaches distance,
		/// then interpolates on that segment. Example: points (0,0),(10,0),(10,10) with distance 15
		/// stop at cnt 2 with totlen 20; curlen 10, remain 5, ratio 0.5, giving (10,5).
		/// </summary>
		double[] GetCoords(Points pts, double distance)
		{
			var output = new double[2];
			var totlen = 0.0;
			var cnt = 0;

			// A zero distance becomes a tiny positive one, so the loop runs at least once and cnt
			// starts at 1, keeping pts.Point[cnt - 1] in range.
			if (distance == 0.0)
				distance = 1e-10;

			while (totlen < distance)
			{
				cnt++;
				if (cnt < pts.Count)
					totlen += Math.Sqrt(sqr(pts.Point[cnt].X - pts.Point[cnt - 1].X) + sqr(pts.Point[cnt].Y - pts.Point[cnt - 1].Y));
				else
				{
					break;
				}
			}

			// When the distance passes the polyline's end, this steps back to the last segment.
			// There remain is negative and ratio exceeds 1, so the point lies on the extension of
			// the last segment beyond the last vertex.
			if (cnt == pts.Count) cnt--;

			Point p1 = pts.Point[cnt], p2 = pts.Point[cnt - 1];
			var curlen = Math.Sqrt(sqr(p1.X - p2.X) + sqr(p1.Y - p2.Y));
			var remain = totlen - distance;

			// ratio is the fraction of the segment from p2 toward p1, so the result moves linearly
			// from p2 (ratio 0) to p1 (ratio 1).
			var ratio = (curlen - remain) / curlen;
			output[0] = ratio * p1.X + (1.0 - ratio) * p2.X;
			output[1] = ratio * p1.Y + (1.0 - ratio) * p2.Y;
			return output;
		}

		/// <summary>
		/// Removes only line feeds (code 10); carriage returns and other characters stay and count
		/// toward the length check in ConvertFromB64.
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
			// Each group of four characters, each reduced by 32 to a six-bit value, is packed into
			// three bytes. The output is always three quarters of the input length with no padding
			// handling, e.g. 8 characters give 6 bytes.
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

				/* Convert to the 3 byte equivalent */
				int part1 = (Convert.ToByte(inputdata[i]) - 32) << 2;
				// First byte: all six bits of the first value, followed by the high two bits of
				// the second.
				int part2 = (Convert.ToByte(inputdata[i + 1]) - 32) >> 4;
				wstr[j] = (byte)(part1 | part2);

				// Second byte: the low four bits of the second value, then the high four of the
				// third; the mask drops bits shifted above bit 7.
				part1 = ((Convert.ToByte(inputdata[i + 1]) - 32) << 4) & 0xf0;
				part2 = (Convert.ToByte(inputdata[i + 2]) - 32) >> 2;
				wstr[j + 1] = (byte)(part1 | part2);

				// Third byte: the low two bits of the third value, followed by all six of the
				// fourth; the byte cast discards the higher bits.
				part1 = ((Convert.ToByte(inputdata[i + 2]) - 32) << 6);
				part2 = Convert.ToByte(inputdata[i + 3]) - 32;
				wstr[j + 2] = (byte)(part1 | part2);

				j += 3;
			}

			return (wstr);
		}

		/// <summary>
		/// Turns each texture's encoded text into a width by height bitmap, reading three bytes per
		/// pixel as red, green, blue, row by row. A 2 by 2 texture needs 12 decoded bytes.
		/// </summary>
		private void MakeTextures()
		{
			for (int i = 0; i < m_vbhData.Textures.Count; i++)
			{
				string id = m_vbhData.Textures.Texture[i].Id;
				Texture_Data tmp = m_vbhData.Textures.Texture[i].Texture_Data;
				string text = tmp.MixedValue;
				byte[] bval = ConvertFromB64(text);
				int width = Convert.ToInt32(tmp.Width);
				int height = Convert.ToInt32(tmp.Height);

				var bm = new Bitmap(width, height);

				int ind = 0;
				for (int j = 0; j < height; j++)
				{
					for (int k = 0; k < width; k++)
					{
						Color c = Color.FromArgb((int)bval[ind], (int)bval[ind + 1], (int)bval[ind + 2]);
						bm.SetPixel(k, j, c);
						ind += 3;
					}
				}
				if (!m_textures.ContainsKey(id))
					m_textures.Add(id, bm);
			}
		}

		/// <summary>
		/// Rebuilds the textures on every call, then flattens all polygons into parallel per-vertex
		/// lists; polyCount numbers polygons from 1 across all sections and layers.
		/// </summary>
		private object[] GetPolyVerts()
		{
			MakeTextures();

			var x = new List<double>();
			var y = new List<double>();
			var z = new List<double>();
			var props = new List<Guid>();

			var polyIds = new List<int>();
			var vertexFaceIds = new List<int>();
			var faceIds = new List<int>();

			var texturesPerFaceID = new List<int>();
			var texturesPerVertID = new List<int>();

			int polyCount = 0;
			// With no cross sections the method returns null instead of empty arrays.
			if (m_vbhData.Cross_Section_Data.Cross_Section.Count == 0)
				return null;

			int faceID = 0, maxFaceID = 0;
			int numCS = m_vbhData.Cross_Section_Data.Cross_Section.Count;
			for (int i = 0; i < numCS; i++)
			{
				Cross_Section cs = m_vbhData.Cross_Section_Data.Cross_Section[i];
				Interpretation inter = cs.Interpretations[2]; // Section 2 is material definition
				for (int j = 0; j < inter.Layer.Count; j++)
				{
					Layer l = inter.Layer[j];
					for (int k = 0; k < l.Polygon.Count; k++)
					{
						var propId = Guid.NewGuid();

						polyCount++;
						int vCount = l.Polygon[k].Vertex.Count;
						// Reverse the order, otherwise polygon is backfacing
						for (int m = vCount - 1; m >= 0; m--)
						{
							// faceID and maxFaceID advance together, once per emitted vertex, so
							// both texture index lists receive the same running counter starting
							// at 1.
							maxFaceID++;
							faceID++;
							Vertex v = inter.Layer[j].Polygon[k].Vertex[m];
							var cc = GetCoords(cs.Points, v.Distance);
							x.Add(cc[0]);
							y.Add(cc[1]);
							z.Add(v.Z);

							props.Add(propId);
							polyIds.Add(polyCount);
							vertexFaceIds.Add(0);
							faceIds.Add(polyCount);
							texturesPerFaceID.Add(faceID);
							texturesPerVertID.Add(maxFaceID);
						}
						// Repeats the polygon's first emitted vertex, vCount entries back, to
						// close the ring. It is flagged 1 in vertexFaceIds, while the other
						// vertices are flagged 0, so a triangle emits four entries.
						x.Add(x[x.Count - vCount]);
						y.Add(y[y.Count - vCount]);
						z.Add(z[z.Count - vCount]);

						props.Add(propId);
						polyIds.Add(polyCount);
						vertexFaceIds.Add(1);
						faceIds.Add(polyCount);
						texturesPerFaceID.Add(faceID = faceID + 1);
						texturesPerVertID.Add(maxFaceID = maxFaceID + 1);
					}
				}
			}

			var xyz = x.ToArray();
			var xyz1 = y.ToArray();
			var xyz2 = z.ToArray();

			var pp = props.ToArray();
			var pi = polyIds.ToArray();
			var fi = faceIds.ToArray();
			// ti is a second copy of faceIds, so the seventh and eighth returned arrays hold equal
			// values.
			var ti = faceIds.ToArray();
			var tFI = texturesPerFaceID.ToArray();
			var tVI = texturesPerVertID.ToArray();

			// Ten arrays with one entry per emitted vertex: X, Y, Z, per-polygon Guid, polygon
			// number, closing flag, face id twice, then the two texture counters.
			return new object[] { xyz, xyz1, xyz2, pp, pi, vertexFaceIds.ToArray(), fi, ti, tFI, tVI };
		}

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
	}
}
