using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.EventPlanningModule;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.EventPlanning
{
    public class EventPlannerJobTests
    {
        [Fact]
        public void TheEventPlannerButtonOpensTheCalendar()
        {
            using (var project = new ModuleProject("EventPlannerJob", "GALMETRA.DataManagement.EventPlanningModule.dll"))
            {
                ModuleProject.ToolbarButton("Event Planner").PerformClick();
                var view = (SamplePlanningView)ModuleProject.Tab("EventPlanner").Controls[0];
                Assert.NotNull(view);
                Assert.Empty(project.Dialogs.Seen);
            }
        }
    }
}
