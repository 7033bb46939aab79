#region using

using System.Collections.Generic;

using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Reporting;

#endregion using

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Settings used for cross sections export.
    /// </summary>
    public class CrossSectionExportSettings : ExportSettings
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to use the current view settings.
        /// </summary>
        public bool UseCurrentViewSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the active cross section or not.
        /// </summary>
        public bool UseActiveCrossSection { get; set; } = true;

        /// <summary>
        /// Gets the cross sections to print.
        /// </summary>
        public List<ICrossSection> CrossSections { get; private set; } = new List<ICrossSection>();

        /// <summary>
        /// Gets or sets the type of the interpretation.
        /// </summary>
        public InterpretationType InterpretationType { get; set; } = InterpretationType.Model;

        /// <summary>
        /// Gets or sets the exaggeration to use.
        /// </summary>
        public double Exaggeration { get; set; } = 1.0d;

        /// <summary>
        /// Gets or sets a value indicating whether the excageration is automatic.
        /// </summary>
        /// <value><c>true</c> if [use automatic exageration]; otherwise, <c>false</c>.</value>
        public bool AutoExaggeration { get; set; } = true;

#endregion Properties
    }
}
