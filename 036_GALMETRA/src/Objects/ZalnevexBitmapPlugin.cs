/*
 * Loads a georeferenced raster from a world-file path. The matching image file is found next to
 * the world file and copied into memory. The six world-file numbers give the map coordinates of
 * the image's four corner pixels. The constructor does all of this immediately through
 * RefreshGeometry, and any failure is swallowed. Consumers get the corner arrays and the bitmap
 * through GetObject under the keys "Vertices" and "Bitmap".
 */
using System;
using System.Collections.Generic;

using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

using GALMETRA.V3D.Interface;

namespace Objects
{
    public class ZalnevexBitmapPlugin : IGeometry, IStyleSettings, IIdentifiable
    {
        private Guid m_id;
        #region IIdentifiable Members

        public Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        private string m_name;

      public string Caption
        {
            get { return m_name; }
            set { m_name = value; }
        }
      private string m_description;

      public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        #endregion


        /// <summary>
        /// m_esriFile is the world-file path. The image path is derived from it, and the
        /// georeferencing numbers are read from it.
        /// </summary>
        private string m_esriFile, m_bitmapFile;
        private System.Drawing.Bitmap m_bitmap;

        /// <summary>
        /// Corners are kept in the order first pixel, end of the first row, far corner, start of
        /// the last row. X values go in m_xs and Y values in m_ys.
        /// </summary>
        double[] m_xs = new double[4], m_ys = new double[4];

        /// <summary>
        /// The image is loaded and the corners computed right here, so an unreadable file leaves
        /// m_bitmap null without any exception reaching the caller.
        /// </summary>
        public ZalnevexBitmapPlugin(Guid id, string filename, string mapname)
        {
            m_id = id;
            m_name = mapname;
            m_description = mapname;
            m_esriFile = filename;

            RefreshGeometry();
        }

        /// <summary>
        /// Exceptions are caught and dropped. If loading fails, the earlier bitmap stays. If
        /// parsing fails part-way, the corner arrays may already have been replaced with zeros.
        /// </summary>
        public void RefreshGeometry()
        {
            try
            {
                MakeBitmap(m_esriFile);

                GetRegion();
            }
            catch (Exception exc)
            {
                string s = exc.Message;
            }
        }

        /// <summary>
        /// Tries ".jpg" before ".jpeg" and returns "" when neither exists. The TIF, PNG and BMP
        /// helpers below follow the same pattern.
        /// </summary>
        private string GetFilenameForJPG(string name)
        {
            if (File.Exists(name + ".jpg"))
                return name + ".jpg";
            else if (File.Exists(name + ".jpeg"))
                return name + ".jpeg";
            else
                return "";
        }
        private string GetFilenameForPNG(string name)
        {
            if (File.Exists(name + ".png"))
                return name + ".png";
            else
                return "";
        }
        private string GetFilenameForTIF(string name)
        {
            if (File.Exists(name + ".tif"))
                return name + ".tif";
            else if (File.Exists(name + ".tiff"))
                return name + ".tiff";
            else
                return "";
        }
        private string GetFilenameForBMP(string name)
        {
            if (File.Exists(name + ".bmp"))
                return name + ".bmp";
            else
                return "";
        }

        private void MakeBitmap(string esri)
        {
            string filename = Path.GetFullPath(esri);
            string extension = Path.GetExtension(filename);
            string bitmapfilename = "";

            string name = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename));

            // The match is case-sensitive, so an upper-case extension, like any extension not
            // listed, leaves bitmapfilename empty.
            switch (extension)
            {
                case ".jgw" :
                    bitmapfilename = GetFilenameForJPG(name);
                    break;
                case ".tfw":
                    bitmapfilename = GetFilenameForTIF(name);
                    break;
                case ".pgw":
                    bitmapfilename = GetFilenameForPNG(name);
                    break;
                case ".bpw":
                    bitmapfilename = GetFilenameForBMP(name);
                    break;
            }

            if (string.IsNullOrEmpty(bitmapfilename))
                m_bitmap = null;
            else
            {
                using (FileStream stream = new FileStream(bitmapfilename, FileMode.Open, FileAccess.Read))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                {
                    // Copying into a new Bitmap lets the stream and file be closed. An image
                    // created by FromStream needs its stream kept open for as long as the image is
                    // used.
                    m_bitmap = new System.Drawing.Bitmap(image);
                }
            }
        }

        private void GetRegion()
        {
            // Without a bitmap there is no width or height, so the previous corners are kept.
            if (m_bitmap == null) return;

            int h = m_bitmap.Size.Height;
            int w = m_bitmap.Size.Width;

            m_xs = new double[4]; m_ys = new double[4];

            double sx, rx, ry, sy, x, y;
            using (StreamReader file = new StreamReader(m_esriFile))
            {
                // The six lines are read in world-file order: x pixel size, row rotation term,
                // column rotation term, y pixel size, then the x and y of the first pixel's
                // centre. Convert gives 0 for a missing line.
                sx = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
                rx = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
                ry = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
                sy = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
                x = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
                y = Convert.ToDouble(file.ReadLine(), CultureInfo.InvariantCulture);
            }

            // For example, sizes 2 and -2 with no rotation, origin (100,500) and a 101×51 image
            // give corners (100,500), (300,500), (300,400) and (100,400).
            m_xs[0] = x; m_ys[0] = y;
            m_xs[1] = x + sx * (w-1); m_ys[1] = y + rx * (w-1);
            m_xs[2] = x + sx * (w-1) + ry * (h-1); m_ys[2] = y + rx * (w-1) + sy*(h-1);
            m_xs[3] = x + ry * (h-1); m_ys[3] = y + sy*(h-1);
        }

        /// <summary>
        /// Returns the live arrays, not copies, so callers share them with this object.
        /// </summary>
        private object[] GetVertices()
        {
            object[] o = new object[2];
            o[0] = m_xs;
            o[1] = m_ys;
            return o;
        }

        private object[] GetBitmap()
        {
            object[] o = new object[1];
            o[0] = m_bitmap;
            return o;
        }

        #region IGeometry Members

        public string GetSchema()
        {
            return "<Geometry xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" Name=\"Surface\" xmlns=\"http://schemas.example/aquamod/geometry\">" +
                            "   <Element Name=\"Bitmap\" Type=\"Bitmap\" xmlns=\"\">" +
                            "    <Sub Type=\"Points\" Key=\"Vertices\" />" +
                            "    <Settings Page=\"/Bitmap\" Tree=\"/Style/DataSettings_ZalnevexBitmap\">/Style/Bitmap/General</Settings> " +
                            "  </Element>" +
                            " </Geometry>";
        }


        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }


        public double[] GetDouble(string key)
        {
            throw new NotImplementedException();
        }

        public int[] GetInteger(string key)
        {
            throw new NotImplementedException();
        }

        public string[] GetString(string key)
        {
            throw new NotImplementedException();
        }

        public object[] GetObject(string key)
        {
            // "Vertices" matches the Sub key named in GetSchema. Any other key returns null.
            if (key == "Vertices")
                return GetVertices();
            else if (key == "Bitmap")
                return GetBitmap();
            else
                return null;
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
