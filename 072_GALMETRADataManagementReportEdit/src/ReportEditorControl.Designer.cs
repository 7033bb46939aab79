using System;
using System.Drawing;

namespace GALMETRA.DataManagement.ReportEditor
{
    partial class ReportEditorControl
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditorControl));
            this.panelTools = new System.Windows.Forms.Panel();
            this.listViewTools = new System.Windows.Forms.ListView();
            this.toolboxImages = new System.Windows.Forms.ImageList(this.components);
            this.splitterTools = new System.Windows.Forms.Splitter();
            this.panelObjectSettings = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.labelObjectSettings = new System.Windows.Forms.Label();
            this.panelReport = new System.Windows.Forms.Panel();
            this.listBoxPages = new System.Windows.Forms.ListBox();
            this.toolStripPages = new System.Windows.Forms.ToolStrip();
            this.buttonAddPage = new System.Windows.Forms.ToolStripButton();
            this.buttonDeletePage = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panelView = new System.Windows.Forms.Panel();
            this.reportPagePanel = new GALMETRA.DataManagement.ReportEditor.ReportPagePanel();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.panelTools.SuspendLayout();
            this.panelObjectSettings.SuspendLayout();
            this.panelReport.SuspendLayout();
            this.toolStripPages.SuspendLayout();
            this.panelView.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTools
            // 
            this.panelTools.Controls.Add(this.listViewTools);
            this.panelTools.Controls.Add(this.splitterTools);
            this.panelTools.Controls.Add(this.panelObjectSettings);
            this.panelTools.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTools.Location = new System.Drawing.Point(0, 25);
            this.panelTools.Name = "panelTools";
            this.panelTools.Size = new System.Drawing.Size(200, 547);
            this.panelTools.TabIndex = 0;
            // 
            // listViewTools
            // 
            this.listViewTools.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTools.LargeImageList = this.toolboxImages;
            this.listViewTools.Location = new System.Drawing.Point(0, 0);
            this.listViewTools.Name = "listViewTools";
            this.listViewTools.Size = new System.Drawing.Size(200, 298);
            this.listViewTools.TabIndex = 4;
            this.listViewTools.UseCompatibleStateImageBehavior = false;
            this.listViewTools.SelectedIndexChanged += new System.EventHandler(this.ListViewTools_SelectedIndexChanged);
            // 
            // toolboxImages
            // 
            this.toolboxImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolboxImages.ImageStream")));
            this.toolboxImages.TransparentColor = System.Drawing.Color.Transparent;
            this.toolboxImages.Images.SetKeyName(0, "objects.png");
            // 
            // splitterTools
            // 
            this.splitterTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterTools.Location = new System.Drawing.Point(0, 298);
            this.splitterTools.Name = "splitterTools";
            this.splitterTools.Size = new System.Drawing.Size(200, 3);
            this.splitterTools.TabIndex = 3;
            this.splitterTools.TabStop = false;
            // 
            // panelObjectSettings
            // 
            this.panelObjectSettings.Controls.Add(this.propertyGrid);
            this.panelObjectSettings.Controls.Add(this.labelObjectSettings);
            this.panelObjectSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelObjectSettings.Location = new System.Drawing.Point(0, 301);
            this.panelObjectSettings.Name = "panelObjectSettings";
            this.panelObjectSettings.Size = new System.Drawing.Size(200, 246);
            this.panelObjectSettings.TabIndex = 1;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 13);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(200, 233);
            this.propertyGrid.TabIndex = 1;
            // 
            // labelObjectSettings
            // 
            this.labelObjectSettings.AutoSize = true;
            this.labelObjectSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelObjectSettings.Location = new System.Drawing.Point(0, 0);
            this.labelObjectSettings.Name = "labelObjectSettings";
            this.labelObjectSettings.Size = new System.Drawing.Size(45, 13);
            this.labelObjectSettings.TabIndex = 0;
            this.labelObjectSettings.Text = "Settings";
            // 
            // panelReport
            // 
            this.panelReport.Controls.Add(this.listBoxPages);
            this.panelReport.Controls.Add(this.toolStripPages);
            this.panelReport.Controls.Add(this.label1);
            this.panelReport.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelReport.Location = new System.Drawing.Point(786, 25);
            this.panelReport.Name = "panelReport";
            this.panelReport.Size = new System.Drawing.Size(200, 547);
            this.panelReport.TabIndex = 1;
            // 
            // listBoxPages
            // 
            this.listBoxPages.Dock = System.Windows.Forms.DockStyle.Top;
            this.listBoxPages.FormattingEnabled = true;
            this.listBoxPages.Location = new System.Drawing.Point(0, 38);
            this.listBoxPages.Name = "listBoxPages";
            this.listBoxPages.Size = new System.Drawing.Size(200, 147);
            this.listBoxPages.TabIndex = 1;
            this.listBoxPages.SelectedIndexChanged += new System.EventHandler(this.ListBoxPages_SelectedIndexChanged);
            // 
            // toolStripPages
            // 
            this.toolStripPages.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddPage,
            this.buttonDeletePage});
            this.toolStripPages.Location = new System.Drawing.Point(0, 13);
            this.toolStripPages.Name = "toolStripPages";
            this.toolStripPages.Size = new System.Drawing.Size(200, 25);
            this.toolStripPages.TabIndex = 2;
            this.toolStripPages.Text = "toolStrip1";
            // 
            // buttonAddPage
            // 
            this.buttonAddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddPage.Image = global::GALMETRA.DataManagement.ReportEditor.Properties.Resources.add;
            this.buttonAddPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAddPage.Name = "buttonAddPage";
            this.buttonAddPage.Size = new System.Drawing.Size(23, 22);
            this.buttonAddPage.Text = "Add page";
            this.buttonAddPage.Click += new System.EventHandler(this.ButtonAddPage_Click);
            // 
            // buttonDeletePage
            // 
            this.buttonDeletePage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeletePage.Image = global::GALMETRA.DataManagement.ReportEditor.Properties.Resources.delete;
            this.buttonDeletePage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDeletePage.Name = "buttonDeletePage";
            this.buttonDeletePage.Size = new System.Drawing.Size(23, 22);
            this.buttonDeletePage.Text = "Delete page";
            this.buttonDeletePage.Click += new System.EventHandler(this.ButtonDeletePage_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Report outline";
            // 
            // panelView
            // 
            this.panelView.Controls.Add(this.reportPagePanel);
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelView.Location = new System.Drawing.Point(200, 25);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(586, 547);
            this.panelView.TabIndex = 2;
            // 
            // reportPagePanel
            // 
            this.reportPagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportPagePanel.Location = new System.Drawing.Point(0, 0);
            this.reportPagePanel.MouseLocation = new System.Drawing.Point(0, 0);
            this.reportPagePanel.Name = "reportPagePanel";
            this.reportPagePanel.Page = new GALMETRA.DataManagement.ReportEditor.Services.ReportPage() {
                Components = null,
                Name = null,
                PageSize = new SizeF(21.5f, 27.94f),
                PageType = GALMETRA.DataManagement.ReportEditor.Services.PageType.StandAlone,
            };
            this.reportPagePanel.Size = new System.Drawing.Size(586, 547);
            this.reportPagePanel.TabIndex = 0;
            this.reportPagePanel.ToolToAdd = null;
            this.reportPagePanel.ReportComponentSelected += new ReportPagePanel.ReportComponentSelectedHandler(this.ReportPagePanel_ReportComponentSelected);
            // 
            // splitterLeft
            // 
            this.splitterLeft.Location = new System.Drawing.Point(200, 25);
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.Size = new System.Drawing.Size(3, 547);
            this.splitterLeft.TabIndex = 3;
            this.splitterLeft.TabStop = false;
            // 
            // splitterRight
            // 
            this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterRight.Location = new System.Drawing.Point(783, 25);
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.Size = new System.Drawing.Size(3, 547);
            this.splitterRight.TabIndex = 4;
            this.splitterRight.TabStop = false;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonExport});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(986, 25);
            this.toolStrip.TabIndex = 5;
            this.toolStrip.Text = "toolStrip1";
            // 
            // buttonExport
            // 
            this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExport.Image = global::GALMETRA.DataManagement.ReportEditor.Properties.Resources.document_out;
            this.buttonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(23, 22);
            this.buttonExport.Text = "Export";
            this.buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // ReportEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitterRight);
            this.Controls.Add(this.splitterLeft);
            this.Controls.Add(this.panelView);
            this.Controls.Add(this.panelReport);
            this.Controls.Add(this.panelTools);
            this.Controls.Add(this.toolStrip);
            this.Name = "ReportEditorControl";
            this.Size = new System.Drawing.Size(986, 572);
            this.Load += new System.EventHandler(this.ReportEditorControl_Load);
            this.panelTools.ResumeLayout(false);
            this.panelObjectSettings.ResumeLayout(false);
            this.panelObjectSettings.PerformLayout();
            this.panelReport.ResumeLayout(false);
            this.panelReport.PerformLayout();
            this.toolStripPages.ResumeLayout(false);
            this.toolStripPages.PerformLayout();
            this.panelView.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelTools;
        private System.Windows.Forms.Panel panelReport;
        private System.Windows.Forms.ListBox listBoxPages;
        private System.Windows.Forms.ToolStrip toolStripPages;
        private System.Windows.Forms.ToolStripButton buttonAddPage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelView;
        private System.Windows.Forms.Splitter splitterLeft;
        private System.Windows.Forms.Splitter splitterRight;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton buttonExport;
        private System.Windows.Forms.ToolStripButton buttonDeletePage;
        private System.Windows.Forms.Panel panelObjectSettings;
        private System.Windows.Forms.Label labelObjectSettings;
        private System.Windows.Forms.Splitter splitterTools;
        private System.Windows.Forms.ListView listViewTools;
        private System.Windows.Forms.ImageList toolboxImages;
        private ReportPagePanel reportPagePanel;
        private System.Windows.Forms.PropertyGrid propertyGrid;

    }
}
