using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.PlotModule
{

    /// <summary>
    /// A class that represents the datasettings for the plot
    /// </summary>
    public class PlotDataSettings: IPlotDataSettings
    {
        /// <summary>
        /// The id of the sampleset to plot
        /// </summary>
        public int SampleSetId { get; set; }

        /// <summary>
        /// The id of the stationgroup to plot
        /// </summary>
        public int StationGroupId { get; set; }

        /// <summary>
        /// The id of the stationto plot
        /// </summary>
        public int StationId { get; set; }

        /// <summary>
        /// The id of the sample to plot
        /// </summary>
        public int SampleId { get; set; }

        /// <summary>
        /// The id of the symbolset to use
        /// </summary>
        public int SymbolId { get; set; }

        /// <summary>
        /// The id of the query to use
        /// </summary>
        public int QueryId { get; set; }

        /// <summary>
        /// Gets or sets the data source
        /// </summary>
        public PlotDataSource DataSource { get; set; }

        /// <summary>
        /// Gets the parameters for this plot
        /// </summary>
        public BindingList<PlotParameter> Parameters { get; set; }

        /// <summary>
        /// Gets and sets the parameters that are supplementary to the major 
        /// </summary>
        public List<IParameter> SupplementaryParameters { get; set; } = new List<IParameter>();

        /// <summary>
        /// Gets and sets the parameters used for labels
        /// </summary>
        public List<IParameter> LabelParameters { get; set; } = new List<IParameter>();

        /// <summary>
        /// Gets and sets the grouping settings
        /// </summary>
        public GroupingSettings GroupingSettings { get; set; }

        /// <summary>
        /// Gets and sets the data that is to be plotted via direct injection
        /// </summary>
        public DataTablePlotSource DirectInjectionData { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotDataSettings"/> class.
        /// </summary>
        public PlotDataSettings()
        {
            // The default source is the active sample set, so a fresh settings object plots that
            // without any id being set.
            DataSource = PlotDataSource.ActiveSampleSet;
            Parameters = new BindingList<PlotParameter>();
            // Every id starts at -1 so an unset selection can be told apart from a real id;
            // consumers must treat -1 as no selection.
            SampleSetId = -1;
            StationGroupId = -1;
            StationId = -1;
            SampleId = -1;
            SymbolId = -1;
            QueryId = -1;
            // GroupingSettings is created here so callers never need a null check on a fresh
            // instance.
            GroupingSettings = new GroupingSettings();
        }

        #endregion

        /// <summary>
        /// Serializes the settings object
        /// </summary>
        /// <returns>A json string of the serialized settings</returns>
        public string Serialize()
        {
            // Everything public is written, including the supplementary and label parameter lists
            // and the direct injection data, so those types must serialize with Json.NET.
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Desirializes a json string to a settings objet
        /// </summary>
        /// <param name="json">The json to desirialize.</param>
        /// <returns>A the deserialized PlotSetting objeCt</returns>
        public static PlotDataSettings Deserialize(string json)
        {
            // Json.NET runs the constructor first, so values missing from older JSON keep the -1
            // ids and the ActiveSampleSet default; a null or empty string gives back null rather
            // than an instance.
            return JsonConvert.DeserializeObject<PlotDataSettings>(json);
        }
    }
}
