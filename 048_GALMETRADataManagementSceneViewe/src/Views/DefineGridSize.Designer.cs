namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    partial class DefineGridSize
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxCellExtends;
        private System.Windows.Forms.Label lblGridMaxY;
        private System.Windows.Forms.Label lblGridMaxX;
        private System.Windows.Forms.Label lblGridMinY;
        private System.Windows.Forms.Label lblGridMinX;
        private System.Windows.Forms.GroupBox groupBoxCellSize;
        private System.Windows.Forms.NumericUpDown numericUpDownCellMaxRatio;
        private System.Windows.Forms.Label labelCellMaxRatio;
        private System.Windows.Forms.Label lblGridCols;
        private System.Windows.Forms.Label lblDeltaX;
        private System.Windows.Forms.Label lblDeltaY;
        private System.Windows.Forms.Label lblGridRows;
        private System.Windows.Forms.NumericUpDown upDownCellHeight;
        private System.Windows.Forms.Label labelHeight;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.GroupBox groupBoxRotation;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.NumericUpDown upDownGridMaxY;
        private System.Windows.Forms.NumericUpDown upDownGridMaxX;
        private System.Windows.Forms.NumericUpDown upDownGridMinY;
        private System.Windows.Forms.NumericUpDown upDownGridMinX;
        private System.Windows.Forms.NumericUpDown upDownGridCols;
        private System.Windows.Forms.NumericUpDown upDownCellWidth;
        private System.Windows.Forms.NumericUpDown upDownGridHeight;
        private System.Windows.Forms.NumericUpDown upDownGridWidth;
        private System.Windows.Forms.NumericUpDown upDownRotation;
        private System.Windows.Forms.NumericUpDown upDownGridRows;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineGridSize));
            this.groupBoxCellExtends = new System.Windows.Forms.GroupBox();
            this.upDownGridHeight = new System.Windows.Forms.NumericUpDown();
            this.upDownGridWidth = new System.Windows.Forms.NumericUpDown();
            this.labelHeight = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.upDownGridMaxY = new System.Windows.Forms.NumericUpDown();
            this.upDownGridMaxX = new System.Windows.Forms.NumericUpDown();
            this.upDownGridMinY = new System.Windows.Forms.NumericUpDown();
            this.upDownGridMinX = new System.Windows.Forms.NumericUpDown();
            this.lblGridMaxY = new System.Windows.Forms.Label();
            this.lblGridMaxX = new System.Windows.Forms.Label();
            this.lblGridMinY = new System.Windows.Forms.Label();
            this.lblGridMinX = new System.Windows.Forms.Label();
            this.groupBoxCellSize = new System.Windows.Forms.GroupBox();
            this.upDownCellHeight = new System.Windows.Forms.NumericUpDown();
            this.upDownCellWidth = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCellMaxRatio = new System.Windows.Forms.NumericUpDown();
            this.labelCellMaxRatio = new System.Windows.Forms.Label();
            this.upDownGridRows = new System.Windows.Forms.NumericUpDown();
            this.lblGridCols = new System.Windows.Forms.Label();
            this.lblDeltaX = new System.Windows.Forms.Label();
            this.lblDeltaY = new System.Windows.Forms.Label();
            this.lblGridRows = new System.Windows.Forms.Label();
            this.upDownGridCols = new System.Windows.Forms.NumericUpDown();
            this.groupBoxRotation = new System.Windows.Forms.GroupBox();
            this.upDownRotation = new System.Windows.Forms.NumericUpDown();
            this.labelError = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxCellExtends.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMaxY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMaxX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMinY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMinX)).BeginInit();
            this.groupBoxCellSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCellHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCellWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCellMaxRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridCols)).BeginInit();
            this.groupBoxRotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxCellExtends
            // 
            this.groupBoxCellExtends.Controls.Add(this.upDownGridHeight);
            this.groupBoxCellExtends.Controls.Add(this.upDownGridWidth);
            this.groupBoxCellExtends.Controls.Add(this.labelHeight);
            this.groupBoxCellExtends.Controls.Add(this.labelWidth);
            this.groupBoxCellExtends.Controls.Add(this.upDownGridMaxY);
            this.groupBoxCellExtends.Controls.Add(this.upDownGridMaxX);
            this.groupBoxCellExtends.Controls.Add(this.upDownGridMinY);
            this.groupBoxCellExtends.Controls.Add(this.upDownGridMinX);
            this.groupBoxCellExtends.Controls.Add(this.lblGridMaxY);
            this.groupBoxCellExtends.Controls.Add(this.lblGridMaxX);
            this.groupBoxCellExtends.Controls.Add(this.lblGridMinY);
            this.groupBoxCellExtends.Controls.Add(this.lblGridMinX);
            resources.ApplyResources(this.groupBoxCellExtends, "groupBoxCellExtends");
            this.groupBoxCellExtends.Name = "groupBoxCellExtends";
            this.groupBoxCellExtends.TabStop = false;
            // 
            // upDownGridHeight
            // 
            this.upDownGridHeight.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridHeight, "upDownGridHeight");
            this.upDownGridHeight.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridHeight.Name = "upDownGridHeight";
            this.upDownGridHeight.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            // 
            // upDownGridWidth
            // 
            this.upDownGridWidth.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridWidth, "upDownGridWidth");
            this.upDownGridWidth.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridWidth.Name = "upDownGridWidth";
            this.upDownGridWidth.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // 
            // upDownGridMaxY
            // 
            this.upDownGridMaxY.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridMaxY, "upDownGridMaxY");
            this.upDownGridMaxY.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridMaxY.Name = "upDownGridMaxY";
            this.upDownGridMaxY.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridMaxY.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridMaxY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridMaxY.Leave += new System.EventHandler(this.UpDownGridMinMaxY_Leave);
            // 
            // upDownGridMaxX
            // 
            this.upDownGridMaxX.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridMaxX, "upDownGridMaxX");
            this.upDownGridMaxX.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridMaxX.Name = "upDownGridMaxX";
            this.upDownGridMaxX.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridMaxX.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridMaxX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridMaxX.Leave += new System.EventHandler(this.UpDownGridMinMaxX_Leave);
            // 
            // upDownGridMinY
            // 
            this.upDownGridMinY.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridMinY, "upDownGridMinY");
            this.upDownGridMinY.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridMinY.Name = "upDownGridMinY";
            this.upDownGridMinY.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridMinY.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridMinY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridMinY.Leave += new System.EventHandler(this.UpDownGridMinMaxY_Leave);
            // 
            // upDownGridMinX
            // 
            this.upDownGridMinX.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.upDownGridMinX, "upDownGridMinX");
            this.upDownGridMinX.Maximum = new decimal(new int[] { 1410065407, 2, 0, 0 });
            this.upDownGridMinX.Name = "upDownGridMinX";
            this.upDownGridMinX.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridMinX.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridMinX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridMinX.Leave += new System.EventHandler(this.UpDownGridMinMaxX_Leave);
            // 
            // lblGridMaxY
            // 
            resources.ApplyResources(this.lblGridMaxY, "lblGridMaxY");
            this.lblGridMaxY.Name = "lblGridMaxY";
            // 
            // lblGridMaxX
            // 
            resources.ApplyResources(this.lblGridMaxX, "lblGridMaxX");
            this.lblGridMaxX.Name = "lblGridMaxX";
            // 
            // lblGridMinY
            // 
            resources.ApplyResources(this.lblGridMinY, "lblGridMinY");
            this.lblGridMinY.Name = "lblGridMinY";
            // 
            // lblGridMinX
            // 
            resources.ApplyResources(this.lblGridMinX, "lblGridMinX");
            this.lblGridMinX.Name = "lblGridMinX";
            // 
            // groupBoxCellSize
            // 
            this.groupBoxCellSize.Controls.Add(this.upDownCellHeight);
            this.groupBoxCellSize.Controls.Add(this.upDownCellWidth);
            this.groupBoxCellSize.Controls.Add(this.numericUpDownCellMaxRatio);
            this.groupBoxCellSize.Controls.Add(this.labelCellMaxRatio);
            this.groupBoxCellSize.Controls.Add(this.upDownGridRows);
            this.groupBoxCellSize.Controls.Add(this.lblGridCols);
            this.groupBoxCellSize.Controls.Add(this.lblDeltaX);
            this.groupBoxCellSize.Controls.Add(this.lblDeltaY);
            this.groupBoxCellSize.Controls.Add(this.lblGridRows);
            this.groupBoxCellSize.Controls.Add(this.upDownGridCols);
            resources.ApplyResources(this.groupBoxCellSize, "groupBoxCellSize");
            this.groupBoxCellSize.Name = "groupBoxCellSize";
            this.groupBoxCellSize.TabStop = false;
            // 
            // upDownCellHeight
            // 
            this.upDownCellHeight.DecimalPlaces = 3;
            resources.ApplyResources(this.upDownCellHeight, "upDownCellHeight");
            this.upDownCellHeight.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.upDownCellHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownCellHeight.Name = "upDownCellHeight";
            this.upDownCellHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownCellHeight.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownCellHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownCellHeight.Leave += new System.EventHandler(this.UpDownCellHeight_Leave);
            // 
            // upDownCellWidth
            // 
            this.upDownCellWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.upDownCellWidth, "upDownCellWidth");
            this.upDownCellWidth.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.upDownCellWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownCellWidth.Name = "upDownCellWidth";
            this.upDownCellWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownCellWidth.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownCellWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownCellWidth.Leave += new System.EventHandler(this.UpDownCellWidht_Leave);
            // 
            // numericUpDownCellMaxRatio
            // 
            this.numericUpDownCellMaxRatio.DecimalPlaces = 2;
            this.numericUpDownCellMaxRatio.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            resources.ApplyResources(this.numericUpDownCellMaxRatio, "numericUpDownCellMaxRatio");
            this.numericUpDownCellMaxRatio.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownCellMaxRatio.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCellMaxRatio.Name = "numericUpDownCellMaxRatio";
            this.numericUpDownCellMaxRatio.Value = new decimal(new int[] { 15, 0, 0, 65536 });
            this.numericUpDownCellMaxRatio.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.numericUpDownCellMaxRatio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.numericUpDownCellMaxRatio.Leave += new System.EventHandler(this.numericUpDownCellMaxRatio_Leave);
            // 
            // labelCellMaxRatio
            // 
            resources.ApplyResources(this.labelCellMaxRatio, "labelCellMaxRatio");
            this.labelCellMaxRatio.Name = "labelCellMaxRatio";
            // 
            // upDownGridRows
            // 
            resources.ApplyResources(this.upDownGridRows, "upDownGridRows");
            this.upDownGridRows.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.upDownGridRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridRows.Name = "upDownGridRows";
            this.upDownGridRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridRows.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridRows.Leave += new System.EventHandler(this.UpDownGridRows_Leave);
            // 
            // lblGridCols
            // 
            resources.ApplyResources(this.lblGridCols, "lblGridCols");
            this.lblGridCols.Name = "lblGridCols";
            // 
            // lblDeltaX
            // 
            resources.ApplyResources(this.lblDeltaX, "lblDeltaX");
            this.lblDeltaX.Name = "lblDeltaX";
            // 
            // lblDeltaY
            // 
            resources.ApplyResources(this.lblDeltaY, "lblDeltaY");
            this.lblDeltaY.Name = "lblDeltaY";
            // 
            // lblGridRows
            // 
            resources.ApplyResources(this.lblGridRows, "lblGridRows");
            this.lblGridRows.Name = "lblGridRows";
            // 
            // upDownGridCols
            // 
            resources.ApplyResources(this.upDownGridCols, "upDownGridCols");
            this.upDownGridCols.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.upDownGridCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridCols.Name = "upDownGridCols";
            this.upDownGridCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownGridCols.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownGridCols.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownGridCols.Leave += new System.EventHandler(this.UpDownGridCols_Leave);
            // 
            // groupBoxRotation
            // 
            this.groupBoxRotation.Controls.Add(this.upDownRotation);
            resources.ApplyResources(this.groupBoxRotation, "groupBoxRotation");
            this.groupBoxRotation.Name = "groupBoxRotation";
            this.groupBoxRotation.TabStop = false;
            // 
            // upDownRotation
            // 
            resources.ApplyResources(this.upDownRotation, "upDownRotation");
            this.upDownRotation.Name = "upDownRotation";
            this.upDownRotation.Tag = "0";
            this.upDownRotation.Enter += new System.EventHandler(this.NumericUpDown_Enter);
            this.upDownRotation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericUpDown_KeyPress);
            this.upDownRotation.Leave += new System.EventHandler(this.UpDownRotation_Leave);
            // 
            // labelError
            // 
            resources.ApplyResources(this.labelError, "labelError");
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Name = "labelError";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // DefineGridSize
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.groupBoxCellExtends);
            this.Controls.Add(this.groupBoxCellSize);
            this.Controls.Add(this.groupBoxRotation);
            this.Name = "DefineGridSize";
            this.groupBoxCellExtends.ResumeLayout(false);
            this.groupBoxCellExtends.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMaxY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMaxX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMinY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridMinX)).EndInit();
            this.groupBoxCellSize.ResumeLayout(false);
            this.groupBoxCellSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCellHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCellWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCellMaxRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownGridCols)).EndInit();
            this.groupBoxRotation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.upDownRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
