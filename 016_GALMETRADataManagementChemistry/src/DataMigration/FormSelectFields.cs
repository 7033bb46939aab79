/*
 * Dialog that lets the user tick which of the given Field objects to keep. The constructor loads
 * each field into a DataTable and binds that table to the grid. Each row holds a Checked flag that
 * starts false, the alias shown as text, and the Field object itself in a hidden column. The
 * check-all box writes every grid row and pushes the edits back to the table. The closing handler
 * reads the table and refuses an OK close while nothing is ticked, and callers read the result
 * through CheckedFields after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public partial class FormSelectFields : Form
    {
        /// <summary>
        /// These column names are shared by the DataTable built in InitializeGrid, the grid layout
        /// and the readers, so a rename must be made in all of them.
        /// </summary>
        private const string COL_Add = "Checked";
        private const string COL_Alias = "FieldAlias";
        private const string COL_Field = "Field";

        /// <summary>
        /// Walks the grid's rows, not the table, and returns each Field whose Checked cell is true,
        /// in grid row order; the bool cast relies on every row being seeded with false, so the
        /// cell never holds DBNull.
        /// </summary>
        public IList<Field> CheckedFields
        {
            get
            {
                IList<Field> result = new List<Field>();
                foreach (UltraGridRow row in ultraGrid.Rows)
                    if ((bool)row.Cells[COL_Add].Value)
                        result.Add(row.Cells[COL_Field].Value as Field);

                return result;
            }
        }

        public FormSelectFields(params Field[] fields)
        {
            InitializeComponent();
            // Initialize grid
            InitializeGrid(fields);
        }

        /// <summary>
        /// Backing table for the grid; HasFieldSelected reads it directly, so a tick only counts
        /// here once the grid has written it back to the table.
        /// </summary>
        DataTable m_gridData = new DataTable();
        private void InitializeGrid(params Field[] fields)
        {
            m_gridData.Columns.Add(COL_Add, typeof(bool));
            m_gridData.Columns.Add(COL_Alias, typeof(string));
            m_gridData.Columns.Add(COL_Field, typeof(Field));

            foreach (Field field in fields)
            {
                DataRow newRow = m_gridData.NewRow();
                newRow[COL_Add] = false;
                newRow[COL_Alias] = field.Alias;
                newRow[COL_Field] = field;
                m_gridData.Rows.Add(newRow);
            }

            // Marks the seeded rows as unchanged so the table starts with no pending edits.
            m_gridData.AcceptChanges();

            ultraGrid.DataSource = m_gridData;
        }

        bool HasFieldSelected()
        {
            foreach (var item in m_gridData.Rows)
            {
                if ((bool)((DataRow)item)[COL_Add])
                    return true;
            }
            return false;
        }


        private void FormSelectFields_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Only an OK close is checked, so any other dialog result closes without a
                // selection; setting e.Cancel keeps the dialog open so the user can still tick a
                // field.
                if (DialogResult == DialogResult.OK && !HasFieldSelected())
                {
                    Messaging.ShowInformationMessage(Properties.Resources.CheckFieldsToAdd);
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Boolean newValue = checkBoxCheckAll.Checked;
                // Writes the same value into every grid row; UpdateData then commits the cell
                // values to m_gridData so HasFieldSelected sees them.
                for (int i = 0; i < ultraGrid.Rows.Count; i++)
                    ultraGrid.Rows[i].Cells[COL_Add].Value = newValue;

                ultraGrid.UpdateData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowSizing = RowSizing.AutoFixed;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

                e.Layout.Bands[0].Columns[COL_Add].Header.Caption = Properties.Resources.ColumnAdd;
                e.Layout.Bands[0].Columns[COL_Alias].Header.Caption = Properties.Resources.ColumnField;
                // The Field column stays bound but hidden, because CheckedFields reads the Field
                // objects from it.
                e.Layout.Bands[0].Columns[COL_Field].Hidden = true;

                UltraGridHelper.DisableColumn(e.Layout.Bands[0].Columns[COL_Alias]);

                // Enable filter on grid
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider;
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.None;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
