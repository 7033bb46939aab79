/*
 * Offers a drop-down of the soil lists and saves the chosen one as the project's active list, plus
 * a button that opens the specification editor through the injected launcher. The constructor
 * fills the list once from CoreServices.Soil, with the project's current list preselected.
 * SaveChanges writes the selection back through the same service.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MaterialSpecificationModule.Properties;

namespace GALMETRA.DataManagement.MaterialSpecificationModule.Controls
{
    /// <summary>
    /// The project settings page of the material specifications: picks the soil list the project
    /// uses (saved with the settings) and opens the editor through the module's launcher.
    /// </summary>
    public class SoilSpecificationSettingsControl : SettingsControl
    {
        /// <summary>
        /// Used only by the editor button.
        /// </summary>
        private readonly ISoilSpecificationLauncher m_launcher;
        private readonly Label labelSpecification = new Label();
        private readonly ComboBox comboBoxSpecifications = new ComboBox();
        private readonly Button buttonEditor = new Button();

        public SoilSpecificationSettingsControl(ISoilSpecificationLauncher launcher)
        {
            m_launcher = launcher;
            Text = Resources.SettingsTitle;

            labelSpecification.Text = Resources.SettingsCurrentSpecification;
            labelSpecification.SetBounds(10, 12, 300, 17);
            // DropDownList means the user can only pick one of the loaded lists, never type a
            // name.
            comboBoxSpecifications.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSpecifications.SetBounds(10, 32, 260, 21);
            buttonEditor.Text = Resources.SettingsOpenEditor;
            buttonEditor.SetBounds(10, 64, 160, 25);
            buttonEditor.Click += ButtonEditor_Click;
            Controls.AddRange(new Control[] { labelSpecification, comboBoxSpecifications, buttonEditor });

            LoadSpecifications();
        }

        public override string Key => "MaterialSpecification";

        /// <summary>
        /// The soil lists by name, the project's current one selected.
        /// </summary>
        private void LoadSpecifications()
        {
            // DisplayMember and ValueMember are set before DataSource, so binding uses the Name
            // and Id columns from the start.
            comboBoxSpecifications.DisplayMember = "Name";
            comboBoxSpecifications.ValueMember = "Id";
            comboBoxSpecifications.DataSource = CoreServices.Soil.GetSoilLists();
            DataTable current = CoreServices.Soil.GetProjectSoilList();
            // When the project has no list or the result has no rows, the selection stays as the
            // binding left it; otherwise only the first row's Id is used.
            if (current != null && current.Rows.Count > 0)
            {
                comboBoxSpecifications.SelectedValue = current.Rows[0]["Id"];
            }
        }

        /// <summary>
        /// Makes the chosen soil list the project's material specification.
        /// </summary>
        public override bool SaveChanges()
        {
            // With nothing selected, for example when there are no soil lists, nothing is written,
            // yet the method still returns true.
            if (comboBoxSpecifications.SelectedValue != null)
            {
                // SelectedValue holds the boxed Id column value; Convert.ToInt32 accepts any
                // numeric type it may have.
                CoreServices.Soil.SetActiveSoilList(Convert.ToInt32(comboBoxSpecifications.SelectedValue));
            }
            return true;
        }

        private void ButtonEditor_Click(object sender, EventArgs e)
        {
            try
            {
                // Launcher errors are logged and shown rather than thrown out of the click
                // handler.
                m_launcher.ShowSoilSpecificationForm();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
