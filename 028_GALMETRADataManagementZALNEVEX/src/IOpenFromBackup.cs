/*
 * Declares what a presenter can read from and set on the open-from-backup dialog: the project name
 * and file, data source type, server, database and backup file, some with their labels, plus the
 * dialog result, the dialog as a Form, and a start and a stop call that each take a message.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    /// <summary>
    /// The open-from-backup dialog, as its presenter sees it.
    /// </summary>
    public interface IOpenFromBackup
    {
        Form Form { get; }

        string ProjectName { get; }

        string ProjectNameLabel { get; }

        string ProjectFile { get; set; }

        string ProjectFileLabel { get; }

        DialogResult DialogResult { get; set; }

        string DataSourceType { get; }

        string ServerName { get; }

        string DatabaseName { get; }

        string BackupFile { get; }

        string BackupFileLabel { get; }

        void StartOperation(string operationMessage);

        void StopOperation(string operationMessage);
    }
}
