/*
 * Tests that a QuickCheckerPresenter work file can be saved and reopened. A template is saved to a
 * temp folder and loaded, and the presenter saves a work file through a view that writes a fixed
 * workbook. Reopening that file must load the template's sheet again and point at the same
 * workbook.
 */
using System;
using System.Data;
using System.IO;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.QuickChecker;
using Xunit;

namespace GALMETRA.Tests.QuickChecker
{
    public class QuickCheckerFileTests
    {
        // Writes a fixed workbook in place of the grids.
        private class WorkbookView : IQuickChecker
        {
            public void PopulateView(TemplateExcelMappingCollection mapping) { }
            public bool GetMappingConfirmation(ref TemplateExcelMappingCollection mappings, DataSet excelStructure) => true;
            public bool ExportGridsToExcel(string workbookPath, bool useDBNameInsteadOfHeader, bool exportValueList)
            {
                // Writes known content so the reopened workbook path can be checked by reading the
                // file back.
                File.WriteAllText(workbookPath, "data");
                return true;
            }
        }

        // The work file keeps the template: saved, reopened, it loads the template's sheets again.
        [Fact]
        public void SavedWorkFileReopensWithItsTemplate()
        {
            var template = new DataTemplate();
            template.Sheets.Add(new TemplateSheet("Station"));
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string templatePath = Path.Combine(folder, "edd.tmpl"), workPath = Path.Combine(folder, "work.qck");
            template.SaveTemplate(templatePath);
            try
            {
                var presenter = new QuickCheckerPresenter { View = new WorkbookView() };
                // Save with no path, before any file exists, throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => presenter.Save());
                presenter.LoadTemplate(templatePath);
                Assert.True(presenter.Save(workPath));
                // Closing before reopening makes the second presenter start from the saved file
                // alone.
                presenter.Close();

                Assert.True(QuickCheckerFile.IsQuickCheckerFile(workPath));
                // The template file must not be taken for a work file.
                Assert.False(QuickCheckerFile.IsQuickCheckerFile(templatePath));

                var reopened = new QuickCheckerPresenter { View = new WorkbookView() };
                Assert.True(reopened.OpenQuickCheckerFile(workPath));
                Assert.Equal("Station", Assert.Single(reopened.TemplateSheets).TableName);
                // The stored workbook path leads to the file the view wrote, which contains
                // "data".
                Assert.Equal("data", File.ReadAllText(reopened.CurrentQckFile.ExcelFilePath));
                reopened.Close();
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
