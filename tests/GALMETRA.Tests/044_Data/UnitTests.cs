/*
 * Checks the unit conversion layer against a small catalogue held in memory. The constructor
 * builds a category table and a unit table and hands both to UnitManager.LoadUnits, so every test
 * runs after that load and looks units up by the ids in the constants. The tests cover the parser
 * for space-separated lists, conversion inside a category with a multiplier and an offset, lookup
 * by category and short name, and the refusal to convert across categories.
 */
using System;
using System.Collections;
using System.Data;
using GALMETRA.DataManagement.Data;
using Xunit;

namespace GALMETRA.Tests.Data
{
    public class UnitTests
    {
        private const int Meters = 300, Feet = 301, Kelvin = 500, Celsius = 501;

        public UnitTests()
        {
            var categories = new DataTable();
            categories.Columns.Add("Id", typeof(int));
            categories.Columns.Add("Name");
            categories.Columns.Add("Description");
            categories.Rows.Add(3, "Length", "");
            categories.Rows.Add(5, "Temperature", "");

            var units = new DataTable();
            // Columns added without a type hold strings, so the multipliers, offsets and flags
            // below are stored as text.
            foreach (string column in new[] { "Id", "Name", "ShortName", "Multiplier", "Offset", "UnitCategory_Id", "Default", "Base" })
                units.Columns.Add(column);
            units.Rows.Add(Meters, "Meters", "m", "1", "0", 3, true, true);
            units.Rows.Add(Feet, "Feet", "ft", "0.3048", "0", 3, false, false);
            units.Rows.Add(Kelvin, "Kelvin", "K", "1", "0", 5, false, true);
            // Celsius has multiplier 1 and offset -273.15. The test below expects 20 C to become
            // 293.15 K, which is 20 minus that offset.
            units.Rows.Add(Celsius, "Celsius", "C", "1", "-273.15", 5, true, false);
            UnitManager.LoadUnits(categories, units);
        }

        [Fact]
        public void ParserReadsAndWritesSpaceSeparatedLists()
        {
            ArrayList powers = UnitStringParser.Parse(" 1  -2 ", typeof(int));
            ArrayList factors = UnitStringParser.Parse("0.5 1e3", typeof(double));

            Assert.Equal(new object[] { 1, -2 }, powers.ToArray());
            Assert.Equal(new object[] { 0.5, 1000.0 }, factors.ToArray());
            // Concatenate joins the parsed values with single spaces, so the extra spaces in the
            // input are not kept.
            Assert.Equal("1 -2", UnitStringParser.Concatenate(powers));
        }

        [Fact]
        public void ConvertsBetweenUnitsOfACategory()
        {
            // Feet has multiplier 0.3048, so 3.048 m is expected to become 3.048 / 0.3048 = 10 ft,
            // compared to 9 decimal places.
            Assert.Equal(10.0, UnitManager.Convert(Meters, Feet, 3.048), 9);
            Assert.Equal(293.15, UnitManager.Convert(Celsius, Kelvin, 20.0), 9);
            Assert.Equal(20.0, UnitManager.Convert(Kelvin, Celsius, 293.15), 9);
            // Looking up short name "FT" in category 3 must return the very object stored for
            // "ft", not an equal copy.
            Assert.Same(UnitManager.GetUnitItem(Feet), UnitManager.GetUnitItem(3, "FT"));
        }

        [Fact]
        public void RefusesUnitsOfDifferentCategories()
        {
            Assert.False(UnitManager.AreCompatible(UnitManager.GetUnitItem(Meters), UnitManager.GetUnitItem(Kelvin)));
            // Across categories the result is NaN rather than an exception, so callers have to
            // test for it.
            Assert.True(double.IsNaN(UnitManager.Convert(Meters, Kelvin, 1.0)));
        }
    }
}
