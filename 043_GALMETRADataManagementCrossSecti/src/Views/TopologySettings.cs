using System.ComponentModel;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Definiton of topology setting, used for property grid.
    /// </summary>
    public class TopologySettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether to show topology view or not.
        /// </summary>
        [Category("\tGeneral")]
        [DisplayName("Show")]
        [Description("Whether or not to show a topological view of the cross section and it's insections and stations.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Show { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to show active line or not.
        /// </summary>
        [Category("Active cross section")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowActiveLine { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to display any labels on active line or not.
        /// </summary>
        [Category("Active cross section")]
        [DisplayName("Show labels")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowActiveLineLabel { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether to show intersecting cross sections or not.
        /// </summary>
        [Category("Intersecting cross sections")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowIntersectingLines { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to display labels on intersect lines or not.
        /// </summary>
        [Category("Intersecting cross sections")]
        [DisplayName("Show labels")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowIntersectingLineLabels { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to display stations or not.
        /// </summary>
        [Category("Stations")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowStations { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to display station labels or not.
        /// </summary>
        [Category("Stations")]
        [DisplayName("Show labels")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowStationLabels { get; set; } = true;
    }
}
