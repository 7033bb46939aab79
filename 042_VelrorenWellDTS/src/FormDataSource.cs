/*
 * Runs one wizard step in which the user picks or creates a package and opens a data source file
 * for import. Choosing a package loads its record into the shared settings, and that record
 * supplies the description. Opening a file loads it through the settings' reader and shows its
 * tables in the well grid. After each change, SetButtons works out again which actions are
 * enabled. Init must run before the form is shown, because the handlers use the settings, the
 * package store and the grid controller it wires up. Next checks the file against the mapping's
 * source fields before closing, and the caller reads the outcome from GetResult and DataChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.WellDTS
{
  /// <summary>
  /// Summary description for FormDataSource.
  /// </summary>
  public class FormDataSource : System.Windows.Forms.Form, INavigateForm
  {
    #region Private Constants
    /// <summary>
    /// Always item 0 of the package combo; selecting it starts new-package entry instead of loading
    /// a record, and it is refused as a real package name.
    /// </summary>
    private const string NEW_PACKAGE_CHOICE = "New Package...";
    #endregion

    #region Data Member

    /// <summary>
    /// Environment setting
    /// </summary>
    private EnvSettings m_settings;
    /// <summary>
    /// Access to DataBase & sheet
    /// </summary>
    private PackageDS m_pkgDS;
    /// <summary>
    /// controller for well info grid
    /// </summary>
    private WellInfoGridController m_wellGridCtrl;

    /// <summary>
    /// Outcome read by the caller through GetResult; Load resets it to None, the Next and Back
    /// handlers set it before closing, and ConfirmClose turns a confirmed plain close into Cancel.
    /// </summary>
    private NavigationResult m_result = NavigationResult.None;
    private System.Windows.Forms.Panel pnlClient;
    private System.Windows.Forms.Panel pnlRight;
    private System.Windows.Forms.GroupBox gboxNote;
    private System.Windows.Forms.Panel pnlBottom;
    private System.Windows.Forms.Panel pnlButtons;
    private System.Windows.Forms.ImageList imgList;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Panel pnlClientTop;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.ComboBox cboxPackagename;
    private System.Windows.Forms.CheckBox chkSaveChange;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.Label lblPackname;
    private System.Windows.Forms.TextBox txtDescription;
    private System.Windows.Forms.GroupBox gboxSelDataFile;
    private System.Windows.Forms.Label lblLASFilename;
    private System.Windows.Forms.Panel pnlClientClient;
    private System.Windows.Forms.Panel pnlDel;
    private System.Windows.Forms.ToolBar tbarDel;
    private System.Windows.Forms.ToolBarButton btnDelPackage;

    private System.Windows.Forms.Panel pnlOpen;
    private System.Windows.Forms.ToolBar tbarOpen;

    private System.Windows.Forms.TextBox txtFileName;
    private System.Windows.Forms.Label label1;
    private CustGrid dGridWell;
    private System.Windows.Forms.TextBox tboxNote;
    private System.Windows.Forms.GroupBox gBoxStep;
    private ToolBarButton btnOpenFile;
    /// <summary>
    /// Cleared only when the reader raises a COM error on load; while false, SetButtons keeps Next
    /// disabled. Each new load attempt sets it back to true first.
    /// </summary>
    private bool m_is_las_ver_ok = true;

    /// <summary>
    /// Reported through DataChanged; Load clears it, and selecting a package or using the open
    /// button sets it.
    /// </summary>
    private bool m_bChanged;

    /// <summary>
    /// True only after the current file loaded without error; ValidateData reloads the file when it
    /// is false, and setting NeedUpdateGui to true clears it.
    /// </summary>
    private bool m_bDSDataLoaded;

    /// <summary>
    /// When false, Load leaves the page as it was; a confirmed close sets it false, so showing the
    /// form again keeps the chosen package and file.
    /// </summary>
    private bool m_bNeedUpdateGui = true;
    #endregion

    #region Public Interfaces implementation
    public FormDataSource()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Created here, but only bound to the grid and reader in Init.
      m_wellGridCtrl = new WellInfoGridController();
    }

    /// <summary>
    /// Data initialization
    /// </summary>
    /// <param name="settings"></param>
    /// <param name="pkgDS"></param>
    public void Init(EnvSettings settings, PackageDS pkgDS)
    {
      m_settings = settings;

      m_pkgDS = pkgDS;

      // The grid is initialised before the controller is bound to it and to the settings' reader,
      // which later fills it from the loaded file.
      dGridWell.Init();
      m_wellGridCtrl.Init(dGridWell, m_settings.DSReader);
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( components != null ) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDataSource));
      this.pnlClient = new System.Windows.Forms.Panel();
      this.gBoxStep = new System.Windows.Forms.GroupBox();
      this.pnlClientClient = new System.Windows.Forms.Panel();
      this.dGridWell = new Velroren.WellDTS.CustGrid();
      this.label1 = new System.Windows.Forms.Label();
      this.pnlClientTop = new System.Windows.Forms.Panel();
      this.gboxSelDataFile = new System.Windows.Forms.GroupBox();
      this.pnlOpen = new System.Windows.Forms.Panel();
      this.tbarOpen = new System.Windows.Forms.ToolBar();
      this.btnOpenFile = new System.Windows.Forms.ToolBarButton();
      this.imgList = new System.Windows.Forms.ImageList(this.components);
      this.lblLASFilename = new System.Windows.Forms.Label();
      this.txtFileName = new System.Windows.Forms.TextBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.pnlDel = new System.Windows.Forms.Panel();
      this.tbarDel = new System.Windows.Forms.ToolBar();
      this.btnDelPackage = new System.Windows.Forms.ToolBarButton();
      this.cboxPackagename = new System.Windows.Forms.ComboBox();
      this.chkSaveChange = new System.Windows.Forms.CheckBox();
      this.lblDescription = new System.Windows.Forms.Label();
      this.lblPackname = new System.Windows.Forms.Label();
      this.txtDescription = new System.Windows.Forms.TextBox();
      this.pnlRight = new System.Windows.Forms.Panel();
      this.gboxNote = new System.Windows.Forms.GroupBox();
      this.tboxNote = new System.Windows.Forms.TextBox();
      this.pnlBottom = new System.Windows.Forms.Panel();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnHelp = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnNext = new System.Windows.Forms.Button();
      this.pnlClient.SuspendLayout();
      this.gBoxStep.SuspendLayout();
      this.pnlClientClient.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dGridWell)).BeginInit();
      this.pnlClientTop.SuspendLayout();
      this.gboxSelDataFile.SuspendLayout();
      this.pnlOpen.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.pnlDel.SuspendLayout();
      this.pnlRight.SuspendLayout();
      this.gboxNote.SuspendLayout();
      this.pnlBottom.SuspendLayout();
      this.pnlButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlClient
      // 
      this.pnlClient.AccessibleDescription = resources.GetString("pnlClient.AccessibleDescription");
      this.pnlClient.AccessibleName = resources.GetString("pnlClient.AccessibleName");
      this.pnlClient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlClient.Anchor")));
      this.pnlClient.AutoScroll = ((bool)(resources.GetObject("pnlClient.AutoScroll")));
      this.pnlClient.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlClient.AutoScrollMargin")));
      this.pnlClient.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlClient.AutoScrollMinSize")));
      this.pnlClient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlClient.BackgroundImage")));
      this.pnlClient.Controls.Add(this.gBoxStep);
      this.pnlClient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlClient.Dock")));
      this.pnlClient.Enabled = ((bool)(resources.GetObject("pnlClient.Enabled")));
      this.pnlClient.Font = ((System.Drawing.Font)(resources.GetObject("pnlClient.Font")));
      this.pnlClient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlClient.ImeMode")));
      this.pnlClient.Location = ((System.Drawing.Point)(resources.GetObject("pnlClient.Location")));
      this.pnlClient.Name = "pnlClient";
      this.pnlClient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlClient.RightToLeft")));
      this.pnlClient.Size = ((System.Drawing.Size)(resources.GetObject("pnlClient.Size")));
      this.pnlClient.TabIndex = ((int)(resources.GetObject("pnlClient.TabIndex")));
      this.pnlClient.Text = resources.GetString("pnlClient.Text");
      this.pnlClient.Visible = ((bool)(resources.GetObject("pnlClient.Visible")));
      // 
      // gBoxStep
      // 
      this.gBoxStep.AccessibleDescription = resources.GetString("gBoxStep.AccessibleDescription");
      this.gBoxStep.AccessibleName = resources.GetString("gBoxStep.AccessibleName");
      this.gBoxStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gBoxStep.Anchor")));
      this.gBoxStep.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gBoxStep.BackgroundImage")));
      this.gBoxStep.Controls.Add(this.pnlClientClient);
      this.gBoxStep.Controls.Add(this.pnlClientTop);
      this.gBoxStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gBoxStep.Dock")));
      this.gBoxStep.Enabled = ((bool)(resources.GetObject("gBoxStep.Enabled")));
      this.gBoxStep.Font = ((System.Drawing.Font)(resources.GetObject("gBoxStep.Font")));
      this.gBoxStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gBoxStep.ImeMode")));
      this.gBoxStep.Location = ((System.Drawing.Point)(resources.GetObject("gBoxStep.Location")));
      this.gBoxStep.Name = "gBoxStep";
      this.gBoxStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gBoxStep.RightToLeft")));
      this.gBoxStep.Size = ((System.Drawing.Size)(resources.GetObject("gBoxStep.Size")));
      this.gBoxStep.TabIndex = ((int)(resources.GetObject("gBoxStep.TabIndex")));
      this.gBoxStep.TabStop = false;
      this.gBoxStep.Text = resources.GetString("gBoxStep.Text");
      this.gBoxStep.Visible = ((bool)(resources.GetObject("gBoxStep.Visible")));
      // 
      // pnlClientClient
      // 
      this.pnlClientClient.AccessibleDescription = resources.GetString("pnlClientClient.AccessibleDescription");
      this.pnlClientClient.AccessibleName = resources.GetString("pnlClientClient.AccessibleName");
      this.pnlClientClient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlClientClient.Anchor")));
      this.pnlClientClient.AutoScroll = ((bool)(resources.GetObject("pnlClientClient.AutoScroll")));
      this.pnlClientClient.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlClientClient.AutoScrollMargin")));
      this.pnlClientClient.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlClientClient.AutoScrollMinSize")));
      this.pnlClientClient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlClientClient.BackgroundImage")));
      this.pnlClientClient.Controls.Add(this.dGridWell);
      this.pnlClientClient.Controls.Add(this.label1);
      this.pnlClientClient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlClientClient.Dock")));
      this.pnlClientClient.Enabled = ((bool)(resources.GetObject("pnlClientClient.Enabled")));
      this.pnlClientClient.Font = ((System.Drawing.Font)(resources.GetObject("pnlClientClient.Font")));
      this.pnlClientClient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlClientClient.ImeMode")));
      this.pnlClientClient.Location = ((System.Drawing.Point)(resources.GetObject("pnlClientClient.Location")));
      this.pnlClientClient.Name = "pnlClientClient";
      this.pnlClientClient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlClientClient.RightToLeft")));
      this.pnlClientClient.Size = ((System.Drawing.Size)(resources.GetObject("pnlClientClient.Size")));
      this.pnlClientClient.TabIndex = ((int)(resources.GetObject("pnlClientClient.TabIndex")));
      this.pnlClientClient.Text = resources.GetString("pnlClientClient.Text");
      this.pnlClientClient.Visible = ((bool)(resources.GetObject("pnlClientClient.Visible")));
      // 
      // dGridWell
      // 
      this.dGridWell.AccessibleDescription = resources.GetString("dGridWell.AccessibleDescription");
      this.dGridWell.AccessibleName = resources.GetString("dGridWell.AccessibleName");
      this.dGridWell.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dGridWell.Anchor")));
      this.dGridWell.AutoResizeLastCol = false;
      this.dGridWell.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dGridWell.BackgroundImage")));
      this.dGridWell.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dGridWell.CaptionFont")));
      this.dGridWell.CaptionText = resources.GetString("dGridWell.CaptionText");
      this.dGridWell.CaptionVisible = false;
      this.dGridWell.Cols = 0;
      this.dGridWell.CurrentRow = -1;
      this.dGridWell.CustRowHeaderWidth = 0;
      this.dGridWell.DataMember = "";
      this.dGridWell.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dGridWell.Dock")));
      this.dGridWell.Enabled = ((bool)(resources.GetObject("dGridWell.Enabled")));
      this.dGridWell.Font = ((System.Drawing.Font)(resources.GetObject("dGridWell.Font")));
      this.dGridWell.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dGridWell.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dGridWell.ImeMode")));
      this.dGridWell.Location = ((System.Drawing.Point)(resources.GetObject("dGridWell.Location")));
      this.dGridWell.Name = "dGridWell";
      this.dGridWell.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dGridWell.RightToLeft")));
      this.dGridWell.RowHeaderVisible = false;
      this.dGridWell.Size = ((System.Drawing.Size)(resources.GetObject("dGridWell.Size")));
      this.dGridWell.TabIndex = ((int)(resources.GetObject("dGridWell.TabIndex")));
      this.dGridWell.Visible = ((bool)(resources.GetObject("dGridWell.Visible")));
      // 
      // label1
      // 
      this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
      this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
      this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
      this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
      this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
      this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
      this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
      this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
      this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
      this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
      this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
      this.label1.Name = "label1";
      this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
      this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
      this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
      this.label1.Text = resources.GetString("label1.Text");
      this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
      this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
      // 
      // pnlClientTop
      // 
      this.pnlClientTop.AccessibleDescription = resources.GetString("pnlClientTop.AccessibleDescription");
      this.pnlClientTop.AccessibleName = resources.GetString("pnlClientTop.AccessibleName");
      this.pnlClientTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlClientTop.Anchor")));
      this.pnlClientTop.AutoScroll = ((bool)(resources.GetObject("pnlClientTop.AutoScroll")));
      this.pnlClientTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlClientTop.AutoScrollMargin")));
      this.pnlClientTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlClientTop.AutoScrollMinSize")));
      this.pnlClientTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlClientTop.BackgroundImage")));
      this.pnlClientTop.Controls.Add(this.gboxSelDataFile);
      this.pnlClientTop.Controls.Add(this.groupBox2);
      this.pnlClientTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlClientTop.Dock")));
      this.pnlClientTop.Enabled = ((bool)(resources.GetObject("pnlClientTop.Enabled")));
      this.pnlClientTop.Font = ((System.Drawing.Font)(resources.GetObject("pnlClientTop.Font")));
      this.pnlClientTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlClientTop.ImeMode")));
      this.pnlClientTop.Location = ((System.Drawing.Point)(resources.GetObject("pnlClientTop.Location")));
      this.pnlClientTop.Name = "pnlClientTop";
      this.pnlClientTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlClientTop.RightToLeft")));
      this.pnlClientTop.Size = ((System.Drawing.Size)(resources.GetObject("pnlClientTop.Size")));
      this.pnlClientTop.TabIndex = ((int)(resources.GetObject("pnlClientTop.TabIndex")));
      this.pnlClientTop.Text = resources.GetString("pnlClientTop.Text");
      this.pnlClientTop.Visible = ((bool)(resources.GetObject("pnlClientTop.Visible")));
      // 
      // gboxSelDataFile
      // 
      this.gboxSelDataFile.AccessibleDescription = resources.GetString("gboxSelDataFile.AccessibleDescription");
      this.gboxSelDataFile.AccessibleName = resources.GetString("gboxSelDataFile.AccessibleName");
      this.gboxSelDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gboxSelDataFile.Anchor")));
      this.gboxSelDataFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gboxSelDataFile.BackgroundImage")));
      this.gboxSelDataFile.Controls.Add(this.pnlOpen);
      this.gboxSelDataFile.Controls.Add(this.lblLASFilename);
      this.gboxSelDataFile.Controls.Add(this.txtFileName);
      this.gboxSelDataFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gboxSelDataFile.Dock")));
      this.gboxSelDataFile.Enabled = ((bool)(resources.GetObject("gboxSelDataFile.Enabled")));
      this.gboxSelDataFile.Font = ((System.Drawing.Font)(resources.GetObject("gboxSelDataFile.Font")));
      this.gboxSelDataFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gboxSelDataFile.ImeMode")));
      this.gboxSelDataFile.Location = ((System.Drawing.Point)(resources.GetObject("gboxSelDataFile.Location")));
      this.gboxSelDataFile.Name = "gboxSelDataFile";
      this.gboxSelDataFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gboxSelDataFile.RightToLeft")));
      this.gboxSelDataFile.Size = ((System.Drawing.Size)(resources.GetObject("gboxSelDataFile.Size")));
      this.gboxSelDataFile.TabIndex = ((int)(resources.GetObject("gboxSelDataFile.TabIndex")));
      this.gboxSelDataFile.TabStop = false;
      this.gboxSelDataFile.Text = resources.GetString("gboxSelDataFile.Text");
      this.gboxSelDataFile.Visible = ((bool)(resources.GetObject("gboxSelDataFile.Visible")));
      // 
      // pnlOpen
      // 
      this.pnlOpen.AccessibleDescription = resources.GetString("pnlOpen.AccessibleDescription");
      this.pnlOpen.AccessibleName = resources.GetString("pnlOpen.AccessibleName");
      this.pnlOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlOpen.Anchor")));
      this.pnlOpen.AutoScroll = ((bool)(resources.GetObject("pnlOpen.AutoScroll")));
      this.pnlOpen.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlOpen.AutoScrollMargin")));
      this.pnlOpen.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlOpen.AutoScrollMinSize")));
      this.pnlOpen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlOpen.BackgroundImage")));
      this.pnlOpen.Controls.Add(this.tbarOpen);
      this.pnlOpen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlOpen.Dock")));
      this.pnlOpen.Enabled = ((bool)(resources.GetObject("pnlOpen.Enabled")));
      this.pnlOpen.Font = ((System.Drawing.Font)(resources.GetObject("pnlOpen.Font")));
      this.pnlOpen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlOpen.ImeMode")));
      this.pnlOpen.Location = ((System.Drawing.Point)(resources.GetObject("pnlOpen.Location")));
      this.pnlOpen.Name = "pnlOpen";
      this.pnlOpen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlOpen.RightToLeft")));
      this.pnlOpen.Size = ((System.Drawing.Size)(resources.GetObject("pnlOpen.Size")));
      this.pnlOpen.TabIndex = ((int)(resources.GetObject("pnlOpen.TabIndex")));
      this.pnlOpen.Text = resources.GetString("pnlOpen.Text");
      this.pnlOpen.Visible = ((bool)(resources.GetObject("pnlOpen.Visible")));
      // 
      // tbarOpen
      // 
      this.tbarOpen.AccessibleDescription = resources.GetString("tbarOpen.AccessibleDescription");
      this.tbarOpen.AccessibleName = resources.GetString("tbarOpen.AccessibleName");
      this.tbarOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarOpen.Anchor")));
      this.tbarOpen.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("tbarOpen.Appearance")));
      this.tbarOpen.AutoSize = ((bool)(resources.GetObject("tbarOpen.AutoSize")));
      this.tbarOpen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarOpen.BackgroundImage")));
      this.tbarOpen.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnOpenFile});
      this.tbarOpen.ButtonSize = ((System.Drawing.Size)(resources.GetObject("tbarOpen.ButtonSize")));
      this.tbarOpen.Divider = false;
      this.tbarOpen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarOpen.Dock")));
      this.tbarOpen.DropDownArrows = ((bool)(resources.GetObject("tbarOpen.DropDownArrows")));
      this.tbarOpen.Enabled = ((bool)(resources.GetObject("tbarOpen.Enabled")));
      this.tbarOpen.Font = ((System.Drawing.Font)(resources.GetObject("tbarOpen.Font")));
      this.tbarOpen.ImageList = this.imgList;
      this.tbarOpen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarOpen.ImeMode")));
      this.tbarOpen.Location = ((System.Drawing.Point)(resources.GetObject("tbarOpen.Location")));
      this.tbarOpen.Name = "tbarOpen";
      this.tbarOpen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarOpen.RightToLeft")));
      this.tbarOpen.ShowToolTips = ((bool)(resources.GetObject("tbarOpen.ShowToolTips")));
      this.tbarOpen.Size = ((System.Drawing.Size)(resources.GetObject("tbarOpen.Size")));
      this.tbarOpen.TabIndex = ((int)(resources.GetObject("tbarOpen.TabIndex")));
      this.tbarOpen.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("tbarOpen.TextAlign")));
      this.tbarOpen.Visible = ((bool)(resources.GetObject("tbarOpen.Visible")));
      this.tbarOpen.Wrappable = ((bool)(resources.GetObject("tbarOpen.Wrappable")));
      this.tbarOpen.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarOpen_ButtonClick);
      // 
      // btnOpenFile
      // 
      this.btnOpenFile.Enabled = ((bool)(resources.GetObject("btnOpenFile.Enabled")));
      this.btnOpenFile.ImageIndex = ((int)(resources.GetObject("btnOpenFile.ImageIndex")));
      this.btnOpenFile.Text = resources.GetString("btnOpenFile.Text");
      this.btnOpenFile.ToolTipText = resources.GetString("btnOpenFile.ToolTipText");
      this.btnOpenFile.Visible = ((bool)(resources.GetObject("btnOpenFile.Visible")));
      // 
      // imgList
      // 
      this.imgList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imgList.ImageSize")));
      this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
      this.imgList.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // lblLASFilename
      // 
      this.lblLASFilename.AccessibleDescription = resources.GetString("lblLASFilename.AccessibleDescription");
      this.lblLASFilename.AccessibleName = resources.GetString("lblLASFilename.AccessibleName");
      this.lblLASFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLASFilename.Anchor")));
      this.lblLASFilename.AutoSize = ((bool)(resources.GetObject("lblLASFilename.AutoSize")));
      this.lblLASFilename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLASFilename.Dock")));
      this.lblLASFilename.Enabled = ((bool)(resources.GetObject("lblLASFilename.Enabled")));
      this.lblLASFilename.Font = ((System.Drawing.Font)(resources.GetObject("lblLASFilename.Font")));
      this.lblLASFilename.Image = ((System.Drawing.Image)(resources.GetObject("lblLASFilename.Image")));
      this.lblLASFilename.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLASFilename.ImageAlign")));
      this.lblLASFilename.ImageIndex = ((int)(resources.GetObject("lblLASFilename.ImageIndex")));
      this.lblLASFilename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLASFilename.ImeMode")));
      this.lblLASFilename.Location = ((System.Drawing.Point)(resources.GetObject("lblLASFilename.Location")));
      this.lblLASFilename.Name = "lblLASFilename";
      this.lblLASFilename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLASFilename.RightToLeft")));
      this.lblLASFilename.Size = ((System.Drawing.Size)(resources.GetObject("lblLASFilename.Size")));
      this.lblLASFilename.TabIndex = ((int)(resources.GetObject("lblLASFilename.TabIndex")));
      this.lblLASFilename.Text = resources.GetString("lblLASFilename.Text");
      this.lblLASFilename.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLASFilename.TextAlign")));
      this.lblLASFilename.Visible = ((bool)(resources.GetObject("lblLASFilename.Visible")));
      // 
      // txtFileName
      // 
      this.txtFileName.AccessibleDescription = resources.GetString("txtFileName.AccessibleDescription");
      this.txtFileName.AccessibleName = resources.GetString("txtFileName.AccessibleName");
      this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtFileName.Anchor")));
      this.txtFileName.AutoSize = ((bool)(resources.GetObject("txtFileName.AutoSize")));
      this.txtFileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtFileName.BackgroundImage")));
      this.txtFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtFileName.Dock")));
      this.txtFileName.Enabled = ((bool)(resources.GetObject("txtFileName.Enabled")));
      this.txtFileName.Font = ((System.Drawing.Font)(resources.GetObject("txtFileName.Font")));
      this.txtFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtFileName.ImeMode")));
      this.txtFileName.Location = ((System.Drawing.Point)(resources.GetObject("txtFileName.Location")));
      this.txtFileName.MaxLength = ((int)(resources.GetObject("txtFileName.MaxLength")));
      this.txtFileName.Multiline = ((bool)(resources.GetObject("txtFileName.Multiline")));
      this.txtFileName.Name = "txtFileName";
      this.txtFileName.PasswordChar = ((char)(resources.GetObject("txtFileName.PasswordChar")));
      this.txtFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtFileName.RightToLeft")));
      this.txtFileName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtFileName.ScrollBars")));
      this.txtFileName.Size = ((System.Drawing.Size)(resources.GetObject("txtFileName.Size")));
      this.txtFileName.TabIndex = ((int)(resources.GetObject("txtFileName.TabIndex")));
      this.txtFileName.Text = resources.GetString("txtFileName.Text");
      this.txtFileName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtFileName.TextAlign")));
      this.txtFileName.Visible = ((bool)(resources.GetObject("txtFileName.Visible")));
      this.txtFileName.WordWrap = ((bool)(resources.GetObject("txtFileName.WordWrap")));
      // 
      // groupBox2
      // 
      this.groupBox2.AccessibleDescription = resources.GetString("groupBox2.AccessibleDescription");
      this.groupBox2.AccessibleName = resources.GetString("groupBox2.AccessibleName");
      this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox2.Anchor")));
      this.groupBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox2.BackgroundImage")));
      this.groupBox2.Controls.Add(this.pnlDel);
      this.groupBox2.Controls.Add(this.cboxPackagename);
      this.groupBox2.Controls.Add(this.chkSaveChange);
      this.groupBox2.Controls.Add(this.lblDescription);
      this.groupBox2.Controls.Add(this.lblPackname);
      this.groupBox2.Controls.Add(this.txtDescription);
      this.groupBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox2.Dock")));
      this.groupBox2.Enabled = ((bool)(resources.GetObject("groupBox2.Enabled")));
      this.groupBox2.Font = ((System.Drawing.Font)(resources.GetObject("groupBox2.Font")));
      this.groupBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox2.ImeMode")));
      this.groupBox2.Location = ((System.Drawing.Point)(resources.GetObject("groupBox2.Location")));
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox2.RightToLeft")));
      this.groupBox2.Size = ((System.Drawing.Size)(resources.GetObject("groupBox2.Size")));
      this.groupBox2.TabIndex = ((int)(resources.GetObject("groupBox2.TabIndex")));
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = resources.GetString("groupBox2.Text");
      this.groupBox2.Visible = ((bool)(resources.GetObject("groupBox2.Visible")));
      // 
      // pnlDel
      // 
      this.pnlDel.AccessibleDescription = resources.GetString("pnlDel.AccessibleDescription");
      this.pnlDel.AccessibleName = resources.GetString("pnlDel.AccessibleName");
      this.pnlDel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlDel.Anchor")));
      this.pnlDel.AutoScroll = ((bool)(resources.GetObject("pnlDel.AutoScroll")));
      this.pnlDel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlDel.AutoScrollMargin")));
      this.pnlDel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlDel.AutoScrollMinSize")));
      this.pnlDel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlDel.BackgroundImage")));
      this.pnlDel.Controls.Add(this.tbarDel);
      this.pnlDel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlDel.Dock")));
      this.pnlDel.Enabled = ((bool)(resources.GetObject("pnlDel.Enabled")));
      this.pnlDel.Font = ((System.Drawing.Font)(resources.GetObject("pnlDel.Font")));
      this.pnlDel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlDel.ImeMode")));
      this.pnlDel.Location = ((System.Drawing.Point)(resources.GetObject("pnlDel.Location")));
      this.pnlDel.Name = "pnlDel";
      this.pnlDel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlDel.RightToLeft")));
      this.pnlDel.Size = ((System.Drawing.Size)(resources.GetObject("pnlDel.Size")));
      this.pnlDel.TabIndex = ((int)(resources.GetObject("pnlDel.TabIndex")));
      this.pnlDel.Text = resources.GetString("pnlDel.Text");
      this.pnlDel.Visible = ((bool)(resources.GetObject("pnlDel.Visible")));
      // 
      // tbarDel
      // 
      this.tbarDel.AccessibleDescription = resources.GetString("tbarDel.AccessibleDescription");
      this.tbarDel.AccessibleName = resources.GetString("tbarDel.AccessibleName");
      this.tbarDel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbarDel.Anchor")));
      this.tbarDel.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("tbarDel.Appearance")));
      this.tbarDel.AutoSize = ((bool)(resources.GetObject("tbarDel.AutoSize")));
      this.tbarDel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbarDel.BackgroundImage")));
      this.tbarDel.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnDelPackage});
      this.tbarDel.ButtonSize = ((System.Drawing.Size)(resources.GetObject("tbarDel.ButtonSize")));
      this.tbarDel.Divider = false;
      this.tbarDel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbarDel.Dock")));
      this.tbarDel.DropDownArrows = ((bool)(resources.GetObject("tbarDel.DropDownArrows")));
      this.tbarDel.Enabled = ((bool)(resources.GetObject("tbarDel.Enabled")));
      this.tbarDel.Font = ((System.Drawing.Font)(resources.GetObject("tbarDel.Font")));
      this.tbarDel.ImageList = this.imgList;
      this.tbarDel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbarDel.ImeMode")));
      this.tbarDel.Location = ((System.Drawing.Point)(resources.GetObject("tbarDel.Location")));
      this.tbarDel.Name = "tbarDel";
      this.tbarDel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbarDel.RightToLeft")));
      this.tbarDel.ShowToolTips = ((bool)(resources.GetObject("tbarDel.ShowToolTips")));
      this.tbarDel.Size = ((System.Drawing.Size)(resources.GetObject("tbarDel.Size")));
      this.tbarDel.TabIndex = ((int)(resources.GetObject("tbarDel.TabIndex")));
      this.tbarDel.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("tbarDel.TextAlign")));
      this.tbarDel.Visible = ((bool)(resources.GetObject("tbarDel.Visible")));
      this.tbarDel.Wrappable = ((bool)(resources.GetObject("tbarDel.Wrappable")));
      this.tbarDel.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarDel_ButtonClick);
      // 
      // btnDelPackage
      // 
      this.btnDelPackage.Enabled = ((bool)(resources.GetObject("btnDelPackage.Enabled")));
      this.btnDelPackage.ImageIndex = ((int)(resources.GetObject("btnDelPackage.ImageIndex")));
      this.btnDelPackage.Text = resources.GetString("btnDelPackage.Text");
      this.btnDelPackage.ToolTipText = resources.GetString("btnDelPackage.ToolTipText");
      this.btnDelPackage.Visible = ((bool)(resources.GetObject("btnDelPackage.Visible")));
      // 
      // cboxPackagename
      // 
      this.cboxPackagename.AccessibleDescription = resources.GetString("cboxPackagename.AccessibleDescription");
      this.cboxPackagename.AccessibleName = resources.GetString("cboxPackagename.AccessibleName");
      this.cboxPackagename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboxPackagename.Anchor")));
      this.cboxPackagename.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboxPackagename.BackgroundImage")));
      this.cboxPackagename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboxPackagename.Dock")));
      this.cboxPackagename.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboxPackagename.Enabled = ((bool)(resources.GetObject("cboxPackagename.Enabled")));
      this.cboxPackagename.Font = ((System.Drawing.Font)(resources.GetObject("cboxPackagename.Font")));
      this.cboxPackagename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboxPackagename.ImeMode")));
      this.cboxPackagename.IntegralHeight = ((bool)(resources.GetObject("cboxPackagename.IntegralHeight")));
      this.cboxPackagename.ItemHeight = ((int)(resources.GetObject("cboxPackagename.ItemHeight")));
      this.cboxPackagename.Location = ((System.Drawing.Point)(resources.GetObject("cboxPackagename.Location")));
      this.cboxPackagename.MaxDropDownItems = ((int)(resources.GetObject("cboxPackagename.MaxDropDownItems")));
      this.cboxPackagename.MaxLength = ((int)(resources.GetObject("cboxPackagename.MaxLength")));
      this.cboxPackagename.Name = "cboxPackagename";
      this.cboxPackagename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboxPackagename.RightToLeft")));
      this.cboxPackagename.Size = ((System.Drawing.Size)(resources.GetObject("cboxPackagename.Size")));
      this.cboxPackagename.TabIndex = ((int)(resources.GetObject("cboxPackagename.TabIndex")));
      this.cboxPackagename.Text = resources.GetString("cboxPackagename.Text");
      this.cboxPackagename.Visible = ((bool)(resources.GetObject("cboxPackagename.Visible")));
      this.cboxPackagename.SelectedIndexChanged += new System.EventHandler(this.cboxPackagename_SelectedIndexChanged);
      // 
      // chkSaveChange
      // 
      this.chkSaveChange.AccessibleDescription = resources.GetString("chkSaveChange.AccessibleDescription");
      this.chkSaveChange.AccessibleName = resources.GetString("chkSaveChange.AccessibleName");
      this.chkSaveChange.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkSaveChange.Anchor")));
      this.chkSaveChange.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkSaveChange.Appearance")));
      this.chkSaveChange.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkSaveChange.BackgroundImage")));
      this.chkSaveChange.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkSaveChange.CheckAlign")));
      this.chkSaveChange.Checked = true;
      this.chkSaveChange.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkSaveChange.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkSaveChange.Dock")));
      this.chkSaveChange.Enabled = ((bool)(resources.GetObject("chkSaveChange.Enabled")));
      this.chkSaveChange.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkSaveChange.FlatStyle")));
      this.chkSaveChange.Font = ((System.Drawing.Font)(resources.GetObject("chkSaveChange.Font")));
      this.chkSaveChange.Image = ((System.Drawing.Image)(resources.GetObject("chkSaveChange.Image")));
      this.chkSaveChange.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkSaveChange.ImageAlign")));
      this.chkSaveChange.ImageIndex = ((int)(resources.GetObject("chkSaveChange.ImageIndex")));
      this.chkSaveChange.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkSaveChange.ImeMode")));
      this.chkSaveChange.Location = ((System.Drawing.Point)(resources.GetObject("chkSaveChange.Location")));
      this.chkSaveChange.Name = "chkSaveChange";
      this.chkSaveChange.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkSaveChange.RightToLeft")));
      this.chkSaveChange.Size = ((System.Drawing.Size)(resources.GetObject("chkSaveChange.Size")));
      this.chkSaveChange.TabIndex = ((int)(resources.GetObject("chkSaveChange.TabIndex")));
      this.chkSaveChange.Text = resources.GetString("chkSaveChange.Text");
      this.chkSaveChange.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkSaveChange.TextAlign")));
      this.chkSaveChange.Visible = ((bool)(resources.GetObject("chkSaveChange.Visible")));
      this.chkSaveChange.CheckedChanged += new System.EventHandler(this.chkSaveChange_CheckedChanged);
      // 
      // lblDescription
      // 
      this.lblDescription.AccessibleDescription = resources.GetString("lblDescription.AccessibleDescription");
      this.lblDescription.AccessibleName = resources.GetString("lblDescription.AccessibleName");
      this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDescription.Anchor")));
      this.lblDescription.AutoSize = ((bool)(resources.GetObject("lblDescription.AutoSize")));
      this.lblDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDescription.Dock")));
      this.lblDescription.Enabled = ((bool)(resources.GetObject("lblDescription.Enabled")));
      this.lblDescription.Font = ((System.Drawing.Font)(resources.GetObject("lblDescription.Font")));
      this.lblDescription.Image = ((System.Drawing.Image)(resources.GetObject("lblDescription.Image")));
      this.lblDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.ImageAlign")));
      this.lblDescription.ImageIndex = ((int)(resources.GetObject("lblDescription.ImageIndex")));
      this.lblDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDescription.ImeMode")));
      this.lblDescription.Location = ((System.Drawing.Point)(resources.GetObject("lblDescription.Location")));
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDescription.RightToLeft")));
      this.lblDescription.Size = ((System.Drawing.Size)(resources.GetObject("lblDescription.Size")));
      this.lblDescription.TabIndex = ((int)(resources.GetObject("lblDescription.TabIndex")));
      this.lblDescription.Text = resources.GetString("lblDescription.Text");
      this.lblDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.TextAlign")));
      this.lblDescription.Visible = ((bool)(resources.GetObject("lblDescription.Visible")));
      // 
      // lblPackname
      // 
      this.lblPackname.AccessibleDescription = resources.GetString("lblPackname.AccessibleDescription");
      this.lblPackname.AccessibleName = resources.GetString("lblPackname.AccessibleName");
      this.lblPackname.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPackname.Anchor")));
      this.lblPackname.AutoSize = ((bool)(resources.GetObject("lblPackname.AutoSize")));
      this.lblPackname.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPackname.Dock")));
      this.lblPackname.Enabled = ((bool)(resources.GetObject("lblPackname.Enabled")));
      this.lblPackname.Font = ((System.Drawing.Font)(resources.GetObject("lblPackname.Font")));
      this.lblPackname.Image = ((System.Drawing.Image)(resources.GetObject("lblPackname.Image")));
      this.lblPackname.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPackname.ImageAlign")));
      this.lblPackname.ImageIndex = ((int)(resources.GetObject("lblPackname.ImageIndex")));
      this.lblPackname.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPackname.ImeMode")));
      this.lblPackname.Location = ((System.Drawing.Point)(resources.GetObject("lblPackname.Location")));
      this.lblPackname.Name = "lblPackname";
      this.lblPackname.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPackname.RightToLeft")));
      this.lblPackname.Size = ((System.Drawing.Size)(resources.GetObject("lblPackname.Size")));
      this.lblPackname.TabIndex = ((int)(resources.GetObject("lblPackname.TabIndex")));
      this.lblPackname.Text = resources.GetString("lblPackname.Text");
      this.lblPackname.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPackname.TextAlign")));
      this.lblPackname.Visible = ((bool)(resources.GetObject("lblPackname.Visible")));
      // 
      // txtDescription
      // 
      this.txtDescription.AccessibleDescription = resources.GetString("txtDescription.AccessibleDescription");
      this.txtDescription.AccessibleName = resources.GetString("txtDescription.AccessibleName");
      this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtDescription.Anchor")));
      this.txtDescription.AutoSize = ((bool)(resources.GetObject("txtDescription.AutoSize")));
      this.txtDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtDescription.BackgroundImage")));
      this.txtDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtDescription.Dock")));
      this.txtDescription.Enabled = ((bool)(resources.GetObject("txtDescription.Enabled")));
      this.txtDescription.Font = ((System.Drawing.Font)(resources.GetObject("txtDescription.Font")));
      this.txtDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtDescription.ImeMode")));
      this.txtDescription.Location = ((System.Drawing.Point)(resources.GetObject("txtDescription.Location")));
      this.txtDescription.MaxLength = ((int)(resources.GetObject("txtDescription.MaxLength")));
      this.txtDescription.Multiline = ((bool)(resources.GetObject("txtDescription.Multiline")));
      this.txtDescription.Name = "txtDescription";
      this.txtDescription.PasswordChar = ((char)(resources.GetObject("txtDescription.PasswordChar")));
      this.txtDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtDescription.RightToLeft")));
      this.txtDescription.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtDescription.ScrollBars")));
      this.txtDescription.Size = ((System.Drawing.Size)(resources.GetObject("txtDescription.Size")));
      this.txtDescription.TabIndex = ((int)(resources.GetObject("txtDescription.TabIndex")));
      this.txtDescription.Text = resources.GetString("txtDescription.Text");
      this.txtDescription.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtDescription.TextAlign")));
      this.txtDescription.Visible = ((bool)(resources.GetObject("txtDescription.Visible")));
      this.txtDescription.WordWrap = ((bool)(resources.GetObject("txtDescription.WordWrap")));
      // 
      // pnlRight
      // 
      this.pnlRight.AccessibleDescription = resources.GetString("pnlRight.AccessibleDescription");
      this.pnlRight.AccessibleName = resources.GetString("pnlRight.AccessibleName");
      this.pnlRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlRight.Anchor")));
      this.pnlRight.AutoScroll = ((bool)(resources.GetObject("pnlRight.AutoScroll")));
      this.pnlRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlRight.AutoScrollMargin")));
      this.pnlRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlRight.AutoScrollMinSize")));
      this.pnlRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlRight.BackgroundImage")));
      this.pnlRight.Controls.Add(this.gboxNote);
      this.pnlRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlRight.Dock")));
      this.pnlRight.Enabled = ((bool)(resources.GetObject("pnlRight.Enabled")));
      this.pnlRight.Font = ((System.Drawing.Font)(resources.GetObject("pnlRight.Font")));
      this.pnlRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlRight.ImeMode")));
      this.pnlRight.Location = ((System.Drawing.Point)(resources.GetObject("pnlRight.Location")));
      this.pnlRight.Name = "pnlRight";
      this.pnlRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlRight.RightToLeft")));
      this.pnlRight.Size = ((System.Drawing.Size)(resources.GetObject("pnlRight.Size")));
      this.pnlRight.TabIndex = ((int)(resources.GetObject("pnlRight.TabIndex")));
      this.pnlRight.Text = resources.GetString("pnlRight.Text");
      this.pnlRight.Visible = ((bool)(resources.GetObject("pnlRight.Visible")));
      // 
      // gboxNote
      // 
      this.gboxNote.AccessibleDescription = resources.GetString("gboxNote.AccessibleDescription");
      this.gboxNote.AccessibleName = resources.GetString("gboxNote.AccessibleName");
      this.gboxNote.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gboxNote.Anchor")));
      this.gboxNote.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gboxNote.BackgroundImage")));
      this.gboxNote.Controls.Add(this.tboxNote);
      this.gboxNote.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gboxNote.Dock")));
      this.gboxNote.Enabled = ((bool)(resources.GetObject("gboxNote.Enabled")));
      this.gboxNote.Font = ((System.Drawing.Font)(resources.GetObject("gboxNote.Font")));
      this.gboxNote.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gboxNote.ImeMode")));
      this.gboxNote.Location = ((System.Drawing.Point)(resources.GetObject("gboxNote.Location")));
      this.gboxNote.Name = "gboxNote";
      this.gboxNote.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gboxNote.RightToLeft")));
      this.gboxNote.Size = ((System.Drawing.Size)(resources.GetObject("gboxNote.Size")));
      this.gboxNote.TabIndex = ((int)(resources.GetObject("gboxNote.TabIndex")));
      this.gboxNote.TabStop = false;
      this.gboxNote.Text = resources.GetString("gboxNote.Text");
      this.gboxNote.Visible = ((bool)(resources.GetObject("gboxNote.Visible")));
      // 
      // tboxNote
      // 
      this.tboxNote.AccessibleDescription = resources.GetString("tboxNote.AccessibleDescription");
      this.tboxNote.AccessibleName = resources.GetString("tboxNote.AccessibleName");
      this.tboxNote.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tboxNote.Anchor")));
      this.tboxNote.AutoSize = ((bool)(resources.GetObject("tboxNote.AutoSize")));
      this.tboxNote.BackColor = System.Drawing.SystemColors.Control;
      this.tboxNote.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tboxNote.BackgroundImage")));
      this.tboxNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tboxNote.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tboxNote.Dock")));
      this.tboxNote.Enabled = ((bool)(resources.GetObject("tboxNote.Enabled")));
      this.tboxNote.Font = ((System.Drawing.Font)(resources.GetObject("tboxNote.Font")));
      this.tboxNote.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tboxNote.ImeMode")));
      this.tboxNote.Location = ((System.Drawing.Point)(resources.GetObject("tboxNote.Location")));
      this.tboxNote.MaxLength = ((int)(resources.GetObject("tboxNote.MaxLength")));
      this.tboxNote.Multiline = ((bool)(resources.GetObject("tboxNote.Multiline")));
      this.tboxNote.Name = "tboxNote";
      this.tboxNote.PasswordChar = ((char)(resources.GetObject("tboxNote.PasswordChar")));
      this.tboxNote.ReadOnly = true;
      this.tboxNote.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tboxNote.RightToLeft")));
      this.tboxNote.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tboxNote.ScrollBars")));
      this.tboxNote.Size = ((System.Drawing.Size)(resources.GetObject("tboxNote.Size")));
      this.tboxNote.TabIndex = ((int)(resources.GetObject("tboxNote.TabIndex")));
      this.tboxNote.Text = resources.GetString("tboxNote.Text");
      this.tboxNote.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tboxNote.TextAlign")));
      this.tboxNote.Visible = ((bool)(resources.GetObject("tboxNote.Visible")));
      this.tboxNote.WordWrap = ((bool)(resources.GetObject("tboxNote.WordWrap")));
      // 
      // pnlBottom
      // 
      this.pnlBottom.AccessibleDescription = resources.GetString("pnlBottom.AccessibleDescription");
      this.pnlBottom.AccessibleName = resources.GetString("pnlBottom.AccessibleName");
      this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlBottom.Anchor")));
      this.pnlBottom.AutoScroll = ((bool)(resources.GetObject("pnlBottom.AutoScroll")));
      this.pnlBottom.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlBottom.AutoScrollMargin")));
      this.pnlBottom.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlBottom.AutoScrollMinSize")));
      this.pnlBottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlBottom.BackgroundImage")));
      this.pnlBottom.Controls.Add(this.pnlButtons);
      this.pnlBottom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlBottom.Dock")));
      this.pnlBottom.Enabled = ((bool)(resources.GetObject("pnlBottom.Enabled")));
      this.pnlBottom.Font = ((System.Drawing.Font)(resources.GetObject("pnlBottom.Font")));
      this.pnlBottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlBottom.ImeMode")));
      this.pnlBottom.Location = ((System.Drawing.Point)(resources.GetObject("pnlBottom.Location")));
      this.pnlBottom.Name = "pnlBottom";
      this.pnlBottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlBottom.RightToLeft")));
      this.pnlBottom.Size = ((System.Drawing.Size)(resources.GetObject("pnlBottom.Size")));
      this.pnlBottom.TabIndex = ((int)(resources.GetObject("pnlBottom.TabIndex")));
      this.pnlBottom.Text = resources.GetString("pnlBottom.Text");
      this.pnlBottom.Visible = ((bool)(resources.GetObject("pnlBottom.Visible")));
      // 
      // pnlButtons
      // 
      this.pnlButtons.AccessibleDescription = resources.GetString("pnlButtons.AccessibleDescription");
      this.pnlButtons.AccessibleName = resources.GetString("pnlButtons.AccessibleName");
      this.pnlButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlButtons.Anchor")));
      this.pnlButtons.AutoScroll = ((bool)(resources.GetObject("pnlButtons.AutoScroll")));
      this.pnlButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlButtons.AutoScrollMargin")));
      this.pnlButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlButtons.AutoScrollMinSize")));
      this.pnlButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlButtons.BackgroundImage")));
      this.pnlButtons.Controls.Add(this.btnHelp);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Controls.Add(this.btnNext);
      this.pnlButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlButtons.Dock")));
      this.pnlButtons.Enabled = ((bool)(resources.GetObject("pnlButtons.Enabled")));
      this.pnlButtons.Font = ((System.Drawing.Font)(resources.GetObject("pnlButtons.Font")));
      this.pnlButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlButtons.ImeMode")));
      this.pnlButtons.Location = ((System.Drawing.Point)(resources.GetObject("pnlButtons.Location")));
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlButtons.RightToLeft")));
      this.pnlButtons.Size = ((System.Drawing.Size)(resources.GetObject("pnlButtons.Size")));
      this.pnlButtons.TabIndex = ((int)(resources.GetObject("pnlButtons.TabIndex")));
      this.pnlButtons.Text = resources.GetString("pnlButtons.Text");
      this.pnlButtons.Visible = ((bool)(resources.GetObject("pnlButtons.Visible")));
      // 
      // btnHelp
      // 
      this.btnHelp.AccessibleDescription = resources.GetString("btnHelp.AccessibleDescription");
      this.btnHelp.AccessibleName = resources.GetString("btnHelp.AccessibleName");
      this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnHelp.Anchor")));
      this.btnHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHelp.BackgroundImage")));
      this.btnHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnHelp.Dock")));
      this.btnHelp.Enabled = ((bool)(resources.GetObject("btnHelp.Enabled")));
      this.btnHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnHelp.FlatStyle")));
      this.btnHelp.Font = ((System.Drawing.Font)(resources.GetObject("btnHelp.Font")));
      this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
      this.btnHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHelp.ImageAlign")));
      this.btnHelp.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageIndex")));
      this.btnHelp.ImageList = this.imgList;
      this.btnHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnHelp.ImeMode")));
      this.btnHelp.Location = ((System.Drawing.Point)(resources.GetObject("btnHelp.Location")));
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnHelp.RightToLeft")));
      this.btnHelp.Size = ((System.Drawing.Size)(resources.GetObject("btnHelp.Size")));
      this.btnHelp.TabIndex = ((int)(resources.GetObject("btnHelp.TabIndex")));
      this.btnHelp.Text = resources.GetString("btnHelp.Text");
      this.btnHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHelp.TextAlign")));
      this.btnHelp.Visible = ((bool)(resources.GetObject("btnHelp.Visible")));
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
      this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
      this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
      this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
      this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
      this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
      this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
      this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
      this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
      this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
      this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
      this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
      this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
      this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
      this.btnCancel.Text = resources.GetString("btnCancel.Text");
      this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
      this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnNext
      // 
      this.btnNext.AccessibleDescription = resources.GetString("btnNext.AccessibleDescription");
      this.btnNext.AccessibleName = resources.GetString("btnNext.AccessibleName");
      this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnNext.Anchor")));
      this.btnNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNext.BackgroundImage")));
      this.btnNext.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnNext.Dock")));
      this.btnNext.Enabled = ((bool)(resources.GetObject("btnNext.Enabled")));
      this.btnNext.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnNext.FlatStyle")));
      this.btnNext.Font = ((System.Drawing.Font)(resources.GetObject("btnNext.Font")));
      this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
      this.btnNext.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnNext.ImageAlign")));
      this.btnNext.ImageIndex = ((int)(resources.GetObject("btnNext.ImageIndex")));
      this.btnNext.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnNext.ImeMode")));
      this.btnNext.Location = ((System.Drawing.Point)(resources.GetObject("btnNext.Location")));
      this.btnNext.Name = "btnNext";
      this.btnNext.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnNext.RightToLeft")));
      this.btnNext.Size = ((System.Drawing.Size)(resources.GetObject("btnNext.Size")));
      this.btnNext.TabIndex = ((int)(resources.GetObject("btnNext.TabIndex")));
      this.btnNext.Text = resources.GetString("btnNext.Text");
      this.btnNext.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnNext.TextAlign")));
      this.btnNext.Visible = ((bool)(resources.GetObject("btnNext.Visible")));
      this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
      // 
      // FormDataSource
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.pnlClient);
      this.Controls.Add(this.pnlRight);
      this.Controls.Add(this.pnlBottom);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "FormDataSource";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDataSource_Closing);
      this.Load += new System.EventHandler(this.FormDataSource_Load);
      this.pnlClient.ResumeLayout(false);
      this.gBoxStep.ResumeLayout(false);
      this.pnlClientClient.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dGridWell)).EndInit();
      this.pnlClientTop.ResumeLayout(false);
      this.gboxSelDataFile.ResumeLayout(false);
      this.pnlOpen.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.pnlDel.ResumeLayout(false);
      this.pnlRight.ResumeLayout(false);
      this.gboxNote.ResumeLayout(false);
      this.pnlBottom.ResumeLayout(false);
      this.pnlButtons.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    #region Event Handler

    /// <summary>
    /// Go to previous page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnBack_Click(object sender, System.EventArgs e)
    {
      try
      {
        // ConfirmClose lets Previous through without a prompt.
        m_result = NavigationResult.Previous;
        Close();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }


    /// <summary>
    /// Go to next page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnNext_Click(object sender, System.EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;

      try
      {
        // Throws when the file is missing, cannot be loaded or lacks mapped fields; the catch
        // shows the message and the form stays open with the result unchanged.
        ValidateData();

        m_result = NavigationResult.Next;
        Close();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }

    }

    /// <summary>
    /// Event handle for cancel
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      try
      {
        Close();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Event handle for deleting a package
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tbarDel_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      // The item text is the package name as listed by the store.
      string strPkgName = cboxPackagename.SelectedItem.ToString();

      if (Messaging.ShowYesNoMessage("Do you want to delete package " + strPkgName + "?", false) != DialogResult.Yes)
      {
        return;
      }

      this.Cursor = Cursors.WaitCursor;

      try
      {
        m_pkgDS.DeletePackage(strPkgName);

        // Repopulating rebuilds the list with nothing selected, so SetButtons in the finally block
        // disables delete and Next until another package is chosen.
        PopulatePackages();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
      finally
      {
        this.Cursor = Cursors.Default;

        SetButtons();
      }

    }

    /// <summary>
    /// Event handle for opening a datasource file
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void tbarOpen_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;
      try
      {
        // Empty when the dialog is cancelled or fails; the early return still runs the finally
        // block, which marks the data changed and refreshes the buttons.
        string strFileName = GetFileName();

        if (strFileName.Length <= 0)
        {
          return;
        }

        txtFileName.Text = strFileName;

        // On success the settings' table list is replaced with the reader's tables and shown; on
        // failure both the table list and the grid are emptied so no tables from an earlier file
        // remain.
        if (LoadDataSourceFile())
        {
          m_settings.WellTables = m_settings.DSReader.GetTables();
          m_wellGridCtrl.ShowWellInfo();
        }
        else
        {//clean
          m_settings.WellTables.Clear();
          m_wellGridCtrl.Clear();
        }

        // Set whether or not the load succeeded.
        m_pkgDS.DSType = GetDSType(txtFileName.Text);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
      finally
      {
        m_bChanged = true;

        SetButtons();

        this.Cursor = Cursors.Default;
      }
    }
    /// <summary>
    /// User changes package name, do other update
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cboxPackagename_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        ComBoxSelect(cboxPackagename);

        // Set even when the new-package prompt is cancelled.
        m_bChanged = true;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Save change checkbox update event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void chkSaveChange_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        // Mirrors the check box into the shared settings; the box starts checked.
        m_settings.SaveChange = chkSaveChange.Checked;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }

    }

    /// <summary>
    /// Validate "in progress" data before closing the form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormDataSource_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        // Declining the prompt cancels the close, leaving the form open with its result unchanged.
        if (!ConfirmClose())
        {
          e.Cancel = true;
        }
        else
        {
          // Once the form really closes, the next Load keeps the current state unless
          // NeedUpdateGui is set to true again.
          m_bNeedUpdateGui = false;
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Form load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormDataSource_Load(object sender, System.EventArgs e)
    {
      try
      {
        // The flag and result are reset on every Load, even when the GUI is kept, so each showing
        // reports only its own changes and outcome.
        m_bChanged = false;

        m_result = NavigationResult.None;

        if (!m_bNeedUpdateGui)
        {
          return;
        }

        // The combo is emptied, refilled with the new-package entry and the stored names, and then
        // SetButtons finds no selection and disables Next and delete.
        CleanGUI();

        PopulatePackages();

        SetButtons();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
    #endregion

    #region INavigateForm Members

    /// <summary>
    /// Event handle for obtaining help
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnHelp_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Opens the help topic for this page, with the form as owner.
        CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Implementation for dialog bar
    /// </summary>
    /// <returns></returns>
    public NavigationResult GetResult()
    {
      // None until Next, Back or a confirmed close sets it.
      return m_result;
    }


    /// <summary>
    /// data had been changed?
    /// </summary>
    public bool DataChanged
    {
      get
      {
        return m_bChanged;
      }
    }

    /// <summary>
    /// set parameter for "update Gui"
    /// </summary>
    public bool NeedUpdateGui
    {
      set
      {
        m_bNeedUpdateGui = value;
        // Setting true also makes ValidateData reload the file before checking it.
        if (m_bNeedUpdateGui)
        {//reset re-loaded datasource status
          m_bDSDataLoaded = false;
        }
      }
    }


    /// <summary>
    /// Vote for showing this form
    /// </summary>
    /// <returns></returns>
    public bool VoteOnShow()
    {
      return true;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Populate package list
    /// </summary>
    /// <param name="names"></param>
    private void PopulatePackages(ArrayList names)
    {
      cboxPackagename.Items.Clear();

      // Added first so it always sits at index 0, ahead of the stored names, which follow in list
      // order.
      cboxPackagename.Items.Add(NEW_PACKAGE_CHOICE);

      for (int i = 0; i < names.Count; i++)
      {
        cboxPackagename.Items.Add(names[i].ToString());
      }
    }

    /// <summary>
    /// Package Population
    /// </summary>
    private void PopulatePackages()
    {
      try
      {
        // GetPackageList is evaluated before the combo is cleared, so if it throws, the old list
        // stays and the error is only shown.
        PopulatePackages(m_pkgDS.GetPackageList());
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Combox Select event detail handling
    /// </summary>
    /// <param name="m_cBox"></param>
    private void ComBoxSelect(ComboBox m_cBox)
    {
      // An empty item text skips both branches and only refreshes the buttons.
      if (!m_cBox.SelectedItem.ToString().Equals(string.Empty))// Not for null
      {
        if (m_cBox.SelectedItem.ToString().Equals(NEW_PACKAGE_CHOICE))
        {
          string strName;

          // A cancelled prompt or an empty name leaves the combo on the new-package entry, so
          // SetButtons keeps Next and delete disabled.
          if (InputPackageName(out strName) && strName.Length > 0)//sucess
          {
            // AddNewPackageName selects the new name, which raises this event again and runs the
            // else branch for it before AddNewPackageName assigns its own record.
            AddNewPackageName(strName);
          }
        }
        else
        {
          // Loads the record that SetButtons reads for the description.
          m_settings.CurrentPackageRec = m_pkgDS.GetPackage(m_cBox.SelectedItem.ToString());
        }
      }

      SetButtons();
    }

    /// <summary>
    /// Prompt user to input a package name
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    private bool InputPackageName(out string strName)
    {
      bool bSuccess = false;

      FormInput dlg = new FormInput(Velroren.WellDTS.Properties.Resources.msgPleaseInputPackageName,
                                    Velroren.WellDTS.Properties.Resources.labelPackageName,
                                    "");
      strName = "";

      // The same dialog is shown again after each rejected name until a name passes or the user
      // cancels; for example, entering an existing name shows a warning and reopens the dialog.
      while (true)
      {
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          strName = dlg.InputText;

          // Exact, case-sensitive match against the reserved entry.
          if (strName.Equals(NEW_PACKAGE_CHOICE))
          {
            Messaging.ShowWarningMessage(Velroren.WellDTS.Properties.Resources.msgPleaseInputValidName);
          }
          else
          {
            if (!IsNewPackageName(strName))
            {
              Messaging.ShowWarningMessage(Velroren.WellDTS.Properties.Resources.msgPackageNameAlreadyExists);
            }
            else
            {
              // An empty entry also gets here when no item is empty, so ComBoxSelect checks the
              // length as well.
              break;
            }
          }
        }
        else// DialogResult.Cancel or DialogResult.No
        {
          // strName may still hold the last rejected text here; callers must check the return
          // value first.
          return bSuccess;
        }
      }

      bSuccess = true;

      return bSuccess;
    }

    /// <summary>
    /// Buttons enable or not
    /// </summary>
    private void SetButtons()
    {
      // Next ends enabled only when a stored package is selected, a file name is present and the
      // last load did not flag a COM error; for example, selecting a package with the file box
      // empty enables delete but not Next.
      if (cboxPackagename.SelectedIndex >= 0)
      {
        if (cboxPackagename.SelectedItem.ToString().Equals(NEW_PACKAGE_CHOICE))
        {
          btnDelPackage.Enabled = false;

          btnNext.Enabled = false;
        }
        else
        {
          btnDelPackage.Enabled = true;

          // Relies on CurrentPackageRec having been set by ComBoxSelect or AddNewPackageName for
          // the selected name.
          txtDescription.Text = m_settings.CurrentPackageRec.Description;

          btnNext.Enabled = true;
        }
      }
      else// No index in the combo box
      {
        btnDelPackage.Enabled = false;
        txtDescription.Text = string.Empty;

        btnNext.Enabled = false;
      }

      if (txtFileName.Text.Equals(string.Empty))
      {
        btnNext.Enabled = false;
      }

      // LAS file ver check
      if (btnNext.Enabled)
      {
        // This step can only turn Next off; it cannot enable a button the earlier checks disabled.
        if (m_is_las_ver_ok == true)
        {
          btnNext.Enabled = true;
        }
        else
        {
          btnNext.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Get File name from "Open" Dialog Box
    /// </summary>
    /// <returns></returns>
    private string GetFileName()
    {
      string strFileName = "";
      try
      {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.DefaultExt = Velroren.WellDTS.Properties.Resources.OpenDialogDefaultExtention;
        dlg.Filter = Velroren.WellDTS.Properties.Resources.OpenDialogFilter;
        // FilterIndex is 1-based, so this picks the first filter in the resource string.
        dlg.FilterIndex = 1;

        if (dlg.ShowDialog() == DialogResult.OK)
        {
          if (dlg.FileName.Length > 0)
          {
            strFileName = dlg.FileName;
          }
        }
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }

      // An empty string on cancel or error, never null.
      return strFileName;
    }

    /// <summary>
    /// Add a new pacage name into DB
    /// </summary>
    /// <param name="strName"></param>
    private void AddNewPackageName(string strName)
    {
      this.Cursor = Cursors.WaitCursor;

      try
      {
        //create a new package record
        WellDTSPackageRec pkgRec = new WellDTSPackageRec();
        // The record is tied to the current project and stored under the trimmed name, which is
        // also the text looked up in the refreshed combo; if no item matches exactly, the lookup
        // gives -1 and nothing is selected.
        pkgRec.Project = CoreServices.Project.CurrentProject.Id;
        pkgRec.Name = strName.Trim();
        //insert it into DB
        m_pkgDS.InsertPackage(pkgRec);
        //refresh combo box
        PopulatePackages();
        //set new index
        cboxPackagename.SelectedIndex = cboxPackagename.FindStringExact(pkgRec.Name, 0);
        //assign for current package
        m_settings.CurrentPackageRec = pkgRec;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }

      // Reset outside the try, so it also runs after a failure that the catch has logged.
      this.Cursor = Cursors.Default;

      SetButtons();
    }

    /// <summary>
    /// Is the inputted package name a new one?
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    private bool IsNewPackageName(string strName)
    {
      bool bIsNewOne = true;

      // Every item is compared, the new-package entry included, using exact case-sensitive
      // equality; a match anywhere makes the result false.
      for (int i = 0; i < cboxPackagename.Items.Count; i++)
      {
        if ((cboxPackagename.Items[i].ToString()).Equals(strName))
        {
          bIsNewOne = false;
        }
      }

      return bIsNewOne;
    }

    /// <summary>
    /// Make sure users donot want to discard "In Progress" data
    /// </summary>
    /// <returns></returns>
    private bool ConfirmClose()
    {
      bool bConfirm = false;

      // Next and Previous close without asking; the Cancel button and the title bar (result
      // None) reach the prompt, and confirming it turns the result into Cancel.
      if (m_result == NavigationResult.Next || m_result == NavigationResult.Previous)
      {
        return true;
      }

      // Yes confirms the close as Cancel; No leaves the result None and returns false.
      if (Messaging.ShowYesNoMessage(Velroren.WellDTS.Properties.Resources.msgImportComplete, false)
          == DialogResult.Yes)
      {
        m_result = NavigationResult.Cancel;
        bConfirm = true;
      }
      return bConfirm;
    }

    /// <summary>
    /// Load data source file
    /// </summary>
    /// <returns>indicates if the data source is loaded</returns>
    private bool LoadDataSourceFile()
    {
      string strDSFile;
      bool result = false;

      // Reset before each attempt so a later good file clears an earlier COM failure.
      m_is_las_ver_ok = true;

      strDSFile = txtFileName.Text;
      m_bDSDataLoaded = false;

      this.Cursor = Cursors.WaitCursor;
      try
      {
        m_settings.DSReader.LoadData(strDSFile);
        m_bDSDataLoaded = true;
        result = true;
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        // COM errors are reported as an unreadable file; the name box is also cleared, which on
        // its own keeps Next disabled.
        string msg = string.Format(Velroren.WellDTS.Properties.Resources.msgErroCannotReadFile, strDSFile);
        Messaging.LogAndShowErrorMessage(e, msg);

        m_is_las_ver_ok = false;
        txtFileName.Text = "";
      }
      catch (Exception ex)
      {
        // Other errors leave the file name and the LAS flag as they were, but the load still
        // counts as failed.
        Messaging.LogAndShowErrorMessage(ex);
      }
      this.Cursor = Cursors.Default;

      return result;
    }

    /// <summary>
    /// Currently, we only support LAS file
    /// </summary>
    /// <param name="strDSFile"></param>
    /// <returns></returns>
    private DSType GetDSType(string strDSFile)
    {
      DSType dsType = DSType.LAS_FILE;

      // The extension is compared after ToUpper, so ".las" and ".LAS" both match; either way the
      // result is LAS_FILE.
      if (Path.GetExtension(strDSFile).ToUpper().Equals(".LAS"))
      {
        dsType = DSType.LAS_FILE;
      }

      return dsType;
    }

    /// <summary>
    /// Make sure the datasource has required tables and fields
    /// </summary>
    private void ValidateData()
    {
      string strDSFile = txtFileName.Text;

      string msgFailure = "File " + strDSFile +
                          " and the DTS package are not compatible. The following fields are missing in the file.\n";
      string strFailureFields = "";

      // validate file existence
      if (!File.Exists(strDSFile))
      {
        // Checked first, so a missing file is reported before any load is attempted.
        throw new Exception("File " + strDSFile + " is not existing!");
      }

      // A reload happens when the last open failed or NeedUpdateGui reset the loaded flag.
      if (!m_bDSDataLoaded)
      {
        if (!LoadDataSourceFile())
        {
          throw new Exception("Cannot load file " + strDSFile + ".");
        }
      }

      // validate file content
      ArrayList SourceTblFlds = m_settings.ListMappingSource();
      if (SourceTblFlds != null)
      {
        // Entries that are not SourceTblFld are skipped; each missing table and field is added as
        // table.field on its own line, so two missing fields give a message listing both under the
        // header.
        for (int i = 0; i < SourceTblFlds.Count; i++)
        {
          SourceTblFld tblFld = SourceTblFlds[i] as SourceTblFld;
          if (tblFld != null && !m_settings.DSReader.TableFieldExists(tblFld.nameTable, tblFld.nameField))
          {
            strFailureFields = strFailureFields + tblFld.nameTable +
                              "." +
                              tblFld.nameField +
                              "\n";
          }
        }
      }

      if (strFailureFields.Length > 0)
      {
        // Thrown once with every missing field listed, then caught and shown by btnNext_Click.
        throw new Exception(msgFailure + strFailureFields);
      }
    }

    private void CleanGUI()
    {
      txtFileName.Text = "";

      cboxPackagename.Items.Clear();

      // Setting the row count to zero empties the well grid; the package description is left for
      // SetButtons to clear.
      dGridWell.Rows = 0;
    }
    #endregion
  }
}
