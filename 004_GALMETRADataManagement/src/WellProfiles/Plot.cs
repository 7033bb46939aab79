using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
	/// Base class for a plot series. Plots a measurement against a depth.
	/// </summary>
	[Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class Plot : IDataColumn
    {
        protected IColumnDataProvider _dataProvider;

        private SourceType m_sourceType;
        /// <summary>
        /// Range of the plotted values; FillData resets it to the inverted extremes, MaxValue for
        /// the minimum and MinValue for the maximum, before scanning rows.
        /// </summary>
        protected double m_minWidth;
        protected double m_maxWidth;
        private readonly IMeasuredDepth m_parentDepth;
        protected bool m_logarithmic;

        public abstract void ClearEntities();

        public abstract void UpdateTopAndBottom();

        /// <summary>
        /// Draws the plot.
        /// </summary>
        /// <param name="g">The graphics surface to draw the plot on.</param>
        /// <param name="boundary">The boundary to draw the plot on.</param>
        /// <param name="plotExtents">The range of values that need to be plotted.</param>
        public abstract void Draw(Graphics g, RectangleF boundary, RectangleF plotExtents);

        /// <summary>
        /// Produces an Xml representation of the object.
        /// </summary>
        public abstract XElement ToXElement();

        /// <summary>
        /// The parent measure depth object of this series.
        /// </summary>
        protected IMeasuredDepth ParentDepth
        {
            get { return m_parentDepth; }
        }

        /// <summary>
        /// The list of errors that occurred when getting data for the column.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<string> Errors
        {
            get { return m_errors; }
        }

        /// <summary>
        /// The list of warnings that occurred when getting the data for the column.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<string> Warnings
        {
            get { return m_warnings; }
        }

        private readonly List<PointF> m_points = new List<PointF>();
        private string m_dataSourceName = string.Empty;
        /// <summary>
        /// The currently retrieved column data.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DataTable Data { get; set; }
        /// <summary>
        /// The top depth of the retrieved column data.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double Top { get; set; }
        /// <summary>
        /// The bottom depth of the retrieved column data.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double Bottom { get; set; }

        /// <summary>
        /// The maximum value in the plot.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double MaxWidth
        {
            get { return m_maxWidth; }
        }

        /// <summary>
        /// The minimum value in the plot.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double MinWidth
        {
            get { return m_minWidth; }
        }

        /// <summary>
        /// Smallest value above zero, used as the lower bound of a log scale; stays at
        /// double.MaxValue after a fill with no positive values.
        /// </summary>
        protected double m_minPositiveWidth = 1;
        /// <summary>
        /// The minimum positive value in the plot.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double MinPositiveWidth { get { return m_minPositiveWidth; } }

        /// <summary>
        /// If true, then draw the data on a logarithmic scale.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Logarithmic
        {
            get { return m_logarithmic; }
			set { m_logarithmic = value; }
        }

        /// <summary>
        /// The field that represents the values of the plot. This represents the X-Axis of the plot.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Value")]
        [Description("The field that represents the values of the plot. This corresponds to the X-axis of the plot.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(10)]
        public string ValueEntity { get; set; }

        /// <summary>
        /// The type of data source to use to get the column data.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data Source Type")]
        [PropertyOrder(0)]
        [Description("The type of data source to get the column data for.")]
        public SourceType DataSourceType
        {
            get { return m_sourceType; }
            set
            {
                // A new source type invalidates the chosen data source, which in turn clears the
                // entities through the DataSource setter.
                if (m_sourceType != value)
                {
                    // Changing the type clears the source before the new type is stored.
                    DataSource = string.Empty;
                }
                m_sourceType = value;
            }
        }

        /// <summary>
        /// The data source to get the data for this column.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data Source")]
        [PropertyOrder(1)]
        [Description("The data object that provides the data for the column.")]
        [TypeConverter(typeof(DataSourceConverter))]
        public string DataSource
        {
            get { return m_dataSourceName; }
            set
            {
                // Entities are cleared whenever no source was set before or the name differs;
                // assigning the same non-blank name keeps them.
                if (string.IsNullOrWhiteSpace(m_dataSourceName) || !m_dataSourceName.Equals(value))
                {
                    ClearEntities();
                }

                m_dataSourceName = value;
            }
        }

        private string m_title = "Plot";

        /// <summary>
        /// The title of the series.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(0)]
        [DisplayName("Title")]
        [Description("The title of the plot series.")]
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                m_title = value;
            }
        }

        private readonly List<string> m_errors = new List<string>();
        private readonly List<string> m_warnings = new List<string>();

        /// <summary>
		/// Initializes an instance of a plot series.
		/// </summary>
		/// <param name="parentDepth">The parent measured depth object of this series.</param>
		/// <param name="dataProvider">The data provider to get data for this column.</param>
		public Plot(IMeasuredDepth parentDepth, IColumnDataProvider dataProvider)
        {
			m_parentDepth = parentDepth;
            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Shared across all plots so series created in quick succession draw from one random
        /// sequence.
        /// </summary>
        protected static Random m_random = new Random();

        /// <summary>
		/// A text representation of this object.
		/// </summary>
		/// <returns>The title of the plot series.</returns>
		public override string ToString()
        {
            return m_title;
        }

        /// <summary>
		/// Fills the data for this series for the given station.
		/// </summary>
		/// <param name="stationId">The id of the station to get the data for.</param>
        public void FillData(int stationId)
        {
            try
            {
                // Errors and warnings describe only the latest fill; earlier messages are dropped.
                Errors.Clear();
                Warnings.Clear();

            // Inverted starting extremes so the first non-null value sets both the minimum and the
            // maximum. With no values, MinWidth stays at double.MaxValue and MaxWidth at
            // double.MinValue.
            m_maxWidth = double.MinValue;
            m_minWidth = double.MaxValue;
                m_minPositiveWidth = double.MaxValue;

            // A missing source is only a warning; Data keeps its previous value.
            if (string.IsNullOrWhiteSpace(DataSource))
            {
                    Warnings.Add(string.Format(Resources.NoDataSourceAssignedToSeries, m_title));
                return;
            }

                if (DataSourceType == SourceType.Table)
                {
                    var table = _dataProvider.GetTable(DataSource);
                    if (table == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidSeriesDataSource, m_title, DataSource));
                        return;
                    }

                    // Database tables must have a station field, because rows are selected per
                    // station.
                    var stationField = table.GetFieldByName("station");
                    if (stationField == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidSeriesDataSource, m_title,
                            DataSource));
                        return;
                    }
                }

            Data = ModuleServices.WellProfiles.GetColumnData(this, stationId);

                foreach (DataRow row in Data.Rows)
            {
                    // Null values do not affect the range.
                    if (row[ValueEntity] != DBNull.Value)
                {
                        var value = Convert.ToSingle(row[ValueEntity]);
                        m_maxWidth = Math.Max(m_maxWidth, value);
                        m_minWidth = Math.Min(m_minWidth, value);
                        if (value > 0)
                        {
                            m_minPositiveWidth = Math.Min(m_minPositiveWidth, value);
                        }
                    }
                }

                // Zero or negative values cannot go on a log axis; this only warns, and Draw skips
                // such points.
                if (m_minWidth <= 0 && m_logarithmic)
                {
                    Warnings.Add(string.Format(Resources.WarningInvalidLogarithmValues, Title));
                }

                // Runs after Data is loaded, because subclasses convert depths in the rows and
                // take the top and bottom from them.
                UpdateTopAndBottom();
            }
            catch (Exception e)
            {
                // this can fail if a user enters something wrong
                Logger.LogException(e, @"Error while retrieving data for well profile column");
                // On any failure Data is set to null, so Draw shows nothing instead of stale rows.
                Data = null;
            }
        }
    }
}
