/*
 * Lets the user pick a PowerPoint template from a folder and an output path, and shows which
 * station table each data tag in the template maps to. Load gathers the station tables, sets up
 * the mapping grid and fills the template combo from TemplateSourceFolder, which must already be
 * set. Choosing a template rebuilds the tag mappings and shows the template's query message.
 * Combo, browse and path edits all end in ValidateSettings, which updates SettingsValid and raises
 * SettingsChanged for the host.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Reporting;
using GALMETRA.DataManagement.ExportModule.Views;
using GALMETRA.DataManagement.Data;
using Infragistics;
using GALMETRA.DataManagement.ExportModule.Properties;
using PrintReady;
using System.IO;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.ExportModule.PrintToPowerPoint
{
    public partial class TemplateSettingsControl : UserControl
    {
        /// <summary>
        /// Each row holds a template tag and its matched station table; it is cleared and refilled
        /// for every chosen template.
        /// </summary>
        private DataTable m_dataTableMappings;
        /// <summary>
        /// Filled during Load and used to auto-match tags, so it must be populated before any
        /// template is selected.
        /// </summary>
        private List<Table> m_stationTables = new List<Table>();

        /// <summary>
        /// True only when a template is selected and the output path is non-blank; the path is not
        /// checked for existence or format.
        /// </summary>
        public bool SettingsValid { get; private set; }

        public event EventHandler SettingsChanged;

        /// <summary>
        /// Returns an empty string when nothing is selected, otherwise the full file path stored as
        /// the item's Value.
        /// </summary>
        public string TemplatePath
        {
            get
            {
                if (comboTemplates.SelectedItem == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ((ComboBoxItem<string>)comboTemplates.SelectedItem).Value;
                }
            }
        }

        /// <summary>
        /// Must be non-blank before Load or the program-settings button, because LoadTemplates
        /// throws otherwise.
        /// </summary>
        public string TemplateSourceFolder { get; set; }

        public string OutputPath
        {
            get
            {
                return textBoxPowerPointFilePath.Text;
            }
        }

        public TemplateSettingsControl()
        {
            InitializeComponent();
            // Every keystroke revalidates, so SettingsChanged fires on each edit.
            this.textBoxPowerPointFilePath.TextChanged += (s, e) => this.ValidateSettings();
            this.m_dataTableMappings = new DataTable();
            // Load addresses these columns by index (0 is tag, 1 is table), so their order
            // matters.
            this.m_dataTableMappings.Columns.Add("Template tag");
            this.m_dataTableMappings.Columns.Add("Station data table");

            BindingSource bs = new BindingSource();
            bs.DataSource = this.m_dataTableMappings;
            // Binding here creates the grid band and its columns that Load later configures.
            this.ultraGridDataTableMappings.DataSource = bs;
        }

        private void ButtonProgramSettings_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Shell.ShowProgramSettings(ProgramSettingsKeys.Templates);
                // Templates are re-read after the settings call, so a changed folder or reset
                // defaults show up in the combo.
                LoadTemplates();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                var saveReportDialog = new SaveReportDialog(".pptx");
                if (saveReportDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxPowerPointFilePath.Text = saveReportDialog.FilePath;
                    // Setting Text already triggers validation through TextChanged, so
                    // SettingsChanged is raised twice here.
                    this.ValidateSettings();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null after LoadTemplates clears the items, so it exits without
                // touching the mappings.
                if (comboTemplates.SelectedItem == null) { return; }
                var selectedTemplateFile = ((ComboBoxItem<string>)comboTemplates.SelectedItem).Value;

                // Mappings are rebuilt first so the panel's visibility reflects the new row count;
                // a template with no tags hides the panel.
                LoadDataTableMappingsFromTemplate(selectedTemplateFile);
                if (this.m_dataTableMappings.Rows.Count > 0)
                {
                    this.panelMappings.Visible = true;
                }
                else
                {
                    this.panelMappings.Visible = false;
                }

                // A blank query name hides the label; otherwise the text says whether that query
                // name exists.
                var templateQuery = GetTemplateQuery(selectedTemplateFile);
                if (string.IsNullOrWhiteSpace(templateQuery))
                {
                    labelQuery.Visible = false;
                }
                else
                {
                    if (QueryExists(templateQuery))
                    {
                        labelQuery.Text = string.Format(Resources.PPTTemplateQueryMessage, templateQuery);
                    }
                    else
                    {
                        labelQuery.Text = string.Format(Resources.PPTInvalidTemplateMessage, templateQuery);
                    }
                    labelQuery.Visible = true;
                }
                ValidateSettings();
            }
            catch (System.IO.IOException ex)
            {
                // Shows the IO message followed by the CloseFile resource text, and logs the
                // exception separately.
                Messaging.ShowErrorMessage(ex.Message + Resources.CloseFile);
                Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LoadDataTableMappingsFromTemplate(string templatePath)
        {
            try
            {
                // Clearing first means a failure or a tagless template leaves an empty table.
                m_dataTableMappings.Rows.Clear();

                string[] tags = PowerPointPrintReady.GetDataTags(templatePath);
                if (tags.Length == 0)
                {
                    return;
                }

                foreach (var tag in tags)
                {
                    DataRow row = m_dataTableMappings.NewRow();
                    // Removes every '#', so "#Samples#" becomes "Samples". It is then compared
                    // case-insensitively with each table's alias or name, and the first match
                    // wins. An unmatched tag leaves column 1 empty.
                    string tagName = tag.Replace("#", "");
                    row[0] = tagName;
                    foreach (var table in this.m_stationTables)
                    {
                        if (table.Alias.Equals(tagName, StringComparison.CurrentCultureIgnoreCase)
                            || table.Name.Equals(tagName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            row[1] = table;
                            break;
                        }
                    }

                    m_dataTableMappings.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the combo handler sees whatever rows were added
                // before the failure.
                Logger.LogException(ex);
            }
        }

        private string GetTemplateQuery(string templateFile)
        {
            var template = new PowerPointPrintReady();
            return template.GetQueryname(templateFile);
        }

        private bool QueryExists(string queryName)
        {
            return BaseServices.Queries.QueryNameExists(queryName);
        }

        private void TemplateSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Skips service access and template loading while the control is hosted in the
                // designer.
                if (IsDesignerHosted)
                {
                    return;
                }

                foreach (var table in BaseServices.TemplateService.Template.Tables)
                {
                    // Only station-related tables that are both visible and exposed are offered.
                    if (table.IsStationRelatedTable() && table.Visible && table.Exposed)
                    {
                        this.m_stationTables.Add(table);
                    }
                }

                var dropDownItems = UltraGridHelper.GetDropdownItems(m_stationTables, "Alias", "Name", false, "");

                // Column 1 becomes a dropdown of the station tables, and column 0 is read-only, so
                // users can change only the mapping.
                ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[1].ValueList = dropDownItems;
                ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[1].Style =
                    Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

                ultraGridDataTableMappings.DisplayLayout.Bands[0].Columns[0].CellActivation =
                    Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                // Runs last because selecting a template matches tags against m_stationTables,
                // which must already be filled.
                LoadTemplates();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private bool IsDesignerHosted
        {
            get
            {
                // Walks up the parent chain, so a control nested inside a designed form is also
                // detected as designer-hosted.
                for (Control ctrl = this; ctrl != null; ctrl = ctrl.Parent)
                {
                    if (ctrl.Site != null && ctrl.Site.DesignMode) { return true; }
                }
                return false;
            }
        }

        private void LoadTemplates()
        {
            if (string.IsNullOrWhiteSpace(this.TemplateSourceFolder))
            {
                throw new InvalidOperationException("TemplateSourceFolder has not been set for the TemplateSettingsControl");
            }
            comboTemplates.Items.Clear();
            string[] templates = new string[0];
            // A missing folder yields no templates instead of an exception, which shows the
            // missing-templates panel.
            if (Directory.Exists(this.TemplateSourceFolder))
            {
                templates = FilesAndFolders.GetPowerPointTemplates(this.TemplateSourceFolder);
            }
            comboTemplates.DisplayMember = "Text";
            comboTemplates.ValueMember = "Value";
            // Defaults to the first item. A template equal to the last-selected setting (exact,
            // case-sensitive) takes its index as the count before it is added; for example, a
            // match on the third template gives index 2.
            int selectedIndex = 0;
            foreach (string template in templates)
            {
                if (template.Equals(Settings.Default.LastSelectedPowerPointTemplate))
                {
                    selectedIndex = comboTemplates.Items.Count;
                }
                ComboBoxItem<string> comboBoxItem = new ComboBoxItem<string>(Path.GetFileNameWithoutExtension(template),
                    template);
                comboTemplates.Items.Add(comboBoxItem);
            }
            if (comboTemplates.Items.Count > 0)
            {
                // Items were just cleared, so this always changes the selection and runs the
                // mapping and query update.
                comboTemplates.SelectedIndex = selectedIndex;
                panelMissingTemplates.Visible = false;
            }
            else
            {
                panelMissingTemplates.Visible = true;
            }
            // Also runs when the list is empty, leaving SettingsValid false.
            ValidateSettings();
        }

        private void ValidateSettings()
        {
            if (comboTemplates.SelectedIndex < 0)
            {
                this.SettingsValid = false;
            }

            else if (string.IsNullOrWhiteSpace(this.textBoxPowerPointFilePath.Text))
            {
                this.SettingsValid = false;
            }
            else
            {
                this.SettingsValid = true;
            }

            // Raised on every validation, even when SettingsValid did not change.
            this.SettingsChanged?.Invoke(this, new EventArgs());
        }
    }
}
