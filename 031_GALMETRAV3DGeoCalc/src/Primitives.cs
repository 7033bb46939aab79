using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics.Contracts;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using C5;
using GALMETRA.V3D.Schemas.Geometry;
using System.Xml.Serialization;

namespace GALMETRA.V3D.GeoCalc
{
  /// <summary>
  /// Base for geometry records held as one object per schema column; the indexer and ObjectArray
  /// expose the raw slots without any type or range check.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(GeometryConverter))]
  public abstract class GeometryObject
  {
    #region Constructor
    protected GeometryObject(IGeometrySchema schema)
    {
      // The slot count comes from the first array of the schema, its data types, so every column
      // has exactly one value slot. For a polygon schema that is 10 slots, for a point schema 6.
      m_geometry = new Object[((string[])schema.ObjectSchema[0]).Length];
      m_schema = schema;
    }
    #endregion

    #region Properties
    public virtual IGeometrySchema ObjectSchema
    {
      get { return m_schema; }
    }
    #endregion

    #region Fields
    public object this[int index]
    {
      get { return m_geometry[index]; }
      set { m_geometry[index] = value; }
    }

    public object[] ObjectArray
    {
      get { return m_geometry; }
      // Replacing the array does not check its length against the schema, so later indexing can go
      // past the end or leave columns unused.
      set { m_geometry = value; }
    }

    Object[] m_geometry;
    IGeometrySchema m_schema;
    #endregion
  }

  #region PRIMITIVE TYPES from GALMETRA.V3D.Interface

  /// <summary>
  /// Primitive IPoint implementation.
  /// </summary>
  [Serializable]
  public class PrimitiveIPoint : IPoint, ICloneable
  {
    /// <summary>
    /// Attribute rows are not serialized, so a deserialized point always returns null from
    /// Attributes until SetAttributes is called again.
    /// </summary>
    [NonSerialized]
    DataRow m_attributes = null;
	private double m_x;
	private double m_y;
	private double m_z;

public void SetAttributes(DataRow row)
    {
      m_attributes = row;
    }


    /// <summary>
    /// Simply constructs a PrimitiveIPoint.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public PrimitiveIPoint(double x, double y, double z)
    {
      m_x = x;
      m_y = y;
      m_z = z;
    }

    /// <summary>
    /// Clone constructor.
    /// </summary>
    public PrimitiveIPoint(IPoint point)
    {
      Contract.Requires<ArgumentNullException>((object)point != null);
      m_x = point.X;
      m_y = point.Y;
      m_z = point.Z;
    }

	#region IPoint Members

    /// <summary>
    /// The X Value of the Point.
    /// </summary>
    public double X
    {
      get
      {
        return m_x;
      }
      set
      {
        m_x = value;
      }
    }

    /// <summary>
    /// The Y Value of the Point.
    /// </summary>
    public double Y
    {
      get
      {
        return m_y;
      }
      set
      {
        m_y = value;
      }
    }

    /// <summary>
    /// The Z Value of the Point.
    /// </summary>
    public double Z
    {
      get
      {
        return m_z;
      }
      set
      {
        m_z = value;
      }
    }

    /// <summary>
    /// Returns the attributes set with SetAttributes, or null.
    /// </summary>
    /// <returns></returns>
    public System.Data.DataRow Attributes()
    {
      return m_attributes;
    }

    /// <summary>
    /// Not implemented.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool IsValid(int index)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

	#endregion

    #region ICloneable Members

    /// <summary>
    /// Clones the PrimitiveIPoint.
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      // The copy keeps only the coordinates; the attribute row is not carried over.
      return new PrimitiveIPoint(m_x, m_y, m_z);
    }

	#endregion

    #region Override Object

    /// <summary>
    /// Test is Point is equal to another point, ignoring attribute table.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      if (Object.ReferenceEquals(this, obj))
        return true;
      if (obj == null)
        return false;
      var point = obj as IPoint;
      if ((object)point != null)
      {
        // Exact floating point comparison, so points that differ by rounding are unequal.
        // Attributes are ignored, as is the concrete type of the other IPoint.
        if (X == point.X && Y == point.Y && m_z == point.Z)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Get a hash code based only on PrimitiveIPoint. Intentionally does not use any fancy functions
    /// to try to combine hash codes since using default or 0 is significant enough.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // All points at the origin share hash 0. Otherwise the coordinates are folded into one
      // double, e.g. (1, 2, 3) gives 1 + 2 + 1000 + 3000000 = 3001003. Swapping X and Y gives the
      // same hash, which stays consistent with Equals.
      if (m_x == 0 && m_y == 0 && m_z == 0)
        return 0;
      else
        return (m_x + m_y + 1000 + (m_z*1000000)).GetHashCode();
    }

