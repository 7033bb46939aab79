/*
 * Drives a designer window for building spreadsheet templates. The user picks fields or whole
 * tables from a category tree that shows a cloned project template, and each addition goes through
 * the presenter's TemplateDesigner. That designer holds the sheets, columns, aliases, validation
 * rules, version, submission URL and file path. After each change the right-hand tree is rebuilt
 * from TemplateDesigner.ToTree, and selecting a node there loads its details and rules into the
 * side panels, with the lockConditions flag stopping echo writes while UpdateRules fills the
 * controls. Closing, starting a new template and publishing go through AskToSaveIfNecessary, which
 * saves via SaveTemplate, and UpdateFormTitle shows the file name and a dirty marker.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;

using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ExportModule.Properties;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Mail;

using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using ValidationRule = GALMETRA.DataManagement.EDDTemplate.ValidationRule;
using Module = GALMETRA.DataManagement.Core.AnonymousUsageAPI.Module;

namespace GALMETRA.DataManagement.ExportModule.Views
{
    public partial class ExportEDDTemplateForm : BaseForm, IEDDExportView
    {
        /// <summary>
        /// Column the user is working on. It is set from a column node in the template tree or from
        /// the category tree when adding, and it is null while a sheet is selected. Rule, alias and
        /// move handlers read its Name, Table.Name and Table.Alias to address the column in the
        /// designer.
        /// </summary>
        private Field m_selectedField;
        /// <summary>
        /// True only while UpdateRules copies a column's stored rules into the condition controls.
        /// Every rule handler returns early while it is set, so TextChanged and
        /// SelectedIndexChanged events raised by those assignments don't write the same rules back
        /// or clear range rules.
        /// </summary>
        private bool lockConditions;
        /// <summary>
        /// Clone of the project template shown in the category tree, with key and reference fields
        /// hidden in the load handler. Template-tree selections are resolved against it by table
        /// alias or table name.
        /// </summary>
        private ITemplate m_adaptedTemplate;
        /// <summary>
        /// Owns the TemplateDesigner that holds the template being edited; almost every handler
        /// reads or changes state through it.
        /// </summary>
        private EDDExportViewPresenter m_presenter;

        /// <summary>
        /// Stations handed to the publish dialog; set by the code that opens this form.
        /// </summary>
        public List<IStation> StationList { get; set; }

        /// <summary>
        /// Parameters chosen in the parameter selector. SaveTemplate writes them into the template
        /// when it has the sample-analysis parameter column, opening a template refills them, and
        /// NewTemplate empties them.
        /// </summary>
        private List<IParameter> m_selectedParameters = new List<IParameter>();

        /// <summary>
        /// Display texts for the range operators, read from resources. They fill comboBoxRange and
        /// are what GetValidationRuleTypeOf and GetRangeTypeOf translate to and from rule types.
        /// The match is exact string equality, so the combo text must equal one of them.
        /// </summary>
        private class ValidationRuleDisplayNames
        {
            public static readonly string Between = Resources.RangeTypesBetween;
            public static readonly string GreaterThan = Resources.RangeTypesGreaterThan;
            public static readonly string GreaterThanOrEqualTo = Resources.RangeTypesGreaterThanOrEqualTo;
            public static readonly string LessThan = Resources.RangeTypesLessThan;
            public static readonly string LessThanOrEqualTo = Resources.RangeTypesLessThanOrEqualTo;
        }

        public ExportEDDTemplateForm()
        {
            InitializeComponent();

            Text = Resources.EDDTemplateDesignerFormTitle;

            // Detail and condition panels stay hidden until a column node is selected in the
            // template tree.
            SetColumnPropertiesVisibility(false);
            SetConditionsVisibility(false);

            // The presenter must exist before the combo box is filled. Setting SelectedIndex below
            // raises ComboBoxRange_SelectedIndexChanged, which calls ClearRangeRules on its
            // designer.
            m_presenter = new EDDExportViewPresenter(
                CoreServices.Data.ClassicConnectionString,
                CoreServices.Project.CurrentProject.Id,
                BaseServices.TemplateService.Template);

            m_presenter.View = this;

            // Item order here only affects display, because conversion to rule types goes by text,
            // not index. Index 0 selects Between, which is also the default that UpdateRules
            // restores.
            comboBoxRange.Items.Clear();
            comboBoxRange.Items.Add(ValidationRuleDisplayNames.Between);
            comboBoxRange.Items.Add(ValidationRuleDisplayNames.GreaterThan);
            comboBoxRange.Items.Add(ValidationRuleDisplayNames.GreaterThanOrEqualTo);
            comboBoxRange.Items.Add(ValidationRuleDisplayNames.LessThan);
            comboBoxRange.Items.Add(ValidationRuleDisplayNames.LessThanOrEqualTo);
            comboBoxRange.SelectedIndex = 0;

            // Both file dialogs start in the current project's folder.
            saveTemplateDialog.InitialDirectory = CoreServices.Project.CurrentProject.ProjectFolderPath;
            openTemplateDialog.InitialDirectory = CoreServices.Project.CurrentProject.ProjectFolderPath;

            // Records an anonymous usage event. The matching Close event is sent from the closing
            // handler, and only when the close goes ahead.
            SendUserAction(Module.EDDTemplateDesigner, "Open");
        }

        private void ExportEDDTemplateForm_Load(object sender, EventArgs e)
        {
            try
            {
                // All visibility changes below are made on the object returned by Clone, and the
                // category tree is bound to that object.
                m_adaptedTemplate = BaseServices.TemplateService.Template.Clone();

                //hide identity columns
                foreach (Table table in m_adaptedTemplate.Tables)
                {
                    foreach (Field f in table.Fields)
                    {
                        // Identity columns, station ID and station foreign-key fields, and
                        // sample-ID references are hidden. The category tree doesn't show
                        // invisible nodes, so it never offers them, and adding a whole table skips
                        // them because that loop adds only visible fields.
                        if ((f.Identity) || (f.IsStationID()) || (f.IsStationFK()))
                        {
                            f.Visible = false;
                        }
                        if (f.IsSampleIdReference())
                        {
                            f.Visible = false;
                        }
                    }
                }

                // No hidden or unexposed nodes and no checkboxes: the tree is used to pick a
                // single category, table or field.
                treeViewCategories.ShowInvisibleNodes = false;
                treeViewCategories.ShowUnexposedNodes = false;
                treeViewCategories.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
                treeViewCategories.Template = m_adaptedTemplate;

                // Sets the button states for the initial empty selection.
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ExportEDDTemplateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Ask to save if necessary
                if (AskToSaveIfNecessary() == DialogResult.Cancel)
                {
                    // Cancel from the save prompt, or a save that failed or was cancelled, keeps
                    // the form open.
                    e.Cancel = true;
                }
                else
                {
                    SendUserAction(Module.EDDTemplateDesigner, "Close");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonNewTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                //if the file is not saved ask the user to save

                if (m_presenter.TemplateDesigner.IsDirty && AskToSaveIfNecessary() == DialogResult.Cancel)
                {
                    // IsDirty is checked first, so a clean template is cleared without a prompt. A
                    // Cancel answer leaves the current template in place.
                    return;
                }

                NewTemplate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonOpenTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (openTemplateDialog.ShowDialog() == DialogResult.OK)
                {
                    // OpenTemplate reports failure by returning false. The tree and fields are
                    // then left as they were, and only the title is reset.
                    if (m_presenter.TemplateDesigner.OpenTemplate(openTemplateDialog.FileName))
                    {
                        RefreshTemplateTree();
                        // Setting these controls raises their change handlers, which write
                        // SubmissionURL and TemplateVersion back to the designer. The version
                        // shown is the stored one plus one, so a file saved at version 3 opens as
                        // 4 and is saved as 4 next time. The spinner's range is 1 to 1000.
                        textBoxSubmissionURL.Text = m_presenter.TemplateDesigner.SubmissionURL;
                        versionUpDown.Value = m_presenter.TemplateDesigner.TemplateVersion + 1;

                        List<ParameterItem> parameterItems = m_presenter.TemplateDesigner.GetParameterItems();
                        m_selectedParameters = m_presenter.GetParameters(parameterItems);
                        // Cleared after the control writes above and after loading parameters, so
                        // opening a file counts as unchanged and no save prompt follows.
                        m_presenter.TemplateDesigner.IsDirty = false;

                        UpdateFormTitle();
                    }
                    else
                    {
                        Text = Resources.EDDTemplateDesignerFormTitle;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSaveTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveTemplate();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonSaveTemplateAs_Click(object sender, EventArgs e)
        {
            try
            {
                // With no file yet, the dialog's default name is emptied before Save As shows it.
                // With a file, the last name used stays as the suggestion.
                if (m_presenter.TemplateDesigner.FilePath == string.Empty)
                {
                    saveTemplateDialog.FileName = string.Empty;
                }
                SaveTemplate(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures are reported by exception type. InvalidOperationException is shown as
                // having no template open, and SendEmailException with its own message. Any other
                // exception is logged without a message to the user.
                m_presenter.SendEmailRequest();
            }
            catch (InvalidOperationException ex)
            {
                Messaging.ShowErrorMessage(ex, Resources.NoTemplateOpenedForEmail);
                Logger.LogException(ex);
            }
            catch (SendEmailException ex)
            {
                Messaging.ShowErrorMessage(ex, ex.Message);
                Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        private void ToolStripButtonMobilePublish_Click(object sender, EventArgs e)
        {
            try
            {
                // Publishing reads the saved file, so a template that has never been saved is
                // refused.
                if (string.IsNullOrWhiteSpace(m_presenter.TemplateDesigner.FilePath))
                {
                    Messaging.ShowWarningMessage(Resources.SaveBeforePublish);
                    return;
                }

                // Templates with grouped sheets are refused with a warning before anything is
                // changed.
                if (m_presenter.TemplateDesigner.GroupedSheets.Count > 0)
                {
                    Messaging.ShowWarningMessage(Resources.InfoMobileEDDRestriction);
                    return;
                }

                // If the station name column is missing, the user may add it; declining stops the
                // publish. AddStationNameToTemplate also saves the file.
                if (!IsStationNameAddedToTemplate())
                {
                    if (Messaging.ShowYesNoMessage(Resources.StationSheetWithStationNameMissing, false) != DialogResult.Yes) return;
                    AddStationNameToTemplate();
                }

                // Any remaining unsaved changes must be saved or declined. Cancel, or a failed
                // save, stops here, and answering No publishes the file as last saved.
                if (AskToSaveIfNecessary() == DialogResult.Cancel) return;

                // The publish dialog gets the file path and the station list set on this form.
                FormPublishEDD formPublish = new FormPublishEDD(m_presenter.TemplateDesigner.FilePath)
                {
                    StationList = StationList
                };
                formPublish.ShowDialog();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void ButtonAddToTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // The category selection is tried as a field first, then as a table. In the table
                // branch m_selectedField ends up null, so the refresh below keeps the existing
                // template-tree selection instead of jumping to a new column.
                m_selectedField = treeViewCategories.SelectedTemplateObject as Field;
                if (m_selectedField != null)
                {
                    m_presenter.AddFieldToSheet(m_selectedField);
                    // Advances the category selection to the next visible field, so repeated Add
                    // or Enter presses walk down a table.
                    SelectNextField(m_selectedField);
                }
                else
                {
                    SelectedTable = treeViewCategories.SelectedTemplateObject as Table;
                    if (SelectedTable != null)
                    {
                        foreach (Field f in SelectedTable.Fields)
                        {
                            // Only visible fields are added, which leaves out the ones hidden in
                            // the load handler.
                            if (f.Visible) m_presenter.AddFieldToSheet(f);
                        }
                        SelectNextTable(SelectedTable);
                    }
                }
                // Passing true selects the sheet and column of m_selectedField once the tree is
                // rebuilt. Focus then goes back to the category tree for the next addition.
                RefreshTemplateTree(true);
                treeViewCategories.Focus();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRemoveFromTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeViewTemplate.SelectedNode;
                if (selectedNode != null)
                {
                    // Level 0 nodes are sheets. They are deleted by SelectedTable's alias, which
                    // the template-tree selection handler sets for sheet nodes.
                    if (selectedNode.Level == 0)
                    {
                        m_presenter.TemplateDesigner.DeleteSheet(SelectedTable.Alias);
                    }
                    else
                    {
                        // Required columns (see IsSelectedFieldRequired) can't be removed: the
                        // message is shown and nothing changes.
                        if (IsSelectedFieldRequired())
                        {
                            Messaging.ShowInformationMessage(Resources.CannotRemoveRequiredField);
                            return;
                        }
                        m_presenter.TemplateDesigner.DeleteColumn(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
                    }
                    // The removed item's selection and detail boxes are cleared so later handlers
                    // don't act on it.
                    m_selectedField = null;
                    SelectedTable = null;
                    textBoxUnit.Text = "";
                    textBoxDataType.Text = "";
                    textBoxTableName.Text = "";
                    listBoxAliases.DataSource = null;
                    listBoxAliases.Items.Clear();
                }

                // Selection moves to the previous sibling, unless that node is drawn in a bold
                // font, in which case it moves to the parent. RefreshTemplateTree restores the
                // selection by tag, so this choice decides which node is selected after the
                // rebuild.
                if (treeViewTemplate.SelectedNode.PrevNode != null &&
                    (treeViewTemplate.SelectedNode.PrevNode.NodeFont == null || (treeViewTemplate.SelectedNode.PrevNode.NodeFont != null &&
                     !treeViewTemplate.SelectedNode.PrevNode.NodeFont.Bold)))
                {
                    treeViewTemplate.SelectedNode = treeViewTemplate.SelectedNode.PrevNode;
                }
                else if (treeViewTemplate.SelectedNode.Parent != null)
                {
                    treeViewTemplate.SelectedNode = treeViewTemplate.SelectedNode.Parent;
                }

                RefreshTemplateTree();
                treeViewTemplate.Focus();
                UpdateFormTitle();
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeViewTemplate.SelectedNode;
                if (selectedNode != null)
                {
                    // Sheets are moved by node text, and columns by the selected field's name,
                    // table name and sheet alias. The rebuild then reselects the moved node by its
                    // tag, so it stays selected at its new place.
                    if (selectedNode.Level == 0)
                    {
                        m_presenter.TemplateDesigner.MoveSheetUp(selectedNode.Text);
                    }
                    else
                    {
                        m_presenter.TemplateDesigner.MoveColumnUp(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
                    }
                    RefreshTemplateTree();
                    UpdateFormTitle();
                }
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeViewTemplate.SelectedNode;
                if (selectedNode != null)
                {
                    // Mirror of the move-up handler. UpdateControls afterwards disables Move Down
                    // once the node has no next sibling.
                    if (selectedNode.Level == 0)
                    {
                        m_presenter.TemplateDesigner.MoveSheetDown(selectedNode.Text);
                    }
                    else
                    {
                        m_presenter.TemplateDesigner.MoveColumnDown(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
                    }
                    RefreshTemplateTree();
                    UpdateFormTitle();
                }
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonEditAlias_Click(object sender, EventArgs e)
        {
            try
            {
                // EditAlias changes the designer, and then the alias list, title, button states
                // and tree are refreshed. The list is refreshed before UpdateControls so that its
                // item count reflects the new aliases.
                EditAlias();
                UpdateAliases();
                UpdateFormTitle();
                UpdateControls();
                RefreshTemplateTree();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens a fixed help topic by file name.
                CoreServices.Help.ShowHelpTopic(this, @"edd_template_designer2.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewCategories_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-click adds only single fields; tables need the Add button or Enter.
                // Errors here are shown but not logged, unlike in the other handlers.
                m_selectedField = treeViewCategories.SelectedTemplateObject as Field;
                if (m_selectedField != null)
                {
                    m_presenter.AddFieldToSheet(m_selectedField);
                    RefreshTemplateTree(true);
                    UpdateControls();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void ListBoxAliases_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Same sequence as the Edit Alias button.
                EditAlias();
                UpdateAliases();
                UpdateFormTitle();
                UpdateControls();
                RefreshTemplateTree();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PressEnterToAddToTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in the category tree acts as the Add button, but only while that button is
                // enabled, that is, while a field or table is selected.
                if (buttonAddToTemplate.Enabled && e.KeyCode == Keys.Return)
                {
                    ButtonAddToTemplate_Click(sender, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete in the template tree acts as the Remove button while that button is
                // enabled.
                if (buttonRemoveFromTemplate.Enabled && e.KeyCode == Keys.Delete)
                {
                    ButtonRemoveFromTemplate_Click(sender, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewGrouped_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewCategories_CategorySelected(object sender, CategorySelectedEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewCategories_TableSelected(object sender, TableSelectedEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewCategories_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TreeViewTemplate_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Node tags carry identity: a sheet node's tag is its table alias, and a column
                // node's tag is 'TableName\ColumnName'.
                if (e.Node.Level == 0)
                {
                    labelTableColumn.Text = "Sheet Name";
                    textBoxTableName.Text = e.Node.Tag.ToString();
                    SetConditionsVisibility(false);
                    SetColumnPropertiesVisibility(false);
                    m_selectedField = null;
                    // Sheet and column selections are exclusive: this handler never leaves both
                    // m_selectedField and SelectedTable set, and UpdateAliases chooses which alias
                    // list to show by which one is set.
                    SelectedTable = m_adaptedTemplate.GetTableByAlias(e.Node.Tag.ToString());
                }
                else
                {
                    // The tag is split at its last backslash, so 'SYS_SampleAnalysis\Parameter_Id'
                    // gives table 'SYS_SampleAnalysis' and column 'Parameter_Id'. The table is
                    // looked up by name in the adapted template, not by the sheet alias.
                    string tableName = e.Node.Tag.ToString().Substring(0, e.Node.Tag.ToString().LastIndexOf('\\'));
                    Table table = m_adaptedTemplate.GetTableByName(tableName);
                    string columnName = e.Node.Tag.ToString().Substring(e.Node.Tag.ToString().LastIndexOf('\\') + 1);
                    m_selectedField = table.GetFieldByName(columnName);
                    SelectedTable = null;

                    labelTableColumn.Text = Resources.DatabaseName;
                    textBoxTableName.Text = m_selectedField.Table.Name + "." + m_selectedField.Name;

                    SetConditionsVisibility(true);
                    SetColumnPropertiesVisibility(true);

                    textBoxUnit.Text = string.Empty;
                    // The unit box stays empty when the field's unit id resolves to no unit item.
                    IUnitItem unitItem = UnitManager.GetUnitItem(m_selectedField.UnitId);
                    if (unitItem != null) textBoxUnit.Text = unitItem.Name;

                    textBoxDataType.Text = m_selectedField.DataType.ToString();

                    // String fields also show their size, with the type name compared
                    // case-insensitively. For example, type text 'String' with size 50 gives
                    // 'String(50)'.
                    if (m_selectedField.DataType.ToString().Equals("string", StringComparison.OrdinalIgnoreCase))
                    {
                        textBoxDataType.Text = $"{m_selectedField.DataType.ToString()}({m_selectedField.Size})";
                    }

                    // Loads the column's stored rules into the condition controls. This is also
                    // what points the designer's current rules at this column for the rule
                    // handlers below.
                    UpdateRules();
                }
                UpdateAliases();
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void VersionUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Fires on user changes and when the open and new-template code set Value, which
                // keeps the designer's version equal to the spinner.
                m_presenter.TemplateDesigner.TemplateVersion = (int)versionUpDown.Value;
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxSubmissionURL_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every keystroke is written to the designer, and the title is refreshed to show
                // the dirty marker.
                m_presenter.TemplateDesigner.SubmissionURL = textBoxSubmissionURL.Text;
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxRequired_Click(object sender, EventArgs e)
        {
            try
            {
                // Skipped while UpdateRules is filling the controls.
                if (lockConditions) return;

                // Re-targets the designer's current rules at the selected column before changing
                // them. The other rule handlers skip this step and rely on UpdateRules having done
                // it when the column was selected.
                m_presenter.TemplateDesigner.SetCurrentRules(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
                if (checkBoxRequired.Checked)
                {
                    // NotNull takes no data, so an empty string is passed.
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.NotNull, "");
                }
                else
                {
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.NotNull);
                }
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxNumeric_Click(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                // Only reachable for non-numeric fields, since UpdateRules disables the box for
                // numeric ones.
                if (checkBoxNumeric.Checked)
                {
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Numeric, "");
                }
                else
                {
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.Numeric);
                }
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxUnique_Click(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                if (checkBoxUnique.Checked)
                {
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Unique, "");
                }
                else
                {
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.Unique);
                }
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxList_Click(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                // The list name is built from the column, table and sheet alias, and it ties the
                // FromList rule to the list data added with it.
                string listName = m_presenter.TemplateDesigner.BuildListName(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
                if (checkBoxList.Checked)
                {
                    // A field without a list id can't get a list rule, so the tick is undone and
                    // nothing is added.
                    if (m_selectedField.ListId == null)
                    {
                        Messaging.ShowInformationMessage(string.Format("Field '{0}' has no list", m_selectedField.Alias));
                        checkBoxList.Checked = false;
                        return;
                    }
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.FromList, listName);
                    m_presenter.TemplateDesigner.AddList(m_selectedField.GetListValues(), listName);
                }
                else
                {
                    // Both list rule kinds are removed along with the list data, whichever one the
                    // column had.
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.FromList);
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.FromOptionalList);
                    m_presenter.TemplateDesigner.RemoveList(listName);
                }

                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxRange_Click(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                if (checkBoxRange.Checked)
                {
                    // Ticking adds the rule for the operator and values currently shown. Unticking
                    // removes the rule of whichever type the combo box shows now.
                    UpdateRangeCondition();
                }
                else
                {
                    m_presenter.TemplateDesigner.RemoveRule(GetValidationRuleTypeOf(comboBoxRange.Text));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                // The end box and the 'and' label are shown only for Between.
                textBoxRangeEnd.Visible = false;
                labelAnd.Visible = false;


                if (comboBoxRange.Text.Equals(ValidationRuleDisplayNames.Between))
                {
                    textBoxRangeEnd.Visible = true;
                    labelAnd.Visible = true;
                }
                // Any range rule on the column is cleared before the new operator's rule is added,
                // so switching from Between to Less Than leaves only the Less Than rule. With the
                // box unticked, the column simply ends up with no range rule.
                m_presenter.TemplateDesigner.ClearRangeRules();
                if (checkBoxRange.Checked)
                    UpdateRangeCondition();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxRange_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Every key is suppressed unless it matches a case below. Shift combinations stay
                // suppressed, which blocks characters such as '!' on the digit keys.
                e.SuppressKeyPress = true;
                if (e.Shift)
                    return;

                // Allowed keys are a decimal point when the text has none yet, Backspace, Delete,
                // Left and Right, a minus with the caret at position 0, and digits from the top
                // row (key values 48 to 57) or the numeric pad (96 to 105). So '1.5' rejects a
                // second '.', and '-' is accepted only with the caret at the start.
                if (
                    // place a single "." if not existing
                    ((e.KeyCode == Keys.OemPeriod) || (e.KeyCode == Keys.Decimal)) && ((TextBox)sender).Text.IndexOf('.') < 0
                    ||
                    // allow navigation and editing keys
                    e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right
                    ||
                    // allow minus in first position (value < 0)
                    (((e.KeyCode == Keys.OemMinus) || (e.KeyCode == Keys.Subtract)) && (((TextBox)sender).Text.IndexOf('-') <= 0) && (((TextBox)sender).SelectionStart == 0))
                    ||
                    // allow numbers
                    (e.KeyValue >= 48 && e.KeyValue <= 57) || (e.KeyValue >= 96 && e.KeyValue <= 105)
                    )
                    e.SuppressKeyPress = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxRangeStart_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The start box feeds both Between and single-bound rules through
                // UpdateRangeCondition.
                if (checkBoxRange.Checked && !lockConditions)
                    UpdateRangeCondition();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxRangeEnd_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                // The end value matters only for Between, whose rule data is 'start,end', for
                // example '0,100'.
                if (checkBoxRange.Checked && comboBoxRange.Text.Equals(ValidationRuleDisplayNames.Between))
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Between, $"{textBoxRangeStart.Text},{textBoxRangeEnd.Text}");

                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxCustom_Click(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                if (checkBoxCustomCondition.Checked)
                {
                    // The custom condition text is stored as the rule's data. While the box is
                    // ticked, each text change calls AddRule again with the whole text.
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Custom, textBoxCustomCondition.Text);
                }
                else
                {
                    m_presenter.TemplateDesigner.RemoveRule(ValidationRule.ValidationRuleType.Custom);
                }
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxCustomCondition_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (lockConditions) return;

                if (checkBoxCustomCondition.Checked)
                {
                    m_presenter.TemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Custom, textBoxCustomCondition.Text);
                }
                UpdateFormTitle();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpdateControls(object sender, EventArgs e)
        {
            try
            {
                // Wrapper with the event signature, so the Enter events of both trees can refresh
                // the button states.
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Returns true only when the designer reports a successful write. A missing parameter
        /// selection, a cancelled dialog or a failed save gives false, which AskToSaveIfNecessary
        /// turns into Cancel.
        /// </summary>
        private bool SaveTemplate(bool saveAs = false)
        {
            var saveSuccess = false;

            //Validate and save the parameters (a project without the sample-analysis table has no such column)
            if (KnownTables.SampleAnalysis != null && m_presenter.TemplateDesigner.ColumnExists(KnownFields.SampleAnalysis.ParameterId, "SYS_SampleAnalysis"))
            {
                // A template with the parameter column can't be saved without parameters. The
                // column node is selected, the user is sent to the parameter button, and an error
                // icon stays on it until a selection is confirmed.
                if (m_selectedParameters?.Count <= 0)
                {
                    Messaging.ShowInformationMessage(Resources.SelectParameters);
                    var databaseName = "SYS_SampleAnalysis\\Parameter_Id";
                    SelectColumnNode(databaseName, "SYS_SampleAnalysis");
                    buttonSelectParameters.Focus();
                    errorProvider1.SetError(buttonSelectParameters, Resources.SelectParameters);
                    return false;
                }

                // The chosen parameters are written into the template right before saving, so the
                // file carries the current selection.
                m_presenter.TemplateDesigner.AddParameters(m_selectedParameters);
            }
            else
            {
                // Without the parameter column, any stored parameters are dropped.
                m_presenter.TemplateDesigner.CleanParameters();
            }

            // A save dialog is shown for a template that has no file yet or for Save As; otherwise
            // the existing file is written.
            if (m_presenter.TemplateDesigner.FilePath == string.Empty || saveAs)
            {
                if (saveTemplateDialog.ShowDialog() == DialogResult.OK)
                {
                    saveSuccess = m_presenter.TemplateDesigner.SaveNewTemplateFile(saveTemplateDialog.FileName);
                }
            }
            else
            {
                saveSuccess = m_presenter.TemplateDesigner.SaveTemplate();
            }

            UpdateFormTitle();
            return saveSuccess;
        }

        private bool IsStationNameAddedToTemplate()
        {
            // True when the designer's GetDatabaseName returns a non-empty string for the
            // arguments 'name', 'station' and 'station'.
            return !string.IsNullOrEmpty(m_presenter.TemplateDesigner.GetDatabaseName("name", "station", "station"));
        }

        private void AddStationNameToTemplate()
        {
            // The field is taken from the service template, not from the clone used by the trees.
            var table = BaseServices.TemplateService.Template.GetTableByName("station");
            var field = table.GetFieldByName("Name");

            m_presenter.AddFieldToSheet(field, table, true);

            RefreshTemplateTree();
            // The template is saved straight away, which shows a save dialog if it has no file
            // yet.
            SaveTemplate();
        }

        private void SelectNextTable(Table currentTable)
        {
            Category category = currentTable.Category;
            // Order is used as the index into the category's table list, so the next table is at
            // Order + 1, and the walk stops after the last table.
            int nextIndex = currentTable.Order + 1;
            if (nextIndex >= category.Tables.Count) return;

            Table nextTable = category.Tables[nextIndex];
            // Hidden or unexposed tables are skipped recursively. With tables at positions 0 to 3,
            // adding table 1 while table 2 is hidden selects table 3, and adding table 3 leaves
            // the selection unchanged.
            if (nextTable.Visible == false || nextTable.Exposed == false)
            {
                SelectNextTable(nextTable);
                return;
            }
            treeViewCategories.SelectTable(nextTable, false);
        }

        private void SelectNextField(Field currentField)
        {
            Table table = currentField.Table;
            // Same walk over fields, using Order as the list index and skipping invisible fields,
            // such as the ones hidden on load.
            int nextIndex = currentField.Order + 1;
            if (nextIndex >= table.Fields.Count) return;

            Field nextField = table.Fields[nextIndex];
            if (nextField.Visible == false)
            {
                SelectNextField(nextField);
                return;
            }
            treeViewCategories.SelectField(nextField);
        }

        private void SelectSheetNode(string sheetName)
        {
            // Only top-level nodes are searched, and the first whose tag equals the sheet alias is
            // selected.
            foreach (TreeNode node in treeViewTemplate.Nodes)
            {
                if (node.Tag.ToString().Equals(sheetName))
                {
                    treeViewTemplate.SelectedNode = node;
                    break;
                }
            }
        }

        /// <summary>
        /// Expands the matching sheet and selects the child whose tag is 'TableName\ColumnName'. If
        /// nothing matches, the selection is left alone.
        /// </summary>
        private void SelectColumnNode(string tableNameColumnName, string sheetName)
        {
            foreach (TreeNode node in treeViewTemplate.Nodes)//loop sheets
            {
                if (node.Tag.ToString().Equals(sheetName))
                {
                    node.Expand();
                    foreach (TreeNode column in node.Nodes)//loop columns
                    {
                        if (column.Tag.ToString().Equals(tableNameColumnName))
                        {
                            treeViewTemplate.SelectedNode = column;
                            return;
                        }
                    }
                }
            }
        }

        private void RefreshTemplateTree(bool selectLastAddedField = false)
        {
            string sheetNameToSelect = string.Empty;
            string columnNameToSelect = string.Empty;

            // Only top-level expansion is remembered, by tag, because the nodes are recreated
            // below.
            List<string> expandedNodes = new List<string>();
            foreach (TreeNode node in treeViewTemplate.Nodes)
            {
                if (node.IsExpanded) expandedNodes.Add(node.Tag.ToString());
            }

            // Chooses which node to reselect: the last added field if asked and one is known,
            // otherwise the current selection. A column keeps both its own tag and its parent
            // sheet's tag.
            if (selectLastAddedField && m_selectedField != null)
            {
                sheetNameToSelect = m_selectedField.Table.Alias;
                columnNameToSelect = m_selectedField.Table.Name + "\\" + m_selectedField.Name;
            }
            else if (treeViewTemplate.SelectedNode != null)
            {
                if (treeViewTemplate.SelectedNode.Level == 0)//it is a sheet
                {
                    sheetNameToSelect = treeViewTemplate.SelectedNode.Tag.ToString();
                }
                else
                {
                    columnNameToSelect = treeViewTemplate.SelectedNode.Tag.ToString();
                    sheetNameToSelect = treeViewTemplate.SelectedNode.Parent.Tag.ToString();
                }
            }

            treeViewTemplate.Nodes.Clear();
            // ToTree builds fresh nodes from the designer, using the tree's font, so any node
            // reference held before this point no longer belongs to the tree.
            foreach (TreeNode node in m_presenter.TemplateDesigner.ToTree(treeViewTemplate.Font))
            {
                treeViewTemplate.Nodes.Add(node);

                foreach (string tag in expandedNodes)
                {
                    if (node.Tag.ToString().Equals(tag))
                    {
                        node.Expand();
                        break;
                    }
                }
            }

            // Setting SelectedNode raises AfterSelect again, which reloads the detail panels and
            // rules for the restored node.
            if (!sheetNameToSelect.Equals(string.Empty))
            {
                if (!columnNameToSelect.Equals(string.Empty))
                {
                    SelectColumnNode(columnNameToSelect, sheetNameToSelect);
                }
                else
                {
                    SelectSheetNode(sheetNameToSelect);
                }
            }
        }

        private void UpdateAliases()
        {
            // The data source is cleared first, so nothing stale remains when neither a sheet nor
            // a column is selected.
            listBoxAliases.DataSource = null;

            if (SelectedTable != null)
            {
                listBoxAliases.DataSource = m_presenter.TemplateDesigner.GetTableAliases(SelectedTable.Alias);
            }
            else if (m_selectedField != null)
            {
                listBoxAliases.DataSource = m_presenter.TemplateDesigner.GetColumnAliases(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
            }
        }

        private void AddAlias()
        {
            if (treeViewTemplate.SelectedNode == null)
                return;

            EditAliasForm form = new EditAliasForm();
            form.Alias = "newAlias";
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (treeViewTemplate.SelectedNode.Level == 0)
                {
                    //sheet
                    if (!m_presenter.AddTableAlias(m_selectedField.Table, form.Alias))
                    {
                        Messaging.ShowWarningMessage(Resources.ErrorInvalidSheetAlias);
                        this.AddAlias();
                    }
                }
                else
                {
                    //column

                    if (!m_presenter.AddColumnAlias(m_selectedField, form.Alias))
                    {
                        Messaging.ShowWarningMessage(Resources.ErrorInvalidColumnAlias);
                        this.AddAlias();
                    }
                }
            }
        }

        private void EditAlias()
        {
            // Nothing to edit without aliases or without a selected node.
            if (listBoxAliases.Items.Count <= 0)
                return;

            if (treeViewTemplate.SelectedNode == null)
                return;

            EditAliasForm form = new EditAliasForm();

            // If no alias is highlighted, the first one is edited.
            if (listBoxAliases.SelectedValue == null && listBoxAliases.Items.Count > 0)
                listBoxAliases.SelectedIndex = 0;

            form.Alias = listBoxAliases.SelectedValue.ToString();

            if (form.ShowDialog() == DialogResult.OK)
            {
                // An unchanged alias is not sent to the designer.
                if (form.Alias.Equals(listBoxAliases.SelectedValue.ToString()))
                    return;

                if (treeViewTemplate.SelectedNode.Level == 0)
                {
                    string tableAlias = "";
                    if (SelectedTable != null)
                    {
                        tableAlias = SelectedTable.Alias;
                    }
                    else if (m_selectedField != null)
                    {
                        tableAlias = m_selectedField.Table.Alias;
                    }

                    // The sheet alias comes from the selected table or, failing that, from the
                    // selected field's table. With neither, the edit is dropped.
                    if (string.IsNullOrWhiteSpace(tableAlias))
                        return;

                    //sheet
                    if (!m_presenter.TemplateDesigner.EditSheetAlias(tableAlias, listBoxAliases.SelectedValue.ToString(), form.Alias))
                    {
                        // A rejected alias is reported and the dialog reopens, again starting from
                        // the old alias, until the user enters an accepted one or cancels.
                        Messaging.ShowWarningMessage(Resources.ErrorInvalidSheetAlias);
                        EditAlias();
                        return;
                    }
                }
                else
                {
                    //column
                    if (!m_presenter.TemplateDesigner.EditColumnAlias(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias, listBoxAliases.SelectedValue.ToString(), form.Alias))
                    {
                        Messaging.ShowWarningMessage(Resources.ErrorInvalidColumnAlias);
                        EditAlias();
                        return;
                    }
                }
            }
        }

        private void UpdateRules()
        {
            // Sets the designer's current rules to this column, so the rule handlers' AddRule and
            // RemoveRule calls then apply to it.
            m_presenter.TemplateDesigner.SetCurrentRules(m_selectedField.Name, m_selectedField.Table.Name, m_selectedField.Table.Alias);
            // Raised until the end of the method, so handlers fired by the assignments below don't
            // write back.
            lockConditions = true;

            // Required columns show the tick and can't be unticked. A NotNull rule found below can
            // also tick the box, but it leaves the box enabled.
            if (IsSelectedFieldRequired())
            {
                checkBoxRequired.Checked = true;
                checkBoxRequired.Enabled = false;
            }
            else
            {
                checkBoxRequired.Checked = false;
                checkBoxRequired.Enabled = true;
            }

            // Numeric fields are ticked and locked. For other fields the box starts unticked, and
            // a stored Numeric rule ticks it.
            checkBoxNumeric.Enabled = !m_selectedField.IsNumeric();
            checkBoxNumeric.Checked = m_selectedField.IsNumeric();

            // A field with a list is checked by default. The user can only untick it when the list
            // style is ListOptional.
            if ((m_selectedField.ListId != null) && (m_selectedField.ListId > 0))
            {
                checkBoxList.Checked = true;
                checkBoxList.Enabled = m_selectedField.ListStyle == ListStyle.ListOptional ? true : false;
            }
            else
            {
                checkBoxList.Checked = false;
                checkBoxList.Enabled = false;
            }

            // Defaults set before stored rules are applied: range unticked, Between from 0 to 100,
            // and an empty custom condition.
            checkBoxUnique.Checked = false;
            checkBoxRange.Checked = false;
            comboBoxRange.Text = ValidationRuleDisplayNames.Between;
            textBoxRangeStart.Text = "0";
            textBoxRangeEnd.Text = "100";
            labelAnd.Visible = true;
            textBoxRangeEnd.Visible = true;
            checkBoxCustomCondition.Checked = false;
            textBoxCustomCondition.Text = string.Empty;

            foreach (ValidationRule rule in m_presenter.TemplateDesigner.CurrentRules)
            {
                switch (rule.Type)
                {
                    case ValidationRule.ValidationRuleType.NotNull:
                        checkBoxRequired.Checked = true;
                        break;
                    case ValidationRule.ValidationRuleType.Numeric:
                        checkBoxNumeric.Checked = true;
                        break;
                    case ValidationRule.ValidationRuleType.Unique:
                        checkBoxUnique.Checked = true;
                        break;
                    // Single-bound rules show one value, with the end box hidden, and the combo
                    // box shows the operator's display name.
                    case ValidationRule.ValidationRuleType.GreaterThan:
                    case ValidationRule.ValidationRuleType.GreaterThanOrEqualTo:
                    case ValidationRule.ValidationRuleType.LessThan:
                    case ValidationRule.ValidationRuleType.LessThanOrEqualTo:
                        {
                            checkBoxRange.Checked = true;
                            string data = m_presenter.TemplateDesigner.GetRuleData(rule.Type);
                            comboBoxRange.Text = GetRangeTypeOf(rule.Type);
                            textBoxRangeStart.Text = data;
                            textBoxRangeEnd.Visible = false;
                            labelAnd.Visible = false;
                            break;
                        }
                    case ValidationRule.ValidationRuleType.Between:
                        {
                            checkBoxRange.Checked = true;
                            // Between data is 'start,end' split at the first comma, so '0,100'
                            // gives 0 and 100.
                            string data = m_presenter.TemplateDesigner.GetRuleData(ValidationRule.ValidationRuleType.Between);
                            comboBoxRange.Text = ValidationRuleDisplayNames.Between;
                            textBoxRangeStart.Text = data.Substring(0, data.IndexOf(','));
                            textBoxRangeEnd.Text = data.Substring(data.IndexOf(',') + 1);
                            break;
                        }
                    case ValidationRule.ValidationRuleType.Custom:
                        {
                            checkBoxCustomCondition.Checked = true;
                            textBoxCustomCondition.Text = m_presenter.TemplateDesigner.GetRuleData(ValidationRule.ValidationRuleType.Custom);
                            break;
                        }
                    // These types are stored on the column but have no control in this panel. Any
                    // other type throws, and the selection handler shows the error.
                    case ValidationRule.ValidationRuleType.FromOptionalList:
                    case ValidationRule.ValidationRuleType.FromList:
                    case ValidationRule.ValidationRuleType.StringSize:
                    case ValidationRule.ValidationRuleType.DateTime:
                    case ValidationRule.ValidationRuleType.Parameters:
                    case ValidationRule.ValidationRuleType.Units:
                        break;
                    default:
                        throw new ArgumentException(string.Format(Resources.ErrorInvalidValidationRuleType, rule.Type));
                }
            }
            lockConditions = false;
        }

        /// <summary>
        /// Assumes the textboxes are filled in
        /// </summary>
        private void UpdateRangeCondition()
        {
            // Between joins both boxes with a comma, while the other operators use only the start
            // box: Greater Than with start 5 stores data '5'.
            if (comboBoxRange.Text.Equals(ValidationRuleDisplayNames.Between))
            {
                m_presenter.TemplateDesigner.AddRule(
                    ValidationRule.ValidationRuleType.Between,
                    $"{textBoxRangeStart.Text},{textBoxRangeEnd.Text}");
            }
            else
            {
                m_presenter.TemplateDesigner.AddRule(
                    GetValidationRuleTypeOf(comboBoxRange.Text),
                    textBoxRangeStart.Text);
            }
            UpdateFormTitle();
        }

        /// <summary>
        /// Maps a range rule type to the text shown in the combo box, and throws for non-range
        /// types. UpdateRules calls it only for the four single-bound types.
        /// </summary>
        private string GetRangeTypeOf(ValidationRule.ValidationRuleType rangeValidationRuleType)
        {
            switch (rangeValidationRuleType)
            {
                case ValidationRule.ValidationRuleType.GreaterThan:
                    return ValidationRuleDisplayNames.GreaterThan;
                case ValidationRule.ValidationRuleType.GreaterThanOrEqualTo:
                    return ValidationRuleDisplayNames.GreaterThanOrEqualTo;
                case ValidationRule.ValidationRuleType.LessThan:
                    return ValidationRuleDisplayNames.LessThan;
                case ValidationRule.ValidationRuleType.LessThanOrEqualTo:
                    return ValidationRuleDisplayNames.LessThanOrEqualTo;
                case ValidationRule.ValidationRuleType.Between:
                    return ValidationRuleDisplayNames.Between;
                default:
                    throw new ArgumentException(Resources.ErrorNotRangeType, nameof(rangeValidationRuleType));
            }
        }

        /// <summary>
        /// Reverse of GetRangeTypeOf, matched by exact text. Text matching no operator throws, and
        /// the calling handler shows the error.
        /// </summary>
        private ValidationRule.ValidationRuleType GetValidationRuleTypeOf(string rangeType)
        {
            if (rangeType == ValidationRuleDisplayNames.GreaterThan)
            {
                return ValidationRule.ValidationRuleType.GreaterThan;
            }
            if (rangeType == ValidationRuleDisplayNames.GreaterThanOrEqualTo)
            {
                return ValidationRule.ValidationRuleType.GreaterThanOrEqualTo;
            }
            if (rangeType == ValidationRuleDisplayNames.LessThan)
            {
                return ValidationRule.ValidationRuleType.LessThan;
            }
            if (rangeType == ValidationRuleDisplayNames.LessThanOrEqualTo)
            {
                return ValidationRule.ValidationRuleType.LessThanOrEqualTo;
            }
            if (rangeType == ValidationRuleDisplayNames.Between)
            {
                return ValidationRule.ValidationRuleType.Between;
            }

            throw new ArgumentException(Resources.ErrorNotValidationRuleType, nameof(rangeType));
        }

        private void SetConditionsVisibility(bool visible)
        {
            tabControlConditions.Visible = visible;
            labelConditions.Visible = visible;
        }

        private void SetColumnPropertiesVisibility(bool visible)
        {
            labelDataType.Visible = visible;
            textBoxDataType.Visible = visible;
            labelUnit.Visible = visible;
            textBoxUnit.Visible = visible;
        }

        private bool IsSelectedFieldRequired()
        {
            if (m_selectedField == null)
                return false;
            // A column is required when it is not nullable and has no default value, or is part of
            // the primary key, or is a station foreign key. A non-nullable column with a default
            // is therefore not required.
            if ((!m_selectedField.Nullable && String.IsNullOrEmpty(m_selectedField.DefaultValue)) || m_selectedField.PartOfPrimaryKey || m_selectedField.IsStationFK())
            {
                return true;
            }
            return false;
        }

        private void ShowHideParameterList(bool flag)
        {
            // Only the parameter selector button is toggled; UpdateControls decides by the
            // selected field.
            buttonSelectParameters.Visible = flag;
        }

        public void NewTemplate(string templateName = "")
        {
            // A non-empty name is appended to the dialog's current default file name. With the
            // default 'EDDTemplate' and the name 'Wells', the suggestion becomes
            // 'EDDTemplateWells'.
            if (!string.IsNullOrWhiteSpace(templateName))
            {
                saveTemplateDialog.FileName = saveTemplateDialog.FileName + templateName;
            }

            // The designer is cleared and given the connection string again before the tree is
            // rebuilt empty.
            m_presenter.TemplateDesigner.ClearTemplate();
            m_presenter.TemplateDesigner.SetConnectionString(CoreServices.Data.ClassicConnectionString);
            RefreshTemplateTree();
            // Resetting these controls raises their change handlers, which write an empty
            // submission URL and version 1 to the designer.
            textBoxSubmissionURL.Text = "";
            labelTableColumn.Text = "";
            versionUpDown.Value = 1;
            m_selectedParameters.Clear();
            UpdateAliases();
            UpdateFormTitle();
        }

        /// <summary>
        /// Public entry for adding a batch of fields from outside; a null list does nothing. After
        /// the loop, m_selectedField is the last field added, and the station name column is added
        /// if missing, with an immediate save.
        /// </summary>
        public void AddFieldsToTheTemplate(List<Field> fields)
        {
            if (fields == null)
            {
                return;
            }

            foreach (var field in fields)
            {
                m_selectedField = field;
                m_presenter.AddFieldToSheet(field);
            }

            if (!IsStationNameAddedToTemplate()) { AddStationNameToTemplate(); }

            RefreshTemplateTree();
        }

        public void UpdateFormTitle()
        {
            // The title is the base text, then ' - ' and the file name once the template has a
            // file, then ' *' if there are unsaved changes, for example ' - wells.tmpl *' after
            // the base text. A template without a file never shows the marker.
            Text = Resources.EDDTemplateDesignerFormTitle;
            if (m_presenter.TemplateDesigner.FilePath != string.Empty)
            {
                Text = Text + " - " + System.IO.Path.GetFileName(m_presenter.TemplateDesigner.FilePath);
                if (m_presenter.TemplateDesigner.IsDirty)
                {
                    Text = Text + " *";
                }
            }
        }

        public DialogResult AskToSaveIfNecessary()
        {
            // Returns None when there is nothing to save, otherwise the user's Yes, No or Cancel.
            // A Yes whose save fails or is cancelled becomes Cancel, so callers abort instead of
            // discarding work.
            DialogResult result = DialogResult.None;
            if (m_presenter.TemplateDesigner.IsDirty)
            {
                result = Messaging.ShowYesNoCancelMessage(Resources.AskToSave, false);
                if (result == DialogResult.Yes)
                {
                    if (!SaveTemplate()) return DialogResult.Cancel;
                }
            }
            return result;
        }

        /// <summary>
        /// Sheet the user has selected, set from a sheet node or from the category tree when adding
        /// a table; null while a column is selected.
        /// </summary>
        public Table SelectedTable { get; private set; }

        public void UpdateControls()
        {
            // Index is the node's position among its siblings: 0 disables Move Up, and a missing
            // next sibling disables Move Down.
            bool nodeSelected = treeViewTemplate.SelectedNode != null;
            int nodeIndex = nodeSelected ? treeViewTemplate.SelectedNode.Index : -1;

            buttonAddToTemplate.Enabled = false;
            // Add is enabled only for a field or table in the category tree, not for a category.
            if ((treeViewCategories.SelectedTemplateObject is Field) || (treeViewCategories.SelectedTemplateObject is Table))
            {
                buttonAddToTemplate.Enabled = true;
            }

            buttonRemoveFromTemplate.Enabled = nodeSelected;
            buttonMoveUp.Enabled = nodeSelected && (nodeIndex > 0);
            buttonMoveDown.Enabled = nodeSelected && (treeViewTemplate.SelectedNode.NextNode != null);

            bool aliasesListHasItems = listBoxAliases.Items.Count > 0;
            // Edit Alias needs a selected node and at least one alias in the list, so
            // UpdateAliases must run before this.
            buttonEditAlias.Enabled = nodeSelected && aliasesListHasItems;

            if (m_selectedField != null)
            {
                //show hide list of parameters
                if (KnownTables.SampleAnalysis != null && m_selectedField.IsSimilar(KnownFields.SampleAnalysis.ParameterId, CompareType.Exact, out string _))
                {
                    ShowHideParameterList(true);
                }
                else
                {
                    ShowHideParameterList(false);
                }
            }
        }

        #region events

        private void ButtonSelectParameters_Click(object sender, EventArgs e)
        {
            try
            {
                using (ParameterSelectorForm form = new ParameterSelectorForm())
                {
                    // Sample, station and calculated parameters are hidden in the selector, which
                    // starts with the current selection.
                    form.ShowSampleParameters = false;
                    form.ShowStationParameters = false;
                    form.ShowCalculatedParameters = false;
                    form.SelectedParameters = m_selectedParameters;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Confirming replaces the selection and clears any error icon that
                        // SaveTemplate set; cancelling keeps both.
                        m_selectedParameters = form.SelectedParameters;
                        errorProvider1.SetError(buttonSelectParameters, "");
                    }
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
