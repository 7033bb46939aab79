/*
 * Publishing form members for progress, status, visibility, control enabling and the station list,
 * plus calls to show an exception as information and to confirm with a link and close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    public interface IFormPublishEDDInterface
    {
        int Progress { get; set; }
        string Status { get; set; }
        bool ProgressVisible { get; set; }
        bool ControlsEnabled { get; set; }
        void ShowInformationMessage(Exception ex);
        void ConfirmAndClose(string link);
        List<IStation> StationList { get; set; }
    }

}