    /// <summary>
    /// '==' operator override.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator ==(IPoint a, PrimitiveIPoint b)
    {
      // The casts to object avoid calling these operators recursively. Two nulls compare equal.
      if ((object)a != null)
        return a.Equals(b);
      else if ((object)b != null)
        return b.Equals(a);
      return true;
    }

    /// <summary>
    /// '==' operator override.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator ==(PrimitiveIPoint a, IPoint b)
    {
      if ((object)a != null)
        return a.Equals(b);
      else if ((object)b != null)
        return b.Equals(a);
      return true;
    }

    /// <summary>
    /// '!=' operator override.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator !=(IPoint a, PrimitiveIPoint b)
    {
      // Defined through == so the two operators cannot disagree.
      return !(a == b);
    }

    /// <summary>
    /// '!=' operator override.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator !=(PrimitiveIPoint a, IPoint b)
    {
      return !(a == b);
    }

    #endregion
  }

  /// <summary>
  /// Primitive IPoints implementation. Holds a list of PrimitiveIPoints.
  /// </summary>
  public class PrimitiveIPoints : IPoints
  {
    ArrayList<PrimitiveIPoint> m_points;

    /// <summary>
    /// Constructs PrimitiveIPoints by converting each IPoint in points to a PrimitiveIPoint.
    /// </summary>
    /// <param name="points"></param>
    public PrimitiveIPoints(IPoint[] points)
    {
      // Every input point is copied, so later changes to the caller's points do not reach this
      // list, and attribute rows are dropped. A null array or a null element throws.
      m_points = new ArrayList<PrimitiveIPoint>(points.Length);
      foreach (var p in points)
        m_points.Add(new PrimitiveIPoint(p.X, p.Y, p.Z));
    }
    /// <summary>
    /// Constructs PrimitiveIPoints with no points. Useful if you will add points later.
    /// </summary>
    public PrimitiveIPoints()
    {
      m_points = new ArrayList<PrimitiveIPoint>();
    }

    #region IPoints Members

    /// <summary>
    /// Get the count of points.
    /// </summary>
    public int Count
    {
      get { return m_points.Count; }
    }

    /// <summary>
    /// Returns the point at a given index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public IPoint GetPoint(int index)
    {
      return m_points[index];
    }

    /// <summary>
    /// Returns the attributes DataRow. Not implemented.
    /// </summary>
	public System.Data.DataRow Attributes
	{
	  get
	  {
        throw new Exception("The method or operation is not implemented.");
	  }
	}
    #endregion

    /// <summary>
    /// Adds a point to the line.
    /// </summary>
    /// <param name="point"></param>
    public void Add(PrimitiveIPoint point)
    {
      // The point is stored by reference, not copied, unlike in the array constructor.
      m_points.Add(point);
    }
  }

  /// <summary>
  /// Primitive IPolygon implementation. Holds a List of PrimitiveIPoints objects.
  /// For Polygons only the the first PrimitiveIPoints object is used, full Polygon support requires multiple IPoints.
  /// </summary>
  public class PrimitiveIPolygon : IPolygon, GALMETRA.V3D.Interface.IMinMax
  {
    /// <summary>
    /// Constructs a PrimitiveIPolygon from an x, y, z array of points.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public PrimitiveIPolygon(double[] x, double[] y, double[] z)
    {
      // The three arrays must be at least as long as x; they are not checked against each other.
      // An empty x array fails on the index 0 read.
      int count = x.Length;
      // Remove degenerate edge, when equal to last point.
      if (x[0] == x[count - 1] && y[0] == y[count - 1] && z[0] == z[count - 1])
        count = x.Length - 1;
      // Insure minimum of 3 points to make a polygon.
      if (count < 3)
        throw new ArgumentException("Polygon must have at least 3 vertices");
      var points = new PrimitiveIPoints();  // more than 1 because polygon can have holes.
	  // Starting at the extreme values lets the first vertex set every bound; at least 3 vertices
	  // are guaranteed, so the sentinels never survive.
	  m_minX = m_minY = m_minZ = double.MaxValue;
      m_maxX = m_maxY = m_maxZ = double.MinValue;

	  // Only the first count vertices are used, so a repeated closing vertex affects neither the
	  // extents nor the stored ring. For x = {0, 4, 4, 0} with matching y and z equal at both
	  // ends, count is 3.
	  for (int i = 0; i < count; ++ i)
	  {
        m_minX = x[i] < m_minX ? x[i] : m_minX;
        m_minY = y[i] < m_minY ? y[i] : m_minY;
        m_minZ = z[i] < m_minZ ? z[i] : m_minZ;
        m_maxX = x[i] > m_maxX ? x[i] : m_maxX;
        m_maxY = y[i] > m_maxY ? y[i] : m_maxY;
        m_maxZ = z[i] > m_maxZ ? z[i] : m_maxZ;
        points.Add(new PrimitiveIPoint(x[i], y[i], z[i]));
	  }
	  // Only create one list of points (one polygon).
      m_parts = new List<IPoints>();
      // There is always exactly one part, the outer ring; holes are never added here.
      m_parts.Add(points);
    }

    #region IPolygon Members

    /// <summary>
    /// Get the number of point lists in the polygon. Polygon's can be described by multiple point lists.
    /// </summary>
    public int PartCount
    {
      get
      {
        return m_parts.Count;
      }
    }

    /// <summary>
    /// Get the points associated witht the polygon.
    /// </summary>
	public List<IPoints> Parts
	{
	  get
	  {
        return m_parts;
	  }
	  set
	  {
        throw new Exception("The method or operation is not implemented.");
	  }
	}

    /// <summary>
    /// Gets the attributes associated with the polygon. Always returns null.
    /// </summary>
    /// <returns></returns>
    public DataRow Attributes()
    {
      // A polygon never carries attributes.
      return null;
    }

    #endregion

    double m_minX;
    double m_maxX;
    double m_minY;
    double m_maxY;
    double m_minZ;
    double m_maxZ;
    List<IPoints> m_parts;

    #region IMinMax Members

    /// <summary>
    /// Gets the max in X.
    /// </summary>
    /// <returns></returns>
    public double GetMaxX()
    {
      return m_maxX;
    }

    /// <summary>
    /// Gets the max in y.
    /// </summary>
    /// <returns></returns>
    public double GetMaxY()
    {
      return m_maxY;
    }

    /// <summary>
    /// Gets the max in Z.
    /// </summary>
    /// <returns></returns>
    public double GetMaxZ()
    {
      return m_maxZ;
    }

    /// <summary>
    /// Gets the min in X.
    /// </summary>
    /// <returns></returns>
    public double GetMinX()
    {
      return m_minX;
    }

    /// <summary>
    /// Gets the min in Y.
    /// </summary>
    /// <returns></returns>
    public double GetMinY()
    {
      return m_minY;
    }

    /// <summary>
    /// Gets the min in Z.
    /// </summary>
    /// <returns></returns>
    public double GetMinZ()
    {
      return m_minZ;
    }

    #endregion
  }

  #endregion

  #region NOT PRIMITIVE TYPES

  /// <summary>
  /// SimpleIPoints Implementation.
  /// </summary>
  public class SimpleIPoints : IPoints
  {
    #region IPoints Members

    /// <summary>
    /// Points are stored by reference without copying, and nulls are accepted.
    /// </summary>
    public void Add(IPoint point)
    {
      m_points.Add(point);
    }

    public int Count
    {
      get { return m_points.Count; }
    }

    public IPoint GetPoint(int index)
    {
      return m_points[index];
    }

	public System.Data.DataRow Attributes
	{
	  get { throw new System.NotImplementedException(); }
	}

    #endregion

    private List<IPoint> m_points = new List<IPoint>();
  }
  /// <summary>
  /// SimplePolyLine implementation. Holds a List of IPoints objects.
  /// </summary>
  public class SimplePolyLine : IPolyline
  {
    /// <summary>
    /// Each added point list becomes one part of the line, kept in order of adding.
    /// </summary>
    public void Add(IPoints points)
    {
      m_lines.Add(points);
    }

    public int PartCount
    {
      get { return m_lines.Count; }
    }

	public List<IPoints> Parts
	{
	  get { return m_lines; }
	  set { throw new System.NotImplementedException(); }
	}

	DataRow IPolyline.Attributes()
	{
	  throw new System.NotImplementedException();
	}

    private List<IPoints> m_lines = new List<IPoints>();
  }

  /// <summary>
  /// SimplePolylines Implementation.
  /// </summary>
  public class SimplePolylines : IPolylines
  {
    #region IPolylines Members

    public void Add(IPolyline poly)
    {
      m_poly.Add(poly);
    }

    public int Count
    {
      get { return m_poly.Count; }
    }

    public object GetPolyline(int index)
    {
      return m_poly[index];
    }


    #endregion

    private List<IPolyline> m_poly = new List<IPolyline>();
  }
  #endregion
}
