/*
 * Tests PHREEQC input writing, the hardness-dependent standard and the well-profile columns.
 * Written captures what a writer produces under a comma-decimal culture, as lines. The
 * well-profile tests build their columns on small local classes. Depth halves depths given in its
 * own base unit, and NoData returns null for every request. Levels holds one template table and
 * its rows, and registers a metre unit in UnitManager that BaseUnit reads back. Intervals builds a
 * Levels table with from/to depths, a diameter and a casing id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;
using Xunit;

namespace GALMETRA.Tests.CoreModeling
{
    public class ModelingAndWellProfileTests
    {
        /// <summary>
        /// The writer is disposed before ToArray, so its buffer is flushed into the stream.
        /// UTF8Encoding(false) writes no byte-order mark in front of the first line.
        /// </summary>
        static string[] Written(Action<StreamWriter> write)
        {
            // A comma-decimal culture: numbers in the PHREEQC input must still use a dot.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var stream = new MemoryStream();
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                    write(writer);
                // Line ends are reduced to "\n" before the split, so output that ends with a
                // newline gives a trailing empty string. The expected arrays below end with "" for
                // this reason.
                return Encoding.UTF8.GetString(stream.ToArray()).Replace("\r\n", "\n").Split('\n');
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StepWritesUseSolutionsSaveAndEnd()
        {
            var step = new SimulationStep { Id = 3, Description = "blend", UseSolution = true, SolutionToUse = 2, SaveSolution = true, SaveSolutionAs = 5 };
            var solution = new Solution { StartId = 1, EndId = 4, Description = "well A", Temperature = 12.5 };
            solution.Concentrations.Add("CA", new SolutionConcentration { Element = "Ca", Value = 40.1, Unit = "mmol/L" });
            step.Solutions.Add(solution);

            var lines = Written(step.WriteFile);

            // The units line reads mg/L even though the element's value carries mmol/L. The pH and
            // pe lines appear with 7 and 4 although the test sets neither. 12.5 and 40.1 keep
            // their dots under de-DE.
            Assert.Equal(new[] { "TITLE STEP 3 blend", "USE SOLUTION\t2", "#SOLUTIONS:", "SOLUTION 1-4 well A", "\tunits\tmg/L",
                "\tpH\t7", "\tpe\t4", "\ttemp\t12.5", "\tCa\t40.1 mmol/L", "", "SAVE SOLUTION\t5", "END #STEP 3", "" }, lines);
        }

        [Fact]
        public void MixWritesFractionsAndNothingWhenDisabled()
        {
            var mix = new Mix { StartId = 3, Description = "blend" };
            mix.Parts.Add(new MixPortion { SolutionId = 1, Fraction = 0.25 });
            mix.Parts.Add(new MixPortion { SolutionId = 2, Fraction = 0.75 });

            // The output is the header from StartId and Description, one tab-separated line of
            // solution id and fraction for each portion, a blank line, and the empty string after
            // the final newline.
            Assert.Equal(new[] { "MIX 3 blend", "\t1\t0.25", "\t2\t0.75", "", "" }, Written(mix.WriteFile));

            mix.Enabled = false;
            // A disabled mix writes nothing, and splitting the empty output gives one empty
            // string.
            Assert.Equal(new[] { "" }, Written(mix.WriteFile));
        }

        [Fact]
        public void HardnessDependentStandardClampsHardnessTo400()
        {
            var k = new Dictionary<string, double> { ["mA"] = 0.8, ["bA"] = 1.0, ["a"] = 1.1, ["b"] = 0.04 };
            // Hardness 500 is clamped to 400: exp(0.8 × ln 400 + 1.0) = exp(0.8 × 5.9915 + 1) ≈
            // exp(5.7932) ≈ 328.1.
            double total = Math.Exp(0.8 * Math.Log(400) + 1.0);

            Assert.Equal(total, Calculations.HDS(k, 500, Calculations.HardnessDepStandardMode.AcuteTotal), 9);
            // The dissolved value scales the total by a - ln(400) × b = 1.1 - 5.9915 × 0.04 ≈
            // 0.8603, giving about 282.3.
            Assert.Equal(total * (1.1 - Math.Log(400) * 0.04), Calculations.HDS(k, 500, Calculations.HardnessDepStandardMode.AcuteDissolved), 9);
        }

        class Depth : IMeasuredDepth
        {
            public double Top { get; set; }
            public double Bottom { get; set; }
            /// <summary>
            /// The unit is created once per Depth, and ToTrueDepth compares by reference, so only
            /// this same object converts. Any other unit object gives NaN, even one with id 300.
            /// </summary>
            public IUnitItem BaseUnit { get; } = new UnitItem { UnitId = 300, CategoryId = 3, Name = "m" };
            // True depth is half the measured depth (a 60 degree deviation), given in the base unit.
            public double ToTrueDepth(double value, IUnitItem unit) { return unit == BaseUnit ? value / 2 : double.NaN; }
        }

        /// <summary>
        /// Every member returns null, so a column built on it gets no settings, data, tables or
        /// fields from it.
        /// </summary>
        class NoData : IColumnDataProvider
        {
            public IWellProfileSettings GetWellProfileSettings() { return null; }
            public DataTable GetIntervalData(IntervalColumn intervalColumn) { return null; }
            public DataTable GetDepthData(DepthColumn depthColumn) { return null; }
            public DataTable GetWaterLevelData(WaterLevelColumn depthColumn) { return null; }
            public DataTable GetStationData(Table table) { return null; }
            public Field GetField(string tableName, string fieldName) { return null; }
            public Table GetTable(string tableName) { return null; }
        }

        [Fact]
        public void DepthSeriesConvertsDepthsAndFallsBackToTheBaseUnit()
        {
            var series = new DepthSeries(new Depth(), new NoData()) { DepthEntity = "depth", ValueEntity = "value" };
            series.Data = new DataTable();
            series.Data.Columns.Add("depth", typeof(double));
            series.Data.Columns.Add("value", typeof(double));
            series.Data.Rows.Add(10.0, 1.0);
            // The second row has a depth but no value. It is still converted and still counts
            // towards Bottom.
            series.Data.Rows.Add(30.0, DBNull.Value);
            // A unit that is not a length (category 3) gives a warning and the base unit is used.
            series.DepthUnit = new UnitItem { UnitId = 1, CategoryId = 6, Name = "mg/L" };

            // The mg/L unit is rejected with one warning and the base unit is used instead. Depths
            // 10 and 30 become 5 and 15, so Top is 5, Bottom is 15, and the converted depths are
            // written back into the rows.
            series.UpdateTopAndBottom();

            Assert.Equal(5.0, series.Top);
            Assert.Equal(15.0, series.Bottom);
            Assert.Equal(15.0, (double)series.Data.Rows[1]["depth"]);
            Assert.Single(series.Warnings);
        }

        /// <summary>One table of a station's rows (the rows given in Data), with its depths in metres.</summary>
        class Levels : IMeasuredDepth, IColumnDataProvider
        {
            public readonly Table Table;
            public DataTable Data = new DataTable();
            public IWellProfileSettings Settings;
            /// <summary>
            /// Besides building the table, the constructor loads one category and one base, default
            /// metre unit with id 300 into UnitManager, which is shared state that BaseUnit reads
            /// by that id.
            /// </summary>
            public Levels(string table = "waterlevel")
            {
                var categories = new DataTable();
                foreach (string name in new[] { "Id", "Name", "Description" })
                    categories.Columns.Add(name);
                categories.Rows.Add(3, "Length", "");
                var units = new DataTable();
                // DataColumnCollection.Add(name) makes string columns, so the numbers and flags in
                // the rows below go in as their text forms.
                foreach (string name in new[] { "Id", "Name", "ShortName", "Multiplier", "Offset", "UnitCategory_Id", "Default", "Base" })
                    units.Columns.Add(name);
                units.Rows.Add(300, "Meters", "m", "1", "0", 3, true, true);
                UnitManager.LoadUnits(categories, units);
                Table = new Template().AddNewTable(table, table);
            }
            public double Top { get; set; }
            public double Bottom { get; set; }
            public IUnitItem BaseUnit { get { return UnitManager.GetUnitItem(300); } }
            /// <summary>
            /// Depths pass through unchanged, so the expected tops and bottoms equal the stored
            /// values.
            /// </summary>
            public double ToTrueDepth(double value, IUnitItem unit) { return value; }
            public IWellProfileSettings GetWellProfileSettings() { return Settings; }
            /// <summary>
            /// Interval data is given only for the column whose DataSource names this table.
            /// Water-level data returns the rows whatever the column asks.
            /// </summary>
            public DataTable GetIntervalData(IntervalColumn intervalColumn) { return intervalColumn.DataSource == Table.Name ? Data : null; }
            public DataTable GetDepthData(DepthColumn depthColumn) { return null; }
            public DataTable GetWaterLevelData(WaterLevelColumn depthColumn) { return Data; }
            public DataTable GetStationData(Table table) { return null; }
            public Field GetField(string tableName, string fieldName) { return null; }
            public Table GetTable(string tableName) { return tableName == Table.Name ? Table : null; }
        }

        [Fact]
        public void WaterLevelColumnReportsTheDepthRangeOfItsConfiguredDepthField()
        {
            var levels = new Levels();
            // The level field carries unit 300, the same as BaseUnit, so no conversion is needed.
            levels.Table.AddNewField("level", DataType.Double).UnitId = 300;
            levels.Table.AddNewField("date_", DataType.DateTime);
            levels.Table.AddNewField("station", DataType.Integer);
            levels.Data.Columns.Add("level", typeof(double));
            levels.Data.Columns.Add("date_", typeof(DateTime));
            levels.Data.Rows.Add(20.0, new DateTime(2020, 1, 1));
            levels.Data.Rows.Add(12.5, new DateTime(2021, 1, 1));
            var column = new WaterLevelColumn(levels, levels) { DataSource = "waterlevel", DepthEntity = "level", DateEntity = "date_", Stacked = true };

            column.FillData(null);

            // The rows hold 20 and then 12.5. Top is the smaller and Bottom the larger, whatever
            // the row order.
            Assert.Equal(12.5, column.Top);
            Assert.Equal(20.0, column.Bottom);
        }

        /// <summary>An interval table (from_ and to_ in metres, diam_, casing_id) holding the given rows.</summary>
        static Levels Intervals(string table, params object[][] rows)
        {
            // Each field is added both to the template table and, under the same name, to Data. A
            // row is given as from, to, diameter, casing id.
            var intervals = new Levels(table);
            intervals.Table.AddNewField("from_", DataType.Double).UnitId = 300;
            intervals.Table.AddNewField("to_", DataType.Double).UnitId = 300;
            intervals.Table.AddNewField("diam_", DataType.Double);
            intervals.Table.AddNewField("casing_id", DataType.String);
            intervals.Data.Columns.Add("from_", typeof(double));
            intervals.Data.Columns.Add("to_", typeof(double));
            intervals.Data.Columns.Add("diam_", typeof(double));
            intervals.Data.Columns.Add("casing_id", typeof(string));
            foreach (object[] row in rows)
                intervals.Data.Rows.Add(row);
            return intervals;
        }

        // Manual ticks with no minor interval (a user's zero): the scale draws its major ticks
        // and returns.
        [Fact]
        public void ScaleColumnWithAZeroMinorTickIntervalDraws()
        {
            var scale = new ScaleColumn(new Depth { Top = 0, Bottom = 50 }, null, new NoData()) { AutoTicks = false, MinorTickInterval = 0 };
            var image = new System.Drawing.Bitmap(60, 400);
            var g = System.Drawing.Graphics.FromImage(image);
            // Draw runs on a background thread that is joined for at most 5 s. A draw that never
            // returns fails the assert instead of hanging the run, and the thread does not keep
            // the process alive.
            var thread = new Thread(() => scale.Draw(g, new System.Drawing.RectangleF(0, 0, 60, 400))) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(5000));
        }

        // Screens shown with images, from a table that gives no image column: the screens are
        // kept.
        [Fact]
        public void ScreenColumnWithoutAnImageColumnKeepsItsScreens()
        {
            // Two screens of well A, at 5–8 m and 12–15 m.
            var screens = Intervals("screen", new object[] { 5.0, 8.0, 0.1, "A" }, new object[] { 12.0, 15.0, 0.1, "A" });
            var column = new ScreenColumn(screens, screens) { DataSource = "screen", TopEntity = "from_", BottomEntity = "to_", UseColorInsteadOfImage = false };

            column.FillData(null);

            // With ?. a null Data gives null, which fails the comparison with 2 instead of
            // throwing.
            Assert.Equal(2, column.Data?.Rows.Count);
        }

        // Side-by-side casings, two rows of well A ending at 10 m: the well construction fills.
        [Fact]
        public void WellConstructionColumnTakesTwoCasingsEndingAtOneDepth()
        {
            // Well A has two casings that both end at 10 m, and well B has one casing from 0 to 20
            // m. The expected Top 0 and Bottom 20 are the least from and greatest to over all
            // rows.
            var casings = Intervals("casing", new object[] { 0.0, 10.0, 0.2, "A" }, new object[] { 6.0, 10.0, 0.1, "A" }, new object[] { 0.0, 20.0, 0.1, "B" });
            // The settings name the casing table "casing", the name Intervals gave the table.
            casings.Settings = new WellProfileSettings { CasingTable = "casing" };
            var column = new WellConstructionColumn(casings, null, casings);
            column.ClusterWellSettings.StackCasings = false;

            column.FillData(null);

            Assert.Equal(0.0, column.Top);
            Assert.Equal(20.0, column.Bottom);
        }

        // An interval column on a saved query of the lithology: with images hidden its soil names
        // (a field of no list) keep their column, and with images shown from a field the query
        // does not select it still gets its intervals.
        [Fact]
        public void AnIntervalColumnFromAQueryRenamesNoColumnItHasNoImageFor()
        {
            using (var project = new GALMETRA.Tests.CrossSectionViewer.CrossSectionProject("IntervalQueryImages"))
            {
                // The query item selects only from_, to_ and soil_type of Lithology. Its SQL is
                // rebuilt from the design and the item is saved, so GetIntervalColumnData can find
                // it by name.
                GALMETRA.DataManagement.Core.QueryItem item = GALMETRA.DataManagement.Core.QueryRecordSource.Instance.CreateNewQueryItem("Lithology intervals", null);
                item.Design.DisplayFields.Clear();
                foreach (string field in new[] { "from_", "to_", "soil_type" })
                    item.Design.AddDisplayField("Lithology", field);
                item.QueryRecord.SQL = item.Design.RebuildXML(GALMETRA.DataManagement.Core.Services.CoreServices.QueryExecuter);
                item.Save();
                // The image field is the text field itself, and images are hidden.
                var column = new IntervalColumn(new Depth(), new NoData()) { DataSourceType = SourceType.Query, DataSource = "Lithology intervals", TopEntity = "from_", BottomEntity = "to_", TextEntity = "soil_type", ImageEntity = "soil_type", ImageIsVisible = false };

                Assert.Contains(WellProfileService.Instance.GetIntervalColumnData(column, project.Project.StationIds[0]).Columns.Cast<DataColumn>(), c => c.ColumnName == "soil_type");

                // "rock" is not among the query's fields. The result must still hold the first
                // station's two intervals.
                column.ImageEntity = "rock";
                column.ImageIsVisible = true;
                Assert.Equal(2, WellProfileService.Instance.GetIntervalColumnData(column, project.Project.StationIds[0]).Rows.Count);
            }
        }
    }
}
