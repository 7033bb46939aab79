/*
 * Opens the QAQC references dialog on a new SQLite project, adds one row with method, chemical,
 * MDL and a fourth value, and presses OK. It then checks that REF_Method holds exactly that row,
 * with the MDL kept as the text "0.5".
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QAQCModule;
using Xunit;

namespace GALMETRA.Tests.QAQC
{
    public class QAQCReferencesTests
    {
        [Fact]
        public void TheReferencesCommandStoresAReferenceMethodWithItsDetectionLimit()
        {
            using (var shell = new ProductShell(new TestProduct("QAQCJob", new[] { "GALMETRA.DataManagement.QAQCModule.dll" }, "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Lab"));
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is QAQCReferenceDialog)) return false;
                    if (ticks < 3) return true;
                    if (ticks == 3)
                    {
                        var grid = ProductShell.Field<DataGridView>(form, "dataGridViewRef");
                        ProductShell.Field<Button>(form, "buttonAdd").PerformClick();
                        // Add appends its new row at the end, so the last row is the one to fill.
                        DataGridViewRow row = grid.Rows[grid.Rows.Count - 1];
                        ((DataGridViewComboBoxColumn)grid.Columns[1]).Items.Add("EPA 200.8");
                        ((DataGridViewComboBoxColumn)grid.Columns[2]).Items.Add("Arsenic");
                        // A combo-box cell's value must be among its column's Items, which is why
                        // those Items were added first.
                        row.Cells[1].Value = "EPA 200.8";
                        row.Cells[2].Value = "Arsenic";
                        row.Cells[3].Value = "0.5";
                        row.Cells[4].Value = "180";
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                    }
                    // The dialog is handled for up to 20 ticks and then left to close.
                    return ticks < 20;
                };

                shell.Command("QAQC References").PerformClick();

                // Single fails on zero or several rows, so a duplicate insert is caught as well.
                DataRow stored = CoreServices.Data.General.GetTable("REF_Method").Rows.Cast<DataRow>().Single();
                Assert.Equal("EPA 200.8", stored["MethodName"]);
                Assert.Equal("Arsenic", stored["ChemicalName"]);
                Assert.Equal("0.5", stored["MDL"]);
            }
        }
    }
}
