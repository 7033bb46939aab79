/*
 * Opens the help source dialog on a test product and calls its OK handler directly, so no modal
 * loop runs. The test checks that the online choice comes preselected, that the label shows the
 * product name, and that OK writes the chosen source to the user settings. The earlier setting and
 * the shell state are restored in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.AnonymousUsage;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.HelpModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using Xunit;

namespace GALMETRA.Tests.Help
{
    public class SelectHelpSourceFormTests
    {
        /// <summary>
        /// The dialog reads only the product's name.
        /// </summary>

        [Fact]
        public void OkStoresTheChosenSourceAndOnlineIsPreselected()
        {
            var state = new ShellState(new TestProduct("HelpTest", new string[0]));
            bool previousChoice = UserSettings.Default.UseOnlineHelp;
            try
            {
                using (var form = new SelectHelpSourceForm())
                {
                    var online = ProductShell.Field<RadioButton>(form, "radioButtonOnlineHelp");
                    var local = ProductShell.Field<RadioButton>(form, "radioButtonLocalHelp");
                    Assert.True(online.Checked);
                    Assert.Contains("HelpTest", (ProductShell.Field<Label>(form, "label1")).Text);

                    // The setting is made true first, so a false read below can only come from the
                    // handler storing the local choice.
                    UserSettings.Default.UseOnlineHelp = true;
                    local.Checked = true;
                    online.Checked = false;
                    // ButtonOK_Click is private, so it is found by reflection and invoked with the
                    // form as its sender.
                    typeof(SelectHelpSourceForm).GetMethod("ButtonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { form, EventArgs.Empty });

                    Assert.False(UserSettings.Default.UseOnlineHelp);
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
            finally
            {
                UserSettings.Default.UseOnlineHelp = previousChoice;
                state.Dispose();
            }
        }
    }
}
