using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;

namespace GALMETRA.DataManagement.Infrastructure.Library.Utility
{
    /// <summary>
    /// An outside program the user added to the tool strip (Program Settings > External Programs):
    /// its name, executable, arguments and whether it runs elevated or is shown at all. The list is
    /// kept as JSON in the user's application folder, in the order the user gave it.
    /// </summary>
    public class ExternalProgram
    {
        public const string DefaultProgramName = "New Program";
        private const string ExternalProgramsFile = "ExternalPrograms.json";

        public string Name { get; set; } = DefaultProgramName;
        public string Path { get; set; } = string.Empty;
        public string Args { get; set; } = string.Empty;
        public bool RequiresElevation { get; set; }
        public bool Enabled { get; set; } = true;

        private static string ExternalProgramsFilePath
        {
            get { return System.IO.Path.Combine(FilesAndFolders.UserApplicationFolder, ExternalProgramsFile); }
        }

        /// <summary>
        /// The icon of the executable as an image; null when the file has none or cannot be read.
        /// </summary>
        public Image GetApplicationIcon()
        {
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(Path))
                {
                    return icon?.ToBitmap();
                }
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                return null;
            }
        }

        public static List<ExternalProgram> GetSavedPrograms()
        {
            string file = ExternalProgramsFilePath;
            if (!File.Exists(file))
            {
                return new List<ExternalProgram>();
            }
            return JsonConvert.DeserializeObject<List<ExternalProgram>>(File.ReadAllText(file)) ?? new List<ExternalProgram>();
        }

        public static void SaveList(List<ExternalProgram> programs)
        {
            File.WriteAllText(ExternalProgramsFilePath, JsonConvert.SerializeObject(programs ?? new List<ExternalProgram>(), Formatting.Indented));
        }
    }
}
