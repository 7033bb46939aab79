namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// Basic data column
    /// </summary>
    [Serializable]
    public abstract class BHLPDataColumn : BHLPColumn, IDataColumn
    {
        /// <summary>
        /// The name of the data source
        /// </summary>
        private string m_dataSourceName = string.Empty;

        /// <summary>
        /// The source type for the data 
        /// </summary>
        private SourceType m_sourceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="BHLPDataColumn" /> class.
        /// </summary>
        public BHLPDataColumn(IMeasuredDepth parent) : base(parent)
        {
        }

        /// <summary>
        /// Gets or sets the type of the data source.
        /// </summary>
        /// <value>The type of the data source.</value>
        [Category("Data"), DisplayName("Data source type"), PropertyOrder(0), Description("The type of data source to get the column data for.")]
        public SourceType DataSourceType
        {
            get
            {
                return this.m_sourceType;
            }

            set
            {
                // Changing the source type clears the data source, because a source name chosen
                // for the old type does not apply to the new one.
                if (this.m_sourceType != value)
                {
                    this.DataSource = string.Empty;
                }
                this.m_sourceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        /// <value>The data source.</value>
        [Category("Data"), DisplayName("Data source"), PropertyOrder(1), Description("The data object that provides the data for the column."), TypeConverter(typeof(DataSourceConverter))]
        public string DataSource
        {
            get
            {
                return this.m_dataSourceName;
            }

            set
            {
                // Entities are cleared when there was no source before or the name changes;
                // re-setting the same non-blank name keeps the current mapping.
                if (string.IsNullOrWhiteSpace(this.m_dataSourceName) || !this.m_dataSourceName.Equals(value))
                {
                    this.ClearEntities();
                }

                this.m_dataSourceName = value;
                // Automapping runs on every assignment, including the clear from DataSourceType,
                // so subclasses see an empty name here.
                this.AutoMapEntities();
            }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Browsable(false)]
        public DataTable Data { get; set; }
    }
}
