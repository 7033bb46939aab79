namespace GALMETRA.DataManagement.ImportData.Views.SamplesImport
{
    partial class SymbolAssignmentStep
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            radioButtonActive = new System.Windows.Forms.RadioButton();
            radioButtonDefault = new System.Windows.Forms.RadioButton();
            labelActiveSymbolGroup = new System.Windows.Forms.Label();
            ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            labelGrid = new System.Windows.Forms.Label();
            labelCannotAssignSymbols = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)ultraGrid).BeginInit();
            SuspendLayout();
            // 
            // radioButtonActive
            // 
            radioButtonActive.AutoSize = true;
            radioButtonActive.Location = new System.Drawing.Point(8, 26);
            radioButtonActive.Name = "radioButtonActive";
            radioButtonActive.Size = new System.Drawing.Size(239, 17);
            radioButtonActive.TabIndex = 0;
            radioButtonActive.Text = "Assign symbols using the active symbol group";
            radioButtonActive.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefault
            // 
            radioButtonDefault.AutoSize = true;
            radioButtonDefault.Checked = true;
            radioButtonDefault.Location = new System.Drawing.Point(8, 3);
            radioButtonDefault.Name = "radioButtonDefault";
            radioButtonDefault.Size = new System.Drawing.Size(144, 17);
            radioButtonDefault.TabIndex = 1;
            radioButtonDefault.TabStop = true;
            radioButtonDefault.Text = "Assign the default symbol";
            radioButtonDefault.UseVisualStyleBackColor = true;
            radioButtonDefault.CheckedChanged += RadioButtonDefault_CheckedChanged;
            // 
            // labelActiveSymbolGroup
            // 
            labelActiveSymbolGroup.AutoSize = true;
            labelActiveSymbolGroup.Location = new System.Drawing.Point(22, 48);
            labelActiveSymbolGroup.Name = "labelActiveSymbolGroup";
            labelActiveSymbolGroup.Size = new System.Drawing.Size(130, 13);
            labelActiveSymbolGroup.TabIndex = 2;
            labelActiveSymbolGroup.Text = "<No active symbol group>";
            // 
            // ultraGrid
            // 
            ultraGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ultraGrid.Location = new System.Drawing.Point(8, 94);
            ultraGrid.Name = "ultraGrid";
            ultraGrid.Size = new System.Drawing.Size(397, 209);
            ultraGrid.TabIndex = 3;
            ultraGrid.Visible = false;
            // 
            // labelGrid
            // 
            labelGrid.AutoSize = true;
            labelGrid.Location = new System.Drawing.Point(5, 78);
            labelGrid.Name = "labelGrid";
            labelGrid.Size = new System.Drawing.Size(184, 13);
            labelGrid.TabIndex = 4;
            labelGrid.Text = "The following symbols will be created:";
            labelGrid.Visible = false;
            // 
            // labelCannotAssignSymbols
            // 
            labelCannotAssignSymbols.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelCannotAssignSymbols.Location = new System.Drawing.Point(5, 78);
            labelCannotAssignSymbols.Name = "labelCannotAssignSymbols";
            labelCannotAssignSymbols.Size = new System.Drawing.Size(400, 54);
            labelCannotAssignSymbols.TabIndex = 5;
            labelCannotAssignSymbols.Text = "The active symbol group does not have a parameter associated so symbols cannot be automatically assigned during import.";
            labelCannotAssignSymbols.Visible = false;
            // 
            // SymbolAssignmentStep
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelGrid);
            Controls.Add(ultraGrid);
            Controls.Add(labelActiveSymbolGroup);
            Controls.Add(radioButtonDefault);
            Controls.Add(radioButtonActive);
            Controls.Add(labelCannotAssignSymbols);
            Name = "SymbolAssignmentStep";
            Size = new System.Drawing.Size(419, 315);
            ((System.ComponentModel.ISupportInitialize)ultraGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonActive;
        private System.Windows.Forms.RadioButton radioButtonDefault;
        private System.Windows.Forms.Label labelActiveSymbolGroup;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.Label labelGrid;
        private System.Windows.Forms.Label labelCannotAssignSymbols;
    }
}
