
namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A class representing the grouping options used for various plots
    /// </summary>
    public class GroupingSettings
    {
        /// <summary>
        /// Gets or sets the type of series grouping.
        /// </summary>
        /// <value>
        /// The type of the grouping.
        /// </value>
        public SeriesGrouping GroupType { get; set; }

        /// <summary>
        /// Gets or sets the number of categories.
        /// </summary>
        /// <value>
        /// The number of categories.
        /// </value>
        public int Categories { get; set; } = 10;

        /// <summary>
        /// Gets or sets the parameter to group by.
        /// </summary>
        /// <value>
        /// The type of the parameter.
        /// </value>
        public int GroupingParameter { get; set; } = -1;

        /// <summary>
        /// Gets or sets a value indicating whether to group a single parameter or multiple parameters.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [single parameter]; otherwise, <c>false</c>.
        /// </value>
        public bool SingleParameter { get; set; } = true;

        /// <summary>
        /// Gets and sets a value to indicate if categories not represented in the data series should be added.
        /// </summary>
        public bool ShowEmptyCategories { get; set; }
        /// <summary>
        /// Gets and sets a value indicating if the values should be aggregated
        /// </summary>
        public bool ValuesAggregated { get; set; }

        /// <summary>
        /// All members are value types, so this copy shares nothing with the source.
        /// </summary>
        public GroupingSettings Clone()
        {
            return new GroupingSettings()
            {
                GroupType = this.GroupType,
                Categories = this.Categories,
                GroupingParameter = this.GroupingParameter,
                SingleParameter = this.SingleParameter,
                ShowEmptyCategories = this.ShowEmptyCategories,
                ValuesAggregated = this.ValuesAggregated
            };
        }
    }
}
