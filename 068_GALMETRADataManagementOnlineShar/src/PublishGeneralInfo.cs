/*
 * Writes a small text file holding the license serial number and the current UTC date and time.
 * The file goes into a given folder and is named after the user log id plus ".txt", and its path
 * is kept for later lookup.
 */
using System;
using System.IO;
using System.Text;

using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.OnlineSharing
{
    class PublishGeneralInfo
    {
        private string m_fileName;

        public void Export(string folder, string idUserLog)
        {
            var ser = Licensing.Instance.GetSerialNumber();
            var dt = DateTime.UtcNow;
            m_fileName = ConstructOutputFileName(folder, idUserLog);
            var sb = new StringBuilder();
            sb.AppendFormat("S/N           : {0}\r\n", ser);
            // The short date and time strings follow the current culture, so their format varies
            // by machine.
            sb.AppendFormat("Date/Time(UTC): {0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
            File.WriteAllText(m_fileName, sb.ToString());
        }

        /// <summary>
        /// Null until Export has run; after that, the path of the most recent file written.
        /// </summary>
        public string UploadLogFile => m_fileName;

        private string ConstructOutputFileName(string folder, string id)
        {
            return Path.Combine(folder, id) + ".txt";
        }
    }
}
