/*
 * Collects a measured parameter and a numeric value for one sample. The caller fills
 * AlreadyUsedParameters before showing the dialog, and picking a parameter that the sample already
 * has copies its stored value into the text box. Value is set only when Accept succeeds, so the
 * caller reads it only after an OK result.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Asks for a measured parameter and its value for the selected sample. A parameter the sample
    /// already has starts with its value.
    /// </summary>
    public class FormNewSampleResult : SampleDialog
    {
        private readonly ComboBox comboBoxParameter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly TextBox textBoxValue = new TextBox();

        public FormNewSampleResult() : base("New Result")
        {
            AddRow("Parameter:", comboBoxParameter);
            AddRow("Value:", textBoxValue);
            // No index is selected afterwards, so the value box stays empty until the user picks a
            // parameter.
            comboBoxParameter.Items.AddRange(ChemicalServices.Parameters.GetMeasuredParameters().OrderBy(p => p.Name).ToArray<object>());
            // The dictionary is read when the selection changes, not at construction, so a
            // dictionary the caller assigns after the constructor still takes effect.
            comboBoxParameter.SelectedIndexChanged += (s, e) =>
            {
                // If the parameter is not in the dictionary, the text box keeps whatever was typed
                // before.
                if (SelectedParameter != null && AlreadyUsedParameters.TryGetValue(SelectedParameter.Id, out double value))
                {
                    // The value is written in the current culture so that the parse in Accept,
                    // which uses the same culture, reads it back.
                    textBoxValue.Text = value.ToString(CultureInfo.CurrentCulture);
                }
            };
        }

        /// <summary>The parameters the sample already has, by parameter id, with their values.</summary>
        public Dictionary<long, double> AlreadyUsedParameters { get; set; } = new Dictionary<long, double>();

        public IParameter SelectedParameter => comboBoxParameter.SelectedItem as IParameter;

        public double Value { get; private set; }

        protected override bool Accept()
        {
            // For example, in a culture that uses a decimal comma, "1,5" parses to 1.5 and "1.5"
            // fails.
            if (SelectedParameter == null || !double.TryParse(textBoxValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                Messaging.ShowInformationMessage("Choose a parameter and enter a number.");
                return false;
            }
            Value = value;
            return true;
        }
    }
}
