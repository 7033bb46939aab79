using System;

namespace GALMETRA.Mail
{
    /// <summary>
    /// Thrown when a message could not be handed to the e-mail program.
    /// </summary>
    public class SendEmailException : Exception
    {
        public SendEmailException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
