/*
 * Runs the lab QC assessment end to end on a chemistry project and checks the blank rule against
 * the engine's own settings. The first test seeds detection limits, a list-valued method field, a
 * reference MDL, the QAQC settings, an MDL-only template and a saved query. It then clicks the
 * menu command and drives each dialog from a handler that acts by form type and tick count. Last,
 * it reads the QCFlag column back from the project. Both tests replace process-wide static state,
 * the references file path and the flag document, and put it back in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Altova.Types;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QAQCModule;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Business.Validation;
using GALMETRA.DataManagement.QualityAC.Gui;
using GALMETRA.DataManagement.QualityAC.Io;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.QualityAC.Persistence;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.QualityAC;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinTree;
using Xunit;
using CoreFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using QAQCFields = GALMETRA.DataManagement.QAQCModule.Data.KnownFields;

namespace GALMETRA.Tests.QAQC
{
    public class LabQCAssessmentTests
    {
        /// <summary>The engine's own settings, beside its assembly.</summary>
        private static readonly string s_engineSettings = typeof(TLabQualityFacade).Assembly.Location + ".config";

        /// <summary>
        /// A chemistry project whose calcium results carry detection limits, one above the MDL the
        /// references give; the assessment is run from the menu on a query picked in the query
        /// picker with an MDL template, the results are shown and the flags are written back.
        /// </summary>
        [Fact]
        public void TheAssessmentShowsTheResultsAndWritesTheMdlFlagIntoTheProject()
        {
            // Forces the facade's static constructor to run now, so any static setup it does has
            // already happened when the references path is saved below and then replaced.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TLabQualityFacade).TypeHandle);
            // Kept for the finally block. It must not be null, because its file name is taken
            // through Replace when the path is redirected.
            string savedReferences = TLoggingManager.m_config_file_ref;
            try
            {
                using (new QualityACTests.EngineSettings(s_engineSettings))
                using (var project = new ChemistryProject("LabQC", "GALMETRA.DataManagement.QAQCModule.dll"))
                {
                    // The engine keeps the references file of the first product this process ran (once per
                    // process, as the program runs one product); this test's product has its own folder.
                    TLoggingManager.m_config_file_ref = System.IO.Path.Combine(FilesAndFolders.TemporaryFolderPath,
                        System.IO.Path.GetFileName(savedReferences.Replace('\\', '/')));
                    // The calcium parameter's Id restricts every update and lookup below to the
                    // calcium results.
                    var ca = GALMETRA.DataManagement.Chemistry.Data.KnownParameters.GetParameter(GALMETRA.DataManagement.Chemistry.Data.ParameterNames.Ca);
                    // The project's method field, whose values come from a list, as the references name it.
                    Field method = BaseServices.TemplateService.Template.GetTableByName("SYS_SampleAnalysis").AddNewField("Method", DataType.String);
                    method.Size = 50;
                    method.ListId = BaseServices.Lists.AddList("Methods", ListType.Generic);
                    BaseServices.TemplateService.AddField(method);
                    // Gives the first three samples detection limits of 0.2, 0.8 and 0.2 (index 1
                    // gets 0.8). Against the reference MDL of 0.5 inserted below, only index 1
                    // exceeds: 0.2 < 0.5 < 0.8.
                    for (int s = 0; s < 3; s++)
                    {
                        CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(CoreFields.SampleAnalysis.MDL, s == 1 ? 0.8 : 0.2)
                            .Where(Condition.Equal(CoreFields.SampleAnalysis.SampleId, project.SampleIds[s]), Condition.Equal(CoreFields.SampleAnalysis.ParameterId, ca.Id)));
                    }
                    // Every calcium result gets the same method name as the reference row, so each
                    // result pairs with that row's MDL.
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(method, "EPA 200.7").Where(Condition.Equal(CoreFields.SampleAnalysis.ParameterId, ca.Id)));
                    // The reference row names the chemical "Ca", the same text as the parameter's
                    // short name selected by the query. Its MDL is stored as the string "0.5".
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                        new[] { QAQCFields.RefMethod.Id, QAQCFields.RefMethod.MethodName, QAQCFields.RefMethod.ChemicalName, QAQCFields.RefMethod.MDL }, 1, "EPA 200.7", "Ca", "0.5"));
                    // Passes, as strings, the Id of the new method field and the Id of the
                    // parameter short-name field.
                    new QAQCSQLRunner().SaveQAQCSettingsData(method.Id.ToString(), CoreFields.Parameter.ShortName.Id.ToString());

                    // The template holds only the MDL rule, with no bounds, and is stored under
                    // "MDL check" as its XML. This is why the viewer shows one results tab.
                    var rule = new TRule();
                    rule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.MDL));
                    var rules = new TRuleCollection();
                    rules.AddRule(rule);
                    var template = new TTemplate();
                    template.AddName(new SchemaString("MDL check"));
                    template.AddRules(rules);
                    new QAQCSQLRunner().SaveUpdateQAQCTemplate("MDL check", template.getDOMNode().OuterXml);

                    // Each column is aliased to the source name the engine maps: the batch is
                    // fixed at 'B1', the dilution at 1, and the sample date also serves as the
                    // analysis date. The Id limit keeps samples up to the third one's Id; with
                    // ascending Ids these are the three samples seeded above, giving the three
                    // rows asserted later.
                    IQueryRecord query = BaseServices.Queries.GetNewQueryRecord(false);
                    query.Name = "Calcium results";
                    query.ProjectId = CoreServices.Project.CurrentProject.Id;
                    query.SQL = "SELECT st.Name AS name, 'B1' AS batch_id, s.Name AS sample_id, s.SampleDate AS sample_date, p.ShortName AS chemical_name, "
                        + "a.Value AS result_value, a.Qualifier AS quality_code, a.MDL AS detection_limit, 1 AS dilution_factor, a.Method AS method_name, "
                        + "s.SampleDate AS analysis_date FROM SYS_SampleAnalysis a INNER JOIN SYS_Sample s ON s.Id = a.Sample_Id "
                        + "INNER JOIN Station st ON st.Id = s.Station INNER JOIN Parameter p ON p.Id = a.Parameter_Id "
                        + "WHERE p.ShortName = 'Ca' AND s.Id <= " + project.SampleIds[2];
                    BaseServices.Queries.CreateNewQuery(query);

                    // -1 means the viewer has not yet been read. It also ensures the flag button
                    // is clicked only once.
                    int shownRows = -1;
                    string shownTabs = null;
                    // Any message box the command raises is answered Yes.
                    project.Dialogs.MessageAnswer = DialogResult.Yes;
                    // Called with each open form and a tick count that rises while the form stays
                    // open. The first ticks are let pass for every form so that forms finish
                    // loading before anything is clicked.
                    project.Dialogs.Handle = (form, ticks) =>
                    {
                        if (ticks < 3) return true;
                        // At tick 3 the handler searches every node of the picker's project tree,
                        // depth first, for the saved query by its text. It selects that node and
                        // accepts the form.
                        if (form.GetType().Name == "QueryPickerForm" && ticks == 3)
                        {
                            var tree = ProductShell.Find<ProjectTreeControl>(form);
                            UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().SelectMany(QueryBuilderJobTests.Descendants).First(n => n.Text == "Calcium results");
                            ((IActivable)node.Tag).Select();
                            ((Button)form.AcceptButton).PerformClick();
                            return true;
                        }
                        if (form is TLabQualityTemplateApplication && ticks % 3 == 0)
                        {
                            // Posted, and again while the form stays: its mapping is made once it has been shown.
                            form.BeginInvoke(new MethodInvoker(((Button)form.AcceptButton).PerformClick));
                            return true;
                        }
                        if (form is TLabQualityValidationViewerNew viewer)
                        {
                            // The close button stays disabled until the validation has finished,
                            // so nothing is read before then.
                            if (!ProductShell.Field<Button>(viewer, "closeButton").Enabled) return true;
                            // On the first enabled tick, the handler records the row count and the
                            // tab captions. It then posts a click on the flag button, which brings
                            // up the writer.
                            if (shownRows < 0)
                            {
                                shownRows = ProductShell.Field<TLabQualityController>(viewer, "labQualityController").labQualityDataSet.LabQualityDataTable.Rows.Count;
                                shownTabs = string.Join(",", ProductShell.Field<TabControl>(viewer, "tabControl1").TabPages.Cast<TabPage>().Select(t => t.Text));
                                Button flag = ProductShell.Field<Button>(viewer, "buttonFlag");
                                viewer.BeginInvoke(new MethodInvoker(flag.PerformClick));
                            }
                            else if (!Application.OpenForms.OfType<TLabQualityWriter>().Any())
                            {
                                viewer.Close();
                            }
                            return true;
                        }
                        if (form is TLabQualityWriter writer && ticks == 3)
                        {
                            // "QCFlag" is chosen as the target column, the same column the asserts
                            // read back.
                            ProductShell.Field<ComboBox>(writer, "comboBoxFields").SelectedItem = "QCFlag";
                            Button ok = ProductShell.Field<Button>(writer, "buttonOK");
                            writer.BeginInvoke(new MethodInvoker(ok.PerformClick));
                            return true;
                        }
                        // The writer is kept handled on its later ticks. Any other form is
                        // reported as not handled.
                        return form is TLabQualityWriter;
                    };

                    // Menu texts carry '&' mnemonic markers, which are stripped before comparing.
                    // The asserts that follow rely on the handler having closed every form by the
                    // time this click returns.
                    ProductShell.Items(ShellForm.Instance.MainMenuStrip.Items).First(i => i.Text.Replace("&", "") == "Perform Lab QC Assessment").PerformClick();

                    // The message lists every dialog seen, so a wrong count shows where the run
                    // went.
                    Assert.True(shownRows == 3, shownRows + project.Dialogs.All);
                    // Only the template's rule has its results tab.
                    Assert.Equal("MDL results", shownTabs);
                    object flag = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(CoreFields.SampleAnalysis.QCFlag)
                        .Where(Condition.Equal(CoreFields.SampleAnalysis.SampleId, project.SampleIds[1]), Condition.Equal(CoreFields.SampleAnalysis.ParameterId, ca.Id)));
                    // Sample S2's detection limit 0.8 is above the 0.5 the references give for EPA 200.7 and calcium.
                    Assert.Equal("Max DL", Convert.ToString(flag));
                    // Sample index 0 has a limit of 0.2, below the reference 0.5, so it gets no
                    // flag. Convert.ToString turns both null and DBNull into "".
                    object other = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(CoreFields.SampleAnalysis.QCFlag)
                        .Where(Condition.Equal(CoreFields.SampleAnalysis.SampleId, project.SampleIds[0]), Condition.Equal(CoreFields.SampleAnalysis.ParameterId, ca.Id)));
                    Assert.Equal("", Convert.ToString(other));
                }
            }
            finally
            {
                // Restored even when an assert fails, so later tests in the process see the
                // original references file.
                TLoggingManager.m_config_file_ref = savedReferences;
            }
        }

        /// <summary>
        /// The blank check picks its rows by the blank quality code the engine's settings give: of two
        /// results above their detection limit, only the one coded as a blank is a violation.
        /// </summary>
        [Fact]
        public void TheBlankCheckMatchesTheBlankQualityCodeOfTheSettings()
        {
            // The flag document is static and shared, so the previous one is kept and put back in
            // finally.
            System.Xml.XmlDocument savedFlags = TLabQualityController.m_qaqc_flag_doc;
            try
            {
                using (new QualityACTests.EngineSettings(s_engineSettings))
                {
                    var flags = new System.Xml.XmlDocument();
                    flags.LoadXml("<?xml version='1.0'?><root><Data/></root>");
                    // Each violation is appended as an Item under root/Data, so a fresh document
                    // with an empty Data element makes the first Item this test's.
                    TLabQualityController.m_qaqc_flag_doc = flags;
                    // Read through the settings file installed above, not through any cached
                    // sections.
                    string blank = new TLabQualityController().BlankMeasuredQualityCode;
                    Assert.False(string.IsNullOrEmpty(blank));
                    // Both results exceed their limit of 0.5 (0.6 and 0.9), but only S0 carries
                    // the blank code. So the single violation must be S0's.
                    TLabQualityDataSet data = QualityACTests.Data(
                        new object[] { "S0", "Lead", blank, 0.6, 0.5 }, new object[] { "S1", "Lead", "", 0.9, 0.5 });
                    var strategy = new TLabQualityBlanksValidationStrategy(blank);
                    strategy.SetDataSet(data);
                    int violations = 0;
                    strategy.ViolationFound += (s, e) => violations++;
                    strategy.Validate();
                    Assert.Equal(1, violations);
                    Assert.Equal("S0", ((System.Xml.XmlElement)flags.SelectSingleNode("root/Data/Item")).GetAttribute("Sample"));
                }
            }
            finally
            {
                TLabQualityController.m_qaqc_flag_doc = savedFlags;
            }
        }
    }
}
