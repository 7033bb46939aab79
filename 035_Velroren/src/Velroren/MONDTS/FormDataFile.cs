/*
 * Shows the data files listed in the shared settings and lets the user add, remove and inspect
 * them before choosing a reference type. A DataFileController does the list and grid work: Init
 * hands it the grid, the list box and the settings' reader, and the form's handlers forward open,
 * delete and selection events to it. Init must run before the form loads, because Load reads the
 * settings. Next, Cancel and window closing all set or check a shared NavigationResult, which the
 * caller reads through GetResult after the form closes.
 */
using MONDTS.Properties;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;


namespace Velroren.MONDTS
{
  /// <summary>
  /// Takes part in step-by-step navigation by reporting through GetResult how the user left the
  /// form.
  /// </summary>
  public class FormDataFile : Form, INavigateForm
  {
    #region Fields

    /// <summary>
    /// Created in the constructor but usable only after Init has passed it the controls and
    /// settings.
    /// </summary>
    private DataFileController m_DataFileCtrl;
    #endregion

    #region Control Variables Declaration

    ToolBarButton btnDelFile;
    private Infragistics.Win.UltraWinGrid.UltraGrid UdgFileInfo;
    /// <summary>
    /// Null until Init is called; Load and Next dereference it.
    /// </summary>
    private EnvSettings m_settings;
    private Panel pnlBottom;
    private Panel pnlRight;
    private Panel pnlClient;
    private Panel pnlButtons;
    private Button btnHelp;
    private Button btnCancel;
    private Button btnNext;
    private Panel pnlClientTop;
    private GroupBox gboxSelDataFile;
    private Panel pnlDel;
    private ToolBar tbarDel;
    private ListBox lstboxFileName;
    private Panel pnlOpen;
    private ToolBar tbarOpen;
    private Label lblLASFilename;
    ToolBarButton btnOpenFile;
    private ImageList imgList;
    private Label label1;
    private GroupBox gboxNote;
    private TextBox tboxNote;
    private IContainer components;
    private GroupBox groupBox1;
    private ComboBox comboBox1;
    private TextBox textBox1;

    #endregion
    #region Methods

    /// <summary>
    /// Must follow construction, because the controller is created there, and precede showing the
    /// form.
    /// </summary>
    public void Init(EnvSettings settings)
    {
      m_settings = settings;
      m_DataFileCtrl.Init(m_settings, UdgFileInfo, m_settings.DSReader, lstboxFileName);
    }
    #endregion
    #region Construction

    // Used for navigation
    private NavigationResult m_result = NavigationResult.None;
    public FormDataFile()
    {
      InitializeComponent();
      m_DataFileCtrl = new DataFileController();
    }

    #endregion

    #region VS Code

