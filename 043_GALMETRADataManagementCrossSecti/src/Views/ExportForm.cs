#region using

using System.Windows.Forms;

using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Infrastructure.Library;

#endregion using

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Cross section export view.
    /// </summary>
    public partial class ExportForm : Form
    {
        #region Fields

        /// <summary>
        /// Template folder
        /// </summary>
        private static string TemplateFolder = "PPT Cross Sections";

        #endregion Fields

        #region constructor

        /// <summary>
        /// Initializes a new instance of the ExportForm class.
        /// </summary>
        /// <param name="printer">Printer used for export functionality</param>
        /// <param name="activeCrossSection">Selected cross section that we should focus on by default, if any.</param>
        /// <param name="interpretationType">Type of interpretation.</param>
        public ExportForm(IPrintPreview printer, ICrossSection activeCrossSection, InterpretationType interpretationType)
        {
            InitializeComponent();

            // print to template
            exportControl.Printer = printer;
            // Hides the layout choice, since output goes to a presentation template.
            exportControl.ShowLayout = false;

            // Templates are read from a subfolder of the shared office templates folder.
            exportControl.TemplateSourceFolder = System.IO.Path.Combine(FilesAndFolders.OfficeTemplatesFolderPath, TemplateFolder);

            // set appropriate settings
            exportControl.Settings = new CrossSectionExportSettings()
            {
                InterpretationType = interpretationType
            };

            // The settings control takes the active cross section so single exports and the
            // default selection use it.
            exportControl.AddExportControl(new CrossSectionExportSettingsControl(activeCrossSection));
        }

        #endregion constructor
    }
}
