/*
 * Declares the settings a new project is built from as read-write properties, so one object
 * carries them from the wizard to project creation; the lists and dictionaries are reference
 * types, so anyone holding the object sees later changes to their contents.
 */
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement
{
    /// <summary>
    /// What a product's new-project wizard hands to project creation (DomainModel.Entities.NewProjectSettings).
    /// </summary>
    public interface INewProjectSettings
    {
        ICoordinateSystem CoordinateSystem { get; set; }
        IUnitItem ProjectionUnit { get; set; }
        string SoilSpecificationName { get; set; }
        string TemplatePath { get; set; }
        ITemplate MergedTemplate { get; set; }
        bool CopyExistingStations { get; set; }
        IConnectionSettings ImportSource { get; set; }
        List<string> SampleNameFields { get; set; }
        bool IgnoreEmptySampleNames { get; set; }
        /// <summary>
        /// Get-only: callers can add or change entries in the implementation's dictionary but
        /// cannot replace it with another one.
        /// </summary>
        Dictionary<int, string> PHREEQCDatabasePaths { get; }
        Dictionary<string, int> UnitIds { get; set; }
        Dictionary<string, IUnitItem> UnitsToBeAdded { get; set; }
    }
}
