/*
 * Shows the samples of the active sample set in a paged grid and keeps the grid's row selection in
 * step with the shared sample selection held by ChemistryServices. The constructor wires the
 * grid's layout, selection and paging events and the service's list-refreshed event; Load adds the
 * sample-selected subscription at run time, and Dispose removes all of them. RefreshList rebinds
 * the grid from the service's current page, while two flags stop the loop in which a grid
 * selection updates the service and the service's selection event updates the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Library;

using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Chemistry;
using Infragistics.Win.SupportDialogs.FilterUIProvider;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    public partial class SampleList : UserControl, ISamplePicker
    {
        #region Fields
        /// <summary>
        /// Set while Samples_SampleSelected selects grid rows, so UltraGrid_AfterSelectChange
        /// ignores the selection changes that causes instead of pushing them back to the service.
        /// </summary>
        bool m_disableActivateEvent = false;
        /// <summary>
        /// Set while UltraGrid_AfterSelectChange replaces the service selection, so a
        /// SampleSelected event raised by that call returns at once in Samples_SampleSelected.
        /// </summary>
        bool m_disableSelectionEvent = false;

        private IContainer components;
        private Panel panelStations;
        private Label labelSamples;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider;
        private PageableGrid pageableGrid;
        private ToolStrip toolStripPaging;
        #endregion

        #region Constructors
        public SampleList()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent because the grid exists only from then on; each
            // handler added here is removed again in Dispose.
            pageableGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
            pageableGrid.UltraGrid.AfterSelectChange += UltraGrid_AfterSelectChange;
            pageableGrid.PageChanged += PageableGrid_PageChanged;

            ChemistryServices.SampleList.ListRefreshed += SampleList_ListRefreshed;
        }

        /// <summary>
        /// Errors are logged and shown here rather than thrown back to the service that raised the
        /// event.
        /// </summary>
        private void SampleList_ListRefreshed(object sender, EventArgs e)
        {
            try
            {
                RefreshList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Rebinds the grid to the service's current page for the active sample set, or empties it
        /// with a message when no set is active.
        /// </summary>
        public void RefreshList()
        {
            try
            {
                // Painting stays suspended until the finally block's EndUpdate, which also runs on
                // the early return below.
                pageableGrid.UltraGrid.BeginUpdate();

                IStationGroup labSet = ChemistryServices.Samples.ActiveSampleSet;
                if (labSet == null)
                {
                    labelSamples.Text = Properties.Resources.NoSampleSetSelected;
                    pageableGrid.UltraGrid.DataSource = null;
                    pageableGrid.UltraGrid.Refresh();
                    return;
                }

                labelSamples.Text = string.Format(Properties.Resources.SampleSetSamples, labSet.Name);

                pageableGrid.UltraGrid.DataSource = null;
                pageableGrid.UltraGrid.Refresh();

                // Binds the service's current page of data together with its page number and total
                // page count, so the paging toolbar shows the same position as the service.
                pageableGrid.SetDataSource(ChemistryServices.SampleList.Data,
                    labSet.Name,
                    ChemistryServices.SampleList.CurrentPage,
                    ChemistryServices.SampleList.TotalPages);

                // Set after binding, so it replaces the SelectType.None that
                // UltraGrid_InitializeLayout assigns and lets the user select several rows.
                pageableGrid.UltraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
                foreach (UltraGridColumn c in pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // Default hide all but the "Name" column.
                    c.Hidden = true;
                    // The match ignores case, so "name" also stays visible; the Id column is
                    // hidden, but the selection handlers still read its cells.
                    if (c.Key.Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                    {
                        c.Hidden = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                pageableGrid.UltraGrid.EndUpdate();
            }
        }

        /// <summary>
        /// Clears the sort of band 0, then copies the sort indicator of each given column onto the
        /// column with the same key here; with no columns bound, it stops after the clear.
        /// </summary>
        public void UpdateGridSortedColumns(SortedColumnsCollection sortedColumns)
        {
            pageableGrid.UltraGrid.DisplayLayout.Bands[0].SortedColumns.Clear();
            if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns.Count <= 0)
            {
                return;
            }

            foreach (UltraGridColumn c in sortedColumns)
            {
                if (pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[c.Key] != null)
                {
                    pageableGrid.UltraGrid.DisplayLayout.Bands[0].Columns[c.Key].SortIndicator = c.SortIndicator;
                }
            }
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Mirrors the service's selection in the grid, reading
        /// ChemistryServices.Samples.SelectedSamples; e.Samples is only checked for null.
        /// </summary>
        private void Samples_SampleSelected(object sender, SampleSelectedEventArgs e)
        {
            try
            {
                if (m_disableSelectionEvent)
                {
                    return;
                }

                // Set before the null check, so the finally block clears it on every path.
                m_disableActivateEvent = true;

                // If no sample is selected, return.
                if (e.Samples == null)
                {
                    return;
                }

                // Make sure grid no longer has any samples selected.
                pageableGrid.UltraGrid.Selected.Rows.Clear();

                { 
                    // Select the proper stations-samples
                    foreach (ISample s in ChemistryServices.Samples.SelectedSamples)
                    {
                        // Compares every selected sample with every grid row: 3 selected samples
                        // on a page of 50 rows means 150 comparisons, and only samples on the
                        // shown page are found.
                        foreach (UltraGridRow r in pageableGrid.UltraGrid.Rows)
                        {
                            if (Convert.ToInt32(r.Cells["Id"].Value) == s.Id)
                            {
                                // The row is activated before it is selected, so the last matching
                                // row becomes the active row.
                                r.Activate();
                                r.Selected = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableActivateEvent = false;
            }
        }

        /// <summary>
        /// Asks the service to move to the grid's new page; if the service refuses, the grid's page
        /// number is reset to the service's. For example, going to page 4 while the service stays
        /// on page 3 puts the grid back on page 3.
        /// </summary>
        private void PageableGrid_PageChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ChemistryServices.SampleList.GoToPage(pageableGrid.CurrentPage))
                    pageableGrid.SetCurrentPage(ChemistryServices.SampleList.CurrentPage);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                // Skips selection changes made by Samples_SampleSelected.
                if (m_disableActivateEvent)
                {
                    return;
                }

                // Set before the early returns; the finally block clears it and restores the
                // cursor.
                m_disableSelectionEvent = true;

                Cursor = Cursors.WaitCursor;

                UltraGrid grid = sender as UltraGrid;
                // When nothing is selected the method returns without touching the service, so
                // clearing the grid selection keeps the previous sample selection.
                if (grid == null || grid.Selected?.Rows == null || grid.Selected?.Rows?.Count == 0)
                {
                    return;
                }

                // The first selected row becomes the active row and so takes the ActiveRow
                // appearance.
                grid.ActiveRow = grid.Selected.Rows[0];
                if (grid.ActiveRow.Cells[KnownFields.Sample.Id.Name].Value != DBNull.Value)
                {
                    int sampleId = Convert.ToInt32(grid.ActiveRow.Cells[KnownFields.Sample.Id.Name].Value);
                }

                List<ISample> selectedSamples = new List<ISample>();
                // Rows whose Id is DBNull are skipped; every other Id is looked up through
                // GetSample, and the whole list replaces the service's selection in a single call.
                foreach (UltraGridRow row in grid.Selected.Rows)
                {
                    if (row.Cells[KnownFields.Sample.Id.Name].Value != DBNull.Value)
                    {
                        int sampleId = Convert.ToInt32(row.Cells[KnownFields.Sample.Id.Name].Value);
                        selectedSamples.Add(ChemistryServices.Samples.GetSample(sampleId));
                    }
                }

                ChemistryServices.Samples.ReplaceSampleSelection(selectedSamples);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_disableSelectionEvent = false;
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Sets a single-band layout whose columns fit the grid width, where a header click sorts
        /// by one column and a cell click selects the whole row.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                e.Layout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Override.RowSizing = RowSizing.Fixed;
                e.Layout.Override.CellClickAction = CellClickAction.RowSelect;
                e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Override.SelectTypeRow = SelectType.None;

                // The named appearance is created only if the layout lacks it, so initializing the
                // layout again reuses it with the system highlight colours.
                if (!e.Layout.Appearances.Exists("ActiveRow"))
                {
                    Infragistics.Win.Appearance a = e.Layout.Appearances.Add("ActiveRow");
                    a.BackColor = SystemColors.Highlight;
                    a.ForeColor = SystemColors.HighlightText;
                }

                e.Layout.Override.ActiveRowAppearance = e.Layout.Appearances["ActiveRow"];
                e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;

                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The SampleSelected subscription is made only at run time, not in the designer; removing
        /// it in Dispose is still harmless when it was never added.
        /// </summary>
        private void SampleList_Load(object sender, EventArgs e)
        {
            try
            {
                if (this.IsDesignerHosted())
                {
                    return;
                }

                ChemistryServices.Samples.SampleSelected += Samples_SampleSelected;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Detaches every handler from the grid and from the shared services, so the services stop
        /// calling into a disposed control; this runs whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            { components.Dispose(); }

            pageableGrid.UltraGrid.InitializeLayout -= UltraGrid_InitializeLayout;
            pageableGrid.UltraGrid.AfterSelectChange -= UltraGrid_AfterSelectChange;
            pageableGrid.PageChanged -= PageableGrid_PageChanged;

            ChemistryServices.SampleList.ListRefreshed -= SampleList_ListRefreshed;
            ChemistryServices.Samples.SampleSelected -= Samples_SampleSelected;

            base.Dispose(disposing);
        }
        #endregion
    }
}
