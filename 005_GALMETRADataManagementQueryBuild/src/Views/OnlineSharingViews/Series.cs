/*
 * Describes one chart series: its value source, grouping, and marker and line look; Color
 * properties are left out of JSON while their string counterparts are serialized.
 */
using Newtonsoft.Json;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.QueryBuilder.Properties;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    // SeriesType is built from ChartReturnType.cs (TrendLine, Field: the members ChartSettingsControl uses).
    /// <summary>
    /// One plotted series; SeriesType decides whether SourceField or ConstantValue supplies the
    /// values.
    /// </summary>
    class Series
    {
        /// <summary>
        /// Defaults to the NotGrouped resource text rather than null.
        /// </summary>
        public string GroupField { get; set; } = Properties.Resources.NotGrouped;
        public string SourceField { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Not serialized; MarkerColorString is the value written to JSON.
        /// </summary>
        [JsonIgnore]
        public Color MarkerColor { get; set; } = Color.DodgerBlue;

        public string MarkerColorString { get; set; }

        public int MarkerSize { get; set; } = 4;

        [JsonIgnore]
        public Color LineColor { get; set; } = Color.DodgerBlue;
        public string LineColorString { get; set; }

        public int LineThickness { get; set; } = 2;

        /// <summary>
        /// No initializer, so it starts at DashStyle.Solid, the enum's zero value.
        /// </summary>
        public DashStyle LineStyle { get; set; } 

        public SeriesType SeriesType { get; set; } = SeriesType.Field;

        public double ConstantValue { get; set; }

        public Series()
        {
            Name = Properties.Resources.DefaultSeriesName;
        }

        /// <summary>
        /// Returns Name, so string conversion shows the series name, which the constructor sets to
        /// a resource text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
