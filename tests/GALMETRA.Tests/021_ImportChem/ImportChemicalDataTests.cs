/*
 * Exercises the chemical-data import path on small files written by each test. Map reads a
 * comma-separated file into a table and maps its columns onto a four-field Result table. The
 * validators then run over that mapping and report through their validated event. CheckDuplicates
 * collects those reports, and the validator also removes duplicate key rows from the mapped table,
 * so the assertions check both the logs and the row count. Further tests read and rewrite a
 * semicolon file through the spreadsheet converter and read a workbook that has a blank header
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportChemicalData.ChemicalSpreadSheetConverter;
using Xunit;
using DataType = GALMETRA.DataManagement.Data.DataType;

namespace GALMETRA.Tests.ImportChem
{
    public class ImportChemicalDataTests : IDisposable
    {
        /// <summary>
        /// Each test-class instance gets its own GUID-named temp folder, and xUnit builds one
        /// instance per test, so tests never share results.csv.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraImportChem" + Guid.NewGuid().ToString("N"));

        public ImportChemicalDataTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // The recursive delete removes every file a test wrote, and the Exists check keeps
            // Dispose quiet if the folder is already gone.
            if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
        }

        private string WriteCsv(params string[] lines)
        {
            string path = Path.Combine(m_folder, "results.csv");
            // Each call overwrites any earlier results.csv, so the lines passed in make up the
            // whole file.
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>The wizard's first two steps: read the text file, then map it onto a Result table
        /// keyed by Station, SampleDate and Parameter.</summary>
        private static (DataFormat data, FileFormat file) Map(string path, params string[] keyColumns)
        {
            var file = new TextFileFormat { FileName = path, UseFirstRowAsHeader = true, Delimiters = new[] { "," } };
            // The delimited read yields a set of tables and the first one becomes the selected
            // table. This selecting step is where blank lines are dropped and values trimmed, as
            // ValidFilePassesWithoutLogs checks.
            file.SetSelectedDataTable(file.ApplyDelimiterOnDataTable(new DataTable()).Tables[0]);

            var template = new Template();
            Table result = template.AddNewTable("Result", "Results");
            foreach (string name in new[] { "Station", "SampleDate", "Parameter", "Value" })
                result.AddNewField(name, DataType.String);

            var data = new SamplesInRowsDataFormat { SelectedTable = result, SelectedTableMapped = file.SelectedDataTable };
            // Each destination field takes the source column of the same name, or null when the
            // file lacks that column, and every key column is both primary key and mandatory.
            // Example: a file without SampleDate gives SampleDate a null source while it stays
            // mandatory, so AllMandatoryFieldsAreMapped turns false.
            data.SelectedTableFieldsMapping = new[] { "Station", "SampleDate", "Parameter", "Value" }.Select(name => new FieldMapping
            {
                DestinationColumnName = name,
                SourceColumnName = file.SelectedDataTable.Columns.Contains(name) ? name : null,
                IsPK = keyColumns.Contains(name),
                IsMandatory = keyColumns.Contains(name),
                UseField = true,
                SourceType = DataType.String,
                DestinationType = DataType.String
            }).ToList();
            return (data, file);
        }

        private static List<ValidationLog> CheckDuplicates(DataFormat data, FileFormat file)
        {
            var logs = new List<ValidationLog>();
            var validator = new ValidateFileDuplication();
            // The handler is subscribed before Validate so that every log raised during validation
            // is captured.
            validator.validated += logs.Add;
            validator.Validate(data, file);
            return logs;
        }

        [Fact]
        public void ValidFilePassesWithoutLogs()
        {
            // The padded " MW-1 " and the empty line test trimming and blank-row removal, and the
            // three remaining rows all have different keys.
            var (data, file) = Map(WriteCsv("Station,SampleDate,Parameter,Value", " MW-1 ,2020-01-01,pH,7.1", "MW-1,2020-01-01,Ca,12", "", "MW-2,2020-01-01,pH,6.8"),
                "Station", "SampleDate", "Parameter");

            Assert.True(data.AllMandatoryFieldsAreMapped);
            Assert.Empty(CheckDuplicates(data, file));
            // The blank line is dropped and values are trimmed when the table is selected.
            Assert.Equal(3, data.SelectedTableMapped.Rows.Count);
            Assert.Equal("MW-1", data.SelectedTableMapped.Rows[0]["Station"]);
        }

        [Fact]
        public void DuplicateKeyIsReportedAndRemoved()
        {
            // Rows one and two differ only in the case of Station and Parameter. Row three has
            // another date, so it stays.
            var (data, file) = Map(WriteCsv("Station,SampleDate,Parameter,Value", "MW-1,2020-01-01,pH,7.1", "mw-1,2020-01-01,PH,7.3", "MW-1,2020-01-02,pH,7.0"),
                "Station", "SampleDate", "Parameter");

            List<ValidationLog> logs = CheckDuplicates(data, file);

            ValidationLog log = Assert.Single(logs);
            Assert.Equal(ValidationResultType.Information, log.ValidationResultType);
            // The single log carries the one dropped row: three rows go in and two are left.
            Assert.Equal(1, log.ValidationData.Rows.Count);
            // Keys compare without case: one of the two 2020-01-01 pH rows is dropped.
            Assert.Equal(2, data.SelectedTableMapped.Rows.Count);
        }

        [Fact]
        public void MissingMandatoryColumnIsRefused()
        {
            var (data, file) = Map(WriteCsv("Station,Parameter,Value", "MW-1,pH,7.1", "MW-1,pH,7.3"),
                "Station", "SampleDate", "Parameter");

            // SampleDate is a key, but the file has no such column.
            Assert.False(data.AllMandatoryFieldsAreMapped);
            ValidationLog log = Assert.Single(CheckDuplicates(data, file));
            // Validation reports an Error and leaves both identical MW-1 pH rows in place.
            Assert.Equal(ValidationResultType.Error, log.ValidationResultType);
            Assert.Equal(2, data.SelectedTableMapped.Rows.Count);
        }

        [Fact]
        public void ConverterAsMainRunsItReadsAndWritesTheSpreadsheet()
        {
            // The source is semicolon-separated, and its last value is a quoted "a,b".
            string source = WriteCsv("Station;Parameter;Value", "MW-1;pH;7.1", "MW-2;Note;\"a,b\"");
            string target = Path.Combine(m_folder, "out.csv");
            using (var form = new ChemicalSpreadSheetConverter())
            {
                DataTable table = form.ReadSpreadsheet(source);
                Assert.Equal(new[] { "Station", "Parameter", "Value" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // WriteCsv takes no table, so it writes whatever the same form last read and must
                // come after ReadSpreadsheet.
                form.WriteCsv(target);
            }
            // The output is comma-separated, and the quotes read from the source stay part of the
            // value. The value "a,b", quotes included, has each quote doubled and the whole value
            // wrapped in quotes, giving """a,b""".
            Assert.Equal(new[] { "Station,Parameter,Value", "MW-1,pH,7.1", "MW-2,Note,\"\"\"a,b\"\"\"" }, File.ReadAllLines(target));
            using (var form = new ChemicalSpreadSheetConverter())
                Assert.Throws<NotSupportedException>(() => form.ReadSpreadsheet("data.pdf"));
        }

        [Fact]
        public void MandatoryFieldsValidatorRefusesAnUnmappedKey()
        {
            var (data, _) = Map(WriteCsv("Station,Parameter,Value", "MW-1,pH,7.1"), "Station", "SampleDate", "Parameter");
            var logs = new List<ValidationLog>();
            var validator = new ValidateMandatoryFields();
            validator.validated += logs.Add;

            validator.Validate(data);

            // Other log types may also be raised, but exactly one must be an Error, and it names
            // the unmapped key.
            ValidationLog error = Assert.Single(logs, l => l.ValidationResultType == ValidationResultType.Error);
            Assert.Contains("SampleDate", error.ValidationLogDescription);
            // Every log raised through the event is also kept by the validator.
            Assert.Equal(logs.Count, validator.GetValidations().Count);
        }

        [Fact]
        public void WorkbookWithABlankHeaderCellIsRead()
        {
            // The header row has a null middle cell and is followed by one data row.
            string path = ChemicalImportTests.WriteWorkbook(m_folder,
                new object[] { "Station", null, "Value" },
                new object[] { "MW-1", "note", 7.1 });

            DataTable table = new ExcelFileFormat { FileName = path }.ReadData().Tables["Results"];

            Assert.Equal("Station", table.Columns[0].ColumnName);
            Assert.Equal("Value", table.Columns[2].ColumnName);
            // The blank header cell stops neither the named columns nor the data row from being
            // read.
            Assert.Equal("MW-1", Assert.Single(table.Rows.Cast<DataRow>())["Station"]);
        }
    }
}