    /// <summary>
    /// Clean up any resources being used.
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

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataFile));
      this.pnlBottom = new System.Windows.Forms.Panel();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnHelp = new System.Windows.Forms.Button();
      this.imgList = new System.Windows.Forms.ImageList(this.components);
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnNext = new System.Windows.Forms.Button();
      this.pnlRight = new System.Windows.Forms.Panel();
      this.gboxNote = new System.Windows.Forms.GroupBox();
      this.tboxNote = new System.Windows.Forms.TextBox();
      this.pnlClient = new System.Windows.Forms.Panel();
      this.UdgFileInfo = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.label1 = new System.Windows.Forms.Label();
      this.pnlClientTop = new System.Windows.Forms.Panel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.gboxSelDataFile = new System.Windows.Forms.GroupBox();
      this.pnlDel = new System.Windows.Forms.Panel();
      this.tbarDel = new System.Windows.Forms.ToolBar();
      this.btnDelFile = new System.Windows.Forms.ToolBarButton();
      this.lstboxFileName = new System.Windows.Forms.ListBox();
      this.pnlOpen = new System.Windows.Forms.Panel();
      this.tbarOpen = new System.Windows.Forms.ToolBar();
      this.btnOpenFile = new System.Windows.Forms.ToolBarButton();
      this.lblLASFilename = new System.Windows.Forms.Label();
      this.pnlBottom.SuspendLayout();
      this.pnlButtons.SuspendLayout();
      this.pnlRight.SuspendLayout();
      this.gboxNote.SuspendLayout();
      this.pnlClient.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.UdgFileInfo)).BeginInit();
      this.pnlClientTop.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.gboxSelDataFile.SuspendLayout();
      this.pnlDel.SuspendLayout();
      this.pnlOpen.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlBottom
      // 
      this.pnlBottom.Controls.Add(this.pnlButtons);
      resources.ApplyResources(this.pnlBottom, "pnlBottom");
      this.pnlBottom.Name = "pnlBottom";
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnHelp);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Controls.Add(this.btnNext);
      resources.ApplyResources(this.pnlButtons, "pnlButtons");
      this.pnlButtons.Name = "pnlButtons";
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.ImageList = this.imgList;
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
      // 
      // imgList
      // 
      this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
      this.imgList.TransparentColor = System.Drawing.Color.Magenta;
      this.imgList.Images.SetKeyName(0, "");
      this.imgList.Images.SetKeyName(1, "");
      this.imgList.Images.SetKeyName(2, "");
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // btnNext
      // 
      resources.ApplyResources(this.btnNext, "btnNext");
      this.btnNext.Name = "btnNext";
      this.btnNext.Click += new System.EventHandler(this.ButtonNext_Click);
      // 
      // pnlRight
      // 
      this.pnlRight.Controls.Add(this.gboxNote);
      resources.ApplyResources(this.pnlRight, "pnlRight");
      this.pnlRight.Name = "pnlRight";
      // 
      // gboxNote
      // 
      resources.ApplyResources(this.gboxNote, "gboxNote");
      this.gboxNote.Controls.Add(this.tboxNote);
      this.gboxNote.Name = "gboxNote";
      this.gboxNote.TabStop = false;
      // 
      // tboxNote
      // 
      resources.ApplyResources(this.tboxNote, "tboxNote");
      this.tboxNote.BackColor = System.Drawing.SystemColors.Control;
      this.tboxNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tboxNote.Name = "tboxNote";
      this.tboxNote.ReadOnly = true;
      // 
      // pnlClient
      // 
      this.pnlClient.Controls.Add(this.UdgFileInfo);
      this.pnlClient.Controls.Add(this.label1);
      this.pnlClient.Controls.Add(this.pnlClientTop);
      resources.ApplyResources(this.pnlClient, "pnlClient");
      this.pnlClient.Name = "pnlClient";
      // 
      // UdgFileInfo
      // 
      resources.ApplyResources(this.UdgFileInfo, "UdgFileInfo");
      this.UdgFileInfo.Name = "UdgFileInfo";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // pnlClientTop
      // 
      this.pnlClientTop.Controls.Add(this.groupBox1);
      this.pnlClientTop.Controls.Add(this.gboxSelDataFile);
      resources.ApplyResources(this.pnlClientTop, "pnlClientTop");
      this.pnlClientTop.Name = "pnlClientTop";
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.textBox1);
      this.groupBox1.Controls.Add(this.comboBox1);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // textBox1
      // 
      this.textBox1.BackColor = System.Drawing.SystemColors.Control;
      this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.textBox1, "textBox1");
      this.textBox1.Name = "textBox1";
      // 
      // comboBox1
      // 
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.Items.AddRange(new object[] {
            resources.GetString("comboBox1.Items"),
            resources.GetString("comboBox1.Items1"),
            resources.GetString("comboBox1.Items2")});
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.Name = "comboBox1";
      // 
      // gboxSelDataFile
      // 
      resources.ApplyResources(this.gboxSelDataFile, "gboxSelDataFile");
      this.gboxSelDataFile.Controls.Add(this.pnlDel);
      this.gboxSelDataFile.Controls.Add(this.lstboxFileName);
      this.gboxSelDataFile.Controls.Add(this.pnlOpen);
      this.gboxSelDataFile.Controls.Add(this.lblLASFilename);
      this.gboxSelDataFile.Name = "gboxSelDataFile";
      this.gboxSelDataFile.TabStop = false;
      // 
      // pnlDel
      // 
      resources.ApplyResources(this.pnlDel, "pnlDel");
      this.pnlDel.Controls.Add(this.tbarDel);
      this.pnlDel.Name = "pnlDel";
      // 
      // tbarDel
      // 
      resources.ApplyResources(this.tbarDel, "tbarDel");
      this.tbarDel.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnDelFile});
      this.tbarDel.Divider = false;
      this.tbarDel.ImageList = this.imgList;
      this.tbarDel.Name = "tbarDel";
      this.tbarDel.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.TBarDel_ButtonClick);
      // 
      // btnDelFile
      // 
      resources.ApplyResources(this.btnDelFile, "btnDelFile");
      this.btnDelFile.Name = "btnDelFile";
      // 
      // lstboxFileName
      // 
      resources.ApplyResources(this.lstboxFileName, "lstboxFileName");
      this.lstboxFileName.BackColor = System.Drawing.Color.White;
      this.lstboxFileName.Name = "lstboxFileName";
      this.lstboxFileName.SelectedIndexChanged += new System.EventHandler(this.ListBoxFileName_SelectedIndexChanged);
      // 
      // pnlOpen
      // 
      resources.ApplyResources(this.pnlOpen, "pnlOpen");
      this.pnlOpen.Controls.Add(this.tbarOpen);
      this.pnlOpen.Name = "pnlOpen";
      // 
      // tbarOpen
      // 
      resources.ApplyResources(this.tbarOpen, "tbarOpen");
      this.tbarOpen.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnOpenFile});
      this.tbarOpen.Divider = false;
      this.tbarOpen.ImageList = this.imgList;
      this.tbarOpen.Name = "tbarOpen";
      this.tbarOpen.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.TBarOpen_ButtonClick);
      // 
      // btnOpenFile
      // 
      resources.ApplyResources(this.btnOpenFile, "btnOpenFile");
      this.btnOpenFile.Name = "btnOpenFile";
      // 
      // lblLASFilename
      // 
      resources.ApplyResources(this.lblLASFilename, "lblLASFilename");
      this.lblLASFilename.Name = "lblLASFilename";
      // 
      // FormDataFile
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.pnlClient);
      this.Controls.Add(this.pnlRight);
      this.Controls.Add(this.pnlBottom);
      this.Name = "FormDataFile";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDataFile_Closing);
      this.Load += new System.EventHandler(this.FormDataFile_Load);
      this.pnlBottom.ResumeLayout(false);
      this.pnlButtons.ResumeLayout(false);
      this.pnlRight.ResumeLayout(false);
      this.gboxNote.ResumeLayout(false);
      this.gboxNote.PerformLayout();
      this.pnlClient.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.UdgFileInfo)).EndInit();
      this.pnlClientTop.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.gboxSelDataFile.ResumeLayout(false);
      this.pnlDel.ResumeLayout(false);
      this.pnlDel.PerformLayout();
      this.pnlOpen.ResumeLayout(false);
      this.pnlOpen.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion

    #region Event Handlers
    [STAThread]
    static void Main()
    {
      Application.Run(new FormDataFile());
    }
    public NavigationResult GetResult()
    {
      return m_result;
    }
    /// <summary>
    /// Form Closing processing
    /// </summary>
    bool ConfirmClose()
    {
      bool confirmClose = false;
      // Have already confirmed this checking or have already cancel to choose a data file twice or more then return
      if (m_result == NavigationResult.Next || m_result == NavigationResult.Cancel)
      {
        return true;
      }
      // Reached only while the result is still None, that is, when the user closes the window
      // directly. Answering Yes records Cancel, so a later Closing event passes without asking
      // again.
      if (Messaging.ShowYesNoMessage(Resources.ConfirmCloseWithImportNotComplete, false) == DialogResult.Yes)
      {
        m_result = NavigationResult.Cancel;
        confirmClose = true;
      }
      return confirmClose;
    }

    #region Button Events
    private void ButtonNext_Click(object sender, EventArgs e)
    {
      try
      {
        // The combo position is stored directly as the enum value, so the item order must match
        // the enum's numeric values; for example, the third item becomes value 2.
        m_settings.WaterReference = (EnvSettings.ReferenceType)this.comboBox1.SelectedIndex;
        // Set before Close so that ConfirmClose sees Next and lets the window close without a
        // prompt.
        m_result = NavigationResult.Next;
        this.Close();
      }
      catch (Exception exp)
      {
        Messaging.LogAndShowErrorMessage(exp);
      }
    }
    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      try
      {
        // Setting Cancel first skips the confirmation question in ConfirmClose.
        m_result = NavigationResult.Cancel;
        this.Close();
      }
      catch (Exception exp)
      {
        Messaging.LogAndShowErrorMessage(exp);
      }
    }
    private void ButtonHelp_Click(object sender, EventArgs e)
    {
      //call help system
      try
      {
        CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
      }
      catch (Exception exp)
      {
        Messaging.LogAndShowErrorMessage(exp);
      }
    }

    #endregion
    #region Form Events

    private void FormDataFile_Closing(object sender, CancelEventArgs e)
    {
      try
      {
        // Cancelling the event keeps the form open when the user answers No.
        if (!ConfirmClose())
        {
          e.Cancel = true;
        }
      }
      catch (Exception exp)
      {
        Messaging.LogAndShowErrorMessage(exp);
      }
    }
    private void ListBoxFileName_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        // SelectedItem is null when the selection is cleared, for example after a delete empties
        // the list. There is then nothing to show.
        if (lstboxFileName.SelectedItem == null)
        {
          return;
        }
        var curLasFileName = lstboxFileName.SelectedItem.ToString();
        // An item whose text is empty is ignored, leaving the grid as it was.
        if ((curLasFileName.Length > 0))
        {
          m_DataFileCtrl.PopulateDataFileInfo(curLasFileName);
        }
      }
      catch (Exception excp)
      {
        Messaging.LogAndShowErrorMessage(excp);
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }

    }
    #endregion
    #region Toolbar Events

    private void TBarOpen_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        // The controller may add items to the list box, so the button states are recomputed
        // afterwards.
        m_DataFileCtrl.OpenDataFile();
        SetButtons();
      }
      catch (Exception excp)
      {
        Messaging.LogAndShowErrorMessage(excp);
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }
    private void TBarDel_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        // Deleting can empty the list, which then clears the selection and disables Delete and
        // Next below.
        m_DataFileCtrl.DeleteDataFile();

        SetButtons();
      }
      catch (Exception excp)
      {
        Messaging.LogAndShowErrorMessage(excp);
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }
    private void SetButtons()
    {
      // With no files, both Delete and Next are disabled, so the user cannot move on without at
      // least one file.
      if (lstboxFileName.Items.Count <= 0)
      {
        btnDelFile.Enabled = false;
        btnNext.Enabled = false;
      }
      else
      {
        btnDelFile.Enabled = true;
        btnNext.Enabled = true;
      }
    }

    #endregion

    private void FormDataFile_Load(object sender, EventArgs e)
    {
      try
      {
        m_DataFileCtrl.PopulateListBox(m_settings.CurDataFiles);
        // The grid is cleared only when there are no files. The reference defaults to the first
        // item.
        if (m_settings.CurDataFiles.Length <= 0)
        {
          // With files present, the grid is left for the selection handler to fill.
          m_DataFileCtrl.UGridClear();
        }
        // Choosing the first item ensures Next never stores an index of -1.
        comboBox1.SelectedIndex = 0;
        SetButtons();
      }
      catch (Exception excp)
      {
        Messaging.LogAndShowErrorMessage(excp);
      }
    }
    #endregion
  }
}
