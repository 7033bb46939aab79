using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Internal;
using Messaging = GALMETRA.Common.Messaging;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Messaging system to use with the Data Library.
    /// </summary>
    internal class DataProviderMessaging : IMessaging
    {
        /// <summary>
        /// Logs and shows an error message.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void LogAndShowErrorMessage(Exception ex)
        {
            // Adapter for the data library's IMessaging. Each call goes straight to the shared
            // Messaging UI helpers, so it shows dialogs and should be called on the UI thread.
            Messaging.LogAndShowErrorMessage(ex);
        }

        /// <summary>
        /// Shows the error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ShowErrorMessage(string message)
        {
            Messaging.ShowErrorMessage(message);
        }

        /// <summary>
        /// Shows an information message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ShowInformationMessage(string message)
        {
            Messaging.ShowInformationMessage(message);
        }
    }
}
