/*
 * Prepares a shared in-memory log and decides which settings file governs the component.
 * InitializeLogging replaces the static Log buffer and looks next to the calling assembly for a
 * file with its name plus ".config". It records that path, or the word "defaults" when no such
 * file exists, in m_config_file_name. Only when the file exists is it loaded as XML, and the
 * MethodConfig attribute of its root is joined to the temporary folder path into
 * m_config_file_ref.
 */
using System.Text;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.QualityAC.Io
{
    [ComVisible(false)]
    public class TLoggingManager
    {
        public static StringBuilder Log { get; set; } = new StringBuilder();

        public static void InitializeLogging()
        {
            Log = new StringBuilder();

            bool isDefaultConfig = true;
            string logConfigFile = "";
            // GetCallingAssembly picks the assembly whose method called InitializeLogging, so the
            // file found depends on the caller: a caller at dir\Foo.dll is checked against
            // dir\Foo.dll.config.
            Assembly executingAssemblyName = Assembly.GetCallingAssembly();

            if (null != executingAssemblyName)
            {
                string dirName = Path.GetDirectoryName(executingAssemblyName.Location);
                string fileName = Path.GetFileName(executingAssemblyName.Location);
                logConfigFile = Path.Combine(dirName, fileName + ".config");
                if (File.Exists(logConfigFile))
                {
                    isDefaultConfig = false;
                }
            }

            if (true == isDefaultConfig)
            {
                Log.AppendLine("\r\n \r\n******** Quality AC Startup ********\r\n \r\n");
                logConfigFile = "defaults";
            }


            Log.AppendLine("InitializeLogging: configured, using settings as defined by " + logConfigFile);

            m_config_file_name = logConfigFile;

            if (true == isDefaultConfig)
            {
                return;
            }

            XmlDocument config_xml = new XmlDocument();
            config_xml.Load(m_config_file_name);

            string temp_file_name = config_xml.DocumentElement.GetAttribute("MethodConfig");
            string temp_file_ref = FilesAndFolders.TemporaryFolderPath + "\\" + temp_file_name;

            m_config_file_ref = temp_file_ref;
        }


        private TLoggingManager()
        {
        }

        public static string m_config_file_name = "";
        public static string m_config_file_ref = "";
    }
}
