/*
 * Provides the shared data loading and range tracking for a well profile series. FillData fetches
 * one station's rows either from a template table or from a saved query. It records the smallest,
 * largest and smallest positive value of ValueEntity, then hands over to the derived
 * UpdateTopAndBottom for the depth range. Errors and warnings from a load go into lists that each
 * load empties first. Changing DataSourceType empties DataSource, and changing DataSource calls
 * the derived ClearEntities, so field choices reset whenever the source moves.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Linq;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Properties;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Entities;
    using GALMETRA.Common;
    using System.Data;
    using System.Xml.Linq;

    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class Plot : IDataColumn
    {
        #region Fields
        private readonly List<PointF> m_points = new List<PointF>();

        private SourceType m_sourceType;

        private string m_dataSourceName = string.Empty;

        /// <summary>
        /// Value range of the last load. FillData resets these, so before any load
        /// m_minPositiveWidth is 1 and the other two are 0.
        /// </summary>
        protected double m_minWidth;

        protected double m_maxWidth;

        protected double m_minPositiveWidth = 1;

        /// <summary>
        /// Provides the base unit and the conversion to true depth that derived classes use.
        /// </summary>
        private readonly IMeasuredDepth m_parentDepth;

        protected bool m_logarithmic;

        private string m_title = "Plot";

        private readonly List<string> m_errors = new List<string>();

        private readonly List<string> m_warnings = new List<string>();
        #endregion

        #region Properties
        protected IMeasuredDepth ParentDepth { get { return m_parentDepth; } }

        [Browsable(false)]
        public List<string> Errors
        {
            get { return m_errors; }
        }

        [Browsable(false)]
        public List<string> Warnings
        {
            get { return m_warnings; }
        }

        [Browsable(false)]
        public DataTable Data { get; set; }

        [Browsable(false)]
        public double Top { get; set; }

        [Browsable(false)]
        public double Bottom { get; set; }

        [Browsable(false)]
        public double MaxWidth
        {
            get { return m_maxWidth; }
        }

        [Browsable(false)]
        public double MinWidth
        {
            get { return m_minWidth; }
        }

        [Browsable(false)]
        public double MinPositiveWidth
        {
            get { return m_minPositiveWidth; }
        }

        [Browsable(false)]
        public bool Logarithmic
        {
            get { return m_logarithmic; }
            set { m_logarithmic = value; }
        }

        #endregion

        #region Properties
        [Category("Entities")]
        [DisplayName("Value")]
        [Description("The field that represents the values of the plot. This corresponds to the X-axis of the plot.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(10)]
        public string ValueEntity { get; set; }

        [Category("Data")]
        [DisplayName("Data Source Type")]
        [PropertyOrder(0)]
        [Description("The type of data source to get the column data for.")]
        public SourceType DataSourceType
        {
            get { return m_sourceType; }
            set
            {
                // A new type empties DataSource, and its setter then also clears the entities.
                if (m_sourceType != value)
                {
                    DataSource = string.Empty;
                }

                m_sourceType = value;
            }
        }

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
                // Entities are cleared when the name changes, or when no name was set before even
                // if the same value is assigned again. ClearEntities runs while the old name is
                // still stored.
                if (string.IsNullOrWhiteSpace(m_dataSourceName) || !m_dataSourceName.Equals(value))
                {
                    ClearEntities();
                }

                m_dataSourceName = value;
            }
        }

        [Category("Settings")]
        [PropertyOrder(0)]
        [DisplayName("Title")]
        [Description("The title of the plot series.")]
        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }
        #endregion

        #region Constructors

        public Plot(IMeasuredDepth parentDepth)
        {
            m_parentDepth = parentDepth;
        }

        #endregion
        #region Methods

        public override string ToString()
        {
            return m_title;
        }

        public void FillData(int stationId)
        {
            try
            {
                Errors.Clear();
                Warnings.Clear();
                // These sentinels let the first value read set both ends. If no row has a value,
                // they stay at these extremes.
                m_maxWidth = double.MinValue;
                m_minWidth = double.MaxValue;
                m_minPositiveWidth = double.MaxValue;

                if (string.IsNullOrWhiteSpace(DataSource))
                {
                    Warnings.Add(string.Format(Properties.Resources.NoDataSourceAssignedToSeries, m_title));
                    return;
                }

                if (DataSourceType == SourceType.Entity)
                {
                    GALMETRA.DataManagement.Data.Table table = BaseServices.TemplateService.GetTableByName(DataSource);
                    if (table == (Table)null)
                    {
                        Errors.Add(string.Format(Properties.Resources.InvalidSeriesDataSource, m_title, DataSource));
                        return;
                    }

                    // Without a station field the rows cannot be filtered, so the load stops with
                    // no error recorded and Data keeps its previous contents.
                    var stationField = table.GetFieldByName("station");
                    if (stationField == (Field)null)
                    {
                        return;
                    }

                    // Selects every column of the table for rows whose station field equals
                    // stationId.
                    var query = ((Query)Query.SelectAllFrom(table)).Where(new Condition[1]
                    {
                        Condition.Equal((IQueryField) stationField, (object)stationId)
                    });

                    Data = CoreServices.QueryExecuter.ExecuteDataTable(query);

                }
                else
                {
                    var qry = BaseServices.Queries.GetQuery(DataSource);
                    // Narrows the saved query to rows where station.ID equals stationId, with AND
                    // as the logic link.
                    var whereCondition = new WhereCondition();
                    whereCondition.TableName = "station";
                    whereCondition.FieldName = "ID";
                    whereCondition.Operation = "=";
                    whereCondition.LogicLink = "AND";
                    whereCondition.Value = stationId.ToString();

                    List<WhereCondition> whereConds = new List<WhereCondition>();
                    whereConds.Add(whereCondition);

                    qry.Design.AddWhereClauses(whereConds);
                    Data = BaseServices.Queries.ExecuteQuery(qry);

                }

                // Example: values -2, 0, 5 and 3 give MinWidth -2, MaxWidth 5 and MinPositiveWidth
                // 3; empty cells are ignored.
                foreach (DataRow row in Data.Rows)
                {
                    if (row[ValueEntity] != DBNull.Value)
                    {
                        var width = Convert.ToSingle(row[ValueEntity]);
                        m_maxWidth = Math.Max(m_maxWidth, width);
                        m_minWidth = Math.Min(m_minWidth, width);

                        if (width > 0)
                        {
                            m_minPositiveWidth = Math.Min(m_minPositiveWidth, width);
                        }
                    }
                }

                // A logarithmic axis cannot show values of zero or less. DepthSeries.Draw skips
                // such values, and this warning reports them.
                if (m_minWidth <= 0 && m_logarithmic)
                {
                    Warnings.Add(string.Format(Properties.Resources.WarningInvalidLogarithmValues, Title));
                }

                // Runs only after Data is set, since derived classes read and convert its depth
                // column.
                UpdateTopAndBottom();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Error while retrieving data for well profile column");

                // Any failure leaves Data null, which DepthSeries.Draw treats as nothing to draw.
                Data = null;
            }
        }

        public abstract void ClearEntities();

        public abstract void UpdateTopAndBottom();

        public abstract void Draw(Graphics g, RectangleF boundary, RectangleF plotExtents);

        public abstract XElement ToXElement();
        #endregion

        /// <summary>
        /// One generator is shared by every plot, so each new series takes the next values from a
        /// single sequence.
        /// </summary>
        protected static Random m_random = new Random();
    }
}
