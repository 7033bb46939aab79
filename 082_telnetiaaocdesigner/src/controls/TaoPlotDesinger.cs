/*
 * Provides a Windows Forms control for designing a plot page. A tree on the left mirrors the page:
 * the root node is the page, its children are plots, and their children are the plots' lines.
 * Selecting a node fills a Settings property grid and a Data Source mapping grid. A Viewer on the
 * right draws the page. Shared state lives in the TaoDesignController singleton, which holds the
 * current plot index and the settings, and in the TaoViewController.Instance.Plots list. Each
 * plot's position in that list must equal its tree node index. Actions from the toolbar, context
 * menus, viewer, grid and property grid go through controller calls and are then mirrored into the
 * tree and the viewer. A page must be created or opened first, because that is where TreeViewRoot
 * and the viewer are set up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Resources;
using System.Drawing.Imaging;

using telnetia.aoc.business;
using telnetia.aoc.designer.adapters;
using telnetia.aoc.viewer.controls;
using telnetia.aoc.Shared;
using telnetia.aoc.business.util;

using telnetia.aoc.business.internacionalization;
using System.Xml;
using System.Collections.Generic;

using Telnetia.Aoc.Storage;
using System.Drawing.Printing;
using System.Runtime.InteropServices;



namespace telnetia.aoc.designer.controls
{
    public class TaoPlotDesinger : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Classifies the tree selection. The root node is PAGE, a direct child of the root is
        /// PLOT, and a child of the node at the controller's current plot index is LINE.
        /// </summary>
        private enum NodeSelected { NONE, PAGE, PLOT, LINE }
        /// <summary>
        /// Signatures of the events this control raises to its host. The save events carry
        /// serialized page or template text that the controller produced and passed through the
        /// controller_ handlers further down.
        /// </summary>
        public delegate void OnSchemaNeededEvent(enPlotTypes type);
        public delegate void OnSavePlotTemplateEvent(String serialized_plot);
        public delegate void OnSetDefaultPlotTemplateEvent(int index, string defaultPlotTemplate, enPlotTypes PlotType);
        public delegate void GetTemplateListEvent(enPlotTypes plotType);
        public delegate void OnSavePlotPageDesignerEvent(String serialized_plotpage);
        public delegate void OnSaveAsPlotPageDesignerEvent(String serialized_plotpage);
        public delegate void OnPrintPlotPageEvent(object[] plot_page_collection);
        public delegate void OnActivePageChangeEvent(bool Next, bool Prior);

        /// <summary>
        /// Host-facing events. They are raised from the forwarding handlers below, for example
        /// controller_OnSavePlotPageDesigner raises OnSavePlotPageDesigner with the same serialized
        /// string.
        /// </summary>
        public event GetTemplateListEvent OnGetTemplateList;
        public event OnSchemaNeededEvent OnSchemaNeeded;
        public event OnSavePlotTemplateEvent OnSavePlotTemplate;
        public event OnSetDefaultPlotTemplateEvent OnSetDefaultPlotTemplate;
        public event OnSavePlotPageDesignerEvent OnSavePlotPageDesigner;
        public event OnSaveAsPlotPageDesignerEvent OnSaveAsPlotPageDesigner;
        public event OnPrintPlotPageEvent OnPrintPlotPage;
        public event OnActivePageChangeEvent OnActivePageChange;

        /// <summary>
        /// Owns the components created by the designer code, such as the image list; it is disposed
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel pnlDesigner;
        private System.Windows.Forms.Panel pnlTreeview;
        private System.Windows.Forms.Panel pnlPropertyGrid;
        private System.Windows.Forms.Splitter splitterPlotPage;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton toolBarNew;
        private System.Windows.Forms.MenuItem mnuRemove;
        private System.Windows.Forms.TabControl tabProperties;
        private System.Windows.Forms.TabPage tabMapping;
        private System.Windows.Forms.Splitter splitterTreeView;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlViewer;
        /// <summary>
        /// Root node for the open page. Node i under it stands for
        /// TaoViewController.Instance.Plots[i], and i is also the index the controller uses for its
        /// current plot. Adding, removing and rebuilding nodes must keep that alignment.
        /// </summary>
        private System.Windows.Forms.TreeNode TreeViewRoot;
        /// <summary>
        /// A new form is built for each AddPlot call and disposed in that call's finally block.
        /// </summary>
        private FormAddPlot formAddPlot;
        /// <summary>
        /// The TaoDesignController singleton, assigned in InitializeController before anything else
        /// subscribes to it.
        /// </summary>
        private telnetia.aoc.business.TaoDesignController controller;
        /// <summary>
        /// Null until the first NewPlotPageDesigner or OpenPlotPageDesigner call creates it through
        /// CreateViewer. Later pages reuse the same instance by clearing it and assigning a new
        /// Aoc.
        /// </summary>
        private telnetia.aoc.viewer.controls.Viewer viewer;
        private System.Windows.Forms.ToolBarButton toolBarSave;
        /// <summary>
        /// Mapping grid shown on the Data Source tab. Clear replaces it with a fresh instance and
        /// subscribes the handlers again.
        /// </summary>
        private Grid grid;
        /// <summary>
        /// Hosts the property grid on the Settings tab. The object it shows is swapped whenever the
        /// selection changes between page, plot and line.
        /// </summary>
        private SettingsViewer settingsViewer;
        private System.Windows.Forms.ToolBarButton toolBarZoomIn;
        private System.Windows.Forms.ToolBarButton toolBarZoomOut;
        private System.Windows.Forms.ToolBarButton toolBarFitToPage;
        private System.Windows.Forms.MenuItem mnuCopyToCipBoard;
        private System.Windows.Forms.TabPage tabSettings;
        private System.Windows.Forms.ContextMenu PlotConstextMenu;
        private System.Windows.Forms.ContextMenu NewContextMenu;
        private System.Windows.Forms.MenuItem menuItemNewPPD;
        private System.Windows.Forms.MenuItem menuItemNewDefaultPlot;
        private System.Windows.Forms.MenuItem menuItemNewPlot;
        private System.Windows.Forms.MenuItem mnuAddLine;
        private System.Windows.Forms.ContextMenu pageContextMenu;
        private System.Windows.Forms.MenuItem mnuAddPlot;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem mnuAddDefautPlot;
        private System.Windows.Forms.MenuItem menuItemResetLoc;
        private System.Windows.Forms.ContextMenu lineContextMenu;
        private System.Windows.Forms.MenuItem mnuRemoveLine;
        private System.Windows.Forms.MenuItem mnuEXportPlotPageToDoc;
        private System.Windows.Forms.ToolBarButton toolBarRefresh;
        private System.Windows.Forms.MenuItem mnuEditPlotSettings;
        private System.Windows.Forms.MenuItem mnuDefaultPlotTemplate;
        private System.Windows.Forms.MenuItem mnuSavePlotAsPlotTemplate;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ToolBarButton toolBarSaveAs;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ToolBarButton toolBarRemove;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.MenuItem mnuExportPlotPage;

        /// <summary>
        /// Number used to suggest the next plot name, "Plot" + PlotCount. CleanDesigner resets it
        /// to 1 and OnAddingPlot adds one. AddPlot's failure paths and viewer_onRemoveAddedPlot
        /// subtract one.
        /// </summary>
        private int PlotCount = 1;
        /// <summary>
        /// Dirty flag. Edits set it; saving, creating or opening a page clears it.
        /// NewPlotPageDesigner and OpenPlotPageDesigner check it before asking whether to save.
        /// </summary>
        public bool modified = false;
        /// <summary>
        /// One-shot suppression flag. When it is false, the next viewer_OnPlotSettingsNeedRefresh
        /// call does nothing except set it back to true.
        /// </summary>
        private bool m_is_need_plot_refresh = true;

        #region Set/Gets
        /// <summary>
        /// Usado quando um plot é selecionado atravez do treeview.
        /// </summary>
        public bool IsNeedPlotRefresh
        {
            set { m_is_need_plot_refresh = value; }
            get { return m_is_need_plot_refresh; }
        }
        #endregion

        /// <summary>
        /// Read-only state of the page currently loaded. When the previous page was read-only, the
        /// save prompt is skipped on New and Open.
        /// </summary>
        private bool readOnlyMode = false;
        /// <summary>
        /// Settings of the selected plot, or null while the page root is selected. The property,
        /// move, resize and column handlers edit this object in place and then push it to the
        /// viewer.
        /// </summary>
        private PlotSettings CurrentPlotSettings = null;
        /// <summary>
        /// Settings of the whole page, shown in the property grid while the root node is selected.
        /// </summary>
        private PlotPageSettings plotPageSettings = null;
        /// <summary>
        /// The line whose settings the property grid shows after a line node is selected. It is
        /// passed back to the viewer when a property changes.
        /// </summary>
        private PlotLine plotLine = null;
        /// <summary>
        /// Holds tabMapping while it is detached from tabProperties. A non-null value means the
        /// Data Source tab is currently hidden.
        /// </summary>
        private TabPage DataSourceTabPage = null;


        #region Constructor

        /// <summary>
        /// Builds the child controls first and then wires the controller, grid and property grid.
        /// No tree root or viewer exists until a page is created or opened.
        /// </summary>
        public TaoPlotDesinger()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
            // Must run after InitializeComponent, because it adds the grid and settings viewer
            // into tab pages created there.
            initialize();
        }

        #endregion Constructor

        #region Dispose

        /// <summary>
        /// Releases the designer-owned components. The viewer is released separately through
        /// Destroy.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Designer-generated layout. A left panel holds the tree, the toolbar and the Settings and
        /// Data Source tabs; a right panel hosts the viewer. The page and line context menus are
        /// not attached here: treeView_MouseDown picks the menu for each click. The "New plot" item
        /// starts checked, so the plain New button adds a plot by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(telnetia.aoc.designer.controls.TaoPlotDesinger));
            this.treeView = new System.Windows.Forms.TreeView();
            this.PlotConstextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuAddLine = new System.Windows.Forms.MenuItem();
            this.mnuRemove = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuCopyToCipBoard = new System.Windows.Forms.MenuItem();
            this.mnuEditPlotSettings = new System.Windows.Forms.MenuItem();
            this.mnuDefaultPlotTemplate = new System.Windows.Forms.MenuItem();
            this.mnuSavePlotAsPlotTemplate = new System.Windows.Forms.MenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlDesigner = new System.Windows.Forms.Panel();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarSave = new System.Windows.Forms.ToolBarButton();
            this.toolBarSaveAs = new System.Windows.Forms.ToolBarButton();
            this.toolBarNew = new System.Windows.Forms.ToolBarButton();
            this.NewContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemNewPPD = new System.Windows.Forms.MenuItem();
            this.menuItemNewDefaultPlot = new System.Windows.Forms.MenuItem();
            this.menuItemNewPlot = new System.Windows.Forms.MenuItem();
            this.toolBarRemove = new System.Windows.Forms.ToolBarButton();
            this.toolBarRefresh = new System.Windows.Forms.ToolBarButton();
            this.toolBarZoomIn = new System.Windows.Forms.ToolBarButton();
            this.toolBarZoomOut = new System.Windows.Forms.ToolBarButton();
            this.toolBarFitToPage = new System.Windows.Forms.ToolBarButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlPropertyGrid = new System.Windows.Forms.Panel();
            this.tabProperties = new System.Windows.Forms.TabControl();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.tabMapping = new System.Windows.Forms.TabPage();
            this.splitterTreeView = new System.Windows.Forms.Splitter();
            this.pnlTreeview = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.splitterPlotPage = new System.Windows.Forms.Splitter();
            this.pnlViewer = new System.Windows.Forms.Panel();
            this.pageContextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuAddPlot = new System.Windows.Forms.MenuItem();
            this.mnuAddDefautPlot = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemResetLoc = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuExportPlotPage = new System.Windows.Forms.MenuItem();
            this.mnuEXportPlotPageToDoc = new System.Windows.Forms.MenuItem();
            this.lineContextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuRemoveLine = new System.Windows.Forms.MenuItem();
            this.pnlDesigner.SuspendLayout();
            this.pnlPropertyGrid.SuspendLayout();
            this.tabProperties.SuspendLayout();
            this.pnlTreeview.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ContextMenu = this.PlotConstextMenu;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = -1;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = -1;
            this.treeView.Size = new System.Drawing.Size(254, 506);
            this.treeView.TabIndex = 0;
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // PlotConstextMenu
            // 
            this.PlotConstextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAddLine,
            this.mnuRemove,
            this.menuItem1,
            this.mnuCopyToCipBoard,
            this.mnuEditPlotSettings,
            this.mnuDefaultPlotTemplate,
            this.mnuSavePlotAsPlotTemplate});
            this.PlotConstextMenu.Popup += new System.EventHandler(this.PlotConstextMenu_Popup);
            // 
            // mnuAddLine
            // 
            this.mnuAddLine.Index = 0;
            this.mnuAddLine.Text = "Add Line";
            this.mnuAddLine.Click += new System.EventHandler(this.mnuAddLine_Click);
            // 
            // mnuRemove
            // 
            this.mnuRemove.Index = 1;
            this.mnuRemove.Text = "Delete";
            this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // mnuCopyToCipBoard
            // 
            this.mnuCopyToCipBoard.Index = 3;
            this.mnuCopyToCipBoard.Text = "Copy to Clipboard";
            this.mnuCopyToCipBoard.Click += new System.EventHandler(this.mnuCopyToCipBoard_Click);
            // 
            // mnuEditPlotSettings
            // 
            this.mnuEditPlotSettings.Index = 4;
            this.mnuEditPlotSettings.Text = "Edit Settings";
            this.mnuEditPlotSettings.Visible = false;
            this.mnuEditPlotSettings.Click += new System.EventHandler(this.mnuEditPlotSettings_Click);
            // 
            // mnuDefaultPlotTemplate
            // 
            this.mnuDefaultPlotTemplate.Index = 5;
            this.mnuDefaultPlotTemplate.Text = "Set as Default Template";
            this.mnuDefaultPlotTemplate.Visible = false;
            this.mnuDefaultPlotTemplate.Click += new System.EventHandler(this.mnuDefaultPlotTemplate_Click);
            // 
            // mnuSavePlotAsPlotTemplate
            // 
            this.mnuSavePlotAsPlotTemplate.Index = 6;
            this.mnuSavePlotAsPlotTemplate.Text = "Save as a Plot Template";
            this.mnuSavePlotAsPlotTemplate.Click += new System.EventHandler(this.mnuSavePlotAsPlotTemplate_Click);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // pnlDesigner
            // 
            this.pnlDesigner.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlDesigner.Controls.Add(this.toolBar);
            this.pnlDesigner.Controls.Add(this.splitter1);
            this.pnlDesigner.Controls.Add(this.pnlPropertyGrid);
            this.pnlDesigner.Controls.Add(this.splitterTreeView);
            this.pnlDesigner.Controls.Add(this.pnlTreeview);
            this.pnlDesigner.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDesigner.Location = new System.Drawing.Point(0, 0);
            this.pnlDesigner.Name = "pnlDesigner";
            this.pnlDesigner.Size = new System.Drawing.Size(258, 510);
            this.pnlDesigner.TabIndex = 4;
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarSave,
            this.toolBarSaveAs,
            this.toolBarNew,
            this.toolBarRemove,
            this.toolBarRefresh,
            this.toolBarZoomIn,
            this.toolBarZoomOut,
            this.toolBarFitToPage});
            this.toolBar.ButtonSize = new System.Drawing.Size(25, 25);
            this.toolBar.Divider = false;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Location = new System.Drawing.Point(0, 165);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(254, 27);
            this.toolBar.TabIndex = 1;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolBarSave
            // 
            this.toolBarSave.ImageIndex = 6;
            this.toolBarSave.ToolTipText = "Save";
            // 
            // toolBarSaveAs
            // 
            this.toolBarSaveAs.ImageIndex = 7;
            this.toolBarSaveAs.ToolTipText = "Save As";
            // 
            // toolBarNew
            // 
            this.toolBarNew.DropDownMenu = this.NewContextMenu;
            this.toolBarNew.ImageIndex = 1;
            this.toolBarNew.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarNew.ToolTipText = "New";
            // 
            // NewContextMenu
            // 
            this.NewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewPPD,
            this.menuItemNewDefaultPlot,
            this.menuItemNewPlot});
            this.NewContextMenu.Popup += new System.EventHandler(this.NewContextMenu_Popup);
            // 
            // menuItemNewPPD
            // 
            this.menuItemNewPPD.Index = 0;
            this.menuItemNewPPD.Text = "New plot page desinger";
            this.menuItemNewPPD.Visible = false;
            this.menuItemNewPPD.Click += new System.EventHandler(this.menuItemNewPPD_Click);
            // 
            // menuItemNewDefaultPlot
            // 
            this.menuItemNewDefaultPlot.Index = 1;
            this.menuItemNewDefaultPlot.Text = "New  default plot ";
            this.menuItemNewDefaultPlot.Click += new System.EventHandler(this.menuItemNewDefaultPlot_Click);
            // 
            // menuItemNewPlot
            // 
            this.menuItemNewPlot.Checked = true;
            this.menuItemNewPlot.Index = 2;
            this.menuItemNewPlot.Text = "New plot";
            this.menuItemNewPlot.Click += new System.EventHandler(this.menuItemNewPlot_Click);
            // 
            // toolBarRemove
            // 
            this.toolBarRemove.ImageIndex = 10;
            this.toolBarRemove.ToolTipText = "Delete selected item";
            // 
            // toolBarRefresh
            // 
            this.toolBarRefresh.ImageIndex = 5;
            this.toolBarRefresh.ToolTipText = "Refresh";
            // 
            // toolBarZoomIn
            // 
            this.toolBarZoomIn.ImageIndex = 8;
            this.toolBarZoomIn.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolBarZoomIn.ToolTipText = "Zoom In";
            // 
            // toolBarZoomOut
            // 
            this.toolBarZoomOut.DropDownMenu = this.PlotConstextMenu;
            this.toolBarZoomOut.ImageIndex = 9;
            this.toolBarZoomOut.ToolTipText = "Zoom Out";
            // 
            // toolBarFitToPage
            // 
            this.toolBarFitToPage.ImageIndex = 0;
            this.toolBarFitToPage.ToolTipText = "Fit to Page";
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 192);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(254, 2);
            this.splitter1.TabIndex = 13;
            this.splitter1.TabStop = false;
            // 
            // pnlPropertyGrid
            // 
            this.pnlPropertyGrid.Controls.Add(this.tabProperties);
            this.pnlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPropertyGrid.Location = new System.Drawing.Point(0, 194);
            this.pnlPropertyGrid.Name = "pnlPropertyGrid";
            this.pnlPropertyGrid.Size = new System.Drawing.Size(254, 312);
            this.pnlPropertyGrid.TabIndex = 9;
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.tabSettings);
            this.tabProperties.Controls.Add(this.tabMapping);
            this.tabProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabProperties.Location = new System.Drawing.Point(0, 0);
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.SelectedIndex = 0;
            this.tabProperties.Size = new System.Drawing.Size(254, 312);
            this.tabProperties.TabIndex = 3;
            // 
            // tabSettings
            // 
            this.tabSettings.Location = new System.Drawing.Point(4, 22);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Size = new System.Drawing.Size(246, 286);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.Text = "Settings";
            // 
            // tabMapping
            // 
            this.tabMapping.Location = new System.Drawing.Point(4, 22);
            this.tabMapping.Name = "tabMapping";
            this.tabMapping.Size = new System.Drawing.Size(246, 286);
            this.tabMapping.TabIndex = 1;
            this.tabMapping.Text = "Data Source";
            // 
            // splitterTreeView
            // 
            this.splitterTreeView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitterTreeView.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterTreeView.Location = new System.Drawing.Point(0, 0);
            this.splitterTreeView.Name = "splitterTreeView";
            this.splitterTreeView.Size = new System.Drawing.Size(254, 3);
            this.splitterTreeView.TabIndex = 12;
            this.splitterTreeView.TabStop = false;
            // 
            // pnlTreeview
            // 
            this.pnlTreeview.Controls.Add(this.button1);
            this.pnlTreeview.Controls.Add(this.treeView);
            this.pnlTreeview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTreeview.Location = new System.Drawing.Point(0, 0);
            this.pnlTreeview.Name = "pnlTreeview";
            this.pnlTreeview.Size = new System.Drawing.Size(254, 506);
            this.pnlTreeview.TabIndex = 6;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(180, 132);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(45, 21);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // splitterPlotPage
            // 
            this.splitterPlotPage.Location = new System.Drawing.Point(258, 0);
            this.splitterPlotPage.Name = "splitterPlotPage";
            this.splitterPlotPage.Size = new System.Drawing.Size(3, 510);
            this.splitterPlotPage.TabIndex = 5;
            this.splitterPlotPage.TabStop = false;
            // 
            // pnlViewer
            // 
            this.pnlViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlViewer.Location = new System.Drawing.Point(261, 0);
            this.pnlViewer.Name = "pnlViewer";
            this.pnlViewer.Size = new System.Drawing.Size(549, 510);
            this.pnlViewer.TabIndex = 6;
            // 
            // pageContextMenu
            // 
            this.pageContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAddPlot,
            this.mnuAddDefautPlot,
            this.menuItem2,
            this.menuItemResetLoc,
            this.menuItem7,
            this.mnuExportPlotPage,
            this.mnuEXportPlotPageToDoc});
            // 
            // mnuAddPlot
            // 
            this.mnuAddPlot.Index = 0;
            this.mnuAddPlot.Text = "Add Plot";
            this.mnuAddPlot.Click += new System.EventHandler(this.mnuAddPlot_Click);
            // 
            // mnuAddDefautPlot
            // 
            this.mnuAddDefautPlot.Index = 1;
            this.mnuAddDefautPlot.Text = "Add Default Plot";
            this.mnuAddDefautPlot.Click += new System.EventHandler(this.mnuAddDefautPlot_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.Text = "-";
            // 
            // menuItemResetLoc
            // 
            this.menuItemResetLoc.Index = 3;
            this.menuItemResetLoc.Text = "Rearrange Plots";
            this.menuItemResetLoc.Click += new System.EventHandler(this.menuItemResetLoc_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 4;
            this.menuItem7.Text = "-";
            // 
            // mnuExportPlotPage
            // 
            this.mnuExportPlotPage.Index = 5;
            this.mnuExportPlotPage.Text = "Export Plot Page to Image";
            this.mnuExportPlotPage.Click += new System.EventHandler(this.mnuExportPlotPage_Click);
            // 
            // mnuEXportPlotPageToDoc
            // 
            this.mnuEXportPlotPageToDoc.Index = 6;
            this.mnuEXportPlotPageToDoc.Text = "Export Plot Page Document";
            this.mnuEXportPlotPageToDoc.Click += new System.EventHandler(this.mnuExportPlotPageToDoc_Click);
            // 
            // lineContextMenu
            // 
            this.lineContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRemoveLine});
            // 
            // mnuRemoveLine
            // 
            this.mnuRemoveLine.Index = 0;
            this.mnuRemoveLine.Text = "Delete";
            this.mnuRemoveLine.Click += new System.EventHandler(this.mnuRemoveLine_Click);
            // 
            // TaoPlotDesinger
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlViewer);
            this.Controls.Add(this.splitterPlotPage);
            this.Controls.Add(this.pnlDesigner);
            this.Name = "TaoPlotDesinger";
            this.Size = new System.Drawing.Size(810, 510);
            this.pnlDesigner.ResumeLayout(false);
            this.pnlPropertyGrid.ResumeLayout(false);
            this.tabProperties.ResumeLayout(false);
            this.pnlTreeview.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        /// <summary>
        /// The three New menu items act as a radio group. The checked item decides what the main
        /// part of the New toolbar button does in toolBar_ButtonClick, and choosing an item also
        /// runs its action once.
        /// </summary>
        private void menuItemNewPlot_Click(object sender, System.EventArgs e)
        {
            foreach (MenuItem mnu in this.NewContextMenu.MenuItems)
            {
                mnu.Checked = false;
            }

            menuItemNewPlot.Checked = true;
            AddPlot();
        }
        /// <summary>
        /// Marks "default plot" as the New button's action and adds a default plot straight away.
        /// </summary>
        private void menuItemNewDefaultPlot_Click(object sender, System.EventArgs e)
        {
            foreach (MenuItem mnu in this.NewContextMenu.MenuItems)
            {
                mnu.Checked = false;
            }

            menuItemNewDefaultPlot.Checked = true;
            AddDefaultPlotTemplate();
        }


        /// <summary>
        /// Marks "new page" as the New button's action and starts a new editable page with a fixed
        /// name.
        /// </summary>
        private void menuItemNewPPD_Click(object sender, System.EventArgs e)
        {
            foreach (MenuItem mnu in this.NewContextMenu.MenuItems)
            {
                mnu.Checked = false;
            }

            menuItemNewPPD.Checked = true;
            this.NewPlotPageDesigner("Plot page desinger1", false);
        }


        /// <summary>
        /// Resets plot positions in the viewer and selects the page root.
        /// </summary>
        private void menuItemResetLoc_Click(object sender, System.EventArgs e)
        {
            this.RearrangePlots();
        }


        /// <summary>
        /// Runs only when the page has at least one plot and the root is not selected. The viewer
        /// adds the line to its selected plot, and the tree is updated afterwards through
        /// viewer_OnPlotLineAdded.
        /// </summary>
        private void mnuAddLine_Click(object sender, System.EventArgs e)
        {
            if (this.TreeViewRoot.Nodes.Count > 0 && this.TreeViewRoot.IsSelected != true)
            {
                viewer.AddLine();
            }
        }

        /// <summary>
        /// Chooses the context menu before the right-click menu appears. The menu is cleared first,
        /// so clicking empty space shows none. The node under the cursor is then selected, so the
        /// menu actions work on it.
        /// </summary>
        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode n = treeView.GetNodeAt(e.X, e.Y);
            this.treeView.ContextMenu = null;
            if (n != null)
            {
                if (n.Parent == TreeViewRoot) //se o nó selecionado for Plot
                {
                    this.treeView.ContextMenu = PlotConstextMenu;
                }

                else if (n == TreeViewRoot) //se o nó selecionado for Page
                {
                    this.treeView.ContextMenu = pageContextMenu;
                }
                else if (this.controller.GetCurrentPlotTemplate() != -1 && n.Parent == TreeViewRoot.Nodes[this.controller.GetCurrentPlotTemplate()])//se o nó selecionado for Line
                {
                    this.treeView.ContextMenu = lineContextMenu;
                }
                // Selecting the node fires treeView_AfterSelect, which updates the controller's
                // current plot and the property grid.
                this.treeView.SelectedNode = n;
            }
        }




        /// <summary>
        /// Asks for confirmation, then removes the selected line from both the viewer and the tree.
        /// </summary>
        private void mnuRemoveLine_Click(object sender, System.EventArgs e)
        {
            if (MessagePublisher.publishQuestionOKCancel("viewer.TaoPlotView.DeleteLineQuestion") == DialogResult.OK)
                this.RemoveLine();
        }


        private void mnuExportPlotPageToDoc_Click(object sender, System.EventArgs e)
        {
            ExportPlotPageDocument();
        }


        /// <summary>
        /// Dispatches on the clicked button; at most one branch matches. Errors are published
        /// instead of being raised to the toolbar.
        /// </summary>
        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            try
            {
                if (e.Button == this.toolBarRemove)
                {
                    // Delete works on the selected node's kind. LINE removes a line, PLOT removes
                    // a plot after confirmation, and PAGE or NONE does nothing.
                    NodeSelected currentSelectedNodeType = this.GetTypeOfNodeSelected();
                    if (currentSelectedNodeType == NodeSelected.NONE)
                        return;

                    if (currentSelectedNodeType == NodeSelected.LINE)
                        this.RemoveLine();
                    else if (currentSelectedNodeType == NodeSelected.PLOT)
                        this.RemovePlot();
                }
                if (e.Button == this.toolBarSaveAs)
                {
                    this.SaveAsPlotPageDesigner();
                }
                if (e.Button == this.toolBarSave)
                {
                    this.SavePlotPageDesigner();
                }
                // Zoom In is a toggle button. Pressing it zooms in and releasing it zooms out.
                if (e.Button == this.toolBarZoomIn)
                {
                    if (this.toolBarZoomIn.Pushed == false)
                        ZoomOut();
                    else ZoomIn();
                }
                // Zoom Out releases the Zoom In toggle so the toggle state matches the zoom.
                if (e.Button == this.toolBarZoomOut)
                {
                    if (this.toolBarZoomIn.Pushed == true)
                        this.toolBarZoomIn.Pushed = false;
                    ZoomOut();
                }
                if (e.Button == this.toolBarFitToPage)
                {
                    FitToPage();
                }
                if (e.Button == this.toolBarRefresh)
                {
                    RefreshPlots();
                }
                // The main part of the New button repeats whichever New menu item is checked,
                // falling back to adding a plot.
                if (e.Button == this.toolBarNew)
                {
                    if (menuItemNewPPD.Checked == true)
                        this.NewPlotPageDesigner("Plot page desinger1", false);
                    else if (menuItemNewDefaultPlot.Checked == true)
                    {
                        this.AddDefaultPlotTemplate();
                    }
                    else
                        this.AddPlot();

                }
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("general.error", exep.Message));
            }

        }

        /// <summary>
        /// Stores the chosen default template in the controller and then tells the host.
        /// Application errors are published; any other error is wrapped under a message key and
        /// rethrown to the form that raised the event.
        /// </summary>
        private void formAddPlot_OnSetDefaultPlotTemplate(int index, string defaultPlotTemplate, enPlotTypes type)
        {
            try
            {
                TaoDesignController.Instance.SetDefaultPlotTemplate(defaultPlotTemplate);
                this.OnSetDefaultPlotTemplate(index, defaultPlotTemplate, type);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSettingPlotAsDefaultPlotTemplate", exep.Message);
            }
        }

        /// <summary>
        /// Forwards template-list requests to the host. Both the controller and FormAddPlot raise
        /// these requests.
        /// </summary>
        private void HandlerOnGetTemplateList(enPlotTypes plotType)
        {
            try
            {
                this.OnGetTemplateList(plotType);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorGettingTemplateList", exep.Message);
            }
        }
        #endregion
        /// <summary>
        /// Menu wrapper for RemovePlot. The wrapped exception that RemovePlot rethrows is caught
        /// and published here.
        /// </summary>
        private void mnuRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.RemovePlot();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovePlot", exep.Message));
            }
        }

        /// <summary>
        /// Menu wrapper for AddPlot, publishing any errors.
        /// </summary>
        private void mnuAddPlot_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.AddPlot();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlot", exep.Message));
            }
        }

        /// <summary>
        /// Menu wrapper for adding a default plot, publishing any errors.
        /// </summary>
        private void mnuAddDefautPlot_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.AddDefaultPlotTemplate();
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddingDefaultPlotTemplate", exep.Message));
            }
        }

        /// <summary>
        /// Passes the controller's serialized page to the host for saving. Non-application errors
        /// are wrapped and rethrown to the controller.
        /// </summary>
        private void controller_OnSavePlotPageDesigner(string serialized_plotpage)
        {
            try
            {
                this.OnSavePlotPageDesigner(serialized_plotpage);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageDesigner", exep.Message);
            }
        }

        /// <summary>
        /// Passes the controller's schema request for the given plot type on to the host.
        /// </summary>
        private void controller_OnSchemaNeeded(enPlotTypes type)
        {
            try
            {
                this.OnSchemaNeeded(type);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorGettingDataSource", exep.Message);
            }
        }

        /// <summary>
        /// Passes the controller's serialized page to the host for Save As.
        /// </summary>
        private void controller_OnSaveAsPlotPageDesigner(string serialized_plotpage)
        {
            try
            {
                this.OnSaveAsPlotPageDesigner(serialized_plotpage);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingAsPlotPageDesigner", exep.Message);
            }
        }

        /// <summary>
        /// Passes the controller's serialized plot template to the host for saving.
        /// </summary>
        private void controller_OnSavePlotTemplate(string serialized_template)
        {
            try
            {
                this.OnSavePlotTemplate(serialized_template);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("business.taoDesignerController.ErrorSavingPlotTemplate", exep.Message);
            }
        }

        /// <summary>
        /// Loads the serialized page into the caller's XmlDocument, then writes it to the file the
        /// user picks. Both filter entries match *.xml. Nothing is written if the dialog is
        /// cancelled.
        /// </summary>
        private void controller_OnExportPlotPageDesigner(string serialized_plotpage, XmlDocument doc)
        {
            doc.LoadXml(serialized_plotpage);
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.Filter = "All Recognized Types|*.xml|XML file (*.png)|*.xml";
            sfd.OverwritePrompt = true;

            if (sfd.ShowDialog() == DialogResult.OK)
                doc.Save(sfd.FileName);
        }


        /// <summary>
        /// Derives the plot index from the node's depth: the root gives -1, a plot node gives its
        /// own Index, and a line node gives its parent's Index. For example, the second line under
        /// the third plot gives plotIndex 2 and line index 1.
        /// </summary>
        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                bool lineselected = false;
                int plotIndex;
                if (e.Node != TreeViewRoot)
                {
                    if (e.Node.Parent == TreeViewRoot)
                        plotIndex = e.Node.Index;
                    else
                    {
                        plotIndex = e.Node.Parent.Index;
                        lineselected = true;
                    }
                }
                else
                {
                    plotIndex = -1;
                    this.tabProperties.SelectedTab = this.tabSettings;
                }

                // While the page root is selected, the Data Source tab is removed and kept in
                // DataSourceTabPage. Selecting any plot or line adds it back at the end of the tab
                // list.
                if(plotIndex == -1)
                {
                    this.DataSourceTabPage = this.tabMapping;
                    this.tabProperties.TabPages.Remove(this.tabMapping);
                }
                else if(this.DataSourceTabPage != null)
                {
                    this.tabProperties.TabPages.Add(this.DataSourceTabPage);
                    this.DataSourceTabPage = null;
                }

                // Must come before the helper calls, because both helpers read the controller's
                // current plot index.
                controller.SetCurrentPlot(plotIndex);

                if (lineselected == true)
                {
                    AfterSelectPlotSeriesOnTreeView(plotIndex, e.Node.Index);
                }
                else
                {
                    AfterSelectPlotOnTreeView(plotIndex);
                }
                // The mapping grid is refilled only for a plot or line. For the page,
                // AfterSelectPlotOnTreeView clears it instead.
                if (plotIndex >= 0)
                {
                    grid.FillDataSource();
                }
            }
            catch (AquaChartingException sdatam)
            {
                MessagePublisher.publish(sdatam);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSelectingTreeViewer", exep.Message));
            }
        }

        /// <summary>
        /// A null argument means no plot is selected, so the page settings are shown in its place.
        /// </summary>
        private void viewer_OnPlotSettingsChanged(PlotSettings sett)
        {
            CurrentPlotSettings = sett;
            if (CurrentPlotSettings == null)
                settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
            else
                settingsViewer.SelectObject(new PropertyGridAdapter(new PlotSettingsPropertyGridWrapper(CurrentPlotSettings)));
        }


        /// <summary>
        /// Does the same as viewer_OnPlotSettingsChanged and also refreshes the grid's values. It
        /// is skipped once whenever IsNeedPlotRefresh was set to false beforehand.
        /// </summary>
        private void viewer_OnPlotSettingsNeedRefresh(PlotSettings sett)
        {
            if (this.IsNeedPlotRefresh == false)
            {
                this.IsNeedPlotRefresh = true;
                return;
            }


            CurrentPlotSettings = sett;
            if (CurrentPlotSettings == null)
                settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
            else
                settingsViewer.SelectObject(new PropertyGridAdapter(new PlotSettingsPropertyGridWrapper(CurrentPlotSettings)));
            settingsViewer.RefreshProperties();
        }

        /// <summary>
        /// Rebuilds the line nodes of the selected tree node. That node must be the plot's node,
        /// because AddLineInTreeNode uses its Index as the plot index.
        /// </summary>
        private void viewer_OnPlotLineAdded()
        {
            this.AddLineInTreeNode();
            this.modified = true;
        }

        /// <summary>
        /// Copies the new location and size into the current plot's settings, pushes them to the
        /// viewer and refreshes the grid so the new values show. CurrentPlotSettings must be set,
        /// meaning a plot is selected.
        /// </summary>
        private void viewer_OnResizePlot(Point location, int width, int height)
        {
            try
            {
                CurrentPlotSettings.PlotLocation = location;
                CurrentPlotSettings.PlotSize = new System.Drawing.Size(width, height);

                viewer.UpdatePlotSettings(CurrentPlotSettings);
                settingsViewer.RefreshProperties();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorResizePlot", ex.Message));
            }
        }

        /// <summary>
        /// Searches the current plot's line nodes for one whose text equals lineId; if several
        /// match, the last one wins. Index 0 is used when none matches. Selecting the node fires
        /// AfterSelect, which shows that line's settings.
        /// </summary>
        private void viewer_OnPlotLineSettingsChanged(string plotId, string lineId, SeriesSettings settings)
        {
            //modificar o arvore de settings
            int lineIndex = 0;
            foreach (TreeNode Plot in TreeViewRoot.Nodes[controller.GetCurrentPlotTemplate()].Nodes)
            {
                if (Plot.Text.Equals(lineId))
                {
                    lineIndex = Plot.Index;
                }
            }
            treeView.SelectedNode = TreeViewRoot.Nodes[controller.GetCurrentPlotTemplate()].Nodes[lineIndex];
            this.modified = true;
        }

        /// <summary>
        /// Selects the plot node first, because AddLineInTreeNode rebuilds lines under the selected
        /// node. The mapping grid is then refilled for the plot.
        /// </summary>
        private void viewer_OnPlotLineDeleted(string plotId, string lineId)
        {
            try
            {
                controller.SetCurrentPlot(plotId);
                treeView.SelectedNode = TreeViewRoot.Nodes[controller.GetCurrentPlotTemplate()];
                this.AddLineInTreeNode();
                grid.FillDataSource();
                this.modified = true;
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovingLine", exep.Message));
            }
        }

        /// <summary>
        /// Switches the current plot to -1 so that the controller returns and accepts page
        /// settings. It then writes the new row and column counts and moves the current plot to the
        /// last plot. Note that the argument order is (line, col).
        /// </summary>
        private void viewer_OnChangeTaoPlotPagesColsAndLines(int col, int line)
        {
            try
            {
                // Index of the last plot; for example, with four plots it is 3. With no plots it
                // is -1, which leaves the page selected.
                int numberOfPlots = TaoViewController.Instance.Plots.Count - 1; //for determine the last plot before changed plotpages


                controller.SetCurrentPlot(-1);
                PlotPageSettings plotpagesettings = (PlotPageSettings)controller.GetPlotPageSettings();
                plotpagesettings.SetNumberOfRowsColumns(line, col);
                controller.SetPlotPageSettings(plotpagesettings);

                controller.SetCurrentPlot(numberOfPlots);
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorChangingPlotPagesColsAndLines", ex.Message));
            }
            }

        private void button2_Click(object sender, System.EventArgs e)
        {
            try
            {
                viewer.ResetPlotViewsLocations();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorResetingPlotViewLocations", exep.Message));
            }
        }

        private void mnuCopyToCipBoard_Click(object sender, System.EventArgs e)
        {
            this.CopyToClipBoard();
        }

        private void mnuExportPlotPage_Click(object sender, System.EventArgs e)
        {
            this.ExportPlotPageToImage();
        }

        /// <summary>
        /// An empty id selects the page root and clears the viewer selection. Any other id makes
        /// that plot current and selects its tree node and viewer plot. Setting the tree selection
        /// also fires AfterSelect.
        /// </summary>
        private void viewer_OnSelectPlot(string PlotID)
        {
            try
            {
                int index;
                if (PlotID.Equals(""))
                {
                    this.controller.SetCurrentPlot(-1);
                    index = this.controller.GetCurrentPlotTemplate();
                    treeView.SelectedNode = TreeViewRoot;
                    viewer.UnSelectPlot();

                }
                else
                {
                    controller.SetCurrentPlot(PlotID);
                    index = controller.GetCurrentPlotTemplate();
                    treeView.SelectedNode = TreeViewRoot.Nodes[index];
                    viewer.SelectedPlot = index;
                }
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSelectingPlotView", exep.Message));
            }
        }

        /// <summary>
        /// Stores the dragged position in the current plot's settings and refreshes the grid. The
        /// viewer has already moved the plot.
        /// </summary>
        private void viewer_OnMovePlot(Point location)
        {
            try
            {
                CurrentPlotSettings.PlotLocation = location;

                settingsViewer.RefreshProperties();
            }
            catch (AquaChartingException aqex)
            {
                MessagePublisher.publish(aqex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorMovingPlot", exep.Message));
            }
        }

        /// <summary>
        /// Shared handler through which the viewer and grid report changes, and which saving uses
        /// to clear the flag.
        /// </summary>
        private void TaoPlotDesinger_OnModified(bool modified)
        {
            this.modified = modified;
        }

        /// <summary>
        /// Applies property grid edits that the wrappers do not write through themselves. The
        /// changed property's name and its parent (LeftAxis or BottomAxis) choose the target. The
        /// flags arrive as values whose text is compared with "Yes". Every edit marks the page
        /// modified.
        /// </summary>
        private void settingsViewer_OnChangedProperty(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            this.modified = true;
            String ChangedPropertyName = e.ChangedItem.PropertyDescriptor.Name;
            if (ChangedPropertyName.Equals("AxisAutoMax"))
            {

                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis") == true)
                {
                    // Turning auto max off freezes the value the axis last computed as its manual
                    // maximum. For example, if the auto maximum was 120, AxisMaxValue becomes 120.
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                        CurrentPlotSettings.LeftAxis.AxisAutoMax = true;
                    else
                    {
                        CurrentPlotSettings.LeftAxis.AxisAutoMax = false;
                        CurrentPlotSettings.LeftAxis.AxisMaxValue = CurrentPlotSettings.LeftAxis.AxisAutoMaxValue;
                    }
                }
                else if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis") == true)
                {
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                        CurrentPlotSettings.BottomAxis.AxisAutoMax = true;
                    else
                    {
                        CurrentPlotSettings.BottomAxis.AxisAutoMax = false;
                        CurrentPlotSettings.BottomAxis.AxisMaxValue = CurrentPlotSettings.BottomAxis.AxisAutoMaxValue;
                    }
                }
            }
            else if (ChangedPropertyName.Equals("AxisAutoMin"))
            {
                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis") == true)
                {
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                        CurrentPlotSettings.LeftAxis.AxisAutoMin = true;
                    else
                    {
                        CurrentPlotSettings.LeftAxis.AxisAutoMin = false;
                        CurrentPlotSettings.LeftAxis.AxisMinValue = CurrentPlotSettings.LeftAxis.AxisAutoMinValue;
                    }
                }
                else if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis") == true)
                {
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                        CurrentPlotSettings.BottomAxis.AxisAutoMin = true;
                    else
                    {
                        CurrentPlotSettings.BottomAxis.AxisAutoMin = false;
                        CurrentPlotSettings.BottomAxis.AxisMinValue = CurrentPlotSettings.BottomAxis.AxisAutoMinValue;
                    }
                }
            }

            // The inverted flag is read the same way for each axis.
            if (ChangedPropertyName.Equals("AxisInverted"))
            {

                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis") == true)
                {
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                    {
                        CurrentPlotSettings.LeftAxis.AxisInverted = true;

                    }
                    else
                    {
                        CurrentPlotSettings.LeftAxis.AxisInverted = false;
                    }
                }
                else if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis") == true)
                {
                    if (e.ChangedItem.Value.ToString().Equals("Yes"))
                    {
                        CurrentPlotSettings.BottomAxis.AxisInverted = true;
                    }
                    else
                    {
                        CurrentPlotSettings.BottomAxis.AxisInverted = false;
                    }
                }
            }

            // A manual maximum is accepted only while auto max is off. It is also copied into
            // AxisAutoMaxValue, so switching auto off later restores it.
            if (ChangedPropertyName.Equals("AxisMaxValue"))
            {

                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis") == true && CurrentPlotSettings.LeftAxis.AxisAutoMax == false)
                {
                    CurrentPlotSettings.LeftAxis.AxisMaxValue = (double)e.ChangedItem.Value;
                    CurrentPlotSettings.LeftAxis.AxisAutoMaxValue = (double)e.ChangedItem.Value;

                }
                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis") == true && CurrentPlotSettings.BottomAxis.AxisAutoMax == false)
                {
                    // The bottom axis edits dates. They are stored as OLE Automation date numbers,
                    // where whole days count from 30 December 1899 and noon adds 0.5.
                    CurrentPlotSettings.BottomAxis.AxisMaxValue = ((DateTime)e.ChangedItem.Value).ToOADate();
                    CurrentPlotSettings.BottomAxis.AxisAutoMaxValue = ((DateTime)e.ChangedItem.Value).ToOADate();
                }
            }

            // A manual minimum follows the same rules as the maximum, using the auto-min flags and
            // values.
            if (ChangedPropertyName.Equals("AxisMinValue"))
            {

                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis") == true && CurrentPlotSettings.LeftAxis.AxisAutoMin == false)
                {
                    CurrentPlotSettings.LeftAxis.AxisMinValue = (double)e.ChangedItem.Value;
                    CurrentPlotSettings.LeftAxis.AxisAutoMinValue = (double)e.ChangedItem.Value;

                }
                if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis") == true && CurrentPlotSettings.BottomAxis.AxisAutoMin == false)
                {
                    CurrentPlotSettings.BottomAxis.AxisMinValue = ((DateTime)e.ChangedItem.Value).ToOADate();
                    CurrentPlotSettings.BottomAxis.AxisAutoMinValue = ((DateTime)e.ChangedItem.Value).ToOADate();
                }
            }


            // Pushes the edit to the viewer according to the selection. A line node updates the
            // line as an MCL line or as an ordinary series line; a plot node updates the plot; the
            // page updates the page and renames the root node when Name changed.
            if (this.controller.GetCurrentPlotTemplate() != -1)
            {
                if (treeView.SelectedNode.Parent != TreeViewRoot)
                {
                    // The lookup by node text in the current plot tells whether the selected line
                    // is an MCL line. The object passed on is the stored plotLine, not the lookup
                    // result.
                    MCLLine mcl = PlotLine.GetMCLLine(treeView.SelectedNode.Text, (TAoPlot)TaoViewController.Instance.Plots[this.controller.GetCurrentPlotTemplate()]);
                    if (mcl != null)
                    {
                        viewer.UpdateMCLLinesSettings((MCLLine)plotLine, treeView.SelectedNode.Text);
                    }
                    else
                        viewer.UpdateSeriesSettings(plotLine);
                }
                else
                    viewer.UpdatePlotSettings(CurrentPlotSettings);
            }
            else
            {
                viewer.UpdatePlotPageSettings(plotPageSettings);
                if (e.ChangedItem.PropertyDescriptor.Name.Equals("Name"))
                {
                    TreeViewRoot.Text = e.ChangedItem.Value.ToString();
                }

            }

        }



        /// <summary>
        /// Re-applies the template to the plot at the viewer's selected index.
        /// </summary>
        private void controller_OnTemplateChanged()
        {
            TAoPlot plot = ((TAoPlot)TaoViewController.Instance.Plots[this.viewer.SelectedPlot]);
            plot.SetTemplate();
        }

        private void mnuEditPlotSettings_Click(object sender, System.EventArgs e)
        {
            this.viewer.PlotSettings();
        }

        /// <summary>
        /// Raises the host event straight away with the node's index, an empty template string and
        /// the PLOT type; the menu item starts hidden.
        /// </summary>
        private void mnuDefaultPlotTemplate_Click(object sender, System.EventArgs e)
        {
            this.OnSetDefaultPlotTemplate(treeView.SelectedNode.Index, "", enPlotTypes.PLOT);
        }

        private void mnuSavePlotAsPlotTemplate_Click(object sender, System.EventArgs e)
        {
            this.SavePlotAsTemplate();
        }


        /// <summary>
        /// Makes the plot named by the viewer current before RemovePlot, which acts on the current
        /// plot and asks for confirmation.
        /// </summary>
        private void viewer_onRemoveSelectPlot(string PlotID)
        {
            try
            {

                controller.SetCurrentPlot(PlotID);
                RemovePlot();
            }
            catch (Exception ex)
            {
                MessagePublisher.publishError(ex.Message, ex);
            }
        }

        /// <summary>
        /// Delete removes the current plot even when one of its line nodes is selected. The page
        /// root gets a warning instead.
        /// </summary>
        private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Delete)
                {
                    if (this.controller.GetCurrentPlotTemplate() == -1)
                    {
                        MessagePublisher.publishWarning("viewer.taoPlotPage.NoSelectPlotViewToDelete");
                        return;
                    }
                    RemovePlot();
                }
            }
            catch (Exception ex)
            {
                MessagePublisher.publishError(ex.Message, ex);
            }
        }

        /// <summary>
        /// Both this handler and settingsViewer_onRemoveSelectPlot ignore the id and remove the
        /// controller's current plot.
        /// </summary>
        private void grid_onRemoveSelectPlot(string PlotID)
        {
            try
            {
                RemovePlot();
            }
            catch (Exception ex)
            {

                MessagePublisher.publishError(ex.Message, ex);

            }
        }
        private void settingsViewer_onRemoveSelectPlot(string PlotID)
        {
            try
            {
                RemovePlot();
            }
            catch (Exception ex)
            {
                MessagePublisher.publishError(ex.Message, ex);
            }

        }

        private void grid_OnRefreshMapping()
        {
            this.RefreshPlots();
        }



        /// <summary>
        /// Removes each of the current plot's lines from the viewer by its node text, then draws
        /// the plot empty. The line nodes in the tree are left as they are.
        /// </summary>
        private void grid_OnClearPlotView()
        {
            if (controller.GetCurrentPlotTemplate() > -1)
            {
                for (int i = 0; i < TreeViewRoot.Nodes[controller.GetCurrentPlotTemplate()].Nodes.Count; i++)
                {
                    this.viewer.RemoveLine(controller.GetCurrentPlotTemplate(), TreeViewRoot.Nodes[controller.GetCurrentPlotTemplate()].Nodes[i].Text);
                }
                this.viewer.DrawEmptyPlot((TAoPlot)TaoViewController.Instance.Plots[this.controller.GetCurrentPlotTemplate()]);
            }

        }

        /// <summary>
        /// Titles follow the mapping: the chosen X column becomes the bottom axis title, and
        /// grid_OnChangeYColumn does the same for the left axis.
        /// </summary>
        private void grid_OnChangeXColumn(string XColumnName)
        {
            if (CurrentPlotSettings != null)
            {
                CurrentPlotSettings.BottomAxis.AxisTitle = XColumnName;
                this.viewer.UpdatePlotSettings(CurrentPlotSettings);
            }
        }

        private void grid_OnChangeYColumn(string YColumnName)
        {
            if (CurrentPlotSettings != null)
            {
                CurrentPlotSettings.LeftAxis.AxisTitle = YColumnName;
                this.viewer.UpdatePlotSettings(CurrentPlotSettings);
            }
        }

        #region Constructors


        /// <summary>
        /// Sets up the controller first, because the later subscriptions use it. Clear repeats the
        /// grid subscriptions for its replacement grid, so the two lists must stay the same.
        /// </summary>
        private void initialize()
        {

            try
            {
                InitializeController();
                grid = new telnetia.aoc.designer.controls.Grid();

                grid.OnGridMappingModified += new telnetia.aoc.designer.controls.Grid.ModifiedEvent(TaoPlotDesinger_OnModified);
                grid.onRemoveSelectPlot += new telnetia.aoc.designer.controls.Grid.OnRemoveSelectPlotEvent(this.grid_onRemoveSelectPlot);
                grid.OnRefreshMapping += new telnetia.aoc.designer.controls.Grid.OnRefreshMappingEvent(this.grid_OnRefreshMapping);
                grid.OnClearPlotView += new telnetia.aoc.designer.controls.Grid.OnClearPlotViewEvent(this.grid_OnClearPlotView);
                grid.onChangeXColumn += new telnetia.aoc.designer.controls.Grid.OnChangeXColumnEvent(this.grid_OnChangeXColumn);
                grid.onChangeYColumn += new telnetia.aoc.designer.controls.Grid.OnChangeYColumnEvent(this.grid_OnChangeYColumn);

                grid.OnGetClassificationValues += new telnetia.aoc.designer.controls.Grid.OnGetClassificationValuesEvent(this.grid_OnGetClassificationValues);
                grid.onGetDateTimeValues += new telnetia.aoc.designer.controls.Grid.OnGetDateTimeValuesEvent(this.grid_onGetDateTimeValues);


                grid.Dock = DockStyle.Fill;

                this.tabMapping.Controls.Add(grid);
                settingsViewer = new telnetia.aoc.designer.controls.SettingsViewer();
                settingsViewer.OnChangedProperty += new telnetia.aoc.designer.controls.SettingsViewer.OnChangedPorpertyEvent(settingsViewer_OnChangedProperty);
                settingsViewer.OnChangedDataFilterProperty += new telnetia.aoc.designer.controls.SettingsViewer.OnChangedDataFilterPropertyEvent(settingsViewer_OnChangedDataFilterProperty);
                settingsViewer.onRemoveSelectPlot += new telnetia.aoc.designer.controls.SettingsViewer.OnRemoveSelectPlotEvent(this.settingsViewer_onRemoveSelectPlot);

                settingsViewer.Dock = DockStyle.Fill;
                this.tabSettings.Controls.Add(settingsViewer);
                // The controller is a shared singleton, and these handlers subscribe to it
                // alongside the ones in InitializeController.
                controller.OnTemplateChanged += new telnetia.aoc.business.TaoDesignController.OnTemplateChangedEvent(controller_OnTemplateChanged);
                controller.OnExportPlotPageDesigner += new telnetia.aoc.business.TaoDesignController.OnExportPlotPageDesignerEvent(controller_OnExportPlotPageDesigner);
                this.controller.OnGetTemplateList += new TaoDesignController.GetTemplateListEvent(this.HandlerOnGetTemplateList);
                controller.OnPlotPageChangeName += new TaoDesignController.OnPlotPageChangeNameEvent(controller_OnPlotPageChangeName);

            }


            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                // Puts the inner exception's message, when there is one, into the message key
                // text.
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.CanNotBeOpened. Inner: " + (ex.InnerException != null ? ex.InnerException.Message : string.Empty), ex.Message, ex));
            }
        }


        #region TreeView
        /// <summary>
        /// Adiciona as linhas do plot selecionado atualmente  na TreeViement
        /// </summary>

        private void AddLineInTreeNode()
        {
            // Uses the selected node's Index as both the tree position and the Plots index, so a
            // plot node must be selected. Lines are listed template lines first, then MCL lines,
            // which is the same order AfterSelectPlotSeriesOnTreeView expects.
            TreeViewRoot.Nodes[treeView.SelectedNode.Index].Nodes.Clear();

            IList myPlot = PlotLine.GetPlotTemplateLines(((TAoPlot)TaoViewController.Instance.Plots[treeView.SelectedNode.Index]));
            IList mcl = PlotLine.GetMCLLines(((TAoPlot)TaoViewController.Instance.Plots[treeView.SelectedNode.Index]).PlotTemplate);

            foreach (PlotLine pl in mcl)
                myPlot.Add(pl);

            foreach (PlotLine Plot in myPlot)
                TreeViewRoot.Nodes[treeView.SelectedNode.Index].Nodes.Add(Plot.LineId);

            // When MCL lines exist, the entry at index mcl.Count - 1 of the combined list is kept
            // and selected. For example, with two template lines and one MCL line that is index 0.
            // Selecting it fires AfterSelect for that line.
            if (mcl.Count > 0)
            {
                plotLine = (PlotLine)myPlot[mcl.Count - 1];//se é MCL

                treeView.SelectedNode = TreeViewRoot.Nodes[treeView.SelectedNode.Index].Nodes[mcl.Count - 1];
                treeView.SelectedNode.ExpandAll();
            }

            treeView.ExpandAll();
        }


        /// <summary>
        /// Remove a linha do plot 
        /// selecionado atualmente do treeView
        /// </summary>

        private void RemoveLine()
        {
            // The next selection is the previous sibling line, or the plot node when the first
            // line is removed. The line is removed from the viewer first, by its node text.
            try
            {
                TreeNode NextNode;
                NextNode = treeView.SelectedNode.Parent;

                if (treeView.SelectedNode.Index > 0)
                {
                    NextNode = treeView.SelectedNode.Parent.Nodes[treeView.SelectedNode.Index - 1];
                }

                viewer.RemoveLine(controller.GetCurrentPlotTemplate(), treeView.SelectedNode.Text);
                // Detaching the handler stops the automatic reselection during Remove from running
                // the selection logic on a half-updated tree. The explicit selection afterwards
                // runs it once, with the handler attached again.
                treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);
                treeView.SelectedNode.Remove();
                treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
                treeView.SelectedNode = NextNode;

            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovingLine", exep.Message));
            }
        }


        #endregion


        #region Schema and Templates

        /// <summary>
        /// Returns the controller's plot type list, or null after publishing an error.
        /// </summary>
        private IList GetPlotTypeSchema()
        {
            try
            {
                return controller.GetPlotTypesList();
            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.CanNotGetPlotTypeList", exep.Message, exep));
            }
            return null;
        }

        #region Plot Settings
		
        //TaoPlotLinesSettings
        private IList CreateListWithTypes(IList ValueSettings)
        {
            // Converts each string by testing in order: integer values become Int16, then
            // booleans, then doubles, and anything else stays a string. If any conversion fails,
            // the error is published and an empty list is returned, dropping values already
            // converted.
            try
            {
                IList listToReturn = new ArrayList();
                foreach (string v in ValueSettings)
                {
                    if (telnetia.aoc.business.util.Util.IsInteger(v))
                        listToReturn.Add(Convert.ToInt16((v)));
                    else if (telnetia.aoc.business.util.Util.IsBoolean(v))
                        listToReturn.Add(Convert.ToBoolean((v)));
                    else if (telnetia.aoc.business.util.Util.IsDouble(v))
                        listToReturn.Add(Convert.ToDouble((v)));
                    else
                        listToReturn.Add((v));
                }
                return listToReturn;
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.CanNotLoadPlotSettings", exep.Message, exep));
            }
            return new ArrayList();
        }
        #endregion
        #endregion
        #region Viewer
        /// <summary>
        /// Creates the single viewer for the given page model, subscribes all of its events and
        /// docks it in the right panel. It is called only while no viewer exists.
        /// </summary>
        private void CreateViewer(Telnetia.Aoc.Storage.AocType lAocType)
        {
            try
            {
                this.viewer = new telnetia.aoc.viewer.controls.Viewer(lAocType);

                this.viewer.BackColor = System.Drawing.Color.White;
                this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
                this.viewer.Location = new System.Drawing.Point(0, 0);
                this.viewer.Name = "viewer";
                this.viewer.Size = new System.Drawing.Size(335, 458);
                this.viewer.TabIndex = 0;

                this.viewer.OnPlotLineSettingsChanged += new telnetia.aoc.viewer.controls.Viewer.PlotLineSettingsChanged(this.viewer_OnPlotLineSettingsChanged);
                this.viewer.OnChangeTaoPlotPagesColsAndLines += new telnetia.aoc.viewer.controls.Viewer.ChangePlotPagesColsAndLines(this.viewer_OnChangeTaoPlotPagesColsAndLines);
                this.viewer.OnSelectPlot += new telnetia.aoc.viewer.controls.Viewer.SelectPlotEvent(this.viewer_OnSelectPlot);
                this.viewer.OnMovePlot += new telnetia.aoc.viewer.controls.Viewer.MovePlotEvent(this.viewer_OnMovePlot);
                this.viewer.OnResizePlot += new telnetia.aoc.viewer.controls.Viewer.ResizePlotEvent(this.viewer_OnResizePlot);
                this.viewer.OnViewerModified += new telnetia.aoc.viewer.controls.Viewer.ModifiedEvent(this.TaoPlotDesinger_OnModified);
                this.viewer.OnPlotSettingsChanged += new telnetia.aoc.viewer.controls.Viewer.LegendChangedEvent(this.viewer_OnPlotSettingsChanged);
                this.viewer.OnPlotSettingsNeedRefresh += new telnetia.aoc.viewer.controls.Viewer.SettingsViewerMustBeRefreshedEvent(this.viewer_OnPlotSettingsNeedRefresh);
                this.viewer.OnPlotLineAdded += new telnetia.aoc.viewer.controls.Viewer.PlotLineAdded(this.viewer_OnPlotLineAdded);
                this.viewer.OnPlotLineDeleted += new telnetia.aoc.viewer.controls.Viewer.PlotLineDeleted(this.viewer_OnPlotLineDeleted);
                this.viewer.onRemoveSelectPlot += new telnetia.aoc.viewer.controls.Viewer.OnRemoveSelectPlotEvent(this.viewer_onRemoveSelectPlot);
                this.viewer.onRemoveAddedPlot += new telnetia.aoc.viewer.controls.Viewer.OnRemoveAddedPlotEvent(this.viewer_onRemoveAddedPlot);
                this.viewer.OnActivePageChange += new telnetia.aoc.viewer.controls.Viewer.OnActivePageChangeEvent(this.viewer_OnActivePageChange);



                this.pnlViewer.Controls.Add(viewer);
                // Static field through which TaoPlotView reaches this viewer.
                TaoPlotView.m_viewer = viewer;
            }
            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.CanNotCreateViewer", ex.Message, ex));
            }
        }
        #endregion
        #endregion

        #region Plot Page Designer
        /// <summary>
        /// Clears the tree and resets PlotCount, then creates and selects a root named after the
        /// page. That selection fires AfterSelect, which shows the page settings. Callers that load
        /// a page reset modified afterwards.
        /// </summary>
        private void AddNodePPD(String templateName)
        {
            try
            {
                CleanDesigner();
                TreeViewRoot = new TreeNode(templateName);
                treeView.Nodes.Add(TreeViewRoot);
                treeView.SelectedNode = TreeViewRoot;
                this.TaoPlotDesinger_OnModified(true);
                
            }
            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddTreeViewerNode", ex.Message, ex));
            }

        }

        /// <summary>
        /// For each plot stored in the page model, adds a node labelled with the plot's id and
        /// registers the plot with TaoViewController, so Plots[p] matches node p. It then adds line
        /// nodes, template lines first and MCL lines after.
        /// </summary>
        private void LoadPPD(String templateName, AocType root)
        {
            try
            {
                AddNodePPD(templateName);
                TAoPlotPage MyAoPlotPage = root.AoPlotPage;
                TAoPlotTemplate plotTemplate;
                // This local shadows the PlotCount field, so loading does not change the name
                // counter.
                int PlotCount = MyAoPlotPage.AoPlots.AoPlotCount;
                for (int p = 0; p < PlotCount; p++)
                {
                    plotTemplate = MyAoPlotPage.AoPlots.GetAoPlotAt(p);

                    TreeViewRoot.Nodes.Add(plotTemplate.GetId().myValue.ToString());

                    TAoPlot m_Plot = TaoViewController.Instance.AddPlot(plotTemplate);
                    IList myPlot = PlotLine.GetPlotTemplateLines(m_Plot);
                    IList mcl = PlotLine.GetMCLLines(m_Plot.PlotTemplate);

                    foreach (PlotLine pl in mcl)
                        myPlot.Add(pl);

                    if (myPlot != null)
                    {
                        for (int i = 0; i < myPlot.Count; i++)
                        {
                            TreeViewRoot.Nodes[p].Nodes.Add(new TreeNode(((PlotLine)myPlot[i]).LineId));
                        }
                    }
                    TreeViewRoot.Nodes[p].Expand();
                }
                treeView.SelectedNode = TreeViewRoot;
            }
            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorLoadTreeViewerNodes", ex.Message, ex));
            }
        }

        /// <summary>
        /// Finds the series settings whose Id is "PlotTemplate_Lines" and parses them into lines,
        /// returning an empty list when the template has none. GetPlotMCLines does the same for
        /// "MCL_LineSettings".
        /// </summary>
        private IList GetPlotTemplateLines(TAoPlot m_Plot)
        {
            if (m_Plot == null)
                throw new NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            //se plotTemplate tiver settings
            if (m_Plot.PlotTemplate.HasAoSeriesSettings())
                foreach (TAoSeriesSettings ss in m_Plot.PlotTemplate.MyAoSeriesSettingss)
                    if (ss.Id.ToString().Equals("PlotTemplate_Lines"))
                        return PlotLine.GetPlotTemplateLines(ss);
            return new ArrayList();
        }
        private IList GetPlotMCLines(TAoPlot m_Plot)
        {
            if (m_Plot == null)
                throw new NullReferenceException("TaoPlotTemplate instance in TAoPlotView is null!!");
            //se plotTemplate tiver settings
            if (m_Plot.PlotTemplate.HasAoSeriesSettings())
                foreach (TAoSeriesSettings ss in m_Plot.PlotTemplate.MyAoSeriesSettingss)
                    if (ss.Id.ToString().Equals("MCL_LineSettings"))
                        return PlotLine.GetPlotTemplateLines(ss);
            return new ArrayList();
        }
        #region PlotPageDesigner
        /// <summary>
        /// Empties the tree and restarts plot naming at 1.
        /// </summary>
        private void CleanDesigner()
        {

            try
            {
                this.treeView.Nodes.Clear();
                
                PlotCount = 1;
            }
            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorClearDesinger", ex.Message, ex));
            }
        }

        #endregion
        #region PlotTemplate Designer

        /// <summary>
        /// Appends a node for a newly added plot, labelled with its name and holding only its MCL
        /// lines. Selecting it fires AfterSelect for the new plot.
        /// </summary>
        private void AddPlotAtTreeView(TAoPlot plot)
        {
            try
            {
                TreeNode newNode = TreeViewRoot.Nodes.Add(plot.Name);
                foreach (PlotLine ln in PlotLine.GetMCLLines(plot.PlotTemplate))
                {
                    newNode.Nodes.Add(ln.LineId);
                }
                treeView.SelectedNode = newNode;
                treeView.SelectedNode.Expand();
                this.TaoPlotDesinger_OnModified(true);
            }
            catch (AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlotInTreeViewer", ex.Message, ex));
            }
        }


        #endregion

        /// <summary>
        /// Tests in sequence, and a later match overrides an earlier one. LINE needs the node's
        /// parent to be the plot at the controller's current index; otherwise a deeper node yields
        /// NONE.
        /// </summary>
        private NodeSelected GetTypeOfNodeSelected()
        {
            NodeSelected nodeSelected = NodeSelected.NONE;
            TreeNode n = this.treeView.SelectedNode;
            if (n != null)
            {
                if (n.Parent == TreeViewRoot) //se o nó selecionado for Plot
                {
                    nodeSelected = NodeSelected.PLOT;
                }

                if (n == TreeViewRoot) //se o nó selecionado for Page
                {
                    nodeSelected = NodeSelected.PAGE;
                }
                if (this.controller.GetCurrentPlotTemplate() != -1 && n.Parent == TreeViewRoot.Nodes[this.controller.GetCurrentPlotTemplate()])//se o nó selecionado for Line
                {
                    nodeSelected = NodeSelected.LINE;
                }
            }
            return nodeSelected;
        }

        /// <summary>
        /// Resets the controller and the shared Plots list. The tree is emptied with AfterSelect
        /// detached, so clearing triggers no selection logic. The property grid is emptied, the
        /// grid is replaced with a freshly subscribed one, and the cached settings are dropped.
        /// </summary>
        private void Clear()
        {
            controller.Clear();
            TaoViewController.Instance.Plots.Clear();
            treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);
            treeView.Nodes.Clear();
            treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
            this.settingsViewer.SelectObject(null);

            this.tabMapping.Controls.Clear();
            grid = new telnetia.aoc.designer.controls.Grid();

            grid.OnGridMappingModified += new telnetia.aoc.designer.controls.Grid.ModifiedEvent(TaoPlotDesinger_OnModified);
            grid.onRemoveSelectPlot += new telnetia.aoc.designer.controls.Grid.OnRemoveSelectPlotEvent(this.grid_onRemoveSelectPlot);
            grid.OnRefreshMapping += new telnetia.aoc.designer.controls.Grid.OnRefreshMappingEvent(grid_OnRefreshMapping);
            grid.OnClearPlotView += new telnetia.aoc.designer.controls.Grid.OnClearPlotViewEvent(this.grid_OnClearPlotView);
            grid.onChangeXColumn += new telnetia.aoc.designer.controls.Grid.OnChangeXColumnEvent(this.grid_OnChangeXColumn);
            grid.onChangeYColumn += new telnetia.aoc.designer.controls.Grid.OnChangeYColumnEvent(this.grid_OnChangeYColumn);
            grid.OnGetClassificationValues += new telnetia.aoc.designer.controls.Grid.OnGetClassificationValuesEvent(this.grid_OnGetClassificationValues);
            grid.onGetDateTimeValues += new telnetia.aoc.designer.controls.Grid.OnGetDateTimeValuesEvent(this.grid_onGetDateTimeValues);

            grid.Dock = DockStyle.Fill;

            this.tabMapping.Controls.Add(grid);


            plotPageSettings = null;
            CurrentPlotSettings = null;
            plotLine = null;
        }


        #region TreeView Events
        /// <summary>
        /// Controla o comportamento da TreeView
        /// Caso seja selecionado uma linha, será habilitado suas configurações no Plot Settings

        /// </summary>
        /// <param name="index">Index do treenode (plot) selecionado</param>
        private void AfterSelectPlotSeriesOnTreeView(int index, int lineIndex)
        {
            // Builds the same combined list as the tree, template lines then MCL lines, so
            // lineIndex maps directly to an entry. For example, index 3 with two template and two
            // MCL lines is the second MCL line. An empty list leaves the property grid unchanged.
            IList myPlot = PlotLine.GetPlotTemplateLines((TAoPlot)TaoViewController.Instance.Plots[index]);
            IList mcl = PlotLine.GetMCLLines(((TAoPlot)TaoViewController.Instance.Plots[index]).PlotTemplate);

            foreach (PlotLine pl in mcl)
                myPlot.Add(pl);

            if (myPlot.Count == 0)
                return;
            PlotLine plotLine = (PlotLine)myPlot[lineIndex];
            // Keeps the viewer's selected plot in step with the controller before the line's
            // settings are shown.
            if (this.viewer.SelectedPlot != this.controller.GetCurrentPlotTemplate())
                this.viewer.SelectedPlot = this.controller.GetCurrentPlotTemplate();
            this.plotLine = plotLine;
            settingsViewer.SelectObject(new PropertyGridAdapter(new SeriesSettingsPropertyGridWrapper(this.plotLine)));
        }

        /// <summary>
        /// A negative index shows the page settings, clears the viewer selection and empties the
        /// grid. Otherwise the plot's settings are shown, and axis limit fields are made read-only
        /// in the property grid while their auto flag is on. The grid is refreshed on every path,
        /// including errors.
        /// </summary>
        private void AfterSelectPlotOnTreeView(int index)
        {
            try
            {
                if (index < 0)
                {
                    CurrentPlotSettings = null;
                    plotPageSettings = controller.GetPlotPageSettings();

                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
                    viewer.UnSelectPlot();
                    grid.Clear();
                    return;
                }

                if (viewer.SelectedPlot != this.controller.GetCurrentPlotTemplate())
                    viewer.SelectedPlot = this.controller.GetCurrentPlotTemplate();
                
                CurrentPlotSettings = controller.GetPlotSettings();
                
                if (this.controller.GetCurrentPlotTemplate() != -1)
                {
                    CurrentPlotSettings = controller.GetPlotSettings();
                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotSettingsPropertyGridWrapper(CurrentPlotSettings)));
                }
                else
                {
                    plotPageSettings = controller.GetPlotPageSettings();
                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
                }

                // Each auto flag locks the matching value field by its full wrapper property path.
                // The bottom axis uses the date-time wrapper paths.
                if (CurrentPlotSettings.LeftAxis.AxisAutoMax)
                {
                    PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMaxValue");
                }
                if (CurrentPlotSettings.LeftAxis.AxisAutoMin)
                {
                    PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMinValue");
                }
                if (CurrentPlotSettings.BottomAxis.AxisAutoMax)
                {
                    PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMaxValue");
                }
                if (CurrentPlotSettings.BottomAxis.AxisAutoMin)
                {
                    PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMinValue");
                }
            }
            catch (telnetia.aoc.business.AquaChartingException AqEx)
            {
                settingsViewer.SelectObject(null);
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                settingsViewer.SelectObject(null);
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSelectingPlotView", ex.Message));
            }
            settingsViewer.Refresh();
        }

        /// <summary>
        /// Subscribes to the singleton controller's schema and save events, which the controller_
        /// handlers pass on to the host.
        /// </summary>
        private void InitializeController()
        {
            controller = TaoDesignController.Instance;
            controller.OnSchemaNeeded += new TaoDesignController.OnSchemaNeededEvent(this.controller_OnSchemaNeeded);

            controller.OnSavePlotTemplate += new TaoDesignController.OnSavePlotTemplateEvent(this.controller_OnSavePlotTemplate);
            controller.OnSavePlotPageDesigner += new TaoDesignController.OnSavePlotPageDesignerEvent(this.controller_OnSavePlotPageDesigner);
            controller.OnSaveAsPlotPageDesigner +=new TaoDesignController.OnSaveAsPlotPageDesignerEvent(this.controller_OnSaveAsPlotPageDesigner);
        }


        #endregion TreeView

        #endregion TreeView event

        #region public Methods
        /// <summary>
        /// Copia o pantopo de gárico no Clipboard
        /// </summary>
        public void CopyToClipBoard()
        {
            // Copies through the viewer and publishes any errors.
            try
            {
                this.viewer.CopyToClipBoard();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish( new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorCopyingPlotToClipBoard", exep.Message));
            }
		}

        /// <summary>
        /// Remove o TaoPlot selecionado.
        /// </summary>
        public void RemovePlot()
        {
            // Requires a current plot and a confirmation. It removes the tree node and the
            // controller template at the same index, redraws the viewer and selects the root. The
            // controller's current plot is then set to whatever index the viewer reports after
            // UnSelectPlot.
            try
            {
                if (this.controller.GetCurrentPlotTemplate() < 0) throw (new AquaChartingException("designer.taoPlotDesigner.PlotNotSelected"));

                if (MessagePublisher.publishQuestionOKCancel("designer.taoPlotDesigner.RemovePlot") == DialogResult.OK)
                {
                    // The controller's current plot index is also the plot's tree node index.
                    int index = this.controller.GetCurrentPlotTemplate();
                    if (index != -1)
                    {
                        TreeViewRoot.Nodes.RemoveAt(index);

                        controller.RemovePlotTemplate(index);
                        this.viewer.RefreshViewer();
                        this.viewer.SelectedPlot = 0;
                        this.viewer.Draw(false);
                        this.treeView.SelectedNode = this.TreeViewRoot;
                        this.viewer.UnSelectPlot();
                        controller.SetCurrentPlot(this.viewer.SelectedPlot);

                    }
                    else
                    {
                        MessagePublisher.publishStopMessage("designer.controls.TaoPlotDesigner.ErrorRemovingNegativeIndex");
                    }
                }

                
            }
            catch (AquaChartingException sisex)
            {
                MessagePublisher.publish(sisex);
            }
            catch (Exception exep)
            {
                // Other errors are wrapped and rethrown, so callers such as mnuRemove_Click
                // publish them.
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorRemovePlot", exep.Message);
            }
        }

        /// <summary>
        /// Exporta a página do Plot para uma imagem
        /// </summary>
        public void ExportPlotPageToImage()
        {
            try
            {
                this.viewer.ExportPlotPageToImage();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorExportPlotPageToImage", exep.Message));
            }

        }

        /// <summary>
        /// Hands the project id, connection string, plot name and multi-image flag to the viewer's
        /// export, publishing any errors.
        /// </summary>
        public void ExportPlotPageToImage2(int projectId, string connStr, string plotName, bool isMultiImage)
        {
            try
            {
                this.viewer.ExportPlotPageToImage2(projectId, connStr, plotName, isMultiImage);
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorExportPlotPageToImage", exep.Message));
            }

        }

        /// <summary>
        /// Regreca os plot's de acordo com o data source. 
        /// </summary>
        public void RefreshPlots()
        {
            // Checks the template first and stops with a message if it is invalid. It then
            // rebuilds every plot's line nodes, assuming one root child per Plots entry, redraws
            // the viewer and shows the settings for the current selection.
            try
            {
                if (!controller.ValidateTemplate())
                {
                    MessagePublisher.publish(new AquaChartingException("designer.TaoPlotDesign.InvalidPlotGrouping"));
                    return;
                }
                for (int index = 0; index < TaoViewController.Instance.Plots.Count; index++)
                {

                    TreeNode aux = TreeViewRoot.Nodes[index];

                    TAoPlot plot = (TAoPlot)TaoViewController.Instance.Plots[index];
                    aux.Nodes.Clear();
                    // Template lines come from TaoPlotView here, while the other tree builders use
                    // PlotLine.
                    foreach (PlotLine line1 in TaoPlotView.GetPlotTemplateLines(plot))
                    {
                        aux.Nodes.Add(line1.LineId);
                    }
                    foreach (PlotLine line2 in PlotLine.GetMCLLines(plot.PlotTemplate))
                    {
                        aux.Nodes.Add(line2.LineId);
                    }
                    aux.Expand();
                }

                CurrentPlotSettings = controller.GetPlotSettings();
                
                viewer.RefreshViewer();

                if (this.controller.GetCurrentPlotTemplate() != -1)
                {
                    CurrentPlotSettings = controller.GetPlotSettings();
                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotSettingsPropertyGridWrapper(CurrentPlotSettings)));
                }
                else
                {
                    plotPageSettings = controller.GetPlotPageSettings();
                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
                }
            }
            catch (telnetia.aoc.business.AquaChartingException AqEx)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(AqEx);
            }
            catch (System.Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("Business.TaoDesingController.QueryNotValid", ex.Message));
            }
        }

        /// <summary>
        /// Dá um zoon no viewer
        /// </summary>
        public void ZoomIn()
        {
            // Zoom and fit-to-page calls go straight to the viewer.
            this.viewer.ZoomIn();
        }

        /// <summary>
        /// Dá um zoon no viewer
        /// </summary>
        public void ZoomOut()
        {
            this.viewer.ZoomOut();
        }

        /// <summary>
        /// Ajusta a imagem para ela caber em página do plot
        /// </summary>
        public void FitToPage()
        {
            viewer.FitToPage();
        }

        /// <summary>
        /// Cria um novo Designer para edição de Planot Pages.
        /// </summary>
        public void NewPlotPageDesigner(String templateName, bool ReadOnly)
        {
            // When the current page has unsaved edits and was not read-only, the user is asked
            // first: Yes saves, No discards, and Cancel keeps the current page. The Save buttons
            // and readOnlyMode are set before the prompt, so they take the new value even if the
            // user cancels.
            try
            {
                bool CreateNewPPD = true;
                bool wasReadOnly = readOnlyMode;
                // Read-only mode only disables saving. The modified check below is skipped when
                // the previous page was read-only.
                this.toolBarSave.Enabled = !ReadOnly;
                this.toolBarSaveAs.Enabled = !ReadOnly;
                readOnlyMode = ReadOnly;

                // check if last file was modified
                if (modified == true && wasReadOnly == false)
                {
                    DialogResult cancelar = MessagePublisher.publishQuestion("designer.FormDesigner.AskToSave");

                    if (cancelar == DialogResult.Yes)
                    {
                        this.SavePlotPageDesigner();
                    }
                    if (cancelar == DialogResult.Cancel)
                    {
                        CreateNewPPD = false;
                    }
                }
                if (CreateNewPPD)
                {
                    this.Clear();


                    // The controller builds the new page model; an existing viewer is cleared and
                    // given the new model instead of being recreated.
                    AocType root = controller.CreatePlotPageDesign(templateName);

                    if (this.viewer != null)
                    {
                        viewer.UnSelectPlot();
                        viewer.ClearAll();
                        this.viewer.Aoc = root;

                    }
                    else
                    {
                        this.CreateViewer(root);
                    }
                    // AddNodePPD marks the page modified, so the flag is cleared after it.
                    AddNodePPD(templateName);
                    modified = false;

                }
            }
            catch (Exception ex)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorCreatePlotPageDesigner", ex.Message));
            }

        }
        /// <summary>
        /// Abre o Designer de ilan paes
        /// </summary>
        /// <param name="serializedTemplate"></param>
        public void OpenPlotPageDesigner(String templateName, string serializedTemplate, bool ReadOnly)
        {
            // Uses the same save prompt as NewPlotPageDesigner. It then clears everything and lets
            // the controller parse the serialized page. LoadPPD rebuilds the tree and the Plots
            // list, and the page settings take the given name.
            try
            {
                bool wasReadOnly = readOnlyMode;
                this.toolBarSave.Enabled = !ReadOnly;
                this.toolBarSaveAs.Enabled = !ReadOnly;
                readOnlyMode = ReadOnly;
                bool OpenNewPPD = true;

                // verifica se o arquivo anterior foi modificado
                if (modified == true && wasReadOnly == false)
                {
                    DialogResult cancelar = MessagePublisher.publishQuestion("designer.FormDesigner.AskToSave");

                    if (cancelar == DialogResult.Yes)
                    {
                        this.SavePlotPageDesigner();
                    }
                    if (cancelar == DialogResult.Cancel)
                    {
                        OpenNewPPD = false;
                    }
                }
                if (OpenNewPPD)
                {

                    Clear();
                    AocType root = controller.OpenPlotPageDesign(serializedTemplate, templateName);

                    if (this.viewer != null)
                    {
                        // Logs the time spent reusing the viewer.
                        telnetia.aoc.viewer.controls.Viewer.Log("TaoPlotDesigner´s OpenPlotPageDesigner p1:" + DateTime.Now);
                        viewer.UnSelectPlot();
                        viewer.ClearAll();
                        this.viewer.Aoc = root;
                        telnetia.aoc.viewer.controls.Viewer.Log("TaoPlotDesigner´s OpenPlotPageDesigner p2:" + DateTime.Now);

                    }
                    else
                    {
                        CreateViewer(root);
                    }


                    this.LoadPPD(templateName, root);

                    this.plotPageSettings = new PlotPageSettings(templateName);
                    plotPageSettings = controller.GetPlotPageSettings();
                    plotPageSettings.Name = templateName;
                    this.viewer.UpdatePlotPageSettings(plotPageSettings);

                    // Draws once with the last plot selected, then clears the viewer selection and
                    // selects the root. AfterSelect is detached meanwhile, so the controller's
                    // current plot is not changed.
                    if (TaoViewController.Instance.Plots.Count != 0)
                    {
                        //remove algum produblema no OpenPlotPageDesigner zicado
                        this.treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);
                        this.viewer.SelectedPlot = TaoViewController.Instance.Plots.Count - 1;
                        this.viewer.Draw(false);
                        this.viewer.SelectedPlot = -1;
                        this.treeView.SelectedNode = this.TreeViewRoot;
                        this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
                    }


                    //Until a problem of the TreeView of wont occupy a space of the opening.Manda to open all node of TreeView, 
                    //for when a plotPage is opened do not have the some TreeNodes over if.
                    this.treeView.ExpandAll();

                    modified = false;
                }
            }
            catch (AquaChartingException qex)
            {
                MessagePublisher.publish(qex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorOpenPlotPageDesigner", exep.Message);
            }
        }

        /// <summary>
        /// Gets the printable plot views from the viewer and hands them to the host, if any host
        /// subscribed.
        /// </summary>
        public void PrintPlotPage()
        {
            object[] tao_plot_views = this.viewer.PrintPlotPages();

            if (OnPrintPlotPage != null)
                this.OnPrintPlotPage(tao_plot_views);
        }

        public void PrintPlotPages()
        {
            this.viewer.Print();
        }

        /// <summary>
        /// Selecting the root afterwards shows the page settings.
        /// </summary>
        public void RearrangePlots()
        {
            viewer.ResetPlotViewsLocations();
            treeView.SelectedNode = TreeViewRoot;
        }

        public void SavePlotAsTemplate()
        {
            try
            {
                // Saves the current plot as a template through the controller. Non-application
                // errors are wrapped and rethrown.
                controller.SavePlotAsTemplate();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageAsTemplate", exep.Message);
            }
        }

        /// <summary>
        /// The modified flag is cleared only when the controller's save returns without throwing.
        /// </summary>
        public void SavePlotPageDesigner()
        {
            try
            {
                controller.SavePlotPageDesigner();
                TaoPlotDesinger_OnModified(false);
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageDesigner", exep.Message);
            }
        }
        /// <summary>
        /// Same as SavePlotPageDesigner but through Save As.
        /// </summary>
        public void SaveAsPlotPageDesigner()
        {
            try
            {
                controller.SaveAsPlotPageDesigner();
                TaoPlotDesinger_OnModified(false);
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingAsPlotPageDesigner", exep.Message);
            }
        }

        /// <summary>
        /// Cria um novo Plot no Designer.
        /// </summary>
        public void AddPlot()
        {
            // Starts at PlotCount and counts up until the name is free. For example, with
            // PlotCount 1 and Plot1 and Plot2 already present, it proposes Plot3 and leaves
            // PlotCount at 3.
            string plotName = "Plot" + PlotCount.ToString();
            while (this.controller.PlotNameExists(plotName))
            {
                plotName = "Plot" + (PlotCount += 1).ToString();
            }

            formAddPlot = new FormAddPlot(plotName);
            formAddPlot.OnGetTemplateList += new FormAddPlot.GetTemplateListEvent(HandlerOnGetTemplateList);
            formAddPlot.OnSetDefaultPlotTemplate += new FormAddPlot.SetDefaultPlotTemplate(this.formAddPlot_OnSetDefaultPlotTemplate);

            // The plot count before the dialog lets the failure paths tell whether a plot was
            // already added, and remove it.
            int numberPlots = TaoViewController.Instance.Plots.Count;
            try
            {
                DialogResult dr = formAddPlot.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    try
                    {
                        // A plot is added to the page only when the dialog returns OK.
                        this.OnAddingPlot();
                    }
                    catch (AquaChartingException acex)
                    {
                        MessagePublisher.publish(acex);
                    }
                    catch (Exception exep)
                    {
                        throw new AquaChartingException("designer.taoPlotDesigner.ErrorDrawingPlot", exep.Message);
                    }
                }
                
            }
            catch (AquaChartingException acex)
            {
                // Rolls back the name counter and any plot already added, then publishes the
                // error.
                this.PlotCount--;
                if (numberPlots != TaoViewController.Instance.Plots.Count)
                    controller.RemovePlotTemplate();
                MessagePublisher.publish(acex);
            }
            catch (Exception exep)
            {
                this.PlotCount--;
                if (numberPlots != TaoViewController.Instance.Plots.Count)
                    controller.RemovePlotTemplate();
                throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlot", exep.Message);
            }
            finally
            {
                // The form is disposed on every path.
                formAddPlot.Dispose();
            }
        }

        /// <summary>
        /// The controller adds a default plot of the PLOT type and makes it current; OnAddingPlot
        /// then shows it.
        /// </summary>
        public void AddDefaultPlotTemplate()
        {
            try
            {


                controller.AddNewDefaultPlot(enPlotTypes.PLOT);

                this.OnAddingPlot();

            }
            catch (AquaChartingException siex)
            {
                MessagePublisher.publish(siex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publish(new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddDefaultPlotTemplate", exep.Message));
            }

        }


        /// <summary>
        /// Records the page's row and column counts, then asks the viewer to check them against the
        /// new plot count. The new current plot gets a tree node. The whole page is redrawn if the
        /// grid changed; otherwise only the new plot is drawn. Its settings are then shown.
        /// </summary>
        private void OnAddingPlot()
        {
            try
            {
                int plotpagelines = TaoPlotPage.plotPageLines;
                int plotpagecolumns = TaoPlotPage.plotPageColumns;

                if (this.viewer.CheckTaoPlotPageColsAndLines(TaoViewController.Instance.Plots.Count)  )
                {
                    TAoPlot plot = ((TAoPlot)TaoViewController.Instance.Plots[this.controller.GetCurrentPlotTemplate()]);
                    this.AddPlotAtTreeView(plot);
                    if (plotpagelines != TaoPlotPage.plotPageLines || plotpagecolumns != TaoPlotPage.plotPageColumns)
                    {
                        this.viewer.Draw(true);
                    }
                    else
                    {
                        this.viewer.DrawAddPlotViewer(plot, true);
                    }
                    CurrentPlotSettings = controller.GetPlotSettings();
                    settingsViewer.SelectObject(new PropertyGridAdapter(new PlotSettingsPropertyGridWrapper(CurrentPlotSettings)));
                }
                
            }
            catch (telnetia.aoc.business.AquaChartingException acex)
            {
                telnetia.aoc.business.internacionalization.MessagePublisher.publish(acex);
            }
            catch (System.Exception exep)
            {
                throw new AquaChartingException("designer.taoPlotDesigner.ErrorDrawingPlot", exep.Message);
            }
            // Runs after the check whether it passed or not, and after a published error, but not
            // when the error is rethrown.
            PlotCount++;

        }


        /// <summary>
        /// Page navigation and page counts come straight from the viewer.
        /// </summary>
        public bool NextPage()
        {
            return this.viewer.NextPage();
        }

        public bool PriorPage()
        {

            return this.viewer.PreviousPage();
        }

        public int GetCurrentPage()
        {

            return this.viewer.GetCurrentPage();
        }

        public int GetPageCount()
        {
            return this.viewer.GetPageCount();
        }
        /// <summary>
        /// Passes the request to the viewer.
        /// </summary>
        public void PlotSettings()
        {
            this.viewer.PlotSettings();
        }

        /// <summary>
        /// Destroy todos recursos utilizados pelo CDC. Deve ser chamado antes da
        /// aplicação fechar.
        /// </summary>
        public void Destroy()
        {
            // The viewer must exist, so this is valid only after a page was created or opened.
            this.viewer.ClearAll();
            this.viewer.Dispose();
            controller.Clear();
        }
        #endregion

        /// <summary>
        /// Exports through the controller; errors of either kind are published with their message.
        /// </summary>
        public void ExportPlotPageDocument()
        {
            try
            {
                controller.ExportPlotPageDocument();
            }
            catch (AquaChartingException acex)
            {
                MessagePublisher.publishError(acex.Message, acex);
            }
            catch (Exception exep)
            {
                MessagePublisher.publishError(exep.Message, exep);
            }




        }

        /// <summary>
        /// Reloads the page settings into the property grid and renames the root node after the
        /// controller renames the page.
        /// </summary>
        private void controller_OnPlotPageChangeName(string NewPlotPageName)
        {
            plotPageSettings = controller.GetPlotPageSettings();
            settingsViewer.SelectObject(new PropertyGridAdapter(new PlotPageSettingsPropertyGridWrapper(plotPageSettings)));
            TreeViewRoot.Text = NewPlotPageName;

        }

        /// <summary>
        /// Loads an XML file and opens it as an editable page under a fixed name. The button starts
        /// hidden.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Title = "Open";
            openFile.RestoreDirectory = true;
            openFile.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                XmlDocument xmlD = new XmlDocument();
                xmlD.Load(openFile.FileName);
                string serializedTemplate = xmlD.OuterXml;
                this.OpenPlotPageDesigner("Qualquercoisa", serializedTemplate, false);
            }

        }

        /// <summary>
        /// Undoes the name counter and has the controller remove a plot template, using the
        /// overload that takes no index.
        /// </summary>
        private void viewer_onRemoveAddedPlot()
        {
            this.PlotCount--;
            this.controller.RemovePlotTemplate();
        }

        /// <summary>
        /// Forwards the viewer's page-navigation state to the host, if subscribed.
        /// </summary>
        private void viewer_OnActivePageChange(bool Next, bool Prior)
        {
            if (this.OnActivePageChange!=null)
                this.OnActivePageChange(Next, Prior);

        }

        /// <summary>
        /// Shows the wait cursor while the viewer redraws after a data filter change.
        /// </summary>
        private void settingsViewer_OnChangedDataFilterProperty(object changedDataProperty)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            viewer.RefreshViewer();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Keeps only non-null, non-NaN double values from the viewer's column data and packs them
        /// into an array of exactly c items. For example, [1.0, null, NaN, "x", 2.5] becomes [1.0,
        /// 2.5]. A null column result passes null to the grid.
        /// </summary>
        private void grid_OnGetClassificationValues(string columnName)
        {
            double[] values = null;
            object[] objs = this.viewer.GetData(columnName);

            if (objs != null)
            {
                double[] objsd = new double[objs.Length];

                int c = 0;
                for (int i = 0; i < objs.Length; i++)
                    if (objs[i] != null && objs[i].GetType() == typeof(double) && !Double.IsNaN((double)objs[i]) && objs[i].GetType() != typeof(DBNull))
                        objsd[c++] = (double)objs[i];

                // values holds only the c kept entries.
                values = new double[c];
                Array.Copy(objsd, values, c);
            }
            grid.SetClassificationValues(values);
        }

        /// <summary>
        /// Finds the target X column name and scans the source columns' mappings for the first one
        /// mapped to it. That source column's data is copied into a DateTime array for the grid, so
        /// each element must be a boxed DateTime. Nothing happens when the template has no source
        /// schema or no mapping matches.
        /// </summary>
        private void grid_onGetDateTimeValues()
        {
            TAoPlotTemplate template = this.controller.GetTAoPlotTemplate();
            if (!template.HasAoSrcSchema())
                return;


            String targetName = ((TAoPlotSchema)template.AoTgtSchema).GetAoPlotColumnAt(TAoStorageFactory.xTgtIdx).Name.ToString();
            for (int i = 0; i < ((TAoSchema2)template.AoSrcSchema).AoColumnCount; i++)
                for (int j = 0; j < ((TAoSchema2)template.AoSrcSchema).GetAoColumnAt(i).MapToCount; j++)
                    if (((TAoSchema2)template.AoSrcSchema).GetAoColumnAt(i).GetMapToAt(j).TgtName.ToString().Equals(targetName))
                    {
                        String srcName = ((TAoSchema2)template.AoSrcSchema).GetAoColumnAt(i).Name.ToString();
                        object[] objs = this.viewer.GetData(srcName);
                        DateTime[] objsDT = new DateTime[objs.Length];
                        objs.CopyTo(objsDT, 0);
                        grid.SetDateTimeValues(objsDT);
                        return;

                    }

        }

        private void PlotConstextMenu_Popup(object sender, EventArgs e)
        {

        }

        private void NewContextMenu_Popup(object sender, EventArgs e)
        {

        }






    }
}
