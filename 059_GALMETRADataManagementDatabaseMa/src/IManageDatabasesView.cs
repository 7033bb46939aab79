/*
 * Declares what the presenter needs from its view: connection details, the selected database, the
 * folder-deletion option and folder list, a place to put the project table, and calls that show a
 * start or finish message and refresh the data sources.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Module;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.DatabaseManager.Properties;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.DatabaseManager
{
    /// <summary>
    /// The interface for the presneter to interact with the view
    /// </summary>
    public interface IManageDatabasesView
    {
        List<string> FoldersToDelete { get; set; }
        string Server { get; }
        string Database { get; set; }
        /// <summary>
        /// Set-only; the presenter passes null when the query returns no table or a table with no
        /// rows.
        /// </summary>
        DataTable Projects { set; }
        bool DeleteProjectFolder { get; }
        string UserName { get; }
        string Password { get; }
        void StartOperation(string operationMessage);
        void StopOperation(string operationMessage);
        void RefreshDataSources();
    }
}
