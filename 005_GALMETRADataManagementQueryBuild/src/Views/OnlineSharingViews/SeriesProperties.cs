/*
 * Wraps a chart series in one property grid view per chart type. Each class keeps the series it
 * was given and passes every property get and set straight through to it, so edits in the grid
 * change the series itself. Attributes put the properties into categories and give them display
 * names. Source and group fields use SourceFieldTypeConverter, which turns them into drop-downs of
 * the query's columns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    /// <summary>
    /// What the property grid shows of a series of a scatter chart: its values and markers. Each
    /// property reads and writes the wrapped series.
    /// </summary>
    class ScatterSeries
    {
        /// <summary>
        /// Protected so that LineSeries can read and write the line settings of this same series.
        /// </summary>
        protected readonly Series m_series;

        /// <summary>
        /// There is no null check, so with a null series every property get or set throws.
        /// </summary>
        public ScatterSeries(Series series)
        {
            m_series = series;
        }

        [Category("Data")]
        public string Name { get { return m_series.Name; } set { m_series.Name = value; } }

        /// <summary>
        /// SourceFieldTypeConverter marks its list as exclusive, so the grid offers only the names
        /// in its AvailableFields.
        /// </summary>
        [Category("Data"), DisplayName("Source field"), TypeConverter(typeof(SourceFieldTypeConverter))]
        public string SourceField { get { return m_series.SourceField; } set { m_series.SourceField = value; } }

        /// <summary>
        /// The converter adds the "not grouped" entry because this property's name matches
        /// nameof(Series.GroupField); renaming the property would drop that entry.
        /// </summary>
        [Category("Data"), DisplayName("Group by"), TypeConverter(typeof(SourceFieldTypeConverter))]
        public string GroupField { get { return m_series.GroupField; } set { m_series.GroupField = value; } }

        [Category("Marker"), DisplayName("Marker color")]
        public Color MarkerColor { get { return m_series.MarkerColor; } set { m_series.MarkerColor = value; } }

        [Category("Marker"), DisplayName("Marker size")]
        public int MarkerSize { get { return m_series.MarkerSize; } set { m_series.MarkerSize = value; } }
    }

    /// <summary>
    /// A series of a line chart: values, markers and the line joining them.
    /// </summary>
    class LineSeries : ScatterSeries
    {
        /// <summary>
        /// Adds only the Line category; the Data and Marker properties are inherited from
        /// ScatterSeries.
        /// </summary>
        public LineSeries(Series series)
            : base(series)
        {
        }

        [Category("Line"), DisplayName("Line color")]
        public Color LineColor { get { return m_series.LineColor; } set { m_series.LineColor = value; } }

        [Category("Line"), DisplayName("Line thickness")]
        public int LineThickness { get { return m_series.LineThickness; } set { m_series.LineThickness = value; } }

        [Category("Line"), DisplayName("Line style")]
        public DashStyle LineStyle { get { return m_series.LineStyle; } set { m_series.LineStyle = value; } }
    }

    /// <summary>
    /// A trend line of a line chart: a constant value drawn as a line.
    /// </summary>
    class TrendLine
    {
        /// <summary>
        /// Has no source or group field, because the line's height comes from ConstantValue alone.
        /// </summary>
        private readonly Series m_series;

        public TrendLine(Series series)
        {
            m_series = series;
        }

        [Category("Data")]
        public string Name { get { return m_series.Name; } set { m_series.Name = value; } }

        /// <summary>
        /// Shown in the grid as "Value" but reads and writes the series' ConstantValue.
        /// </summary>
        [Category("Data"), DisplayName("Value")]
        public double ConstantValue { get { return m_series.ConstantValue; } set { m_series.ConstantValue = value; } }

        [Category("Line"), DisplayName("Line color")]
        public Color LineColor { get { return m_series.LineColor; } set { m_series.LineColor = value; } }

        [Category("Line"), DisplayName("Line thickness")]
        public int LineThickness { get { return m_series.LineThickness; } set { m_series.LineThickness = value; } }

        [Category("Line"), DisplayName("Line style")]
        public DashStyle LineStyle { get { return m_series.LineStyle; } set { m_series.LineStyle = value; } }
    }

    /// <summary>
    /// A series of a bar chart: values and the bar color.
    /// </summary>
    class BarSeries
    {
        private readonly Series m_series;

        public BarSeries(Series series)
        {
            m_series = series;
        }

        [Category("Data")]
        public string Name { get { return m_series.Name; } set { m_series.Name = value; } }

        [Category("Data"), DisplayName("Source field"), TypeConverter(typeof(SourceFieldTypeConverter))]
        public string SourceField { get { return m_series.SourceField; } set { m_series.SourceField = value; } }

        /// <summary>
        /// Named GroupField, like ScatterSeries.GroupField, so this drop-down also offers "not
        /// grouped".
        /// </summary>
        [Category("Data"), DisplayName("Group by"), TypeConverter(typeof(SourceFieldTypeConverter))]
        public string GroupField { get { return m_series.GroupField; } set { m_series.GroupField = value; } }

        /// <summary>
        /// Stored in the series' MarkerColor, the same value a ScatterSeries wrapper of that series
        /// shows as "Marker color".
        /// </summary>
        [Category("Bar"), DisplayName("Bar color")]
        public Color BarColor { get { return m_series.MarkerColor; } set { m_series.MarkerColor = value; } }
    }

    /// <summary>
    /// The series of a pie chart: the field whose values make the slices.
    /// </summary>
    class PieSeries
    {
        private readonly Series m_series;

        public PieSeries(Series series)
        {
            m_series = series;
        }

        [Category("Data")]
        public string Name { get { return m_series.Name; } set { m_series.Name = value; } }

        /// <summary>
        /// PieSeries has no GroupField property, so its only drop-down lists the query's columns
        /// without a "not grouped" entry.
        /// </summary>
        [Category("Data"), DisplayName("Source field"), TypeConverter(typeof(SourceFieldTypeConverter))]
        public string SourceField { get { return m_series.SourceField; } set { m_series.SourceField = value; } }
    }
}
