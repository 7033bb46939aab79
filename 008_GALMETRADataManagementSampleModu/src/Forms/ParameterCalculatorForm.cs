using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.SampleModule.Views;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Calculates a parameter of the checked samples with one of the calculated functions and
    /// stores the results as the samples' values of a measured parameter: only for samples that
    /// lack it (AddOnly), only where it exists (UpdateOnly), or for all.
    /// </summary>
    public class ParameterCalculatorForm : SampleDialog
    {
        private readonly ComboBox comboBoxFunction = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly ComboBox comboBoxTarget = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly ComboBox comboBoxRange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly SampleChecklist listSamples = new SampleChecklist();

        public ParameterCalculatorForm() : base("Calculate Parameters")
        {
            AddRow("Function:", comboBoxFunction);
            AddRow("Store as:", comboBoxTarget);
            AddRow("Samples to update:", comboBoxRange);
            AddRow("Samples:", listSamples, 160);
            comboBoxFunction.Items.AddRange(CoreChemistry.Parameters.GetCalculatedParameters().OfType<IFunction>().OrderBy(f => f.Name).ToArray<object>());
            comboBoxTarget.Items.AddRange(CoreChemistry.Parameters.GetMeasuredParameters().OrderBy(p => p.Name).ToArray<object>());
            comboBoxRange.Items.AddRange(Enum.GetValues(typeof(CalculationRange)).Cast<object>().ToArray());
            comboBoxRange.SelectedItem = CalculationRange.AddOnly;
            // The measured parameter of the same name is proposed for a function.
            comboBoxFunction.SelectedIndexChanged += (s, e) =>
                comboBoxTarget.SelectedItem = comboBoxTarget.Items.Cast<IParameter>().FirstOrDefault(p => p.InternalName == Function?.InternalName) ?? comboBoxTarget.SelectedItem;
        }

        private IFunction Function => comboBoxFunction.SelectedItem as IFunction;

        /// <summary>The number of sample values the last run stored.</summary>
        public int StoredCount { get; private set; }

        protected override bool Accept()
        {
            var target = comboBoxTarget.SelectedItem as IParameter;
            if (Function == null || target == null)
            {
                Messaging.ShowInformationMessage("Choose the function and the parameter that stores its results.");
                return false;
            }
            StoredCount = Calculate(Function, target, (CalculationRange)comboBoxRange.SelectedItem, listSamples.CheckedSamples);
            Messaging.ShowInformationMessage(string.Format("{0} value(s) of {1} stored.", StoredCount, target.Name));
            ChemistryServices.SampleList.ReloadList();
            return true;
        }

        internal static int Calculate(IFunction function, IParameter target, CalculationRange range, System.Collections.Generic.IEnumerable<ISample> samples)
        {
            int count = 0;
            foreach (ISample sample in samples)
            {
                IAnalysisCollection analyses = CoreChemistry.Samples.GetAnalyses(sample);
                bool exists = analyses.ContainsParameter(target);
                if ((range == CalculationRange.AddOnly && exists) || (range == CalculationRange.UpdateOnly && !exists))
                {
                    continue;
                }
                double value = function.Calculate(analyses, target.Unit);
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    continue;
                }
                CoreChemistry.Samples.SetParameterValue(sample, target, value, "Calculated: " + function.Name);
                count++;
            }
            return count;
        }
    }
}
