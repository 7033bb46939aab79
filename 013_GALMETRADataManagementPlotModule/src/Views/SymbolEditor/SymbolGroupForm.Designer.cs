namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    partial class SymbolGroupForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonApply;

        private System.Windows.Forms.ToolTip toolTip1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolGroupForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.symbolGroupControl = new GALMETRA.DataManagement.PlotModule.Views.SymbolEditor.SymbolGroupControl();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.toolTip1.SetToolTip(this.buttonApply, resources.GetString("buttonApply.ToolTip"));
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.buttonCancel);
            this.ultraPanel1.ClientArea.Controls.Add(this.buttonApply);
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // symbolGroupControl
            // 
            this.symbolGroupControl.ConnectingLineThickness = 0F;
            this.symbolGroupControl.ConnectionLineColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.symbolGroupControl, "symbolGroupControl");
            this.symbolGroupControl.FromConnectionLineColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.FromFillColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.FromOutlineColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.Name = "symbolGroupControl";
            this.symbolGroupControl.OutlineThickness = 0F;
            this.symbolGroupControl.SingleFillColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.SingleOutlineColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.SymbolShape = "A";
            this.symbolGroupControl.SymbolSize = 10;
            this.symbolGroupControl.SymbolSizeTo = 10;
            this.symbolGroupControl.ToConnectionLineColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.ToFillColor = System.Drawing.SystemColors.Control;
            this.symbolGroupControl.ToOutlineColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.symbolGroupControl);
            this.Controls.Add(this.ultraPanel1);
            this.Name = "SymbolGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SymbolGroupForm_Load);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private SymbolGroupControl symbolGroupControl;
    }
}
