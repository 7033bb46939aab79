/*
 * Exercises the template manager view outside the program's menus. Each test opens a new SQLite
 * project in a ProductShell, builds a TemplateManagerView over BaseServices.TemplateService and
 * shows it. It then pumps messages once with Application.DoEvents before reaching into private
 * controls by field name. The first test answers the add-table, add-field and export dialogs
 * through shell.Handle and checks the project data and the saved file after each toolbar button;
 * the second calls the default-value validation handler directly by reflection. Both put the
 * process-wide GridSettings.UnhiddenFields back in finally.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.TemplateManager;
using Xunit;

namespace GALMETRA.Tests.TemplateManager
{
    public class TemplateManagerTests
    {
        /// <summary>
        /// The template manager is a library nothing in the program opens: as its example, it is
        /// opened on the open project's template, a table and a field are added through its own
        /// dialogs and the template is saved to a file.
        /// </summary>
        [Fact]
        public void TheTemplateManagerAddsATableAndAFieldAndSavesTheTemplate()
        {
            // Closing the manager hands its unhidden fields to the shell's grids (a global).
            var unhiddenFields = GALMETRA.DataManagement.Core.GridSettings.UnhiddenFields;
            try
            {
                using (var shell = new ProductShell(new TestProduct("TemplateManagerJob", new string[0], "SQLite")))
                {
                    CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                    string file = Path.Combine(shell.Folder, "wells.tmpl");
                    shell.Handle = (form, ticks) =>
                    {
                        // Before tick 3 only the three template dialogs are answered true; any
                        // other form gets false.
                        if (ticks < 3) return form is FormAddTable || form is AddNewFieldForm || form is ExportTemplateForm;
                        if (form is FormAddTable addTable && ticks == 3)
                        {
                            // The dialog's first text box takes the name, and OK is found by its
                            // caption.
                            ProductShell.Controls(form).OfType<TextBox>().First().Text = "Pumps";
                            ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text == "OK"));
                            return true;
                        }
                        if (form is AddNewFieldForm && ticks == 3)
                        {
                            ProductShell.Controls(form).OfType<TextBox>().First().Text = "Rate";
                            ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text == "OK"));
                            return true;
                        }
                        if (form is ExportTemplateForm export && ticks == 3)
                        {
                            // The export dialog's file name is set directly rather than typed,
                            // then Save is clicked.
                            export.FileName = file;
                            ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text == "Save"));
                            return true;
                        }
                        // After tick 3 a form is answered true until tick 6, but a message box is
                        // answered false at once.
                        return ticks < 6 && !(form.GetType().Name == "MessageBoxForm");
                    };
                    using (var view = new TemplateManagerView(BaseServices.TemplateService, BaseServices.TemplateService.GetTemplateSaveOptions()))
                    {
                        view.Show();
                        Application.DoEvents();
                        var tree = ProductShell.Field<GALMETRA.DataManagement.Data.Design.TemplateTreeView>(view, "templateTreeView");
                        // The add-table dialog this button opens is filled with Pumps by the
                        // handler above.
                        ProductShell.Field<ToolStripButton>(view, "toolStripButtonAddTable").PerformClick();
                        Assert.True(CoreServices.Data.General.TableExists("Pumps"), shell.Seen);

                        // The new table is selected in the tree so that the add-field button adds
                        // to Pumps. The table view's name box confirms the selection.
                        tree.SelectTable(BaseServices.TemplateService.GetTableByName("Pumps"), false);
                        Assert.Equal("Pumps", ProductShell.Field<TextBox>(ProductShell.Field<TableView>(view, "m_tableView"), "textBoxTableName").Text);
                        ProductShell.Field<ToolStripButton>(view, "toolStripButtonAddField").PerformClick();
                        Assert.True(CoreServices.Data.General.GetTableData("Pumps").Columns.Contains("Rate"), shell.Seen);

                        // Save As goes through the export dialog, which the handler answers with
                        // the path in file.
                        ProductShell.Field<ToolStripButton>(view, "toolStripButtonSaveAs").PerformClick();
                        Assert.True(File.Exists(file), shell.Seen);
                        // The table and field editors laid out their rows (no layout error was shown).
                        Assert.DoesNotContain(shell.Dialogs.Texts, t => t.Contains("Index was out of range"));
                        view.Close();
                    }
                }
            }
            finally
            {
                GALMETRA.DataManagement.Core.GridSettings.UnhiddenFields = unhiddenFields;
            }
        }

        // A default value one character longer than its text field's size is refused where it is
        // entered.
        [Fact]
        public void ADefaultValueLongerThanTheFieldIsRefused()
        {
            var unhiddenFields = GALMETRA.DataManagement.Core.GridSettings.UnhiddenFields;
            try
            {
                using (var shell = new ProductShell(new TestProduct("TemplateManagerDefault", new string[0], "SQLite")))
                {
                    CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                    using (var view = new TemplateManagerView(BaseServices.TemplateService, BaseServices.TemplateService.GetTemplateSaveOptions()))
                    {
                        view.Show();
                        Application.DoEvents();
                        // The first string field that has a size and is not required. First throws
                        // if the template has none.
                        var field = BaseServices.TemplateService.Template.Tables.SelectMany(t => t.Fields.Cast<GALMETRA.DataManagement.Data.Field>())
                            .First(f => f.DataType == GALMETRA.DataManagement.Data.DataType.String && f.Size > 0 && !f.Required);
                        ProductShell.Field<GALMETRA.DataManagement.Data.Design.TemplateTreeView>(view, "templateTreeView").SelectField(field);
                        var fieldView = ProductShell.Field<FieldView>(view, "m_fieldView");
                        // One character over the field's size, for example 51 characters for a
                        // size of 50.
                        ProductShell.Field<TextBox>(fieldView, "textBoxDefaultValue").Text = new string('a', field.Size + 1);
                        var entered = new System.ComponentModel.CancelEventArgs();
                        // The private Validating handler is invoked with a null sender and fresh
                        // CancelEventArgs, so the outcome is read from Cancel without moving
                        // focus.
                        typeof(FieldView).GetMethod("TextBoxDefaultValue_Validating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(fieldView, new object[] { null, entered });

                        // Cancel set means the entry was refused. The message names the field and
                        // its size.
                        Assert.True(entered.Cancel, field.Name + " " + field.Size + "\n" + shell.Seen);
                        view.Close();
                    }
                }
            }
            finally
            {
                GALMETRA.DataManagement.Core.GridSettings.UnhiddenFields = unhiddenFields;
            }
        }
    }
}
