using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Interface used to export the database which will then be used as a tempalte for a new
    /// Groundwater Project.
    /// </summary>
    public interface IDatabaseExporter
    {
        /// <summary>
        /// templateVersion is recorded with the template that is written; moduleIds picks the module data rows kept.
        /// </summary>
        void SaveDatabaseAsTemplate(string filePath, List<Table> dataTables, List<int> moduleIds, int templateVersion);
    }
}
