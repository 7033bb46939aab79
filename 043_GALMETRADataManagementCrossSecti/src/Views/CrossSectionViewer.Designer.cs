namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    partial class CrossSectionViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrossSectionViewer));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.buttonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGenerate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStations = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonShowLines = new System.Windows.Forms.ToolStripButton();
            this.buttonShowStations = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonPickMode = new System.Windows.Forms.ToolStripButton();
            this.buttonInsertNode = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteNode = new System.Windows.Forms.ToolStripButton();
            this.buttonAddEdge = new System.Windows.Forms.ToolStripButton();
            this.buttonMergePolygons = new System.Windows.Forms.ToolStripButton();
            this.buttonAddPolygon = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonPan = new System.Windows.Forms.ToolStripButton();
            this.buttonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.buttonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.buttonZoomTo = new System.Windows.Forms.ToolStripButton();
            this.buttonResetZoom = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.upDownExaggeration = new GALMETRA.DataManagement.Core.Controls.UserControls.ToolStripUpDown();
            this.buttonAutoScale = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.comboBoxInterpretation = new System.Windows.Forms.ToolStripComboBox();
            this.buttonEditInterpretation = new System.Windows.Forms.ToolStripButton();
            this.buttonCopyInterpretation = new System.Windows.Forms.ToolStripButton();
            this.buttonNewInterpretation = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteInterpretation = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonExportToImage = new System.Windows.Forms.ToolStripButton();
            this.buttonPrintToPowerPoint = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLocation = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.crossSectionPanel = new GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionPanel();
            this.problemsPanel = new GALMETRA.Common.Controls.ProblemsPanel();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.toolStripSettings = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.buttonStationSettings = new System.Windows.Forms.ToolStripButton();
            this.buttonIntersectionSettings = new System.Windows.Forms.ToolStripButton();
            this.buttonGridSettings = new System.Windows.Forms.ToolStripButton();
            this.buttonAxesSettings = new System.Windows.Forms.ToolStripButton();
            this.splitterEditor = new System.Windows.Forms.Splitter();
            this.panelTopology = new System.Windows.Forms.Panel();
            this.topologyPanel = new GALMETRA.DataManagement.CrossSectionViewer.Views.TopologyPanel();
            this.labelTopology = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.buttonClearInterpretation = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelEditor.SuspendLayout();
            this.toolStripSettings.SuspendLayout();
            this.panelTopology.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSave,
            this.toolStripButtonSaveAs,
            this.buttonRename,
            this.toolStripSeparator2,
            this.buttonRefresh,
            this.buttonClearInterpretation,
            this.toolStripButtonGenerate,
            this.toolStripButtonStations,
            this.toolStripSeparator1,
            this.buttonShowLines,
            this.buttonShowStations,
            this.toolStripSeparator3,
            this.buttonPickMode,
            this.buttonInsertNode,
            this.buttonDeleteNode,
            this.buttonAddEdge,
            this.buttonMergePolygons,
            this.buttonAddPolygon,
            this.toolStripSeparator7,
            this.buttonPan,
            this.buttonZoomIn,
            this.buttonZoomOut,
            this.buttonZoomTo,
            this.buttonResetZoom,
            this.toolStripLabel2,
            this.upDownExaggeration,
            this.buttonAutoScale,
            this.toolStripSeparator4,
            this.toolStripLabel1,
            this.comboBoxInterpretation,
            this.buttonEditInterpretation,
            this.buttonCopyInterpretation,
            this.buttonNewInterpretation,
            this.buttonDeleteInterpretation,
            this.toolStripSeparator5,
            this.buttonExportToImage,
            this.buttonPrintToPowerPoint});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1071, 26);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.floppy_disk;
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSave_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.floppy_disks;
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonSaveAs.Text = "Save as...";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.ButtonSaveAs_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRename.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pencil;
            this.buttonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(23, 23);
            this.buttonRename.Text = "Rename";
            this.buttonRename.Click += new System.EventHandler(this.ButtonRename_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 26);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefresh.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.refresh_16;
            this.buttonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(23, 23);
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // toolStripButtonGenerate
            // 
            this.toolStripButtonGenerate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGenerate.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.gears;
            this.toolStripButtonGenerate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGenerate.Name = "toolStripButtonGenerate";
            this.toolStripButtonGenerate.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonGenerate.Text = "Auto-generate";
            this.toolStripButtonGenerate.Click += new System.EventHandler(this.ToolStripButtonGenerate_Click);
            // 
            // toolStripButtonStations
            // 
            this.toolStripButtonStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStations.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pin_blue;
            this.toolStripButtonStations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStations.Name = "toolStripButtonStations";
            this.toolStripButtonStations.Size = new System.Drawing.Size(23, 23);
            this.toolStripButtonStations.Text = "Select stations";
            this.toolStripButtonStations.Click += new System.EventHandler(this.ToolStripButtonStations_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
            // 
            // buttonShowLines
            // 
            this.buttonShowLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonShowLines.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.line_visible;
            this.buttonShowLines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonShowLines.Name = "buttonShowLines";
            this.buttonShowLines.Size = new System.Drawing.Size(23, 23);
            this.buttonShowLines.Text = "Show lines";
            this.buttonShowLines.Click += new System.EventHandler(this.ButtonShowLines_Click);
            // 
            // buttonShowStations
            // 
            this.buttonShowStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonShowStations.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pin_blue_visible;
            this.buttonShowStations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonShowStations.Name = "buttonShowStations";
            this.buttonShowStations.Size = new System.Drawing.Size(23, 23);
            this.buttonShowStations.Text = "Show wells";
            this.buttonShowStations.Click += new System.EventHandler(this.ButtonShowWells_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 26);
            // 
            // buttonPickMode
            // 
            this.buttonPickMode.CheckOnClick = true;
            this.buttonPickMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPickMode.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.hand_point3;
            this.buttonPickMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonPickMode.Name = "buttonPickMode";
            this.buttonPickMode.Size = new System.Drawing.Size(23, 23);
            this.buttonPickMode.Text = "Pick mode (P)";
            this.buttonPickMode.Click += new System.EventHandler(this.ButtonPickMode_Click);
            // 
            // buttonInsertNode
            // 
            this.buttonInsertNode.CheckOnClick = true;
            this.buttonInsertNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonInsertNode.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.bullet_ball_add;
            this.buttonInsertNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonInsertNode.Name = "buttonInsertNode";
            this.buttonInsertNode.Size = new System.Drawing.Size(23, 23);
            this.buttonInsertNode.Text = "Add points (I)";
            this.buttonInsertNode.Click += new System.EventHandler(this.ButtonInsertNode_Click);
            // 
            // buttonDeleteNode
            // 
            this.buttonDeleteNode.CheckOnClick = true;
            this.buttonDeleteNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteNode.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.bullet_ball_delete;
            this.buttonDeleteNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDeleteNode.Name = "buttonDeleteNode";
            this.buttonDeleteNode.Size = new System.Drawing.Size(23, 23);
            this.buttonDeleteNode.Text = "Delete points";
            this.buttonDeleteNode.Click += new System.EventHandler(this.ButtonDeleteNode_Click);
            // 
            // buttonAddEdge
            // 
            this.buttonAddEdge.CheckOnClick = true;
            this.buttonAddEdge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddEdge.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.graph_edge_directed;
            this.buttonAddEdge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAddEdge.Name = "buttonAddEdge";
            this.buttonAddEdge.Size = new System.Drawing.Size(23, 23);
            this.buttonAddEdge.Text = "Connect points";
            this.buttonAddEdge.Click += new System.EventHandler(this.ButtonAddEdge_Click);
            // 
            // buttonMergePolygons
            // 
            this.buttonMergePolygons.CheckOnClick = true;
            this.buttonMergePolygons.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMergePolygons.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.shape_pentagon_split;
            this.buttonMergePolygons.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonMergePolygons.Name = "buttonMergePolygons";
            this.buttonMergePolygons.Size = new System.Drawing.Size(23, 23);
            this.buttonMergePolygons.Text = "Merge polygons";
            this.buttonMergePolygons.Click += new System.EventHandler(this.ButtonMergePolygons_Click);
            // 
            // buttonAddPolygon
            // 
            this.buttonAddPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddPolygon.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.polygon_add;
            this.buttonAddPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAddPolygon.Name = "buttonAddPolygon";
            this.buttonAddPolygon.Size = new System.Drawing.Size(23, 23);
            this.buttonAddPolygon.Text = "Add a polygon";
            this.buttonAddPolygon.Visible = false;
            this.buttonAddPolygon.Click += new System.EventHandler(this.ButtonAddPolygon_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 26);
            // 
            // buttonPan
            // 
            this.buttonPan.CheckOnClick = true;
            this.buttonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPan.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.hand_grab2;
            this.buttonPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonPan.Name = "buttonPan";
            this.buttonPan.Size = new System.Drawing.Size(23, 23);
            this.buttonPan.Text = "Pan (Arrow keys)";
            this.buttonPan.Click += new System.EventHandler(this.ButtonPan_Click);
            // 
            // buttonZoomIn
            // 
            this.buttonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonZoomIn.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.zoom_in;
            this.buttonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonZoomIn.Name = "buttonZoomIn";
            this.buttonZoomIn.Size = new System.Drawing.Size(23, 23);
            this.buttonZoomIn.Text = "Zoom in (+)";
            this.buttonZoomIn.Click += new System.EventHandler(this.ButtonZoomIn_Click);
            // 
            // buttonZoomOut
            // 
            this.buttonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonZoomOut.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.zoom_out;
            this.buttonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonZoomOut.Name = "buttonZoomOut";
            this.buttonZoomOut.Size = new System.Drawing.Size(23, 23);
            this.buttonZoomOut.Text = "Zoom out (-)";
            this.buttonZoomOut.Click += new System.EventHandler(this.ButtonZoomOut_Click);
            // 
            // buttonZoomTo
            // 
            this.buttonZoomTo.CheckOnClick = true;
            this.buttonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonZoomTo.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.selection_view;
            this.buttonZoomTo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonZoomTo.Name = "buttonZoomTo";
            this.buttonZoomTo.Size = new System.Drawing.Size(23, 23);
            this.buttonZoomTo.Text = "Zoom to selected area";
            this.buttonZoomTo.Click += new System.EventHandler(this.ButtonZoomTo_Click);
            // 
            // buttonResetZoom
            // 
            this.buttonResetZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonResetZoom.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.house;
            this.buttonResetZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonResetZoom.Name = "buttonResetZoom";
            this.buttonResetZoom.Size = new System.Drawing.Size(23, 23);
            this.buttonResetZoom.Text = "Zoom to full extent (Home)";
            this.buttonResetZoom.Click += new System.EventHandler(this.ButtonResetZoom_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(76, 23);
            this.toolStripLabel2.Text = "Exaggeration";
            // 
            // upDownExaggeration
            // 
            this.upDownExaggeration.AutoSize = false;
            this.upDownExaggeration.DecimalPlaces = 1;
            this.upDownExaggeration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownExaggeration.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.upDownExaggeration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.upDownExaggeration.Name = "upDownExaggeration";
            this.upDownExaggeration.Size = new System.Drawing.Size(50, 23);
            this.upDownExaggeration.Text = "1.0";
            this.upDownExaggeration.ToolTipText = "Vertical exaggeration";
            this.upDownExaggeration.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.upDownExaggeration.ValueChanged += new System.EventHandler<System.EventArgs>(this.UpDownExaggeration_ValueChanged);
            // 
            // buttonAutoScale
            // 
            this.buttonAutoScale.Checked = true;
            this.buttonAutoScale.CheckOnClick = true;
            this.buttonAutoScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonAutoScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAutoScale.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.fit_to_size;
            this.buttonAutoScale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAutoScale.Name = "buttonAutoScale";
            this.buttonAutoScale.Size = new System.Drawing.Size(23, 23);
            this.buttonAutoScale.Text = "Fit-to-screen";
            this.buttonAutoScale.CheckedChanged += new System.EventHandler(this.ButtonAutoScale_CheckedChanged);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 26);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(79, 23);
            this.toolStripLabel1.Text = "Interpretation";
            // 
            // comboBoxInterpretation
            // 
            this.comboBoxInterpretation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterpretation.Name = "comboBoxInterpretation";
            this.comboBoxInterpretation.Size = new System.Drawing.Size(121, 26);
            this.comboBoxInterpretation.SelectedIndexChanged += new System.EventHandler(this.ComboBoxInterpretation_SelectedIndexChanged);
            // 
            // buttonEditInterpretation
            // 
            this.buttonEditInterpretation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonEditInterpretation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.edit;
            this.buttonEditInterpretation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonEditInterpretation.Name = "buttonEditInterpretation";
            this.buttonEditInterpretation.Size = new System.Drawing.Size(23, 23);
            this.buttonEditInterpretation.Text = "Edit interpretation";
            this.buttonEditInterpretation.Click += new System.EventHandler(this.ButtonEditInterpretation_Click);
            // 
            // buttonCopyInterpretation
            // 
            this.buttonCopyInterpretation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCopyInterpretation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.copy;
            this.buttonCopyInterpretation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonCopyInterpretation.Name = "buttonCopyInterpretation";
            this.buttonCopyInterpretation.Size = new System.Drawing.Size(23, 23);
            this.buttonCopyInterpretation.Text = "Clone interpretation";
            this.buttonCopyInterpretation.Click += new System.EventHandler(this.ButtonCopyInterpretation_Click);
            // 
            // buttonNewInterpretation
            // 
            this.buttonNewInterpretation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNewInterpretation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.add;
            this.buttonNewInterpretation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonNewInterpretation.Name = "buttonNewInterpretation";
            this.buttonNewInterpretation.Size = new System.Drawing.Size(23, 23);
            this.buttonNewInterpretation.Text = "New interpretation";
            this.buttonNewInterpretation.Click += new System.EventHandler(this.ButtonNewInterpretation_Click);
            // 
            // buttonDeleteInterpretation
            // 
            this.buttonDeleteInterpretation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteInterpretation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.delete;
            this.buttonDeleteInterpretation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDeleteInterpretation.Name = "buttonDeleteInterpretation";
            this.buttonDeleteInterpretation.Size = new System.Drawing.Size(23, 23);
            this.buttonDeleteInterpretation.Text = "Delete interpretation";
            this.buttonDeleteInterpretation.Click += new System.EventHandler(this.ButtonDeleteInterpretation_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 26);
            // 
            // buttonExportToImage
            // 
            this.buttonExportToImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExportToImage.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.photo_landscape;
            this.buttonExportToImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonExportToImage.Name = "buttonExportToImage";
            this.buttonExportToImage.Size = new System.Drawing.Size(23, 23);
            this.buttonExportToImage.Text = "Export to image...";
            this.buttonExportToImage.Click += new System.EventHandler(this.ButtonExportToImage_Click);
            // 
            // buttonPrintToPowerPoint
            // 
            this.buttonPrintToPowerPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPrintToPowerPoint.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.export_powerpoint;
            this.buttonPrintToPowerPoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonPrintToPowerPoint.Name = "buttonPrintToPowerPoint";
            this.buttonPrintToPowerPoint.Size = new System.Drawing.Size(23, 23);
            this.buttonPrintToPowerPoint.Text = "Print to Power Point";
            this.buttonPrintToPowerPoint.Click += new System.EventHandler(this.ButtonPrintToPowerPoint_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabelLocation});
            this.statusStrip.Location = new System.Drawing.Point(0, 440);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(829, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(227, 17);
            this.toolStripStatusLabel.Text = "(Distance accross cross section, elevation)";
            // 
            // toolStripStatusLabelLocation
            // 
            this.toolStripStatusLabelLocation.Name = "toolStripStatusLabelLocation";
            this.toolStripStatusLabelLocation.Size = new System.Drawing.Size(89, 17);
            this.toolStripStatusLabelLocation.Text = "mouseLocation";
            this.toolStripStatusLabelLocation.Visible = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(242, 26);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.crossSectionPanel);
            this.splitContainer.Panel1.Controls.Add(this.statusStrip);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.problemsPanel);
            this.splitContainer.Size = new System.Drawing.Size(829, 738);
            this.splitContainer.SplitterDistance = 462;
            this.splitContainer.TabIndex = 3;
            // 
            // crossSectionPanel
            // 
            this.crossSectionPanel.ActiveStationId = -1;
            this.crossSectionPanel.AutoScale = true;
            this.crossSectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crossSectionPanel.Location = new System.Drawing.Point(0, 0);
            this.crossSectionPanel.Name = "crossSectionPanel";
            this.crossSectionPanel.ParentViewer = null;
            this.crossSectionPanel.ShowIntersections = true;
            this.crossSectionPanel.ShowLines = true;
            this.crossSectionPanel.ShowWells = true;
            this.crossSectionPanel.Size = new System.Drawing.Size(829, 440);
            this.crossSectionPanel.SourceData = null;
            this.crossSectionPanel.TabIndex = 1;
            this.crossSectionPanel.VerticalExaggeration = 0.4806409F;
            this.crossSectionPanel.Zoom = 1F;
            this.crossSectionPanel.NodeSelected += new GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionPanel.NodeSelectedHandler(this.CrossSectionPanel_NodeSelected);
            this.crossSectionPanel.EdgeSelected += new GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionPanel.EdgeSelectedHandler(this.CrossSectionPanel_EdgeSelected);
            this.crossSectionPanel.PolygonSelected += new GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionPanel.PolygonSelectedHandler(this.CrossSectionPanel_PolygonSelected);
            this.crossSectionPanel.Resize += new System.EventHandler(this.CrossSectionPanel_Resize);
            // 
            // problemsPanel
            // 
            this.problemsPanel.AddToTheTop = true;
            this.problemsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.problemsPanel.Location = new System.Drawing.Point(0, 0);
            this.problemsPanel.Name = "problemsPanel";
            this.problemsPanel.Size = new System.Drawing.Size(829, 272);
            this.problemsPanel.TabIndex = 1;
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.toolStripSettings);
            this.panelEditor.Controls.Add(this.splitterEditor);
            this.panelEditor.Controls.Add(this.panelTopology);
            this.panelEditor.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEditor.Location = new System.Drawing.Point(0, 26);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Padding = new System.Windows.Forms.Padding(5);
            this.panelEditor.Size = new System.Drawing.Size(239, 738);
            this.panelEditor.TabIndex = 4;
            // 
            // toolStripSettings
            // 
            this.toolStripSettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.buttonStationSettings,
            this.buttonIntersectionSettings,
            this.buttonGridSettings,
            this.buttonAxesSettings});
            this.toolStripSettings.Location = new System.Drawing.Point(5, 108);
            this.toolStripSettings.Name = "toolStripSettings";
            this.toolStripSettings.Size = new System.Drawing.Size(229, 25);
            this.toolStripSettings.TabIndex = 7;
            this.toolStripSettings.Text = "toolStrip1";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(49, 22);
            this.toolStripLabel3.Text = "Settings";
            // 
            // buttonStationSettings
            // 
            this.buttonStationSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonStationSettings.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.pin_blue;
            this.buttonStationSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonStationSettings.Name = "buttonStationSettings";
            this.buttonStationSettings.Size = new System.Drawing.Size(23, 22);
            this.buttonStationSettings.Text = "Station settings";
            this.buttonStationSettings.Click += new System.EventHandler(this.ButtonStationSettings_Click);
            // 
            // buttonIntersectionSettings
            // 
            this.buttonIntersectionSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonIntersectionSettings.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.graph_intersection;
            this.buttonIntersectionSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonIntersectionSettings.Name = "buttonIntersectionSettings";
            this.buttonIntersectionSettings.Size = new System.Drawing.Size(23, 22);
            this.buttonIntersectionSettings.Text = "Show intersection settings";
            this.buttonIntersectionSettings.Click += new System.EventHandler(this.ButtonIntersectionSettings_Click);
            // 
            // buttonGridSettings
            // 
            this.buttonGridSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGridSettings.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.layout;
            this.buttonGridSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonGridSettings.Name = "buttonGridSettings";
            this.buttonGridSettings.Size = new System.Drawing.Size(23, 22);
            this.buttonGridSettings.Text = "Grid and snapping";
            this.buttonGridSettings.Click += new System.EventHandler(this.ButtonGridSettings_Click);
            // 
            // buttonAxesSettings
            // 
            this.buttonAxesSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAxesSettings.Image = ((System.Drawing.Image)(resources.GetObject("buttonAxesSettings.Image")));
            this.buttonAxesSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAxesSettings.Name = "buttonAxesSettings";
            this.buttonAxesSettings.Size = new System.Drawing.Size(23, 22);
            this.buttonAxesSettings.Text = "toolStripButton1";
            this.buttonAxesSettings.ToolTipText = "Axes";
            this.buttonAxesSettings.Click += new System.EventHandler(this.ButtonAxesSettings_Click);
            // 
            // splitterEditor
            // 
            this.splitterEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterEditor.Location = new System.Drawing.Point(5, 105);
            this.splitterEditor.Name = "splitterEditor";
            this.splitterEditor.Size = new System.Drawing.Size(229, 3);
            this.splitterEditor.TabIndex = 8;
            this.splitterEditor.TabStop = false;
            // 
            // panelTopology
            // 
            this.panelTopology.Controls.Add(this.topologyPanel);
            this.panelTopology.Controls.Add(this.labelTopology);
            this.panelTopology.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopology.Location = new System.Drawing.Point(5, 5);
            this.panelTopology.Name = "panelTopology";
            this.panelTopology.Size = new System.Drawing.Size(229, 100);
            this.panelTopology.TabIndex = 6;
            // 
            // topologyPanel
            // 
            this.topologyPanel.Data = null;
            this.topologyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.topologyPanel.Location = new System.Drawing.Point(0, 16);
            this.topologyPanel.Name = "topologyPanel";
            this.topologyPanel.Size = new System.Drawing.Size(229, 84);
            this.topologyPanel.TabIndex = 4;
            this.topologyPanel.StationSelected += new GALMETRA.DataManagement.CrossSectionViewer.Views.TopologyPanel.StationSelectedHandler(this.TopologyPanel_StationSelected);
            // 
            // labelTopology
            // 
            this.labelTopology.AutoSize = true;
            this.labelTopology.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTopology.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTopology.Location = new System.Drawing.Point(0, 0);
            this.labelTopology.Name = "labelTopology";
            this.labelTopology.Size = new System.Drawing.Size(75, 16);
            this.labelTopology.TabIndex = 0;
            this.labelTopology.Text = "Topology";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(239, 26);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 738);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Bitmap|*.bmp|Metafile|*.emf";
            // 
            // buttonClearInterpretation
            // 
            this.buttonClearInterpretation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonClearInterpretation.Image = global::GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources.document_new;
            this.buttonClearInterpretation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClearInterpretation.Name = "buttonClearInterpretation";
            this.buttonClearInterpretation.Size = new System.Drawing.Size(23, 23);
            this.buttonClearInterpretation.Text = "Clear interpretation";
            this.buttonClearInterpretation.Click += new System.EventHandler(this.ButtonClearInterpretation_Click);
            // 
            // CrossSectionViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelEditor);
            this.Controls.Add(this.toolStrip);
            this.Name = "CrossSectionViewer";
            this.Size = new System.Drawing.Size(1071, 764);
            this.Load += new System.EventHandler(this.CrossSectionViewer_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            this.toolStripSettings.ResumeLayout(false);
            this.toolStripSettings.PerformLayout();
            this.panelTopology.ResumeLayout(false);
            this.panelTopology.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private CrossSectionPanel crossSectionPanel;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonExportToImage;
        private System.Windows.Forms.ToolStripButton toolStripButtonGenerate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonStations;
        private System.Windows.Forms.ToolStripButton buttonShowLines;
        private System.Windows.Forms.ToolStripButton buttonShowStations;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLocation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonDeleteNode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox comboBoxInterpretation;
        private System.Windows.Forms.ToolStripButton buttonNewInterpretation;
        private System.Windows.Forms.ToolStripButton buttonDeleteInterpretation;
        private System.Windows.Forms.SplitContainer splitContainer;
        private GALMETRA.Common.Controls.ProblemsPanel problemsPanel;
        private System.Windows.Forms.Panel panelEditor;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Label labelTopology;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripButton buttonAddPolygon;
        private System.Windows.Forms.ToolStripButton buttonEditInterpretation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton buttonRename;
        private TopologyPanel topologyPanel;
        private System.Windows.Forms.ToolStripButton buttonPrintToPowerPoint;
        private System.Windows.Forms.ToolStripButton buttonPickMode;
        private System.Windows.Forms.ToolStripButton buttonInsertNode;
        private System.Windows.Forms.ToolStripButton buttonAddEdge;
        private System.Windows.Forms.ToolStripButton buttonMergePolygons;
        private System.Windows.Forms.ToolStripButton buttonRefresh;
        private System.Windows.Forms.ToolStripButton buttonCopyInterpretation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton buttonPan;
        private System.Windows.Forms.ToolStripButton buttonZoomIn;
        private System.Windows.Forms.ToolStripButton buttonZoomOut;
        private System.Windows.Forms.ToolStripButton buttonZoomTo;
        private System.Windows.Forms.ToolStripButton buttonResetZoom;
        private GALMETRA.DataManagement.Core.Controls.UserControls.ToolStripUpDown upDownExaggeration;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton buttonAutoScale;
        private System.Windows.Forms.ToolStrip toolStripSettings;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripButton buttonStationSettings;
        private System.Windows.Forms.ToolStripButton buttonIntersectionSettings;
        private System.Windows.Forms.Splitter splitterEditor;
        private System.Windows.Forms.Panel panelTopology;
        private System.Windows.Forms.ToolStripButton buttonGridSettings;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripButton buttonAxesSettings;
        private System.Windows.Forms.ToolStripButton buttonClearInterpretation;
    }
}
