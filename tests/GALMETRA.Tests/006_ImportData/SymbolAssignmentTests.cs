using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using Xunit;

namespace GALMETRA.Tests.ImportData
{
    /// <summary>
    /// The symbol groups the samples import's symbol step rests on, on a SQLite project.
    /// </summary>
    public class SymbolAssignmentTests
    {
        private static void Execute(Query query)
        {
            CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        private static IEnumerable<string> Samples()
        {
            return CoreServices.Data.General.GetTableData(KnownTables.Sample.Name).Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["Symbol"]).OrderBy(r => r);
        }

        /// <summary>
        /// Applied as the symbol editor applies a group: a group without a parameter (made as the
        /// query symbol form makes one) gives each sample the symbol SymbolSample names; a group on
        /// the sample Name (its parameter made at the sample module's start, after the station's
        /// Name) gives the sample of each name its symbol, the others the default.
        /// </summary>
        [Fact]
        public void SymbolGroupsAreAppliedOnASQLiteProject()
        {
            using (var project = new ImportProject())
            {
                ChemistryServices.Parameter.CreateRequiredStationParameters(out _);
                ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                Execute(Query.Insert(new[] { KnownFields.Station.Name }, "MW-1"));
                foreach (string name in new[] { "S1", "S2", "S3" })
                {
                    Execute(Query.Insert(new[] { KnownFields.Sample.StationId, KnownFields.Sample.Name }, 1, name));
                }

                SymbolGroup series = ChemicalServices.Symbols.CreateSymbolGroup("Series", 2);
                List<Symbol> symbols = ChemicalServices.Symbols.GetGroupSymbols(series);
                Execute(Query.Insert(new[] { KnownFields.SymbolSample.SymbolId, KnownFields.SymbolSample.SampleId }, symbols[0].Id, 1));
                Execute(Query.Insert(new[] { KnownFields.SymbolSample.SymbolId, KnownFields.SymbolSample.SampleId }, symbols[1].Id, 2));
                ChemicalServices.Symbols.ApplySymbolGroup(series);
                Assert.Equal(new[] { $"S1 {symbols[0].Id}", $"S2 {symbols[1].Id}", "S3 1" }, Samples());

                ChemicalServices.Symbols.CreateSymbolGroup("By name", ChemicalServices.Parameters.GetParameter("Name", ParameterType.Sample),
                    new List<Tuple<string, string, string>> { Tuple.Create("Second", "S2", "") });
                SymbolGroup byName = ChemicalServices.Symbols.GetGroups().Single(g => g.Name == "By name");
                ChemicalServices.Symbols.ApplySymbolGroup(byName);
                int second = ChemicalServices.Symbols.GetGroupSymbols(byName).Single().Id;
                Assert.Equal(new[] { "S1 1", $"S2 {second}", "S3 1" }, Samples());
            }
        }

        /// <summary>
        /// The new symbols the symbol step asks for, answered within 10 s.
        /// </summary>
        private static DataTable NewSymbols(DataTable values)
        {
            Task<DataTable> created = Task.Run(() => ChemicalServices.Symbols.GetNewSymbols(values));
            Assert.True(created.Wait(TimeSpan.FromSeconds(10)), "no answer in 10 s");
            return created.Result;
        }

        /// <summary>
        /// The symbol step's new symbols for imported values when the active group (on Ca, then
        /// on the sampling date) has no range yet: each value a range of its own, once; other
        /// parameters none.
        /// </summary>
        [Fact]
        public void NewSymbolsOfAGroupWithoutRanges()
        {
            using (var project = new ImportProject())
            {
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Ca", null, null, null, null, null, null, null, null);
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By calcium", ChemicalServices.Parameters.GetParameter("Ca"), new List<Tuple<string, string, string>>()));
                var values = new DataTable();
                values.Columns.Add("Parameter_Id");
                values.Columns.Add("Value", typeof(double));
                values.Rows.Add("Ca", 10.0);
                values.Rows.Add("Mg", 3.0);
                values.Rows.Add("Ca", 12.0);
                values.Rows.Add("Ca", 10.0);

                Assert.Equal(new[] { "Ca 10 - 10", "Ca 12 - 12" }, NewSymbols(values).Rows.Cast<DataRow>().Select(r => r["Label"].ToString()));

                ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By date", ChemicalServices.Parameters.GetParameter("SampleDate", ParameterType.Sample), new List<Tuple<string, string, string>>()));
                var dates = new DataTable();
                dates.Columns.Add("SampleDate", typeof(DateTime));
                dates.Rows.Add(new DateTime(2024, 1, 2));
                dates.Rows.Add(new DateTime(2024, 3, 4));
                dates.Rows.Add(new DateTime(2024, 1, 2));
                Assert.Equal(new[] { new DateTime(2024, 1, 2), new DateTime(2024, 3, 4) }, NewSymbols(dates).Rows.Cast<DataRow>().Select(r => DateTime.Parse(r["Value2"].ToString())));
            }
        }

        /// <summary>
        /// A value (or date) that falls in a gap wider than one range between a group's ranges
        /// gets a new range that holds it.
        /// </summary>
        [Fact]
        public void NewSymbolsHoldAValueInAWideGapBetweenRanges()
        {
            using (var project = new ImportProject())
            {
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Ca", null, null, null, null, null, null, null, null);
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By calcium", ChemicalServices.Parameters.GetParameter("Ca"),
                    new List<Tuple<string, string, string>> { Tuple.Create("Low", "0", "10"), Tuple.Create("High", "100", "110") }));
                var values = new DataTable();
                values.Columns.Add("Parameter_Id");
                values.Columns.Add("Value", typeof(double));
                values.Rows.Add("Ca", 50.0);

                Assert.Equal(new[] { "Ca 50 - 60" }, NewSymbols(values).Rows.Cast<DataRow>().Select(r => r["Label"].ToString()));

                ChemistryServices.Parameter.CreateRequiredSampleParameters(out _);
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By date", ChemicalServices.Parameters.GetParameter("SampleDate", ParameterType.Sample),
                    new List<Tuple<string, string, string>> { Tuple.Create("January", "2024-01-01", "2024-02-01"), Tuple.Create("December", "2024-12-01", "2025-01-01") }));
                var dates = new DataTable();
                dates.Columns.Add("SampleDate", typeof(DateTime));
                dates.Rows.Add(new DateTime(2024, 6, 15));

                DataRow range = NewSymbols(dates).Rows.Cast<DataRow>().Single();
                Assert.InRange(new DateTime(2024, 6, 15), DateTime.Parse(range["Value1"].ToString()), DateTime.Parse(range["Value2"].ToString()));
            }
        }
    }
}
