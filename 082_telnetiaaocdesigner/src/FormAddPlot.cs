/*
 * Shows a dialog that collects a name and a template and adds a plot through the shared
 * TaoDesignController, always as a Line plot. On load it fills the type list from the controller,
 * then raises OnGetTemplateList. The template combo is refilled by controller_OnSetTemplateList
 * whenever the controller raises its template list event. That handler keeps a names array and an
 * XML array in step with the combo's indices. On OK the chosen XML is validated and passed to the
 * controller, and the template can then be offered as the new default through
 * OnSetDefaultPlotTemplate.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using telnetia.aoc.business;
using telnetia.aoc.Shared;
using telnetia.aoc.business.internacionalization;
using System.Xml;
using Telnetia.Aoc.Storage;

namespace telnetia.aoc.designer
{
	/// <summary>
	/// Dialog to add a new plot.
	/// </summary>
	public class FormAddPlot : System.Windows.Forms.Form
	{
		#region INTERFACE

		#region DEFINITION OF DELEGATES AND EVENTS

		/// <summary>
		/// Raised to ask for the templates of a plot type; a handler must be attached before the
		/// form loads, or the raise throws.
		/// </summary>
		public delegate void GetTemplateListEvent(enPlotTypes plotType);
		public event GetTemplateListEvent OnGetTemplateList;
		
		/// <summary>
		/// Raised with the combo index, the template XML and the plot type of a template the user
		/// marked as default.
		/// </summary>
		public delegate void SetDefaultPlotTemplate(int index,string defaultPlotTemplate, enPlotTypes plotType);
		public event SetDefaultPlotTemplate OnSetDefaultPlotTemplate;

		#endregion

		#endregion

		#region CLASS VARIABLES AND FIELDS

		private System.Windows.Forms.Label lblPlotType;
		private System.Windows.Forms.ComboBox cboPlotType;
		private System.Windows.Forms.ComboBox cboPlotTemplate;
		private System.Windows.Forms.Label lblPlotTemplate;
		private System.Windows.Forms.CheckBox chkMakeDefault;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtPlotName;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Label lblName;

		#endregion

		//Class Variables
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Suffix added to the combo text of the default template.
		/// </summary>
		private string _DEFAULT_TEMPLATE = " (Default)";
		private TaoDesignController controller;
		private int defaultTemplateIndex = 0;
		/// <summary>
		/// Template XML strings, indexed like the combo items; any index at or past Length is the
		/// trailing "None" item.
		/// </summary>
		private string[] templateList = new string[0];
		private string[] templateListName = new string[0];

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="PlotName">
		/// String.The default plotName to form 
		/// </param>
		public FormAddPlot(string PlotName)
		{
			InitializeComponent();

			//Get a controller
			controller = TaoDesignController.Instance;

			//Instance the events to receive the information about PlotTemplate
			controller.OnSetTemplateList += new TaoDesignController.SetTemplateListEvent(controller_OnSetTemplateList);

			// Initiate form attribute
			txtPlotName.Text = PlotName;

		}

		#region INITIALIZE COMPONENT

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Unsubscribing stops the singleton controller from keeping this disposed form alive
			// through its event.
			if( disposing && controller != null )
				controller.OnSetTemplateList -= new TaoDesignController.SetTemplateListEvent(controller_OnSetTemplateList);
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkMakeDefault = new System.Windows.Forms.CheckBox();
			this.cboPlotType = new System.Windows.Forms.ComboBox();
			this.cboPlotTemplate = new System.Windows.Forms.ComboBox();
			this.lblPlotType = new System.Windows.Forms.Label();
			this.lblPlotTemplate = new System.Windows.Forms.Label();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtPlotName = new System.Windows.Forms.TextBox();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkMakeDefault
			// 
			this.chkMakeDefault.Checked = true;
			this.chkMakeDefault.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMakeDefault.Location = new System.Drawing.Point(6, 141);
			this.chkMakeDefault.Name = "chkMakeDefault";
			this.chkMakeDefault.Size = new System.Drawing.Size(261, 18);
			this.chkMakeDefault.TabIndex = 3;
			this.chkMakeDefault.Text = "Set as Default Template";
			// 
			// cboPlotType
			// 
			this.cboPlotType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPlotType.Enabled = false;
			this.cboPlotType.Location = new System.Drawing.Point(6, 66);
			this.cboPlotType.Name = "cboPlotType";
			this.cboPlotType.Size = new System.Drawing.Size(274, 21);
			this.cboPlotType.TabIndex = 1;
			// 
			// cboPlotTemplate
			// 
			this.cboPlotTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPlotTemplate.Items.AddRange(new object[] {
																 "None"});
			this.cboPlotTemplate.Location = new System.Drawing.Point(6, 111);
			this.cboPlotTemplate.Name = "cboPlotTemplate";
			this.cboPlotTemplate.Size = new System.Drawing.Size(274, 21);
			this.cboPlotTemplate.TabIndex = 2;
			this.cboPlotTemplate.SelectedIndexChanged += new System.EventHandler(this.cboPlotTemplate_SelectedIndexChanged);
			// 
			// lblPlotType
			// 
			this.lblPlotType.Location = new System.Drawing.Point(6, 48);
			this.lblPlotType.Name = "lblPlotType";
			this.lblPlotType.Size = new System.Drawing.Size(100, 16);
			this.lblPlotType.TabIndex = 4;
			this.lblPlotType.Text = "Type";
			// 
			// lblPlotTemplate
			// 
			this.lblPlotTemplate.Location = new System.Drawing.Point(6, 93);
			this.lblPlotTemplate.Name = "lblPlotTemplate";
			this.lblPlotTemplate.Size = new System.Drawing.Size(100, 18);
			this.lblPlotTemplate.TabIndex = 5;
			this.lblPlotTemplate.Text = "Template";
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnOk);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 170);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(292, 30);
			this.pnlBottom.TabIndex = 6;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(214, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(133, 5);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(6, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 16);
			this.lblName.TabIndex = 7;
			this.lblName.Text = "Name";
			// 
			// txtPlotName
			// 
			this.txtPlotName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtPlotName.Location = new System.Drawing.Point(6, 21);
			this.txtPlotName.MaxLength = 50;
			this.txtPlotName.Name = "txtPlotName";
			this.txtPlotName.Size = new System.Drawing.Size(274, 20);
			this.txtPlotName.TabIndex = 0;
			this.txtPlotName.Text = "";
			// 
			// FormAddPlot
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 200);
			this.Controls.Add(this.txtPlotName);
			this.Controls.Add(this.chkMakeDefault);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.lblPlotTemplate);
			this.Controls.Add(this.lblPlotType);
			this.Controls.Add(this.cboPlotTemplate);
			this.Controls.Add(this.cboPlotType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddPlot";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Plot Details";
			this.Load += new System.EventHandler(this.FormAddPlot_Load);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region CLASS METHODS

		/// <summary>
		/// Fill the combo box with plotType
		/// </summary>
		private void loadPlotType()
		{
			try
			{
				ArrayList list = (ArrayList)controller.GetPlotTypesList();
			
				this.cboPlotType.Items.Clear();

				foreach (string item in list)
				{
					this.cboPlotType.Items.Add(item.ToString());		
				}

				// The type combo is disabled and only index 0 is selected, so templates are always
				// requested for Line.
				if (cboPlotType.Items.Count > 0)
				{
					cboPlotType.SelectedIndex = 0;
					cboPlotTemplate.SelectedIndex = 0;
					loadPlotTemplates(enPlotTypes.Line);
				}
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.FrmAddPlot.ErrorLoadingPlotType", ex.Message);
			}
		}

		/// <summary>
		/// Fire a GetTemplateList Event 
		/// </summary>
		/// <param name="plotType">
		/// Selected plotType
		/// </param>
		private void loadPlotTemplates(enPlotTypes plotType)
		{
			try
			{
				OnGetTemplateList(plotType);
			}
			catch (Exception ex)
			{
				throw new AquaChartingException("designer.FrmAddPlot.ErrorLoadingPlotType", ex.Message);
			}
		}

		/// <summary>
		/// Add a new plot in a canvas
		/// </summary>
		private bool AddPlot()
		{
			try
			{
				// "None" sits past the end of templateList, so it keeps the empty string and skips
				// validation.
				string curPlotTemplateXml = "";
				//Get current plotTemplate to add the new plot
				if (cboPlotTemplate.SelectedIndex < templateList.Length)
				{
					curPlotTemplateXml = templateList[cboPlotTemplate.SelectedIndex];
				}
				if (!curPlotTemplateXml.Equals(""))
				{
					//Verify if the current template is valid
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(curPlotTemplateXml);
					// Building the template from the parsed XML and serialising it again after
					// validation sends the controller the validated form, which may differ because
					// it is passed by ref.
					TAoPlotTemplate curPlotTemplate = new TAoPlotTemplate(doc);
					ValidateTemplate(ref curPlotTemplate);
					curPlotTemplateXml = curPlotTemplate.getDOMNode().OuterXml;
				}
				//Add a new Plot
				controller.AddNewPlot(enPlotTypes.Line,curPlotTemplateXml,txtPlotName.Text);
				//Verify if the plotTemplate to form must be set as default
				SetAsDefaultPlotTemplate();
				return true;
			}
			catch(AquaChartingException ex)
			{
				// Already-wrapped errors pass through unchanged so their message keys survive;
				// anything else is wrapped below.
				throw ex;
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorAddPlot",ex.Message);
			}
		}

		/// <summary>
		/// Raise the default plot template event when the check box is set
		/// </summary>
		private void SetAsDefaultPlotTemplate()
		{
			try
			{
				if (chkMakeDefault.Checked)
				{
					if (cboPlotTemplate.SelectedIndex >= 0 &&
						cboPlotTemplate.SelectedIndex < templateList.Length)
					{
						// The original XML from templateList is sent, not the revalidated XML
						// given to AddNewPlot.
						OnSetDefaultPlotTemplate(cboPlotTemplate.SelectedIndex,
							templateList[cboPlotTemplate.SelectedIndex],
							enPlotTypes.Line);

						// Unchecking the box stops the same template from being raised as default
						// a second time if OK is pressed again.
						chkMakeDefault.Checked = false;
					}
				}
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorSettingPlotAsDefaultPlotTemplate", ex.Message);
			}
		}

		private void ValidateTemplate(ref TAoPlotTemplate plotTemplate)
		{
			try
			{
				if (!controller.ValidateTemplate(ref plotTemplate))
				{
					// OK stays disabled after a failed check until the user picks "None", which
					// enables it again.
					btnOk.Enabled = false;
					throw new AquaChartingException("designer.formAddPlot.InvalidTemplate");
				}
				else
				{
					btnOk.Enabled = true;
				}
			}
			catch(AquaChartingException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw new AquaChartingException("designer.controls.TaoPlotDesigner.ErrorValidatingPlotTemplate",ex.Message);
			}
		}

		#endregion

		#region EVENT HANDLERS

		private void FormAddPlot_Load(object sender, System.EventArgs e)
		{
			try
			{
				//Excecute logic when the form is showed
				loadPlotType();
			}
			catch(AquaChartingException ex)
			{
				// Load errors are only published, so the dialog still opens with whatever was
				// filled.
				MessagePublisher.publish(ex);
			}
		}

		/// <summary>
		/// Null arrays become empty arrays so that the Length checks elsewhere never fail.
		/// </summary>
		private void controller_OnSetTemplateList(string[] TemplateName, string[] TemplateList, int DefaultTemplateIndex)
		{
			try
			{
				//Get the number of the template to default
				defaultTemplateIndex = DefaultTemplateIndex;

				//Get templatename list to combobox
				if (TemplateName == null)
					templateListName = new string[0];	
				else templateListName = TemplateName;

				//Get xml template list
				if (TemplateList == null)
					templateList = new string[0];
				else templateList = TemplateList;

				//An out of range defaultTemplateIndex points past the templates
				if (DefaultTemplateIndex<0 || DefaultTemplateIndex>(templateList.Length-1))
				{
					// Pointing the default at Length selects the "None" item appended below. For
					// example, with 3 templates and a default of 5, the index becomes 3, the
					// fourth item, "None".
					defaultTemplateIndex = templateList.Length;
				}

				//Load in combobox
				cboPlotTemplate.Items.Clear();
				for(int i=0;i<templateListName.Length;i++)
				{
					if(i == defaultTemplateIndex)
					{
						cboPlotTemplate.Items.Add(templateListName[i]+_DEFAULT_TEMPLATE);
					}
					else cboPlotTemplate.Items.Add(templateListName[i]);
				}
				cboPlotTemplate.Items.Add("None");

				//Select item as defaultIndex
				cboPlotTemplate.SelectedIndex = defaultTemplateIndex;
			}
			catch (AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch(Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("general.error",ex.Message));
			}
		}

		/// <summary>
		/// Setting DialogResult to OK closes the modal form only when AddPlot succeeds.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{	
				//Add a new plot
				if (AddPlot())
				{
					//Close the form
					this.DialogResult = DialogResult.OK;
				}
			}
			catch(AquaChartingException ex)
			{
				// btnOk carries no DialogResult (Mono closes a modal form as soon as a button's
				// result is set), so the form stays open for the user to change the input.
				MessagePublisher.publish(ex);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private void cboPlotTemplate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				int index = cboPlotTemplate.SelectedIndex;
				// Only a real template can be made the default, so "None" disables the check box;
				// it also re-enables OK because it needs no validation.
				if (index < templateList.Length)
				{
					chkMakeDefault.Enabled = true;
				}
				else
				{
					chkMakeDefault.Enabled = false;
					btnOk.Enabled = true;
				}
			}
			catch(AquaChartingException ex)
			{
				MessagePublisher.publish(ex);
			}
			catch(Exception ex)
			{
				MessagePublisher.publish(new AquaChartingException("general.error",ex.Message));
			}
		}

		#endregion

	}
}
