/*
 * Shows candidate records in a single-band, read-only grid so the user can pick exactly one when a
 * lookup matched several. Callers set Title and WarningMessage, pass the candidates to
 * SetDataSource, show the form modally, then read the choice with GetSelectedRow using the same
 * element type. The grid's layout handler sets single-row selection and hides unit columns. The
 * closing handler refuses an OK result until a row is selected, so GetSelectedRow after an OK
 * close has a row to return.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
    public partial class AmbiguousDataPickerForm : System.Windows.Forms.Form
    {
        public AmbiguousDataPickerForm()
        {
            this.InitializeComponent();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Reads and writes the text of the label shown next to the warning icon.
        /// </summary>
        public string WarningMessage
        {
            get { return this.labelSelectStation.Text; }
            set { this.labelSelectStation.Text = value; }
        }

        /// <summary>
        /// Runs when the grid lays out newly bound data. The single-row selection set here is what
        /// lets GetSelectedRow take only the first selected row.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
				e.Layout.Override.SelectTypeRow = SelectType.Single;
				e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
				e.Layout.ViewStyle = ViewStyle.SingleBand;
				e.Layout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;

				e.Layout.Override.AllowUpdate = DefaultableBoolean.False;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

				e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;
				this.ultraGrid1.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

				e.Layout.Override.RowSelectors = DefaultableBoolean.True;
				e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;

				// Unit columns exist only on some row types, so each one is checked with Exists
				// before it is hidden.
				if (e.Layout.Bands[0].Columns.Exists("xunit"))
				{
					e.Layout.Bands[0].Columns["xunit"].Hidden = true;
				}           
				if (e.Layout.Bands[0].Columns.Exists("yunit"))
				{
					e.Layout.Bands[0].Columns["yunit"].Hidden = true;
				}
				if (e.Layout.Bands[0].Columns.Exists("ElevationUnit"))
				{
					e.Layout.Bands[0].Columns["ElevationUnit"].Hidden = true;
				}
				if (e.Layout.Bands[0].Columns.Exists("TocUnit"))
				{
					e.Layout.Bands[0].Columns["TocUnit"].Hidden = true;
				}
			}
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns null when nothing is bound, or when the bound list does not implement
        /// IList&lt;T&gt; for the requested T, because of the as cast.
        /// </summary>
        public IList<T> GetDataSource<T>()
        {
            return this.ultraGrid1.DataSource as IList<T>;
        }

        public void SetDataSource<T>(IList<T> list)
        {
            // Rejects null and empty lists so the dialog never opens with nothing to choose.
            if (list == null || list.Count == 0)
            {
                throw new ArgumentException("List cannot be empty!");
            }

            this.ultraGrid1.DataSource = list;
        }

        public T GetSelectedRow<T>()
        {
            if (!this.IsRowSelected())
            {
                throw new InvalidOperationException("Nothing selected");
            }

            // Casts the bound object behind the first selected row. T must match the element type
            // given to SetDataSource, or the cast throws InvalidCastException.
            return (T)this.ultraGrid1.Selected.Rows[0].ListObject;
        }

        #region Private Method

        private bool IsRowSelected()
        {
            return this.ultraGrid1.DataSource != null && this.ultraGrid1.Selected.Rows.Count > 0;
        }

        #region Event Handlers

        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
        }

        private void StationPickerView_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Closing through OK or Enter (the AcceptButton) with no selection shows a message and
            // keeps the form open. Other dialog results close normally.
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK && !this.IsRowSelected())
            {
                Common.Messaging.ShowInformationMessage(Properties.Resources.MustSelect);
                e.Cancel = true;
            }
        }

        #endregion

        #endregion
    }
}
