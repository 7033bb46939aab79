namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    partial class ModuleManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleManager));
            this.listBoxAvailable = new System.Windows.Forms.ListBox();
            this.listBoxStartup = new System.Windows.Forms.ListBox();
            this.listBoxToolStrip = new System.Windows.Forms.ListBox();
            this.panelAvailable = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSelectedModule = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.buttonShowOnStartup = new System.Windows.Forms.Button();
            this.buttonShowInToolbar = new System.Windows.Forms.Button();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.toolStripStartup = new System.Windows.Forms.ToolStrip();
            this.buttonStartUp = new System.Windows.Forms.ToolStripButton();
            this.buttonStartDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonStartRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonDefaultTabs = new System.Windows.Forms.ToolStripButton();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonToolStripUp = new System.Windows.Forms.ToolStripButton();
            this.buttonToolStripDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonToolstripRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonDefaultToolStrip = new System.Windows.Forms.ToolStripButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelModuleTitle = new System.Windows.Forms.Panel();
            this.panelAvailable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStripStartup.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelModuleTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxAvailable
            // 
            this.listBoxAvailable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxAvailable.FormattingEnabled = true;
            this.listBoxAvailable.Location = new System.Drawing.Point(5, 23);
            this.listBoxAvailable.Name = "listBoxAvailable";
            this.listBoxAvailable.Size = new System.Drawing.Size(214, 405);
            this.listBoxAvailable.TabIndex = 0;
            this.listBoxAvailable.SelectedIndexChanged += this.ListBoxAvailable_SelectedIndexChanged;
            // 
            // listBoxStartup
            // 
            this.listBoxStartup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxStartup.FormattingEnabled = true;
            this.listBoxStartup.Location = new System.Drawing.Point(5, 48);
            this.listBoxStartup.Name = "listBoxStartup";
            this.listBoxStartup.Size = new System.Drawing.Size(188, 250);
            this.listBoxStartup.TabIndex = 1;
            // 
            // listBoxToolStrip
            // 
            this.listBoxToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxToolStrip.FormattingEnabled = true;
            this.listBoxToolStrip.Location = new System.Drawing.Point(0, 48);
            this.listBoxToolStrip.Name = "listBoxToolStrip";
            this.listBoxToolStrip.Size = new System.Drawing.Size(238, 250);
            this.listBoxToolStrip.TabIndex = 2;
            // 
            // panelAvailable
            // 
            this.panelAvailable.Controls.Add(this.listBoxAvailable);
            this.panelAvailable.Controls.Add(this.label1);
            this.panelAvailable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAvailable.Location = new System.Drawing.Point(0, 0);
            this.panelAvailable.Name = "panelAvailable";
            this.panelAvailable.Padding = new System.Windows.Forms.Padding(5);
            this.panelAvailable.Size = new System.Drawing.Size(224, 433);
            this.panelAvailable.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.label1.Size = new System.Drawing.Size(92, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Available modules";
            // 
            // labelSelectedModule
            // 
            this.labelSelectedModule.AutoSize = true;
            this.labelSelectedModule.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelSelectedModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedModule.Location = new System.Drawing.Point(37, 5);
            this.labelSelectedModule.Name = "labelSelectedModule";
            this.labelSelectedModule.Size = new System.Drawing.Size(158, 20);
            this.labelSelectedModule.TabIndex = 4;
            this.labelSelectedModule.Text = "No modules available";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoEllipsis = true;
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDescription.Location = new System.Drawing.Point(0, 42);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.labelDescription.Size = new System.Drawing.Size(445, 35);
            this.labelDescription.TabIndex = 5;
            this.labelDescription.Text = "label2";
            this.labelDescription.Visible = false;
            // 
            // buttonShowOnStartup
            // 
            this.buttonShowOnStartup.Location = new System.Drawing.Point(8, 3);
            this.buttonShowOnStartup.Name = "buttonShowOnStartup";
            this.buttonShowOnStartup.Size = new System.Drawing.Size(130, 23);
            this.buttonShowOnStartup.TabIndex = 6;
            this.buttonShowOnStartup.Text = "Open on startup";
            this.buttonShowOnStartup.UseVisualStyleBackColor = true;
            this.buttonShowOnStartup.Click += this.ButtonShowOnStartup_Click;
            // 
            // buttonShowInToolbar
            // 
            this.buttonShowInToolbar.Location = new System.Drawing.Point(146, 3);
            this.buttonShowInToolbar.Name = "buttonShowInToolbar";
            this.buttonShowInToolbar.Size = new System.Drawing.Size(130, 23);
            this.buttonShowInToolbar.TabIndex = 7;
            this.buttonShowInToolbar.Text = "Show in module toolbar";
            this.buttonShowInToolbar.UseVisualStyleBackColor = true;
            this.buttonShowInToolbar.Click += this.ButtonShowInToolbar_Click;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxIcon.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.question_32;
            this.pictureBoxIcon.Location = new System.Drawing.Point(5, 5);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxIcon.TabIndex = 8;
            this.pictureBoxIcon.TabStop = false;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.panelAvailable);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainerMain.Panel2.Controls.Add(this.label4);
            this.splitContainerMain.Panel2.Controls.Add(this.panelButtons);
            this.splitContainerMain.Panel2.Controls.Add(this.labelDescription);
            this.splitContainerMain.Panel2.Controls.Add(this.panelModuleTitle);
            this.splitContainerMain.Size = new System.Drawing.Size(673, 433);
            this.splitContainerMain.SplitterDistance = 224;
            this.splitContainerMain.TabIndex = 9;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 111);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.listBoxStartup);
            this.splitContainer2.Panel1.Controls.Add(this.toolStripStartup);
            this.splitContainer2.Panel1.Controls.Add(this.label2);
            this.splitContainer2.Panel1.Padding = new System.Windows.Forms.Padding(5);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.listBoxToolStrip);
            this.splitContainer2.Panel2.Controls.Add(this.toolStrip1);
            this.splitContainer2.Panel2.Controls.Add(this.label3);
            this.splitContainer2.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.splitContainer2.Size = new System.Drawing.Size(445, 303);
            this.splitContainer2.SplitterDistance = 198;
            this.splitContainer2.TabIndex = 0;
            // 
            // toolStripStartup
            // 
            this.toolStripStartup.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStartup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonStartUp,
            this.buttonStartDown,
            this.toolStripSeparator1,
            this.buttonStartRemove,
            this.toolStripSeparator3,
            this.buttonDefaultTabs});
            this.toolStripStartup.Location = new System.Drawing.Point(5, 23);
            this.toolStripStartup.Name = "toolStripStartup";
            this.toolStripStartup.Size = new System.Drawing.Size(188, 25);
            this.toolStripStartup.TabIndex = 2;
            this.toolStripStartup.Text = "toolStrip1";
            // 
            // buttonStartUp
            // 
            this.buttonStartUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonStartUp.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_up_16;
            this.buttonStartUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonStartUp.Name = "buttonStartUp";
            this.buttonStartUp.Size = new System.Drawing.Size(23, 22);
            this.buttonStartUp.Text = "Move up";
            this.buttonStartUp.Click += this.ButtonStartUp_Click;
            // 
            // buttonStartDown
            // 
            this.buttonStartDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonStartDown.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_down_16;
            this.buttonStartDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonStartDown.Name = "buttonStartDown";
            this.buttonStartDown.Size = new System.Drawing.Size(23, 22);
            this.buttonStartDown.Text = "Move down";
            this.buttonStartDown.Click += this.ButtonStartDown_Click;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonStartRemove
            // 
            this.buttonStartRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonStartRemove.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.delete_16;
            this.buttonStartRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonStartRemove.Name = "buttonStartRemove";
            this.buttonStartRemove.Size = new System.Drawing.Size(23, 22);
            this.buttonStartRemove.Text = "Remove from startup";
            this.buttonStartRemove.Click += this.ButtonStartRemove_Click;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonDefaultTabs
            // 
            this.buttonDefaultTabs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonDefaultTabs.Image = ((System.Drawing.Image)(resources.GetObject("buttonDefaultTabs.Image")));
            this.buttonDefaultTabs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDefaultTabs.Name = "buttonDefaultTabs";
            this.buttonDefaultTabs.Size = new System.Drawing.Size(49, 22);
            this.buttonDefaultTabs.Text = "Default";
            this.buttonDefaultTabs.Click += this.ButtonDefaultTabs_Click;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(5, 5);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.label2.Size = new System.Drawing.Size(86, 18);
            this.label2.TabIndex = 3;
            this.label2.Text = "Startup tab order";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonToolStripUp,
            this.buttonToolStripDown,
            this.toolStripSeparator2,
            this.buttonToolstripRemove,
            this.toolStripSeparator4,
            this.buttonDefaultToolStrip});
            this.toolStrip1.Location = new System.Drawing.Point(0, 23);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(238, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // buttonToolStripUp
            // 
            this.buttonToolStripUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonToolStripUp.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_up_16;
            this.buttonToolStripUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonToolStripUp.Name = "buttonToolStripUp";
            this.buttonToolStripUp.Size = new System.Drawing.Size(23, 22);
            this.buttonToolStripUp.Text = "Move up";
            this.buttonToolStripUp.Click += this.ButtonToolStripUp_Click;
            // 
            // buttonToolStripDown
            // 
            this.buttonToolStripDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonToolStripDown.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.navigate_down_16;
            this.buttonToolStripDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonToolStripDown.Name = "buttonToolStripDown";
            this.buttonToolStripDown.Size = new System.Drawing.Size(23, 22);
            this.buttonToolStripDown.Text = "Move down";
            this.buttonToolStripDown.Click += this.ButtonToolStripDown_Click;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonToolstripRemove
            // 
            this.buttonToolstripRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonToolstripRemove.Image = global::GALMETRA.DataManagement.Core.Properties.Resources.delete_16;
            this.buttonToolstripRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonToolstripRemove.Name = "buttonToolstripRemove";
            this.buttonToolstripRemove.Size = new System.Drawing.Size(23, 22);
            this.buttonToolstripRemove.Text = "Remove from toolbar";
            this.buttonToolstripRemove.Click += this.ButtonToolstripRemove_Click;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonDefaultToolStrip
            // 
            this.buttonDefaultToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonDefaultToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("buttonDefaultToolStrip.Image")));
            this.buttonDefaultToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDefaultToolStrip.Name = "buttonDefaultToolStrip";
            this.buttonDefaultToolStrip.Size = new System.Drawing.Size(49, 22);
            this.buttonDefaultToolStrip.Text = "Default";
            this.buttonDefaultToolStrip.Click += this.ButtonDefaultToolStrip_Click;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 5);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.label3.Size = new System.Drawing.Size(70, 18);
            this.label3.TabIndex = 4;
            this.label3.Text = "Toolbar order";
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(0, 414);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.label4.Size = new System.Drawing.Size(445, 19);
            this.label4.TabIndex = 11;
            this.label4.Text = "Note: The application must be restarted for these changes to take affect.";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonShowOnStartup);
            this.panelButtons.Controls.Add(this.buttonShowInToolbar);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 77);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(445, 34);
            this.panelButtons.TabIndex = 10;
            // 
            // panelModuleTitle
            // 
            this.panelModuleTitle.Controls.Add(this.labelSelectedModule);
            this.panelModuleTitle.Controls.Add(this.pictureBoxIcon);
            this.panelModuleTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelModuleTitle.Location = new System.Drawing.Point(0, 0);
            this.panelModuleTitle.Name = "panelModuleTitle";
            this.panelModuleTitle.Padding = new System.Windows.Forms.Padding(5);
            this.panelModuleTitle.Size = new System.Drawing.Size(445, 42);
            this.panelModuleTitle.TabIndex = 9;
            // 
            // ModuleManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "ModuleManager";
            this.Size = new System.Drawing.Size(673, 433);
            this.Load += this.ModuleManager_Load;
            this.panelAvailable.ResumeLayout(false);
            this.panelAvailable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.toolStripStartup.ResumeLayout(false);
            this.toolStripStartup.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelModuleTitle.ResumeLayout(false);
            this.panelModuleTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox listBoxAvailable;
        private System.Windows.Forms.ListBox listBoxStartup;
        private System.Windows.Forms.ListBox listBoxToolStrip;
        private System.Windows.Forms.Panel panelAvailable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSelectedModule;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Button buttonShowOnStartup;
        private System.Windows.Forms.Button buttonShowInToolbar;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.Panel panelModuleTitle;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStrip toolStripStartup;
        private System.Windows.Forms.ToolStripButton buttonStartUp;
        private System.Windows.Forms.ToolStripButton buttonStartDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonStartRemove;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton buttonToolStripUp;
        private System.Windows.Forms.ToolStripButton buttonToolStripDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton buttonToolstripRemove;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonDefaultTabs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton buttonDefaultToolStrip;
        private System.Windows.Forms.Label label4;
    }
}
