/*
 * Shows one DataTable as a read-only grid, with a record count and an Export button. The caller
 * sets ColumnsHidden, Table and Title before ShowDialog, because binding in Load fires
 * InitializeLayout, which reads ColumnsHidden.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public partial class FormShowTable : Form
    {

        public string[] ColumnsHidden { get; set; }
        public DataTable  Table { get; set; }

        public string Title
        {
            get;

            set;
        }

        public FormShowTable()
        {
            InitializeComponent();
        }

        #region Handles

        private void UltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                // ColumnsHidden may be null, and keys that are not in the table are skipped.
                if (this.ColumnsHidden != null)
                {
                    foreach (string columnKey in this.ColumnsHidden)
                    {
                        if (e.Layout.Bands[0].Columns.Exists(columnKey))
                        {
                            e.Layout.Bands[0].Columns[columnKey].Hidden = true;
                        }
                    }
                }

                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                

                // Editing is turned off, yet the cell click action lets the user enter a cell and
                // select its text to copy it.
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                // Auto-fit is used only for seven or fewer columns. Wider tables keep their own
                // column widths and scroll instead.
                if (e.Layout.Bands[0].Columns.Count <= 7)
                {
                    e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                }
                e.Layout.Bands[0].Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;                

                foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in e.Layout.Bands[0].Columns)
                {
                    column.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void FormShowTable_Load(object sender, EventArgs e)
        {
            try
            {
                this.ultraGrid.DataSource = this.Table;

                if (!string.IsNullOrWhiteSpace(this.Title))
                {
                    this.Text = this.Title;
                }

                foreach (var column in this.ultraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // The comparison ignores case, so this internal column is hidden however its
                    // name is cased.
                    if (string.Compare(column.Key, "Duplicated_internal", true) == 0)
                        column.Hidden = true;
                }

                // Table must not be null here: Rows would throw, and that error is reported by the
                // catch block.
                this.labelRecordCount.Text = string.Format(Properties.Resources.msgNumberOfRecords,this.Table.Rows.Count);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The whole table is exported, including columns that are hidden in the grid.
                CoreServices.Export.Export(this.Table);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion

    }
}
