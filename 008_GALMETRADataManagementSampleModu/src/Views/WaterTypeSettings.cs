/*
 * Settings page that shows and edits the project's water type calculation settings. The
 * constructor lists the sample table's exposed text fields as choices and then loads the stored
 * project settings. ResetToDefault only shows a fresh default settings object without storing it;
 * only SaveChanges writes the control values back. Key links the page to the stored settings
 * through WaterTypeCalculationSettings.SettingsKey.
 */
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Data;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    /// <summary>
    /// Project settings page of the water type calculation: the sample field that receives the
    /// water type, long or short names, and the major-ion threshold (% meq), stored as JSON in a
    /// project property (WaterTypeCalculationSettings).
    /// </summary>
    public class WaterTypeSettings : SettingsControl
    {
        private readonly ComboBox m_field = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 180, Top = 12, Width = 200 };
        private readonly CheckBox m_longType = new CheckBox { Text = "Long water type (e.g. Ca-Mg-HCO3)", Left = 12, Top = 44, Width = 360 };
        /// <summary>
        /// Limited to 0–100; a stored threshold outside that range makes the assignment in Show
        /// throw.
        /// </summary>
        private readonly NumericUpDown m_threshold = new NumericUpDown { Left = 180, Top = 74, Width = 80, Minimum = 0, Maximum = 100 };

        public WaterTypeSettings()
        {
            Text = "Water type";
            Controls.Add(new Label { Text = "Water type field:", Left = 12, Top = 15, Width = 160 });
            Controls.Add(m_field);
            Controls.Add(m_longType);
            Controls.Add(new Label { Text = "Major ion threshold (%):", Left = 12, Top = 77, Width = 160 });
            Controls.Add(m_threshold);

            // The water type is text on the sample table.
            m_field.Items.AddRange(KnownTables.Sample.Fields.Where(f => f.Exposed && f.DataType == DataType.String).Select(f => (object)f.Name).ToArray());
            // Stored values are loaded after the field list is filled, so the stored field can be
            // selected.
            Show(WaterTypeCalculationSettings.GetProjectSettings());
        }

        public override string Key => WaterTypeCalculationSettings.SettingsKey;

        private void Show(WaterTypeCalculationSettings settings)
        {
            // Selects the field by name, which can only match one of the listed exposed text
            // fields.
            m_field.SelectedItem = settings.WaterTypeField;
            m_longType.Checked = settings.UseLongWaterType;
            m_threshold.Value = settings.MajorIonThreshold;
        }

        public override void ResetToDefault()
        {
            Show(new WaterTypeCalculationSettings());
        }

        public override bool SaveChanges()
        {
            // With no field selected, WaterTypeField is saved as null; the threshold is cast to
            // int.
            WaterTypeCalculationSettings.SaveSettings(new WaterTypeCalculationSettings
            {
                WaterTypeField = m_field.SelectedItem as string,
                UseLongWaterType = m_longType.Checked,
                MajorIonThreshold = (int)m_threshold.Value
            });
            // Always reports success once SaveSettings returns.
            return true;
        }
    }
}
