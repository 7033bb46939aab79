/*
 * Checks the unit dialog against a two-unit length category loaded into UnitManager: the form
 * lists the category's units, preselects the unit it was given, and returns the picked unit on OK
 * or no unit on Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.StationManager;
using Xunit;

namespace GALMETRA.Tests.StationManager
{
    public class FormUnitTests
    {
        private const int Meters = 300, Feet = 301;

        /// <summary>
        /// xUnit runs this constructor before every test, so each test reloads category 3 with
        /// Meters and Feet.
        /// </summary>
        public FormUnitTests()
        {
            var categories = new DataTable();
            categories.Columns.Add("Id", typeof(int));
            categories.Columns.Add("Name");
            categories.Columns.Add("Description");
            categories.Rows.Add(3, "Length", "");
            var units = new DataTable();
            // The unit columns are added without a type, which is why the multiplier and offset
            // are passed as strings.
            foreach (string column in new[] { "Id", "Name", "ShortName", "Multiplier", "Offset", "UnitCategory_Id", "Default", "Base" })
                units.Columns.Add(column);
            // Meters is both the base and the default unit, with multiplier 1; Feet converts at
            // 0.3048 with no offset.
            units.Rows.Add(Meters, "Meters", "m", "1", "0", 3, true, true);
            units.Rows.Add(Feet, "Feet", "ft", "0.3048", "0", 3, false, false);
            UnitManager.LoadUnits(categories, units);
        }

        [Fact]
        public void ShowsTheColumnsUnitAndReturnsTheUnitPickedOnOk()
        {
            using (var form = new FormUnit(UnitManager.GetUnitCategory(3), UnitManager.GetUnitItem(Feet)))
            {
                form.Show();
                var combo = ProductShell.Field<ComboBox>(form, "comboBoxUnits");
                Assert.Equal(2, combo.Items.Count);
                // Feet is preselected because it is the unit passed in, even though Meters is the
                // category default.
                Assert.Equal(Feet, combo.SelectedValue);

                combo.SelectedValue = Meters;
                ProductShell.Field<Button>(form, "buttonOk").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Same checks identity: the form hands back UnitManager's own item for Meters.
                Assert.Same(UnitManager.GetUnitItem(Meters), form.UnitItem);
            }
        }

        [Fact]
        public void CancelLeavesNoUnit()
        {
            using (var form = new FormUnit(UnitManager.GetUnitCategory(3), UnitManager.GetUnitItem(Meters)))
            {
                form.Show();
                ProductShell.Field<Button>(form, "buttonCancel").PerformClick();
                // Cancel leaves UnitItem null even though Meters was passed in as the starting
                // unit.
                Assert.Null(form.UnitItem);
            }
        }
    }
}
