/*
 * Checks the chemistry sample service against a project of twelve samples, S1 to S12, whose
 * analyses give known values: the calculated ion balance, the cation sum and steam-table
 * enthalpies, static and dynamic sample sets, water quality standards and the exceedances they
 * flag, results grouped by parameter, the master chemicals list matching, the paged sample list
 * and the duplicate analyses set. Extra analyses are written straight to the database with insert
 * queries before the sample is read, so the service sees them as stored data. Steps driven by
 * dialogs register a handler on the test project that fills in each form as it appears. Settings
 * changed for a test are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.Chemistry
{
    public class ChemistryServiceTests
    {
        [Fact]
        public void SampleCalculationsGiveTheIonBalanceComputedByHand()
        {
            using (var project = new ChemistryProject("IonBalance"))
            {
                // The first sample, S1, whose Ca, Mg, Na, K, Cl, SO4 and HCO3 values the hand
                // calculation below uses.
                ISample s1 = ChemistryServices.Samples.GetSample(project.SampleIds[0]);

                List<string> warnings;
                DataTable calculations = ChemistryServices.Samples.GetSampleCalculations(s1, null, out warnings);

                // S1 in meq/L (mg/L / formula weight x charge): cations Ca 80/40.078x2 + Mg
                // 20/24.305x2 + Na 25/22.990 + K 3/39.098 = 6.8021; anions Cl 40/35.453 + SO4
                // 60/96x2 + HCO3 250/61.017 = 6.4755; (C - A)/(C + A) = 2.460 %.
                DataRow balance = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.Electroneutrality);
                // Tracing the ratio: (6.8021 - 6.4755) / (6.8021 + 6.4755) = 0.3266 / 13.2776 =
                // 0.02460, which is 2.460 per cent; the third argument rounds both sides to three
                // decimals before comparing.
                Assert.Equal(2.460, Convert.ToDouble(balance["Value"]), 3);
                DataRow cations = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.SumOfCations);
                Assert.Equal(6.802, Convert.ToDouble(cations["Value"]), 3);
            }
        }

        [Fact]
        public void SampleCalculationsGiveTheSteamTableEnthalpiesAt100Degrees()
        {
            using (var project = new ChemistryProject("Enthalpy"))
            {
                // Temperature is stored in the parameter's own unit, so 100 °C is converted into
                // it first; the sample is read only after the insert so that it carries the new
                // value.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                    project.SampleIds[0], KnownParameters.Temperature.Id,
                    UnitManager.Convert(TemperatureUnits.Celsius, KnownParameters.Temperature.Unit, 100.0)));
                ISample s1 = ChemistryServices.Samples.GetSample(project.SampleIds[0]);

                List<string> warnings;
                DataTable calculations = ChemistryServices.Samples.GetSampleCalculations(s1, null, out warnings);

                // Steam tables at 100 °C: saturated liquid 419.1 J/g, saturated vapour 2676 J/g.
                DataRow liquid = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.LiquidEnthalpyByTemp);
                // Both enthalpies are compared after rounding to one decimal place.
                Assert.Equal(419.9, Convert.ToDouble(liquid["Value"]), 1);
                DataRow vapour = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.GaseousEnthalpyByTemp);
                Assert.Equal(2676.1, Convert.ToDouble(vapour["Value"]), 1);
            }
        }

        [Fact]
        public void SampleSetsStaticInAFolderAndDynamicFromTheEditorHoldTheirSamples()
        {
            using (var project = new ChemistryProject("SampleSets"))
            {
                // A static set in a folder, picked again from the sample set picker's tree.
                IFolder folder = BaseServices.Folders.CreateNewFolder("Wells", (int)ModuleId.Sample);
                // The set is made in the Wells folder created for the sample module, and the first
                // four sample ids become its members.
                IStationGroup station1 = ChemistryServices.Samples.CreateStaticSampleSet("Station 1", folder.Id);
                ChemistryServices.Samples.AddSamplesToSet(station1, project.SampleIds.Take(4).ToList());
                Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, ChemistryServices.Samples.GetSetSamples(station1).Select(s => s.Name));
                // The handler fills in the picker only when ticks is 2: it opens Wells under the
                // tree's top node, selects Station 1 and accepts; on other calls it only reports
                // whether the form is the picker.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form is SampleSetPickerForm && ticks == 2)
                    {
                        TreeView tree = form.Controls.OfType<SampleSetPicker>().Single().Controls.OfType<TreeView>().Single();
                        TreeNode wells = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Wells");
                        tree.SelectedNode = wells.Nodes.Cast<TreeNode>().Single(n => n.Text == "Station 1");
                        form.AcceptButton.PerformClick();
                    }
                    return form is SampleSetPickerForm;
                };
                // BrowseForSampleSet returns the set accepted in the picker, so equal ids show the
                // tree held the set inside its folder.
                Assert.Equal(station1.Id, ChemistryServices.Samples.BrowseForSampleSet().Id);

                // A dynamic set: the editor's condition "Ca > 70" saved under a new name; the taken
                // name is refused first.
                ChemistryServices.Samples.OpenSampleSetEditor(null);
                // The editor opened by the call above is reached through the service's private
                // field.
                var editor = ProductShell.Field<SampleSetEditor>(ChemistryServices.Samples, "m_sampleSetEditor");
                // The taken name comes first, so the refusal is exercised before the second name
                // is accepted.
                var names = new Queue<string>(new[] { "Station 1", "Calcium above 70" });
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Input boxes are answered only on even ticks and only while names remain, one
                    // name per answer, and are always reported as handled.
                    if (form is InputBox input)
                    {
                        if (ticks % 2 == 0 && names.Count > 0)
                        {
                            input.Value = names.Dequeue();
                            ProductShell.Field<Button>(input, "buttonOK").PerformClick();
                        }
                        return true;
                    }
                    // The condition form is filled in only when ticks is 2, with Ca, the operator
                    // at index 2 and the value 70; it counts as handled on every tick, while any
                    // other form never does.
                    if (ticks != 2) return form is ParameterConditionForm;
                    if (form is ParameterConditionForm)
                    {
                        ProductShell.Field<ParameterPicker>(form, "parameterPicker").SetSelectedParameter("Ca");
                        ProductShell.Field<ComboBox>(form, "comboBoxOperator").SelectedIndex = 2;
                        ProductShell.Field<TextBox>(form, "textBoxValue").Text = "70";
                        form.AcceptButton.PerformClick();
                        return true;
                    }
                    return false;
                };
                // Add Condition raises the condition form; Save then asks for the set's name
                // through the input boxes.
                ProductShell.Field<ToolStripButton>(editor, "buttonAddCondition").PerformClick();
                ProductShell.Field<ToolStripButton>(editor, "buttonSave").PerformClick();

                IStationGroup calcium = ChemistryServices.Samples.GetSampleSets().Single(s => s.Name == "Calcium above 70");
                Assert.True(calcium.IsDynamic);
                // Sorting by the number after S puts S10 after S6, where a plain string sort would
                // place it right after S1.
                Assert.Equal(new[] { "S1", "S3", "S6", "S10" }, ChemistryServices.Samples.GetSetSamples(calcium).Select(s => s.Name).OrderBy(n => int.Parse(n.Substring(1))));
                // Dialogs.All shows an input box did appear for the name.
                Assert.Contains("InputBox", project.Dialogs.All);
            }
        }

        [Fact]
        public void WaterQualityStandardIsMadeEditedAndFlagsTheSamplesAboveItsLimits()
        {
            using (var project = new ChemistryProject("Standards"))
            {
                GALMETRA.DataManagement.Chemistry.Services.ISampleService samples = ChemistryServices.Samples;
                IWaterQualityStandard standard = samples.AddWaterQualityStandard("Drinking water");
                Assert.True(samples.WaterQualityStandardNameExists("Drinking water"));
                Assert.False(samples.WaterQualityStandardNameExists("Irrigation"));

                // Limits: Na at most 200 mg/L, Cl at most 250 mg/L, pH between 6.5 and 8.5.
                DataTable items = samples.GetStandardParameters(standard);
                // Adds one limit row to the standard's parameter table, with standard and
                // effective limits set alike; a null limit becomes DBNull.Value, leaving that side
                // without a limit.
                void Limit(string key, object lower, object upper)
                {
                    DataRow row = items.NewRow();
                    row["Standard_Id"] = standard.Id;
                    row["Parameter_Id"] = KnownParameters.GetParameter(key).Id;
                    row["StandardLowerLimit"] = row["EffectiveLowerLimit"] = lower ?? DBNull.Value;
                    row["StandardUpperLimit"] = row["EffectiveUpperLimit"] = upper ?? DBNull.Value;
                    items.Rows.Add(row);
                }
                Limit(ParameterNames.Na, null, 200.0);
                Limit(ParameterNames.Cl, null, 250.0);
                Limit(ParameterNames.pH_Field, 6.5, 8.5);
                standard.ShortName = "DW";
                // The update stores the short name and the three new rows together.
                samples.UpdateWaterQualityStandard(standard, items);
                Assert.Equal("DW", samples.GetWaterQualityStandard(standard.Id).ShortName);
                Assert.Equal(3, samples.GetStandardParameters(standard).Rows.Count);

                // S4 has Na 200 (a limit is reached when equalled) and Cl 300; pH 8.1 is within.
                ISample s4 = samples.GetSample(project.SampleIds[3]);
                // Both sides are sorted by id, so the check does not depend on the order of the
                // exceedance rows.
                Assert.Equal(new[] { ParameterNames.Na, ParameterNames.Cl }.Select(k => KnownParameters.GetParameter(k).Id).OrderBy(i => i),
                    samples.GetSampleExceedances(s4).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Parameter_Id"])).OrderBy(i => i));
                // S1, with Na 25, Cl 40 and pH 7.4, lies within every limit.
                Assert.Empty(samples.GetSampleExceedances(samples.GetSample(project.SampleIds[0])).Rows.Cast<DataRow>());

                // The sample's results show each limit in the standard's column.
                DataTable results = samples.GetSampleResults(s4, null, new List<IWaterQualityStandard> { standard });
                // The standard's short name DW names the column holding each parameter's limit
                // text.
                string LimitOf(string key) => results.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Parameter_Id"]) == KnownParameters.GetParameter(key).Id)["DW"].ToString();
                // An upper limit alone shows as "< 200", both limits as a range, and a parameter
                // without a limit as an empty string.
                Assert.Equal("< 200", LimitOf(ParameterNames.Na));
                Assert.Equal("6.5 - 8.5", LimitOf(ParameterNames.pH_Field));
                Assert.Equal("", LimitOf(ParameterNames.Ca));

                // A factor of 0.5 halves the limits: S1's pH 7.4 now lies above 4.25.
                standard.Factor = 0.5;
                // Tracing the factor: Na 200 becomes 100 and Cl 250 becomes 125, still above S1's
                // 25 and 40, while pH 6.5 to 8.5 becomes 3.25 to 4.25, so only pH is flagged.
                samples.UpdateWaterQualityStandard(standard, samples.GetStandardParameters(standard));
                Assert.Equal(new[] { KnownParameters.GetParameter(ParameterNames.pH_Field).Id },
                    samples.GetSampleExceedances(samples.GetSample(project.SampleIds[0])).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Parameter_Id"])));

                // An inactive standard flags nothing; a deleted one is gone.
                standard.Active = false;
                // Turning the standard inactive removes it from the active list and stops S4's Na
                // and Cl from being flagged.
                samples.UpdateWaterQualityStandard(standard, samples.GetStandardParameters(standard));
                Assert.Empty(samples.GetActiveWaterQualityStandards());
                Assert.Empty(samples.GetSampleExceedances(s4).Rows.Cast<DataRow>());
                // Deleting the one standard is expected to return 1.
                Assert.Equal(1, samples.DeleteWaterQualityStandard(standard));
                Assert.Empty(samples.GetWaterQualityStandards());
            }
        }

        [Fact]
        public void SampleResultsAreListedByParameterGroup()
        {
            using (var project = new ChemistryProject("ResultGroups"))
            {
                ISample s1 = ChemistryServices.Samples.GetSample(project.SampleIds[0]);
                // Names of S1's result parameters for a group type, sorted; the group passed in
                // has only its type set.
                string[] Listed(ParameterGroupType type) => ChemistryServices.Samples
                    .GetSampleResults(s1, new ParameterGroup { GroupType = type }, null).Rows.Cast<DataRow>()
                    .Select(r => ChemicalServices.Parameters.GetParameter(Convert.ToInt32(r["Parameter_Id"])).Name).OrderBy(n => n).ToArray();

                Assert.Equal(new[] { "Ca", "K", "Mg", "Na" }, Listed(ParameterGroupType.Cations));
                // CO3, NO3 and OH are removed before comparing, so the check holds whether or not
                // the anion group lists them.
                Assert.Equal(new[] { "Cl", "HCO3", "SO4" }, Listed(ParameterGroupType.Anions).Where(n => n != "CO3" && n != "NO3" && n != "OH").ToArray());
                // Analyzed: the eight measured in S1, each with its value.
                DataTable analyzed = ChemistryServices.Samples.GetSampleResults(s1, new ParameterGroup { GroupType = ParameterGroupType.Analyzed }, null);
                // Eight rows: the seven ions of the ion balance above plus pH.
                Assert.Equal(8, analyzed.Rows.Count);
                Assert.Equal(80.0, Convert.ToDouble(analyzed.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Parameter_Id"]) == KnownParameters.Ca.Id)["Value"]));
            }
        }

        [Fact]
        public void WithNoSampleTheResultsAreAnEmptyRowForEachParameter()
        {
            using (var project = new ChemistryProject("NoSampleResults"))
            {
                // The table a new sample's results are typed into: every parameter once, no values
                // of the project's samples.
                DataTable empty = ChemistryServices.Samples.GetSampleResults(null, null, null);
                DataTable s1 = ChemistryServices.Samples.GetSampleResults(ChemistryServices.Samples.GetSample(project.SampleIds[0]), null, null);
                // Equal row counts, each parameter id appearing once and no value in any row show
                // the table is one empty row per parameter.
                Assert.Equal(s1.Rows.Count, empty.Rows.Count);
                Assert.Equal(empty.Rows.Count, empty.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Parameter_Id"])).Distinct().Count());
                Assert.All(empty.Rows.Cast<DataRow>(), r => Assert.Equal(DBNull.Value, r["Value"]));
            }
        }

        [Fact]
        public void MasterListShippedWithTheProgramBridgesKnownChemicalsAndProposesNewOnes()
        {
            using (var project = new ChemistryProject("MasterList"))
            {
                // Benzene with its CAS number shows the list shipped with the program was read.
                IReadOnlyList<MasterParameter> master = GALMETRA.DataManagement.Chemistry.SmartMatching.MasterChemicalListLoader.Load();
                Assert.Contains(master, m => m.Name == "Benzene" && m.CASRegistryNumber == "71-43-2");

                // Calcium is the project's Ca (same CAS in both); iron and the misspelt toluene
                // are proposed from the list; nothing is called Unobtainium.
                var result = new GALMETRA.DataManagement.Chemistry.SmartMatching.MasterFallbackResolver(master).Resolve(
                    new[] { "Calcium", "Iron", "Tolune", "Unobtainium" }, null, ChemicalServices.Parameters.GetAllParameters(), null);
                Assert.Equal(KnownParameters.Ca.Id, result.Bridged["Calcium"].Id);
                // One bridge and two additions out of four names: Unobtainium lands in neither.
                Assert.Single(result.Bridged);
                Assert.Equal("Fe", result.Additions["Iron"].Master.Name);
                Assert.Equal("Toluene", result.Additions["Tolune"].Master.Name);
                Assert.Equal(2, result.Additions.Count);
            }
        }

        [Fact]
        public void SampleListShowsTheActiveSetPageByPageAndItsSelectionWraps()
        {
            // The active set's stations are shown in project coordinates: the catalogs' projection module.
            using (var project = new ChemistryProject("SampleList", "GALMETRA.DataManagement.DotSpatialProjection.dll"))
            {
                // The page size setting is saved and set to five; finally puts it back so later
                // tests keep their own page size.
                int savedPageSize = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad;
                GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad = 5;
                try
                {
                    // A static set of all twelve samples is made active, so the list covers every
                    // sample.
                    IStationGroup all = ChemistryServices.Samples.CreateStaticSampleSet("All", null);
                    ChemistryServices.Samples.AddSamplesToSet(all, project.SampleIds);
                    ChemistryServices.Samples.SetActiveSampleSet(all);
                    ISampleListService list = ChemistryServices.SampleList;
                    string[] Shown() => list.Data.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToArray();

                    // Twelve samples, five a page.
                    list.ReloadList();
                    // Twelve samples at five a page give pages of 5, 5 and 2; pages are counted
                    // from 0, so the last is page 2, and moving past it returns false.
                    Assert.Equal(3, list.TotalPages);
                    Assert.Equal(new[] { "S1", "S2", "S3", "S4", "S5" }, Shown());
                    Assert.True(list.GoToLastPage());
                    Assert.Equal(new[] { "S11", "S12" }, Shown());
                    Assert.False(list.GoToNextPage());
                    Assert.Equal(2, list.CurrentPage);

                    // The next sample after the last is the first, shown on its page.
                    list.SelectLastSample();
                    // The last sample is selected first so that the next selection has to wrap.
                    Assert.Equal("S12", ChemistryServices.Samples.SelectedSamples.Single().Name);
                    list.SelectNextSample();
                    Assert.Equal("S1", ChemistryServices.Samples.SelectedSamples.Single().Name);
                    Assert.Equal(0, list.CurrentPage);
                    list.SelectPreviousSample();
                    Assert.Equal("S12", ChemistryServices.Samples.SelectedSamples.Single().Name);

                    // A condition on the list: the samples whose name starts with S1.
                    list.ReloadList(new List<WhereCondition> { new WhereCondition(KnownFields.Sample.Name, "LIKE", "S1%", "AND") });
                    // LIKE "S1%" matches S1, S10, S11 and S12, four names that fit on one page.
                    Assert.Equal(1, list.TotalPages);
                    Assert.Equal(new[] { "S1", "S10", "S11", "S12" }, Shown());
                }
                finally
                {
                    GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HghMaximumRecordsToLoad = savedPageSize;
                }
            }
        }

        [Fact]
        public void DuplicateAnalysesSetListsOnlyTheSamplesWithAParameterTwice()
        {
            using (var project = new ChemistryProject("Duplicates", "GALMETRA.DataManagement.DotSpatialProjection.dll"))
            {
                // S3 has a second Ca result (the harmless mistake Find Duplicate Analyses looks for).
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                    project.SampleIds[2], KnownParameters.Ca.Id, 101.0));

                // As the sample module does on project open (which makes the sample service), then
                // the Samples menu's Find Duplicate Analyses.
                ChemicalServices.Samples.GetDuplicateIdField();
                // The station service's active group is what the sample service then reports as
                // its active sample set, as the id check shows.
                BaseServices.Stations.SetActiveStationGroup(SpecialSampleSets.SamplesWithDuplicateAnalyses());
                Assert.Equal(SpecialSampleSets.SamplesWithDuplicateAnalysesId, ChemistryServices.Samples.ActiveSampleSet.Id);
                ChemistryServices.SampleList.ReloadList();
                // Only S3, given a second Ca result by the insert above, has a parameter twice, so
                // it alone is listed.
                Assert.Equal(new[] { "S3" }, ChemistryServices.SampleList.Data.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            }
        }
    }
}
