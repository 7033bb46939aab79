/*
 * Gathers helpers for the 3D graphics layer: label number formatting, border flags for a boolean
 * 3D mask, point and vector arithmetic, 2D point-in-polygon and segment-intersection tests,
 * power-of-two bitmap resizing for textures, and lookup and bilinear interpolation of
 * cell-centered grid attributes. The class holds only constants, so every call works on its
 * arguments or on outside services. The overlap tests reuse InsidePoly and IntersectLines. The
 * first level interpolation passes its four corner values through VerifyValues before blending.
 * ShiftPointPosition and the texture-size resize read live OpenGL state, so they need a current
 * rendering context.
 */
using System;

namespace GALMETRA.V3D.Graphics3D
{

	/// <summary>
	/// Holds no instance state; apart from one private instance method, every member is static or a
	/// constant.
	/// </summary>
	public class Utilities
	{
		/// <summary>
		/// Distinct powers of two, so any set of sides can be combined into one int with bitwise OR
		/// and tested with AND.
		/// </summary>
		public const Int32 Top = 0x1;
		public const Int32 Bottom = 0x2;
		public const Int32 Left = 0x4;
		public const Int32 Right = 0x8;
		public const Int32 Before = 0x10;
		public const Int32 Behind = 0x20;

		#region string conversion

		/// <summary>
		/// Values above 100000 or below 0.1, including zero and every negative value, use
		/// exponential form with three mantissa decimals, e.g. 123456.7 gives "1.235e+005". Values
		/// in between use three fixed decimals, e.g. 0.5 gives "0.500". The decimal separator
		/// follows the current culture.
		/// </summary>
		public static String Value2String(Double value)
		{
			if (value > 100000)
				return value.ToString("e3"); // show only 3 digits
			else if (value < 0.1)
				return value.ToString("e3");
			return value.ToString("f3");
		}
		/// <summary>
		/// Unlike the one-argument form, this one compares magnitudes and uses a lower bound of
		/// 0.01, so -5 with decimals 2 gives "-5.00" and 0.005 gives "5.00e-003". Exact zero
		/// bypasses the format and prints as plain "0".
		/// </summary>
		public static String Value2String(Double value, int decimals)
		{
			if (value == 0)
				return value.ToString();
			if (Math.Abs(value) > 100000)
				return value.ToString("e" + decimals.ToString());
			else if (Math.Abs(value) < 0.01)
				return value.ToString("e" + decimals.ToString());
			return value.ToString("f" + decimals.ToString());
		}

		#endregion /string conversion

		/// <summary>
		/// Builds one bit mask per cell showing which of its six neighbours are missing, either
		/// because they lie past the array edge or because their flag is false. The cell's own flag
		/// is not checked. Returns null when given null.
		/// </summary>
		public static int[, ,] GetBorderValues(Interface.IArray3D<bool> avalues)
		{
			int nrows, ncolumns, nlayers;

			if (avalues == null)
				return null;

			// Every extent is reduced by one, so the result is one smaller than the input along
			// each axis. The loops, and every neighbour read, stay inside that reduced range.
			nlayers = avalues.GetLength(2) - 1;
			nrows = avalues.GetLength(1) - 1;
			ncolumns = avalues.GetLength(0) - 1;

			// New int array cells start at zero, so each bit below is added at most once and +=
			// works like OR. Example: a cell whose only missing neighbour is the one at j-1 ends
			// with mask 1.
			var ids = new int[ncolumns, nrows, nlayers];

			for (int k = 0; k < nlayers; k++)
			{
				for (int i = 0; i < nrows; i++)
				{
					for (int j = 0; j < ncolumns; j++)
					{
						// Along the first index, 1 marks a missing lower neighbour and 2 marks a
						// missing upper one. Along the second index the Before and Behind flags
						// are used.
						if (j == 0 || avalues[j - 1, i, k] == false)
							ids[j, i, k] += 1;

						if (j == ncolumns - 1 || avalues[j + 1, i, k] == false)
							ids[j, i, k] += 2;

						if (i == 0 || avalues[j, i - 1, k] == false)
							ids[j, i, k] += Before;

						if (i == nrows - 1 || avalues[j, i + 1, k] == false)
							ids[j, i, k] += Behind;

						// Along the third index, 4 marks a missing lower neighbour and 8 marks a
						// missing upper one. These are the same bit values as Left and Right.
						if (k == 0 || avalues[j, i, k - 1] == false)
							ids[j, i, k] += 0x4;

						if (k == nlayers - 1 || avalues[j, i, k + 1] == false)
							ids[j, i, k] += 0x8;
					}
				}
			}

			return ids;

		}

		/// <summary>
		/// Scans the first array stored under attrName on an IGeometry object and returns the
		/// smallest and largest usable values. Inactive grid cells and values beyond ±1.0E18 are
		/// skipped.
		/// </summary>
		public static void GetMinMaxAttribute(
			object bobj, string attrName,
			out Double minValue, out Double maxValue)
		{

			// Sentinels are inverted so that any real value replaces them. If nothing was scanned
			// they remain, and a caller can detect this because minValue is then greater than
			// maxValue.
			minValue = Double.MaxValue;
			maxValue = Double.MinValue;

			// A null or empty name returns the sentinels without error. A non-geometry object, by
			// contrast, throws.
			if (attrName == null || attrName == "")
				return;

			var geometry = bobj as Interface.IGeometry;

			if (geometry == null)
				throw new ApplicationException(
					"Attrubute value is not applicable : no IGeometry interface");

			Interface.IArray3D<Double> values = null;

			// Any exception from the lookup or from the cast to a double array is swallowed here.
			// That failure ends up the same as a missing attribute: the method returns with the
			// sentinels.
			try
			{
				var objs = geometry.GetObject(attrName);

				if (objs != null && objs.Length > 0)
					values = (Interface.IArray3D<Double>)objs[0];
			}
			catch (Exception)
			{
			}

			if (values == null)
				return;

			Interface.IArray3D<bool> active = null;
			// Only a grid supplies an active mask. For other geometry every cell counts.
			var grid = bobj as Interface.IGrid3D<Double>;

			if (grid != null)
				active = grid.Active;

			for (int layer = 0; layer < values.GetLength(0); layer++)
				for (int row = 0; row < values.GetLength(1); row++)
					for (int column = 0; column < values.GetLength(2); column++)
					{
						if (active != null && active[layer, row, column] == false)
							continue;

						var value = values[layer, row, column];

						// Magnitudes above 1.0E18 are treated as no-data markers and left out of
						// the range.
						if (Math.Abs(value) > 1.0E18)
							continue;

						if (value < minValue)
							minValue = value;
						if (value > maxValue)
							maxValue = value;
					}
		}

