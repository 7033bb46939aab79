/*
 * Program-wide settings contract covering interface preferences, the default project, data source
 * and server choices, usage reporting and database options. It also has a dialog to show the
 * settings and start and stop hooks that take an operation message.
 */
using System.Collections.Generic;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core
{
    public interface IProgramSettings
    {
        bool UseOnlineHelp { get; set; }
        bool ShowStartPageOnStartUp { get; set; }
        bool HideStartPageOnProjectOpen { get; set; }
        string DefaultProjectPath { get; set; }
        string DefaultDataSourceType { get; set; }
        string DefaultServer { get; set; }
        string TemplatesPath { get; set; }
        int HistoryListLength { get; set; }
        bool ShowTemplateManagerAutoSaveWarningMessage { get; set; }
        bool SendAnonymousUsage { get; set; }
        bool ServerDefaultsVisible { get; set; }
        System.Windows.Forms.DialogResult ShowDialog();
        void StartOperation(string operationMessage);
        void StopOperation(string operationMessage);
        /// <summary>
        /// This property is write-only, so callers can supply the server list but cannot read it
        /// back through this interface.
        /// </summary>
        List<string> ServerList { set; }

        //database settings
        string RowsToLoad { get; set; }
        int QueryTimeout { get; set; }
        LoggingLevel LoggingLevel { get; set; }


    }
}
