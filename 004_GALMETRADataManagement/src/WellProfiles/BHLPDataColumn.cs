using System;
using System.ComponentModel;
using GALMETRA.DataManagement.Core.WellProfiles;
using System.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// A BHLP column that requires data to be displayed.
    /// </summary>
    [Serializable]
    public abstract class BHLPDataColumn : BHLPColumn, IDataColumn
    {
        SourceType m_sourceType;

        string m_dataSourceName = string.Empty;

        /// <summary>
        /// The type of data that the column should get from the station.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data source type")]
        [PropertyOrder(0)]
        [Description("The type of data source to get the column data for.")]
        public SourceType DataSourceType
        {
            get { return m_sourceType; }
            set
            {
                // Changing the source type invalidates the chosen source, so the source name is
                // cleared, which also clears entities.
                if (m_sourceType != value)
                {
                    DataSource = string.Empty;
                }
                m_sourceType = value;
            }
        }
        /// <summary>
        /// The source that contains the actual data for the column.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data source")]
        [PropertyOrder(1)]
        [Description("The data object that provides the data for the column.")]
        [TypeConverter(typeof(DataSourceConverter))]
        public string DataSource
        {
            get { return m_dataSourceName; }
            set
            {
                // Entities are cleared when the name is empty or changes; setting the same
                // non-empty name keeps them. Auto-mapping runs on every assignment.
                if (string.IsNullOrWhiteSpace(m_dataSourceName) || !m_dataSourceName.Equals(value))
                {
                    ClearEntities();
                }
                m_dataSourceName = value;
                AutoMapEntities();
            }
        }
        /// <summary>
        /// A DataTable from a source.
        /// </summary>
        [Browsable(false)]
        public DataTable Data { get; set; }
        /// <summary>
        /// Constructs a BHLP column that can be filled with data from a source.
        /// </summary>
        /// <param name="parent">The parent depth ruler.</param>
        /// <param name="dataProvider">The means that does the actual drawing.</param>
        public BHLPDataColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
            : base(parent, dataProvider) { }
    }
}
