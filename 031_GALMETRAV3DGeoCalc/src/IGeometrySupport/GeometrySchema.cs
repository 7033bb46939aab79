/*
 * Builds the column layout for point, line or polygon geometry and adds custom feature values to
 * an XML geometry schema. The constructor picks one of three layouts by geometry kind and keeps it
 * in ObjectSchema. Each layout is four parallel string arrays: data types, column names, captions
 * and optional types. The AddCFValues overloads deserialize a Geometry document and call
 * AddCFValue once per entry. They then serialize the result back to a string.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using GALMETRA.V3D.Schemas.Geometry;
using System.Diagnostics.Contracts;
using Tuple = System.Tuple;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.GeoCalc.IGeometrySupport
{
  /// <summary>
  /// Geometry Schema Type class
  /// </summary>
  public class GeometrySchema : IGeometrySchema
  {
    public GeometryShemaType SchemaType
    {
      get { return m_schemaType; }
    }
    //-----------------------------------
    public GeometrySchema(GeometryShemaType schemaType)
    {
      m_schemaType = schemaType;
      // Any kind other than POINT, LINE or POLYGON throws, so every constructed instance has a
      // non-null ObjectSchema.
      switch (schemaType)
      {
        case GeometryShemaType.POINT:
          ObjectSchema = PointSchema;
          break;
        case GeometryShemaType.LINE:
          ObjectSchema = LineSchema;
          break;
        case GeometryShemaType.POLYGON:
          ObjectSchema = PolygonSchema;
          break;
        default:
          throw new NotImplementedException(String.Format("Schema type {0} not implemented", schemaType.ToString()));
      }
    }

    private GeometryShemaType m_schemaType;

    //-------constants for geometry indexing ---------------
    public static int XIndex
    {
      // Indexes 0 to 3 hold X, Y, Z and the GUID "Primary" column in all three layouts, so these
      // constants are valid for any geometry kind.
      get { return 0; }
    }

    public static int YIndex
    { get { return 1; } }

    public static int ZIndex
    { get { return 2; } }

    public static int FeatureIdIndex
    { get { return 3; } }

    //-----------------------------------
    /// <summary>
    /// common part of schema for all types of geometry
    /// </summary>
    public object[] ObjectSchema { get; private set; }

    //-----------------------------------
    private static object[] PolygonSchema
    {
      get
      {
        string[] dataTypes = new string[] { "double", "double", "double", "GUID", "int", "int", "int", "int", "int", "int" };
        string[] columnNames = new string[] { "X", "Y", "Z", "Primary", "Parts", "Orientation", "Key/2D", "Key/1D", "Key/1D", "Key/0D" };
        string[] captions = new string[] { "X", "Y", "Z", "Primary", "Parts", "Orientation", "Features", "Parts Border", "Lines", "Points" };
        string[] optionalTypes = new string[] { "", "", "", "", "", "", "", "", "", "" }; // no optional types

        // Each getter call builds new arrays, so each instance gets its own copy. GeometryObject
        // sizes its value array from element 0, the data types.
        return new Object[] { dataTypes, columnNames, captions, optionalTypes };
      }
    }
    //-----------------------------------
    private static object[] LineSchema
    {
      get
      {
        string[] dataTypes = new string[] { "double", "double", "double", "GUID", "int", "int", "int", "int", "int" };
        string[] columnNames = new string[] { "X", "Y", "Z", "Primary", "Parts", "Key/1D", "Key/1D", "Key/1D", "Key/0D" };
        string[] captions = new string[] { "X", "Y", "Z", "Polylines Guid", "Parts", "Features", "Parts", "Lines", "Points" };
        string[] optionalTypes = new string[] { "", "", "", "", "", "", "", "", "" }; // no optional types

        return new Object[] { dataTypes, columnNames, captions, optionalTypes };
      }
    }

    //-----------------------------------
    private static object[] PointSchema
    {
      get
      {
        string[] dataTypes = new string[] { "double", "double", "double", "GUID", "int", "int" };
        string[] columnNames = new string[] { "X", "Y", "Z", "Primary", "Parts", "Key/0D" };
        string[] captions = new string[] { "X", "Y", "Z", "Features", "Parts", "Points" };
        string[] optionalTypes = new string[] { "", "", "", "", "", "" }; // no optional types

        return new Object[] { dataTypes, columnNames, captions, optionalTypes };
      }
    }
    //-----------------------------------
    //-------custom custom feature value extension -------
    //-----------------------------------
    public static string AddCFValues(Tuple<string, Type>[] values, string serializedSchema)
    {
      List<Tuple<string, string, Type>> list = new List<Tuple<string, string, Type>>();
      foreach (var cf in values)
      {
        // The key is passed as both the parse key and the attribute key, so ("a", typeof(int))
        // becomes ("a", "a", typeof(int)).
        list.Add(new Tuple<string, string, Type>(cf.Item1, cf.Item1, cf.Item2));
      }
      return AddCFValues(list.ToArray(), serializedSchema);
    }

    //-----------------------------------
    public static string  AddCFValues(Tuple<string, string, Type>[] values, string serializedSchema)
    {
      //unpack schema from input string
      XmlSerializer serializer = new XmlSerializer(typeof(Geometry));
      Geometry geometry = null;
      // DTDs are prohibited and no resolver is set, so a document that contains a DTD fails to
      // deserialize instead of being processed.
      using (var reader = new StringReader(serializedSchema))
      using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
      {
        geometry = (Geometry)serializer.Deserialize(xmlReader);
      }
      //add custom values
      foreach (var cf in values)
      {
        // Entries are applied in order. An attribute key already on the target element is skipped,
        // so passing the same entry twice adds only one CFValue.
        AddCFValue(cf.Item1, cf.Item2, cf.Item3, geometry);
      }
      //pack schema into string output
      using (MemoryStream memoryStream = new MemoryStream())
      {
        serializer.Serialize(memoryStream, geometry);
        // The stream must be rewound after writing, otherwise ReadToEnd starts at the end and
        // returns an empty string.
        memoryStream.Seek(0, SeekOrigin.Begin);
        using (StreamReader reader = new StreamReader(memoryStream))
        {
          serializedSchema = reader.ReadToEnd();
        }
      }
      return serializedSchema;
    }

    //-----------------------------------
    public static void AddCFValue(string key, string attrKey, Type type, Geometry geometry)
    {
      string elementName, cfName, cfCaption;
      // The key is split into an element name, which selects the target element, and a caption,
      // which becomes the new value's caption.
      Geometry.ParseCFValueKey(key, out elementName, out cfName, out cfCaption);

      // Find the element in the geometry element collection that matches the name.
      TElement element = geometry.ElementCollection.Cast<TElement>().Where(e => e.Name == elementName).FirstOrDefault();
      // The first element whose Name matches is used. If none matches, the geometry is left
      // unchanged and an exception is thrown.
      if (element == null)
        throw new ArgumentNullException("Can't add an attribute to geometry with Null element.");

      // Check to see if that attribute has already been defined for this geometry element. If so return, we've been here before!
      foreach (CFValue val in element.CFValueCollection)
        if (val.Key.Equals(attrKey))
          return;

      // The value is appended to the matching element and marked spatial. Its attribute type is
      // looked up in Geometry.AttributeTypes by the CLR type's full name, such as "System.Int32".
      CFValue cfValue = element.CFValueCollection.Add();
      cfValue.Key = attrKey;
      cfValue.Caption = cfCaption;
      cfValue.Spatial = true;
      cfValue.AttributeType = Geometry.AttributeTypes[type.FullName];
    }
  }
}
