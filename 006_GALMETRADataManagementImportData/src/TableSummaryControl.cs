/*
 * Shows one imported table's results: the source row count, a caption for the imported rows, and
 * an error grid that stays hidden until error data is given.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace GALMETRA.DataManagement.ImportData
{
    public class TableSummaryControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label labelSourceCount;
        private Label label2;
        private Label labelImportCount;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private Panel panelStats;

        /// <summary>
        /// Write-only; the number is shown as text.
        /// </summary>
        public int SourceRows
        {
            set { labelSourceCount.Text = value.ToString(); }
        }

        /// <summary>
        /// The getter returns the label's current text, which the import view copies into its
        /// summary table.
        /// </summary>
        public string ImportedCaption
        {
            get { return labelImportCount.Text; }
            set { labelImportCount.Text = value; }
        }

        /// <summary>
        /// Setting this binds the table and reveals the grid, which starts hidden. Nothing in this
        /// control hides it again, even when the table is empty.
        /// </summary>
        public DataTable ErrorData
        {
            set { 
                ultraGrid.DataSource = value;
                ultraGrid.Visible = true;
            }
        }

        public TableSummaryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSourceCount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelImportCount = new System.Windows.Forms.Label();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelStats = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.panelStats.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Number of source rows:";
            // 
            // labelSourceCount
            // 
            this.labelSourceCount.AutoSize = true;
            this.labelSourceCount.Location = new System.Drawing.Point(10, 28);
            this.labelSourceCount.Name = "labelSourceCount";
            this.labelSourceCount.Size = new System.Drawing.Size(13, 13);
            this.labelSourceCount.TabIndex = 1;
            this.labelSourceCount.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Number of imported rows:";
            // 
            // labelImportCount
            // 
            this.labelImportCount.AutoSize = true;
            this.labelImportCount.Location = new System.Drawing.Point(10, 68);
            this.labelImportCount.Name = "labelImportCount";
            this.labelImportCount.Size = new System.Drawing.Size(13, 13);
            this.labelImportCount.TabIndex = 3;
            this.labelImportCount.Text = "0";
            // 
            // ultraGrid
            // 
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ultraGrid.DisplayLayout.Override.FilterRowAppearance = appearance1;
            this.ultraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ultraGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Location = new System.Drawing.Point(0, 94);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(383, 209);
            this.ultraGrid.TabIndex = 4;
            this.ultraGrid.Visible = false;
            // 
            // panelStats
            // 
            this.panelStats.Controls.Add(this.label1);
            this.panelStats.Controls.Add(this.labelSourceCount);
            this.panelStats.Controls.Add(this.labelImportCount);
            this.panelStats.Controls.Add(this.label2);
            this.panelStats.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStats.Location = new System.Drawing.Point(0, 0);
            this.panelStats.Name = "panelStats";
            this.panelStats.Size = new System.Drawing.Size(383, 94);
            this.panelStats.TabIndex = 5;
            // 
            // TableSummaryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.panelStats);
            this.Name = "TableSummaryControl";
            this.Size = new System.Drawing.Size(383, 303);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.panelStats.ResumeLayout(false);
            this.panelStats.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
