namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    partial class ChartSettingsControl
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
            if(disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartSettingsControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewPages = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripPages = new System.Windows.Forms.ToolStrip();
            this.buttonAddChart = new System.Windows.Forms.ToolStripButton();
            this.buttonAddFolder = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.buttonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.buttonRenameFolder = new System.Windows.Forms.ToolStripButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelChartDetails = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.listBoxSeries = new System.Windows.Forms.ListBox();
            this.toolStripSeries = new System.Windows.Forms.ToolStrip();
            this.buttonAddSeries = new System.Windows.Forms.ToolStripButton();
            this.buttonAddTrendLine = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteSeries = new System.Windows.Forms.ToolStripButton();
            this.panelAxes = new System.Windows.Forms.Panel();
            this.textBoxYAxis = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxXAxis = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxXAxis = new System.Windows.Forms.ComboBox();
            this.panelQuery = new System.Windows.Forms.Panel();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxChartType = new System.Windows.Forms.ComboBox();
            this.panelSelectedQuery = new System.Windows.Forms.Panel();
            this.buttonSelectQuery = new System.Windows.Forms.Button();
            this.labelQueryName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripPages.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelChartDetails.SuspendLayout();
            this.toolStripSeries.SuspendLayout();
            this.panelAxes.SuspendLayout();
            this.panelQuery.SuspendLayout();
            this.panelSelectedQuery.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewPages);
            this.splitContainer1.Panel1.Controls.Add(this.toolStripPages);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelMain);
            // 
            // treeViewPages
            // 
            this.treeViewPages.AllowDrop = true;
            resources.ApplyResources(this.treeViewPages, "treeViewPages");
            this.treeViewPages.HideSelection = false;
            this.treeViewPages.ImageList = this.imageList;
            this.treeViewPages.Name = "treeViewPages";
            this.treeViewPages.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.TreeViewPages_ItemDrag);
            this.treeViewPages.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewPages_AfterSelect);
            this.treeViewPages.DragDrop += new System.Windows.Forms.DragEventHandler(this.TreeViewPages_DragDrop);
            this.treeViewPages.DragEnter += new System.Windows.Forms.DragEventHandler(this.TreeViewPages_DragEnter);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "chart_dot.png");
            this.imageList.Images.SetKeyName(2, "chart_line.png");
            this.imageList.Images.SetKeyName(3, "chart_column.png");
            this.imageList.Images.SetKeyName(4, "chart_pie.png");
            // 
            // toolStripPages
            // 
            this.toolStripPages.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddChart,
            this.buttonAddFolder,
            this.buttonDeleteChart,
            this.toolStripSeparator1,
            this.buttonMoveUp,
            this.buttonMoveDown,
            this.buttonRenameFolder});
            resources.ApplyResources(this.toolStripPages, "toolStripPages");
            this.toolStripPages.Name = "toolStripPages";
            // 
            // buttonAddChart
            // 
            this.buttonAddChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddChart.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddChart, "buttonAddChart");
            this.buttonAddChart.Name = "buttonAddChart";
            this.buttonAddChart.Click += new System.EventHandler(this.ButtonAddChart_Click);
            // 
            // buttonAddFolder
            // 
            this.buttonAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddFolder.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.folder_add_16;
            resources.ApplyResources(this.buttonAddFolder, "buttonAddFolder");
            this.buttonAddFolder.Name = "buttonAddFolder";
            this.buttonAddFolder.Click += new System.EventHandler(this.ButtonAddFolder_Click);
            // 
            // buttonDeleteChart
            // 
            this.buttonDeleteChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteChart.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteChart, "buttonDeleteChart");
            this.buttonDeleteChart.Name = "buttonDeleteChart";
            this.buttonDeleteChart.Click += new System.EventHandler(this.ButtonDeleteChart_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveUp.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.navigate_up_16;
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveDown.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.navigate_down_16;
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
            // 
            // buttonRenameFolder
            // 
            this.buttonRenameFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRenameFolder.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.folder_edit_16;
            resources.ApplyResources(this.buttonRenameFolder, "buttonRenameFolder");
            this.buttonRenameFolder.Name = "buttonRenameFolder";
            this.buttonRenameFolder.Click += new System.EventHandler(this.ButtonRenameFolder_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelChartDetails);
            this.panelMain.Controls.Add(this.panelAxes);
            this.panelMain.Controls.Add(this.panelQuery);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // panelChartDetails
            // 
            this.panelChartDetails.Controls.Add(this.propertyGrid);
            this.panelChartDetails.Controls.Add(this.splitter1);
            this.panelChartDetails.Controls.Add(this.listBoxSeries);
            this.panelChartDetails.Controls.Add(this.toolStripSeries);
            resources.ApplyResources(this.panelChartDetails, "panelChartDetails");
            this.panelChartDetails.Name = "panelChartDetails";
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // listBoxSeries
            // 
            resources.ApplyResources(this.listBoxSeries, "listBoxSeries");
            this.listBoxSeries.FormattingEnabled = true;
            this.listBoxSeries.Name = "listBoxSeries";
            this.listBoxSeries.SelectedIndexChanged += new System.EventHandler(this.ListBoxSeries_SelectedIndexChanged);
            // 
            // toolStripSeries
            // 
            this.toolStripSeries.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSeries.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddSeries,
            this.buttonAddTrendLine,
            this.buttonDeleteSeries});
            resources.ApplyResources(this.toolStripSeries, "toolStripSeries");
            this.toolStripSeries.Name = "toolStripSeries";
            // 
            // buttonAddSeries
            // 
            this.buttonAddSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddSeries.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddSeries, "buttonAddSeries");
            this.buttonAddSeries.Name = "buttonAddSeries";
            this.buttonAddSeries.Click += new System.EventHandler(this.ButtonAddSeries_Click);
            // 
            // buttonAddTrendLine
            // 
            this.buttonAddTrendLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddTrendLine.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.chart_line_16;
            resources.ApplyResources(this.buttonAddTrendLine, "buttonAddTrendLine");
            this.buttonAddTrendLine.Name = "buttonAddTrendLine";
            this.buttonAddTrendLine.Click += new System.EventHandler(this.ButtonAddTrendLine_Click);
            // 
            // buttonDeleteSeries
            // 
            this.buttonDeleteSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteSeries.Image = global::GALMETRA.DataManagement.QueryBuilder.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteSeries, "buttonDeleteSeries");
            this.buttonDeleteSeries.Name = "buttonDeleteSeries";
            this.buttonDeleteSeries.Click += new System.EventHandler(this.ButtonDeleteSeries_Click);
            // 
            // panelAxes
            // 
            this.panelAxes.Controls.Add(this.textBoxYAxis);
            this.panelAxes.Controls.Add(this.label6);
            this.panelAxes.Controls.Add(this.textBoxXAxis);
            this.panelAxes.Controls.Add(this.label4);
            this.panelAxes.Controls.Add(this.label3);
            this.panelAxes.Controls.Add(this.comboBoxXAxis);
            resources.ApplyResources(this.panelAxes, "panelAxes");
            this.panelAxes.Name = "panelAxes";
            // 
            // textBoxYAxis
            // 
            resources.ApplyResources(this.textBoxYAxis, "textBoxYAxis");
            this.textBoxYAxis.Name = "textBoxYAxis";
            this.textBoxYAxis.TextChanged += new System.EventHandler(this.TextBoxYAxis_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxXAxis
            // 
            resources.ApplyResources(this.textBoxXAxis, "textBoxXAxis");
            this.textBoxXAxis.Name = "textBoxXAxis";
            this.textBoxXAxis.TextChanged += new System.EventHandler(this.TextBoxXAxis_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxXAxis
            // 
            this.comboBoxXAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXAxis.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxXAxis, "comboBoxXAxis");
            this.comboBoxXAxis.Name = "comboBoxXAxis";
            this.comboBoxXAxis.SelectedIndexChanged += new System.EventHandler(this.ComboBoxXAxis_SelectedIndexChanged);
            // 
            // panelQuery
            // 
            this.panelQuery.Controls.Add(this.textBoxTitle);
            this.panelQuery.Controls.Add(this.label2);
            this.panelQuery.Controls.Add(this.label5);
            this.panelQuery.Controls.Add(this.comboBoxChartType);
            this.panelQuery.Controls.Add(this.panelSelectedQuery);
            this.panelQuery.Controls.Add(this.label1);
            resources.ApplyResources(this.panelQuery, "panelQuery");
            this.panelQuery.Name = "panelQuery";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.TextChanged += new System.EventHandler(this.TextBoxTitle_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // comboBoxChartType
            // 
            this.comboBoxChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartType.DropDownWidth = 200;
            this.comboBoxChartType.FormattingEnabled = true;
            this.comboBoxChartType.Items.AddRange(new object[] {
            resources.GetString("comboBoxChartType.Items"),
            resources.GetString("comboBoxChartType.Items1"),
            resources.GetString("comboBoxChartType.Items2"),
            resources.GetString("comboBoxChartType.Items3")});
            resources.ApplyResources(this.comboBoxChartType, "comboBoxChartType");
            this.comboBoxChartType.Name = "comboBoxChartType";
            this.comboBoxChartType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChartType_SelectedIndexChanged);
            // 
            // panelSelectedQuery
            // 
            this.panelSelectedQuery.Controls.Add(this.buttonSelectQuery);
            this.panelSelectedQuery.Controls.Add(this.labelQueryName);
            resources.ApplyResources(this.panelSelectedQuery, "panelSelectedQuery");
            this.panelSelectedQuery.Name = "panelSelectedQuery";
            // 
            // buttonSelectQuery
            // 
            resources.ApplyResources(this.buttonSelectQuery, "buttonSelectQuery");
            this.buttonSelectQuery.Name = "buttonSelectQuery";
            this.buttonSelectQuery.UseVisualStyleBackColor = true;
            this.buttonSelectQuery.Click += new System.EventHandler(this.ButtonSelectQuery_Click);
            // 
            // labelQueryName
            // 
            resources.ApplyResources(this.labelQueryName, "labelQueryName");
            this.labelQueryName.Name = "labelQueryName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ChartSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ChartSettingsControl";
            this.Load += new System.EventHandler(this.ChartSettingsControl_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStripPages.ResumeLayout(false);
            this.toolStripPages.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelChartDetails.ResumeLayout(false);
            this.panelChartDetails.PerformLayout();
            this.toolStripSeries.ResumeLayout(false);
            this.toolStripSeries.PerformLayout();
            this.panelAxes.ResumeLayout(false);
            this.panelAxes.PerformLayout();
            this.panelQuery.ResumeLayout(false);
            this.panelQuery.PerformLayout();
            this.panelSelectedQuery.ResumeLayout(false);
            this.panelSelectedQuery.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStripPages;
        private System.Windows.Forms.ToolStripButton buttonAddChart;
        private System.Windows.Forms.TreeView treeViewPages;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ComboBox comboBoxChartType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton buttonAddFolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxXAxis;
        private System.Windows.Forms.ToolStripButton buttonDeleteChart;
        private System.Windows.Forms.Panel panelChartDetails;
        private System.Windows.Forms.Panel panelQuery;
        private System.Windows.Forms.Panel panelSelectedQuery;
        private System.Windows.Forms.Button buttonSelectQuery;
        private System.Windows.Forms.Label labelQueryName;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelAxes;
        private System.Windows.Forms.ListBox listBoxSeries;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ToolStrip toolStripSeries;
        private System.Windows.Forms.ToolStripButton buttonAddSeries;
        private System.Windows.Forms.ToolStripButton buttonDeleteSeries;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxXAxis;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxYAxis;
        private System.Windows.Forms.ToolStripButton buttonAddTrendLine;
        private System.Windows.Forms.ToolStripButton buttonRenameFolder;
        private System.Windows.Forms.ToolStripButton buttonMoveUp;
        private System.Windows.Forms.ToolStripButton buttonMoveDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
