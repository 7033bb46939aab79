/*
 * Checks the plot module's data layer without any window. The first test feeds a DataTable through
 * PlotQueryDataIterator and reads the samples back by column index. The other tests call
 * PlotAxis.AutoSize or set the axis limits by hand, then check the limits it keeps and the major
 * marks GetMajorMarks returns for numeric, logarithmic and date axes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.PlotModule;
using GALMETRA.DataManagement.PlotModule.Plots;
using Xunit;

namespace GALMETRA.Tests.PlotModule
{
    public class PlotDataTests
    {
        /// <summary>
        /// Records only errors and drops warnings, so a test can count the errors that AutoSize
        /// reported.
        /// </summary>
        private class Problems : IProblemReporter
        {
            public readonly List<string> Errors = new List<string>();
            public void ReportError(string message) => Errors.Add(message);
            public void ReportWarning(string message) { }
            public void ClearProblems() => Errors.Clear();
        }

        [Fact]
        public void QueryResultRowsBecomeSamplesWithTypedValuesAndNullCellsLeftOut()
        {
            var table = new DataTable();
            table.Columns.Add("Date", typeof(DateTime));
            table.Columns.Add("Well", typeof(string));
            table.Columns.Add("Ca", typeof(double));
            table.Rows.Add(new DateTime(2020, 5, 1), "MW-1", 12.5);
            table.Rows.Add(new DateTime(2020, 6, 1), "MW-2", DBNull.Value);
            // Each key is a column position, and the resulting sample is indexed by these same
            // keys (first[0], first[1], first[2]).
            var columns = new Dictionary<int, IParameter> { { 0, null }, { 1, null }, { 2, null } };

            var iterator = new PlotQueryDataIterator(table, columns);
            var first = iterator.GetNextSample();
            var second = iterator.GetNextSample();

            // A row read from a table is expected to carry -1 as its sample id.
            Assert.Equal(-1, first.SampleId);
            Assert.Equal(new DateTime(2020, 5, 1), first[0].DateTimeValue);
            Assert.Equal("MW-1", first[1].StringValue);
            Assert.True(first[2].IsNumeric);
            Assert.Equal(12.5, first[2].Value);
            // The DBNull cell leaves key 2 out of the second sample entirely rather than storing
            // an empty value.
            Assert.False(second.ContainsParameter(2));
            // After the two rows, the iterator returns null to mark the end.
            Assert.Null(iterator.GetNextSample());
        }

        [Fact]
        public void SingleValueAxisGetsTenUnitWindowWithMajorMarksEveryFive()
        {
            var axis = new PlotAxis("Y", "Ca") { DataType = AxisType.Numeric };

            // When min and max are both 42, the axis spans 5 units either side, giving 37 to 47.
            // Marks every 5 units fall at 37, 42 and 47, so the middle mark sits at
            // (42-37)/(47-37) = 0.5 of the axis.
            axis.AutoSize(42, 42, 5, new Problems());
            var marks = axis.GetMajorMarks();

            Assert.Equal(37f, axis.Min, 3);
            Assert.Equal(47f, axis.Max, 3);
            Assert.Equal(new[] { "37.0", "42.0", "47.0" }, marks.ConvertAll(m => m.Label));
            Assert.Equal(0.5f, marks[1].Position, 3);
        }

        [Fact]
        public void LogarithmicAxisRejectsDataWithoutPositiveValues()
        {
            // The axis starts at 1 to 100 so that a refused resize can be seen: data from -5 to 0
            // has no positive value, which yields one error and leaves both limits unchanged.
            var axis = new PlotAxis("Y", "Ca") { DataType = AxisType.Numeric, Logarithmic = true, Min = 1, Max = 100 };
            var problems = new Problems();

            axis.AutoSize(-5, 0, 5, problems);

            Assert.Single(problems.Errors);
            Assert.Equal(1, axis.Min);
            Assert.Equal(100, axis.Max);
        }

        [Fact]
        public void LogarithmicAxisStartsAtTheDecadeOfAPowerOfTenMinimum()
        {
            var axis = new PlotAxis("Y", "Ca") { DataType = AxisType.Numeric, Logarithmic = true };

            // A minimum of 1000 is already a power of ten, so the axis starts there, while a
            // maximum of 35000 rises to the next decade, 100000.
            axis.AutoSize(1000, 35000, 5, new Problems());

            Assert.Equal(1000, axis.Min);
            Assert.Equal(100000, axis.Max);
        }

        [Fact]
        public void DateAxisMarksFallOnWholeDaysInsideTheRange()
        {
            var start = new DateTime(2021, 1, 1, 12, 0, 0);
            // The range runs from noon on the 1st to noon on the 4th. Daily marks at midnight
            // therefore land on the 2nd, 3rd and 4th, and midnight on the 1st falls before the
            // start.
            var axis = new PlotAxis("X", "Date") { DataType = AxisType.Date, Min = start.Ticks, Max = start.AddDays(3).Ticks };
            axis.TickLabels.Format = "yyyy-MM-dd";
            axis.MajorTickMarks.Interval = 1;
            axis.MajorTickMarks.Granularity = DateComponent.Days;

            var marks = axis.GetMajorMarks();

            Assert.Equal(new[] { "2021-01-02", "2021-01-03", "2021-01-04" }, marks.ConvertAll(m => m.Label));
        }
    }
}
