/*
 * Fills in a missing parameter for many samples from an expression over other parameters.
 * CheckExpression validates the target and resolves every [name] token to a parameter. Evaluate
 * substitutes one sample's values into the text and computes it with DataTable.Compute. Test runs
 * this for one sample; Calculate runs it for every sample without the target, keeping the results
 * in m_results and the grid. OK writes those results and requires a successful Calculate first,
 * because m_resultTarget is set there and OK is only enabled when there is at least one result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SampleModule.Properties;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// "Calculate Missing Parameters" of the Samples menu: the value of a target parameter is
    /// calculated from an expression over other parameters, written as [short name] (e.g.
    /// "[Ca] * 2.497 + [Mg] * 4.118"), for each sample of the active sample set that has no value
    /// for the target and has every parameter the expression uses. The expression can be tried on
    /// a test sample first; the calculated values are listed and written when the form is closed
    /// with OK.
    /// </summary>
    public class ParameterCalculatorForm : Form
    {
        /// <summary>
        /// Matches a bracketed name with no nested brackets; group 1 is the text inside. For "[Ca]
        /// * 2.497 + [Mg] * 4.118" it yields "Ca" and "Mg".
        /// </summary>
        private static readonly Regex s_token = new Regex(@"\[([^\[\]]+)\]");

        private readonly List<IParameter> m_parameters;
        /// <summary>
        /// Calculated values waiting to be written, one per sample. They are cleared on a new
        /// calculation, on failure, on commit and on cancel.
        /// </summary>
        private readonly Dictionary<ISample, double> m_results = new Dictionary<ISample, double>();
        /// <summary>
        /// Set only after a calculation succeeds, so OK writes to the parameter that was calculated
        /// even if the combo box has changed since.
        /// </summary>
        private IParameter m_resultTarget;

        private ComboBox comboBoxTarget;
        private TextBox textBoxExpression;
        private ComboBox comboBoxTestSample;
        private Button buttonTest;
        private Label labelTestResult;
        private Button buttonCalculate;
        private DataGridView gridResults;
        private Label labelStatus;
        private Button buttonOK;
        private Button buttonCancel;

        public ParameterCalculatorForm()
        {
            InitializeComponent();
            // Null entries are removed and the list is sorted once. The same list resolves
            // expression tokens in CheckExpression.
            m_parameters = ChemicalServices.Parameters.GetAllParameters().Where(p => p != null).OrderBy(p => p.Name).ToList();
            comboBoxTarget.DisplayMember = "Name";
            comboBoxTarget.DataSource = m_parameters.ToList();
            // Setting DataSource selects the first item, so the selection is reset to force the
            // user to choose.
            comboBoxTarget.SelectedIndex = -1;
            comboBoxTestSample.DisplayMember = "Name";
            comboBoxTestSample.DataSource = GetSamples();
            comboBoxTestSample.SelectedIndex = -1;
        }

        /// <summary>The samples of the active sample set, or every sample when no set is active.</summary>
        private static List<ISample> GetSamples()
        {
            IStationGroup set = ChemistryServices.Samples.ActiveSampleSet;
            if (set != null)
            {
                return ChemistryServices.Samples.GetSetSamples(set);
            }
            // Without an active set, every sample id is queried and each sample is loaded one at a
            // time.
            DataTable ids = CoreServices.QueryExecuter.ExecuteDataTable(Query.Select(KnownFields.Sample.Id));
            return ids.Rows.Cast<DataRow>().Select(r => ChemistryServices.Samples.GetSample(Convert.ToInt32(r[0]))).ToList();
        }

        /// <summary>
        /// Checks the target and the expression; gives the parameters the expression names, or null
        /// after telling the user what is wrong.
        /// </summary>
        private List<IParameter> CheckExpression(out IParameter target)
        {
            target = comboBoxTarget.SelectedItem as IParameter;
            if (target == null)
            {
                Messaging.ShowInformationMessage(Resources.NoTargetParameterSelect);
                return null;
            }
            MatchCollection tokens = s_token.Matches(textBoxExpression.Text);
            if (tokens.Count == 0)
            {
                Messaging.ShowInformationMessage(Resources.EnterExpression);
                return null;
            }
            var used = new List<IParameter>();
            foreach (Match token in tokens)
            {
                string shortName = token.Groups[1].Value.Trim();
                // Tokens are matched on InternalName, ignoring case and surrounding spaces, so "[
                // ca ]" finds the same parameter as "[Ca]".
                IParameter parameter = m_parameters.FirstOrDefault(p => string.Equals(p.InternalName, shortName, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                {
                    Messaging.ShowInformationMessage(Resources.NoParameterWithShortName + " " + shortName);
                    return null;
                }
                // Using the target in its own expression is refused.
                if (parameter.Id == target.Id)
                {
                    Messaging.ShowInformationMessage(Resources.CalculationCannotUseTargetParameter);
                    return null;
                }
                // A token that appears twice is added twice; Evaluate only tests membership, so
                // that is harmless.
                used.Add(parameter);
            }
            return used;
        }

        /// <summary>
        /// The expression's value for a sample; NaN when the sample lacks a parameter it uses.
        /// Throws when the expression is not one DataTable.Compute can evaluate.
        /// </summary>
        private double Evaluate(ISample sample, List<IParameter> used)
        {
            IAnalysisCollection analyses = ChemicalServices.Samples.GetAnalyses(sample);
            // A missing input gives NaN instead of an exception, and callers skip or report NaN.
            if (used.Any(p => !analyses.ContainsParameter(p)))
            {
                return double.NaN;
            }
            // Each token becomes its value in parentheses, formatted round-trip in the invariant
            // culture. With Ca = 40.1 and Mg = 12 the example becomes "(40.1) * 2.497 + (12) *
            // 4.118". The parentheses keep a negative value such as -3 as "(-3)".
            string expression = s_token.Replace(textBoxExpression.Text, m =>
            {
                // Finds the parameter again by the same name rule as CheckExpression, which
                // guarantees a match exists in used.
                IParameter parameter = used.First(p => string.Equals(p.InternalName, m.Groups[1].Value.Trim(), StringComparison.OrdinalIgnoreCase));
                return "(" + analyses[parameter].Value.ToString("R", CultureInfo.InvariantCulture) + ")";
            });
            object value;
            // The invariant locale matches the invariant formatting of the substituted numbers.
            using (var table = new DataTable { Locale = CultureInfo.InvariantCulture })
            {
                value = table.Compute(expression, null);
            }
            // A null or DBNull result is treated like a missing value.
            return value == null || value == DBNull.Value ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private void ButtonTest_Click(object sender, EventArgs e)
        {
            List<IParameter> used = CheckExpression(out IParameter target);
            if (used == null)
            {
                return;
            }
            if (!(comboBoxTestSample.SelectedItem is ISample sample))
            {
                Messaging.ShowInformationMessage(Resources.NoTestSampleSelected);
                return;
            }
            double value;
            try
            {
                value = Evaluate(sample, used);
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is FormatException || ex is InvalidCastException)
            {
                Messaging.ShowInformationMessage(Resources.EnterExpression);
                return;
            }
            // Shown to six significant digits; NaN or infinity shows the "not a number" text
            // instead.
            labelTestResult.Text = double.IsNaN(value) || double.IsInfinity(value)
                ? Resources.NotANumber
                : string.Format("{0} = {1:G6}", target.Name, value);
        }

        /// <summary>Calculates the target for the samples that miss it and lists the values.</summary>
        private void ButtonCalculate_Click(object sender, EventArgs e)
        {
            List<IParameter> used = CheckExpression(out IParameter target);
            if (used == null)
            {
                return;
            }
            // Results from an earlier calculation are dropped before the new run.
            m_results.Clear();
            gridResults.Rows.Clear();
            try
            {
                foreach (ISample sample in GetSamples())
                {
                    // Samples that already have the target are never overwritten.
                    if (ChemicalServices.Samples.GetAnalyses(sample).ContainsParameter(target))
                    {
                        continue;
                    }
                    double value = Evaluate(sample, used);
                    // Samples missing an input (NaN) or giving an infinite result are left out
                    // without a message.
                    if (double.IsNaN(value) || double.IsInfinity(value))
                    {
                        continue;
                    }
                    m_results[sample] = value;
                    gridResults.Rows.Add(sample.Name, value);
                }
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is FormatException || ex is InvalidCastException)
            {
                // One bad evaluation discards the whole run, so the grid never shows partial
                // results.
                m_results.Clear();
                gridResults.Rows.Clear();
                Messaging.ShowInformationMessage(Resources.EnterExpression);
                return;
            }
            m_resultTarget = target;
            // The count covers only the listed samples, not the ones skipped.
            labelStatus.Text = m_results.Count + " " + Resources.NSamplesUpdated;
            // OK stays disabled after a calculation that found nothing to write.
            buttonOK.Enabled = m_results.Count > 0;
        }

        /// <summary>
        /// Writes the listed values: an analysis row of the target for each sample (a measured
        /// parameter's row is added, as only samples without one were calculated), or the sample's
        /// field for a sample parameter, once the user agrees.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // A sample-field target overwrites what was entered in the sample's own field.
            if (m_resultTarget.Type == ParameterType.Sample && Messaging.ShowYesNoMessage(Resources.ConfirmSampleFieldWrite) != DialogResult.Yes)
            {
                // Declining leaves the results in place, and the form stays open.
                return;
            }
            foreach (KeyValuePair<ISample, double> result in m_results)
            {
                if (m_resultTarget.Type == ParameterType.Measured)
                {
                    // Measured targets get a new analysis row with the expression text as its
                    // comment, inserted directly through the query executer.
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                        new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value, KnownFields.SampleAnalysis.Comment },
                        result.Key.Id, m_resultTarget.Id, result.Value, textBoxExpression.Text));
                }
                else
                {
                    // Sample-type parameters are set through the samples service, again with the
                    // expression as the comment.
                    ChemicalServices.Samples.SetParameterValue(result.Key, m_resultTarget, result.Value, textBoxExpression.Text);
                }
            }
            // Cleared before closing, so the cancel path cannot report these committed results as
            // cancelled.
            m_results.Clear();
            Messaging.ShowInformationMessage(Resources.CaclulationsCommitted);
            // Reloads the sample list so the new values appear.
            ChemistryServices.SampleList.ReloadList();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // The message appears only when calculated values are being thrown away.
            if (m_results.Count > 0)
            {
                m_results.Clear();
                Messaging.ShowInformationMessage(Resources.CalculationsCancelled);
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Builds the controls in code with fixed positions. The grid and bottom controls are
        /// anchored so they follow resizing.
        /// </summary>
        private void InitializeComponent()
        {
            var labelTarget = new Label { Text = Resources.Parameter, Location = new System.Drawing.Point(12, 15), AutoSize = true };
            comboBoxTarget = new ComboBox { Name = "comboBoxTarget", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 12), Width = 300 };
            var labelExpression = new Label { Text = Resources.FormulaLabel, Location = new System.Drawing.Point(12, 45), AutoSize = true };
            textBoxExpression = new TextBox { Name = "textBoxExpression", Location = new System.Drawing.Point(110, 42), Width = 438 };
            var labelTestSample = new Label { Text = Resources.Sample, Location = new System.Drawing.Point(12, 75), AutoSize = true };
            comboBoxTestSample = new ComboBox { Name = "comboBoxTestSample", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 72), Width = 200 };
            buttonTest = new Button { Name = "buttonTest", Text = "Test", Location = new System.Drawing.Point(320, 71), Width = 90 };
            labelTestResult = new Label { Name = "labelTestResult", Location = new System.Drawing.Point(420, 75), AutoSize = true };
            buttonCalculate = new Button { Name = "buttonCalculate", Text = Resources.CalculateParameterMenuItem, Location = new System.Drawing.Point(110, 104), Width = 200 };
            gridResults = new DataGridView
            {
                Name = "gridResults",
                Location = new System.Drawing.Point(12, 138),
                Size = new System.Drawing.Size(536, 200),
                AllowUserToAddRows = false,
                ReadOnly = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            gridResults.Columns.Add("Sample", Resources.Sample);
            gridResults.Columns.Add("Value", Resources.CalculatedResult);
            labelStatus = new Label { Name = "labelStatus", Location = new System.Drawing.Point(12, 350), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Enabled = false, Location = new System.Drawing.Point(392, 345), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new System.Drawing.Point(473, 345), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

            buttonTest.Click += ButtonTest_Click;
            buttonCalculate.Click += ButtonCalculate_Click;
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Click += ButtonCancel_Click;

            SuspendLayout();
            Controls.AddRange(new Control[] { labelTarget, comboBoxTarget, labelExpression, textBoxExpression, labelTestSample, comboBoxTestSample,
                buttonTest, labelTestResult, buttonCalculate, gridResults, labelStatus, buttonOK, buttonCancel });
            AcceptButton = buttonCalculate;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(560, 380);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.CalculateParameterMenuItem;
            Name = "ParameterCalculatorForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
