using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using Xunit;

namespace GALMETRA.Tests.Core
{
    public class FormWizardTests
    {
        // A step whose action runs on after StartAction returns, until FinishAction is called.
        private class RunningStep : WizardUserControl
        {
            public int Started;

            public override void StartAction()
            {
                Started++;
            }
        }

        // The third step's label clicked on the first step: the first step's action starts once,
        // and the wizard moves on when it finishes.
        [Fact]
        public void AJumpOverAStepWhoseActionIsRunningStartsItOnce()
        {
            var steps = new[] { new RunningStep { Name = "One" }, new RunningStep { Name = "Two", StepIndex = 1 }, new RunningStep { Name = "Three", StepIndex = 2 } };
            using (var wizard = new FormWizard())
            {
                foreach (RunningStep step in steps)
                    wizard.AddWizardUserControl(step);
                wizard.Show();

                LinkLabel three = ProductShell.Field<FlowLayoutPanel>(wizard, "flowLayoutPanelStepsList").Controls.OfType<LinkLabel>().Single(l => l.Text == "Three");
                typeof(FormWizard).GetMethod("Label_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { three, null });
                Assert.Equal(1, steps[0].Started);

                steps[0].FinishAction(true);
                Assert.True(steps[1].Visible && !steps[0].Visible);
                Assert.Equal(0, steps[1].Started);
            }
        }
    }
}
