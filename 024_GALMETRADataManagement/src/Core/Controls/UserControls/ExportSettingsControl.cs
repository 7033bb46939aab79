using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Reporting;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    /// <summary>
    /// Base of a view's own export choices (which plots or cross sections go out), shown under a
    /// title by ExportControl.AddExportControl; ApplySettings copies them into the view's
    /// ExportSettings before export.
    /// </summary>
    public class ExportSettingsControl : UserControl
    {
        private readonly Label labelTitle;

        public ExportSettingsControl()
        {
            labelTitle = new Label
            {
                BackColor = Color.FromArgb(224, 224, 224),
                Dock = DockStyle.Top,
                Height = 27,
                TextAlign = ContentAlignment.MiddleLeft,
                Name = "labelTitle"
            };
            Controls.Add(labelTitle);
        }

        /// <summary>
        /// Gets or sets the heading shown above the choices.
        /// </summary>
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        /// <summary>
        /// Gets whether one image only is exported: the output path is then a file, not a folder.
        /// </summary>
        public virtual bool SingleImage => false;

        /// <summary>
        /// Gets the name offered for that single image.
        /// </summary>
        public virtual string SingleImageName => null;

        /// <summary>
        /// Gets the export control this control was added to.
        /// </summary>
        public ExportControl ExportParent { get; internal set; }

        /// <summary>
        /// Copies the choices into the export settings.
        /// </summary>
        public virtual void ApplySettings(ExportSettings settings)
        {
        }
    }
}
