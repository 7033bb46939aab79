/*
 * Declares the geometry schema namespace string, the attribute value kinds with their XML
 * spellings, and a callback type that receives an object together with its parent and a context.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.V3D.Schemas.Geometry
{
    public struct Declarations
    {
        public const string SchemaVersion = "http://schemas.example/modeler/geometry";
    }

    [Serializable()]
    public enum AttributeType
    {
        [XmlEnum(Name = "int")]
        @int = 0,
        [XmlEnum(Name = "double")]
        @double = 1,
        [XmlEnum(Name = "string")]
        @string = 2,
        [XmlEnum(Name = "bool")]
        @bool = 3,
        [XmlEnum(Name = "Guid")]
        Guid = 4,
        [XmlEnum(Name = "ReferencedBitmap")]
        ReferencedBitmap = 5,
        [XmlEnum(Name = "DateTime")]
        DateTime = 6,
        [XmlEnum(Name = "Enumerated")]
        Enumerated = 7,
        // Members the callers use.
        Integer = @int,
        Double = @double,
        Float = @double,
        String = @string,
        Bmp = ReferencedBitmap
    }

    public delegate void DepthFirstTraversalDelegate(Object instance, Object parent, Object context);
}
