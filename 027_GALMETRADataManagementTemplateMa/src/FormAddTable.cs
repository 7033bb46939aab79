/*
 * Collects a category, name and alias for a new table and checks them. It then builds the table in
 * the in-memory template with an ID field and saves it through the template service. Template must
 * be set before use: it fills the category list and is needed on OK for the duplicate-name check
 * and to add the table. If the service refuses the table, the table is taken back out of the
 * template so the two stay in step, and the error is logged and shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Adds a table to a category of the template: its name and alias, with a whole-number "ID"
    /// field that counts up by itself as its primary key. OK writes the table to the database.
    /// </summary>
    public class FormAddTable : BaseForm
    {
        private readonly Label labelCategory = new Label();
        private readonly ComboBox comboBoxCategory = new ComboBox();
        private readonly Label labelName = new Label();
        private readonly TextBox textBoxName = new TextBox();
        private readonly Label labelAlias = new Label();
        private readonly TextBox textBoxAlias = new TextBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        private ITemplate m_template;

        public FormAddTable()
        {
            Text = "Add Table";
            ClientSize = new Size(360, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            labelCategory.Text = Resources.SelectTemplateCategory;
            labelCategory.SetBounds(12, 15, 100, 20);
            comboBoxCategory.SetBounds(118, 12, 230, 21);
            comboBoxCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            labelName.Text = Resources.ColumnName;
            labelName.SetBounds(12, 45, 100, 20);
            textBoxName.SetBounds(118, 42, 230, 20);
            // Both length caps come from NameRestriction, and the name is checked again on OK.
            textBoxName.MaxLength = NameRestriction.MaxSizeName;
            textBoxName.KeyPress += (s, e) => e.Handled = !NameRestriction.ValidKeyPressed(e.KeyChar);
            labelAlias.Text = "Alias";
            labelAlias.SetBounds(12, 75, 100, 20);
            textBoxAlias.SetBounds(118, 72, 230, 20);
            textBoxAlias.MaxLength = NameRestriction.MaxSizeAliasName;
            buttonOK.Text = "OK";
            buttonOK.SetBounds(192, 105, 75, 25);
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(273, 105, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelCategory, comboBoxCategory, labelName, textBoxName, labelAlias, textBoxAlias, buttonOK, buttonCancel });
        }

        public ITemplate Template
        {
            get { return m_template; }
            set
            {
                m_template = value;
                // Clearing first means a new template replaces the old categories; null leaves the
                // list empty.
                comboBoxCategory.Items.Clear();
                if (value != null)
                    comboBoxCategory.Items.AddRange(value.Categories.Cast<object>().ToArray());
            }
        }

        /// <summary>
        /// The category the table goes into; the template's default category when none is set.
        /// </summary>
        public Category SelectedCategory
        {
            get { return comboBoxCategory.SelectedItem as Category; }
            // Null picks the template's default category; if that is not in the list, nothing is
            // selected. Set Template first, or the list is empty and no category can be selected.
            set { comboBoxCategory.SelectedItem = value ?? m_template?.DefaultCategory; }
        }

        public string TableName
        {
            get { return textBoxName.Text.Trim(); }
            set { textBoxName.Text = value; }
        }

        public string TableAlias
        {
            // A blank alias falls back to the name. Example: name "Wells" with no alias gives
            // "Wells".
            get { return string.IsNullOrWhiteSpace(textBoxAlias.Text) ? TableName : textBoxAlias.Text.Trim(); }
            set { textBoxAlias.Text = value; }
        }

        /// <summary>
        /// The table made on OK; null until then.
        /// </summary>
        public Table NewTable { get; private set; }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string error = null;
                // The checks run in order and only the first failure is shown: category, empty
                // name, allowed characters and length, then a name already in the template. A
                // category can be selected only after a template has filled the list, so
                // m_template is set by the last check.
                if (SelectedCategory == null)
                    error = Resources.CateogryNotSelected;
                else if (string.IsNullOrEmpty(TableName))
                    error = Resources.InvalidTableNameEmpty;
                else if (!NameRestriction.ValidCharactersForTableName(TableName) || !NameRestriction.ValidMaxSize(TableName))
                    error = Resources.TableNameCannotBeNull;
                else if (m_template.GetTableByName(TableName) != null)
                    error = string.Format(Resources.errMsgNameAlreadyExists, TableName);
                if (error != null)
                {
                    Messaging.ShowInformationMessage(error);
                    return;
                }

                // The table is built in memory first, so the service receives a complete table.
                Table table = m_template.AddNewTable(TableName, TableAlias, SelectedCategory);
                // Every new table starts with one whole-number ID field that counts up, may not be
                // empty, is visible and serves as its primary key.
                Field id = table.AddNewField("ID", DataType.Integer);
                id.Identity = true;
                id.Nullable = false;
                id.Visible = true;
                table.Visible = true;
                table.SetPrimaryKey(id);
                try
                {
                    // The database write comes after the in-memory add, which the catch below can
                    // undo.
                    BaseServices.TemplateService.AddTable(table);
                }
                catch
                {
                    // Undoes the in-memory add when the write fails, then rethrows. The outer
                    // catch reports the error, the dialog stays open and NewTable stays null.
                    m_template.RemoveTable(table);
                    throw;
                }
                // Set only once the write has succeeded.
                NewTable = table;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
