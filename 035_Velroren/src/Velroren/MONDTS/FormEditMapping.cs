/*
 * Implements a wizard page where the user pairs a leaf in an import-file tree with a database
 * field from a template tree. Each pair becomes a row in a mapping grid that an
 * EditMappingController fills and edits. Init must run before the form is shown, because Load and
 * the Next handler use the controller and settings it sets up. Selection handlers set two flags
 * that SetButtons combines to enable Map. Back, Next and Cancel set m_result and call Close, the
 * Closing handler may veto the close, and the caller reads the outcome through GetResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALMETRA.Common;

using Infragistics.Win.UltraWinGrid;

using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Core.Services;


namespace Velroren.MONDTS
{
    public class FormEditMapping : System.Windows.Forms.Form, INavigateForm
    {
        #region settings
        private EnvSettings m_settings;
        #endregion
        #region Variable
        /// <summary>
        /// Stays None when the window is closed from the title bar, which makes ConfirmClose ask
        /// the user before closing.
        /// </summary>
        private NavigationResult m_result = NavigationResult.None;
        private System.Windows.Forms.GroupBox groupBox2;
        private EditMappingController m_EditMappingCtrl;
        /// <summary>
        /// True only while the selected file-tree node has no children, as set by
        /// tvFileSectionField_AfterSelect.
        /// </summary>
        private bool m_bFileFieldSelected = false;
        private System.Windows.Forms.CheckBox chkSaveMapping;
        private Infragistics.Win.UltraWinGrid.UltraGrid UdgMapping;
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView templateTreeView;
        /// <summary>
        /// True only after the template tree raises FieldSelected; category or table selection
        /// clears it.
        /// </summary>
        private bool m_databaseFieldSelected = false;
        #endregion

        #region  Windows designer variable

        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Panel pnlClient;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.GroupBox gboxNote;
        private System.Windows.Forms.TextBox tboxNote;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlClientTop;
        private System.Windows.Forms.Panel pnlClientButtom;
        private System.Windows.Forms.Panel pnlClientTopLeft;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlClientTopClient;
        private System.Windows.Forms.Panel pnlClientTopClientRight;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.GroupBox gboxFileSectionField;
        private System.Windows.Forms.TreeView tvFileSectionField;
        private System.Windows.Forms.Button btnMap;
        private System.Windows.Forms.Panel pnlDel;
        private System.Windows.Forms.ToolBar tbarDel;
        private System.Windows.Forms.ToolBarButton btnDelMapping;
        private System.Windows.Forms.Button btnHelp;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor

        public FormEditMapping()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_EditMappingCtrl = new EditMappingController();

        }
        /// <summary>
        /// Hands the grid and settings to the controller; without this call, Load and btnNext_Click
        /// would work with an uninitialised controller and a null m_settings.
        /// </summary>
        public void Init(EnvSettings settings)
        {
            m_settings = settings;
            m_EditMappingCtrl.Init(UdgMapping, m_settings);

        }
        #endregion
        #region Clean up any resources being used
        /// <summary>
        /// The components container owns imgList, which was created with it, so disposing the
        /// container releases the image list.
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
        #endregion
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditMapping));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.gboxNote = new System.Windows.Forms.GroupBox();
            this.tboxNote = new System.Windows.Forms.TextBox();
            this.pnlClient = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlClientButtom = new System.Windows.Forms.Panel();
            this.UdgMapping = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.chkSaveMapping = new System.Windows.Forms.CheckBox();
            this.pnlDel = new System.Windows.Forms.Panel();
            this.tbarDel = new System.Windows.Forms.ToolBar();
            this.btnDelMapping = new System.Windows.Forms.ToolBarButton();
            this.lblSource = new System.Windows.Forms.Label();
            this.lblDestination = new System.Windows.Forms.Label();
            this.pnlClientTop = new System.Windows.Forms.Panel();
            this.pnlClientTopClient = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.pnlClientTopClientRight = new System.Windows.Forms.Panel();
            this.btnMap = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlClientTopLeft = new System.Windows.Forms.Panel();
            this.gboxFileSectionField = new System.Windows.Forms.GroupBox();
            this.tvFileSectionField = new System.Windows.Forms.TreeView();
            this.pnlBottom.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.gboxNote.SuspendLayout();
            this.pnlClient.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlClientButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UdgMapping)).BeginInit();
            this.pnlDel.SuspendLayout();
            this.pnlClientTop.SuspendLayout();
            this.pnlClientTopClient.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlClientTopClientRight.SuspendLayout();
            this.pnlClientTopLeft.SuspendLayout();
            this.gboxFileSectionField.SuspendLayout();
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
            this.pnlButtons.Controls.Add(this.btnBack);
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.ImageList = this.imgList;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Magenta;
            this.imgList.Images.SetKeyName(0, "");
            this.imgList.Images.SetKeyName(1, "");
            this.imgList.Images.SetKeyName(2, "");
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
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
            this.pnlClient.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Name = "pnlClient";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pnlClientButtom);
            this.groupBox1.Controls.Add(this.pnlClientTop);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pnlClientButtom
            // 
            this.pnlClientButtom.Controls.Add(this.UdgMapping);
            this.pnlClientButtom.Controls.Add(this.chkSaveMapping);
            this.pnlClientButtom.Controls.Add(this.pnlDel);
            this.pnlClientButtom.Controls.Add(this.lblSource);
            this.pnlClientButtom.Controls.Add(this.lblDestination);
            resources.ApplyResources(this.pnlClientButtom, "pnlClientButtom");
            this.pnlClientButtom.Name = "pnlClientButtom";
            // 
            // UdgMapping
            // 
            resources.ApplyResources(this.UdgMapping, "UdgMapping");
            this.UdgMapping.Name = "UdgMapping";
            this.UdgMapping.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UdgMapping_AfterCellListCloseUp);
            this.UdgMapping.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.UdgMapping_BeforeCellListDropDown);
            this.UdgMapping.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.UdgMapping_BeforeRowsDeleted);
            // 
            // chkSaveMapping
            // 
            resources.ApplyResources(this.chkSaveMapping, "chkSaveMapping");
            this.chkSaveMapping.Name = "chkSaveMapping";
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
            this.btnDelMapping});
            this.tbarDel.Divider = false;
            this.tbarDel.ImageList = this.imgList;
            this.tbarDel.Name = "tbarDel";
            this.tbarDel.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarDel_ButtonClick);
            // 
            // btnDelMapping
            // 
            resources.ApplyResources(this.btnDelMapping, "btnDelMapping");
            this.btnDelMapping.Name = "btnDelMapping";
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // lblDestination
            // 
            resources.ApplyResources(this.lblDestination, "lblDestination");
            this.lblDestination.Name = "lblDestination";
            // 
            // pnlClientTop
            // 
            this.pnlClientTop.Controls.Add(this.pnlClientTopClient);
            this.pnlClientTop.Controls.Add(this.splitter1);
            this.pnlClientTop.Controls.Add(this.pnlClientTopLeft);
            resources.ApplyResources(this.pnlClientTop, "pnlClientTop");
            this.pnlClientTop.Name = "pnlClientTop";
            // 
            // pnlClientTopClient
            // 
            this.pnlClientTopClient.Controls.Add(this.groupBox2);
            this.pnlClientTopClient.Controls.Add(this.pnlClientTopClientRight);
            resources.ApplyResources(this.pnlClientTopClient, "pnlClientTopClient");
            this.pnlClientTopClient.Name = "pnlClientTopClient";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.templateTreeView);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // templateTreeView
            // 
            resources.ApplyResources(this.templateTreeView, "templateTreeView");
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = false;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
            this.templateTreeView.Template = null;
            this.templateTreeView.CategorySelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.CategorySelectedEventHandler(this.templateTreeView_CategorySelected);
            this.templateTreeView.TableSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TableSelectedEventHandler(this.templateTreeView_TableSelected);
            this.templateTreeView.FieldSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.FieldSelectedEventHandler(this.templateTreeView_FieldSelected);
            // 
            // pnlClientTopClientRight
            // 
            this.pnlClientTopClientRight.Controls.Add(this.btnMap);
            resources.ApplyResources(this.pnlClientTopClientRight, "pnlClientTopClientRight");
            this.pnlClientTopClientRight.Name = "pnlClientTopClientRight";
            // 
            // btnMap
            // 
            resources.ApplyResources(this.btnMap, "btnMap");
            this.btnMap.Name = "btnMap";
            this.btnMap.Click += new System.EventHandler(this.ButtonMap_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pnlClientTopLeft
            // 
            this.pnlClientTopLeft.Controls.Add(this.gboxFileSectionField);
            resources.ApplyResources(this.pnlClientTopLeft, "pnlClientTopLeft");
            this.pnlClientTopLeft.Name = "pnlClientTopLeft";
            // 
            // gboxFileSectionField
            // 
            resources.ApplyResources(this.gboxFileSectionField, "gboxFileSectionField");
            this.gboxFileSectionField.Controls.Add(this.tvFileSectionField);
            this.gboxFileSectionField.Name = "gboxFileSectionField";
            this.gboxFileSectionField.TabStop = false;
            // 
            // tvFileSectionField
            // 
            resources.ApplyResources(this.tvFileSectionField, "tvFileSectionField");
            this.tvFileSectionField.HideSelection = false;
            this.tvFileSectionField.Name = "tvFileSectionField";
            this.tvFileSectionField.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFileSectionField_AfterSelect);
            // 
            // FormEditMapping
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlBottom);
            this.Name = "FormEditMapping";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormEditMapping_Closing);
            this.Load += new System.EventHandler(this.FormEditMapping_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.gboxNote.ResumeLayout(false);
            this.gboxNote.PerformLayout();
            this.pnlClient.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlClientButtom.ResumeLayout(false);
            this.pnlClientButtom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UdgMapping)).EndInit();
            this.pnlDel.ResumeLayout(false);
            this.pnlDel.PerformLayout();
            this.pnlClientTop.ResumeLayout(false);
            this.pnlClientTopClient.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.pnlClientTopClientRight.ResumeLayout(false);
            this.pnlClientTopLeft.ResumeLayout(false);
            this.gboxFileSectionField.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public NavigationResult GetResult()
        {
            return m_result;
        }
        /// <summary>
        /// Returns true when the close may go ahead; the Closing handler cancels the close on
        /// false.
        /// </summary>
        private bool ConfirmClose()
        {
            bool bConfirmClose = false;
            // Next and Previous close silently. Cancel and the title bar (result None) ask first,
            // and a Yes makes it Cancel.
            if ((m_result == NavigationResult.Next)
                || (m_result == NavigationResult.Previous))
            {
                return true;
            }
            // On No, m_result is left as it was, so the form stays open and a later close asks
            // again.
            if (System.Windows.Forms.DialogResult.Yes ==
                GALMETRA.Common.Messaging.ShowYesNoMessage("The importing is not complete. Do you want to close now?", false))
            {
                m_result = NavigationResult.Cancel;
                bConfirmClose = true;
            }
            return bConfirmClose;
        }
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            m_result = NavigationResult.Previous;
            // Close() will trigger the FormClosing event
            this.Close();
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_result = NavigationResult.Cancel;
            // Close() will trigger the FormClosing event
            this.Close();
        }

        /// <summary>
        /// The key passed to the package is built from the table name, so it reads
        /// "[station].[Name]".
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            string tableName = "[station]";
            string keyField = tableName + ".[Name]";
            try
            {
                m_settings.CurrentPackageRec.DTSPackage.InFirstOfTableMapping(tableName, keyField);
                // The save depends only on the checkbox and happens before validation, so a
                // package can be saved even when validation then fails and the form stays open.
                if (this.chkSaveMapping.Checked == true)
                    m_EditMappingCtrl.SavePackage(m_settings.CurrentPackageRec);
                if (this.m_EditMappingCtrl.ValidateMappingInfo() == true)
                {
                    m_result = NavigationResult.Next;
                    this.Close();
                }
                // Runs whether or not validation passed, but is skipped when any earlier call
                // throws.
                m_settings.ImportFormLoad = true;
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            ((IHelpProvider)CoreServices.Help).ShowHelpTopic(this, "import_data.htm");
        }
        /// <summary>
        /// Every close path comes through here, including Back and Next. If ConfirmClose throws,
        /// the error is logged and e.Cancel stays false, so the form still closes.
        /// </summary>
        private void FormEditMapping_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (ConfirmClose() == false)
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMap_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Uses the parent node's text as the group and the leaf's text as the name. A
                // selected node with no parent makes this access throw, and the message is shown
                // as information.
                string sParaGroup = this.tvFileSectionField.SelectedNode.Parent.Text;
                string sParaName = this.tvFileSectionField.SelectedNode.Text;
                // The cast gives null when the selection is not a Field; then nothing is added,
                // but the buttons are still refreshed.
                Field selectedField = templateTreeView.SelectedTemplateObject as Field;
                if (selectedField != null)
                {
                    m_EditMappingCtrl.AddMappingInfoInGrid(sParaGroup, sParaName, selectedField.Table.Name, selectedField.Name);
                }
                SetButtons();
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(ex.Message);
            }
        }

        /// <summary>
        /// The toolbar holds only btnDelMapping, so any click on it removes whatever the controller
        /// treats as the current mapping.
        /// </summary>
        private void tbarDel_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            try
            {
                m_EditMappingCtrl.DeleteMappingInfoInGrid();
                SetButtons();

            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(ex.Message);
            }
        }

        private void FormEditMapping_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The template tree is registered with the shell before the controller loads
                // anything, since the controller's calls below may depend on it.
                CoreServices.Shell.RegisterTemplateTreeView(this.templateTreeView);
                this.Cursor = Cursors.WaitCursor;
                //get selected unit
                m_EditMappingCtrl.LoadUnit();
                //bulid fileSectionFieldPicker
                m_EditMappingCtrl.BuildFileTree(this.tvFileSectionField);
                // GetPackage first and initialize package global pointer in ctrler.
                m_EditMappingCtrl.GetPackage();

                // Checks the stored mappings against the loaded package before they are shown in
                // the grid.
                m_EditMappingCtrl.CheckMappingInfo();
                m_EditMappingCtrl.ShowMappingInfoInGrid();

                //initial tha buttons condition
                this.SetButtons();
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
            // Sits outside the try, so the cursor is restored even when a load step fails.
            this.Cursor = Cursors.Default;
        }

        //Set Button visible or enable
        private void SetButtons()
        {
            //ButtonAdd
            if (m_bFileFieldSelected && m_databaseFieldSelected)
            {
                // Map needs both halves of a pair: a leaf in the file tree and a field in the
                // template tree.
                this.btnMap.Enabled = true;
            }
            else
            {
                this.btnMap.Enabled = false;
            }

            //buttonDel
            if (this.UdgMapping.Rows.Count > 0)
            {
                // The Next state set here is overwritten by the block below, so only the delete
                // button really follows the row count.
                this.btnNext.Enabled = true;
                this.btnDelMapping.Enabled = true;
            }
            else
            {
                this.btnNext.Enabled = false;
                this.btnDelMapping.Enabled = false;
            }

            //Set the state of the buttonNext
            if (m_EditMappingCtrl.bGetDBDefOk && m_EditMappingCtrl.bGetUnitOk)
            {
                // Next depends only on the two controller flags. For example, with 0 rows and both
                // flags true, Next is enabled while delete is disabled.
                this.btnNext.Enabled = true;
            }
            else
            {
                this.btnNext.Enabled = false;
            }



        }
        private bool IsLeafNodeSelected(System.Windows.Forms.TreeView tv)
        {
            // Expects a selected node; it is called only from AfterSelect, where a node has just
            // been selected.
            return (0 == tv.SelectedNode.Nodes.Count);
        }
        private void tvFileSectionField_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Selecting a group node sets the flag to false, so Map is disabled until a leaf is
            // chosen.
            this.m_bFileFieldSelected = IsLeafNodeSelected(this.tvFileSectionField);
            this.SetButtons();
        }

        private void UdgMapping_BeforeCellListDropDown(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
        {
            // Passes the row and column indexes so the controller can prepare the list for that
            // cell before it opens.
            m_EditMappingCtrl.MappingGridCtrl.OnClickDropDownList(e.Cell.Row.Index, e.Cell.Column.Index);
        }

        private void UdgMapping_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                // After a list value is picked, the controller updates the unit in the mapping
                // info; failures are logged and shown, and the grid keeps the picked value.
                m_EditMappingCtrl.MappingGridCtrl.UpdateUnitInMappingInfo();
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
                return;
            }

        }

        private void UdgMapping_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            // Cancels every deletion the grid raises this event for, so pressing Delete in the
            // grid removes no rows; removal goes through the toolbar.
            e.Cancel = true; ;
        }

        private void templateTreeView_CategorySelected(object sender, CategorySelectedEventArgs e)
        {
            // A category is not a field, so Map is disabled.
            this.m_databaseFieldSelected = false;
            SetButtons();
        }

        private void templateTreeView_TableSelected(object sender, TableSelectedEventArgs e)
        {
            // A table alone cannot be mapped, so the flag is cleared as it is for a category.
            this.m_databaseFieldSelected = false;
            SetButtons();
        }

        private void templateTreeView_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            // Only this event lets Map become enabled, and only if a file leaf is also selected.
            this.m_databaseFieldSelected = true;
            SetButtons();
        }
    }
}
