/*
 * Runs one wizard step in which the user pairs fields of the source well file (left tree) with
 * fields of the database template (right tree), and lists the pairs in a grid. Init must run
 * before the form is shown, because Load, mapping and validation all read the settings it stores.
 * Selection events set two flags, and SetButtons uses them to enable Map. Map adds a pair to the
 * package's mappings and redraws the grid. Next saves the grid rows, checks primary keys and the
 * station name, and closes with a Next result. A Closing handler asks the user to confirm any
 * other close.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Data;
using Velroren.WellDTS.Properties;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.WellDTS
{
	/// <summary>
	/// Implements INavigateForm so that after the form closes, the caller can read GetResult and
	/// DataChanged, and can set NeedUpdateGui before the next show.
	/// </summary>
	public class FormFieldMapping : Form, INavigateForm
	{
		/// <summary>
		/// Stays None until Back, Next or a confirmed close sets it; ConfirmClose reads it to
		/// decide whether to prompt.
		/// </summary>
		private NavigationResult	m_result = NavigationResult.None;
		/// <summary>
		/// Null until Init is called; every handler that touches packages, tables or stations
		/// dereferences it.
		/// </summary>
		private EnvSettings			m_settings = null;
		private UnitManager			m_unitManager = new UnitManager();
		/// <summary>
		/// True only while a field node (a leaf) is selected in the file tree; Map needs both this
		/// and the database flag below.
		/// </summary>
		private bool				m_fileFieldSelected = false;
		private bool				m_databaseFieldSelected = false;
		private FieldMappingGridController m_mappingCtrl = new FieldMappingGridController();
		/// <summary>
		/// Reset by Load and set by Map, Delete and any combo drop-down in the grid; exposed
		/// through DataChanged.
		/// </summary>
		private bool				m_bChanged = false;
		/// <summary>
		/// When false, Load resets the result and change flag but skips rebuilding the tree and
		/// grid.
		/// </summary>
		private bool				m_bNeedUpdateGui = true;
		/// <summary>
		/// Set by GetChoosedStationID when the station chooser is not confirmed; CheckStationName
		/// reads it and clears it again.
		/// </summary>
		private bool				m_UserCancel = false;
		private IContainer components;
		private ImageList imgList;
		private Panel pnlBottom;
		private Panel pnlBottons;
		private Button btnHelp;
		private Button btnCancel;
		private Button btnNext;
		private Button btnBack;
		private Panel pnlRight;
		private Panel pnlClient;
		private Panel pnlClienttop;
		private Panel pnlClienttopleft;
		private Splitter splitter1;
		private Panel pnlClienttopclient;
		private Panel pnlClienttopclientright;
		private GroupBox gboxFileSectionField;
		private TreeView tvFileSectionField;
		private GroupBox gboxTableField;
		private CustGrid dtgridMapping;
		private Panel pnlDel;
		private ToolBar tbarDel;
		private Panel pnlClientClient;
		private ToolBarButton btnDelMapping;
		private TextBox tboxNote;
		private GroupBox gboxNote;
		private GroupBox gboxStep;
		private Label lblSource;
		private Label lblDestination;
		private TemplateTreeView templateTreeView;
		private Button btnMap;

		public FormFieldMapping()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The grid is initialised before the controller, because the controller is handed the
		/// grid.
		/// </summary>
		public void Init(EnvSettings settings)
		{
			m_settings = settings;
			m_unitManager.Init(settings);
			dtgridMapping.Init();
			m_mappingCtrl.Init(dtgridMapping,settings);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFieldMapping));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlBottons = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.gboxNote = new System.Windows.Forms.GroupBox();
            this.tboxNote = new System.Windows.Forms.TextBox();
            this.pnlClient = new System.Windows.Forms.Panel();
            this.gboxStep = new System.Windows.Forms.GroupBox();
            this.pnlClientClient = new System.Windows.Forms.Panel();
            this.pnlDel = new System.Windows.Forms.Panel();
            this.tbarDel = new System.Windows.Forms.ToolBar();
            this.btnDelMapping = new System.Windows.Forms.ToolBarButton();
            this.lblSource = new System.Windows.Forms.Label();
            this.lblDestination = new System.Windows.Forms.Label();
            this.pnlClienttop = new System.Windows.Forms.Panel();
            this.pnlClienttopclient = new System.Windows.Forms.Panel();
            this.gboxTableField = new System.Windows.Forms.GroupBox();
            this.pnlClienttopclientright = new System.Windows.Forms.Panel();
            this.btnMap = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlClienttopleft = new System.Windows.Forms.Panel();
            this.gboxFileSectionField = new System.Windows.Forms.GroupBox();
            this.tvFileSectionField = new System.Windows.Forms.TreeView();
            this.templateTreeView = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.dtgridMapping = new Velroren.WellDTS.CustGrid();
            this.pnlBottom.SuspendLayout();
            this.pnlBottons.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.gboxNote.SuspendLayout();
            this.pnlClient.SuspendLayout();
            this.gboxStep.SuspendLayout();
            this.pnlClientClient.SuspendLayout();
            this.pnlDel.SuspendLayout();
            this.pnlClienttop.SuspendLayout();
            this.pnlClienttopclient.SuspendLayout();
            this.gboxTableField.SuspendLayout();
            this.pnlClienttopclientright.SuspendLayout();
            this.pnlClienttopleft.SuspendLayout();
            this.gboxFileSectionField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgridMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Magenta;
            this.imgList.Images.SetKeyName(0, "");
            this.imgList.Images.SetKeyName(1, "");
            this.imgList.Images.SetKeyName(2, "");
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlBottons);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // pnlBottons
            // 
            this.pnlBottons.Controls.Add(this.btnHelp);
            this.pnlBottons.Controls.Add(this.btnCancel);
            this.pnlBottons.Controls.Add(this.btnNext);
            this.pnlBottons.Controls.Add(this.btnBack);
            resources.ApplyResources(this.pnlBottons, "pnlBottons");
            this.pnlBottons.Name = "pnlBottons";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.ImageList = this.imgList;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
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
            this.pnlClient.Controls.Add(this.gboxStep);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Name = "pnlClient";
            // 
            // gboxStep
            // 
            resources.ApplyResources(this.gboxStep, "gboxStep");
            this.gboxStep.Controls.Add(this.pnlClientClient);
            this.gboxStep.Controls.Add(this.pnlClienttop);
            this.gboxStep.Name = "gboxStep";
            this.gboxStep.TabStop = false;
            // 
            // pnlClientClient
            // 
            this.pnlClientClient.Controls.Add(this.pnlDel);
            this.pnlClientClient.Controls.Add(this.dtgridMapping);
            this.pnlClientClient.Controls.Add(this.lblSource);
            this.pnlClientClient.Controls.Add(this.lblDestination);
            resources.ApplyResources(this.pnlClientClient, "pnlClientClient");
            this.pnlClientClient.Name = "pnlClientClient";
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
            // pnlClienttop
            // 
            this.pnlClienttop.Controls.Add(this.pnlClienttopclient);
            this.pnlClienttop.Controls.Add(this.splitter1);
            this.pnlClienttop.Controls.Add(this.pnlClienttopleft);
            resources.ApplyResources(this.pnlClienttop, "pnlClienttop");
            this.pnlClienttop.Name = "pnlClienttop";
            // 
            // pnlClienttopclient
            // 
            this.pnlClienttopclient.Controls.Add(this.gboxTableField);
            this.pnlClienttopclient.Controls.Add(this.pnlClienttopclientright);
            resources.ApplyResources(this.pnlClienttopclient, "pnlClienttopclient");
            this.pnlClienttopclient.Name = "pnlClienttopclient";
            // 
            // gboxTableField
            // 
            resources.ApplyResources(this.gboxTableField, "gboxTableField");
            this.gboxTableField.Controls.Add(this.templateTreeView);
            this.gboxTableField.Name = "gboxTableField";
            this.gboxTableField.TabStop = false;
            // 
            // pnlClienttopclientright
            // 
            this.pnlClienttopclientright.Controls.Add(this.btnMap);
            resources.ApplyResources(this.pnlClienttopclientright, "pnlClienttopclientright");
            this.pnlClienttopclientright.Name = "pnlClienttopclientright";
            // 
            // btnMap
            // 
            resources.ApplyResources(this.btnMap, "btnMap");
            this.btnMap.Name = "btnMap";
            this.btnMap.Click += new System.EventHandler(this.btnMap_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pnlClienttopleft
            // 
            this.pnlClienttopleft.Controls.Add(this.gboxFileSectionField);
            resources.ApplyResources(this.pnlClienttopleft, "pnlClienttopleft");
            this.pnlClienttopleft.Name = "pnlClienttopleft";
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
            // templateTreeView
            // 
            resources.ApplyResources(this.templateTreeView, "templateTreeView");
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = false;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
            this.templateTreeView.Template = null;
            this.templateTreeView.CategorySelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.CategorySelectedEventHandler(templateTreeView_CategorySelected);
            this.templateTreeView.TableSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TableSelectedEventHandler(templateTreeView_TableSelected);
            this.templateTreeView.FieldSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.FieldSelectedEventHandler(templateTreeView_FieldSelected);
            // 
            // dtgridMapping
            // 
            resources.ApplyResources(this.dtgridMapping, "dtgridMapping");
            this.dtgridMapping.AutoResizeLastCol = false;
            this.dtgridMapping.CaptionVisible = false;
            this.dtgridMapping.Cols = 0;
            this.dtgridMapping.CurrentRow = -1;
            this.dtgridMapping.CustRowHeaderWidth = 0;
            this.dtgridMapping.DataMember = "";
            this.dtgridMapping.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dtgridMapping.Name = "dtgridMapping";
            this.dtgridMapping.RowHeaderVisible = false;
            this.dtgridMapping.Rows = 0;
            this.dtgridMapping.OnComboDropDown += new Velroren.WellDTS.ComboDropDown(this.dtgridMapping_OnComboDropDown);
            this.dtgridMapping.OnColWidthChanged += new Velroren.WellDTS.ColWidthChanged(this.dtgridMapping_OnColWidthChanged);
            this.dtgridMapping.CurrentCellChanged += new System.EventHandler(this.dtgridMapping_CurrentCellChanged);
            // 
            // FormFieldMapping
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlBottom);
            this.Name = "FormFieldMapping";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormFieldMapping_Closing);
            this.Load += new System.EventHandler(this.FormFieldMapping_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottons.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.gboxNote.ResumeLayout(false);
            this.gboxNote.PerformLayout();
            this.pnlClient.ResumeLayout(false);
            this.gboxStep.ResumeLayout(false);
            this.pnlClientClient.ResumeLayout(false);
            this.pnlClientClient.PerformLayout();
            this.pnlDel.ResumeLayout(false);
            this.pnlDel.PerformLayout();
            this.pnlClienttop.ResumeLayout(false);
            this.pnlClienttopclient.ResumeLayout(false);
            this.gboxTableField.ResumeLayout(false);
            this.pnlClienttopclientright.ResumeLayout(false);
            this.pnlClienttopleft.ResumeLayout(false);
            this.gboxFileSectionField.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgridMapping)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Events trigger response method
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The result is set before Close so that ConfirmClose lets the form close without
				// a prompt.
				m_result = NavigationResult.Previous;
				Close();
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Grid rows are saved into the mapping first, so that the validation below sees
				// the user's latest edits.
				SaveMapInfo();
				m_settings.CurrentPackageRec.DTSPackage.WellInFirstOfTableMapping("station", "Name"); 
				// CheckPK inside ValidateData throws InvalidOperationException when key fields are
				// unmapped; that is caught below and shown as information, and the form stays
				// open.
				bool bValid = ValidateData();
				if(bValid == true)
				{
				    m_result = NavigationResult.Next;
					Close();
				}
			}
            catch (InvalidOperationException exp)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(exp.Message, exp);
            }
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// m_result is left unchanged (normally None), so the Closing handler will ask for
				// confirmation.
				Close();
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void FormFieldMapping_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				bool bNeedAppendix = ConfirmClose();
				if(bNeedAppendix == false)
				{
					// Cancelling the close event keeps the form open when the user answers No.
					e.Cancel = true;
				}
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void btnMap_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Returns silently when the database selection is a table or category rather than
                // a field.
                if (!(this.templateTreeView.SelectedTemplateObject is Field))
					return;
                // Relies on Map being enabled only while a leaf file node is selected, since
                // GetNodeMapInfo reads the node's parent Tag.
                this.GetNodeMapInfo(this.tvFileSectionField.SelectedNode, (Field)this.templateTreeView.SelectedTemplateObject);
				m_mappingCtrl.ShowMappingInfo();
				m_bChanged = true;
				SetButtons();
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}
		
		private void FormFieldMapping_Load(object sender, System.EventArgs e)
		{
			// Both values are reset before the early return, so DataChanged and GetResult start
			// fresh even when the GUI is not rebuilt.
			m_bChanged = false;
			m_result = NavigationResult.None;
			if(!m_bNeedUpdateGui)
			{
				return; // need not update the gui;
			}


            CoreServices.Shell.RegisterTemplateTreeView(templateTreeView);

			this.Cursor = Cursors.WaitCursor;
			try
			{
				m_unitManager.LoadUnits();
				// The loaded units are shared through the settings object.
				m_settings.UnitManager = m_unitManager;
                this.BuildFileTree(this.tvFileSectionField);
				m_mappingCtrl.ShowMappingInfo();
                // The flags are rebuilt from the current selections: no file node or a table node
                // gives false, and a field node (no children) gives true.
                if (!(this.templateTreeView.SelectedTemplateObject is Field))
					m_databaseFieldSelected = false;
				else
					m_databaseFieldSelected = true;
                if (this.tvFileSectionField.SelectedNode == null)
				{
					m_fileFieldSelected = false;
				}
                else if (this.tvFileSectionField.SelectedNode.Nodes.Count == 0)
				{
					m_fileFieldSelected = true;
				}
				else
				{
					m_fileFieldSelected = false;
				}
				SetButtons();
				// Row selection is attempted only when the grid has at least one row.
				if(dtgridMapping.Rows > 0)
				{
					dtgridMapping.Select(dtgridMapping.CurrentRowIndex);
				}
			}
			catch (Exception excep)
			{
				Messaging.LogAndShowErrorMessage(this, excep);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
                GALMETRA.DataManagement.Core.Services.CoreServices.Help.ShowHelpTopic(this, "import_data.htm");
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		/// <summary>
		/// Keeps the destination caption aligned with the first destination column. The left edge
		/// is the grid's left plus the total width of the source columns; for example, a grid at 8
		/// with source columns 240 wide puts the label at 248.
		/// </summary>
		private void dtgridMapping_OnColWidthChanged(int nCol)
		{
		    try
		    {
                int nSrcColsWidth = m_mappingCtrl.GetSourceColsWidth();
		        lblDestination.Left = dtgridMapping.Left + nSrcColsWidth;
		    }
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void dtgridMapping_CurrentCellChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Any cell change highlights the whole current row.
				dtgridMapping.Select(dtgridMapping.CurrentRowIndex);
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		private void dtgridMapping_OnComboDropDown(int nRow,int nCol)
		{
			try
			{
				// Opening a drop-down counts as a change, even if no new value is picked.
				m_bChanged = true;
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}
		
		private void tbarDel_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// The prompt shows the current row as "col0.col1-->col3.col4" from the grid cells.
				DialogResult result = Messaging.ShowYesNoMessage(Resources.confirmationMsgDeleteMappingInfo + Environment.NewLine 
					+ dtgridMapping.GetCell(dtgridMapping.CurrentRowIndex,0) + "." + dtgridMapping.GetCell(dtgridMapping.CurrentRowIndex,1)
					+ "-->" + dtgridMapping.GetCell(dtgridMapping.CurrentRowIndex,3) + "." + dtgridMapping.GetCell(dtgridMapping.CurrentRowIndex,4), false);
				if (result != DialogResult.Yes)
				{
					return;
				}
				DeleteMapInfo();
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
			finally
			{
				// Runs in finally, so the change flag is set and the buttons are refreshed even
				// when the user answers No or deletion fails.
				m_bChanged = true;
				SetButtons();
				this.Cursor = Cursors.Default;
			}
		}

		private void tvFileSectionField_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
                // Table nodes have field children, so a leaf selection means a file field is
                // chosen.
                m_fileFieldSelected = this.IsLeafNodeSelected(this.tvFileSectionField);
				SetButtons();
			}
			catch(Exception excep)
			{
				Messaging.LogAndShowErrorMessage(excep);
			}
		}

		#endregion

		#region Implement INavigateForm interface

		public NavigationResult GetResult()
		{
			return m_result;
		}

		public bool DataChanged
		{
			get
			{
				return m_bChanged;
			}
		}

		public bool	NeedUpdateGui
		{
			set
			{
				m_bNeedUpdateGui = value;
			}
		}

		/// <summary>
		/// This form never vetoes being shown.
		/// </summary>
		public bool VoteOnShow() 
		{ 
			return true;
		}

		#endregion

		/// <summary>
		/// Next and Previous close silently; the Cancel button and the title bar (result None) ask
		/// the user. Answering Yes turns the result into Cancel; answering No keeps the form open.
		/// </summary>
		private bool ConfirmClose()
		{
			// Defaults to false, so a No answer keeps the form open and leaves m_result unchanged.
			bool bNeedAppendix = false;
			if(m_result == NavigationResult.Next || m_result == NavigationResult.Previous)
			{
				return true;
			}
			else
			{
				DialogResult result = Messaging.ShowYesNoMessage(Resources.confirmationMsgImportNotComplete, false);
				if(result == DialogResult.Yes)
				{
					m_result = NavigationResult.Cancel;
					bNeedAppendix = true;
				}
			}
			return bNeedAppendix;
		}

		private void SetButtons()
		{
			// Map needs a file field and a database field selected at the same time.
			if(m_fileFieldSelected == true && m_databaseFieldSelected == true)
			{
				btnMap.Enabled = true;
			}
			else
			{
				btnMap.Enabled = false;
			}
			// Delete and Next both need at least one mapping row in the grid.
			if(dtgridMapping.Rows > 0)
			{
				btnDelMapping.Enabled = true;
				btnNext.Enabled = true;
			}
			else
			{
				btnDelMapping.Enabled = false;
				btnNext.Enabled = false;
			}
		}

        // Build the file tree
        private void BuildFileTree(TreeView tv)
        {
            // Builds a two-level tree. Each root node is a file table whose Tag holds the table's
            // index as a string, and each child is a field whose Tag holds its index within that
            // table. For example, the third field of the second table has parent Tag "1" and child
            // Tag "2".
            tv.Nodes.Clear();

            for (int ti = 0; ti < m_settings.WellTables.Length; ti++)
            {
                TreeNode nd = new TreeNode();
                WellTable tbl = m_settings.WellTables.Tables[ti];

                nd.Text = tbl.Name;
                nd.Tag = ti.ToString();

                for (int fi = 0; fi < tbl.Fields.Length; fi++)
                {
                    TreeNode ndChild = new TreeNode();

                    ndChild.Text = tbl.Fields[fi].m_strName;
                    ndChild.Tag = fi.ToString();
                    nd.Nodes.Add(ndChild);
                }
                tv.Nodes.Add(nd);
            }
        }

        // get the file and database field address and save the information into internal field mapping information 
		private void GetNodeMapInfo(TreeNode treeNodeFile, Field databaseField)
		{
            // The indexes are parsed back from the Tags set by BuildFileTree.
            int tableIndex = int.Parse(treeNodeFile.Parent.Tag.ToString());
            int fieldIndex = int.Parse(treeNodeFile.Tag.ToString());

		    Table dbTable = databaseField.Table;
			WellTable well_table = m_settings.WellTables[tableIndex];
            WellFieldDef well_field = m_settings.WellTables.GetField(tableIndex, fieldIndex);

            //First: mapping does not exist
            if (IsRepeatMapInfo(well_table.Name, well_field.m_strName, dbTable.Name, databaseField.Name) == true)
                return;

            // Only the package is updated here; the caller redraws the grid through
            // ShowMappingInfo.
            m_settings.CurrentPackageRec.DTSPackage.AddMapping(well_table.Name, well_field.m_strName, dbTable.Name, databaseField.Name);
           
		}
        private bool IsLeafNodeSelected(TreeView tv)
        {
            // Expects a selected node; it is called from AfterSelect, where one exists.
            if (tv.SelectedNode.Nodes.Count == 0)
                return true;
            else
                return false;
        }

        // save all the field mapping imformation into mapping table
		private void SaveMapInfo() 
		{
			// Saves every grid row by its index, not just the selected one.
			for (int i = 0; i < dtgridMapping.Rows;i++)
			{
				m_mappingCtrl.SaveSelectedMappingInfo(i);
			}
		}

		// Delete the selected map pair from internal mapping information
		private void DeleteMapInfo() 
		{
			// The controller picks which row to remove; the grid and buttons are then refreshed to
			// match.
			m_mappingCtrl.DeleteMappingInfo();
			m_mappingCtrl.ShowMappingInfo();
			SetButtons();
		}

		/// <summary>
		/// CheckPK runs first and throws, so the station check is skipped while any key field is
		/// unmapped.
		/// </summary>
		private bool ValidateData()
        {            
            //the following method will detect whether a primary key field is not mapped, if yes->throw with the error msg
		    CheckPK();

            //this method check whether the station name in the mapping and file were existing
		    return CheckStationName();
	    }

        //check whether the map is existing. return true if the map is existing.
		private bool IsRepeatMapInfo(string SrcTable, string SrcField, string DstTable, string DstField)
		{
            // Compared as an exact string against the proposed destination field name.
            string strWellName = "[station].[name]";

            // Looks only at table mappings whose source and destination tables both match the new
            // pair. If that mapping already has the destination field, the new pair is rejected,
            // whatever its source field. Note that String.Equals here is case-sensitive.
            for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)// Table Collection
            {
                WellDTSTableMapping table = (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as WellDTSTableMapping);

                //if the pair in the table is existing
                if (table.m_strSrcTableName.Equals(SrcTable) && table.m_strDstTableName.Equals(DstTable))
                {
                    for (int j = 0; j < table.m_vFieldMappings.Count; j++)//Field Collection
                    {
                        WellDTSFieldMapping field = (table.m_vFieldMappings[j] as WellDTSFieldMapping);

                        //if the destination field has been mapped
                        if (field.m_strDstFieldName.Equals(DstField))
                        {
                            Messaging.ShowInformationMessage(String.Format(Resources.destinationFieldAlreadyMapped, DstField));
                            return true;
                        }

                        //if the pair in the field is existing
                        if (field.m_strSrcFieldName.Equals(SrcField) && field.m_strDstFieldName.Equals(DstField))
                        {
                            Messaging.ShowInformationMessage(Resources.fieldAlreadyMapped);
                            return true;
                        }
                    }
                }
                //if a well name has been mapped
                for (int k = 0; k < table.m_vFieldMappings.Count; k++)
                {
                    WellDTSFieldMapping field = (table.m_vFieldMappings[k] as WellDTSFieldMapping);

                    if (DstField.Equals(strWellName) && field.m_strDstFieldName.Equals(DstField))
                    {
                        Messaging.ShowInformationMessage(String.Format(Resources.thisFieldWasAlreadyMapped, strWellName));
                        return true;
                    }
                }
               
            }

            return false;
		}

        //this method check whether the station name in the mapping and file were existing        
		private bool CheckStationName()
		{
            string strWellName;
            string[] fileWellName;

            //determine whether there is no station name item in mapping info.
		    DBStation st = new DBStation();
		    st.Init(m_settings);
		    // iFlag is 1 when the station name is part of the mapping and 0 when it is not. The
		    // two branches below differ in where the names come from.
		    int iFlag = st.IsStationInMapping() == null ? 0 : 1;

            strWellName = GetWellName();
		    string[] strWell = new string[1];
		    strWell[0] = strWellName;
		    // Cleared to -1 so that only a successful lookup in the overload can set a real ID.
		    m_settings.StationID = -1;

            //if there is a station name in mapping info, need to check whether the stied station name in data set
            if (iFlag != 0) 
            {
                // The names come from the file values of the mapped station field; no values at
                // all stops the check with a message.
                fileWellName = st.StationNameInFile(st.IsStationInMapping());

                if (st.IsStringArrayNull(fileWellName))
                {
                    Messaging.ShowInformationMessage(String.Format(Resources.WellNameDoesntExistInDB, strWellName));
                    return false;
                }

                bool bCheck;
                bCheck = CheckStationName(fileWellName);
                if (m_UserCancel)
                {
                    m_UserCancel = false;
                    return false;
                }
                // Stops only when the user cancels the chooser or a chosen ID is -1. A name with
                // no matching station falls through to return true, with StationID left at -1.
                if (bCheck && m_settings.StationID == -1)
                {
                    return false;
                }
            }
            //there is no station name in the mapping
            else
            {
                // Without a station mapping, the single name from the file's Well table must be
                // non-empty and must match a database station.
                if (strWellName.Equals(""))
                {
                    Messaging.ShowInformationMessage(String.Format(Resources.WellNameDoesntExistInDB, strWellName));
                    return false;
                }
                //chech whether the stied station name in data set
                bool bCheck;
                bCheck = CheckStationName(strWell);
                if (m_UserCancel)
                {
                    m_UserCancel = false;
                    return false;
                }
                if (m_settings.StationID == -1 && !bCheck)
                {
                    Messaging.ShowInformationMessage(String.Format(Resources.WellNameDoesntExistInDB, strWellName));
                    return false;
                }
            }

            return true;
		}

		/// <summary>
		/// Finds the stations with these names. With no rows, StationID becomes -1 and the result
		/// is false. With one row, that row's ID column is stored. With two or more rows, the user
		/// picks one, and -1 (cancelled) gives false.
		/// </summary>
		private bool CheckStationName(string[] strWellName)
		{
            DataTable dt;

            DBStation st = new DBStation();
		    st.Init(m_settings);
		    st.GetStation(strWellName, out dt);

            //if there are 1 more stations in DB that have the same station name
		    if (dt.Rows.Count > 0)
		    {
		        if (dt.Rows.Count == 1) //the only one
		        {
		            m_settings.StationID = CustConverter.ToInt32E(dt.Rows[0]["ID"].ToString());
		            return true;
		        }
		        else //there are 2 more rows, let the user to select one of them
		        {
		            int wellID = GetChoosedStationID(dt);
		            m_settings.StationID = wellID;
		            if (m_settings.StationID == -1)
		            {
		                return false;
		            }
		            return true;
		        }
		    }
            //there is no station name in DB that exit the station name in file
		    else
		    {
		        m_settings.StationID = -1;
		        return false;
		    }
		}

		/// <summary>
		/// Returns -1 unless the chooser dialog returns OK; a non-OK result also sets m_UserCancel
		/// so the caller can tell a cancel apart from a missing station.
		/// </summary>
		private int GetChoosedStationID(DataTable dt)
		{
			int wellID = -1;
			FormChooseStation fTestMultiWellName = new FormChooseStation(dt);

			
			m_UserCancel = false;
		    DialogResult result = fTestMultiWellName.ShowDialog();
		    if (result == DialogResult.OK)
		    {
		        wellID = fTestMultiWellName.GetChooseStationID();
		    }
		    else
		    {
		        m_UserCancel = true;
		    }

			return wellID;
		}

		/// <summary>
		/// Returns the first value of field "WELL" in file table "Well", or an empty string when
		/// the reader returns null or no values.
		/// </summary>
		private string GetWellName()
		{
			string[] strWellName;
            const string FILE_TABLE = "Well", FILE_FIELD = "WELL";
            DBStation st = new DBStation();
		    st.Init(m_settings);

		    strWellName = m_settings.DSReader.GetFieldValues(FILE_TABLE, FILE_FIELD);
            if (strWellName != null && strWellName.Length >= 1)  
            {
                return strWellName[0];  
            }
            else
            {
                return "";
            }
		}

        //this method detects whether a primary key field is not mapped and throws with the collected messages
        private void CheckPK()
        {
            // Collects messages from every table mapping first, then throws once, so the user sees
            // all missing key fields together.
            string hasAlreadyMappedField = string.Empty;
            WellDTSPackage mDTSPackage = m_settings.CurrentPackageRec.DTSPackage;

            for (int i = 0; i < mDTSPackage.m_vTableMappings.Count; i++) // Table Collection
            {
                WellDTSTableMapping tbMap = (mDTSPackage.m_vTableMappings[i] as WellDTSTableMapping);
                // The destination table definition is looked up by name in the template service.
                Table dbTable = BaseServices.TemplateService.Template.GetTableByName(tbMap.m_strDstTableName);

                hasAlreadyMappedField += ComparePrimaryKey(dbTable, tbMap);
            }

            if (!hasAlreadyMappedField.Equals(string.Empty))
            {
                throw new InvalidOperationException(hasAlreadyMappedField);
            }
        }


        //judje whether a field is existing in mapping table
        private string ComparePrimaryKey(Table mDBTbDef, WellDTSTableMapping mDTSTbMap)
        {
            string strErrMsg = string.Empty;
            try
            {
                // Each primary key field other than the station ID and station foreign key must
                // appear as a destination in this table mapping. Each missing one adds a line such
                // as "Table Mapping: [A]-->[B] does not contain Primary Key Field [X] !".
                foreach (Field fieldDef in mDBTbDef.PrimaryKeyFields)
                {
                    // ignore station_id related items, we know this isn't mapped
                    if ((fieldDef.IsStationID() == true) || (fieldDef.IsStationFK() == true))
                        continue;

                    if (IsPKInMapInfo(fieldDef.Name, mDTSTbMap) == false)
                    {
                        strErrMsg += "Table Mapping: " + "[" + mDTSTbMap.m_strSrcTableName + "]" + "-->" + "[" + mDTSTbMap.m_strDstTableName + "]"
                                    + " does not contain Primary Key Field " + "[" + fieldDef.Name + "] !" + Environment.NewLine;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strErrMsg;
        }

        private bool IsPKInMapInfo(string strPKName, WellDTSTableMapping mDTSTbMap)
        {
            try
            {
                for (int i = 0; i < mDTSTbMap.m_vFieldMappings.Count; i++)
                {
                    // An exact, case-sensitive match on the destination field name.
                    if ((mDTSTbMap.m_vFieldMappings[i] as WellDTSFieldMapping).m_strDstFieldName.Equals(strPKName))
                        return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }

      

        private void templateTreeView_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            // Only selecting a field enables mapping; selecting a table or category turns it off
            // below.
            m_databaseFieldSelected = true;
            SetButtons();
        }

        private void templateTreeView_TableSelected(object sender, TableSelectedEventArgs e)
        {
            m_databaseFieldSelected = false;
            SetButtons();
        }

        private void templateTreeView_CategorySelected(object sender, CategorySelectedEventArgs e)
        {
            m_databaseFieldSelected = false;
            SetButtons();
        }

        private readonly DataTable dtMapInfo = new DataTable();
        
    }
}
