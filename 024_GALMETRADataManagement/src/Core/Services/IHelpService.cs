/*
 * Extends the help provider with message boxes tied to a help topic that return a DialogResult,
 * one of them with an owner form, plus emailing the log file.
 */
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IHelpService : IHelpProvider
    {
        DialogResult ShowYesNoMessageWithHelp(string message, string helpTopic);
        DialogResult ShowYesNoCancelMessageWithHelp(string message, string helpTopic);
        DialogResult ShowInformationWithHelp(string message, string helpTopic);
        DialogResult ShowErrorWithHelp(string message, string helpTopic);
        DialogResult ShowErrorWithHelp(Form form, string message, string helpTopic);
        void SendLogFileByEMail(string emailAddress);
    }
}
