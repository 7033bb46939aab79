/*
 * Shows a modal dialog that gathers the settings for a well profile export, either into a
 * PowerPoint file built from a template or into image files, and passes them to
 * ExportWellProfileViewPresenter. The constructor is private, so callers go through
 * PrintToPowerPoint or PrintToImage, which set m_exportType before ShowDialog raises Load; Load
 * then uses it to show either the template panel or the image path panel. Choosing a station group
 * refills the station list, and choosing a template loads its table mappings and may force
 * whole-group export. OK validates the target, builds WellProfileExportOptions from the controls,
 * runs the export and saves the depth choices that RestoreViewSettings reapplies on the next
 * opening.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.CrossSectionViewer;
using GALMETRA.DataManagement.ExportModule.Views;
using GALMETRA.DataManagement.WellProfileModule.Properties;
using GALMETRA.DataManagement.WellProfileModule.Views.PrintReportToPowePoint;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    using Resources = GALMETRA.DataManagement.WellProfileModule.Properties.Resources;

    public partial class ExportWellProfileView : BaseForm
    {
        /// <summary>
        /// Created in the constructor; it supplies templates, station groups, stations and mapping
        /// rows, and performs the export.
        /// </summary>
        private ExportWellProfileViewPresenter m_presenter;

        /// <summary>
        /// Appended to a typed PowerPoint path that has no extension, and passed to the save dialog
        /// as its extension.
        /// </summary>
        private const string POWER_POINT_EXTENSION = ".pptx";

        /// <summary>
        /// Assigned by the object initializer in the static entry points, so it is set only after
        /// the constructor has run; the constructor must not depend on it, and Load and later
        /// handlers read it.
        /// </summary>
        private ExportType m_exportType;

        /// <summary>
        /// Binds the mapping grid and the unit labels; the template panel, image panel and station
        /// lists are filled later, in Load, once the export type is known.
        /// </summary>
        private ExportWellProfileView(string templatesPath, IBHLPImageCreator imageCreator, IUnitItem baseUnit)
        {
            InitializeComponent();

            // Only ReloadTemplatesDropDown shows this again, when the templates folder yields no
            // files.
            labelWarning.Visible = false;

            m_presenter = new ExportWellProfileViewPresenter(templatesPath, imageCreator);

            // The grid shows the table the presenter exposes here;
            // LoadDataTableMappingsFromTemplate fills it when a template is chosen.
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = m_presenter.DataTableMappings;
            ultraGridDataTableMappings.DataSource = bindingSource;

            // Column 1 is limited to the presenter's station tables through a drop-down that
            // validates entries, and column 0 is disabled so users can only change the mapped
            // table; both indexes depend on the column order of DataTableMappings.
            Infragistics.Win.UltraWinGrid.UltraDropDown dropDown = UltraGridHelper.GetDropdownItems(m_presenter.StationTables, "Alias", "Name", false, "");
            ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[1].ValueList = dropDown;
            ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[1].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;

            ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[0].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            // With no base unit the unit label is hidden and the depth-per-page label keeps its
            // designer text.
            if (baseUnit != null)
            {
                depthPerPageLabel.Text = String.Format(Resources.DepthPerPage, baseUnit.Name);
                this.unitLabel.Text = baseUnit.Name;
            }
            else
            {
                this.unitLabel.Visible = false;
            }
        }

        public static void PrintToPowerPoint(string templatesPath, IBHLPImageCreator imageCreator, IUnitItem baseUnit)
        {
            // ShowDialog blocks until the dialog closes, so the export has finished or been
            // cancelled when this returns.
            new ExportWellProfileView(templatesPath, imageCreator, baseUnit) { m_exportType = ExportType.PowerPoint }.ShowDialog();
        }

        public static void PrintToImage(IBHLPImageCreator imageCreator, IUnitItem baseUnit)
        {
            // Image export uses no templates, so the templates path is empty; Bitmap here only
            // marks the non-PowerPoint mode, and ButtonOK_Click picks Bitmap or Vector later.
            new ExportWellProfileView(string.Empty, imageCreator, baseUnit) { m_exportType = ExportType.Bitmap }.ShowDialog();
        }

        private void PrintReportToPowerPointView_Load(object sender, EventArgs e)
        {
            try
            {
                panelImagePath.Visible = m_exportType != ExportType.PowerPoint;
                panelTemplate.Visible = m_exportType == ExportType.PowerPoint;
                if (m_exportType == ExportType.PowerPoint)
                {
                    // Null means no newly created template is targeted, so the last used template,
                    // or else the first one, is selected.
                    ReloadTemplatesDropDown(null);
                }

                // Setting SelectedIndex raises ComboBoxStationGroups_SelectedIndexChanged, which
                // fills comboBoxStation and selects its first item; if no group name matches,
                // nothing is selected and the station list stays empty.
                IStationGroup[] groups = m_presenter.GetStationGroups();
                this.comboBoxStationGroups.Items.AddRange(groups);
                IStationGroup selectedGroup = m_presenter.GetSelectedStationGroup();
                for (int i = 0; i < groups.Length; i++)
                {
                    if (groups[i].Name.Equals(selectedGroup.Name))
                    {
                        this.comboBoxStationGroups.SelectedIndex = i;
                        break;
                    }
                }

                // Covers the case where the list was filled but left without a selection.
                if (this.comboBoxStation.SelectedItem == null && this.comboBoxStation.Items.Count > 0)
                {
                    this.comboBoxStation.SelectedIndex = 0;
                }

                progressBar.Visible = false;
                progressBar.MarqueeAnimationSpeed = 50;

                // Index 0 is set first so a saved option outside the list range still leaves a
                // valid choice; the change event also disables upDownMaxDepth unless index 2 is
                // active.
                this.comboBoxMaxDepth.SelectedIndex = 0;

                RestoreViewSettings();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = string.Empty;

                if (m_exportType == ExportType.PowerPoint)
                {
                    // Without a selected template the click does nothing and no message is shown.
                    if (this.comboTemplates.SelectedItem == null)
                        return;

                    // An empty name raises an exception only so that it ends in the same
                    // InvalidFileMessage as a path that cannot be created; creating and then
                    // deleting the file checks that the location can be written.
                    try
                    {
                        if (string.IsNullOrWhiteSpace(textBoxPowerPointFilePath.Text)) throw new FileNotFoundException("No file name was specified for export");

                        // For example, "report" becomes "report.pptx", while "report.v1" already
                        // has an extension and is left as typed.
                        if (!Path.HasExtension(textBoxPowerPointFilePath.Text))
                        {
                            textBoxPowerPointFilePath.Text = textBoxPowerPointFilePath.Text + POWER_POINT_EXTENSION;
                        }

                        File.Create(textBoxPowerPointFilePath.Text).Close();
                        File.Delete(textBoxPowerPointFilePath.Text);
                    }
                    catch
                    {
                        Messaging.ShowInformationMessage(Resources.InvalidFileMessage);
                        return;
                    }

                    // fileName holds the template path, not the output path; it is stored as the
                    // last template but only saved to disk after the export succeeds.
                    fileName = ((ComboBoxItem<string>)this.comboTemplates.SelectedItem).Value;
                    Settings.Default.LastSelectedPowerPointTemplate = fileName;
                }
                else
                {
                    // Image mode only checks that a path was entered.
                    try
                    {
                        if (string.IsNullOrWhiteSpace(textBoxImagePath.Text))
                            throw new FileNotFoundException("No file name was specified for export");
                    }
                    catch
                    {
                        Messaging.ShowInformationMessage(Resources.InvalidFileMessage);
                        return;
                    }
                }

                IStationGroup group = this.comboBoxStationGroups.SelectedItem as IStationGroup;
                IStation station = this.comboBoxStation.SelectedItem as IStation;

                // The station count is checked when a whole group is exported or when the station
                // panel is hidden; PowerPoint asks the presenter for the count under the chosen
                // template, image export counts all stations of the group. A count of 150 asks for
                // confirmation, 100 does not.
                if (this.radioButtonStationGroup.Checked || !this.panelStations.Visible)
                {
                    int stationCount = 0;

                    if (m_exportType == ExportType.PowerPoint)
                    {
                        stationCount = m_presenter.GetStationCount(fileName, group);
                    }
                    else
                    {
                        stationCount = BaseServices.Stations.GetGroupStations(group, false).Count;
                    }

                    if (stationCount > 100)
                    {
                        if (Messaging.ShowYesNoMessage(string.Format(Resources.AlotOfWellsMessage, stationCount), false) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }

                Cursor = Cursors.WaitCursor;
                CoreServices.Shell.SetStatusText(Resources.CreatingPowerPoint);

                WellProfileExportOptions exportOptions = null;

                // For PowerPoint the output keeps the typed name but takes the template's
                // extension, so "report.pptx" with a template "base.pptm" becomes "report.pptm".
                string filePath = textBoxImagePath.Text;

                if (m_exportType == ExportType.PowerPoint)
                {
                    filePath = Path.ChangeExtension(textBoxPowerPointFilePath.Text, Path.GetExtension(fileName));
                }

                if (this.radioButtonStationGroup.Checked)
                {
                    exportOptions = new WellProfileExportOptions(filePath, fileName, group);
                }
                else
                {
                    exportOptions = new WellProfileExportOptions(filePath, fileName, station);
                }

                if (m_exportType == ExportType.PowerPoint)
                {
                    exportOptions.ExportType = ExportType.PowerPoint;
                }
                else
                {
                    // Group exports use the Bitmap or Vector choice; a single station takes its
                    // type from the file name, so "well.EMF" is Vector and "well.png" is Bitmap.
                    if (this.radioButtonStationGroup.Checked)
                    {
                        exportOptions.ExportType = this.radioButtonBitmap.Checked ? ExportType.Bitmap : ExportType.Vector;
                    }
                    else
                    {
                        exportOptions.ExportType = filePath.EndsWith(".emf", StringComparison.InvariantCultureIgnoreCase) ? ExportType.Vector : ExportType.Bitmap;
                    }
                }

                exportOptions.UseDepthPerPage = this.checkBoxMultipage.Checked;
                exportOptions.DepthPerPage = Convert.ToDouble(this.upDownDepthPerPage.Value);

                // Depth option index 0 sets neither flag, 1 uses the station group's maximum depth
                // and 2 uses upDownMaxDepth; the specified value is copied in every case.
                exportOptions.UseStationGroupMaxDepth = this.comboBoxMaxDepth.SelectedIndex == 1;
                exportOptions.UseSpecifiedMaxDepth = this.comboBoxMaxDepth.SelectedIndex == 2;
                exportOptions.SpecifiedMaxDepth = Convert.ToDouble(this.upDownMaxDepth.Value);

                m_presenter.Export(exportOptions);

                // Reached only if Export returns without throwing, so a failed export saves none
                // of these values, nor the template choice made above.
                Settings.Default.LastSelectedDepthOption = this.comboBoxMaxDepth.SelectedIndex;
                Settings.Default.LastMaxDepth = exportOptions.SpecifiedMaxDepth;
                Settings.Default.LastDepthPerPage = exportOptions.DepthPerPage;
                Settings.Default.Save();

                this.Close();
            }
            catch (ApplicationException ex)
            {
                Messaging.ShowErrorMessage(ex.Message);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // Runs on the early returns too, so the wait cursor never stays after the handler
                // ends.
                this.Cursor = Cursors.Default;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "well_profile.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            // The catch handles every exception, so this line always runs after the help call.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Refills the station list for the chosen group and selects its first station so a
        /// single-station export always has a candidate.
        /// </summary>
        private void ComboBoxStationGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                IStationGroup group = this.comboBoxStationGroups.SelectedItem as IStationGroup;
                if (group == null)
                    return;

                IStation[] stations = m_presenter.GetStations(group);
                this.comboBoxStation.Items.Clear();
                this.comboBoxStation.Items.AddRange(stations);

                if (this.comboBoxStation.Items.Count > 0)
                {
                    this.comboBoxStation.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Loads the chosen template's mappings and query, and sets which station choices and
        /// whether OK are available.
        /// </summary>
        private void ComboTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.comboTemplates.SelectedItem == null)
                    return;

                string filePath = ((ComboBoxItem<string>)this.comboTemplates.SelectedItem).Value;

                m_presenter.LoadDataTableMappingsFromTemplate(filePath);

                // The mappings panel is shown only when the template produced at least one mapping
                // row.
                if (m_presenter.DataTableMappings.Rows.Count > 0)
                {
                    panelMappings.Visible = true;
                }
                else
                {
                    panelMappings.Visible = false;
                }

                string query = m_presenter.TemplateQuery(filePath);

                // A template without a query allows single-station export and always enables OK.
                if (String.IsNullOrWhiteSpace(query))
                {
                    this.labelQuery.Visible = false;
                    this.radioButtonStation.Enabled = true;
                    this.comboBoxStation.Enabled = true;
                    this.buttonOK.Enabled = true;
                }
                else
                {
                    // A template with a query forces whole-group export; OK stays enabled only if
                    // the presenter reports that the query exists. Setting the group radio button
                    // also raises its CheckedChanged handler, which re-enables the image type
                    // choice.
                    if (m_presenter.QueryExists(query))
                    {
                        labelQuery.Text = String.Format(Resources.BHLPToPPTQueryMessage, query);
                        this.buttonOK.Enabled = true;
                    }
                    else
                    {
                        labelQuery.Text = String.Format(Resources.BHLPPPtInvalidTemplate, query);
                        this.buttonOK.Enabled = false;
                    }
                    this.labelQuery.Visible = true;
                    this.radioButtonStation.Enabled = false;
                    this.comboBoxStation.Enabled = false;
                    this.radioButtonStationGroup.Checked = true;
                }
            }
            catch (IOException ex)
            {
                // IO failures show the exception message followed by the CloseFile resource text
                // and are logged separately.
                Messaging.ShowErrorMessage(ex.Message + Resources.CloseFile);
                Logger.LogException(ex);
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the path is taken from the dialog; the template and export run from
                // ButtonOK_Click.
                SaveReportDialog saveDialog = new SaveReportDialog(POWER_POINT_EXTENSION);
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxPowerPointFilePath.Text = saveDialog.FilePath;
                }
            }
            catch(Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMaxDepth_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the third option, the user-specified depth, needs the number entry.
                this.upDownMaxDepth.Enabled = this.comboBoxMaxDepth.SelectedIndex == 2;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonImageBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // A single station needs one file name, while a group export asks for a folder.
                if (radioButtonStation.Checked)
                {
                    if (this.saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;

                    textBoxImagePath.Text = this.saveFileDialog.FileName;
                }
                else
                {
                    FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                    if (folderDialog.ShowDialog() != DialogResult.OK)
                        return;

                    textBoxImagePath.Text = folderDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonStationGroup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // CheckedChanged fires on both checking and unchecking, so choosing the
                // single-station option disables the image type choice, which then comes from the
                // file extension.
                radioButtonBitmap.Enabled = radioButtonStationGroup.Checked;
                radioButtonVector.Enabled = radioButtonStationGroup.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxMultipage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Depth per page is only read as meaningful when multipage output is on, though
                // its value is always copied into the options.
                this.upDownDepthPerPage.Enabled = this.checkBoxMultipage.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Helper Functions
        /// <summary>
        /// Rebuilds the template list from the presenter's files. The last used template is matched
        /// by full path and targetTemplateName by file name only; when both match different files,
        /// the one later in the list is selected. Setting SelectedIndex raises
        /// ComboTemplates_SelectedIndexChanged, which loads that template's mappings.
        /// </summary>
        private void ReloadTemplatesDropDown(string targetTemplateName = null)
        {
            string[] files = m_presenter.GetTemplateFiles();
            comboTemplates.Items.Clear();
            comboTemplates.DisplayMember = "Text";
            comboTemplates.ValueMember = "Value";

            int selectedIndex = 0;
            foreach (string fileName in files)
            {
                if (fileName.Equals(Settings.Default.LastSelectedPowerPointTemplate))
                {
                    selectedIndex = comboTemplates.Items.Count;
                }
                ComboBoxItem<string> item = new ComboBoxItem<string>(Path.GetFileName(fileName), fileName);
                if (Path.GetFileName(fileName).Equals(targetTemplateName))
                {
                    selectedIndex = comboTemplates.Items.Count;
                }
                comboTemplates.Items.Add(item);
            }

            if (comboTemplates.Items.Count > 0)
            {
                comboTemplates.SelectedIndex = selectedIndex;
            }
            else
            {
                // With no templates the warning shows and OK is disabled; a template selection
                // later can enable it again.
                labelWarning.Visible = true;
                buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Each saved value is applied only if it fits its control, so an out-of-range value keeps
        /// the designer default; for example a saved depth per page of 0 is below the minimum of 1
        /// and the field stays at 100.
        /// </summary>
        private void RestoreViewSettings()
        {
            int savedDepthOption = Settings.Default.LastSelectedDepthOption;
            if (savedDepthOption >= 0 && savedDepthOption < this.comboBoxMaxDepth.Items.Count)
            {
                this.comboBoxMaxDepth.SelectedIndex = savedDepthOption;
            }

            // upDownMaxDepth accepts values from -10000 to 10000, and upDownDepthPerPage from 1 to
            // 10000.
            decimal savedDepthPerPage = Convert.ToDecimal(Settings.Default.LastDepthPerPage);
            if (savedDepthPerPage >= this.upDownDepthPerPage.Minimum && savedDepthPerPage <= this.upDownDepthPerPage.Maximum)
            {
                this.upDownDepthPerPage.Value = savedDepthPerPage;
            }

            decimal savedMaxDepth = Convert.ToDecimal(Settings.Default.LastMaxDepth);
            if (savedMaxDepth >= this.upDownMaxDepth.Minimum && savedMaxDepth <= this.upDownMaxDepth.Maximum)
            {
                this.upDownMaxDepth.Value = savedMaxDepth;
            }
        }

        private void ButtonNewTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // The template dialog is given the presenter's templates folder; a blank
                // NewTemplateName is taken to mean no template was created, and the list is left
                // as it was.
                using (CreateReportTemplateView createReportTemplateView = new CreateReportTemplateView(m_presenter.TemplatesFolder))
                {
                    createReportTemplateView.ShowDialog();
                    if (string.IsNullOrWhiteSpace(createReportTemplateView.NewTemplateName))
                        return;

                    // Reloading lists the new template and selects it by its file name.
                    ReloadTemplatesDropDown(createReportTemplateView.NewTemplateName);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
