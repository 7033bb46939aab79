/*
 * Holds the choices for creating a project, the kind of object IDataAccess.CreateProject receives
 * as INewProjectSettings. The constructor gives the strings, the sample-name list and the unit map
 * empty values, so callers can add to them at once. CoordinateSystem and UnitIds are not set and
 * start null.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.DomainModel.Entities
{
    public class NewProjectSettings : INewProjectSettings
    {
        public ICoordinateSystem CoordinateSystem { get; set; }
        public IUnitItem ProjectionUnit { get; set; }
        public string SoilSpecificationName { get; set; }
        public string TemplatePath { get; set; }
        public ITemplate MergedTemplate { get; set; }
        public bool CopyExistingStations { get; set; }
        public IConnectionSettings ImportSource { get; set; }
        public List<string> SampleNameFields { get; set; }
        public bool IgnoreEmptySampleNames { get; set; }
        /// <summary>
        /// The setter is private, so callers fill this one dictionary instead of replacing it; it
        /// starts empty.
        /// </summary>
        public Dictionary<int, string> PHREEQCDatabasePaths { get; private set; } = new Dictionary<int, string>();
        public Dictionary<string, int> UnitIds { get; set; }

        // units that might be user defined (no FK constraints)
        public Dictionary<string, IUnitItem> UnitsToBeAdded { get; set; }


        public NewProjectSettings()
        {
            ProjectionUnit = null;
            SoilSpecificationName = string.Empty;
            TemplatePath = string.Empty;
            MergedTemplate = null;
            CopyExistingStations = false;
            ImportSource = null;
            SampleNameFields = new List<string>();
            UnitsToBeAdded = new Dictionary<string, IUnitItem>();
        }
    }
}
