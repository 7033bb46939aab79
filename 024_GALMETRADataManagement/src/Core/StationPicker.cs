/*
 * Shows the stations of one station group in an UltraGrid and lets the user pick one or more of
 * them. At Load the toolbar combo box is filled with every station group and an index is set,
 * which fires SelectedIndexChanged. That handler binds the group's stations to the grid, and
 * binding raises InitializeLayout, which sets a read-only, sortable layout and hides the unit
 * columns. Selection changes update the count label, and FormClosing refuses OK while nothing is
 * selected. SelectedStations then turns the selected rows back into IStation objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Properties;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.Core
{
    public class StationPicker : BaseForm
    {
        #region fields

        /// <summary>
        /// True makes Load preselect the service's active station group; false always starts on the
        /// first group.
        /// </summary>
        private bool m_useCurrentSelectedGroupAsDefault;

        #endregion

        #region constructors
        private System.ComponentModel.IContainer components = null;
        private Panel panelBottom;
        private Button buttonCancel;
        private Button buttonOK;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private Label labelSelectionCount;
        private ToolStrip toolStrip;
        private ToolStripLabel labelStationGroup;
        private ToolStripComboBox comboBoxStationGroup;

        public StationPicker(bool useCurrentSelectedGroupAsDefault = true)
        {
            InitializeComponent();

            m_useCurrentSelectedGroupAsDefault = useCurrentSelectedGroupAsDefault;
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Extended selection (unless AllowMultiSelect is off) lets several rows be chosen,
                // and SelectedStations returns all of them.
                e.Layout.Override.SelectTypeRow = AllowMultiSelect ? SelectType.ExtendedAutoDrag : SelectType.Single;
                // Header clicks sort the rows, and more than one column can serve as a sort key.
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
                // A click enters edit mode only to select text, because AllowUpdate False below
                // keeps cell values from changing.
                e.Layout.Bands[0].Override.CellClickAction = CellClickAction.EditAndSelectText;
                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToFill;
                e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.False;
                // Columns are resized to fit the grid's width, so the columns need no horizontal
                // scrolling.
                this.ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.All;

                // The unit columns are only hidden from view, and the bound objects still carry
                // them. Each key must match a column of the bound list.
                e.Layout.Bands[0].Columns["xunit"].Hidden = true;
                e.Layout.Bands[0].Columns["yunit"].Hidden = true;
                e.Layout.Bands[0].Columns["ElevationUnit"].Hidden = true;
                e.Layout.Bands[0].Columns["TocUnit"].Hidden = true;
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// False lets only one station be picked.
        /// </summary>
        public bool AllowMultiSelect { get; set; } = true;

        /// <summary>
        /// Read this only once a selection exists, for example after the dialog closed with OK,
        /// which FormClosing enforces; otherwise it throws InvalidOperationException. Rows come in
        /// the grid's selection order, and a row whose ListObject is not an IStation adds null.
        /// </summary>
        public List<IStation> SelectedStations
        {
            get
            {
                if (!IsStationSelected())
                {
                    throw new InvalidOperationException("Nothing selected");
                }

                List<IStation> stationList = new List<IStation>();

                foreach (UltraGridRow selectedGridRow in ultraGrid.Selected.Rows)
                {
                    stationList.Add(selectedGridRow.ListObject as IStation);
                }

                return stationList;
            }
        }

        private bool IsStationSelected()
        {
            return (ultraGrid.DataSource != null && ultraGrid.Selected.Rows.Count > 0);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// buttonOK has DialogResult OK, so clicking it sets DialogResult and starts closing. With
        /// no selection, e.Cancel keeps the dialog open, while Cancel and other closes pass
        /// unchecked.
        /// </summary>
        private void StationPickerView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (DialogResult == DialogResult.OK && !IsStationSelected())
                {
                    Common.Messaging.ShowInformationMessage("Please select a station.");
                    e.Cancel = true;
                }
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void UltraGrid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            try
            {
                // Exactly one row uses the singular text. Any other count, including zero, is
                // passed to XStationsSelected as its first format argument.
                if (ultraGrid.Selected.Rows.Count == 1)
                {
                    labelSelectionCount.Text = Resources.OneStationSelected;
                }
                else
                {
                    labelSelectionCount.Text = string.Format(Resources.XStationsSelected, ultraGrid.Selected.Rows.Count);
                }
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion

        private void ComboBoxStationGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A SelectedItem that is not an IStationGroup is passed on as null. The returned
                // list replaces the grid's rows.
                ultraGrid.DataSource = BaseServices.Stations.GetGroupStations(comboBoxStationGroup.SelectedItem as IStationGroup, true);
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void StationPicker_Load(object sender, EventArgs e)
        {
            try
            {
                var stationgroups = BaseServices.Stations.GetAllStationGroups();

                // Stays 0 when the active group is not in the list, so the first group is chosen
                // in that case.
                var activeGroupIndex = 0;

                foreach ( var stationgroup in stationgroups)
                {
                    if (stationgroup.Id == BaseServices.Stations.ActiveStationGroup.Id)
                    {
                        // Items.Count before the Add is the index the group is about to get. With
                        // groups A, B, C and B active, Count is 1 when B is reached.
                        activeGroupIndex = comboBoxStationGroup.Items.Count;
                    }
                    comboBoxStationGroup.Items.Add(stationgroup);
                }

                // Setting the index raises SelectedIndexChanged, which loads the chosen group's
                // stations; the grid stays empty until then.
                comboBoxStationGroup.SelectedIndex = m_useCurrentSelectedGroupAsDefault ? activeGroupIndex : 0;
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationPicker));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelSelectionCount = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.labelStationGroup = new System.Windows.Forms.ToolStripLabel();
            this.comboBoxStationGroup = new System.Windows.Forms.ToolStripComboBox();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelSelectionCount);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // labelSelectionCount
            // 
            resources.ApplyResources(this.labelSelectionCount, "labelSelectionCount");
            this.labelSelectionCount.AutoEllipsis = true;
            this.labelSelectionCount.Name = "labelSelectionCount";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance3;
            this.ultraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            this.ultraGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.UltraGrid_AfterSelectChange);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelStationGroup,
            this.comboBoxStationGroup});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // labelStationGroup
            // 
            this.labelStationGroup.Name = "labelStationGroup";
            resources.ApplyResources(this.labelStationGroup, "labelStationGroup");
            // 
            // comboBoxStationGroup
            // 
            this.comboBoxStationGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStationGroup.Name = "comboBoxStationGroup";
            resources.ApplyResources(this.comboBoxStationGroup, "comboBoxStationGroup");
            this.comboBoxStationGroup.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStationGroup_SelectedIndexChanged);
            // 
            // StationPicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.toolStrip);
            this.Name = "StationPicker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StationPickerView_FormClosing);
            this.Load += new System.EventHandler(this.StationPicker_Load);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
