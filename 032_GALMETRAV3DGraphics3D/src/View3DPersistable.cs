/*
 * Holds the saved state of a 3D view and round-trips it through XmlSerializer under a "View3D"
 * root element. The state is an id, a name and description, the OpenGL modelview, projection and
 * screen matrices, the world-coordinate shift and scale, a background colour and the ids of
 * referenced models. Save writes this object to a file and the static LoadFromFile builds a new
 * one from such a file. XmlSerializer handles only public read-write properties and public fields,
 * so the colour is stored through the public m_backGround string while BackgroundColor is skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Fixes the root element name, so saved files use "View3D" rather than the class name.
    /// </summary>
    [XmlRoot(ElementName = "View3D", IsNullable = false)]
    [Serializable]
    public class View3DPersistable
    {
        #region data

        private Guid m_id;
        private string m_name;
        private string m_description;

        // the main windows opengl modelview matrix, projection matrix and screen size
        private double[] m_modelview;
        /// <summary>
        /// These two start as 16-element arrays, one 4x4 matrix each, while m_modelview stays null
        /// until assigned.
        /// </summary>
        private double[] m_screenview = new double[16];
        private double[] m_projection = new double[16];

        // the shift and scale of the world coordinates
        private double m_shiftX = 0;
        private double m_shiftY = 0;
        private double m_shiftZ = 0;
        private double m_shift_Z = 0;

        /// <summary>
        /// Loading builds the object with these initialisers, so a file that lacks a shift or scale
        /// element keeps shift 0 and scale 1.
        /// </summary>
        private double m_scaleX = 1;
        private double m_scaleY = 1;
        private double m_scaleZ = 1;
        private double m_scale = 1;

        // the background color of the 3d view
        public string m_backGround = "";

        // reference the models
        private List<Guid> m_objectIds = new List<Guid>();

        #endregion data

        #region properties

        public Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public double[] Modelview
        {
            get { return m_modelview; }
            set { m_modelview = value; }
        }

        public double[] Screenview
        {
            get { return m_screenview; }
            set { m_screenview = value; }
        }

        public double[] Projection
        {
            get { return m_projection; }
            set { m_projection = value; }
        }

        public double ShiftX
        {
            get { return m_shiftX; }
            set { m_shiftX = value; }
        }

        public double ShiftY
        {
            get { return m_shiftY; }
            set { m_shiftY = value; }
        }

        public double ShiftZ
        {
            get { return m_shiftZ; }
            set { m_shiftZ = value; }
        }

        public double Shift_Z
        {
            get { return m_shift_Z; }
            set { m_shift_Z = value; }
        }

        public double ScaleX
        {
            get { return m_scaleX; }
            set { m_scaleX = value; }
        }

        public double ScaleY
        {
            get { return m_scaleY; }
            set { m_scaleY = value; }
        }

        public double ScaleZ
        {
            get { return m_scaleZ; }
            set { m_scaleZ = value; }
        }

        public double Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        [XmlIgnore]
        public Color BackgroundColor
        {
            // Reads the public m_backGround field that XmlSerializer writes, because this property
            // is ignored; the default "" yields Color.Empty until a colour is set.
            get { return string.IsNullOrEmpty(m_backGround) ? Color.Empty : ConvertColorFromString(m_backGround); }
            set { m_backGround = ConvertColorToString(value); }
        }

        /// <summary>
        /// Starts as an empty list, so a new view references no models until ids are added or
        /// loaded.
        /// </summary>
        public List<Guid> RefObjectIds
        {
            get { return m_objectIds; }
            set { m_objectIds = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Expects "R G B" separated by single spaces, as ConvertColorToString writes it; for
        /// example "255 128 0" gives an opaque orange with alpha 255. Fewer than three parts throws
        /// IndexOutOfRangeException, text that is not a number throws FormatException, and values
        /// outside 0 to 255 make FromArgb throw ArgumentException.
        /// </summary>
        private Color ConvertColorFromString(string s)
        {
            string[] strColor = s.Split(' ');
            return Color.FromArgb(Convert.ToInt32(strColor[0]), Convert.ToInt32(strColor[1]), Convert.ToInt32(strColor[2]));
        }

        private string ConvertColorToString(Color clr)
        {
            // Only red, green and blue are written, so the colour reloads with alpha 255;
            // Color.Empty, for instance, is saved as "0 0 0" and reads back as opaque black.
            return clr.R.ToString() + " " + clr.G.ToString() + " " + clr.B.ToString();
        }

        public void Save(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(View3DPersistable));

            // FileMode.Create overwrites an existing file, and the using block closes the stream
            // even when Serialize throws.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                try
                {
                    serializer.Serialize(fs, this);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public static View3DPersistable LoadFromFile(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(View3DPersistable));
            // FileMode.Open throws FileNotFoundException when the path does not exist.
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                try
                {
                    object obj = serializer.Deserialize(fs);
                    // Malformed XML makes Deserialize throw InvalidOperationException, and the as
                    // cast returns null rather than throwing if the result is not this type.
                    return obj as View3DPersistable;
                }
                catch
                {
                    throw;
                }
            }
        }

        #endregion methods
    }
}
