/*
 * Hosts a TaoPlotDesinger control in a modal dialog with a bottom bar of page navigation, print,
 * close, help and report-menu buttons. The control raises requests for template lists, schemas,
 * saving, default templates and printing. The form catches each one in a private handler and
 * passes it through a protected On... method to its own public event, publishing any exception
 * through MessagePublisher instead of letting it escape. Callers get the single shared form from
 * Instance(), subscribe to its events, then call one of the two Execute overloads. Execute stores
 * the project id, connection string and plot name that the print button and menu items later pass
 * to ExportPlotPageToImage2.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using telnetia.aoc.designer.controls;
using telnetia.aoc.business.internacionalization;
using System.Resources;

namespace telnetia.aoc.designer
{
	/// <summary>
	/// Summary description for FormDesigner.
	/// </summary>
	public class FormDesigner : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrior;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnHelp;
		private telnetia.aoc.designer.controls.TaoPlotDesinger taoPlotDesinger;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItemCurrent;
        private System.Windows.Forms.MenuItem menuItemAll;
        private System.Windows.Forms.Button btnMenu;
        /// <summary>
        /// Created on the first Instance() call and never cleared here, so every later Execute
        /// reuses this form and its control. Fields from the previous run stay set until Execute
        /// overwrites them, and closing a form shown with ShowDialog hides it rather than disposing
        /// it.
        /// </summary>
        private static FormDesigner m_instance = null;
		/// <summary>
		/// Set by each Execute call; when true, FormDesigner_Closing skips the save prompt even if
		/// the control reports changes.
		/// </summary>
		private bool ReadOnlyMode = false; 

		/// <summary>
		/// Signatures of the public events below; the host subscribes to them to serve the
		/// control's requests, since the form itself only relays them.
		/// </summary>
		public delegate void GetTemplateListEvent(telnetia.aoc.Shared.enPlotTypes plot_type);
		public delegate void GetDataEvent(int id, string src_schema);
		public delegate void GetSchemaEvent(telnetia.aoc.Shared.enPlotTypes type);
		public delegate void SavePlotTemplateEvent(string serialized_plotTemplate);
		public delegate void SetDefaultPlotTemplateEvent(int index, telnetia.aoc.Shared.enPlotTypes type);
		public delegate void SavePlotPageDesignerEvent(string serialized_plotpage);
		public delegate void SaveAsPlotPageDesignerEvent(string serialized_plotpage);
		public delegate void OnPrintPlotPageEvent(object[] plot_page_collection);
		public delegate void OnHelpEvent();
      
		public event GetTemplateListEvent GetTemplateListHandler;
		public event GetDataEvent GetDataHandler;
		public event GetSchemaEvent GetSchemaHandler;
		public event SavePlotTemplateEvent SavePlotTemplateHandler;
		public event SetDefaultPlotTemplateEvent SetDefaultPlotTemplateHandler;
		public event SavePlotPageDesignerEvent SavePlotPageDesignerHandler;
		public event SaveAsPlotPageDesignerEvent SaveAsPlotPageDesignerHandler;
		public event OnPrintPlotPageEvent OnPrintPlotPageHandler;
		public event OnHelpEvent OnHelpHandler;

		/// <summary>
		/// Hold -1 and empty strings until Execute runs, and are passed unchanged to
		/// ExportPlotPageToImage2 by the print button and both menu items.
		/// </summary>
		private int m_project_id = -1;
        private string m_conn_str = "";
        private string m_plot_name = "";

		protected virtual void OnGetTemplateList (telnetia.aoc.Shared.enPlotTypes plot_type) 
		{
			// With no subscriber the event field is null, so the request is dropped silently
			// instead of throwing; each On... method below follows the same rule.
			if (GetTemplateListHandler != null)
				GetTemplateListHandler(plot_type);
		}

		protected virtual void OnGetData (int id, string src_schema) 
		{
			if (GetDataHandler != null)
				GetDataHandler(id, src_schema);
		}

		protected virtual void OnGetSchema(telnetia.aoc.Shared.enPlotTypes type)
		{
			if (GetSchemaHandler != null)
				GetSchemaHandler(type);
		}

		protected virtual void OnSavePlotTemplate(string serialized_plotTemplate)
		{
			if (SavePlotTemplateHandler != null)
				SavePlotTemplateHandler(serialized_plotTemplate);
		}

		protected virtual void OnSetDefaultPlotTemplate(int index, telnetia.aoc.Shared.enPlotTypes type)
		{
			if (SetDefaultPlotTemplateHandler != null)
				SetDefaultPlotTemplateHandler(index, type);
		}

		protected virtual void OnSavePlotPageDesigner(string serialized_plotpage)
		{
			if (SavePlotPageDesignerHandler != null)
				SavePlotPageDesignerHandler(serialized_plotpage);
		}

		protected virtual void OnSaveAsPlotPageDesigner(string serialized_plotpage)
		{
			if (SaveAsPlotPageDesignerHandler != null)
				SaveAsPlotPageDesignerHandler(serialized_plotpage);
		}

		protected virtual void OnPrintPlotPage(object[] images)
		{
			if (OnPrintPlotPageHandler != null)
				OnPrintPlotPageHandler(images);
		}

		protected virtual void OnHelp()
		{
			if (OnHelpHandler != null)
				OnHelpHandler();
		}

		/// <summary>
		/// Private so that the only way to get a form is Instance(), which keeps a single shared
		/// copy.
		/// </summary>
		private FormDesigner()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Return an instance of this class, if does not exist create it.
		/// </summary>
		/// <returns>return an instancei of this form</returns>
		public static FormDesigner Instance() 
		{
			// The first call builds the form; every later call returns that same object.
			if (m_instance == null)
			{
				m_instance = new FormDesigner();
			}
			return m_instance;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDesigner));
			this.panelBottom = new System.Windows.Forms.Panel();
           
			this.btnMenu = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnPrior = new System.Windows.Forms.Button();
			this.taoPlotDesinger = new telnetia.aoc.designer.controls.TaoPlotDesinger();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemCurrent = new System.Windows.Forms.MenuItem();
            this.menuItemAll = new System.Windows.Forms.MenuItem();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.btnMenu);
            this.panelBottom.Controls.Add(this.btnHelp);
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Controls.Add(this.btnPrint);
            this.panelBottom.Controls.Add(this.btnNext);
            this.panelBottom.Controls.Add(this.btnPrior);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 541);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(928, 40);
            this.panelBottom.TabIndex = 11;
            // 
            // btnMenu
            // 
            this.btnMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnMenu.Location = new System.Drawing.Point(741, 14);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(24, 23);
            this.btnMenu.TabIndex = 5;
            this.btnMenu.Text = "V";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(849, 14);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(768, 14);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Close";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Location = new System.Drawing.Point(667, 14);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(606, 14);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(27, 18);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = ">>";
            this.btnNext.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnPrior
            // 
            this.btnPrior.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrior.Location = new System.Drawing.Point(576, 14);
            this.btnPrior.Name = "btnPrior";
            this.btnPrior.Size = new System.Drawing.Size(27, 18);
            this.btnPrior.TabIndex = 0;
            this.btnPrior.Text = "<<";
            this.btnPrior.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // taoPlotDesinger
            // 
            this.taoPlotDesinger.BackColor = System.Drawing.SystemColors.Control;
            this.taoPlotDesinger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taoPlotDesinger.IsNeedPlotRefresh = true;
            this.taoPlotDesinger.Location = new System.Drawing.Point(0, 0);
            this.taoPlotDesinger.Name = "taoPlotDesinger";
            this.taoPlotDesinger.Size = new System.Drawing.Size(928, 541);
            this.taoPlotDesinger.TabIndex = 12;
            this.taoPlotDesinger.OnGetTemplateList += new telnetia.aoc.designer.controls.TaoPlotDesinger.GetTemplateListEvent(this.taoPlotDesinger_OnGetTemplateList);
            this.taoPlotDesinger.OnPrintPlotPage += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnPrintPlotPageEvent(this.taoPlotDesinger_OnPrintPlotPage);
            this.taoPlotDesinger.OnSetDefaultPlotTemplate += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnSetDefaultPlotTemplateEvent(this.taoPlotDesinger_OnSetDefaultPlotTemplate);
            this.taoPlotDesinger.OnSaveAsPlotPageDesigner += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnSaveAsPlotPageDesignerEvent(this.taoPlotDesinger_OnSaveAsPlotPageDesigner);
            this.taoPlotDesinger.OnSchemaNeeded += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnSchemaNeededEvent(this.taoPlotDesinger_OnSchemaNeeded);
            this.taoPlotDesinger.OnActivePageChange += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnActivePageChangeEvent(this.taoPlotDesinger_OnActivePageChange);
            this.taoPlotDesinger.OnSavePlotTemplate += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnSavePlotTemplateEvent(this.taoPlotDesinger_OnSavePlotTemplate);
            this.taoPlotDesinger.OnSavePlotPageDesigner += new telnetia.aoc.designer.controls.TaoPlotDesinger.OnSavePlotPageDesignerEvent(this.taoPlotDesinger_OnSavePlotPageDesigner);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemCurrent,
                                                                                         this.menuItemAll});
            // 
            // menuItemCurrent
            // 
            this.menuItemCurrent.Index = 0;
            this.menuItemCurrent.Text = "Send current plot to report";
            this.menuItemCurrent.Click += new System.EventHandler(this.menuItemCurrent_Click);
            // 
            // menuItemAll
            // 
            this.menuItemAll.Index = 1;
            this.menuItemAll.Text = "Send all plots to report";
            this.menuItemAll.Click += new System.EventHandler(this.menuItemAll_Click);
            // 
            // FormDesigner
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(928, 581);
            this.Controls.Add(this.taoPlotDesinger);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Plot Designer";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormDesigner_Closing);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only for an explicit Dispose call, the only case where the
			// designer components may still be released.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Starts a new page in the control and blocks in ShowDialog until the dialog closes; an
		/// exception from the control or the dialog is published, not rethrown.
		/// </summary>
		public void Execute(string TemplateName
							, bool ReadOnly
							, bool PrintAllowed
                            , int projectId
                            , string connStr)
		{
			try
			{
				m_project_id = projectId;
                m_conn_str = connStr;
                m_plot_name = TemplateName;
				this.ReadOnlyMode = ReadOnly;
				this.taoPlotDesinger.IsNeedPlotRefresh = true;
				taoPlotDesinger.NewPlotPageDesigner(TemplateName, ReadOnly);
				this.btnPrint.Enabled = PrintAllowed;
				// Both navigation buttons start disabled here; button clicks or the control's
				// OnActivePageChange event can enable them later.
				this.btnPrior.Enabled = false;
				this.btnNext.Enabled = false;
				ShowDialog();

			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("general.error", ex.Message));
			}
		}

		/// <summary>
		/// Opens the serialized page PlotPageTemplate instead of starting a new one, and otherwise
		/// follows the other overload, including publishing exceptions.
		/// </summary>
		public void Execute(string TemplateName
			                , string PlotPageTemplate
			                , bool ReadOnly
			                , bool PrintAllowed
                            , int projectId
                            , string connStr)
		{
			try
			{
				m_project_id = projectId;
                m_conn_str = connStr;
                m_plot_name = TemplateName;
				this.ReadOnlyMode = ReadOnly;
				// Set before the saved page is opened. The other Execute overload sets it back to
				// true when it starts a new page on the shared instance.
				this.taoPlotDesinger.IsNeedPlotRefresh = false;
				taoPlotDesinger.OpenPlotPageDesigner(TemplateName, PlotPageTemplate, ReadOnly);	
				this.btnPrior.Enabled = false;
				this.btnNext.Enabled = false;
				// Next is turned on only when there is more than one page; for example, 3 pages
				// gives Next enabled and Prior disabled when the dialog opens.
				if (taoPlotDesinger.GetPageCount() > 1)
					this.btnNext.Enabled = true;

				this.btnPrint.Enabled = PrintAllowed;
				ShowDialog();
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("general.error", ex.Message));
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				OnGetTemplateList(telnetia.aoc.Shared.enPlotTypes.PlotEditor);	
				OnGetData(10011, "source_schema");
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
			   MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
			   MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("general.error", ex.Message));
			}
		}

		/// <summary>
		/// Relays the control's template-list request to the host. Any exception that is not an
		/// AquaChartingException is wrapped with a message key specific to template lists rather
		/// than the generic key.
		/// </summary>
		private void taoPlotDesinger_OnGetTemplateList(telnetia.aoc.Shared.enPlotTypes plotType)
		{
			try
			{
				OnGetTemplateList(plotType);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorGettingTemplateList", ex.Message));
			}
		}

		/// <summary>
		/// Relays the control's schema request to GetSchemaHandler through OnGetSchema.
		/// </summary>
		private void taoPlotDesinger_OnSchemaNeeded(telnetia.aoc.Shared.enPlotTypes type)
		{
			try
			{
				OnGetSchema(type);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish( new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorGettingDataSource", ex.Message));
			}
		}

		private void taoPlotDesinger_OnSavePlotTemplate(string serialized_plot)  // Save current plot template.
		{
			try
			{
				OnSavePlotTemplate(serialized_plot);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageAsTemplate", ex.Message));
			}
		}

		private void taoPlotDesinger_OnPrintPlotPage(object[] plot_page_collection)
		{
			try
			{
				OnPrintPlotPage(plot_page_collection);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorPrintingPlotPageAsTemplate", ex.Message));
			}
		}

		/// <summary>
		/// Only index and type reach SetDefaultPlotTemplateHandler; the defaultPlotTemplate string
		/// from the control is not forwarded.
		/// </summary>
		private void taoPlotDesinger_OnSetDefaultPlotTemplate(int index, string defaultPlotTemplate, telnetia.aoc.Shared.enPlotTypes type)
		{
			try
			{
				OnSetDefaultPlotTemplate(index, type);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSettingPlotAsDefaultPlotTemplate", ex.Message));
			}
		}

		/// <summary>
		/// Relays the serialized page for a plain save; the save-as handler below uses the same
		/// pattern with its own event and message key.
		/// </summary>
		private void taoPlotDesinger_OnSavePlotPageDesigner(string serialized_plotpage)
		{
			try
			{
				OnSavePlotPageDesigner(serialized_plotpage);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingPlotPageDesigner", ex.Message));
			}
		}

		private void taoPlotDesinger_OnSaveAsPlotPageDesigner(string serialized_plotpage)
		{
			try
			{
				OnSaveAsPlotPageDesigner(serialized_plotpage);
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSavingAsPlotPageDesigner", ex.Message));
			}
		}

		/// <summary>
		/// Wired to the &gt;&gt; button. Moving forward makes going back possible whenever there
		/// are at least 2 pages, so Prior is enabled. Next stays enabled only while NextPage
		/// returns true.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (taoPlotDesinger.GetPageCount() > 1)
					this.btnPrior.Enabled = true;
				this.btnNext.Enabled = taoPlotDesinger.NextPage();
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("general.error", ex.Message));
			}
		}

		/// <summary>
		/// Wired to the &lt;&lt; button; this mirrors the Next handler, enabling Next when there
		/// are at least 2 pages and leaving Prior enabled only while PriorPage returns true.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			try
			{
				if (taoPlotDesinger.GetPageCount() > 1)
					this.btnNext.Enabled = true;
				this.btnPrior.Enabled = taoPlotDesinger.PriorPage();
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("general.error", ex.Message));
			}
		}

		private void FormDesigner_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// The prompt appears only for unsaved changes outside read-only mode; otherwise
				// the form closes at once.
				if ( taoPlotDesinger.modified && !this.ReadOnlyMode)
				{
					DialogResult result = telnetia.aoc.business.internacionalization.MessagePublisher.publishQuestion("designer.FormDesigner.AskToSave");
					// Yes saves and then clears the flag, Cancel sets e.Cancel so the dialog stays
					// open, and No clears the flag without saving. Any other answer leaves the
					// flag set and lets the form close. If an exception is published, e.Cancel is
					// not set, so the close still goes ahead.
					if ( result == DialogResult.Yes) 
					{
						taoPlotDesinger.SavePlotPageDesigner();
						// Cleared because the shared instance is reused, and a stale flag would
						// trigger the prompt again.
						taoPlotDesinger.modified = false;
					}
					else if (result == DialogResult.Cancel)
						e.Cancel = true;
					else if ( result == DialogResult.No)
						taoPlotDesinger.modified = false;
                    
				}
			}
			catch (telnetia.aoc.business.AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch (Exception ex)
			{
				MessagePublisher.publish(new telnetia.aoc.business.AquaChartingException("designer.FormDesigner.ErrorClosingDesigner", ex.Message));
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Raises Closing, so the save prompt above runs before the dialog ends.
			Close();	
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// The Print button exports only the current plot, the same as the "Send current plot
			// to report" menu item.
			bool send_all = false;
            this.taoPlotDesinger.ExportPlotPageToImage2(m_project_id, m_conn_str, m_plot_name, send_all);

		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			OnHelp();
		}

		/// <summary>
		/// Lets the control set both navigation buttons directly when its active page changes,
		/// overriding whatever the click handlers set.
		/// </summary>
		private void taoPlotDesinger_OnActivePageChange(bool Next, bool Prior)
		{
			this.btnNext.Enabled = Next;
			this.btnPrior.Enabled = Prior;
		}

        private void btnMenu_Click(object sender, System.EventArgs e)
        {
            Point pt = this.PointToScreen(btnMenu.Location);
			
            // The offset is relative to btnMenu, so the menu opens just below the button, whatever
            // size the form has.
            Point pos = new Point(0, btnMenu.Height);
            contextMenu1.Show(btnMenu, pos);
        }

        private void menuItemAll_Click(object sender, System.EventArgs e)
        {
            // true exports every plot to the report; this is the only path in this form that
            // passes true.
            bool send_all = true;
            this.taoPlotDesinger.ExportPlotPageToImage2(m_project_id, m_conn_str, m_plot_name, send_all);
        }

        private void menuItemCurrent_Click(object sender, System.EventArgs e)
        {
            bool send_all = false;
            this.taoPlotDesinger.ExportPlotPageToImage2(m_project_id, m_conn_str, m_plot_name, send_all);
        }
	}
}
