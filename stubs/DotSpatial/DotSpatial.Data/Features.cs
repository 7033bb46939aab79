// Stands in for DotSpatial.Data's FeatureType, IFeature, Feature, IFeatureList and FeatureList
// (DotSpatial): a NetTopologySuite geometry with its row of the feature set's attribute table.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    /// <summary>
    /// Features kept here stay in step with their set's attribute table. Adding, inserting or
    /// assigning a feature through the list makes the set its parent and gives it a new row in the
    /// set's table, copying same-named columns from any row it brought from another table. It also
    /// sets the set's type from the first geometry while that type is unspecified. Removing or
    /// clearing drops the rows, every change calls the set's InvalidateVertices, and Fid searches
    /// the list on each read.
    /// </summary>
    public enum FeatureType
    {
        Unspecified,
        Point,
        Line,
        Polygon,
        MultiPoint
    }

    public interface IFeature
    {
        Geometry Geometry { get; set; }
        DataRow DataRow { get; set; }
        /// <summary>The feature's index in its feature set.</summary>
        int Fid { get; }
        FeatureType FeatureType { get; }
        IFeatureSet ParentFeatureSet { get; }
    }

    public class Feature : IFeature
    {
        public Feature(Geometry geometry)
        {
            Geometry = geometry;
        }

        public Feature(Coordinate coordinate)
            : this(new Point(coordinate))
        {
        }

        public Geometry Geometry { get; set; }

        public DataRow DataRow { get; set; }

        public int Fid => ParentFeatureSet == null ? -1 : ParentFeatureSet.Features.IndexOf(this);

        public FeatureType FeatureType => FeatureSet.TypeOf(Geometry);

        public IFeatureSet ParentFeatureSet { get; internal set; }
    }

    public interface IFeatureList : IList<IFeature>
    {
        IFeature Add(Geometry geometry);
        IFeature Add(Coordinate coordinate);
    }

    /// <summary>
    /// The features of a feature set: a feature added here gets a new row in the set's attribute
    /// table (unless it already has one), and a removed feature takes its row with it.
    /// </summary>
    public class FeatureList : IFeatureList
    {
        private readonly List<IFeature> m_features = new List<IFeature>();
        private readonly FeatureSet m_owner;

        internal FeatureList(FeatureSet owner)
        {
            m_owner = owner;
        }

        public IFeature this[int index]
        {
            get { return m_features[index]; }
            set { m_features[index] = value; Attach(value); }
        }

        public int Count => m_features.Count;

        public bool IsReadOnly => false;

        public IFeature Add(Geometry geometry)
        {
            var feature = new Feature(geometry);
            Add(feature);
            return feature;
        }

        public IFeature Add(Coordinate coordinate)
        {
            return Add(new Point(coordinate));
        }

        public void Add(IFeature item)
        {
            m_features.Add(item);
            Attach(item);
        }

        public void Insert(int index, IFeature item)
        {
            m_features.Insert(index, item);
            Attach(item);
        }

        public bool Remove(IFeature item)
        {
            if (!m_features.Remove(item))
            {
                return false;
            }
            if (item.DataRow != null && item.DataRow.Table == m_owner.DataTable)
            {
                m_owner.DataTable.Rows.Remove(item.DataRow);
            }
            m_owner.InvalidateVertices();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(m_features[index]);
        }

        public void Clear()
        {
            m_features.Clear();
            m_owner.DataTable.Rows.Clear();
            m_owner.InvalidateVertices();
        }

        public bool Contains(IFeature item) => m_features.Contains(item);

        public int IndexOf(IFeature item) => m_features.IndexOf(item);

        public void CopyTo(IFeature[] array, int arrayIndex) => m_features.CopyTo(array, arrayIndex);

        public IEnumerator<IFeature> GetEnumerator() => m_features.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_features.GetEnumerator();

        /// <summary>Adds the features without touching the attribute table (rows already there).</summary>
        internal void AddWithRow(IFeature item, DataRow row)
        {
            item.DataRow = row;
            m_features.Add(item);
            if (item is Feature feature)
            {
                feature.ParentFeatureSet = m_owner;
            }
        }

        private void Attach(IFeature item)
        {
            if (item is Feature feature)
            {
                feature.ParentFeatureSet = m_owner;
            }
            if (item.DataRow == null || item.DataRow.Table != m_owner.DataTable)
            {
                DataRow row = m_owner.DataTable.NewRow();
                if (item.DataRow != null)
                {
                    foreach (DataColumn column in item.DataRow.Table.Columns)
                    {
                        if (m_owner.DataTable.Columns.Contains(column.ColumnName))
                        {
                            row[column.ColumnName] = item.DataRow[column];
                        }
                    }
                }
                m_owner.DataTable.Rows.Add(row);
                item.DataRow = row;
            }
            if (m_owner.FeatureType == FeatureType.Unspecified)
            {
                m_owner.FeatureType = FeatureSet.TypeOf(item.Geometry);
            }
            m_owner.InvalidateVertices();
        }
    }
}
