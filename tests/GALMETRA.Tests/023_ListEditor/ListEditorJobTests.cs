/*
 * Drives the List Editor module through its own view. A project is opened, the module's toolbar
 * button shows its tab, and the view's private controls are reached and clicked through
 * ProductShell.Field. Prompts are answered through project.Dialogs, which is set up before the
 * click that raises each prompt. Results are checked through BaseServices.Lists and the field's
 * ListId. One test runs a list through its whole life (create, fill, import, save, export, rename,
 * delete); the other checks that a numeric field gets no list when the user declines.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ListEditorModule;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.ListEditor
{
    public class ListEditorJobTests
    {
        private static string[] Values(int? listId)
        {
            // The values are sorted so the assertions do not depend on the order in which rows
            // come back.
            return BaseServices.Lists.GetListData(listId, true).Rows.Cast<DataRow>().Select(r => r["Value"].ToString()).OrderBy(v => v).ToArray();
        }

        [Fact]
        public void TheListEditorMakesAPickListForAFieldFromItsValuesAndACsvFileRenamesExportsAndDeletesIt()
        {
            using (var project = new ModuleProject("ListEditorJob"))
            {
                // This opens the List Editor tab, whose first control is the view cast below.
                ModuleProject.ToolbarButton("List Editor").PerformClick();
                var view = (ListEditorView)ModuleProject.Tab("ListEditor").Controls[0];
                Field parameter = project.Samples["Parameter"];
                // The new-list button acts on the field selected here.
                ProductShell.Field<TemplateTreeView>(view, "templateTreeView").SelectField(parameter);

                // A new list for the field, filled with the field's distinct values.
                project.Dialogs.Type("Parameters");
                // The name "Parameters" is queued before the click, so the prompt the click raises
                // receives it.
                ProductShell.Field<ToolStripItem>(view, "buttonNewList").PerformClick();
                var presenter = ProductShell.Field<ListEditorViewPresenter>(view, "m_presenter");
                // On failure, the message shows the presenter's field and list, the button state,
                // the list count and the dialogs seen, to help tell which step did not happen.
                Assert.True(parameter.ListId.HasValue, presenter.SelectedField + " / " + presenter.SelectedList + " / " + ProductShell.Field<ToolStripItem>(view, "buttonNewList").Enabled + " / " + ProductShell.Field<ToolStripComboBox>(view, "comboBoxLists").Items.Count + " / " + string.Join(" | ", project.Dialogs.Seen));
                // When the distinct-values form opens, its accept button is clicked, or buttonOk
                // if no accept button is set.
                project.Dialogs.Answer("FormFieldDistinctValues", form => ((Button)form.AcceptButton ?? ProductShell.Field<Button>(form, "buttonOk")).PerformClick());
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonUpdateList").PerformClick();

                // More values from a CSV file whose header names the list columns (Name, Image, Description, Include).
                string csv = Path.Combine(project.Folder, "parameters.csv");
                File.WriteAllLines(csv, new[] { "Name,Image,Description,Include", "Chloride,,Cl,True", "Sulfate,,SO4,True" });
                project.Dialogs.File(csv);
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorImportButton").PerformClick();
                // The list is saved before it is read back, so the imported rows are in the stored
                // list.
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorSaveButton").PerformClick();
                int listId = parameter.ListId.Value;
                // Nitrate is not in the CSV, so it comes from the distinct-values step; Chloride
                // and Sulfate come from the import.
                Assert.Equal(new[] { "Chloride", "Nitrate", "Sulfate" }, Values(listId));

                string exported = Path.Combine(project.Folder, "list.csv");
                // The export path is queued before the export button asks for a file.
                project.Dialogs.File(exported);
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorExportButton").PerformClick();
                Assert.Contains("Sulfate", File.ReadAllText(exported));

                project.Dialogs.Type("Water parameters");
                ProductShell.Field<ToolStripItem>(view, "buttonRenameList").PerformClick();
                Assert.Equal("Water parameters", BaseServices.Lists.GetProjectList(listId).Name);

                // Yes is queued for the delete confirmation that the next click raises.
                project.Dialogs.Press(DialogResult.Yes);
                ProductShell.Field<ToolStripItem>(view, "buttonDeleteList").PerformClick();
                // After deletion, the field no longer points at a list.
                Assert.True(parameter.ListId == null, string.Join(" | ", project.Dialogs.Seen));
                Assert.Contains(project.Dialogs.Seen, s => s.EndsWith(": Are you sure you want to delete the selected list?"));
                // The list is gone from the project, not only unlinked from the field.
                Assert.DoesNotContain(BaseServices.Lists.GetProjectLists(), l => l.Id == listId);
            }
        }

        // A numeric field without a list: the label shows that it has none, and a list is made
        // for it only when the user confirms the question that names the field's type.
        [Fact]
        public void ANumericFieldShowsItsListStyleAndGetsAListOnlyWhenConfirmed()
        {
            using (var project = new ModuleProject("ListEditorNumeric"))
            {
                ModuleProject.ToolbarButton("List Editor").PerformClick();
                var view = (ListEditorView)ModuleProject.Tab("ListEditor").Controls[0];
                ProductShell.Field<TemplateTreeView>(view, "templateTreeView").SelectField(project.Samples["Value"]);
                // Before anything is changed, the label reports that the Double field has no list.
                Assert.Equal("List style: (no list)", ProductShell.Field<Label>(view, "labelListStyle").Text);

                // No declines the question the add button raises, so no list is made.
                project.Dialogs.Press(DialogResult.No);
                ProductShell.Field<ToolStripItem>(view, "bindingNavigatorAddNewItem").PerformClick();
                Assert.Contains(project.Dialogs.Seen, s => s.Contains("You are creating a list editor for a Double type field."));
                Assert.Null(project.Samples["Value"].ListId);
            }
        }
    }
}
