/*
 * Builds a draft e-mail as MIME text and opens it in the user's mail program. LaunchMail passes no
 * sender on to LaunchEMLMail. LaunchEMLMail writes the text from CreateEML to a uniquely named
 * file in the temporary folder, starts that file and returns its path. If the start fails, a
 * SendEmailException is thrown that names the file, which has already been written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace GALMETRA.Mail
{
    /// <summary>
    /// Opens a new message in the user's e-mail program: the message is written as an unsent
    /// .eml file (HTML body, optional attachment) in the temporary folder and opened, so the user
    /// reviews and sends it.
    /// </summary>
    public static class Mail
    {
        public static string LaunchMail(string to, string subject, string htmlBody, string attachmentPath)
        {
            return LaunchEMLMail(null, to, subject, htmlBody, attachmentPath);
        }

        public static string LaunchEMLMail(string from, string to, string subject, string htmlBody, string attachmentPath)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call writes a new file
            // and never overwrites an earlier draft.
            string emlPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
            // ASCII is enough for the subject, body and attachment, because CreateEML
            // base64-encodes all three.
            File.WriteAllText(emlPath, CreateEML(from, to, subject, htmlBody, attachmentPath), Encoding.ASCII);
            try
            {
                Process.Start(emlPath);
            }
            catch (Exception ex)
            {
                // The message includes the path because the file stays on disk even when no
                // program could be started for it.
                throw new SendEmailException("The e-mail program could not be opened for " + emlPath + ".", ex);
            }
            return emlPath;
        }

        /// <summary>
        /// The MIME text of an unsent message (X-Unsent: 1 makes mail programs open it as a draft).
        /// </summary>
        public static string CreateEML(string from, string to, string subject, string htmlBody, string attachmentPath)
        {
            // Base64 output never contains '-' or '_', so no encoded body or attachment line can
            // match this delimiter. The GUID keeps each message's boundary distinct.
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            var sb = new StringBuilder();
            sb.Append("X-Unsent: 1\r\n");
            if (!string.IsNullOrEmpty(from))
                sb.Append("From: ").Append(from).Append("\r\n");
            sb.Append("To: ").Append(to ?? "").Append("\r\n");
            // The subject is an RFC 2047 encoded word, so any characters fit in the ASCII file.
            // For example, "Ä" becomes UTF-8 bytes C3 84, giving "=?utf-8?B?w4Q=?=".
            sb.Append("Subject: =?utf-8?B?").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(subject ?? ""))).Append("?=\r\n");
            sb.Append("MIME-Version: 1.0\r\n");
            // The empty line after this header ends the header block; the parts follow.
            sb.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");

            sb.Append("--").Append(boundary).Append("\r\n");
            sb.Append("Content-Type: text/html; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n");
            // InsertLineBreaks wraps the base64 text every 76 characters, which keeps lines within
            // mail line limits.
            sb.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(htmlBody ?? ""), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");

            // If the attachment path is empty or the file does not exist, the attachment is
            // skipped without error and the message carries only the HTML part.
            if (!string.IsNullOrEmpty(attachmentPath) && File.Exists(attachmentPath))
            {
                string name = Path.GetFileName(attachmentPath);
                sb.Append("--").Append(boundary).Append("\r\n");
                sb.Append("Content-Type: application/octet-stream; name=\"").Append(name).Append("\"\r\n");
                sb.Append("Content-Transfer-Encoding: base64\r\n");
                sb.Append("Content-Disposition: attachment; filename=\"").Append(name).Append("\"\r\n\r\n");
                byte[] data;
                // FileShare.ReadWrite allows reading a file that another process still has open
                // for writing.
                using (var stream = new FileStream(attachmentPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    data = copy.ToArray();
                }
                sb.Append(Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
            }
            // The boundary with a trailing "--" closes the multipart body.
            sb.Append("--").Append(boundary).Append("--\r\n");
            return sb.ToString();
        }
    }
}
