/*
 * Checks core-library pieces one at a time: the linear regression on small exact point sets, the
 * expression tokenizer, import summaries, the culture used to convert mapped values, sample-set
 * state, the tabloid layout, and new symbols for a date symbol group. Most tests need no project.
 * The culture test changes the thread's culture and restores it in a finally block, and the symbol
 * test runs inside an ImportProject scope that is disposed at its end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Threading;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Core.Statistics;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData;
using GALMETRA.Tests.ImportData;
using Xunit;

namespace GALMETRA.Tests.CoreLibrary
{
    public class CoreTests
    {
        [Fact]
        public void RegressionFitsALine()
        {
            // The points (1,3), (2,5), (3,7) and (4,9) lie exactly on y = 2x + 1, so the expected
            // slope is 2, the intercept 1 and R² 1, each compared to 10 decimal places.
            var result = LinearRegressionTest.Run(new List<double> { 1, 2, 3, 4 }, new List<double> { 3, 5, 7, 9 });

            Assert.True(result.Success);
            Assert.Equal(2.0, result.Slope, 10);
            Assert.Equal(1.0, result.Y_Intercept, 10);
            Assert.Equal(1.0, result.R_Squared, 10);
        }

        [Fact]
        public void RegressionFitsXValuesThatSumToZero()
        {
            // Centred x values (sum 0) are an ordinary fit, not "no fit".
            var result = LinearRegressionTest.Run(new List<double> { -1, 0, 1 }, new List<double> { 1, 3, 5 });

            // For x = -1, 0 and 1 the mean x is 0, so the intercept equals the mean y of 3 and the
            // slope is (5 - 1) / 2 = 2.
            Assert.Equal(2.0, result.Slope, 10);
            Assert.Equal(3.0, result.Y_Intercept, 10);
            Assert.Equal(1.0, result.R_Squared, 10);
        }

        [Fact]
        public void RegressionNeedsTwoPoints()
        {
            // A single point gives no slope, so the run reports failure instead of a line.
            Assert.False(LinearRegressionTest.Run(new List<double> { 1 }, new List<double> { 2 }).Success);
        }

        [Fact]
        public void ExpressionTokensKeepBracketedFieldNames()
        {
            // The bracketed name stays one token with its brackets and inner space, while the
            // spaces around "+" are dropped.
            Assert.Equal(new[] { "[a b]", "*", "2", "+", "x" }, ExpressionParser.Tokenize("[a b]*2 + x"));
        }

        [Fact]
        public void ImportSummaryCountsAndReportsEachFile()
        {
            var summary = new ImportSummary();
            summary.Results.Add(new ImportFileResult { File = "/data/a.csv", Result = FileImportResult.Success });
            summary.Results.Add(new ImportFileResult { File = "/data/b.csv", Result = FileImportResult.MappingError });

            string report = summary.GenerateReport();

            // Each result is counted by its kind: one Success is imported and one MappingError is
            // failed.
            Assert.Equal(1, summary.FilesImported);
            Assert.Equal(1, summary.FilesFailed);
            // Files are numbered from 1 in the report and shown by file name only, without their
            // folder.
            Assert.Contains("-= File 2 - b.csv =-", report);
            Assert.Contains("Result: MappingError", report);
            // The report prints the enum name, while GetDescription gives the spaced text.
            Assert.Equal("Mapping Error", FileImportResult.MappingError.GetDescription());
        }

        [Fact]
        public void AnImportedNumberIsReadInTheCultureItIsCheckedIn()
        {
            // The mapping check reads "1,5" as 1.5 under a comma-decimal culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            // The culture is set per thread, and the finally block puts it back so that later
            // tests on this thread parse as before.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // A new template table supplies a Double field, which sets the type that the text
                // is converted to.
                Field value = new Template().AddNewTable("Values").AddNewField("Value", DataType.Double);
                Assert.Equal(1.5, DataMapping.ConvertValue(value, "1,5", null, false));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ASampleSetOfConditionsAloneWithItsSqlIsNotStale()
        {
            var set = new SampleSet { SQL = "SELECT 1" };
            set.AddCondition(new SampleSetCondition());

            Assert.False(set.IsStale);
        }

        [Fact]
        public void TheTabloidLayoutIsOfTypeTabloid()
        {
            Assert.Equal(LayoutType.Tabloid, Layout.Tabloid.Type);
        }

        [Fact]
        public void ACopyOfASampleSetOfConditionsKeepsItsConditions()
        {
            var set = new SampleSet();
            set.AddCondition(new SampleSetCondition());

            // The copy made by Clone still counts as designed, which shows its condition came
            // along.
            Assert.True(set.Clone().IsDesigned);
        }

        /// <summary>
        /// Imported samples of which one has no sampling date: the group on the sampling date gets
        /// a symbol for the dated sample, as a group on a number skips an empty value.
        /// </summary>
        [Fact]
        public void NewDateSymbolsSkipASampleWithoutADate()
        {
            using (new ImportProject())
            {
                ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                // The symbol group is built on the SampleDate sample parameter, so GetNewSymbols
                // reads the SampleDate column of the table below.
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By date", ChemicalServices.Parameters.GetParameter("SampleDate", ParameterType.Sample), new List<Tuple<string, string, string>>()));
                var dates = new DataTable();
                dates.Columns.Add("SampleDate", typeof(DateTime));
                // The first row has no date (DBNull) and the second has one, so the expected
                // result holds the second date alone.
                dates.Rows.Add(DBNull.Value);
                dates.Rows.Add(new DateTime(2024, 1, 2));

                // Value1 is turned into text and parsed back under the same culture, so the
                // comparison is made on DateTime values.
                Assert.Equal(new[] { new DateTime(2024, 1, 2) }, ChemicalServices.Symbols.GetNewSymbols(dates).Rows.Cast<DataRow>().Select(r => DateTime.Parse(r["Value1"].ToString())));
            }
        }
    }
}
