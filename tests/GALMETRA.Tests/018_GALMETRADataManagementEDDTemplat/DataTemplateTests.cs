/*
 * Checks that a DataTemplate survives being saved to XML and loaded again, and that bad files are
 * refused. SaveSample builds and saves a one-sheet, one-column template with two validation rules
 * and a value list. Edit loads that file with LINQ to XML, changes it and writes it back, so each
 * failure test starts from a valid file. The load tests use a fresh DataTemplate and also check
 * that a refused load leaves its collections empty. Two further tests cover column lookup by name
 * and StringParser's text and number split.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.DataManagement.EDDTemplate;
using Xunit;

namespace GALMETRA.Tests.EDDTemplate
{
    public class DataTemplateTests
    {
        private static string SaveSample()
        {
            // ProjectID 7 is what the reload test expects back after the round trip.
            var template = new DataTemplate { SubmissionURL = "https://example.org/submit", ProjectID = 7 };
            var sheet = new TemplateSheet("Sample");
            // The reload test finds the sheet through this alias in lower case, so it relies on
            // alias lookup that ignores case.
            sheet.AddAlias("Lab Results");
            var column = new TemplateColumn("result", "Sample") { DataType = "float", UnitType = "mg/L", FieldID = 12 };
            // The reload test expects this NotNull rule to show up as IsRequired on the loaded
            // column.
            column.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.NotNull });
            // Data names the "Units" list added below, and after reload Rules[1].ListValues holds
            // that list's values. Index 1 holds only because this rule is added second.
            column.AddValidationRule(new ValidationRule { Type = ValidationRule.ValidationRuleType.FromList, Data = "Units" });
            sheet.AddColumn(column);
            template.Sheets.Add(sheet);
            var list = new TemplateList("Units");
            list.Values.AddRange(new[] { "mg/L", "ug/L" });
            template.Lists.Add(list);

            // A random name keeps runs from sharing a file, and every caller deletes it in a
            // finally block.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tmpl");
            template.SaveTemplate(path);
            return path;
        }

        /// <summary>
        /// Edit returns the path so a test can wrap SaveSample and the change in a single
        /// expression. The whole file is rewritten with the changed document.
        /// </summary>
        private static string Edit(string path, System.Action<XDocument> change)
        {
            var document = XDocument.Load(path);
            change(document);
            document.Save(path);
            return path;
        }

        [Fact]
        public void SavedTemplateReloadsAndSavesAgainUnchanged()
        {
            // The second file sits beside the first, and both are deleted even when an assertion
            // fails.
            string path = SaveSample(), again = path + ".2";
            try
            {
                var loaded = new DataTemplate();
                loaded.LoadTemplate(path);

                // Single fails unless the reloaded sheet has exactly one column.
                var column = loaded.GetSheet("lab results").Columns.Single();
                // The table and column names are joined with a dot, so "Sample" and "result" give
                // "Sample.result".
                Assert.Equal("Sample.result", column.FullColumnName);
                Assert.True(column.IsRequired);
                Assert.Equal(new[] { "mg/L", "ug/L" }, column.Rules[1].ListValues);
                Assert.Equal(7, loaded.ProjectID);

                loaded.SaveTemplate(again);
                // Equal text shows that save, load and save is lossless, because any attribute
                // dropped or reordered by the load would change the second file.
                Assert.Equal(File.ReadAllText(path), File.ReadAllText(again));
            }
            finally
            {
                File.Delete(path);
                File.Delete(again);
            }
        }

        [Fact]
        public void TemplateOfANewerEddVersionIsRefused()
        {
            // A major version of 4 on the root element must give OutOfDateException, and its
            // message must name that version.
            string path = Edit(SaveSample(), d => d.Root.SetAttributeValue("EDDMajorVersion", "4"));
            try
            {
                var template = new DataTemplate();
                var error = Assert.Throws<OutOfDateException>(() => template.LoadTemplate(path));
                Assert.Contains("4", error.Message);
                // No sheets afterwards shows the version is checked before any sheet is filled.
                Assert.Empty(template.Sheets);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TemplateMissingAnElementIsRefused()
        {
            // Only the Field attribute of the first column of the first sheet is removed. The list
            // element is untouched, yet the test expects no list to be loaded.
            string path = Edit(SaveSample(), d => d.Root.Element("sheet").Element("column").Attribute("Field").Remove());
            try
            {
                var template = new DataTemplate();
                var error = Assert.Throws<InvalidTemplateException>(() => template.LoadTemplate(path));
                Assert.Contains("missing", error.Message);
                Assert.Empty(template.Lists);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ColumnWithoutAliasIsFoundByItsName()
        {
            var sheet = new TemplateSheet("Sample");
            var column = new TemplateColumn("result", "Sample");
            sheet.AddColumn(column);

            // With no aliases added, GetColumn still finds the column by its own name and returns
            // the same instance.
            Assert.Same(column, sheet.GetColumn("result"));
        }

        [Fact]
        public void SplittingKeepsTextThatHoldsNoNumber()
        {
            // Text with no number is kept whole and the number is null.
            StringParser.ParseStringIntoStringAndNumber("non-detect", out string text, out double? number);
            Assert.Equal("non-detect", text);
            Assert.Null(number);

            // "5 J" is also kept whole with a null number, so a number followed by other text is
            // not split off.
            StringParser.ParseStringIntoStringAndNumber("5 J", out text, out number);
            Assert.Equal("5 J", text);
            Assert.Null(number);
        }
    }
}
