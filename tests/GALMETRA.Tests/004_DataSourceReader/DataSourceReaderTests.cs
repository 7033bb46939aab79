/*
 * Runs the text and JSON readers over files written into a temporary folder that the constructor
 * creates and Dispose deletes with its contents. xUnit makes a new instance for each test, so each
 * test has its own folder. Each test writes its input, sets the reader's properties, calls
 * ReadData and checks the DataTable it returns.
 */
using System;
using System.Data;
using System.IO;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.EDDTemplate;
using Xunit;

namespace GALMETRA.Tests.DataSourceReader
{
    public class DataSourceReaderTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits with no hyphens, so the folder name is valid and
        /// differs for every instance.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "GalmetraReaders" + Guid.NewGuid().ToString("N"));

        public DataSourceReaderTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // The true flag also deletes the files the test wrote; without it Delete throws on a
            // folder that is not empty.
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void TextReaderReadsHeaderRowsAndWiderRows()
        {
            string file = Path.Combine(m_folder, "wells.csv");
            // The blank line is expected to be skipped, and the last row's third field to add a
            // third column, so W1's row gets DBNull there.
            File.WriteAllLines(file, new[] { "Name;Depth", "W1;10.5", "", "W2;20;extra" });

            var reader = new TextDataReader(file) { Delimiters = new[] { ";" } };
            DataTable table = reader.ReadData();

            Assert.Equal("wells", table.TableName);
            // Cells stay text: "10.5" is not parsed to a number.
            Assert.Equal(new object[] { "W1", "10.5", DBNull.Value }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "W2", "20", "extra" }, table.Rows[1].ItemArray);
            // The extra column has no header, so it is named Column plus its zero-based index,
            // here 2.
            Assert.Equal("Column2", table.Columns[2].ColumnName);
            Assert.Equal(2, table.Rows.Count);
        }

        [Fact]
        public void JsonReaderReadsTheTemplateColumnsOfEveryStation()
        {
            // The reader takes its template by path, so a one-sheet template with a FLOAT column
            // "result" is built and saved first.
            var edd = new DataTemplate();
            var sheet = new TemplateSheet("Sample");
            var result = new TemplateColumn("result", "Sample") { DataType = "FLOAT" };
            result.AddAlias("result");
            sheet.AddColumn(result);
            edd.Sheets.Add(sheet);
            string template = Path.Combine(m_folder, "edd.tmpl");
            edd.SaveTemplate(template);

            string file = Path.Combine(m_folder, "collected.json");
            File.WriteAllText(file, @"{""Stations"":[
  {""name"":""W1"",""tables"":[{""name"":""Sample"",""rows"":[
    {""rowid"":1,""Columns"":[{""name"":""result"",""tableName"":""Sample"",""value"":""1.5""},{""name"":""note"",""tableName"":""Sample"",""value"":""x""}]}]}]},
  {""name"":""W2"",""tables"":[{""name"":""Sample"",""rows"":[
    {""rowid"":2,""Columns"":[{""name"":""result"",""tableName"":""Sample"",""value"":""2""}]}]}]}]}");

            var reader = new JsonReader(file) { EDDTemplateFile = template };
            DataTable table = reader.ReadData();

            Assert.Equal("Sample", table.TableName);
            // Columns are named table#column in template order, then station#name. The "note"
            // value has no template column and is dropped, which leaves two columns.
            Assert.Equal(new[] { "Sample#result", "station#name" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(2, table.Columns.Count);
            // The FLOAT type turns the text "1.5" into the double 1.5.
            Assert.Equal(1.5, table.Rows[0]["Sample#result"]);
            Assert.Equal("W2", table.Rows[1]["station#name"]);
        }

        [Fact]
        public void TextReaderSplitsAQualifiedValueColumnAndRefusesAnUnknownOne()
        {
            string file = Path.Combine(m_folder, "results.csv");
            // "<5" should split into the qualifier "<" and the number 5.0. "dry" has no number, so
            // all of it goes to the qualifier and the value is DBNull.
            File.WriteAllLines(file, new[] { "Name,Depth", "W1,<5", "W2,dry" });

            var reader = new TextDataReader(file) { Delimiters = new[] { "," }, ColumnToSplit = "Depth" };
            DataTable table = reader.ReadData();

            Assert.Equal("<", table.Rows[0]["Depth_Qualifier"]);
            Assert.Equal(5.0, table.Rows[0]["Depth_Value"]);
            Assert.Equal("dry", table.Rows[1]["Depth_Qualifier"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Depth_Value"]);
            Assert.True(reader.ColumnIsSplit("Depth_Value"));

            // The same reader is reused, and a split column missing from the header is refused
            // with an ArgumentException that names it.
            reader.ColumnToSplit = "Elevation";
            var error = Assert.Throws<ArgumentException>(() => reader.ReadData());
            Assert.Contains("Elevation", error.Message);
        }

        [Fact]
        public void TextReaderGivesAnEmptyTableWhenTheHeaderRowLiesPastTheFile()
        {
            string file = Path.Combine(m_folder, "short.csv");
            File.WriteAllLines(file, new[] { "Name;Depth", "W1;10.5" });

            // HeaderRow points past the two lines written, which gives an empty table rather than
            // an exception.
            var reader = new TextDataReader(file) { Delimiters = new[] { ";" }, HeaderRow = 3 };

            Assert.Equal(0, reader.ReadData().Rows.Count);
        }
    }
}
