/*
 * One projection parameter, written as ID, Name and Value attributes; a new instance holds id -1,
 * an empty name and 0.0.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Welnenex.CoordUtil
{
    public class MapParameter 
    {
        public MapParameter()
        {
            id = -1;
            name = "";
            value = 0.0;
        }

        [XmlAttribute("ID")]
        public int id;

        [XmlAttribute("Name")]
        public string name;

        [XmlAttribute("Value")]
        public double value;
    }
}
