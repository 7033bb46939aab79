namespace GALMETRA.DataManagement.MapManager
{
    partial class MapViewer
    {
        public bool HighlightStations => buttonHighlightStations.Checked;

        public bool HighlightSamples => buttonHighlightSamples.Visible && buttonHighlightSamples.Checked;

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

            GALMETRA.DataManagement.MapManager.Services.MapService.Instance.MapCollectionUpdated -= MapService_MapCollectionUpdated;
            Chemistry.Services.ChemistryServices.Samples.SampleSelected -= Samples_SampleSelected;
            Core.Services.ChemicalServices.Symbols.SymbolsUpdated -= Symbols_SymbolsUpdated;
            GALMETRA.DataManagement.Core.Services.ModuleServices.CrossSections.CrossSectionsModified -= CrossSections_CrossSectionsModified;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapViewer));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPan = new System.Windows.Forms.ToolStripButton();
            this.buttonSelect = new System.Windows.Forms.ToolStripButton();
            this.buttonDeselect = new System.Windows.Forms.ToolStripButton();
            this.buttonAddToStationGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomFullExtent = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomToSelection = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomToLayer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonMoveElement = new System.Windows.Forms.ToolStripButton();
            this.buttonAddShape = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteFeatures = new System.Windows.Forms.ToolStripButton();
            this.buttonDrawCrossSection = new System.Windows.Forms.ToolStripButton();
            this.buttonCrossSection = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonHighlightStations = new System.Windows.Forms.ToolStripButton();
            this.buttonHighlightSamples = new System.Windows.Forms.ToolStripButton();
            this.buttonShowScale = new System.Windows.Forms.ToolStripButton();
            this.toolStripLayers = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonAddLayer = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteLayer = new System.Windows.Forms.ToolStripButton();
            this.buttonNewLayer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonLayerLabels = new System.Windows.Forms.ToolStripButton();
            this.buttonCreateGrid = new System.Windows.Forms.ToolStripButton();
            this.buttonColors = new System.Windows.Forms.ToolStripButton();
            this.buttonCreateContours = new System.Windows.Forms.ToolStripButton();
            this.buttonLayerTable = new System.Windows.Forms.ToolStripButton();
            this.buttonSymbolSetup = new System.Windows.Forms.ToolStripButton();
            this.buttonCallout = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonExportLayer = new System.Windows.Forms.ToolStripButton();
            this.imageListErrors = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.problemsPanel = new GALMETRA.Common.Controls.ProblemsPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.map = new DotSpatial.Controls.Map();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelScale = new System.Windows.Forms.ToolStripStatusLabel();
            this.comboBoxScale = new System.Windows.Forms.ToolStripComboBox();
            this.buttonProjection = new System.Windows.Forms.ToolStripButton();
            this.labelProjection = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelCoordinates = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.panelLegend = new System.Windows.Forms.Panel();
            this.toolStripProject = new System.Windows.Forms.ToolStrip();
            this.ButtonSave = new System.Windows.Forms.ToolStripButton();
            this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonRefreshData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonExportToImage = new System.Windows.Forms.ToolStripButton();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.toolStrip.SuspendLayout();
            this.toolStripLayers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelEditor.SuspendLayout();
            this.toolStripProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPan,
            this.buttonSelect,
            this.buttonDeselect,
            this.buttonAddToStationGroup,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonZoomFullExtent,
            this.toolStripButtonZoomToSelection,
            this.toolStripButtonZoomToLayer,
            this.toolStripSeparator7,
            this.buttonMoveElement,
            this.buttonAddShape,
            this.buttonDeleteFeatures,
            this.buttonDrawCrossSection,
            this.buttonCrossSection,
            this.toolStripSeparator1,
            this.buttonHighlightStations,
            this.buttonHighlightSamples,
            this.buttonShowScale});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonPan
            // 
            this.toolStripButtonPan.Checked = true;
            this.toolStripButtonPan.CheckOnClick = true;
            this.toolStripButtonPan.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPan.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.hand_stop2_16;
            resources.ApplyResources(this.toolStripButtonPan, "toolStripButtonPan");
            this.toolStripButtonPan.Name = "toolStripButtonPan";
            this.toolStripButtonPan.Click += new System.EventHandler(this.ToolStripButtonPan_Click);
            // 
            // buttonSelect
            // 
            this.buttonSelect.CheckOnClick = true;
            this.buttonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSelect.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.selection_hand_16;
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Click += new System.EventHandler(this.ButtonSelect_Click);
            // 
            // buttonDeselect
            // 
            this.buttonDeselect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeselect.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.selection_delete_16;
            resources.ApplyResources(this.buttonDeselect, "buttonDeselect");
            this.buttonDeselect.Name = "buttonDeselect";
            this.buttonDeselect.Click += new System.EventHandler(this.ButtonDeselect_Click);
            // 
            // buttonAddToStationGroup
            // 
            this.buttonAddToStationGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddToStationGroup.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.pin2_blue_plus_16;
            resources.ApplyResources(this.buttonAddToStationGroup, "buttonAddToStationGroup");
            this.buttonAddToStationGroup.Name = "buttonAddToStationGroup";
            this.buttonAddToStationGroup.Click += new System.EventHandler(this.ButtonAddToStationGroup_Click);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.CheckOnClick = true;
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomIn.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.zoom_in_16;
            resources.ApplyResources(this.toolStripButtonZoomIn, "toolStripButtonZoomIn");
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.ToolStripButtonZoomIn_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.CheckOnClick = true;
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOut.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.zoom_out_16;
            resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.ToolStripButtonZoomOut_Click);
            // 
            // toolStripButtonZoomFullExtent
            // 
            this.toolStripButtonZoomFullExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomFullExtent.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.earth_view_16;
            resources.ApplyResources(this.toolStripButtonZoomFullExtent, "toolStripButtonZoomFullExtent");
            this.toolStripButtonZoomFullExtent.Name = "toolStripButtonZoomFullExtent";
            this.toolStripButtonZoomFullExtent.Click += new System.EventHandler(this.ToolStripButtonZoomFullExtent_Click);
            // 
            // toolStripButtonZoomToSelection
            // 
            this.toolStripButtonZoomToSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomToSelection.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.selection_view_16;
            resources.ApplyResources(this.toolStripButtonZoomToSelection, "toolStripButtonZoomToSelection");
            this.toolStripButtonZoomToSelection.Name = "toolStripButtonZoomToSelection";
            this.toolStripButtonZoomToSelection.Click += new System.EventHandler(this.ToolStripButtonZoomToSelection_Click);
            // 
            // toolStripButtonZoomToLayer
            // 
            this.toolStripButtonZoomToLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomToLayer.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.front_16;
            resources.ApplyResources(this.toolStripButtonZoomToLayer, "toolStripButtonZoomToLayer");
            this.toolStripButtonZoomToLayer.Name = "toolStripButtonZoomToLayer";
            this.toolStripButtonZoomToLayer.Click += new System.EventHandler(this.ToolStripButtonZoomToLayer_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // buttonMoveElement
            // 
            this.buttonMoveElement.CheckOnClick = true;
            this.buttonMoveElement.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMoveElement.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.arrow_cross_16;
            resources.ApplyResources(this.buttonMoveElement, "buttonMoveElement");
            this.buttonMoveElement.Name = "buttonMoveElement";
            this.buttonMoveElement.Click += new System.EventHandler(this.ButtonMoveElement_Click);
            // 
            // buttonAddShape
            // 
            this.buttonAddShape.CheckOnClick = true;
            this.buttonAddShape.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddShape.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.shape_pentagon_add_16;
            resources.ApplyResources(this.buttonAddShape, "buttonAddShape");
            this.buttonAddShape.Name = "buttonAddShape";
            this.buttonAddShape.Click += new System.EventHandler(this.ButtonAddFeatures_Click);
            // 
            // buttonDeleteFeatures
            // 
            this.buttonDeleteFeatures.CheckOnClick = true;
            this.buttonDeleteFeatures.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteFeatures.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.shape_pentagon_delete_16;
            resources.ApplyResources(this.buttonDeleteFeatures, "buttonDeleteFeatures");
            this.buttonDeleteFeatures.Name = "buttonDeleteFeatures";
            this.buttonDeleteFeatures.Click += new System.EventHandler(this.ButtonDeleteFeatures_Click);
            // 
            // buttonDrawCrossSection
            // 
            this.buttonDrawCrossSection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDrawCrossSection.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.cross_section_edit_16;
            resources.ApplyResources(this.buttonDrawCrossSection, "buttonDrawCrossSection");
            this.buttonDrawCrossSection.Name = "buttonDrawCrossSection";
            this.buttonDrawCrossSection.Click += new System.EventHandler(this.ButtonDrawCrossSection_Click);
            // 
            // buttonCrossSection
            // 
            this.buttonCrossSection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCrossSection.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.cross_section_16;
            resources.ApplyResources(this.buttonCrossSection, "buttonCrossSection");
            this.buttonCrossSection.Name = "buttonCrossSection";
            this.buttonCrossSection.Click += new System.EventHandler(this.ButtonCrossSection_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonHighlightStations
            // 
            this.buttonHighlightStations.CheckOnClick = true;
            this.buttonHighlightStations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonHighlightStations.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.pin2_blue_view_16;
            resources.ApplyResources(this.buttonHighlightStations, "buttonHighlightStations");
            this.buttonHighlightStations.Name = "buttonHighlightStations";
            this.buttonHighlightStations.Click += new System.EventHandler(this.ButtonHighlightStations_Click);
            // 
            // buttonHighlightSamples
            // 
            this.buttonHighlightSamples.Checked = true;
            this.buttonHighlightSamples.CheckOnClick = true;
            this.buttonHighlightSamples.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonHighlightSamples.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonHighlightSamples.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.jar_blue_view_16;
            resources.ApplyResources(this.buttonHighlightSamples, "buttonHighlightSamples");
            this.buttonHighlightSamples.Name = "buttonHighlightSamples";
            this.buttonHighlightSamples.Click += new System.EventHandler(this.ButtonHighlightSamples_Click);
            // 
            // buttonShowScale
            // 
            this.buttonShowScale.Checked = true;
            this.buttonShowScale.CheckOnClick = true;
            this.buttonShowScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonShowScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonShowScale.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.compasses_16;
            resources.ApplyResources(this.buttonShowScale, "buttonShowScale");
            this.buttonShowScale.Name = "buttonShowScale";
            this.buttonShowScale.Click += new System.EventHandler(this.ButtonShowScale_Click);
            // 
            // toolStripLayers
            // 
            this.toolStripLayers.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLayers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripButtonAddLayer,
            this.buttonDeleteLayer,
            this.buttonNewLayer,
            this.toolStripSeparator2,
            this.buttonLayerLabels,
            this.buttonCreateGrid,
            this.buttonColors,
            this.buttonCreateContours,
            this.buttonLayerTable,
            this.buttonSymbolSetup,
            this.buttonCallout,
            this.toolStripSeparator5,
            this.buttonExportLayer});
            resources.ApplyResources(this.toolStripLayers, "toolStripLayers");
            this.toolStripLayers.Name = "toolStripLayers";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // toolStripButtonAddLayer
            // 
            this.toolStripButtonAddLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddLayer.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.plus_16;
            resources.ApplyResources(this.toolStripButtonAddLayer, "toolStripButtonAddLayer");
            this.toolStripButtonAddLayer.Name = "toolStripButtonAddLayer";
            this.toolStripButtonAddLayer.Click += new System.EventHandler(this.ButtonAddShapeLayer_Click);
            // 
            // buttonDeleteLayer
            // 
            this.buttonDeleteLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteLayer.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteLayer, "buttonDeleteLayer");
            this.buttonDeleteLayer.Name = "buttonDeleteLayer";
            this.buttonDeleteLayer.Click += new System.EventHandler(this.ButtonDeleteLayer_Click);
            // 
            // buttonNewLayer
            // 
            this.buttonNewLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNewLayer.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.sizes_new_16;
            resources.ApplyResources(this.buttonNewLayer, "buttonNewLayer");
            this.buttonNewLayer.Name = "buttonNewLayer";
            this.buttonNewLayer.Click += new System.EventHandler(this.ButtonNewLayer_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonLayerLabels
            // 
            this.buttonLayerLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonLayerLabels.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.tag_16;
            resources.ApplyResources(this.buttonLayerLabels, "buttonLayerLabels");
            this.buttonLayerLabels.Name = "buttonLayerLabels";
            this.buttonLayerLabels.Click += new System.EventHandler(this.ButtonLayerLabels_Click);
            // 
            // buttonCreateGrid
            // 
            this.buttonCreateGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCreateGrid.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.table_new_16;
            resources.ApplyResources(this.buttonCreateGrid, "buttonCreateGrid");
            this.buttonCreateGrid.Name = "buttonCreateGrid";
            this.buttonCreateGrid.Click += new System.EventHandler(this.ButtonCreateGrid_Click);
            // 
            // buttonColors
            // 
            this.buttonColors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonColors.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.grid_16;
            resources.ApplyResources(this.buttonColors, "buttonColors");
            this.buttonColors.Name = "buttonColors";
            this.buttonColors.Click += new System.EventHandler(this.ButtonColors_Click);
            // 
            // buttonCreateContours
            // 
            this.buttonCreateContours.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCreateContours.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.contours_16;
            resources.ApplyResources(this.buttonCreateContours, "buttonCreateContours");
            this.buttonCreateContours.Name = "buttonCreateContours";
            this.buttonCreateContours.Click += new System.EventHandler(this.ButtonCreateContours_Click);
            // 
            // buttonLayerTable
            // 
            this.buttonLayerTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonLayerTable.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.table_16;
            resources.ApplyResources(this.buttonLayerTable, "buttonLayerTable");
            this.buttonLayerTable.Name = "buttonLayerTable";
            this.buttonLayerTable.Click += new System.EventHandler(this.ButtonLayerTable_Click);
            // 
            // buttonSymbolSetup
            // 
            this.buttonSymbolSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSymbolSetup.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.shapes_16;
            resources.ApplyResources(this.buttonSymbolSetup, "buttonSymbolSetup");
            this.buttonSymbolSetup.Name = "buttonSymbolSetup";
            this.buttonSymbolSetup.Click += new System.EventHandler(this.ButtonChartSetup_Click);
            // 
            // buttonCallout
            // 
            this.buttonCallout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonCallout.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.message_16;
            resources.ApplyResources(this.buttonCallout, "buttonCallout");
            this.buttonCallout.Name = "buttonCallout";
            this.buttonCallout.Click += new System.EventHandler(this.ButtonCallout_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // buttonExportLayer
            // 
            this.buttonExportLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExportLayer.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.shape_file_16;
            resources.ApplyResources(this.buttonExportLayer, "buttonExportLayer");
            this.buttonExportLayer.Name = "buttonExportLayer";
            this.buttonExportLayer.Click += new System.EventHandler(this.ButtonExportLayer_Click);
            // 
            // imageListErrors
            // 
            this.imageListErrors.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListErrors.ImageStream")));
            this.imageListErrors.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListErrors.Images.SetKeyName(0, "error");
            this.imageListErrors.Images.SetKeyName(1, "warning");
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // problemsPanel
            // 
            this.problemsPanel.AddToTheTop = true;
            resources.ApplyResources(this.problemsPanel, "problemsPanel");
            this.problemsPanel.Name = "problemsPanel";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.map);
            this.splitContainer.Panel1.Controls.Add(this.statusStrip);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.problemsPanel);
            // 
            // map
            // 
            this.map.AllowDrop = true;
            this.map.BackColor = System.Drawing.Color.White;
            this.map.CollisionDetection = false;
            resources.ApplyResources(this.map, "map");
            this.map.ExtendBuffer = false;
            this.map.FunctionMode = DotSpatial.Controls.FunctionMode.None;
            this.map.IsBusy = false;
            this.map.IsZoomedToMaxExtent = false;
            this.map.Legend = null;
            this.map.Name = "map";
            this.map.ProgressHandler = null;
            this.map.ProjectionModeDefine = DotSpatial.Controls.ActionMode.Prompt;
            this.map.ProjectionModeReproject = DotSpatial.Controls.ActionMode.Prompt;
            this.map.RedrawLayersWhileResizing = false;
            this.map.SelectionEnabled = true;
            this.map.ZoomOutFartherThanMaxExtent = true;
            this.map.LayerAdded += new System.EventHandler<DotSpatial.Symbology.LayerEventArgs>(this.Map_LayerAdded);
            this.map.ProjectionChanged += new System.EventHandler(this.Map_ProjectionChanged);
            this.map.DragDrop += new System.Windows.Forms.DragEventHandler(this.Map_DragDrop);
            this.map.DragEnter += new System.Windows.Forms.DragEventHandler(this.Map_DragEnter);
            this.map.Paint += new System.Windows.Forms.PaintEventHandler(this.Map_Paint);
            this.map.MouseLeave += new System.EventHandler(this.Map_MouseLeave);
            this.map.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Map_MouseMove);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelScale,
            this.comboBoxScale,
            this.buttonProjection,
            this.labelProjection,
            this.labelCoordinates});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // labelScale
            // 
            this.labelScale.Name = "labelScale";
            resources.ApplyResources(this.labelScale, "labelScale");
            // 
            // comboBoxScale
            // 
            resources.ApplyResources(this.comboBoxScale, "comboBoxScale");
            this.comboBoxScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScale.Items.AddRange(new object[] {
            resources.GetString("comboBoxScale.Items"),
            resources.GetString("comboBoxScale.Items1"),
            resources.GetString("comboBoxScale.Items2"),
            resources.GetString("comboBoxScale.Items3"),
            resources.GetString("comboBoxScale.Items4"),
            resources.GetString("comboBoxScale.Items5"),
            resources.GetString("comboBoxScale.Items6"),
            resources.GetString("comboBoxScale.Items7"),
            resources.GetString("comboBoxScale.Items8"),
            resources.GetString("comboBoxScale.Items9")});
            this.comboBoxScale.Name = "comboBoxScale";
            this.comboBoxScale.SelectedIndexChanged += new System.EventHandler(this.ComboBoxScale_SelectedIndexChanged);
            // 
            // buttonProjection
            // 
            this.buttonProjection.Checked = true;
            this.buttonProjection.CheckOnClick = true;
            this.buttonProjection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonProjection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonProjection.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.earth_16;
            resources.ApplyResources(this.buttonProjection, "buttonProjection");
            this.buttonProjection.Name = "buttonProjection";
            this.buttonProjection.Click += new System.EventHandler(this.ButtonProjection_Click);
            // 
            // labelProjection
            // 
            this.labelProjection.Name = "labelProjection";
            resources.ApplyResources(this.labelProjection, "labelProjection");
            // 
            // labelCoordinates
            // 
            this.labelCoordinates.Name = "labelCoordinates";
            resources.ApplyResources(this.labelCoordinates, "labelCoordinates");
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.panelLegend);
            this.panelEditor.Controls.Add(this.toolStripLayers);
            this.panelEditor.Controls.Add(this.toolStripProject);
            resources.ApplyResources(this.panelEditor, "panelEditor");
            this.panelEditor.Name = "panelEditor";
            // 
            // panelLegend
            // 
            resources.ApplyResources(this.panelLegend, "panelLegend");
            this.panelLegend.Name = "panelLegend";
            // 
            // toolStripProject
            // 
            this.toolStripProject.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonSave,
            this.buttonSaveAs,
            this.toolStripSeparator3,
            this.buttonRename,
            this.toolStripSeparator4,
            this.buttonRefreshData,
            this.toolStripSeparator6,
            this.buttonExportToImage});
            resources.ApplyResources(this.toolStripProject, "toolStripProject");
            this.toolStripProject.Name = "toolStripProject";
            // 
            // ButtonSave
            // 
            this.ButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonSave.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.ButtonSave, "ButtonSave");
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSaveAs.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.save_as_16;
            resources.ApplyResources(this.buttonSaveAs, "buttonSaveAs");
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Click += new System.EventHandler(this.ButtonSaveAs_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // buttonRename
            // 
            this.buttonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRename.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.pencil_16;
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Click += new System.EventHandler(this.ButtonRename_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // buttonRefreshData
            // 
            this.buttonRefreshData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRefreshData.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.refresh_16;
            resources.ApplyResources(this.buttonRefreshData, "buttonRefreshData");
            this.buttonRefreshData.Name = "buttonRefreshData";
            this.buttonRefreshData.Click += new System.EventHandler(this.ButtonRefreshData_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // buttonExportToImage
            // 
            this.buttonExportToImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExportToImage.Image = global::GALMETRA.DataManagement.MapManager.Properties.Resources.photo_landscape_16;
            resources.ApplyResources(this.buttonExportToImage, "buttonExportToImage");
            this.buttonExportToImage.Name = "buttonExportToImage";
            this.buttonExportToImage.Click += new System.EventHandler(this.ButtonExportToImage_Click);
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.panelEditor);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainer);
            this.splitContainerMain.Panel2.Controls.Add(this.toolStrip);
            // 
            // MapViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "MapViewer";
            this.Load += new System.EventHandler(this.MapManager_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripLayers.ResumeLayout(false);
            this.toolStripLayers.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            this.toolStripProject.ResumeLayout(false);
            this.toolStripProject.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStrip toolStripLayers;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddLayer;
        private System.Windows.Forms.ToolStripButton buttonDeleteLayer;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ImageList imageListErrors;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomToSelection;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomFullExtent;
        private System.Windows.Forms.ToolStripButton toolStripButtonPan;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomToLayer;
        private Common.Controls.ProblemsPanel problemsPanel;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.Panel panelEditor;
        private System.Windows.Forms.ToolStrip toolStripProject;
        private System.Windows.Forms.ToolStripButton ButtonSave;
        private System.Windows.Forms.ToolStripButton buttonSaveAs;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private DotSpatial.Controls.Map map;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel labelCoordinates;
        private System.Windows.Forms.Panel panelLegend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton buttonLayerLabels;
        private System.Windows.Forms.ToolStripButton buttonLayerTable;
        private System.Windows.Forms.ToolStripButton buttonSymbolSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonRefreshData;
        private System.Windows.Forms.ToolStripButton buttonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton buttonExportLayer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton buttonExportToImage;
        private System.Windows.Forms.ToolStripButton buttonSelect;
        private System.Windows.Forms.ToolStripButton buttonDeselect;
        private System.Windows.Forms.ToolStripButton buttonHighlightSamples;
        private System.Windows.Forms.ToolStripStatusLabel labelScale;
        private System.Windows.Forms.ToolStripComboBox comboBoxScale;
        private System.Windows.Forms.ToolStripButton buttonShowScale;
        private System.Windows.Forms.ToolStripButton buttonProjection;
        private System.Windows.Forms.ToolStripStatusLabel labelProjection;
        private System.Windows.Forms.ToolStripButton buttonCallout;
        private System.Windows.Forms.ToolStripButton buttonMoveElement;
        private System.Windows.Forms.ToolStripButton buttonCreateGrid;
        private System.Windows.Forms.ToolStripButton buttonColors;
        private System.Windows.Forms.ToolStripButton buttonCreateContours;
        private System.Windows.Forms.ToolStripButton buttonAddShape;
        private System.Windows.Forms.ToolStripButton buttonDeleteFeatures;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton buttonNewLayer;
        private System.Windows.Forms.ToolStripButton buttonCrossSection;
        private System.Windows.Forms.ToolStripButton buttonDrawCrossSection;
        private System.Windows.Forms.ToolStripButton buttonHighlightStations;
        private System.Windows.Forms.ToolStripButton buttonAddToStationGroup;
    }
}
