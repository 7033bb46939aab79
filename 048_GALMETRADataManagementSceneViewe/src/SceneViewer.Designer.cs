namespace GALMETRA.DataManagement.SceneViewerModule
{
    partial class SceneViewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SceneViewer));
            this.panelEditor = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.checkBoxLiveUpdate = new System.Windows.Forms.CheckBox();
            this.splitterSettings = new System.Windows.Forms.Splitter();
            this.ultraTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.projectToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddFileToView = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.refreshProjectButton = new System.Windows.Forms.ToolStripButton();
            this.buttonGenerateSurfaces = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportToImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrintToPowerPoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClearFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDockLeft = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDockRight = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.splitterView = new System.Windows.Forms.Splitter();
            this.panelView = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.view3DControl = new GALMETRA.V3D.Graphics3D.View3DControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.problemsPanel1 = new GALMETRA.Common.Controls.ProblemsPanel();
            this.toolStripTime = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelTime = new System.Windows.Forms.ToolStripLabel();
            this.trackBarTime = new GALMETRA.Common.Controls.ToolStripTrackBarItem();
            this.toolStripButtonPlayPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.trackBarSpeed = new GALMETRA.Common.Controls.ToolStripTrackBarItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonTimeOptions = new System.Windows.Forms.ToolStripButton();
            this.sceneTimer = new System.Windows.Forms.Timer(this.components);
            this.panelEditor.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.contextMenuStripTree.SuspendLayout();
            this.projectToolStrip.SuspendLayout();
            this.panelView.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStripTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.panel2);
            this.panelEditor.Controls.Add(this.panel1);
            this.panelEditor.Controls.Add(this.splitterSettings);
            this.panelEditor.Controls.Add(this.ultraTree);
            this.panelEditor.Controls.Add(this.textBoxFilter);
            this.panelEditor.Controls.Add(this.projectToolStrip);
            this.panelEditor.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEditor.Location = new System.Drawing.Point(0, 0);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Size = new System.Drawing.Size(338, 528);
            this.panelEditor.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.propertyGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 283);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(338, 214);
            this.panel2.TabIndex = 14;
            // 
            // propertyGrid
            // 
            this.propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(338, 214);
            this.propertyGrid.TabIndex = 10;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonApply);
            this.panel1.Controls.Add(this.checkBoxLiveUpdate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 497);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(338, 31);
            this.panel1.TabIndex = 13;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonApply.Location = new System.Drawing.Point(93, 5);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 12;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // checkBoxLiveUpdate
            // 
            this.checkBoxLiveUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxLiveUpdate.AutoSize = true;
            this.checkBoxLiveUpdate.Checked = true;
            this.checkBoxLiveUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLiveUpdate.Location = new System.Drawing.Point(3, 7);
            this.checkBoxLiveUpdate.Name = "checkBoxLiveUpdate";
            this.checkBoxLiveUpdate.Size = new System.Drawing.Size(84, 17);
            this.checkBoxLiveUpdate.TabIndex = 11;
            this.checkBoxLiveUpdate.Text = "Live Update";
            this.checkBoxLiveUpdate.UseVisualStyleBackColor = true;
            // 
            // splitterSettings
            // 
            this.splitterSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterSettings.Location = new System.Drawing.Point(0, 280);
            this.splitterSettings.Name = "splitterSettings";
            this.splitterSettings.Size = new System.Drawing.Size(338, 3);
            this.splitterSettings.TabIndex = 9;
            this.splitterSettings.TabStop = false;
            // 
            // ultraTree
            // 
            this.ultraTree.AllowDrop = true;
            this.ultraTree.ContextMenuStrip = this.contextMenuStripTree;
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraTree.Location = new System.Drawing.Point(0, 45);
            this.ultraTree.Name = "ultraTree";
            override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            this.ultraTree.Override = override1;
            this.ultraTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.ultraTree.Size = new System.Drawing.Size(338, 235);
            this.ultraTree.TabIndex = 8;
            this.ultraTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.UltraTree_AfterCheck);
            this.ultraTree.AfterDelete += new Infragistics.Win.UltraWinTree.ChangedEventHandler(this.UltraTree_AfterDelete);
            this.ultraTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.UltraTree_AfterSelect);
            this.ultraTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UltraTree_MouseDown);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.refreshToolStripMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Size = new System.Drawing.Size(160, 48);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.addToolStripMenuItem.Text = "Add";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.AddToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.RefreshProjectButton_Click);
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxFilter.Location = new System.Drawing.Point(0, 25);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(338, 20);
            this.textBoxFilter.TabIndex = 7;
            this.textBoxFilter.Visible = false;
            this.textBoxFilter.TextChanged += new System.EventHandler(this.TextBoxFilter_TextChanged);
            // 
            // projectToolStrip
            // 
            this.projectToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.projectToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddFileToView,
            this.toolStripButtonRemove,
            this.toolStripButtonSave,
            this.toolStripButtonSaveAs,
            this.refreshProjectButton,
            this.buttonGenerateSurfaces,
            this.toolStripButtonExportToImage,
            this.toolStripButtonPrintToPowerPoint,
            this.toolStripSeparator1,
            this.toolStripButtonFilter,
            this.toolStripButtonClearFilter,
            this.toolStripSeparator,
            this.toolStripButtonDockLeft,
            this.toolStripButtonDockRight,
            this.toolStripButtonCollapseAll,
            this.toolStripButtonExpandAll,
            this.toolStripButton1});
            this.projectToolStrip.Location = new System.Drawing.Point(0, 0);
            this.projectToolStrip.Name = "projectToolStrip";
            this.projectToolStrip.Size = new System.Drawing.Size(338, 25);
            this.projectToolStrip.TabIndex = 6;
            this.projectToolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonAddFileToView
            // 
            this.toolStripButtonAddFileToView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddFileToView.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.plus_16;
            this.toolStripButtonAddFileToView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddFileToView.Name = "toolStripButtonAddFileToView";
            this.toolStripButtonAddFileToView.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAddFileToView.Text = "Add scene objects";
            this.toolStripButtonAddFileToView.Click += new System.EventHandler(this.ToolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRemove.Image")));
            this.toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRemove.Text = "Remove";
            this.toolStripButtonRemove.ToolTipText = "Remove selected view object";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.ToolStripButtonRemove_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.ToolTipText = "Save";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.floppy_disks_16;
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSaveAs.Text = "Save as...";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ToolStripButtonSaveAs_Click);
            // 
            // refreshProjectButton
            // 
            this.refreshProjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshProjectButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshProjectButton.Image")));
            this.refreshProjectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshProjectButton.Name = "refreshProjectButton";
            this.refreshProjectButton.Size = new System.Drawing.Size(23, 22);
            this.refreshProjectButton.Text = "Refresh";
            this.refreshProjectButton.Click += new System.EventHandler(this.RefreshProjectButton_Click);
            // 
            // buttonGenerateSurfaces
            // 
            this.buttonGenerateSurfaces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGenerateSurfaces.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.surface_16;
            this.buttonGenerateSurfaces.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonGenerateSurfaces.Name = "buttonGenerateSurfaces";
            this.buttonGenerateSurfaces.Size = new System.Drawing.Size(23, 22);
            this.buttonGenerateSurfaces.Text = "Generate Surfaces";
            this.buttonGenerateSurfaces.Visible = false;
            this.buttonGenerateSurfaces.Click += new System.EventHandler(this.ButtonGenerateSurfaces_Click);
            // 
            // toolStripButtonExportToImage
            // 
            this.toolStripButtonExportToImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportToImage.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.photo_landscape_16;
            this.toolStripButtonExportToImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExportToImage.Name = "toolStripButtonExportToImage";
            this.toolStripButtonExportToImage.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonExportToImage.Text = "Save as image...";
            this.toolStripButtonExportToImage.Click += new System.EventHandler(this.ToolStripButtonExportToImage_Click);
            // 
            // toolStripButtonPrintToPowerPoint
            // 
            this.toolStripButtonPrintToPowerPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrintToPowerPoint.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.export_16;
            this.toolStripButtonPrintToPowerPoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrintToPowerPoint.Name = "toolStripButtonPrintToPowerPoint";
            this.toolStripButtonPrintToPowerPoint.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPrintToPowerPoint.Text = "Print to Power Point...";
            this.toolStripButtonPrintToPowerPoint.Click += new System.EventHandler(this.ToolStripButtonPrintToPowerPoint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonFilter
            // 
            this.toolStripButtonFilter.CheckOnClick = true;
            this.toolStripButtonFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilter.Image")));
            this.toolStripButtonFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFilter.Name = "toolStripButtonFilter";
            this.toolStripButtonFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFilter.Text = "Show filter";
            this.toolStripButtonFilter.Click += new System.EventHandler(this.ToolStripButtonFilter_Click);
            // 
            // toolStripButtonClearFilter
            // 
            this.toolStripButtonClearFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClearFilter.Image")));
            this.toolStripButtonClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClearFilter.Name = "toolStripButtonClearFilter";
            this.toolStripButtonClearFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonClearFilter.Text = "Clear filter";
            this.toolStripButtonClearFilter.Click += new System.EventHandler(this.ToolStripButtonClearFilter_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonDockLeft
            // 
            this.toolStripButtonDockLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDockLeft.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDockLeft.Image")));
            this.toolStripButtonDockLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDockLeft.Name = "toolStripButtonDockLeft";
            this.toolStripButtonDockLeft.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDockLeft.Text = "Dock left";
            this.toolStripButtonDockLeft.ToolTipText = "Dock project tree left";
            this.toolStripButtonDockLeft.Click += new System.EventHandler(this.ToolStripButtonDockLeft_Click);
            // 
            // toolStripButtonDockRight
            // 
            this.toolStripButtonDockRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDockRight.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDockRight.Image")));
            this.toolStripButtonDockRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDockRight.Name = "toolStripButtonDockRight";
            this.toolStripButtonDockRight.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDockRight.Text = "Dock right";
            this.toolStripButtonDockRight.ToolTipText = "Dock project tree right";
            this.toolStripButtonDockRight.Click += new System.EventHandler(this.ToolStripButtonDockRight_Click);
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCollapseAll.Image")));
            this.toolStripButtonCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCollapseAll.Text = "Collapse";
            this.toolStripButtonCollapseAll.ToolTipText = "Collapse all nodes in the tree view";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.ToolStripButtonCollapseAll_Click);
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExpandAll.Image")));
            this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonExpandAll.Text = "Expand";
            this.toolStripButtonExpandAll.ToolTipText = "Expand all nodes in the tree view";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.ToolStripButtonExpandAll_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 20);
            this.toolStripButton1.Text = "toolStripButtonQueryTest";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButton1_Click);
            // 
            // splitterView
            // 
            this.splitterView.Location = new System.Drawing.Point(338, 0);
            this.splitterView.Name = "splitterView";
            this.splitterView.Size = new System.Drawing.Size(3, 528);
            this.splitterView.TabIndex = 1;
            this.splitterView.TabStop = false;
            // 
            // panelView
            // 
            this.panelView.Controls.Add(this.statusStrip1);
            this.panelView.Controls.Add(this.view3DControl);
            this.panelView.Controls.Add(this.splitter1);
            this.panelView.Controls.Add(this.problemsPanel1);
            this.panelView.Controls.Add(this.toolStripTime);
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelView.Location = new System.Drawing.Point(341, 0);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(647, 528);
            this.panelView.TabIndex = 2;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 416);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(647, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.Visible = false;
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // view3DControl
            // 
            this.view3DControl.AllowDrop = true;
            this.view3DControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.view3DControl.Location = new System.Drawing.Point(0, 25);
            this.view3DControl.Name = "view3DControl";
            this.view3DControl.ShowAxes = true;
            this.view3DControl.ShowBottomToolbar = true;
            this.view3DControl.ShowClearCacheMenu = false;
            this.view3DControl.ShowSceneParametersMenu = false;
            this.view3DControl.ShowSelectShapeMenu = false;
            this.view3DControl.Size = new System.Drawing.Size(647, 413);
            this.view3DControl.TabIndex = 0;
            this.view3DControl.OnDrawingError += new System.IO.ErrorEventHandler(this.View3DControl_OnDrawingError);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 438);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(647, 5);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // problemsPanel1
            // 
            this.problemsPanel1.AddToTheTop = true;
            this.problemsPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.problemsPanel1.Location = new System.Drawing.Point(0, 443);
            this.problemsPanel1.Name = "problemsPanel1";
            this.problemsPanel1.Size = new System.Drawing.Size(647, 85);
            this.problemsPanel1.TabIndex = 1;
            this.problemsPanel1.Visible = false;
            // 
            // toolStripTime
            // 
            this.toolStripTime.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTime.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripLabelTime,
            this.trackBarTime,
            this.toolStripButtonPlayPause,
            this.toolStripButtonLoop,
            this.toolStripSeparator2,
            this.toolStripLabel2,
            this.trackBarSpeed,
            this.toolStripSeparator3,
            this.toolStripButtonTimeOptions});
            this.toolStripTime.Location = new System.Drawing.Point(0, 0);
            this.toolStripTime.Name = "toolStripTime";
            this.toolStripTime.Size = new System.Drawing.Size(647, 25);
            this.toolStripTime.TabIndex = 6;
            this.toolStripTime.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(77, 22);
            this.toolStripLabel1.Text = "Current time:";
            // 
            // toolStripLabelTime
            // 
            this.toolStripLabelTime.AutoSize = false;
            this.toolStripLabelTime.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripLabelTime.Name = "toolStripLabelTime";
            this.toolStripLabelTime.Size = new System.Drawing.Size(65, 22);
            this.toolStripLabelTime.Text = "0000-00-00";
            // 
            // trackBarTime
            // 
            this.trackBarTime.AutoSize = false;
            this.trackBarTime.MaxValue = 10;
            this.trackBarTime.MinValue = 0;
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.Size = new System.Drawing.Size(104, 22);
            this.trackBarTime.Text = "Timeline";
            this.trackBarTime.Value = 0;
            this.trackBarTime.ValueChanged += new System.EventHandler(this.TrackBarTime_ValueChanged);
            this.trackBarTime.Click += new System.EventHandler(this.TrackBarTime_Click);
            // 
            // toolStripButtonPlayPause
            // 
            this.toolStripButtonPlayPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPlayPause.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.media_play_16;
            this.toolStripButtonPlayPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPlayPause.Name = "toolStripButtonPlayPause";
            this.toolStripButtonPlayPause.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPlayPause.Text = "Play/Pause";
            this.toolStripButtonPlayPause.Click += new System.EventHandler(this.ToolStripButtonPlayPause_Click);
            // 
            // toolStripButtonLoop
            // 
            this.toolStripButtonLoop.Checked = true;
            this.toolStripButtonLoop.CheckOnClick = true;
            this.toolStripButtonLoop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonLoop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoop.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.arrow_circle2_16;
            this.toolStripButtonLoop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLoop.Name = "toolStripButtonLoop";
            this.toolStripButtonLoop.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLoop.Text = "Loop";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(39, 22);
            this.toolStripLabel2.Text = "Speed";
            // 
            // trackBarSpeed
            // 
            this.trackBarSpeed.AutoSize = false;
            this.trackBarSpeed.MaxValue = 4;
            this.trackBarSpeed.MinValue = 0;
            this.trackBarSpeed.Name = "trackBarSpeed";
            this.trackBarSpeed.Size = new System.Drawing.Size(104, 22);
            this.trackBarSpeed.Text = "Speed";
            this.trackBarSpeed.Value = 0;
            this.trackBarSpeed.ValueChanged += new System.EventHandler(this.TrackBarSpeed_ValueChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonTimeOptions
            // 
            this.toolStripButtonTimeOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeOptions.Image = global::GALMETRA.DataManagement.SceneViewerModule.Properties.Resources.alarmclock_16;
            this.toolStripButtonTimeOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonTimeOptions.Name = "toolStripButtonTimeOptions";
            this.toolStripButtonTimeOptions.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonTimeOptions.Text = "Time settings";
            this.toolStripButtonTimeOptions.Click += new System.EventHandler(this.ToolStripButtonTimeOptions_Click);
            // 
            // sceneTimer
            // 
            this.sceneTimer.Interval = 1000;
            this.sceneTimer.Tick += new System.EventHandler(this.SceneTimer_Tick);
            // 
            // SceneViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelView);
            this.Controls.Add(this.splitterView);
            this.Controls.Add(this.panelEditor);
            this.Name = "SceneViewer";
            this.Size = new System.Drawing.Size(988, 528);
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.contextMenuStripTree.ResumeLayout(false);
            this.projectToolStrip.ResumeLayout(false);
            this.projectToolStrip.PerformLayout();
            this.panelView.ResumeLayout(false);
            this.panelView.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripTime.ResumeLayout(false);
            this.toolStripTime.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelEditor;
        private System.Windows.Forms.Splitter splitterView;
        private System.Windows.Forms.Panel panelView;
        private System.Windows.Forms.Splitter splitterSettings;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree;
        private System.Windows.Forms.TextBox textBoxFilter;
        private System.Windows.Forms.ToolStrip projectToolStrip;
        private System.Windows.Forms.ToolStripButton refreshProjectButton;
        private System.Windows.Forms.ToolStripButton toolStripButtonCollapseAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonExpandAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonFilter;
        private System.Windows.Forms.ToolStripButton toolStripButtonClearFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton toolStripButtonDockLeft;
        private System.Windows.Forms.ToolStripButton toolStripButtonDockRight;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private GALMETRA.V3D.Graphics3D.View3DControl view3DControl;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.CheckBox checkBoxLiveUpdate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddFileToView;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportToImage;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrintToPowerPoint;
        private GALMETRA.Common.Controls.ProblemsPanel problemsPanel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private System.Windows.Forms.Timer sceneTimer;
        private System.Windows.Forms.ToolStrip toolStripTime;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelTime;
        private GALMETRA.Common.Controls.ToolStripTrackBarItem trackBarTime;
        private System.Windows.Forms.ToolStripButton toolStripButtonPlayPause;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoop;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private GALMETRA.Common.Controls.ToolStripTrackBarItem trackBarSpeed;
        private System.Windows.Forms.ToolStripButton toolStripButtonTimeOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton buttonGenerateSurfaces;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
    }
}
