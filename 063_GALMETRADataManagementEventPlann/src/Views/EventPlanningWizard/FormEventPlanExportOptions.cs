/*
 * Shows a modal dialog that lets the user pick which event plan details go into an exported
 * calendar reminder. The constructor fills a binding list with the default options. On load that
 * list is bound to a two-band grid, so each option can show child rows. Layout setup hides key
 * columns, blocks adding, deleting and filtering rows, and renames the checkbox column. Callers
 * read ExportOptionsList after OK to collect the checked entries.
 */
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard
{
    public class FormEventPlanExportOptions : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Panel panelgrid;
        private UltraGrid ultraGrid;

        /// <summary>
        /// Edits in the grid write back to these objects, so the caller sees the checked state once
        /// the dialog closes.
        /// </summary>
        public BindingList<EventPlanExportOptions> ExportOptionsList { get; set; }

        public FormEventPlanExportOptions()
        {
            InitializeComponent();

            ExportOptionsList = new BindingList<EventPlanExportOptions>(EventPlanExportOptions.GetDefaultOptions());
        }

        private void FormEventPlanExportOptions_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding happens on load, not in the constructor, so a caller could replace the
                // list between construction and ShowDialog.
                ultraGrid.DataSource = ExportOptionsList;
                ultraGrid.Rows.ExpandAll(true);
            }
            catch (Exception oo)
            {
                oo.LogAndShowErrorMessage();
            }
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Bands[0].Columns["IsChecked"].Header.Caption = "Export";
                e.Layout.Bands[0].Columns["OptionKey"].Hidden = true;

                // Band 1 is the child band; its header row is hidden so child options appear as
                // plain rows under their parent.
                e.Layout.Bands[1].Columns["OptionKey"].Hidden = true;
                e.Layout.Bands[1].ColHeadersVisible = false;

                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

                e.Layout.Bands[0].Columns["Name"].CellClickAction = CellClickAction.RowSelect;
                e.Layout.Bands[1].Columns["Name"].CellClickAction = CellClickAction.RowSelect;

                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                // Overrides the designer setting that turns row filtering on, because this layout
                // setup runs after InitializeComponent.
                e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            }
            catch (Exception oo)
            {
                oo.LogAndShowErrorMessage();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance filterRowAppearance = new Infragistics.Win.Appearance();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label = new System.Windows.Forms.Label();
            this.panelgrid = new System.Windows.Forms.Panel();
            this.ultraGrid = new UltraGrid();
            this.panel1.SuspendLayout();
            this.panelgrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 300);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(407, 38);
            this.panel1.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(245, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(326, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // label
            // 
            this.label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label.Location = new System.Drawing.Point(8, 8);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(392, 31);
            this.label.TabIndex = 4;
            this.label.Text = "Select the information you want to be exported to your reminder";
            // 
            // panelgrid
            // 
            this.panelgrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelgrid.Controls.Add(this.ultraGrid);
            this.panelgrid.Location = new System.Drawing.Point(9, 42);
            this.panelgrid.Name = "panelgrid";
            this.panelgrid.Size = new System.Drawing.Size(392, 252);
            this.panelgrid.TabIndex = 5;
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            filterRowAppearance.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = filterRowAppearance;
            this.ultraGrid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            this.ultraGrid.DisplayLayout.Override.MergedCellStyle = MergedCellStyle.Always;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(392, 252);
            this.ultraGrid.TabIndex = 9;
            this.ultraGrid.InitializeLayout += new InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            // 
            // FormEventPlanExportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 338);
            this.Controls.Add(this.panelgrid);
            this.Controls.Add(this.label);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(263, 300);
            this.Name = "FormEventPlanExportOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export options";
            this.Load += new System.EventHandler(this.FormEventPlanExportOptions_Load);
            this.panel1.ResumeLayout(false);
            this.panelgrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
