/*
 * Checks the EDD quick checker's validation. A data file is written as CSV, read back through
 * TextDataReader, and passed with a TemplateSheet to EDDDataValidation.ValidData, which returns
 * overall validity and raises InvalidData once per bad cell. The tests collect those events in a
 * list to count and inspect them. A last test checks that a table mapping reports required
 * template columns that are left unmapped.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.QuickChecker;
using Xunit;

namespace GALMETRA.Tests.QuickChecker
{
    public class EDDDataValidationTests
    {
        /// <summary>
        /// Name is required and Depth must be numeric; both belong to the Station table, so the
        /// file headers are Station.Name and Station.Depth.
        /// </summary>
        private static TemplateSheet Sheet()
        {
            var sheet = new TemplateSheet("Station");
            var name = new TemplateColumn("Name", "Station");
            name.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.NotNull });
            var depth = new TemplateColumn("Depth", "Station");
            depth.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.Numeric });
            sheet.AddColumn(name);
            sheet.AddColumn(depth);
            return sheet;
        }

        // The data file is written as text and read back through the text reader, then checked
        // against the template sheet.
        private static DataTable ReadFile(params string[] lines)
        {
            // A random name keeps parallel tests from sharing a file, and finally deletes it even
            // when reading fails.
            var path = Path.Combine(Path.GetTempPath(), "qc_" + Path.GetRandomFileName() + ".csv");
            File.WriteAllLines(path, lines);
            try
            {
                var reader = new TextDataReader(path) { Delimiters = new[] { "," } };
                // Row 1 is the header and data starts at row 2; log row indexes count from the
                // first data row, so the second data line is RowIndex 1.
                reader.HeaderRow = 1;
                reader.StartDataRow = 2;
                return reader.ReadData();
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void CleanFilePasses()
        {
            // The empty depth on MW-2 passes: Numeric accepts an empty cell, and only NotNull
            // rejects one.
            var table = ReadFile("Station.Name,Station.Depth", "MW-1,12.5", "MW-2,");
            var logs = new List<ValidationLog>();
            var validation = new EDDDataValidation();
            // logs.Add is the handler, so each reported cell becomes one list entry.
            validation.InvalidData += logs.Add;

            Assert.True(validation.ValidData(0, Sheet(), table));
            Assert.Empty(logs);
        }

        // A text in a numeric column and an empty required cell are both reported, each on its row.
        [Fact]
        public void WrongTypeAndEmptyRequiredCellAreReported()
        {
            // Row 0 has text in Depth and row 1 has no name, which gives two problems on two rows.
            var table = ReadFile("Station.Name,Station.Depth", "MW-1,deep", ",3");
            var logs = new List<ValidationLog>();
            var validation = new EDDDataValidation();
            validation.InvalidData += logs.Add;

            Assert.False(validation.ValidData(0, Sheet(), table));
            Assert.Equal(2, logs.Count);
            Assert.Contains(logs, l => l.ValidationCode == ValidationCode.RequiredButNullValue && l.CellError.RowIndex == 1);
            Assert.Contains(logs, l => l.ValidationCode == ValidationCode.NotNumeric && l.CellError.RowIndex == 0
                && l.CellError.ColumnName == "Station.Depth");
            // The failing cell is also marked as a column error on its DataRow.
            Assert.NotEmpty(table.Rows[0].GetColumnError("Station.Depth"));
        }

        // A parameter name that is neither an id nor a known alias makes the table invalid; a known
        // alias is replaced by its id.
        [Fact]
        public void UnknownParameterMakesTheTableInvalid()
        {
            var sheet = new TemplateSheet("Analysis");
            var parameter = new TemplateColumn("Parameter", "Analysis");
            // Parameter id 5 has the alias Benzene; Unobtainium matches neither the id nor the
            // alias.
            var item = new ParameterItem { Id = 5 };
            item.Aliases.Add("Benzene");
            parameter.AddValidationRule(new ValidationRule
            {
                Type = ValidationRule.ValidationRuleType.Parameters,
                ParameterItems = new List<ParameterItem> { item }
            });
            sheet.AddColumn(parameter);
            var table = ReadFile("Analysis.Parameter", "Benzene", "Unobtainium");
            var logs = new List<ValidationLog>();
            var validation = new EDDDataValidation();
            validation.InvalidData += logs.Add;

            Assert.False(validation.ValidData(0, sheet, table));
            // The alias in row 0 was rewritten to the id 5 in the table itself.
            Assert.Equal("5", table.Rows[0]["Analysis.Parameter"].ToString());
            // Only row 1 is logged; the replaced alias raises nothing.
            Assert.Single(logs, l => l.ValidationCode == ValidationCode.DataNotInTheList && l.CellError.RowIndex == 1);
        }

        // A required template column with no column in the file leaves the mapping incomplete;
        // an optional one may stay unmapped.
        [Fact]
        public void MissingRequiredColumnLeavesMappingIncomplete()
        {
            var sheet = Sheet();
            var mapping = new TemplateExcelTableMapping
            {
                TemplateTableName = "Station",
                ExcelTableName = "data",
                FieldsMapping = new List<TemplateExcelFieldMapping>
                {
                    new TemplateExcelFieldMapping { TemplateField = sheet.Columns[0], ExcelFieldName = "" },
                    new TemplateExcelFieldMapping { TemplateField = sheet.Columns[1], ExcelFieldName = "" },
                }
            };

            // Both fields are unmapped, but only the required Name appears in the message.
            Assert.False(mapping.MappingCompleted(out var message));
            Assert.Contains("Name", message);
            Assert.DoesNotContain("Depth", message);

            // Mapping the required field is enough for completion, even with Depth still unmapped.
            mapping.FieldsMapping[0].ExcelFieldName = "Station.Name";
            Assert.True(mapping.MappingCompleted(out message));
        }
    }
}
