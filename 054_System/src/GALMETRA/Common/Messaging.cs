using System;
using System.Windows.Forms;

namespace GALMETRA.Common
{
    /// <summary>
    /// The product's message boxes. Errors shown from exceptions are written to the
    /// <see cref="Logger"/> first. A Help button, when asked for, raises HelpRequested on the
    /// active form, where the help service hooks its topic.
    /// </summary>
    public static class Messaging
    {
        /// <summary>
        /// Gets the title of every message box: the product name of the running program.
        /// </summary>
        public static string Caption
        {
            get { return Application.ProductName; }
        }

        #region Errors

        /// <summary>
        /// Logs the exception and shows its message as an error.
        /// </summary>
        public static void LogAndShowErrorMessage(this Exception ex)
        {
            Logger.LogException(ex);
            ShowErrorMessage(ex);
        }

        /// <summary>
        /// Logs the exception with the message and shows the message as an error.
        /// </summary>
        public static void LogAndShowErrorMessage(this Exception ex, string message)
        {
            Logger.LogException(ex, message);
            ShowErrorMessage(ex, message);
        }

        /// <summary>
        /// Logs the exception and shows its message as an error owned by the given window.
        /// </summary>
        public static void LogAndShowErrorMessage(IWin32Window owner, Exception ex)
        {
            Logger.LogException(ex);
            Show(owner, ErrorText(ex, null), MessageBoxButtons.OK, MessageBoxIcon.Error, false);
        }

        public static DialogResult ShowErrorMessage(string message)
        {
            return ShowErrorMessage(null, message);
        }

        public static DialogResult ShowErrorMessage(Exception ex)
        {
            return ShowErrorMessage(ex, null);
        }

        /// <summary>
        /// Shows the message as an error, followed by the exception's message when it adds
        /// something. Either may be null.
        /// </summary>
        public static DialogResult ShowErrorMessage(Exception ex, string message, bool showHelpButton = false)
        {
            return Show(null, ErrorText(ex, message), MessageBoxButtons.OK, MessageBoxIcon.Error, showHelpButton);
        }

        #endregion

        #region Information, warning and questions

        public static DialogResult ShowInformationMessage(string message, bool showHelpButton = false)
        {
            return Show(null, message, MessageBoxButtons.OK, MessageBoxIcon.Information, showHelpButton);
        }

        /// <summary>
        /// Shows the message as information and logs the exception that led to it.
        /// </summary>
        public static DialogResult ShowInformationMessage(string message, Exception ex)
        {
            if (ex != null)
                Logger.LogException(ex, message);
            return ShowInformationMessage(message);
        }

        public static DialogResult ShowWarningMessage(string message, bool showHelpButton = false)
        {
            return Show(null, message, MessageBoxButtons.OK, MessageBoxIcon.Warning, showHelpButton);
        }

        public static DialogResult ShowYesNoMessage(string message, bool showHelpButton = false)
        {
            return Show(null, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, showHelpButton);
        }

        /// <summary>
        /// Asks Yes/No/Cancel; with showCancel false only Yes and No are offered.
        /// </summary>
        public static DialogResult ShowYesNoCancelMessage(string message, bool showHelpButton = false, bool showCancel = true)
        {
            return Show(null, message, showCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Question, showHelpButton);
        }

        public static DialogResult ShowOkCancelMessage(string message, bool showHelpButton = false)
        {
            return Show(null, message, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, showHelpButton);
        }

        /// <summary>
        /// Shows the message in a <see cref="CustomMessageBox"/> whose link (or e-mail button)
        /// opens <paramref name="link"/> as <paramref name="linkType"/> says.
        /// </summary>
        public static void ShowLinkInfoMessageBox(string message, string link, string emailText, CustomMessageBox.LinkType linkType, string title, IWin32Window owner = null)
        {
            using (var box = new CustomMessageBox(message, link ?? string.Empty, emailText ?? string.Empty, linkType, title))
            {
                box.ShowDialog(owner);
            }
        }

        #endregion

        private static string ErrorText(Exception ex, string message)
        {
            if (ex == null)
                return message ?? string.Empty;
            if (string.IsNullOrWhiteSpace(message))
                return ex.Message;
            if (message.Contains(ex.Message))
                return message;
            return message + Environment.NewLine + Environment.NewLine + ex.Message;
        }

        private static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, bool showHelpButton)
        {
            // Only the owner-less overload offers the Help button.
            if (owner == null)
                return MessageBox.Show(text, Caption, buttons, icon, MessageBoxDefaultButton.Button1, 0, showHelpButton);
            return MessageBox.Show(owner, text, Caption, buttons, icon);
        }
    }
}
