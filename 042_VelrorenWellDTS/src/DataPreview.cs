/*
 * Shows imported rows in a preview grid and their error codes in a warning grid, with a toolbar
 * button that deletes preview data. Init hands each grid to its controller, and the error
 * controller then takes the preview controller's ErrorCodeList. After each successful delete that
 * list is passed over again, and the record count label and button state are refreshed.
 * VerifyTable, IsStationTable and RecordCount just return the preview controller's answers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velroren.WellDTS
{
  public class DataPreview : UserControl
  {
    #region UI Elements
    private System.Windows.Forms.Panel pnlTop;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel pnlClient;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Panel pnlTBPreview;
    private System.Windows.Forms.ToolBar tbarPreview;
    private System.Windows.Forms.ImageList imgList;
    private CustGrid grdWarn;
    private CustGrid grdPreview;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label lblRecCounts;
    private System.Windows.Forms.ToolBarButton btnPreviewDel;
    private System.ComponentModel.IContainer components;
    #endregion
    private PreviewGridController m_prvGridCtrl = new PreviewGridController();
    private ErrCodeGridController m_errGridCtrl = new ErrCodeGridController();
    public DataPreview()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // initialize grids
      grdWarn.Init();
      grdPreview.Init();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    public void Init(EnvSettings settings, WellDTSTableMapping tblMapping)
    {
      Cursor = System.Windows.Forms.Cursors.WaitCursor;
      try
      {
        // Init data grid
        m_prvGridCtrl.Init(grdPreview, settings, tblMapping);

        // init error grid
        m_errGridCtrl.Init(grdWarn, settings);
        // This must follow the preview controller's Init, since the error grid copies the
        // ErrorCodeList that the preview controller holds.
        m_errGridCtrl.ErrorCodeList = m_prvGridCtrl.ErrorCodeList;
      }
      catch(Exception expt)
      {
        GALMETRA.Common.Messaging.LogAndShowErrorMessage(expt);
      }
        // Runs even when Init threw, because the catch reports the error and goes on. The count then shows
        // whatever rows the grid holds.
        Cursor = System.Windows.Forms.Cursors.Default;
        DisplayRecCounts();
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPreview));
      this.pnlTop = new System.Windows.Forms.Panel();
      this.grdWarn = new Velroren.WellDTS.CustGrid();
      this.label1 = new System.Windows.Forms.Label();
      this.imgList = new System.Windows.Forms.ImageList(this.components);
      this.pnlClient = new System.Windows.Forms.Panel();
      this.lblRecCounts = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.pnlTBPreview = new System.Windows.Forms.Panel();
      this.tbarPreview = new System.Windows.Forms.ToolBar();
      this.btnPreviewDel = new System.Windows.Forms.ToolBarButton();
      this.grdPreview = new Velroren.WellDTS.CustGrid();
      this.label2 = new System.Windows.Forms.Label();
      this.pnlTop.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdWarn)).BeginInit();
      this.pnlClient.SuspendLayout();
      this.pnlTBPreview.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdPreview)).BeginInit();
      this.SuspendLayout();
      //
      // pnlTop
      //
      this.pnlTop.Controls.Add(this.grdWarn);
      this.pnlTop.Controls.Add(this.label1);
      resources.ApplyResources(this.pnlTop, "pnlTop");
      this.pnlTop.Name = "pnlTop";
      //
      // grdWarn
      //
      this.grdWarn.AllowSorting = false;
      resources.ApplyResources(this.grdWarn, "grdWarn");
      this.grdWarn.AutoResizeLastCol = true;
      this.grdWarn.CaptionVisible = false;
      this.grdWarn.Cols = 0;
      this.grdWarn.CurrentRow = -1;
      this.grdWarn.CustRowHeaderWidth = 0;
      this.grdWarn.DataMember = "";
      this.grdWarn.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.grdWarn.Name = "grdWarn";
      this.grdWarn.ParentRowsVisible = false;
      this.grdWarn.ReadOnly = true;
      this.grdWarn.RowHeadersVisible = false;
      this.grdWarn.RowHeaderVisible = false;
      this.grdWarn.Rows = 0;
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // imgList
      //
      this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
      this.imgList.TransparentColor = System.Drawing.Color.Magenta;
      this.imgList.Images.SetKeyName(0, "");
      this.imgList.Images.SetKeyName(1, "");
      //
      // pnlClient
      //
      this.pnlClient.Controls.Add(this.lblRecCounts);
      this.pnlClient.Controls.Add(this.label3);
      this.pnlClient.Controls.Add(this.pnlTBPreview);
      this.pnlClient.Controls.Add(this.grdPreview);
      this.pnlClient.Controls.Add(this.label2);
      resources.ApplyResources(this.pnlClient, "pnlClient");
      this.pnlClient.Name = "pnlClient";
      //
      // lblRecCounts
      //
      resources.ApplyResources(this.lblRecCounts, "lblRecCounts");
      this.lblRecCounts.Name = "lblRecCounts";
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // pnlTBPreview
      //
      resources.ApplyResources(this.pnlTBPreview, "pnlTBPreview");
      this.pnlTBPreview.Controls.Add(this.tbarPreview);
      this.pnlTBPreview.Name = "pnlTBPreview";
      //
      // tbarPreview
      //
      resources.ApplyResources(this.tbarPreview, "tbarPreview");
      this.tbarPreview.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                    this.btnPreviewDel});
      this.tbarPreview.Divider = false;
      this.tbarPreview.ImageList = this.imgList;
      this.tbarPreview.Name = "tbarPreview";
      this.tbarPreview.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarPreview_ButtonClick);
      //
      // btnPreviewDel
      //
      resources.ApplyResources(this.btnPreviewDel, "btnPreviewDel");
      this.btnPreviewDel.Name = "btnPreviewDel";
      //
      // grdPreview
      //
      resources.ApplyResources(this.grdPreview, "grdPreview");
      this.grdPreview.AutoResizeLastCol = false;
      this.grdPreview.CaptionVisible = false;
      this.grdPreview.Cols = 0;
      this.grdPreview.CurrentRow = -1;
      this.grdPreview.CustRowHeaderWidth = 0;
      this.grdPreview.DataMember = "";
      this.grdPreview.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.grdPreview.Name = "grdPreview";
      this.grdPreview.ReadOnly = true;
      this.grdPreview.RowHeaderVisible = false;
      this.grdPreview.Rows = 0;
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // DataPreview
      //
      this.Controls.Add(this.pnlClient);
      this.Controls.Add(this.pnlTop);
      this.Name = "DataPreview";
      resources.ApplyResources(this, "$this");
      this.pnlTop.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grdWarn)).EndInit();
      this.pnlClient.ResumeLayout(false);
      this.pnlClient.PerformLayout();
      this.pnlTBPreview.ResumeLayout(false);
      this.pnlTBPreview.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grdPreview)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    public void DisplayRecCounts()
    {
        // The label shows the preview grid's own row count, not the controller's RecordCount.
        lblRecCounts.Text = grdPreview.Rows.ToString();
    }

    private void tbarPreview_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      Cursor = System.Windows.Forms.Cursors.WaitCursor;
      try
      {
        // The button's position in the toolbar picks the action, so only index 0 (the delete
        // button) does anything.
        if (tbarPreview.Buttons.IndexOf(e.Button) == 0)
        {
          // Delete Data Button
          if (m_prvGridCtrl.DeleteData())
          {
              DisplayRecCounts();
              // After a delete, the list is handed over again so the warning grid takes the list
              // as it stands after the delete.
              m_errGridCtrl.ErrorCodeList = m_prvGridCtrl.ErrorCodeList;
              SetButtons();
          }
        }
      }
      catch(Exception expt)
      {
        GALMETRA.Common.Messaging.LogAndShowErrorMessage(expt);
      }
      finally
      {
        // In finally, the cursor comes back even when the delete throws.
        Cursor = System.Windows.Forms.Cursors.Default;
      }
    }

    private void SetButtons()
    {
      // If a delete removes the last row, Rows becomes 0 and the delete button is disabled.
      // SetButtons is only called after a successful delete.
      if (grdPreview.Rows > 0)
      {
        btnPreviewDel.Enabled = true;
      }
      else
      {
        btnPreviewDel.Enabled = false;
      }
    }

    public bool VerifyTable()
    {
      return m_prvGridCtrl.VerifyTable();
    }

    public bool IsStationTable
    {
      get { return m_prvGridCtrl.IsStationTable; }
    }

    public int RecordCount
    {
      get { return m_prvGridCtrl.RecordCount; }
    }
  }
}
