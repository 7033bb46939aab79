using Infragistics.Win.UltraWinTree;

namespace GALMETRA.Diagnostics
{
    public partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private UltraTreePrintDocument ultraTreePrintDocument1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPageChecks;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageDiagnostics;
        private Infragistics.Win.Misc.UltraPanel ultraPanelMain;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTabPageDiagnostics = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraPanelMain = new Infragistics.Win.Misc.UltraPanel();
            ultraTreePrintDocument1 = new Infragistics.Win.UltraWinTree.UltraTreePrintDocument(components);
            ultraTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabSharedControlsPageChecks = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ultraTabPageDiagnostics.SuspendLayout();
            ultraPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ultraTabControl)).BeginInit();
            ultraTabControl.SuspendLayout();
            SuspendLayout();
            // 
            // ultraTabPageDiagnostics
            // 
            ultraTabPageDiagnostics.Controls.Add(ultraPanelMain);
            ultraTabPageDiagnostics.Location = new System.Drawing.Point(1, 24);
            ultraTabPageDiagnostics.Name = "ultraTabPageDiagnostics";
            ultraTabPageDiagnostics.Size = new System.Drawing.Size(1408, 853);
            // 
            // ultraPanelMain
            // 
            ultraPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraPanelMain.Location = new System.Drawing.Point(0, 0);
            ultraPanelMain.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            ultraPanelMain.Name = "ultraPanelMain";
            ultraPanelMain.Size = new System.Drawing.Size(1408, 853);
            ultraPanelMain.TabIndex = 4;
            // 
            // ultraTabControl
            // 
            ultraTabControl.Controls.Add(ultraTabSharedControlsPageChecks);
            ultraTabControl.Controls.Add(ultraTabPageDiagnostics);
            ultraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraTabControl.Location = new System.Drawing.Point(0, 0);
            ultraTabControl.Name = "ultraTabControl";
            ultraTabControl.SharedControlsPage = ultraTabSharedControlsPageChecks;
            ultraTabControl.Size = new System.Drawing.Size(1412, 880);
            ultraTabControl.TabIndex = 3;
            ultraTab2.TabPage = ultraTabPageDiagnostics;
            ultraTab2.Text = "Diagnostics";
            ultraTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] { ultraTab2 });
            // 
            // ultraTabSharedControlsPageChecks
            // 
            ultraTabSharedControlsPageChecks.Location = new System.Drawing.Point(-8333, -8333);
            ultraTabSharedControlsPageChecks.Name = "ultraTabSharedControlsPageChecks";
            ultraTabSharedControlsPageChecks.Size = new System.Drawing.Size(1408, 853);
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1412, 880);
            Controls.Add(ultraTabControl);
            Name = "MainForm";
            ShowIcon = false;
            Text = "GALMETRA.Diagnostics Tool";
            ultraTabPageDiagnostics.ResumeLayout(false);
            ultraPanelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(ultraTabControl)).EndInit();
            ultraTabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
