using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
namespace GALMETRA.DataManagement.PlotModule
{
    partial class PlotView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotView));
            this.canvas = new DoubleBufferedPanel();
            this.problemsPanel = new GALMETRA.Common.Controls.ProblemsPanel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonNew = new System.Windows.Forms.ToolStripSplitButton();
            this.buttonRemovePlot = new System.Windows.Forms.ToolStripButton();
            this.buttonSettings = new System.Windows.Forms.ToolStripButton();
            this.buttonClone = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonSave = new System.Windows.Forms.ToolStripButton();
            this.buttonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonAddRow = new System.Windows.Forms.ToolStripButton();
            this.buttonRemoveRow = new System.Windows.Forms.ToolStripButton();
            this.buttonAddColumn = new System.Windows.Forms.ToolStripButton();
            this.buttonRemoveColumn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonRefresh = new System.Windows.Forms.ToolStripButton();
            this.buttonProjectSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonFirstPage = new System.Windows.Forms.ToolStripButton();
            this.buttonPrevious = new System.Windows.Forms.ToolStripButton();
            this.labelPage = new System.Windows.Forms.ToolStripLabel();
            this.buttonNext = new System.Windows.Forms.ToolStripButton();
            this.buttonLastPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonTableOfContents = new System.Windows.Forms.ToolStripButton();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripPointClickAction = new System.Windows.Forms.ToolStripDropDownButton();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectSampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMigrationWarning = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelWarning = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonYes = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainerPlots = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageContents = new System.Windows.Forms.TabPage();
            this.panelTableOfContents = new System.Windows.Forms.Panel();
            this.treeViewContents = new System.Windows.Forms.TreeView();
            this.toolStripContents = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.buttonMoveFirst = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveForward = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveBack = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveEnd = new System.Windows.Forms.ToolStripButton();
            this.tabPageExport = new System.Windows.Forms.TabPage();
            this.exportControl = new GALMETRA.DataManagement.Core.Controls.UserControls.ExportControl();
            this.toolStrip.SuspendLayout();
            this.toolStripMigrationWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPlots)).BeginInit();
            this.splitContainerPlots.Panel1.SuspendLayout();
            this.splitContainerPlots.Panel2.SuspendLayout();
            this.splitContainerPlots.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageContents.SuspendLayout();
            this.panelTableOfContents.SuspendLayout();
            this.toolStripContents.SuspendLayout();
            this.tabPageExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // canvas
            // 
            this.canvas.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.canvas, "canvas");
            this.canvas.Name = "canvas";
            this.canvas.Paint += new System.Windows.Forms.PaintEventHandler(this.Canvas_Paint);
            this.canvas.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Canvas_MouseClick);
            this.canvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Canvas_MouseDown);
            this.canvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Canvas_MouseMove);
            this.canvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Canvas_MouseUp);
            this.canvas.Resize += new System.EventHandler(this.Canvas_Resize);
            // 
            // problemsPanel
            // 
            this.problemsPanel.AddToTheTop = true;
            this.problemsPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.problemsPanel, "problemsPanel");
            this.problemsPanel.Name = "problemsPanel";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonNew,
            this.buttonRemovePlot,
            this.buttonSettings,
            this.buttonClone,
            this.toolStripSeparator3,
            this.buttonSave,
            this.buttonRename,
            this.toolStripSeparator1,
            this.buttonAddRow,
            this.buttonRemoveRow,
            this.buttonAddColumn,
            this.buttonRemoveColumn,
            this.toolStripSeparator2,
            this.buttonRefresh,
            this.buttonProjectSettings,
            this.toolStripSeparator4,
            this.buttonFirstPage,
            this.buttonPrevious,
            this.labelPage,
            this.buttonNext,
            this.buttonLastPage,
            this.toolStripSeparator8,
            this.buttonTableOfContents,
            this.buttonExport,
            this.toolStripSeparator5,
            this.toolStripLabel2,
            this.toolStripPointClickAction});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // buttonNew
            // 
            this.buttonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNew.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.ButtonClick += new System.EventHandler(this.ButtonNew_ButtonClick);
            // 
            // buttonRemovePlot
            // 
            this.buttonRemovePlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemovePlot.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonRemovePlot, "buttonRemovePlot");
            this.buttonRemovePlot.Name = "buttonRemovePlot";
            this.buttonRemovePlot.Click += new System.EventHandler(this.ButtonRemovePlot_Click);
            // 
            // buttonSettings
            // 
            this.buttonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSettings.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.clipboard_checks_16;
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Click += new System.EventHandler(this.ButtonSettings_Click);
            // 
            // buttonClone
            // 
            this.buttonClone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonClone.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.copy_16;
            resources.ApplyResources(this.buttonClone, "buttonClone");
            this.buttonClone.Name = "buttonClone";
            this.buttonClone.Click += new System.EventHandler(this.ButtonClone_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // buttonSave
            // 
            this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSave.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRename.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.pencil_16;
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Click += new System.EventHandler(this.ButtonRename_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonAddRow
            // 
            this.buttonAddRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddRow.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.table_selection_row_add_16;
            resources.ApplyResources(this.buttonAddRow, "buttonAddRow");
            this.buttonAddRow.Name = "buttonAddRow";
            this.buttonAddRow.Click += new System.EventHandler(this.ButtonAddRow_Click);
            // 
            // buttonRemoveRow
            // 
            this.buttonRemoveRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemoveRow.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.table_selection_row_delete_16;
            resources.ApplyResources(this.buttonRemoveRow, "buttonRemoveRow");
            this.buttonRemoveRow.Name = "buttonRemoveRow";
            this.buttonRemoveRow.Click += new System.EventHandler(this.ButtonRemoveRow_Click);
            // 
            // buttonAddColumn
            // 
            this.buttonAddColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddColumn.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.table_selection_column_add_16;
            resources.ApplyResources(this.buttonAddColumn, "buttonAddColumn");
            this.buttonAddColumn.Name = "buttonAddColumn";
            this.buttonAddColumn.Click += new System.EventHandler(this.ButtonAddColumn_Click);
            // 
            // buttonRemoveColumn
            // 
            this.buttonRemoveColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRemoveColumn.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.table_selection_column_delete_16;
            resources.ApplyResources(this.buttonRemoveColumn, "buttonRemoveColumn");
            this.buttonRemoveColumn.Name = "buttonRemoveColumn";
            this.buttonRemoveColumn.Click += new System.EventHandler(this.ButtonRemoveColumn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefresh.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // buttonProjectSettings
            // 
            this.buttonProjectSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonProjectSettings.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.gears_16;
            resources.ApplyResources(this.buttonProjectSettings, "buttonProjectSettings");
            this.buttonProjectSettings.Name = "buttonProjectSettings";
            this.buttonProjectSettings.Click += new System.EventHandler(this.ButtonProjectSettings_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // buttonFirstPage
            // 
            this.buttonFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonFirstPage.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_left2_16;
            resources.ApplyResources(this.buttonFirstPage, "buttonFirstPage");
            this.buttonFirstPage.Name = "buttonFirstPage";
            this.buttonFirstPage.Click += new System.EventHandler(this.ButtonFirstPage_Click);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPrevious.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Click += new System.EventHandler(this.ButtonPrevious_Click);
            // 
            // labelPage
            // 
            this.labelPage.Name = "labelPage";
            resources.ApplyResources(this.labelPage, "labelPage");
            // 
            // buttonNext
            // 
            this.buttonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNext.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Click += new System.EventHandler(this.ButtonNext_Click);
            // 
            // buttonLastPage
            // 
            this.buttonLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonLastPage.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_right2_16;
            resources.ApplyResources(this.buttonLastPage, "buttonLastPage");
            this.buttonLastPage.Name = "buttonLastPage";
            this.buttonLastPage.Click += new System.EventHandler(this.ButtonLastPage_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // buttonTableOfContents
            // 
            this.buttonTableOfContents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonTableOfContents.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.text_tree_16;
            resources.ApplyResources(this.buttonTableOfContents, "buttonTableOfContents");
            this.buttonTableOfContents.Name = "buttonTableOfContents";
            this.buttonTableOfContents.Click += new System.EventHandler(this.ButtonTableOfContents_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExport.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.export_16;
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new System.EventHandler(this.ButtonLayout_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // toolStripPointClickAction
            // 
            this.toolStripPointClickAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPointClickAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.selectSampleToolStripMenuItem,
            this.toggleLabelToolStripMenuItem});
            this.toolStripPointClickAction.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.jar_blue_16;
            resources.ApplyResources(this.toolStripPointClickAction, "toolStripPointClickAction");
            this.toolStripPointClickAction.Name = "toolStripPointClickAction";
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.CheckOnClick = true;
            this.noneToolStripMenuItem.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.sign_forbidden_16;
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.NoneToolStripMenuItem_Click);
            // 
            // selectSampleToolStripMenuItem
            // 
            this.selectSampleToolStripMenuItem.Checked = true;
            this.selectSampleToolStripMenuItem.CheckOnClick = true;
            this.selectSampleToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.selectSampleToolStripMenuItem.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.jar_blue_16;
            this.selectSampleToolStripMenuItem.Name = "selectSampleToolStripMenuItem";
            resources.ApplyResources(this.selectSampleToolStripMenuItem, "selectSampleToolStripMenuItem");
            this.selectSampleToolStripMenuItem.Click += new System.EventHandler(this.SelectSampleToolStripMenuItem_Click);
            // 
            // toggleLabelToolStripMenuItem
            // 
            this.toggleLabelToolStripMenuItem.CheckOnClick = true;
            this.toggleLabelToolStripMenuItem.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.tag_16;
            this.toggleLabelToolStripMenuItem.Name = "toggleLabelToolStripMenuItem";
            resources.ApplyResources(this.toggleLabelToolStripMenuItem, "toggleLabelToolStripMenuItem");
            this.toggleLabelToolStripMenuItem.Click += new System.EventHandler(this.ToggleLabelToolStripMenuItem_Click);
            // 
            // toolStripMigrationWarning
            // 
            this.toolStripMigrationWarning.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMigrationWarning.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelWarning,
            this.toolStripButtonYes,
            this.toolStripSeparator6,
            this.toolStripButtonNo,
            this.toolStripSeparator7,
            this.toolStripButton1});
            resources.ApplyResources(this.toolStripMigrationWarning, "toolStripMigrationWarning");
            this.toolStripMigrationWarning.Name = "toolStripMigrationWarning";
            // 
            // toolStripLabelWarning
            // 
            resources.ApplyResources(this.toolStripLabelWarning, "toolStripLabelWarning");
            this.toolStripLabelWarning.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.sign_warning_16;
            this.toolStripLabelWarning.Name = "toolStripLabelWarning";
            this.toolStripLabelWarning.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            // 
            // toolStripButtonYes
            // 
            this.toolStripButtonYes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonYes, "toolStripButtonYes");
            this.toolStripButtonYes.Name = "toolStripButtonYes";
            this.toolStripButtonYes.Click += new System.EventHandler(this.ToolStripButtonYes_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonNo
            // 
            this.toolStripButtonNo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonNo, "toolStripButtonNo");
            this.toolStripButtonNo.Name = "toolStripButtonNo";
            this.toolStripButtonNo.Click += new System.EventHandler(this.ToolStripButtonNo_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.speech_balloon_answer_16;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButtonMigrationHelp_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.splitContainerPlots);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.problemsPanel);
            // 
            // splitContainerPlots
            // 
            resources.ApplyResources(this.splitContainerPlots, "splitContainerPlots");
            this.splitContainerPlots.Name = "splitContainerPlots";
            // 
            // splitContainerPlots.Panel1
            // 
            this.splitContainerPlots.Panel1.Controls.Add(this.canvas);
            // 
            // splitContainerPlots.Panel2
            // 
            this.splitContainerPlots.Panel2.Controls.Add(this.tabControl);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageContents);
            this.tabControl.Controls.Add(this.tabPageExport);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageContents
            // 
            this.tabPageContents.Controls.Add(this.panelTableOfContents);
            resources.ApplyResources(this.tabPageContents, "tabPageContents");
            this.tabPageContents.Name = "tabPageContents";
            this.tabPageContents.UseVisualStyleBackColor = true;
            // 
            // panelTableOfContents
            // 
            resources.ApplyResources(this.panelTableOfContents, "panelTableOfContents");
            this.panelTableOfContents.Controls.Add(this.treeViewContents);
            this.panelTableOfContents.Controls.Add(this.toolStripContents);
            this.panelTableOfContents.Name = "panelTableOfContents";
            // 
            // treeViewContents
            // 
            resources.ApplyResources(this.treeViewContents, "treeViewContents");
            this.treeViewContents.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeViewContents.HideSelection = false;
            this.treeViewContents.Name = "treeViewContents";
            this.treeViewContents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewContents_AfterSelect);
            // 
            // toolStripContents
            // 
            this.toolStripContents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripContents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.buttonMoveFirst,
            this.buttonMoveForward,
            this.buttonMoveBack,
            this.buttonMoveEnd});
            resources.ApplyResources(this.toolStripContents, "toolStripContents");
            this.toolStripContents.Name = "toolStripContents";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // buttonMoveFirst
            // 
            this.buttonMoveFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveFirst.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_up2_16;
            resources.ApplyResources(this.buttonMoveFirst, "buttonMoveFirst");
            this.buttonMoveFirst.Name = "buttonMoveFirst";
            this.buttonMoveFirst.Click += new System.EventHandler(this.ButtonMoveFront_Click);
            // 
            // buttonMoveForward
            // 
            this.buttonMoveForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveForward.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_up_16;
            resources.ApplyResources(this.buttonMoveForward, "buttonMoveForward");
            this.buttonMoveForward.Name = "buttonMoveForward";
            this.buttonMoveForward.Click += new System.EventHandler(this.ButtonMovePlotForward_Click);
            // 
            // buttonMoveBack
            // 
            this.buttonMoveBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveBack.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_down_16;
            resources.ApplyResources(this.buttonMoveBack, "buttonMoveBack");
            this.buttonMoveBack.Name = "buttonMoveBack";
            this.buttonMoveBack.Click += new System.EventHandler(this.ButtonMoveBack_Click);
            // 
            // buttonMoveEnd
            // 
            this.buttonMoveEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveEnd.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.navigate_down2_16;
            resources.ApplyResources(this.buttonMoveEnd, "buttonMoveEnd");
            this.buttonMoveEnd.Name = "buttonMoveEnd";
            this.buttonMoveEnd.Click += new System.EventHandler(this.ButtonMoveEnd_Click);
            // 
            // tabPageExport
            // 
            this.tabPageExport.Controls.Add(this.exportControl);
            resources.ApplyResources(this.tabPageExport, "tabPageExport");
            this.tabPageExport.Name = "tabPageExport";
            this.tabPageExport.UseVisualStyleBackColor = true;
            // 
            // exportControl
            // 
            resources.ApplyResources(this.exportControl, "exportControl");
            this.exportControl.Name = "exportControl";
            this.exportControl.OutputPath = "";
            this.exportControl.Printer = null;
            this.exportControl.Settings = null;
            this.exportControl.ShowFileTypeOption = false;
            this.exportControl.ShowLayout = false;
            this.exportControl.TemplateSourceFolder = null;
            // 
            // PlotView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.toolStripMigrationWarning);
            this.Name = "PlotView";
            this.Load += new System.EventHandler(this.PlotView_Load);
            this.Resize += new System.EventHandler(this.PlotView_Resize);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripMigrationWarning.ResumeLayout(false);
            this.toolStripMigrationWarning.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.splitContainerPlots.Panel1.ResumeLayout(false);
            this.splitContainerPlots.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPlots)).EndInit();
            this.splitContainerPlots.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageContents.ResumeLayout(false);
            this.panelTableOfContents.ResumeLayout(false);
            this.panelTableOfContents.PerformLayout();
            this.toolStripContents.ResumeLayout(false);
            this.toolStripContents.PerformLayout();
            this.tabPageExport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DoubleBufferedPanel canvas;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSplitButton buttonNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonAddRow;
        private System.Windows.Forms.ToolStripButton buttonRemoveRow;
        private System.Windows.Forms.ToolStripButton buttonAddColumn;
        private System.Windows.Forms.ToolStripButton buttonRemoveColumn;
        private System.Windows.Forms.ToolStripButton buttonRemovePlot;
        private System.Windows.Forms.ToolStripButton buttonSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton buttonFirstPage;
        private System.Windows.Forms.ToolStripButton buttonPrevious;
        private System.Windows.Forms.ToolStripLabel labelPage;
        private System.Windows.Forms.ToolStripButton buttonNext;
        private System.Windows.Forms.ToolStripButton buttonLastPage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonSave;
        private System.Windows.Forms.ToolStripButton buttonClone;
        private System.Windows.Forms.ToolStripButton buttonRename;
        private Common.Controls.ProblemsPanel problemsPanel;
        private System.Windows.Forms.ToolStrip toolStripMigrationWarning;
        private System.Windows.Forms.ToolStripLabel toolStripLabelWarning;
        private System.Windows.Forms.ToolStripButton toolStripButtonYes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonNo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton buttonProjectSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton buttonRefresh;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainerPlots;
        private System.Windows.Forms.ToolStrip toolStripContents;
        private System.Windows.Forms.ToolStripButton buttonMoveFirst;
        private System.Windows.Forms.ToolStripButton buttonMoveForward;
        private System.Windows.Forms.ToolStripButton buttonMoveBack;
        private System.Windows.Forms.ToolStripButton buttonMoveEnd;
        private System.Windows.Forms.TreeView treeViewContents;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton buttonTableOfContents;
        private System.Windows.Forms.Panel panelTableOfContents;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton buttonExport;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageContents;
        private System.Windows.Forms.TabPage tabPageExport;
        private ExportControl exportControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripDropDownButton toolStripPointClickAction;
        private System.Windows.Forms.ToolStripMenuItem noneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectSampleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toggleLabelToolStripMenuItem;
    }
}
