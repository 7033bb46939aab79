/*
 * Extends the shared files-and-folders constants with the name of the plot-template subfolder. It
 * also gives that subfolder's full path, built by joining the name onto the export service's
 * Office templates folder path.
 */
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.PlotModule.Constants
{
    public class FilesAndFolders: GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders
    {
        public static string PPTPlotTemplatesFolder
        {
            get { return "PPT Plots"; }
        }

        public static string PPTPlotTemplateFolderPath
        {
            // Evaluated on every read rather than cached, so it reflects the export service's
            // folder path at the time of the call.
            get { return Path.Combine(GALMETRA.DataManagement.Core.Services.CoreServices.Export.OfficeTemplatesFolderPath, PPTPlotTemplatesFolder); }
        }
    }
}
