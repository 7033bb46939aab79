using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Chemistry;


namespace GALMETRA.DataManagement.SampleModule
{
    partial class WaterQualityStandardsView
    {
        private IContainer components = null;
        private SplitContainer splitContainer;
        private PropertyGrid propertyGridStandard;
        private ToolStrip toolStripStandardItems;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonRemove;
        private ToolStrip toolStripStandard;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox toolStripComboBoxStandard;
        private BindingSource bindingSource;
        private ToolStripButton toolStripButtonSave;
        private OpenFileDialog openFileDialog;
        private ToolStripButton toolStripButtonImport;
        private ToolStripButton toolStripButtonRefresh;
        private DataManagementGrid dataManagementGridParameters;
        private ToolStripButton toolStripButtonAutoMap;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ProblemsPanel problemsPanel;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton buttonExport;

        /// <summary>
        /// Raised when the user selects a standard in the combo; the presenter is expected to
        /// switch CurrentStandard.
        /// </summary>
        public event SelectedStandardChangedHandler SelectedStandardChanged;

        /// <summary>
        /// Empties the list and grid and disables both toolbars, including New and Import, which
        /// UpdateControls would otherwise leave on.
        /// </summary>
        public void Clear()
        {
            toolStripComboBoxStandard.Items.Clear();
            dataManagementGridParameters.UltraGrid.DataSource = null;
            UpdateControls(false);
            EnableDisableItemsOnToolStripBar(false, toolStripStandard);
            EnableDisableItemsOnToolStripBar(false, toolStripStandardItems);
        }

        public WaterQualityStandardsView()
        {
            InitializeComponent();
            // The presenter gets this view right away, so later handlers can always use
            // m_presenter.
            m_presenter = new WaterQualityStandardsPresenter
            {
                View = this
            }; 
            // Shows a warning icon in cells whose data row has a column error.
            dataManagementGridParameters.UltraGrid.DisplayLayout.Bands[0].Override.DataErrorCellAppearance.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.sign_warning_16; 
            dataManagementGridParameters.UltraGrid.BeforeCellListDropDown += UltraGridParameters_BeforeCellListDropDown; 
            dataManagementGridParameters.UltraGrid.ClickCell += UltraGridParameters_ClickCell; 
            dataManagementGridParameters.UltraGrid.AfterCellUpdate += UltraGridParameters_AfterCellUpdate;
        }

