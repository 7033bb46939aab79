/*
 * Opens the query results view for a saved samples query and clicks its New Template button. It
 * then checks the report template dialog that opens. Before the click, an answer is registered for
 * the CreateReportTemplateDialog form. That answer records the dialog's title, label and button
 * text, whether the name box lies inside the client area, and the item count of the template list,
 * then closes the form. A single assertion compares the recorded string and prints the dialogs
 * seen when it fails.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.QueryBuilder;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.ReportModule
{
    public class CreateReportTemplateJobTests
    {
        [Fact]
        public void TheQueryResultsNewTemplateButtonOpensTheTemplateDialogLaidOut()
        {
            using (var project = new ModuleProject("ReportTemplateJob", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                // The templates as the program's first start installs them.
                using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
                {
                    zip.ExtractTo(FilesAndFolders.TemplatesFolder);
                }
                CoreServices.QueryBuilder.OpenQueryResults(QueryResultsJobTests.SaveSamplesQuery(project));
                // OpenQueryResults puts the view as the first control of the QueryResults tab.
                var view = (QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0];
                // seen stays null if the dialog never opens, so the assertion fails and lists the
                // dialogs that did open.
                string seen = null;
                project.Dialogs.Answer("CreateReportTemplateDialog", form =>
                {
                    TextBox name = ProductShell.Field<TextBox>(form, "textBoxTemplateName");
                    // The five checks are joined with "|" so that one comparison covers them all
                    // and shows every value on failure.
                    seen = form.Text + "|" + ProductShell.Field<Label>(form, "labelTemplateName").Text + "|" + ProductShell.Field<Button>(form, "buttonOK").Text
                        + "|" + form.ClientRectangle.Contains(name.Bounds) + "|" + ProductShell.Field<ComboBox>(form, "comboTemplates").Items.Count;
                    // Closing the form ends the dialog, so PerformClick below can return.
                    form.Close();
                });

                ProductShell.Field<ToolStripItem>(view, "toolStripButtonNewTemplate").PerformClick();

                Assert.True(seen == "Create Report Template|Template name:|OK|True|1", seen + "\n" + string.Join(" | ", project.Dialogs.Seen));
            }
        }
    }
}
