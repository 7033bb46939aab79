#region using

using System;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;

#endregion using

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// A gui control for setting the export options for the cross section viewer
    /// </summary>
    public partial class CrossSectionExportSettingsControl : ExportSettingsControl
    {
        #region Fields

        /// <summary>
        /// The current active cross section.
        /// </summary>
        private ICrossSection m_activeCrossSection;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CrossSectionExportSettingsControl class.
        /// </summary>
        /// <param name="activeCrossSection">The current active cross section.</param>
        public CrossSectionExportSettingsControl(ICrossSection activeCrossSection)
        {
            InitializeComponent();
            m_activeCrossSection = activeCrossSection;
            // Title is set after InitializeComponent so the designer-generated setup does not
            // overwrite it.
            Title = Properties.Resources.CrossSections;
        }

        #endregion Constructor

        #region properties

        /// <summary>
        /// Gets a value indicating whether if we restrict the export to just the active cross section.
        /// </summary>
        public override bool SingleImage
        {
            get
            {
                // True whenever the current cross section radio button is checked, which the Load
                // handler forces on, so a single image is the default.
                return radioButtonCurrentCrossSection.Checked;
            }
        }

        /// <summary>
        /// Gets the name of the active cross section.
        /// </summary>
        public override string SingleImageName
        {
            get
            {
                // Reads the name from the cross section given to the constructor, so a null active
                // cross section would make this getter throw.
                return m_activeCrossSection.Name;
            }
        }

        #endregion properties

        #region Methods

        /// <summary>
        /// Copies the properties of this control to the given export settings
        /// </summary>
        /// <param name="exportSettings">The export settings to fill</param>
        public override void ApplySettings(ExportSettings exportSettings)
        {
            CrossSectionExportSettings crossSectionExportSettings = exportSettings as CrossSectionExportSettings;
            if (crossSectionExportSettings == null)
            {
                // Settings of any other type are left untouched; only a CrossSectionExportSettings
                // instance is filled.
                return;
            }

            crossSectionExportSettings.UseCurrentViewSettings = checkBoxUseCurrentZoom.Checked;
            crossSectionExportSettings.UseActiveCrossSection = radioButtonCurrentCrossSection.Checked;
            // The checkbox asks for a fixed value, so automatic exaggeration is its inverse:
            // unchecked means automatic.
            crossSectionExportSettings.AutoExaggeration = !checkBoxSpecifyExaggeration.Checked;
            // Copied even when automatic exaggeration is on; the entry is limited to 1 to 50 and
            // starts at 1.
            crossSectionExportSettings.Exaggeration = entryExaggeration.ValueAsDouble;

            // The list is cleared first so repeated calls replace the previous selection rather
            // than append to it.
            crossSectionExportSettings.CrossSections.Clear();
            if (radioButtonMultipleCrossSections.Checked)
            {
                // Only checked items are exported; if nothing is checked the list stays empty.
                foreach (var item in listBoxCrossSections.CheckedItems)
                {
                    crossSectionExportSettings.CrossSections.Add(item as ICrossSection);
                }
            }
            else
            {
                // With the single option the list always holds exactly the active cross section.
                crossSectionExportSettings.CrossSections.Add(m_activeCrossSection);
            }
        }

        /// <summary>
        /// Validates if the current settings are correct for doing an export operation
        /// </summary>
        private void ValidateSettings()
        {
        }

        #endregion Methods

        #region Event Handling

        /// <summary>
        /// Handles the Load event of the CrossSectionExportSettingsControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CrossSectionExportSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (var crossSection in ModuleServices.CrossSections.GetCrossSections())
                {
                    // Every cross section starts checked, so switching to multiple export selects
                    // all of them by default.
                    listBoxCrossSections.Items.Add(crossSection, true);
                }

                // force a selection of active cross section
                radioButtonCurrentCrossSection.Checked = true;

                // Checking the radio button above raises its CheckedChanged handler, which sets
                // the dependent controls before validation runs.
                ValidateSettings();
            }
            catch (Exception exception)
            {
                exception.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the RadioButtonCurrentCrossSection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void RadioButtonCurrentCrossSection_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The zoom option applies only to the active cross section, and the list only to
                // multiple export.
                checkBoxUseCurrentZoom.Enabled = radioButtonCurrentCrossSection.Checked;
                listBoxCrossSections.Enabled = radioButtonMultipleCrossSections.Checked;
                // The file type choice is hidden for multiple export, and the output path is reset
                // so a path chosen for one mode is not reused in the other.
                ExportParent.ShowFileTypeOption = !radioButtonMultipleCrossSections.Checked;
                ExportParent.OutputPath = string.Empty;

                ValidateSettings();
            }
            catch (Exception exception)
            {
                exception.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the CheckBoxSpecifyExaggeration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CheckBoxSpecifyExaggeration_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The exaggeration entry is editable only while a fixed exaggeration is requested.
                entryExaggeration.Enabled = checkBoxSpecifyExaggeration.Checked;
            }
            catch (Exception exception)
            {
                exception.LogAndShowErrorMessage();
            }
        }
        #endregion Event Handling
    }
}