        /// <summary>
        /// Lets the user map required import columns to available source columns; returns null when
        /// the dialog is cancelled.
        /// </summary>
        public Dictionary<string, string> MapImportColumns(Dictionary<string, bool> requiredColumns, List<string> availableColumns)
        {
            using (var dlg = new GALMETRA.DataManagement.SampleModule.Views.Standards.StringMappingForm(requiredColumns, availableColumns))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    return dlg.Mapping;
                }
                return null;
            }
        }

        private void EnableDisableItemsOnToolStripBar(bool enabled, ToolStrip toolStrip)
        {
            if (toolStrip == null)
                return;

            foreach (var comp in toolStrip.Items)
            {
                // Only buttons and combos are switched; labels and separators keep their state.
                if (comp is ToolStripButton || comp is ToolStripComboBox)
                {
                    ((ToolStripItem)comp).Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// With refreshStandard, reloads the combo from the presenter and selects the standard
        /// whose Id matches; -1 matches none, so the first item is used below.
        /// </summary>
        public void UpdateControls(int selectedStandardId, bool refreshStandard)
        {
            if (refreshStandard)
            {
                problemsPanel.ClearProblems();
                problemsPanel.Visible = false;

                toolStripComboBoxStandard.Items.Clear();
                foreach (var standard in m_presenter.Standards)
                {
                    toolStripComboBoxStandard.Items.Add(new ComboBoxItem<IWaterQualityStandard>(standard.ShortName, standard));

                    if (standard.Id == selectedStandardId)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged, which loads that
                        // standard into the grid.
                        toolStripComboBoxStandard.SelectedIndex = toolStripComboBoxStandard.Items.Count - 1;
                    }
                }
            }

            if (toolStripComboBoxStandard.Items.Count > 0)
            {
                // Falls back to the first standard when no Id matched or the list was not rebuilt.
                if (toolStripComboBoxStandard.SelectedIndex < 0 && toolStripComboBoxStandard.Items.Count > 0)
                    toolStripComboBoxStandard.SelectedIndex = 0;

                EnableDisableItemsOnToolStripBar(true, toolStripStandard);
                EnableDisableItemsOnToolStripBar(true, toolStripStandardItems);

                // Save follows the presenter's flag, overriding the enable-all above.
                toolStripButtonSave.Enabled = m_presenter.NeedsSave;
                this.splitContainer.Enabled = true;
            }
            else
            {
                EnableDisableItemsOnToolStripBar(false, toolStripStandard);
                EnableDisableItemsOnToolStripBar(false, toolStripStandardItems);
                splitContainer.Enabled = false;
                propertyGridStandard.SelectedObject = null;

                // With no standards, only New and Import stay enabled so one can be created.
                toolStripButtonNew.Enabled = true;
                toolStripButtonImport.Enabled = true;
            }
        }

        private void UpdateControls()
        {
            UpdateControls(-1, true);
        }

        private void UpdateControls(int selectedStandardId)
        {
            UpdateControls(selectedStandardId, true);
        }

        private void UpdateControls(bool refreshStandard)
        {
            UpdateControls(-1, refreshStandard);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaterQualityStandardsView));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.propertyGridStandard = new System.Windows.Forms.PropertyGrid();
            this.dataManagementGridParameters = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.toolStripStandardItems = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAutoMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.problemsPanel = new GALMETRA.Common.Controls.ProblemsPanel();
            this.toolStripStandard = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxStandard = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStripStandardItems.SuspendLayout();
            this.toolStripStandard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.propertyGridStandard);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.dataManagementGridParameters);
            this.splitContainer.Panel2.Controls.Add(this.toolStripStandardItems);
            this.splitContainer.Panel2.Controls.Add(this.problemsPanel);
            // 
            // propertyGridStandard
            // 
            resources.ApplyResources(this.propertyGridStandard, "propertyGridStandard");
            this.propertyGridStandard.Name = "propertyGridStandard";
            this.propertyGridStandard.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridStandard_PropertyValueChanged);
            // 
            // dataManagementGridParameters
            // 
            this.dataManagementGridParameters.AllowAddNewRecord = true;
            this.dataManagementGridParameters.AllowRemoveRecord = true;
            this.dataManagementGridParameters.AllowShowHideColumns = true;
            this.dataManagementGridParameters.AskToIncludeHiddenColumns = true;
            this.dataManagementGridParameters.Cursor = System.Windows.Forms.Cursors.Default;
            this.dataManagementGridParameters.DataGroupName = "dataGroup";
            resources.ApplyResources(this.dataManagementGridParameters, "dataManagementGridParameters");
            this.dataManagementGridParameters.Name = "dataManagementGridParameters";
            this.dataManagementGridParameters.SelectedDataGroupName = "dataGroupName";
            this.dataManagementGridParameters.ShowDataGroupName = false;
            this.dataManagementGridParameters.StatusListener = null;
            this.dataManagementGridParameters.ToolStrip = null;
            // 
            // toolStripStandardItems
            // 
            this.toolStripStandardItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStandardItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripButtonRemove,
            this.toolStripSeparator2,
            this.toolStripButtonAutoMap,
            this.toolStripSeparator4,
            this.buttonExport});
            resources.ApplyResources(this.toolStripStandardItems, "toolStripStandardItems");
            this.toolStripStandardItems.Name = "toolStripStandardItems";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.ToolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.ToolStripButtonRemove_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonAutoMap
            // 
            this.toolStripButtonAutoMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAutoMap.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.pieces_16;
            resources.ApplyResources(this.toolStripButtonAutoMap, "toolStripButtonAutoMap");
            this.toolStripButtonAutoMap.Name = "toolStripButtonAutoMap";
            this.toolStripButtonAutoMap.Click += new System.EventHandler(this.ToolStripButtonAutoMap_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // buttonExport
            // 
            this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExport.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.data_out_16;
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // problemsPanel
            // 
            this.problemsPanel.AddToTheTop = false;
            resources.ApplyResources(this.problemsPanel, "problemsPanel");
            this.problemsPanel.Name = "problemsPanel";
            // 
            // toolStripStandard
            // 
            this.toolStripStandard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonImport,
            this.toolStripButtonSave,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.toolStripComboBoxStandard,
            this.toolStripSeparator3,
            this.toolStripButtonDelete,
            this.toolStripButtonRefresh});
            resources.ApplyResources(this.toolStripStandard, "toolStripStandard");
            this.toolStripStandard.Name = "toolStripStandard";
            this.toolStripStandard.Resize += new System.EventHandler(this.ToolStripStandard_Resize);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.document_new_16;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.ToolStripButtonNew_Click);
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonImport.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.document_into_16;
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Click += new System.EventHandler(this.ToolStripButtonImport_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripComboBoxStandard
            // 
            resources.ApplyResources(this.toolStripComboBoxStandard, "toolStripComboBoxStandard");
            this.toolStripComboBoxStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxStandard.DropDownWidth = 241;
            this.toolStripComboBoxStandard.Name = "toolStripComboBoxStandard";
            this.toolStripComboBoxStandard.DropDown += new System.EventHandler(this.toolStripComboBoxStandard_DropDown);
            this.toolStripComboBoxStandard.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxStandard_SelectedIndexChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.document_delete_16;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.ToolStripButtonDelete_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = GALMETRA.DataManagement.SampleModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.ToolStripButtonRefresh_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // WaterQualityStandardsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStripStandard);
            this.Name = "WaterQualityStandardsView";
            this.Load += new System.EventHandler(this.WaterQualityStandardsView_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStripStandardItems.ResumeLayout(false);
            this.toolStripStandardItems.PerformLayout();
            this.toolStripStandard.ResumeLayout(false);
            this.toolStripStandard.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
