using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A class used to hold the information about a parameter use in the plot
    /// </summary>
    public class PlotParameter
    {
        /// <summary>
        /// Gets or sets the used axis
        /// </summary>
        public string Axis { get; set; }

        /// <summary>
        /// Gets or sets the parameter name
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the parameter label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets the list of parameters used when monitoring parameters
        /// </summary>
        [JsonIgnore]
        public List<IParameter> Parameters { get; set; }
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotParameter"/> class.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public PlotParameter(string axis)
        {
            // The axis is the only required value; parameter name and label stay null until set.
            Axis = axis;
            // Parameters is marked JsonIgnore, so after deserialization this list holds whatever
            // the constructor set, not saved data.
            Parameters = new List<IParameter>();
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null or empty list gives "Empty" so the display string is never blank.
            if(Parameters == null || Parameters.Count == 0)
            {
                return "Empty"; 
            }

            // Joins internal names, for example two parameters named Ca and Mg give "Ca+Mg".
            return string.Join("+", Parameters.Select(x => x.InternalName).ToArray());
        }

        #endregion
    }
}
