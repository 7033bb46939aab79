using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALMETRA.V3D.Schemas.Map
{
    /// <summary>
    /// A georeferenced image: the image file and the reference points that tie world X, Y to
    /// image (texture) coordinates MapX, MapY.
    /// </summary>
    [Serializable()]
    public class ReferencedBitmap
    {
        private ReferencePoints m_referencePoints = new ReferencePoints();

        [XmlAttribute]
        public string Path { get; set; }
        [XmlAttribute]
        public string SourcePath { get; set; }
        [XmlAttribute]
        public string MimeType { get; set; }

        public ReferencePoints ReferencePoints
        {
            get { return m_referencePoints; }
            set { m_referencePoints = value; }
        }
    }

    [Serializable()]
    public class ReferencePoints
    {
        private PointCollection m_points = new PointCollection();

        [XmlElement("Point")]
        public PointCollection PointCollection
        {
            get { return m_points; }
            set { m_points = value; }
        }

        public Point this[int index]
        {
            get { return m_points[index]; }
        }
    }

    [Serializable()]
    public class PointCollection : List<Point>
    {
        /// <summary>Appends a new point and returns it for the caller to fill.</summary>
        public Point Add()
        {
            Point p = new Point();
            Add(p);
            return p;
        }
    }

    /// <summary>One reference point: world X, Y and its image coordinates MapX, MapY.</summary>
    [Serializable()]
    public class Point
    {
        [XmlAttribute]
        public double X { get; set; }
        [XmlAttribute]
        public double Y { get; set; }
        [XmlAttribute]
        public double MapX { get; set; }
        [XmlAttribute]
        public double MapY { get; set; }
    }
}
