/*
 * Wizard page where the user picks event-plan fields from a template tree and sees the chosen
 * fields in a grid with one band per table, filtered by the selected station. Nearly all state and
 * logic live in PlanAdditionalDataPresenter. The control forwards tree double-clicks and the add
 * button to AddField, and the remove button and the Delete key to RemoveField. It exposes the
 * station combo, the grid DataSet and the title to the presenter through IPlanAdditionalData. The
 * presenter is created in OnLoad, so the members that use it only work once the control has
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class PlanAdditionalData : WizardUserControl, IPlanAdditionalData
    {
        #region Fields
        /// <summary>
        /// Created in OnLoad, not in the constructor. PerformValidation, UpdateView,
        /// SetGridDataSource and the handlers dereference it, so they throw if called before load.
        /// Dispose checks it for null.
        /// </summary>
        private PlanAdditionalDataPresenter _presenter;

        #endregion

        #region ctor
        public PlanAdditionalData()
        {
            InitializeComponent();
        }

        #endregion

        #region Events
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                /* We must create and initialize this.presenter before base.OnLoad() since
                 * there is a call in OnLoad to this.UpdateView, which requires that this.presenter is
                 * already initialized. Furthermore, this.presenter is subscribed to ProjectService
                 * changed events in OnViewReady(). Hence, we must call OnViewReady() before calling
                 * OnLoad() in the base class.
                 */
                _presenter = new PlanAdditionalDataPresenter();
                // The view is assigned before OnViewReady so the presenter can call back into this
                // control while it initializes.
                _presenter.View = this;
                _presenter.OnViewReady();

                base.OnLoad(e);
                // Passed by ref, so the presenter may replace the tree instance as well as fill
                // it.
                _presenter.LoadTreeView(ref templateTreeView);
            }
            catch (Exception ex)
            {
                // Load failures are logged and shown, not rethrown, so the page can stay open with
                // a partly initialized presenter.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handles two selection kinds in sequence. If rows are selected, only the first selected
        /// row's band matters, and every visible column of that band is removed. Selecting any row
        /// therefore removes all shown fields of that table. Any selected column headers are then
        /// removed one by one. Header captions, not column keys, are passed as field names.
        /// </summary>
        private void RemoveSelected()
        {
            if (ultraGrid1.Selected.Rows.Count > 0)
            {
                // Band.Columns.Band is the same band, so this is just that band's key, used as the
                // table name.
                string table = ultraGrid1.Selected.Rows[0].Band.Columns.Band.Key;
                // Captions are gathered first and only removed once the loop over the band's
                // columns has finished.
                List<string> fieldsToRemove = new List<string>();
                foreach (UltraGridColumn column in ultraGrid1.Selected.Rows[0].Band.Columns)
                {
                    if (!column.Hidden)
                    {
                        fieldsToRemove.Add(column.Header.Caption);
                    }
                }
                foreach (var fieldToRemove in fieldsToRemove)
                {
                    _presenter.RemoveField(fieldToRemove, table);
                }
            }

            // remove selected columns
            foreach (var cHeader in ultraGrid1.Selected.Columns)
            {
                _presenter.RemoveField(cHeader.Caption, cHeader.Band.Key);
            }
        }

        /// <summary>
        /// A category adds every exposed and visible field of its exposed and visible tables. A
        /// table adds its exposed and visible fields. A single field is added without checking its
        /// Exposed or Visible flags. Any other node type adds nothing.
        /// </summary>
        private void AddSelectedNode()
        {
            if (templateTreeView.SelectedTemplateObject is Category)
            {
                var visibleTables = (templateTreeView.SelectedTemplateObject as Category).Tables.Where(oo => oo.Exposed && oo.Visible);
                foreach (var t in visibleTables)
                {
                    // add visible fields
                    var visibleFields = t.Fields.Where(oo => oo.Exposed && oo.Visible);
                    foreach (var eventPlanField in visibleFields)
                    {
                        // The table name comes from the field's own Table reference, not from the
                        // loop variable t.
                        _presenter.AddField(eventPlanField.Name, eventPlanField.Table.Name);   
                    }
                }
            }
            else if (templateTreeView.SelectedTemplateObject is Table)
            {
                // add visible fields
                var visibleFields = (templateTreeView.SelectedTemplateObject as Table).Fields.Where(oo => oo.Exposed && oo.Visible);
                foreach (var eventPlanField in visibleFields)
                {
                    _presenter.AddField(eventPlanField.Name, eventPlanField.Table.Name);
                }
           }
            else if (templateTreeView.SelectedTemplateObject is Field)
            {
                Field field = templateTreeView.SelectedTemplateObject as Field;
                _presenter.AddField(field.Name, field.Table.Name);
            }
        }

        #region Control Events
        private void templateTreeView_AddSelected(object sender, EventArgs e)
        {
            // The wait cursor is put back in the finally block, even when adding throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                AddSelectedNode();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.AllowColSizing = AllowColSizing.Free;
                // Clicking selects single cells instead of activating rows for editing.
                e.Layout.Override.CellClickAction = CellClickAction.CellSelect;
                e.Layout.RowConnectorStyle = RowConnectorStyle.None;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        private void buttonRemoveSelected_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                RemoveSelected();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void ultraGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Only Delete is acted on and marked handled; other keys reach the grid as usual.
                if (e.KeyCode == Keys.Delete)
                {
                    RemoveSelected();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        private void comboBoxStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the combo has no selection, for example right after its
                // DataSource is replaced, so no update is made.
                if (comboBoxStations.SelectedIndex == -1) return;
                _presenter.UpdateViewWithSelectedStation();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }


        #endregion
        #endregion

        #region Properties

        public BindingList<EventPlanStation> Stations
        {
            get
            {
               // The as cast yields null when the combo is unbound or bound to a different
               // collection type.
               return this.comboBoxStations.DataSource as BindingList<EventPlanStation>;
            }
            set
            {
                this.comboBoxStations.DataSource = value;
            }
        }

        /// <summary>
        /// A null dataSet still clears the grid before the early return. Otherwise all rows are
        /// expanded, and each band gets a captioned header from the presenter, no indentation and
        /// themed caption colours. In every band, only the column whose key equals
        /// IgnoredDummyColumn is hidden.
        /// </summary>
        public void SetGridDataSource(DataSet dataSet, string IgnoredDummyColumn)
        {
            this.ultraGrid1.DataSource = dataSet;
            if (dataSet == null) return;

            // Passing true expands child rows recursively, so every nested band is shown open.
            this.ultraGrid1.Rows.ExpandAll(true);

            foreach (UltraGridBand band in this.ultraGrid1.DisplayLayout.Bands)
            {
                band.Header.Caption = _presenter.GetBandHeader(band.Key);
                band.HeaderVisible = true;
                band.Indentation = 0;
                band.Header.Appearance.ThemedElementAlpha = Alpha.UseAlphaLevel;
                band.Header.Appearance.BackColor = SystemColors.ActiveCaption;
                band.Header.Appearance.ForeColor = SystemColors.ActiveCaptionText;

                foreach (var column in band.Columns)
                {
                    // When IgnoredDummyColumn is null, Equals returns false for every key, so all
                    // columns become visible.
                    if (column.Key.Equals(IgnoredDummyColumn))
                    {
                        column.Hidden = true;
                    }
                    else
                    {
                        column.Hidden = false;
                    }
                }
            }
            // The loop turned every band header on, so the root band's header is switched off
            // again here.
            this.ultraGrid1.DisplayLayout.Bands[0].HeaderVisible = false;
        }

        public DataSet GetGridDataSource()
        {
            return this.ultraGrid1.DataSource as DataSet;
        }

        public override string Title
        {
            get
            {
                // The wizard title is the localized text of the header label.
                return this.labelSteps.Text;
            }
        }

        public int StationSelectedIndex
        {
            // Returns -1 when no station is selected.
            get { return this.comboBoxStations.SelectedIndex; }
        }

        #endregion

        public override bool PerformValidation()
        {
            return _presenter.PerformValidation();
        }

        public override void UpdateView()
        {
            // Yields null if the wizard parameters lack an "EventPlan" entry or hold another type;
            // the presenter then receives null.
            _presenter.EventPlan = Parameters["EventPlan"] as EventPlanModel;

            // A base call will reset all fields that might have been modified by the user. 
            // while we don't want to do that when we navigate between wizard pages.
            // To test if we comes from another page or if no pages are loaded (first appearance) 
            // for example when the view was refreshed, we evaluate if the back button was clicked.
            if (!this.IsBackButtonClicked) _presenter.UpdateView();
            
                // Called whether or not the presenter refreshed, so base-page updates also run
                // when returning via Back.
                base.UpdateView();
            }

        #region Disposal

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is null if the control was disposed without ever loading.
                if (_presenter != null) _presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanAdditionalData));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.buttonRemoveSelected = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.panelStations = new System.Windows.Forms.Panel();
            this.groupBoxStations = new System.Windows.Forms.GroupBox();
            this.comboBoxStations = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelStations.SuspendLayout();
            this.groupBoxStations.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.templateTreeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ultraGrid1);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // templateTreeView
            // 
            this.templateTreeView.AllowDragAndDrop = false;
            this.templateTreeView.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
            resources.ApplyResources(this.templateTreeView, "templateTreeView");
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = false;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.Template = null;
            this.templateTreeView.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.Field;
            this.templateTreeView.DoubleClick += new System.EventHandler(this.templateTreeView_AddSelected);
            // 
            // ultraGrid1
            // 
            resources.ApplyResources(this.ultraGrid1, "ultraGrid1");
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            this.ultraGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGrid1_KeyDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonAddSelected);
            this.panel1.Controls.Add(this.buttonRemoveSelected);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonAddSelected
            // 
            this.buttonAddSelected.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonAddSelected, "buttonAddSelected");
            this.buttonAddSelected.Name = "buttonAddSelected";
            this.toolTip1.SetToolTip(this.buttonAddSelected, resources.GetString("buttonAddSelected.ToolTip"));
            this.buttonAddSelected.UseVisualStyleBackColor = true;
            this.buttonAddSelected.Click += new System.EventHandler(this.templateTreeView_AddSelected);
            // 
            // buttonRemoveSelected
            // 
            this.buttonRemoveSelected.Image = global::GALMETRA.DataManagement.EventPlanningModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.buttonRemoveSelected, "buttonRemoveSelected");
            this.buttonRemoveSelected.Name = "buttonRemoveSelected";
            this.toolTip1.SetToolTip(this.buttonRemoveSelected, resources.GetString("buttonRemoveSelected.ToolTip"));
            this.buttonRemoveSelected.UseVisualStyleBackColor = true;
            this.buttonRemoveSelected.Click += new System.EventHandler(this.buttonRemoveSelected_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelSteps);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // labelSteps
            // 
            resources.ApplyResources(this.labelSteps, "labelSteps");
            this.labelSteps.Name = "labelSteps";
            // 
            // panelStations
            // 
            this.panelStations.Controls.Add(this.groupBoxStations);
            resources.ApplyResources(this.panelStations, "panelStations");
            this.panelStations.Name = "panelStations";
            // 
            // groupBoxStations
            // 
            resources.ApplyResources(this.groupBoxStations, "groupBoxStations");
            this.groupBoxStations.Controls.Add(this.comboBoxStations);
            this.groupBoxStations.Name = "groupBoxStations";
            this.groupBoxStations.TabStop = false;
            // 
            // comboBoxStations
            // 
            resources.ApplyResources(this.comboBoxStations, "comboBoxStations");
            this.comboBoxStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStations.FormattingEnabled = true;
            this.comboBoxStations.Name = "comboBoxStations";
            this.comboBoxStations.SelectedIndexChanged += new System.EventHandler(this.comboBoxStations_SelectedIndexChanged);
            // 
            // PlanAdditionalData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelStations);
            this.Controls.Add(this.panelTop);
            this.Name = "PlanAdditionalData";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelStations.ResumeLayout(false);
            this.groupBoxStations.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        /// <summary>
        /// Shows the added fields, one band per table, with column captions used as field names on
        /// removal.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Button buttonRemoveSelected;
        private System.Windows.Forms.Panel panelStations;
        /// <summary>
        /// Drop-down list, so the user can only choose an existing station and cannot type a value.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxStations;
        private System.Windows.Forms.GroupBox groupBoxStations;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Source tree of template categories, tables and fields; unexposed and invisible nodes are
        /// not shown.
        /// </summary>
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView templateTreeView;
        #endregion
    }
}
