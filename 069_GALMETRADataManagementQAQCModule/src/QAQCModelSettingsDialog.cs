/*
 * Fills two drop-downs from every field of every table in the current template and preselects the
 * fields whose IDs the runner reports as the project's saved references. List fields go into both
 * boxes, while the parameter short-name field goes only into the chemical box. OK requires a pick
 * in each box, saves both IDs as strings through the runner, and then raises OnSettingsDone with
 * the Field objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.QAQCModule
{
    /// <summary>
    /// Picks the project's reference fields: the list field that names the analysis method and
    /// the field that names the chemical (a list field or the parameter short name). OK stores
    /// both field IDs on the project and reports the two fields to the owner.
    /// </summary>
    public class QAQCModelSettingsDialog : Form
    {
        public delegate void SettingsDoneHandler(object sender, EventArgs e, Field methodsField, Field chemicalsField);
        public event SettingsDoneHandler OnSettingsDone;

        /// <summary>
        /// Reads the saved reference IDs and stores the new ones.
        /// </summary>
        private readonly QAQCSQLRunner m_qaqcsql_runner;
        private ComboBox comboBoxMethod;
        private ComboBox comboBoxChemical;

        /// <summary>
        /// Wraps a Field so the drop-down shows it as Table.Field while keeping the object for OK.
        /// </summary>
        private class FieldItem
        {
            public Field Field;
            public override string ToString() { return Field.Table.Name + "." + Field.Name; }
        }

        public QAQCModelSettingsDialog(QAQCSQLRunner qaqcsql_runner)
        {
            m_qaqcsql_runner = qaqcsql_runner;
            Text = "QAQC Reference Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 120);
            Controls.Add(new Label { Text = "Method field:", Left = 10, Top = 14, Width = 100 });
            Controls.Add(new Label { Text = "Chemical field:", Left = 10, Top = 44, Width = 100 });
            comboBoxMethod = new ComboBox { Left = 115, Top = 10, Width = 235, DropDownStyle = ComboBoxStyle.DropDownList };
            comboBoxChemical = new ComboBox { Left = 115, Top = 40, Width = 235, DropDownStyle = ComboBoxStyle.DropDownList };
            var ok = new Button { Text = "OK", Left = 195, Top = 85, Width = 75 };
            var cancel = new Button { Text = "Cancel", Left = 275, Top = 85, Width = 75, DialogResult = DialogResult.Cancel };
            ok.Click += OkButton_Click;
            Controls.AddRange(new Control[] { comboBoxMethod, comboBoxChemical, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // Called from the constructor, so the template must be loaded when the dialog is
            // created.
            LoadFields();
        }

        private void LoadFields()
        {
            string methodID, chemicalID;
            // The IDs come back as strings and are compared with Field.Id.ToString(), so an ID of
            // 12 matches "12" but not " 12".
            m_qaqcsql_runner.GetProjectReferences(out methodID, out chemicalID);
            foreach (Table table in BaseServices.TemplateService.Template.Tables)
            {
                foreach (Field field in table.Fields)
                {
                    bool isList = field.ListId.HasValue;
                    if (isList)
                        Add(comboBoxMethod, field, methodID);
                    // The short-name field is offered as a chemical field even though it has no
                    // list.
                    if (isList || field == Core.Data.KnownFields.Parameter.ShortName)
                        Add(comboBoxChemical, field, chemicalID);
                }
            }
        }

        private static void Add(ComboBox box, Field field, string selectedID)
        {
            int index = box.Items.Add(new FieldItem { Field = field });
            // If several fields match the saved ID, the last one added stays selected; with no
            // match the box starts with nothing selected.
            if (field.Id.ToString() == selectedID)
                box.SelectedIndex = index;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            var method = comboBoxMethod.SelectedItem as FieldItem;
            var chemical = comboBoxChemical.SelectedItem as FieldItem;
            // Without both picks the dialog warns and stays open, and nothing is saved.
            if (method == null || chemical == null)
            {
                MessageBox.Show(this, "Pick the method field and the chemical field.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The IDs are stored before subscribers are told, and the dialog closes only after
            // both.
            m_qaqcsql_runner.SaveQAQCSettingsData(method.Field.Id.ToString(), chemical.Field.Id.ToString());
            if (OnSettingsDone != null)
                OnSettingsDone(this, EventArgs.Empty, method.Field, chemical.Field);
            DialogResult = DialogResult.OK;
        }
    }
}
