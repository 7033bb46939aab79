using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EventPlanningModule;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.EventPlanning
{
    public class EventPlannerJobTests
    {
        internal const string Module = "GALMETRA.DataManagement.EventPlanningModule.dll";

        /// <summary>
        /// Drives the wizard: each step's actions run one per tick, then Next is pressed; the
        /// script ends when Finish is pressed on the last step.
        /// </summary>
        internal static Func<Form, bool> Wizard(Dictionary<string, Queue<Action<Control>>> steps, string lastStep)
        {
            return form =>
            {
                var step = form.Controls.Find("panelSteps", true)[0].Controls.OfType<WizardUserControl>().Single(c => c.Visible);
                string name = step.GetType().Name;
                if (steps.TryGetValue(name, out var actions) && actions.Count > 0)
                {
                    actions.Dequeue()(step);
                    return false;
                }
                ProductShell.Find<Button>(form, "buttonNext").PerformClick();
                return name == lastStep;
            };
        }

        internal static void Click(Control root, string button)
        {
            ProductShell.Find<Button>(root, button).PerformClick();
        }

        /// <summary>
        /// The Event Planner tab of a project whose result table's chemical_name field lists the
        /// field parameter "pH".
        /// </summary>
        private static SamplePlanningView FieldParameterPlanner(ModuleProject project)
        {
            project.Dialogs.Dispose();
            ITemplate template = BaseServices.TemplateService.Template;
            Table result = ProductShell.AddStationTable(template, "parameter_result", template.GetTableByName("station").Category, "Station");
            Field chemical = result.AddNewField("chemical_name", DataType.String);
            chemical.ListId = BaseServices.Lists.AddList("Field parameters", ListType.Generic);
            BaseServices.TemplateService.AddTable(result);
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ViewListItem.List_Id, KnownFields.ViewListItem.Value, KnownFields.ViewListItem.Visible }, chemical.ListId.Value, "pH", true));
            ModuleProject.ToolbarButton("Event Planner").PerformClick();
            return (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
        }

        /// <summary>
        /// The "New Event Plan" button of the calendar with its wizard driven: the plan's name, all
        /// stations (after Next without stations, which is refused), no parameters (the question is
        /// answered Yes), a checklist, and, when asked, one schedule whose calendar export question
        /// gets the given answer; Finish saves the plan. The parameter step runs the given action.
        /// </summary>
        internal static void MakePlan(ModalScript script, SamplePlanningView view, string name, DialogResult? schedule, Action<Control> parameters = null)
        {
            var steps = new Dictionary<string, Queue<Action<Control>>>
            {
                ["SamplePlanBasicsView"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => ProductShell.Find<TextBox>(s, "textBoxName").Text = name,
                    s => ProductShell.Find<TextBox>(s, "textBoxComments").Text = "Quarterly round",
                }),
                ["SampleScheduleDueQuery"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => Click(s.FindForm(), "buttonNext"),
                    s => Click(s, "buttonAddAllStations"),
                }),
                ["SamplePlanFieldParametersView"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => script.Press(DialogResult.Yes),
                }),
                ["CheckListView"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => ProductShell.Find<RichTextBox>(s, "richTextBoxCheckList").Text = "Bring a cooler\nCalibrate the meter",
                }),
            };
            if (parameters != null)
            {
                steps["SamplePlanParametersView"] = new Queue<Action<Control>>(new[] { parameters });
                steps["SamplePlanFieldParametersView"] = new Queue<Action<Control>>(new[] { parameters });
            }
            if (schedule.HasValue)
            {
                steps["SampleScheduler"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s =>
                    {
                        // The appointment gets the plan text (export options dialog: OK), is saved
                        // in its dialog, and the export question is answered.
                        script.On("FormEventPlanExportOptions", f => { Click(f, "buttonOK"); return true; });
                        script.On("AppointmentDialog", f => { script.Press(schedule.Value); ((IButtonControl)f.AcceptButton).PerformClick(); return true; });
                        ProductShell.Find<ToolStrip>(s).Items["buttonNew"].PerformClick();
                    },
                });
            }
            script.On("FormWizard", Wizard(steps, "PlanPreviewView"));
            ProductShell.Find<ToolStrip>(view).Items["toolStripButtonPlanning"].PerformClick();
        }

        [Fact]
        public void TheEventPlannerTabMakesAPlanThroughTheWizardAndStoresItWithItsStationsAndSchedule()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlannerJob", Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];

                MakePlan(script, view, "Spring round", DialogResult.No);

                Assert.Contains(script.Seen, s => s.Contains("No stations have been selected."));
                EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                Assert.Equal("Spring round", plan.EventPlanName);
                Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, plan.StationsWithoutApplyToAllStations.Select(s => s.Name).OrderBy(n => n));
                Assert.Equal(new[] { "Bring a cooler", "Calibrate the meter" }, plan.Checklist.Select(c => c.Item));
                Assert.False(plan.Closed);
                EventSchedule schedule = plan.Schedules.Single();
                Assert.Equal(new[] { "MW-1", "MW-2", "MW-3" }, schedule.Stations.Select(s => s.Name).OrderBy(n => n));
            }
        }

        // With the chemistry feature the parameter step lists the project's parameters; it opens on
        // its first entry, "Apply to all", so a parameter added there goes to every station.
        [Fact]
        public void TheParameterStepAddsTheChosenParameterToEveryStationOfThePlan()
        {
            using (var script = new ModalScript())
            using (var project = new GALMETRA.Tests.Chemistry.ChemistryProject("EventPlanParameters", Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                MakePlan(script, view, "Spring round", null, s =>
                {
                    ProductShell.Find<ListBox>(s, "listBoxAllParameter").SelectedIndex = 0;
                    Click(s, "buttonAddSelected");
                });

                EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                Assert.All(plan.StationsWithoutApplyToAllStations, s => Assert.Single(s.ParameterGroups.Single().ParameterCollection));
            }
        }

        // Without it the step lists the values of the result table's chemical_name field; it
        // opens on "Apply to all" too.
        [Fact]
        public void TheFieldParameterStepAddsTheChosenValueToEveryStationOfThePlan()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanFieldParameters", Module))
            {
                var view = FieldParameterPlanner(project);
                MakePlan(script, view, "Spring round", null, s =>
                {
                    ProductShell.Find<UltraGrid>(s, "ultraGridParameters").Rows[0].Selected = true;
                    Click(s, "buttonAddSelected");
                });

                EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                Assert.All(plan.StationsWithoutApplyToAllStations, s => Assert.Equal("pH", s.ParameterGroups.Single().ParameterCollection.Single().Name));
            }
        }

        // Back from the field parameter step and on to it again: the step is refreshed from the
        // plan, and the value chosen before stays with the stations.
        [Fact]
        public void AFieldParameterChosenBeforeGoingBackAndOnAgainStaysWithThePlan()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanFieldParametersBack", Module))
            {
                var view = FieldParameterPlanner(project);
                MakePlan(script, view, "Spring round", null, s =>
                {
                    ProductShell.Find<UltraGrid>(s, "ultraGridParameters").Rows[0].Selected = true;
                    Click(s, "buttonAddSelected");
                    Click(s.FindForm(), "buttonPrevious");
                });

                EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                Assert.All(plan.Stations, s => Assert.Equal("pH", s.ParameterGroups.Single().ParameterCollection.Single().Name));
            }
        }

        // A field parameter chosen for all stations, taken from the first station, then from all
        // stations: no station keeps it.
        [Fact]
        public void AFieldParameterRemovedFromOneStationAndThenFromAllLeavesThePlan()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanFieldParametersRemove", Module))
            {
                var view = FieldParameterPlanner(project);
                MakePlan(script, view, "Spring round", null, s =>
                {
                    var stations = ProductShell.Find<ComboBox>(s, "comboBoxStations");
                    var chosen = ProductShell.Find<UltraGrid>(s, "ultraGridSelectedParameters");
                    ProductShell.Find<UltraGrid>(s, "ultraGridParameters").Rows[0].Selected = true;
                    Click(s, "buttonAddSelected");
                    stations.SelectedIndex = 1;
                    chosen.Selected.Rows.Add(chosen.Rows[0]);
                    Click(s, "buttonRemoveSelected");
                    stations.SelectedIndex = 0;
                    chosen.Selected.Rows.Add(chosen.Rows[0]);
                    Click(s, "buttonRemoveSelected");
                    script.Press(DialogResult.Yes);
                });

                EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                Assert.All(plan.Stations, s => Assert.Empty(s.ParameterGroups ?? new List<GALMETRA.DataManagement.Chemistry.ParameterGroup>()));
            }
        }

        // A plan deleted in Manage Plans takes its schedules with it: the next plan, which gets the
        // freed id, starts without them.
        [Fact]
        public void APlanDeletedInManagePlansLeavesNoScheduleToTheNextPlan()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanDelete", Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                MakePlan(script, view, "Spring round", DialogResult.No);
                script.On("EventPlanPickerForm", f =>
                {
                    var grid = ProductShell.Find<UltraGrid>(f, "ultraGridEventPlan");
                    grid.Selected.Rows.Add(grid.Rows[0]);
                    script.Press(DialogResult.Yes);
                    Click(f, "buttonDelete");
                    Click(f, "buttonCancel");
                    return true;
                });
                ProductShell.Find<ToolStrip>(view).Items["toolStripButtonManageEvents"].PerformClick();

                MakePlan(script, view, "Summer round", null);
                Assert.Empty(DataAccess.GetEventPlanCollection().Single().Schedules);
            }
        }

        // The scheduler opened from the planner's toolbar stands outside any wizard: it opens on
        // the stored schedules.
        [Fact]
        public void TheToolbarsSchedulerOpensOutsideTheWizard()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanScheduler", Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                SampleScheduler scheduler = null;
                script.On("FormBaseUserControlHost", f => { scheduler = ProductShell.Find<SampleScheduler>(f); f.Close(); return true; });
                ProductShell.Find<ToolStrip>(view).Items["toolStripButtonSampleScheduler"].PerformClick();

                Assert.Empty(script.Seen);
                Assert.NotNull(scheduler);
            }
        }
    }
}
