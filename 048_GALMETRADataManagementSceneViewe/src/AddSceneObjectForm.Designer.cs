namespace GALMETRA.DataManagement.SceneViewerModule {
    partial class AddSceneObjectForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBoxFiles;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private global::GALMETRA.Common.Controls.DialogButtonStripManager dialogButtonStripManager1;
        private System.Windows.Forms.Panel panelFiles;
        private System.Windows.Forms.ToolStrip toolStripFiles;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddFiles;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteFiles;
        private System.Windows.Forms.Panel panelProjectItems;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeProjectObjects;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeSceneObjects;
        private System.Windows.Forms.ToolStrip toolStripProjectObjects;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddProjectObject;
        private System.Windows.Forms.ToolStrip toolStripSceneObjects;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveSceneObject;
        private System.Windows.Forms.SplitContainer splitContainerMain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSceneObjectForm));
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.dialogButtonStripManager1 = new global::GALMETRA.Common.Controls.DialogButtonStripManager(this.components);
            this.panelFiles = new System.Windows.Forms.Panel();
            this.toolStripFiles = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonAddFiles = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteFiles = new System.Windows.Forms.ToolStripButton();
            this.panelProjectItems = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.ultraTreeProjectObjects = new Infragistics.Win.UltraWinTree.UltraTree();
            this.toolStripProjectObjects = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonAddProjectObject = new System.Windows.Forms.ToolStripButton();
            this.ultraTreeSceneObjects = new Infragistics.Win.UltraWinTree.UltraTree();
            this.toolStripSceneObjects = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonRemoveSceneObject = new System.Windows.Forms.ToolStripButton();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panelFiles.SuspendLayout();
            this.toolStripFiles.SuspendLayout();
            this.panelProjectItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeProjectObjects)).BeginInit();
            this.toolStripProjectObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSceneObjects)).BeginInit();
            this.toolStripSceneObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxFiles.FormattingEnabled = true;
            this.listBoxFiles.Location = new System.Drawing.Point(0, 25);
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxFiles.Size = new System.Drawing.Size(486, 247);
            this.listBoxFiles.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 567);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(486, 32);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // dialogButtonStripManager1
            // 
            this.dialogButtonStripManager1.ButtonPanel = this.flowLayoutPanel1;
            this.dialogButtonStripManager1.UseAcceptButton = true;
            this.dialogButtonStripManager1.UseCancelButton = true;
            this.dialogButtonStripManager1.OkClicked += new System.EventHandler(this.dialogButtonStripManager1_OkClicked);
            this.dialogButtonStripManager1.CancelClicked += new System.EventHandler(this.dialogButtonStripManager1_CancelClicked);
            // 
            // panelFiles
            // 
            this.panelFiles.Controls.Add(this.listBoxFiles);
            this.panelFiles.Controls.Add(this.toolStripFiles);
            this.panelFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFiles.Location = new System.Drawing.Point(0, 0);
            this.panelFiles.Name = "panelFiles";
            this.panelFiles.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.panelFiles.Size = new System.Drawing.Size(486, 277);
            this.panelFiles.TabIndex = 5;
            // 
            // toolStripFiles
            // 
            this.toolStripFiles.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripButtonAddFiles,
            this.toolStripButtonDeleteFiles});
            this.toolStripFiles.Location = new System.Drawing.Point(0, 0);
            this.toolStripFiles.Name = "toolStripFiles";
            this.toolStripFiles.Size = new System.Drawing.Size(486, 25);
            this.toolStripFiles.TabIndex = 2;
            this.toolStripFiles.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(30, 22);
            this.toolStripLabel1.Text = "Files";
            // 
            // toolStripButtonAddFiles
            // 
            this.toolStripButtonAddFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddFiles.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddFiles.Image")));
            this.toolStripButtonAddFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddFiles.Name = "toolStripButtonAddFiles";
            this.toolStripButtonAddFiles.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAddFiles.Text = "Add files";
            this.toolStripButtonAddFiles.Click += new System.EventHandler(this.toolStripButtonAddFiles_Click);
            // 
            // toolStripButtonDeleteFiles
            // 
            this.toolStripButtonDeleteFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteFiles.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.delete_16;
            this.toolStripButtonDeleteFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDeleteFiles.Name = "toolStripButtonDeleteFiles";
            this.toolStripButtonDeleteFiles.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDeleteFiles.Text = "Remove selected files";
            this.toolStripButtonDeleteFiles.Click += new System.EventHandler(this.toolStripButtonDeleteFiles_Click);
            // 
            // panelProjectItems
            // 
            this.panelProjectItems.Controls.Add(this.splitContainer);
            this.panelProjectItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProjectItems.Location = new System.Drawing.Point(0, 0);
            this.panelProjectItems.Name = "panelProjectItems";
            this.panelProjectItems.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.panelProjectItems.Size = new System.Drawing.Size(486, 281);
            this.panelProjectItems.TabIndex = 6;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.ultraTreeProjectObjects);
            this.splitContainer.Panel1.Controls.Add(this.toolStripProjectObjects);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.ultraTreeSceneObjects);
            this.splitContainer.Panel2.Controls.Add(this.toolStripSceneObjects);
            this.splitContainer.Size = new System.Drawing.Size(486, 276);
            this.splitContainer.SplitterDistance = 238;
            this.splitContainer.TabIndex = 1;
            // 
            // ultraTreeProjectObjects
            // 
            this.ultraTreeProjectObjects.AllowDrop = true;
            this.ultraTreeProjectObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeProjectObjects.Location = new System.Drawing.Point(0, 25);
            this.ultraTreeProjectObjects.Name = "ultraTreeProjectObjects";
            this.ultraTreeProjectObjects.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.ultraTreeProjectObjects.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.ultraTreeProjectObjects.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.Compatible;
            this.ultraTreeProjectObjects.Size = new System.Drawing.Size(238, 251);
            this.ultraTreeProjectObjects.TabIndex = 12;
            this.ultraTreeProjectObjects.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeProjectObjects_MouseDoubleClick);
            // 
            // toolStripProjectObjects
            // 
            this.toolStripProjectObjects.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripProjectObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripButtonAddProjectObject});
            this.toolStripProjectObjects.Location = new System.Drawing.Point(0, 0);
            this.toolStripProjectObjects.Name = "toolStripProjectObjects";
            this.toolStripProjectObjects.Size = new System.Drawing.Size(238, 25);
            this.toolStripProjectObjects.TabIndex = 13;
            this.toolStripProjectObjects.Text = "toolStrip1";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(76, 22);
            this.toolStripLabel2.Text = "Project items";
            // 
            // toolStripButtonAddProjectObject
            // 
            this.toolStripButtonAddProjectObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddProjectObject.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.navigate_right_16;
            this.toolStripButtonAddProjectObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddProjectObject.Name = "toolStripButtonAddProjectObject";
            this.toolStripButtonAddProjectObject.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAddProjectObject.Text = "Add project item";
            this.toolStripButtonAddProjectObject.Click += new System.EventHandler(this.toolStripButtonAddProjectObject_Click);
            // 
            // ultraTreeSceneObjects
            // 
            this.ultraTreeSceneObjects.AllowDrop = true;
            this.ultraTreeSceneObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeSceneObjects.Location = new System.Drawing.Point(0, 25);
            this.ultraTreeSceneObjects.Name = "ultraTreeSceneObjects";
            this.ultraTreeSceneObjects.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.ultraTreeSceneObjects.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.ultraTreeSceneObjects.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.Compatible;
            this.ultraTreeSceneObjects.Size = new System.Drawing.Size(244, 251);
            this.ultraTreeSceneObjects.TabIndex = 9;
            this.ultraTreeSceneObjects.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeSceneObjects_MouseDoubleClick);
            // 
            // toolStripSceneObjects
            // 
            this.toolStripSceneObjects.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSceneObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.toolStripButtonRemoveSceneObject});
            this.toolStripSceneObjects.Location = new System.Drawing.Point(0, 0);
            this.toolStripSceneObjects.Name = "toolStripSceneObjects";
            this.toolStripSceneObjects.Size = new System.Drawing.Size(244, 25);
            this.toolStripSceneObjects.TabIndex = 14;
            this.toolStripSceneObjects.Text = "toolStrip1";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(70, 22);
            this.toolStripLabel3.Text = "Scene items";
            // 
            // toolStripButtonRemoveSceneObject
            // 
            this.toolStripButtonRemoveSceneObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveSceneObject.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.navigate_left_16;
            this.toolStripButtonRemoveSceneObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemoveSceneObject.Name = "toolStripButtonRemoveSceneObject";
            this.toolStripButtonRemoveSceneObject.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRemoveSceneObject.Text = "Remove scene item";
            this.toolStripButtonRemoveSceneObject.Click += new System.EventHandler(this.toolStripButtonRemoveSceneObject_Click);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(5, 5);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.panelProjectItems);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.panelFiles);
            this.splitContainerMain.Size = new System.Drawing.Size(486, 562);
            this.splitContainerMain.SplitterDistance = 281;
            this.splitContainerMain.TabIndex = 7;
            // 
            // AddSceneObjectForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 604);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddSceneObjectForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowIcon = false;
            this.Text = "Add Scene Objects";
            this.Load += new System.EventHandler(this.AddSceneObjectForm_Load);
            this.panelFiles.ResumeLayout(false);
            this.panelFiles.PerformLayout();
            this.toolStripFiles.ResumeLayout(false);
            this.toolStripFiles.PerformLayout();
            this.panelProjectItems.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeProjectObjects)).EndInit();
            this.toolStripProjectObjects.ResumeLayout(false);
            this.toolStripProjectObjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSceneObjects)).EndInit();
            this.toolStripSceneObjects.ResumeLayout(false);
            this.toolStripSceneObjects.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
