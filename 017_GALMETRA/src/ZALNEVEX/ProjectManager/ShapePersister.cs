/*
 * Writes geometry into an XML tree as nested elements. A point becomes a Point element with X and
 * Y attributes. Polylines and polygons produce one Part element per part, each holding that part's
 * points in order. The two shapes share the same layout and differ only in the outer element name.
 */
using System.Xml;
using GALMETRA.DataManagement.Core.Geometry;

namespace ZALNEVEX.ProjectManager
{
    public class ShapePersister
    {
        /// <summary>
        /// Only X and Y are saved, so the Z value of a Point3D is not written.
        /// </summary>
        public static void WritePoint( XmlNode nodeParent, Point3D shape )
        {
            XmlNode nodePoint = UtilXML.AppendChildNode( nodeParent, "Point" );
            
            UtilXML.SaveXMLAttrValue( nodePoint, "X", shape.X );
            UtilXML.SaveXMLAttrValue( nodePoint, "Y", shape.Y );
        }

        public static void WritePolyline( XmlNode nodeParent, Polyline3D shape )
        {
            XmlNode nodePolyline = UtilXML.AppendChildNode( nodeParent, "Polyline" );
            
            // A part with no points still produces an empty Part element, so the part count is
            // kept.
            foreach ( Point3DCollection part in shape.Parts )
            {
                XmlNode nodeLine = UtilXML.AppendChildNode( nodePolyline, "Part" );
                
                foreach ( Point3D point in part.Points )
                {
                    WritePoint( nodeLine, point );
                }
            }
        }

        public static void WritePolygon( XmlNode nodeParent, Polygon3D shape )
        {
            XmlNode nodePolygon = UtilXML.AppendChildNode( nodeParent, "Polygon" );
            
            foreach ( Point3DCollection part in shape.Parts )
            {
                XmlNode nodeLine = UtilXML.AppendChildNode( nodePolygon, "Part" );
                
                foreach ( Point3D point in part.Points )
                {
                    WritePoint( nodeLine, point );
                }
            }
        }
    }
}
