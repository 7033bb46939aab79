/*
 * Checks ListEditorViewPresenter's list validation and change tracking on its ListItems table,
 * filled directly with four Value rows.
 */
using System.Data;
using GALMETRA.DataManagement.ListEditorModule;
using Xunit;

namespace GALMETRA.Tests.ListEditor
{
    public class ListEditorViewPresenterTests
    {
        [Fact]
        public void CheckListForErrorsMarksEmptyValuesAndBothDuplicatesButSkipsDeletedRows()
        {
            var presenter = new ListEditorViewPresenter();
            DataTable items = presenter.ListItems;
            items.Columns.Add("Value");
            DataRow a = items.Rows.Add("Sand");
            DataRow b = items.Rows.Add("Sand");
            DataRow lower = items.Rows.Add("sand");
            DataRow empty = items.Rows.Add("");
            // The accepted rows become the baseline: there are no changes yet, and CancelChanges
            // returns to this state.
            items.AcceptChanges();
            Assert.False(presenter.ListHasChanges());

            // True means errors were found, on both "Sand" rows and on the empty value.
            Assert.True(presenter.CheckListForErrors());
            Assert.NotEqual("", a.GetColumnError("Value"));
            Assert.NotEqual("", b.GetColumnError("Value"));
            Assert.NotEqual("", empty.GetColumnError("Value"));
            // Case-sensitive: "sand" is not a duplicate of "Sand".
            Assert.Equal("", lower.GetColumnError("Value"));

            // A row to be deleted no longer counts, and the errors of an earlier run are cleared.
            b.Delete();
            empty["Value"] = "Clay";
            Assert.True(presenter.ListHasChanges());
            // With b deleted and the empty value now "Clay", no errors remain.
            Assert.False(presenter.CheckListForErrors());
            Assert.Equal("", a.GetColumnError("Value"));

            presenter.CancelChanges();
            // Cancelling restores the deleted row and the empty value, so there are four rows
            // again.
            Assert.Equal(4, items.Rows.Count);
            Assert.False(presenter.ListHasChanges());
        }
    }
}
