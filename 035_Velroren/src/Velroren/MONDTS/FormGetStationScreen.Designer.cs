namespace Velroren.MONDTS
{
    partial class FormGetStationScreen
    {
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGetStationScreen));
            this.udgSS = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnListAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udgSS)).BeginInit();
            this.SuspendLayout();
            // 
            // udgSS
            // 
            resources.ApplyResources(this.udgSS, "udgSS");
            this.udgSS.Name = "udgSS";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnListAll
            // 
            resources.ApplyResources(this.btnListAll, "btnListAll");
            this.btnListAll.Name = "btnListAll";
            this.btnListAll.Click += new System.EventHandler(this.btnListAll_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FormGetStationScreen
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnListAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.udgSS);
            this.Name = "FormGetStationScreen";
            this.Load += new System.EventHandler(this.FormGetStationScreen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udgSS)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid udgSS;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnListAll;
        private System.Windows.Forms.Label label1;
    }
}
