namespace GALMETRA.DataManagement.ProjectManager
{
    partial class InstallingProjectView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallingProjectView));
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelDetails = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.bouncingImageControl = new GALMETRA.Common.Controls.BouncingImageControl();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // labelDetails
            // 
            resources.ApplyResources(this.labelDetails, "labelDetails");
            this.labelDetails.Name = "labelDetails";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // bouncingImageControl
            // 
            resources.ApplyResources(this.bouncingImageControl, "bouncingImageControl");
            this.bouncingImageControl.Ease = 100;
            this.bouncingImageControl.Image = null;
            this.bouncingImageControl.ImageSize = new System.Drawing.Size(64, 64);
            this.bouncingImageControl.Name = "bouncingImageControl";
            this.bouncingImageControl.Period = 2;
            // 
            // InstallingProjectView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bouncingImageControl);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelDetails);
            this.Controls.Add(this.labelMessage);
            this.Name = "InstallingProjectView";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelDetails;
        private System.Windows.Forms.ProgressBar progressBar;
        private GALMETRA.Common.Controls.BouncingImageControl bouncingImageControl;
    }
}
