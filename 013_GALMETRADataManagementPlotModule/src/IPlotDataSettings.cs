using GALMETRA.DataManagement.Chemistry;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Stores the data settings for a plot
    /// </summary>
    [EditableObject]
    public interface IPlotDataSettings
    {
        /// <summary>
        /// The sample set Id (chemistry database)
        /// </summary>
        [Category("Data")]
        [DisplayName("Sample set Id")]
        [Description("The sample set from which to pull data from")]
        int SampleSetId { get; set; }

        /// <summary>
        /// The station group ID (chemistry database)
        /// </summary>
        [Category("Data")]
        [DisplayName("Station group Id")]
        [Description("The station group from which to pull data from")]
        int StationGroupId { get; set; }

        /// <summary>
        /// The station ID (chemistry)
        /// </summary>
        [Category("Data")]
        [DisplayName("Station Id")]
        [Description("The station from which to pull data from")]
        int StationId { get; set; }

        /// <summary>
        /// The sample ID (chemistry)
        /// </summary>
        [Category("Data")]
        [DisplayName("Sample Id")]
        [Description("The sample from which to pull data from")]
        int SampleId { get; set; }

        /// <summary>
        /// The symbol ID (chemistry)
        /// </summary>
        [Category("Data")]
        [DisplayName("Symbol Id")]
        [Description("The symbol from which to pull data from")]
        int SymbolId { get; set; }

        /// <summary>
        /// The query ID (chemistry)
        /// </summary>
        [Category("Data")]
        [DisplayName("Query Id")]
        [Description("The query from which to pull data from")]
        int QueryId { get; set; }

        /// <summary>
        /// Where the data for the plot will be pulled from
        /// </summary>
        [Category("Data")]
        [DisplayName("Data Source")]
        [Description("The Source of the data for the plot (database, query, or direct data injection)")]
        PlotDataSource DataSource { get; set; }

        /// <summary>
        /// Data that has been directly injected into the plot
        /// </summary>
        [Editor("CheckedProperties", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Data")]
        [DisplayName("Injected Data")]
        [Description("User-supplied data that can be drawn")]
        DataTablePlotSource DirectInjectionData { get; set; }



        /// <summary>
        /// Parameters drawn on the plot; a BindingList so bound editors see additions and removals.
        /// </summary>
        BindingList<PlotParameter> Parameters { get; set; }


        /// <summary>
        /// Controls how rows are split into series, using the SeriesGrouping modes.
        /// </summary>
        GroupingSettings GroupingSettings { get; set; }

        /// <summary>
        /// Extra parameters carried along with the plotted ones without being drawn as data.
        /// </summary>
        List<IParameter> SupplementaryParameters { get; set; }
        /// <summary>
        /// Parameters whose values are used to label points.
        /// </summary>
        List<IParameter> LabelParameters { get; set; }


        /// <summary>
        /// Returns these settings as a string, which can be stored the same way as
        /// IPlot.CustomSettings.
        /// </summary>
        string Serialize();

    }
}
