/*
 * Closes event plans through the planner's closure wizard inside a module project, with
 * ModalScript answering every modal form. The first test builds a plan with past dates by driving
 * the creation wizard directly. It then reopens the project with the reminder settings on, sees
 * the overdue plan listed and closes it. The second test makes a plan with a schedule through
 * MakePlan and closes it. Each step's actions run one per visit, so the order in each queue is the
 * order of the user's actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.EventPlanning
{
    public class EventPlanClosureTests
    {
        /// <summary>
        /// The plan is closed through the Report button's closure wizard: picked in its plan list,
        /// Next without collected stations (refused), all stations ticked as collected, and the
        /// closure acknowledged by J. Field.
        /// </summary>
        private static void ClosePlan(ModalScript script, SamplePlanningView view)
        {
            // On the collection check step, the first action presses Next with no station ticked,
            // which the wizard refuses; the second ticks Select All so the following Next goes
            // through. The script ends on PlanClosureConfirm once the closer's name and the
            // acknowledgement are set.
            script.On("FormWizard", EventPlannerJobTests.Wizard(new Dictionary<string, Queue<Action<Control>>>
            {
                ["PlanClosure"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s =>
                    {
                        // The picker handler is registered before Browse is clicked, because
                        // Browse opens the picker modally.
                        script.On("EventPlanPickerForm", f =>
                        {
                            var grid = ProductShell.Find<UltraGrid>(f, "ultraGridEventPlan");
                            // The only plan is made both active and selected before OK is pressed.
                            grid.ActiveRow = grid.Rows[0];
                            grid.Selected.Rows.Add(grid.Rows[0]);
                            EventPlannerJobTests.Click(f, "buttonOK");
                            return true;
                        });
                        EventPlannerJobTests.Click(s, "buttonBrowse");
                    },
                }),
                ["QAQCCollectionCheck"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => EventPlannerJobTests.Click(s.FindForm(), "buttonNext"),
                    s => ProductShell.Find<CheckBox>(s, "checkBoxSelectAll").Checked = true,
                }),
                ["PlanClosureConfirm"] = new Queue<Action<Control>>(new Action<Control>[]
                {
                    s => ProductShell.Find<TextBox>(s, "textBoxPlanClosedBy").Text = "J. Field",
                    s => ProductShell.Find<CheckBox>(s, "checkBoxAcknowledgement").Checked = true,
                }),
            }, "PlanClosureConfirm"));
            // The Report button is what opens the closure wizard scripted above.
            ProductShell.Find<ToolStrip>(view).Items["toolStripButtonReport"].PerformClick();
        }

        // A plan that started 30 days ago is reminded when the project opens again (reminder
        // after 7 days on); the closure wizard loads it, refuses stations neither sampled nor
        // commented, and closes it once all are ticked as collected and the closure is
        // acknowledged.
        [Fact]
        public void AnOverduePlanIsRemindedOnOpeningAndClosedThroughTheClosureWizard()
        {
            // Both reminder settings are user-wide, so they are kept here and restored in finally.
            bool reminderOn = UserSettings.Default.EventPlanReminderOn;
            int reminderDays = UserSettings.Default.EventPlanReminderAfterXDays;
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanClosure", EventPlannerJobTests.Module))
            {
                try
                {
                    project.Dialogs.Dispose();
                    ModuleProject.ToolbarButton("Event Planner").PerformClick();
                    var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                    // The plan starts 30 days ago and ends 28 days ago, so it is already past due
                    // when the project opens again.
                    script.On("FormWizard", EventPlannerJobTests.Wizard(new Dictionary<string, Queue<Action<Control>>>
                    {
                        ["SamplePlanBasicsView"] = new Queue<Action<Control>>(new Action<Control>[]
                        {
                            s => ProductShell.Find<TextBox>(s, "textBoxName").Text = "Winter round",
                            s => ProductShell.Find<DateTimePicker>(s, "dateTimePickerStartDate").Value = DateTime.Today.AddDays(-30),
                            s => ProductShell.Find<DateTimePicker>(s, "dateTimePickerEndDate").Value = DateTime.Today.AddDays(-28),
                        }),
                        ["SampleScheduleDueQuery"] = new Queue<Action<Control>>(new Action<Control>[] { s => EventPlannerJobTests.Click(s, "buttonAddAllStations") }),
                        ["SamplePlanFieldParametersView"] = new Queue<Action<Control>>(new Action<Control>[] { s => script.Press(DialogResult.Yes) }),
                    }, "PlanPreviewView"));
                    ProductShell.Find<ToolStrip>(view).Items["toolStripButtonPlanning"].PerformClick();

                    // The plan started 30 days ago, more than the 7-day threshold, so reopening
                    // the project must remind of it.
                    UserSettings.Default.EventPlanReminderOn = true;
                    UserSettings.Default.EventPlanReminderAfterXDays = 7;
                    string file = CoreServices.Project.CurrentProject.FullProjectPath;
                    // Reopening the current project file shows the reminder as an ordinary open
                    // form, not through the modal script.
                    CoreServices.Project.OpenProjectFile(file);
                    Form reminder = Application.OpenForms.Cast<Form>().Single(f => f is EventPlanReminderForm);
                    var overdue = ProductShell.Find<UltraGrid>(reminder, "ultraGridEventPlan");
                    Assert.Equal(new[] { "Winter round" }, overdue.Rows.Select(r => ((EventPlanModel)r.ListObject).EventPlanName));
                    // The reminder is closed so that it cannot get in the way of the closure
                    // wizard.
                    reminder.Close();

                    // The project was reopened, so the tab's view is looked up again instead of
                    // reusing the old one.
                    view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                    ClosePlan(script, view);

                    // This is the refusal caused by the first Next on the collection check step.
                    Assert.Contains(script.Seen, s => s.EndsWith("Result cannot be approved due to some stations not sampled (or sample not uploaded) and without comments."));
                    EventPlanModel plan = DataAccess.GetEventPlanCollection().Single();
                    Assert.True(plan.Closed);
                    Assert.Equal("J. Field", plan.ClosedBy);
                    // Select All marked every station as collected.
                    Assert.All(plan.StationsWithoutApplyToAllStations, s => Assert.True(s.IsCollected));
                }
                finally
                {
                    UserSettings.Default.EventPlanReminderOn = reminderOn;
                    UserSettings.Default.EventPlanReminderAfterXDays = reminderDays;
                }
            }
        }

        [Fact]
        public void APlanWithAScheduleOfItsStationsIsClosedThroughTheClosureWizard()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("EventPlanScheduleClosure", EventPlannerJobTests.Module))
            {
                project.Dialogs.Dispose();
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                // The calendar export question is answered No, so the plan has a schedule but no
                // exported file.
                EventPlannerJobTests.MakePlan(script, view, "Spring round", DialogResult.No);

                ClosePlan(script, view);

                // Closing a plan that has a schedule must not fail on a database constraint.
                Assert.DoesNotContain(script.Seen, s => s.Contains("constraint"));
                Assert.True(DataAccess.GetEventPlanCollection().Single().Closed);
            }
        }
    }
}
