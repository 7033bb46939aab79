/*
 * Lets the user pick a calculated parameter function and a numeric sample field, and on accept
 * evaluates the function for every checked sample. Each sample's analyses are passed in, the
 * result is requested in the function's own unit, and it is written with one update per sample
 * that targets that sample's id. Accept returns true once every update has run, including when no
 * sample is checked and nothing is written.
 */
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Stores a calculated parameter of the checked samples in a numeric field of the sample table.
    /// </summary>
    public class CalcToSampleParameterForm : SampleDialog
    {
        private readonly ComboBox comboBoxFunction = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly ComboBox comboBoxField = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly SampleChecklist listSamples = new SampleChecklist();

        public CalcToSampleParameterForm() : base("Calculated Value to Sample Field")
        {
            AddRow("Function:", comboBoxFunction);
            AddRow("Sample field:", comboBoxField);
            AddRow("Samples:", listSamples, 160);
            // Only calculated parameters that implement IFunction are offered, sorted by name; the
            // combo box shows their Name property.
            comboBoxFunction.Items.AddRange(CoreChemistry.Parameters.GetCalculatedParameters().OfType<IFunction>().OrderBy(f => f.Name).ToArray<object>());
            // Only exposed fields of a numeric type are listed, and they are stored by name and
            // resolved back to fields in Accept.
            comboBoxField.Items.AddRange(KnownTables.Sample.Fields.Where(f => f.Exposed && f.DataType.IsNumeric()).Select(f => (object)f.Name).ToArray());
        }

        protected override bool Accept()
        {
            var function = comboBoxFunction.SelectedItem as IFunction;
            Field field = KnownTables.Sample.GetFieldByName(comboBoxField.SelectedItem as string);
            if (function == null || field == null)
            {
                Messaging.ShowInformationMessage("Choose the function and the sample field.");
                return false;
            }
            foreach (ISample sample in listSamples.CheckedSamples)
            {
                double value = function.Calculate(CoreChemistry.Samples.GetAnalyses(sample), function.Unit);
                // A result that is not a finite number, such as NaN from a missing analysis or
                // infinity from a division by zero, is stored as null rather than as a number.
                object stored = double.IsNaN(value) || double.IsInfinity(value) ? (object)null : value;
                // Only the chosen field of the row whose id equals the sample's id is changed.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { field }, new[] { stored }).Where(Condition.Equal(KnownFields.Sample.Id, sample.Id)));
            }
            return true;
        }
    }
}
