/*
 * Shows the distinct non-null values of one field in a read-only grid that can be filtered and
 * sorted, querying them when the form loads. The constructor stores the field. The Load handler
 * builds a distinct query with a not-null condition, runs it and binds the result to the grid, and
 * the grid's InitializeLayout handler sets its sorting, filtering and read-only options.
 * DistinctValues reads the first column of the bound table back as strings, so it returns an empty
 * list until loading has succeeded.
 */
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.ListEditorModule.Views
{
    public partial class FormFieldDistinctValues : Form
    {
        // Fields
        private Field m_field;

        public List<string> DistinctValues
        {
            get
            {
                // Before Load binds a table, or when the query failed, the data source is not a
                // DataTable, so callers get an empty list instead of null.
                if (!(this.ultraGridPreview.DataSource is DataTable distinctDataTable))
                {
                    return new List<string>();
                }

                // Reads the bound table rather than the grid, so grid filtering and sorting do not
                // change the result.
                return distinctDataTable.AsEnumerable().Select(p => p.Field<string>(0)).ToList();
            }
        }

        // Constructor
        public FormFieldDistinctValues(Field field)
        {
            InitializeComponent();

            // A null field throws here, before the form can ever load.
            this.m_field = field ?? throw new Exception("field cannot be null");
        }

        private void FormFieldDistinctValues_Load(object sender, EventArgs e)
        {
            try
            {
                // Null values are excluded by the query itself, so the grid lists only real
                // values.
                Query query = ((Query)Query.SelectDistinct(this.m_field)).Where(Condition.NotNull(this.m_field));
                DataTable distinctFieldValues = CoreServices.QueryExecuter.ExecuteDataTable(query);

                // Shows the field's alias as the column header.
                distinctFieldValues.Columns[0].Caption = this.m_field.Alias;

                this.ultraGridPreview.DataSource = distinctFieldValues;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the grid is left without data.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void UltraGridPreview_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.RowSizing = RowSizing.AutoFixed;

                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ViewStyle = ViewStyle.SingleBand;

                // Freeze / don't auto-expand when dropping columns, unless space is available
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

                // Set the row filter appearance UI to be the same as the column filter UI
                e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;

                // Set the filter row appearance to be lavender
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);

                // Allow headers to be clicked to sort on a single column in this grid
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

                // Set the autofit
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

                // Set the advanced filtering interface to be shown
                e.Layout.Override.FilterUIProvider = this.ultraGridFilterUIProvider1;

                // Keeps the grid display-only, with no editing, adding or deleting of rows.
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