		/// <summary>
		/// Moves a world-space point by a whole number of screen pixels. It projects the point to
		/// window coordinates, adds the pixel offsets, and unprojects at the same depth, so the
		/// point stays at the same screen depth.
		/// </summary>
		public static void ShiftPointPosition(
			double x, double y, double z, int shiftX, int shiftY, out double newx,
			out double newy, out double newz, bool zero = false)
		{

			// A zero offset, or the zero flag, returns the input unchanged and touches no OpenGL
			// state.
			if ((shiftX == 0 && shiftY == 0) || zero)
			{
				newx = x;
				newy = y;
				newz = z;
				return;
			}

			var inmatrix = new double[16];
			var outmatrix = new double[16];
			var viewmatrix = new int[4];

			// Uses the model-view, projection and viewport currently bound in OpenGL, so the
			// result matches whatever transform is active when this is called.
			OpenGL.gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, inmatrix);
			OpenGL.gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, outmatrix);
			OpenGL.gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewmatrix);

			double xt, yt, zt;
			// zt keeps the depth from the projection, so the unprojection below puts the moved
			// point at the same screen depth.
			OpenGL.glu.Project(x, y, z, inmatrix, outmatrix, viewmatrix, out xt, out yt, out zt);

			xt += shiftX;
			yt += shiftY;

			OpenGL.glu.UnProject(xt, yt, zt, inmatrix, outmatrix, viewmatrix, out newx, out newy, out newz);

		}
		/// <summary>
		/// Scales the bitmap up to power-of-two width and height for texture use. The input bitmap
		/// is not disposed, and the returned bitmap is a separate object whenever resizing
		/// happened.
		/// </summary>
		public static System.Drawing.Bitmap ResizeBitmap(System.Drawing.Bitmap bmp)
		{
			var newbmp = bmp;
			int w = bmp.Width, h = bmp.Height;

			int newW = 1;
			// The loop stops only when newW is strictly greater than w, so an exact power also
			// grows. Example: 300 becomes 512, and 256 also becomes 512.
			while (newW <= w)
				newW *= 2;

			int newH = 1;
			while (newH <= h)
				newH *= 2;

			// When a new bitmap is made, the source is stretched over the whole new area rather
			// than padded.
			if (w != newW || h != newH)
			{
				newbmp = new System.Drawing.Bitmap(newW, newH);
				using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(newbmp))
				{
					graph.DrawImage(bmp, 0, 0, newW, newH);
				}
			}

			return newbmp;
		}

		/// <summary>
		/// Returns the smallest power of two that is at least val, e.g. 256 gives 256 and 300 gives
		/// 512. Any val of 1 or less gives 1.
		/// </summary>
		public static int GetNearestPowerOf2(int val)
		{
			int nextval = 1;
			while (nextval < val)
				nextval *= 2;

			return nextval;
		}

		/// <summary>
		/// Makes a 32-bit ARGB copy with power-of-two sides. Each side is first capped at the
		/// driver's maximum texture size and at 4096, and then rounded up. The ready argument is
		/// not read.
		/// </summary>
		public static System.Drawing.Bitmap ResizeBitmap(System.Drawing.Bitmap bmp, bool ready)
		{
			// Needs a current OpenGL context to query the texture limit.
			int maxSize = OpenGL.gl.GetIntegerv(OpenGL.gl.MAX_TEXTURE_SIZE);
			if (maxSize > 4096)
				maxSize = 4096;
			int w = (bmp.Width < maxSize ? bmp.Width : maxSize);
			int h = (bmp.Height < maxSize ? bmp.Height : maxSize);

			// Example: a 5000 by 300 bitmap on a driver that reports 8192 is first capped at 4096
			// by 300. Rounding up then gives 4096 by 512.
			w = GetNearestPowerOf2(w);
			h = GetNearestPowerOf2(h);

			var newbmp = new System.Drawing.Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(newbmp))
			{
				graph.DrawImage(bmp, 0, 0, w, h);
			}

			return newbmp;
		}
		/// <summary>
		/// Turns a string into a short numeric id. Each digit character adds its position times its
		/// character code. Non-digits are ignored, an empty string gives "0", and null throws
		/// because Length is read.
		/// </summary>
		public static String GetStringIdFromJsonString(String jsonStr)
		{
			/* for speeding up algorithms
				   * avoid using Guid and Url strings in the project.str file */
			int id = 0;
			// Example: "a1b2" has '1' (code 49) at position 1 and '2' (code 50) at position 3. The
			// sum is 49 + 150 = 199, so the result is "199". Different strings can produce the
			// same id.
			for (int i = 0; i < jsonStr.Length; i++)
			{
				char ch = jsonStr[i];
				if ('0' <= ch && ch <= '9')
				{
					id += i * Convert.ToInt32(ch);
				}
			}
			return id.ToString();
		}



		#region basic geometry operations

		public static Point3D AddPoints(Point3D a, Point3D b)
		{
			var result = new Point3D();
			result.X = a.X + b.X;
			result.Y = a.Y + b.Y;
			result.Z = a.Z + b.Z;
			return result;
		}
		public static Point3D SubPoints(Point3D a, Point3D b)
		{
			var result = new Point3D();
			result.X = a.X - b.X;
			result.Y = a.Y - b.Y;
			result.Z = a.Z - b.Z;
			return result;
		}
		/// <summary>
		/// Scales the vector to unit length. A zero-length vector is not divided: the result is a
		/// freshly constructed Point3D with no components set.
		/// </summary>
		public static Point3D Normalize(Point3D a)
		{
			var result = new Point3D();
			double d = Math.Sqrt(a.X * a.X + a.Y * a.Y + a.Z * a.Z);
			if (d != 0)
			{
				result.X = a.X / d;
				result.Y = a.Y / d;
				result.Z = a.Z / d;
			}
			return result;
		}
		/// <summary>
		/// The three components form the cross product a × b, which is then scaled to unit length.
		/// Parallel inputs give a zero cross product, and Normalize handles that case.
		/// </summary>
		public static Point3D MakeNormal(Point3D a, Point3D b)
		{
			var result = new Point3D();
			result.X = a.Y * b.Z - a.Z * b.Y;
			result.Y = -a.X * b.Z + a.Z * b.X;
			result.Z = a.X * b.Y - a.Y * b.X;
			return Normalize(result);
		}
		/// <summary>
		/// Returns a·x + b·y per component. The segment intersection below uses it with weights (1
		/// - alpha, alpha) to interpolate between endpoints.
		/// </summary>
		public static Point3D LinearSum(Double a, Double b, Point3D x, Point3D y)
		{
			var result = new Point3D();
			result.X = a * x.X + b * y.X;
			result.Y = a * x.Y + b * y.Y;
			result.Z = a * x.Z + b * y.Z;
			return result;
		}
		public static Double SqrDistance(Point3D a, Point3D b)
		{
			return (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z);
		}
		public static Double Distance(Point3D a, Point3D b)
		{
			return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));
		}
		/// <summary>
		/// Ignores Z and measures only the horizontal distance.
		/// </summary>
		public static Double Distance2D(Point3D a, Point3D b)
		{
			return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}
		public static Double SqrDistance2D(Point3D a, Point3D b)
		{
			return (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y);
		}

		#endregion /basic geometry operations

		/// <summary>
		/// Compares two boxed values. Ints, Guids and strings are unboxed or cast and compared by
		/// value, and two nulls compare equal. Any other type, boxed doubles included, falls back
		/// to reference equality, so equal values in separate boxes compare false.
		/// </summary>
		public static bool Equ(object a, object b)
		{
			// Only a's type is checked. If b holds a different type than a, the cast of b throws
			// InvalidCastException.
			if ((a == null) && (b != null))
				return false;
			else if ((a != null) && (b == null))
				return false;
			else if (a is int)
			{
				int aa = (int)a;
				int bb = (int)b;
				return aa == bb;
			}
			else if (a is Guid)
			{
				Guid aa = (Guid)a;
				Guid bb = (Guid)b;
				return aa == bb;
			}
			else if (a is string)
			{
				string aa = (string)a;
				string bb = (string)b;
				return aa == bb;
			}
			else if (a is System.Guid)
			{
				Guid aa = (Guid)a;
				Guid bb = (Guid)b;
				return aa == bb;
			}
			return a == b;
		}
		/// <summary>
		/// Compares element by element with the single-value overload. The lengths must match. A
		/// null array throws.
		/// </summary>
		public static bool Equ(object[] a, object[] b)
		{
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (!Equ(a[i], b[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Maps the 0..255 RGB channels to 0..1 in X, Y and Z. Alpha is dropped.
		/// </summary>
		public static Point3D MakeColorPt(System.Drawing.Color color)
		{
			var point = new Point3D();
			point.X = color.R / 255.0;
			point.Y = color.G / 255.0;
			point.Z = color.B / 255.0;
			return point;
		}

		/// <summary>
		/// Like MakeColorPt, but also keeps alpha as the fourth 0..1 component.
		/// </summary>
		public static ColorGL MakeColor(System.Drawing.Color color)
		{
			var point = new ColorGL();
			point.Colors[0] = color.R / 255.0;
			point.Colors[1] = color.G / 255.0;
			point.Colors[2] = color.B / 255.0;
			point.Colors[3] = color.A / 255.0;
			return point;
		}

		#region vector arithmetics

		/// <summary>
		/// An empty argument list returns 0 instead of dividing by zero.
		/// </summary>
		public static Double Mean(params Double[] values)
		{
			Double res = 0;

			if (values.Length == 0)
				return 0;

			foreach (var val in values)
				res += val;

			return res / values.Length;
		}

		/// <summary>
		/// Null or empty input returns 0 rather than throwing.
		/// </summary>
		public static Double Min(params Double[] values)
		{
			if (values == null || values.Length == 0)
				return 0;

			var minValue = values[0];

			foreach (var val in values)
				if (val < minValue)
					minValue = val;

			return minValue;
		}

		public static Double Max(params Double[] values)
		{
			if (values == null || values.Length == 0)
				return 0;

			var maxValue = values[0];

			foreach (var val in values)
				if (val > maxValue)
					maxValue = val;

			return maxValue;
		}

		/// <summary>
		/// Even-odd ray test. It counts the edges crossed by a horizontal line to the left of (x,
		/// y). Edge end heights are excluded by the strict comparisons, so each vertex is counted
		/// once, by the vertex branch.
		/// </summary>
		public static bool InsidePoly(double x, double y, params Point2D[] points)
		{
			int nointersect = 0;
			// Example: for the square (0,0),(2,0),(2,2),(0,2) and the point (1,1), only the edge
			// from (0,2) to (0,0) crosses at x = 0 < 1. The two horizontal edges never pass the
			// strict height test, so no division by zero happens. The count is 1, so the point is
			// inside.
			for (int i = 0; i < points.Length; i++)
			{
				int pos;
				int prev = i - 1; if (i == 0) prev = points.Length - 1;
				int next = i + 1; if (i == points.Length - 1) next = 0;

				// At a vertex on the test line, a positive product means both neighbours lie on
				// the same side. Adding 2 then leaves the parity unchanged, while a pass-through
				// vertex adds 1.
				if (x > points[i].X && y == points[i].Y)
				{
					// the trick with the max in the case the point lies over the vertex
					if ((points[prev].Y - points[i].Y) * (points[next].Y - points[i].Y) > 0)
						pos = 2;
					else
						pos = 1;
				}
				else if ((y > Math.Min(points[i].Y, points[next].Y))
						  && (y < Math.Max(points[i].Y, points[next].Y))
						  && (x > points[i].X
							  + (y - points[i].Y) * (points[i].X - points[next].X) / (points[i].Y - points[next].Y)))
				{ pos = 1; }
				else
				{ pos = 0; }

				// due to 'restaurant rule' we just remember the number of intersects on the right side of the point
				nointersect += pos;
			}

			return (nointersect % 2 == 1) ? true : false;	// odd number of intersections, the point is inside the polygon
		}

		/// <summary>
		/// Same algorithm as the Point2D overload, working on float coordinates.
		/// </summary>
		public static bool InsidePoly(double x, double y, params System.Drawing.PointF[] points)
		{
			int nointersect = 0;
			for (int i = 0; i < points.Length; i++)
			{
				int pos;
				int prev = i - 1; if (i == 0) prev = points.Length - 1;
				int next = i + 1; if (i == points.Length - 1) next = 0;

				if (x > points[i].X && y == points[i].Y)
				{
					// the trick with the max in the case the point lies over the vertex
					if ((points[prev].Y - points[i].Y) * (points[next].Y - points[i].Y) > 0)
						pos = 2;
					else
						pos = 1;
				}
				else if ((y > Math.Min(points[i].Y, points[next].Y))
						  && (y < Math.Max(points[i].Y, points[next].Y))
						  && (x > points[i].X
							  + (y - points[i].Y) * (points[i].X - points[next].X) / (points[i].Y - points[next].Y)))
				{ pos = 1; }
				else
				{ pos = 0; }

				// due to 'restaurant rule' we just remember the number of intersects on the right side of the point
				nointersect += pos;
			}

			return (nointersect % 2 == 1) ? true : false;    // odd number of intersections, the point is inside the polygon
		}

		#endregion	/vector arithmetics

		/// <summary>
		/// Splits a slash-separated path into its segments, e.g. "a/b/c" gives {"a", "b", "c"}. The
		/// last segment comes from the LastItem group and all earlier ones from the repeated Item
		/// captures.
		/// </summary>
		public static string[] GetPathElements(string text)
		{
			// Item is a repeated group, so its Captures collection holds every segment that is
			// followed by a slash, not only the last one.
			var regexp = new System.Text.RegularExpressions.Regex(
				"(((?<Item>([^/]+))/)*)(?<LastItem>[^/]+)",
				System.Text.RegularExpressions.RegexOptions.Compiled);

			var mats = regexp.Matches(text);
			// The assert runs only in debug builds. Text with no non-slash character has no match,
			// and mats[0] then throws.
			System.Diagnostics.Debug.Assert(mats.Count == 1);
			var mat = mats[0];
			var grp = mat.Groups["Item"];
			var captures = grp.Captures;
			var items = new string[captures.Count + 1];
			int k = 0;

			foreach (System.Text.RegularExpressions.Capture cap in captures)
			{
				items[k] = cap.Value;
				k++;
			}
			var item = mat.Groups["LastItem"].Value;
			items[k] = item;

			return items;
		}

		/// <summary>
		/// Segment test through parameters alpha along the first segment and beta along the
		/// second. Parallel or collinear segments give d = 0 and always count as not intersecting.
		/// </summary>
		public static bool IntersectLines(System.Drawing.PointF point11, System.Drawing.PointF point12,
			System.Drawing.PointF point21, System.Drawing.PointF point22)
		{
			// Worked example: (0,0)-(2,0) against (1,-1)-(1,1) gives d = 4, d1 = 2 and d2 = 2. So
			// alpha = beta = 0.5, and the segments cross at their midpoints. Endpoints count as
			// touching because the bounds are inclusive.
			double d = (point12.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point12.X - point11.X);
			if (d == 0)
				return false;
			double d1 = (point21.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point21.X - point11.X);
			double d2 = (point12.Y - point11.Y) * (point21.X - point11.X) - (point21.Y - point11.Y) * (point12.X - point11.X);
			var alpha = d1 / d;
			var beta = d2 / d;
			return alpha >= 0 && alpha <= 1 && beta >= 0 && beta <= 1;
		}

		/// <summary>
		/// Same test as the PointF overload, on Point2D values.
		/// </summary>
		public static bool IntersectLines(Point2D point11, Point2D point12,
		   Point2D point21, Point2D point22, ref double alpha)
		{
			var d = (point12.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point12.X - point11.X);
			if (d == 0)
				return false;
			var d1 = (point21.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point21.X - point11.X);
			var d2 = (point12.Y - point11.Y) * (point21.X - point11.X) - (point21.Y - point11.Y) * (point12.X - point11.X);
			var alpha1 = d1 / d;
			var beta = d2 / d;
			var result = alpha1 >= 0 && alpha1 <= 1 && beta >= 0 && beta <= 1;
			// alpha is written only when the segments meet, so the caller's value survives a miss
			// or a parallel pair.
			if (result)
				alpha = alpha1;
			return result;
		}

		/// <summary>
		/// Same test as IntersectLines, but it also reports the crossing point with Z = 0.
		/// </summary>
		public static bool IntersectLinesPoint(System.Drawing.PointF point11, System.Drawing.PointF point12,
		  System.Drawing.PointF point21, System.Drawing.PointF point22, ref Point3D result)
		{
			double d = (point12.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point12.X - point11.X);
			if (d == 0)
				return false;
			double d1 = (point21.Y - point11.Y) * (point21.X - point22.X) - (point21.Y - point22.Y) * (point21.X - point11.X);
			double d2 = (point12.Y - point11.Y) * (point21.X - point11.X) - (point21.Y - point11.Y) * (point12.X - point11.X);
			var alpha = d1 / d;
			var beta = d2 / d;

			// result is set before the range check. When the method returns false for non-parallel
			// segments, result still holds where the infinite lines meet. Parallel input returns
			// earlier and leaves result untouched.
			result = LinearSum(1 - alpha, alpha,
				new Point3D(point11.X, point11.Y, 0), new Point3D(point12.X, point12.Y, 0));

			return alpha >= 0 && alpha <= 1 && beta >= 0 && beta <= 1;
		}

		/// <summary>
		/// Checks if two rectangles have common points.
		/// </summary>
		public static bool RectanglesDIntersect(Point2D p11, Point2D p12, Point2D p21, Point2D p22)
		{
			// p11 and p21 must be the minimum corners and p12 and p22 the maximum corners.
			// Rectangles that only share an edge or a corner count as intersecting.
			return !(p11.X > p22.X
					|| p12.X < p21.X
					|| p11.Y > p22.Y
					|| p12.Y < p21.Y);
		}

		/// <summary>
		/// Returns true if either endpoint lies inside the polygon or the segment crosses any
		/// polygon edge. The polygon must have at least one vertex, because polygon[0] is read.
		/// </summary>
		public static bool IntersectPolygonWithLine(System.Drawing.PointF[] polygon, System.Drawing.PointF point1, System.Drawing.PointF point2)
		{
			bool contain = InsidePoly(point1.X, point1.Y, polygon)
							|| InsidePoly(point2.X, point2.Y, polygon);

			if (contain)
				return true;

			bool intersect = false;

			// This loop covers the edges between consecutive vertices; the closing edge from the
			// last vertex back to the first is tested separately below.
			for (int i = 0; i < polygon.Length - 1; i++)
			{
				intersect = intersect || IntersectLines(point1, point2, polygon[i], polygon[i + 1]);
			}

			intersect = intersect || IntersectLines(point1, point2, polygon[0], polygon[polygon.Length - 1]);

			if (intersect)
				return true;

			return false;
		}

		/// <summary>
		/// Same idea as IntersectPolygonWithLine, with the rectangle's four sides built from its
		/// corners.
		/// </summary>
		public static bool IntersectRectWithLine(
		   System.Drawing.RectangleF rect, System.Drawing.PointF point1, System.Drawing.PointF point2)
		{
			// RectangleF.Contains includes the left and top edges but excludes the right and
			// bottom ones. An endpoint lying exactly on a far edge is therefore caught by the side
			// tests instead.
			bool contain = rect.Contains(point1) || rect.Contains(point2);

			if (contain)
				return true;

			var pRectLU = rect.Location;
			var pRectRU = new System.Drawing.PointF(rect.X + rect.Width, rect.Y);
			var pRectRL = new System.Drawing.PointF(rect.X + rect.Width, rect.Y + rect.Height);
			var pRectLL = new System.Drawing.PointF(rect.X, rect.Y + rect.Height);

			bool intersect = IntersectLines(point1, point2, pRectLU, pRectRU) || IntersectLines(point1, point2, pRectRU, pRectRL)
							|| IntersectLines(point1, point2, pRectRL, pRectLL) || IntersectLines(point1, point2, pRectLL, pRectLU);

			if (intersect)
				return true;

			return false;

		}

		/// <summary>
		/// Reports overlap when any triangle vertex lies in the rectangle or any rectangle corner
		/// lies in the triangle. No edge-crossing test is made.
		/// </summary>
		public static bool IntersectRectWithTriangle(System.Drawing.RectangleF rect, System.Drawing.PointF[] pts)
		{
			bool contain = false;
			foreach (var p in pts)
				contain = contain || rect.Contains(p);

			if (contain)
				return true;

			var pRectLU = rect.Location;
			var pRectRU = new System.Drawing.PointF(rect.X + rect.Width, rect.Y);
			var pRectRL = new System.Drawing.PointF(rect.X + rect.Width, rect.Y + rect.Height);
			var pRectLL = new System.Drawing.PointF(rect.X, rect.Y + rect.Height);

			// Despite the name, intersect here records whether a rectangle corner lies inside the
			// triangle.
			bool intersect = InsidePoly(pRectLU.X, pRectLU.Y, pts) || InsidePoly(pRectRU.X, pRectRU.Y, pts)
							|| InsidePoly(pRectRL.X, pRectRL.Y, pts) || InsidePoly(pRectLL.X, pRectLL.Y, pts);

			if (intersect)
				return true;

			return false;

		}

		/// <summary>
		/// Checks vertex containment both ways first, then edge crossings in three passes. The
		/// three passes are: the polygon's open edges against the triangle's closing edge, the
		/// polygon's closing edge against the triangle's open edges, and then every pair of open
		/// edges.
		/// </summary>
		public static bool IntersectPolygonWithTriangle(System.Drawing.PointF[] polygon, System.Drawing.PointF[] triangle)
		{
			bool contain = false;

			foreach (var p in polygon)
				contain = contain || InsidePoly(p.X, p.Y, triangle);
			foreach (var p in triangle)
				contain = contain || InsidePoly(p.X, p.Y, polygon);

			if (contain)
				return true;

			bool intersect = false;

			// Once intersect is true, the || short-circuits and skips the remaining IntersectLines
			// calls.
			for (int i = 0; i < polygon.Length - 1; i++)
			{
				intersect = intersect || IntersectLines(polygon[i], polygon[i + 1],
							   triangle[0], triangle[triangle.Length - 1]);
			}

			if (intersect)
				return true;

			for (int i = 0; i < triangle.Length - 1; i++)
			{
				intersect = intersect || IntersectLines(polygon[0], polygon[polygon.Length - 1],
									   triangle[i], triangle[i + 1]);
			}

			if (intersect)
				return true;

			for (int i = 0; i < polygon.Length - 1; i++)
			{
				for (int j = 0; j < triangle.Length - 1; j++)
				{
					intersect = intersect || IntersectLines(polygon[i], polygon[i + 1],
								triangle[j], triangle[j + 1]);
				}
			}

			if (intersect)
				return true;

			return false;
		}

		/// <summary>
		/// Returns null when the name is empty, the object is not an IGeometry, nothing is stored
		/// under the name, or the first stored object is not a double array. Unlike
		/// GetMinMaxAttribute, exceptions from GetObject propagate.
		/// </summary>
		public static GALMETRA.V3D.Interface.IArray3D<double> GetCellCenteredAttribute(object businessObject, string attrName)
		{
			if (attrName == null || attrName == "")
				return null;

			var geometry = businessObject as GALMETRA.V3D.Interface.IGeometry;

			if (geometry == null)
				return null;

			var objs = geometry.GetObject(attrName);

			if (objs != null && objs.Length > 0)
				return objs[0] as GALMETRA.V3D.Interface.IArray3D<double>;

			return null;

		}

		/// <summary>
		/// Looks up the object stored under "CellCenteredGrid" and returns its child with the given
		/// index. It returns null if either the geometry or the grid is missing.
		/// </summary>
		public static GALMETRA.V3D.Interface.IGrid3D<double> GetCellCenteredGridChild(object refObject, int childNo)
		{
			var geometry = refObject as GALMETRA.V3D.Interface.IGeometry;

			if (geometry == null)
				return null;

			GALMETRA.V3D.Interface.ICellCenteredGrid grid = null;
			var objs = geometry.GetObject("CellCenteredGrid");

			if (objs != null && objs.Length > 0)
				grid = objs[0] as GALMETRA.V3D.Interface.ICellCenteredGrid;

			if (grid == null)
				return null;

			return grid.GetObjectByIndex(childNo);
		}

		/// <summary>
		/// Same "CellCenteredGrid" lookup as GetCellCenteredGridChild, returning the grid itself.
		/// </summary>
		public static GALMETRA.V3D.Interface.ICellCenteredGrid GetCellCenteredGrid(object businessObject)
		{
			var geometry = businessObject as GALMETRA.V3D.Interface.IGeometry;

			if (geometry == null)
				return null;

			var objs = geometry.GetObject("CellCenteredGrid");

			if (objs != null && objs.Length > 0)
				return objs[0] as GALMETRA.V3D.Interface.ICellCenteredGrid;

			return null;
		}

		/// <summary>
		/// Tests whether (x, y) falls inside the footprint of a child grid. The footprint is the
		/// quadrilateral through the layer-0 corners at the row and column extremes, taken in order
		/// around the edge. z is not used, and the cast throws if the child is not an
		/// ICellCenteredGrid.
		/// </summary>
		private bool ChildGridContainsPoint(
			GALMETRA.V3D.Interface.ICellCenteredGrid grid, int numGrid, double x, double y, double z)
		{
			var grid1 = (GALMETRA.V3D.Interface.ICellCenteredGrid)(grid.GetObjectByIndex(numGrid));
			double x1 = grid1.CornerGetX(0, 0, 0);
			double y1 = grid1.CornerGetY(0, 0, 0);
			// Corner indices run up to Rows and Columns, one past the last cell, so these are the
			// outer corners of the last row and column.
			double x2 = grid1.CornerGetX(0, grid1.Rows, 0);
			double y2 = grid1.CornerGetY(0, grid1.Rows, 0);
			double x3 = grid1.CornerGetX(0, grid1.Rows, grid1.Columns);
			double y3 = grid1.CornerGetY(0, grid1.Rows, grid1.Columns);
			double x4 = grid1.CornerGetX(0, 0, grid1.Columns);
			double y4 = grid1.CornerGetY(0, 0, grid1.Columns);
			var p1 = new System.Drawing.PointF((float)x1, (float)y1);
			var p2 = new System.Drawing.PointF((float)x2, (float)y2);
			var p3 = new System.Drawing.PointF((float)x3, (float)y3);
			var p4 = new System.Drawing.PointF((float)x4, (float)y4);

			return Utilities.InsidePoly(x, y, new System.Drawing.PointF[] { p1, p2, p3, p4 });

		}

		/// <summary>
		/// Parses the object's XML schema and collects the key of every CFValue in the first
		/// element. For the five plugin types listed below, keys from each SubCollection entry are
		/// added too. Duplicates are kept.
		/// </summary>
		public static string[] GetCFValueNames(object dataObject)
		{
			var names = new System.Collections.Generic.List<string>();

			GALMETRA.V3D.Schemas.Geometry.Geometry geometry = null;
			// An object that is not an IGeometry gives null here, and the call then throws. The
			// IPlugin casts below behave the same way.
			var schema = (dataObject as GALMETRA.V3D.Interface.IGeometry).GetSchema();
			var serializer = new System.Xml.Serialization.XmlSerializer(typeof(GALMETRA.V3D.Schemas.Geometry.Geometry));
			using (System.IO.StringReader reader = new System.IO.StringReader(schema))
			{
				geometry = (GALMETRA.V3D.Schemas.Geometry.Geometry)serializer.Deserialize(reader);
			}
			var tElms = geometry.ElementCollection[0];
			var cfValues = tElms.CFValueCollection;

			foreach (GALMETRA.V3D.Schemas.Geometry.CFValue value in tElms.CFValueCollection)
				names.Add(value.Key);

			// in case of Shape3D, Grid3D, GridPipe3D the objects have children inside the
			// <SubCollection> elements - let's add their key names

			if ((dataObject as GALMETRA.V3D.Interface.IPlugin).Type == GALMETRA.V3D.Interface.PluginType.Pipe3D ||
				(dataObject as GALMETRA.V3D.Interface.IPlugin).Type == GALMETRA.V3D.Interface.PluginType.Shape3D ||
				(dataObject as GALMETRA.V3D.Interface.IPlugin).Type == GALMETRA.V3D.Interface.PluginType.Grid3D ||
				(dataObject as GALMETRA.V3D.Interface.IPlugin).Type == GALMETRA.V3D.Interface.PluginType.Grid2D ||
				(dataObject as GALMETRA.V3D.Interface.IPlugin).Type == GALMETRA.V3D.Interface.PluginType.GridPipe3D)
			{
				// Child objects of these plugin types list their values under the sub-elements, so
				// reading only the top level would miss them.
				foreach (GALMETRA.V3D.Schemas.Geometry.TSubElement sub in tElms.SubCollection)
				{
					foreach (GALMETRA.V3D.Schemas.Geometry.CFValue value in sub.CFValueCollection)
						names.Add(value.Key);
				}
			}

			return names.ToArray();
		}

		/// <summary>
		/// Replaces no-data entries in place with the mean of the usable ones. Example: {2, 4,
		/// 1E20, 6} becomes {2, 4, 4, 6}. If no entry is usable, the array is left unchanged and
		/// false is returned.
		/// </summary>
		public static bool VerifyValues(double[] vals)
		{
			int nvalids = 0;
			double meanval = 0;

			for (int i = 0; i < vals.Length; i++)
			{
				// A value of exactly 1.0E15 is neither counted here nor replaced below.
				if (Math.Abs(vals[i]) < 1.0E15)
				{
					nvalids++;
					meanval += vals[i];
				}
			}

			if (nvalids > 0)
			{
				meanval /= nvalids;

				for (int i = 0; i < vals.Length; i++)
					if (Math.Abs(vals[i]) > 1.0E15)
						vals[i] = meanval;
			}

			return nvalids > 0;
		}

		/// <summary>
		/// Interpolates a grid attribute at (x, y) on a given layer. It clamps the point to the
		/// node range, finds the surrounding four nodes by binary search, and blends their stored
		/// values bilinearly. Near child-grid cells it asks attrs for the value directly instead.
		/// </summary>
		public static double GetAttributeValueByLevel(
			int layer, double x, double y, GALMETRA.V3D.Interface.ICellCenteredGrid grid,
			GALMETRA.V3D.Interface.IArray3D<double> attrValues, GALMETRA.V3D.Interface.ICFValue attrs)
		{
			if (grid == null || attrValues == null)
				throw new
					ApplicationException("Invalid usage of Utilities.GetAttributeValueByLevel method");

			var xx = x;
			var yy = y;

			// Rotates the point by the negative grid angle about the rotation origin, which puts
			// it in the grid's axis-aligned frame.
			if (grid.RotationAngle != 0)
			{
				var xy = GeoCalc.Algorithms.Rotate2D(
					grid.RotationOriginX, grid.RotationOriginY, x, y, -grid.RotationAngle);
				xx = xy[0];
				yy = xy[1];
			}

			// Clamping keeps the point on the node range, so points outside the grid take the edge
			// values instead of extrapolating.
			if (xx < grid.X[0])
				xx = grid.X[0];

			if (xx > grid.X[grid.Columns - 1])
				xx = grid.X[grid.Columns - 1];

			// With ReverseRows the Y nodes decrease, so the clamp bounds swap.
			if (!grid.ReverseRows)
			{
				if (yy < grid.Y[0])
					yy = grid.Y[0];

				if (yy > grid.Y[grid.Rows - 1])
					yy = grid.Y[grid.Rows - 1];
			}
			else
			{
				if (yy > grid.Y[0])
					yy = grid.Y[0];

				if (yy < grid.Y[grid.Rows - 1])
					yy = grid.Y[grid.Rows - 1];
			}

			int j1, j2, i1, i2;

			// Narrows to neighbouring nodes with X[j1] < xx <= X[j1+1]. Example: X = {0,10,20,30}
			// and xx = 17 give j1 = 1 and j2 = 2. With a single column the loop does not run and
			// j1 = 0.
			j1 = 0; j2 = grid.Columns - 1;
			while ((j2 - j1) > 1)
			{
				int mid = (j1 + j2) / 2;
				if (xx > grid.X[mid])
					j1 = mid;
				else
					j2 = mid;
			}

			// Same bracketing for rows. The comparison is flipped when rows run in decreasing Y.
			i1 = 0; i2 = grid.Rows - 1;
			while ((i2 - i1) > 1)
			{
				int mid = (i1 + i2) / 2;

				if (!grid.ReverseRows)
				{
					if (yy > grid.Y[mid])
						i1 = mid;
					else
						i2 = mid;
				}
				else
				{
					if (yy < grid.Y[mid])
						i1 = mid;
					else
						i2 = mid;
				}
			}

			// our grid is rectangular :
			// gx and gy are fractional horizontal and vertical distances
			// of the given point from the node with i1,j1 indices

			double gx = 0, gy = 0;
			// gx and gy are guarded for single-column or single-row grids, where no next node
			// exists and the fraction stays 0. Example: with X[1] = 10, X[2] = 20 and xx = 17, gx
			// = 0.7.
			if (grid.Columns > 1)
				gx = (xx - grid.X[j1]) / (grid.X[j1 + 1] - grid.X[j1]);
			if (grid.Rows > 1)
				gy = (yy - grid.Y[i1]) / (grid.Y[i1 + 1] - grid.Y[i1]);

			// zz is the grid's own depth at the lower bracketing node. It is used only in the
			// child-grid branch below.
			var zz = grid.GetZ(layer, i1, j1);

			System.Guid childGuid = System.Guid.Empty;
			// If any of the four cells around the point has a child grid, the attribute is
			// evaluated directly at the original x and y. Blending coarse node values would ignore
			// the refinement.
			if (grid.HasChildGridCell(layer, i1, j1, out childGuid) ||
				(grid.Columns > 0 && grid.HasChildGridCell(layer, i1, j1 + 1, out childGuid)) ||
				(grid.Rows > 0 && grid.HasChildGridCell(layer, i1 + 1, j1, out childGuid)) ||
				(grid.Columns > 0 && grid.Rows > 0 && grid.HasChildGridCell(layer, i1 + 1, j1 + 1, out childGuid)))
				return attrs[x, y, zz];

			// Mirrors the row index when the attribute array stores rows in the opposite order.
			// The -2 keeps i1 and i1+1 a valid pair. Example: with 5 rows, i1 = 0 maps to 3, so
			// the pair covers rows 3 and 4.
			if (attrValues.ReverseRows != grid.ReverseRows)
				i1 = attrValues.GetLength(1) - i1 - 2;
			if (i1 < 0)
				i1 = 0;
			// Clamps i1 so that i1 + 1 stays inside the attribute array.
			if (i1 > attrValues.GetLength(1) - 2)
				i1 = attrValues.GetLength(1) - 2;

			var r1 = attrValues[layer, i1, j1];
			var r2 = r1;

			if (grid.Columns > 1)
				r2 = attrValues[layer, i1, j1 + 1];

			var r3 = r1;

			if (grid.Rows > 1)
				r3 = attrValues[layer, i1 + 1, j1];

			var r4 = r1;

			if (grid.Rows > 1 && grid.Columns > 1)
				r4 = attrValues[layer, i1 + 1, j1 + 1];
			else if (grid.Rows > 1 && grid.Columns == 1)
				r4 = attrValues[layer, i1 + 1, j1];
			else if (grid.Rows == 1 && grid.Columns > 1)
				r4 = attrValues[layer, i1, j1 + 1];

			// r1 to r4 are the values at (i1,j1), (i1,j1+1), (i1+1,j1) and (i1+1,j1+1). For a
			// single row or column the missing ones reuse an existing corner.
			var vals = new double[] { r1, r2, r3, r4 };

			if (GALMETRA.V3D.Graphics3D.Utilities.VerifyValues(vals))
			{
				r1 = vals[0];
				r2 = vals[1];
				r3 = vals[2];
				r4 = vals[3];
			}

			// the bilinear technique:
			var f00 = r1;
			// Example: corners 1, 3, 5 and 11 at gx = gy = 0.5 give f10 = 2, f01 = 4 and f11 = 4.
			// The result is 1 + 1 + 2 + 1 = 5, the mean of the four corners.
			var f10 = r2 - f00;
			var f01 = r3 - f00;
			var f11 = r4 - f00 - f10 - f01;

			return f00 + f10 * gx + f01 * gy + f11 * gx * gy;

		}

		/// <summary>
		/// Interpolates like the overload above, but each corner value comes from the attribute
		/// evaluated at the node's x and y and at the middle depth of the layer there. There is no
		/// single-row or single-column fallback, so at least two rows and two columns are needed.
		/// </summary>
		public static double GetAttributeValueByLevel(int layer, double x, double y,
			GALMETRA.V3D.Interface.ICellCenteredGrid grid, GALMETRA.V3D.Interface.ICFValue attribute)
		{

			if (grid == null || attribute == null)
				throw new
					ApplicationException("Invalid usage of Utilities.GetAttributeValueByLevel method");

			// Here the rotation overwrites x and y themselves, so the clamped copies below start
			// from the rotated point.
			if (grid.RotationAngle != 0)
			{
				var xy = GeoCalc.Algorithms.Rotate2D(
					grid.RotationOriginX, grid.RotationOriginY, x, y, -grid.RotationAngle);
				x = xy[0];
				y = xy[1];
			}

			var xx = x;
			var yy = y;

			if (xx < grid.X[0])
				xx = grid.X[0];

			if (xx > grid.X[grid.Columns - 1])
				xx = grid.X[grid.Columns - 1];

			if (!grid.ReverseRows)
			{
				if (yy < grid.Y[0])
					yy = grid.Y[0];

				if (yy > grid.Y[grid.Rows - 1])
					yy = grid.Y[grid.Rows - 1];
			}
			else
			{
				if (yy > grid.Y[0])
					yy = grid.Y[0];

				if (yy < grid.Y[grid.Rows - 1])
					yy = grid.Y[grid.Rows - 1];
			}

			int j1, j2, i1, i2;

			j1 = 0; j2 = grid.Columns - 1;
			while ((j2 - j1) > 1)
			{
				int mid = (j1 + j2) / 2;
				if (xx > grid.X[mid])
					j1 = mid;
				else
					j2 = mid;
			}

			i1 = 0; i2 = grid.Rows - 1;
			while ((i2 - i1) > 1)
			{
				int mid = (i1 + i2) / 2;

				if (!grid.ReverseRows)
				{
					if (yy > grid.Y[mid])
						i1 = mid;
					else
						i2 = mid;
				}
				else
				{
					if (yy < grid.Y[mid])
						i1 = mid;
					else
						i2 = mid;
				}

			}

			// our grid is rectangular :
			// gx and gy are fractional horizontal and vertical distances
			// of the given point from the node with i1,j1 indices

			var gx = (xx - grid.X[j1]) / (grid.X[j1 + 1] - grid.X[j1]);
			// gx and gy are unguarded, so j1 + 1 and i1 + 1 must exist. That means a grid with at
			// least two columns and two rows.
			var gy = (yy - grid.Y[i1]) / (grid.Y[i1 + 1] - grid.Y[i1]);

			// given the level number

			double z;

			// Elevation holds one more layer than there are cells. The middle of a cell is the
			// average of its top (layer) and bottom (layer + 1) surfaces, so layer + 1 must be a
			// valid index.
			z = 0.5 * (grid.Elevation[layer, i1, j1] + grid.Elevation[layer + 1, i1, j1]);
			var r1 = attribute[grid.X[j1], grid.Y[i1], z];
			z = 0.5 * (grid.Elevation[layer, i1, j1 + 1] + grid.Elevation[layer + 1, i1, j1 + 1]);
			var r2 = attribute[grid.X[j1 + 1], grid.Y[i1], z];
			z = 0.5 * (grid.Elevation[layer, i1 + 1, j1] + grid.Elevation[layer + 1, i1 + 1, j1]);
			var r3 = attribute[grid.X[j1], grid.Y[i1 + 1], z];
			z = 0.5 * (grid.Elevation[layer, i1 + 1, j1 + 1] + grid.Elevation[layer + 1, i1 + 1, j1 + 1]);
			var r4 = attribute[grid.X[j1 + 1], grid.Y[i1 + 1], z];

			// the bilinear technique:
			var f00 = r1;
			var f10 = r2 - f00;
			var f01 = r3 - f00;
			var f11 = r4 - f00 - f10 - f01;

			return f00 + f10 * gx + f01 * gy + f11 * gx * gy;

		}

		/// <summary>
		/// Evaluates the attribute at the centre of one cell. The centre uses the node's x and y
		/// and the middle depth of the layer, with no interpolation.
		/// </summary>
		public static double GetAttributeValue(int layer, int row, int column,
			GALMETRA.V3D.Interface.ICellCenteredGrid grid, GALMETRA.V3D.Interface.ICFValue attribute)
		{
			if (grid == null || attribute == null)
				throw new
					ApplicationException("Invalid usage of Utilities.GetAttributeValue method");

			var rows = grid.Rows;

			var x = grid.X[column];
			var y = grid.Y[row];

			// The rotation uses the raw node coordinates again, not x and y, so the result does
			// not depend on the two assignments above.
			if (grid.RotationAngle != 0)
			{
				var xy = GeoCalc.Algorithms.Rotate2D(
					grid.RotationOriginX, grid.RotationOriginY, grid.X[column], grid.Y[row], -grid.RotationAngle);
				x = xy[0];
				y = xy[1];
			}

			double z;

			// With ReverseRows the elevation row is mirrored. Example: with 10 rows, row 0 reads
			// elevation row 9.
			if (grid.ReverseRows)
				z = 0.5 * (grid.Elevation[layer, rows - row - 1, column] +
							grid.Elevation[layer + 1, rows - row - 1, column]);
			else
				z = 0.5 * (grid.Elevation[layer, row, column] +
							grid.Elevation[layer + 1, row, column]);

			return attribute[x, y, z];
		}

		/// <summary>
		/// Reads the MaxSize setting from the default service's configuration tree. A missing
		/// setting gives 0, and a present but non-numeric one gives 60.
		/// </summary>
		public static int GetDefaultVirtualGridSize()
		{
			var ds = Backbone.Services.ServiceManager.Services.DefaultService;

			var nodes = new string[] { "Plugins", "DataPlugins", "Plugin", "VirtualGrid", "MaxSize" };
			var vals = ds[nodes];

			int res = 0;
			if (vals != null && vals.Length > 0)
			{
				// A failed TryParse sets res to 0, which is then replaced by 60.
				if (int.TryParse(vals[0], out res) == false)
					res = 60;
			}

			return res;

		}

		/// <summary>
		/// Reads the View3D Parallel flag. A missing setting gives true, and an unparsable one
		/// gives false.
		/// </summary>
		public static bool GetDefaultParallelExecution()
		{
			var ds = Backbone.Services.ServiceManager.Services.DefaultService;

			var nodes = new string[] { "View3D", "Parallel" };
			var vals = ds[nodes];

			bool res = true;
			if (vals != null && vals.Length > 0)
			{
				// bool.TryParse accepts "true" or "false" in any letter case, ignoring surrounding
				// whitespace. Anything else, such as "1" or "yes", counts as unparsable.
				if (bool.TryParse(vals[0], out res) == false)
					res = false;
			}

			return res;

		}
	}

}
