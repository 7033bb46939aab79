/*
 * A static front end that passes user messages to one shared IMessaging implementation. The
 * implementation is set with SettingMessaging, and every method throws InvalidOperationException
 * until it has been set.
 */
using System;

namespace GALMETRA.DataManagement.Internal
{
    public class Messaging
    {
        /// <summary>
        /// A single static instance. The last SettingMessaging call wins, and setting null brings
        /// back the throwing behaviour.
        /// </summary>
        private static IMessaging m_messaging;

        public static void SettingMessaging(IMessaging messaging)
        {
            m_messaging = messaging;
        }

        public static void LogAndShowErrorMessage(Exception ex)
        {
            if (m_messaging == null)
                throw new InvalidOperationException(
                    "The messaging implementation has not been set. For default behaviour, use SetMessaging(new WindowsMessaging());");

            // Both logging the exception and showing it are left to the implementation.
            m_messaging.LogAndShowErrorMessage(ex);
        }


        public static void ShowInformationMessage(string message)
        {
            if (m_messaging == null)
                throw new InvalidOperationException(
                    "The messaging implementation has not been set. For default behaviour, use SetMessaging(new WindowsMessaging());");

            m_messaging?.ShowInformationMessage(message);
        }

        public static void ShowErrorMessage(string message)
        {
            if (m_messaging == null)
                throw new InvalidOperationException(
                    "The messaging implementation has not been set. For default behaviour, use SetMessaging(new WindowsMessaging());");

            m_messaging.ShowErrorMessage(message);
        }
    }
}
