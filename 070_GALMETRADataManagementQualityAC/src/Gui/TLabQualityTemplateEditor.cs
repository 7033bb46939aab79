/*
 * Runs a dialog where the user adds, removes and edits lab quality templates, each built from
 * rules, highlight settings and key/value settings for six quality categories. Template names come
 * in through TemplateNames, and each name gets a TTemplateDetails record in a name-sorted table. A
 * template's content is fetched from the controller only the first time the user selects it in the
 * tree view. One shared set of six settings panes shows the selected template: before another
 * template is selected, the panes are written back into the previous template, reset, and refilled
 * from the new one, with change events muted meanwhile. Edits only mark records as modified in
 * memory; Apply and OK write every modified record through the controller, while deletions reach
 * the controller at once. The description box either follows text generated from the rules or
 * keeps text the user typed, tracked by a flag that programmatic writes bypass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Altova.Types;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;
using GALMETRA.DataManagement.QualityAC.Properties;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Lab quality template editor allows the user to create, edit and
	/// remove lab quality templates from the repository.  
	/// </summary>
	
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TLabQualityTemplateEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set at the end of Load and cleared by the first UpdateFromTemplate call, so the
		/// temporary template data file is read at most once per dialog.
		/// </summary>
		private bool m_just_load;

		/// <summary>
		/// Number of Report elements a template entry in the temporary data file must have for its
		/// tree node to get a check mark on first load.
		/// </summary>
		private const int m_max_rules = 7;

		/// <summary>
		/// This class does not contain any method, only public
		/// data properties. It is used by this class to store
		/// the information on one template.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TTemplateDetails
		{
			/// <summary>
			/// Loaded is set true before the controller is asked for the template, so a template
			/// that failed to load is not requested again. Modified marks records that
			/// StoreTemplates must write, and is cleared once they are written.
			/// </summary>
			private bool loaded = false;
			private bool modified = false;

			/// <summary>
			/// One flag per quality category; a true flag means UpdateTemplate collects that
			/// category's rules from its pane. UpdateFromTemplate sets these flags from what each
			/// pane finds in the stored template, and the check handlers set them from the tree
			/// view.
			/// </summary>
			private bool duplicates = false;
			private bool spikes = false;
			private bool dilutions = false;
			private bool blanks = false;
			private bool mdls = false;
			private bool holdingtimes = false;

			/// <summary>
			/// Also the key under which the record sits in templateTable.
			/// </summary>
			private string name = "";
			/// <summary>
			/// Null until LoadSelectedTemplate or the add button fills it; UpdateTemplate creates a
			/// template when it is still null.
			/// </summary>
			private Persistence.TTemplate template = null;

			public TTemplateDetails()
			{
			}

			/// <summary>
			/// Name of the template whose details are stored.
			/// </summary>
			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			/// <summary>
			/// Indicates if the template stored in this record has
			/// been loaded from the repository.
			/// </summary>
			public bool Loaded
			{
				get
				{
					return loaded;
				}
				set
				{
					loaded = value;
				}
			}

			/// <summary>
			/// Indicates if the template stored in this record has
			/// been modified.
			/// </summary>
			public bool Modified
			{
				get
				{
					return modified;
				}
				set
				{
					modified = value;
				}
			}

			public bool Duplicates
			{
				get
				{
					return duplicates;
				}
				set
				{
					duplicates = value;
				}
			}

			public bool Spikes
			{
				get
				{
					return spikes;
				}
				set
				{
					spikes = value;
				}
			}

			public bool Dilutions
			{
				get
				{
					return dilutions;
				}
				set
				{
					dilutions = value;
				}
			}

			public bool Blanks
			{
				get
				{
					return blanks;
				}
				set
				{
					blanks = value;
				}
			}

			public bool Mdls
			{
				get
				{
					return mdls;
				}
				set
				{
					mdls = value;
				}
			}

			public bool Holdingtimes
			{
				get
				{
					return holdingtimes;
				}
				set
				{
					holdingtimes = value;
				}
			}

			/// <summary>
			/// The template object itself.
			/// </summary>
			public Persistence.TTemplate Template
			{
				get
				{
					return template;
				}
				set
				{
					template = value;
				}
			}

		}


		/// <summary>
		/// Designer container; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button applyButton;

		/// <summary>
		/// The six settings panes share one location and size; UpdateSettingControls shows and
		/// enables at most one of them at a time.
		/// </summary>
		private TLabQualityBlankSettingsControl blankSettingsControl;
		private TLabQualitySpikeSettingsControl spikeSettingsControl;
		private TLabQualityDuplicateSettingsControl duplicateSettingsControl;
		private TLabQualityTemplateTreeViewControl templateTreeView;

		/// <summary>
		/// Filled in Load with the six panes, keyed by the controller's category IDs; it is empty
		/// before Load, so UpdateSettingControls can then only fall back to the duplicates pane.
		/// </summary>
		private Hashtable settingControlsTable = new Hashtable();		// Dictionary between control ID and the settings control for that type.
		/// <summary>
		/// The SortedList keeps names in sorted order; its Keys collection is what TemplateNames
		/// returns and what the add dialog receives as names already in use.
		/// </summary>
		private SortedList templateTable = new SortedList();			// Dictionary between template name and template details for that template.

		private System.Windows.Forms.Label templatesLineLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label descriptionLineLabel;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.Label bottomLineLabel;
		private System.Windows.Forms.Button helpButton;
		private TLabQualityDilutionSettingsControl dilutionSettingsControl;
		private TLabQualityMDLSettingsControl mdlSettingsControl;
		private TLabQualityHoldingTimeSettingsControl holdingtimeSettingsControl;
		private System.Windows.Forms.Panel panelTemplates;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripButton buttonAddTemplate;
		private System.Windows.Forms.ToolStripButton buttonDeleteTemplate;
		
		/// <summary>
		/// Set by the constructor and cleared in Dispose; most operations log a warning and do
		/// nothing while it is null.
		/// </summary>
		private TLabQualityController labQualityController = null;

		/// <summary>
		/// Name of the template whose content the panes currently hold; UpdateTemplate writes the
		/// panes back into this template before another one is shown.
		/// </summary>
		private string lastSelectedTemplateName = null;
		/// <summary>
		/// True once the user changes a check, a pane value or the description since the last load
		/// or apply. UpdateTemplate does nothing while it is false, and UpdateButtonControls
		/// enables Apply while it is true.
		/// </summary>
		private bool currentTemplateChanged;
		/// <summary>
		/// When true, the description box mirrors text generated from the rules and is rebuilt
		/// after each change; when false, it keeps the text the user typed.
		/// </summary>
		private bool useGeneratedDescription;
		/// <summary>
		/// Raised around programmatic writes to the description box so that
		/// DescriptionTextBox_TextChanged does not treat them as user edits.
		/// </summary>
		private bool ignoreTextChanges;

		/// <summary>
		/// Delegates created in Load and kept so that ListenForSettingChanges can attach and detach
		/// them. They are null before Load, so subscribing earlier would attach nothing.
		/// </summary>
		private TLabQualityDuplicateSettingsControl.SettingsChangedEventHandler duplicateSettingsChangedEventHandler;
		private TLabQualitySpikeSettingsControl.SettingsChangedEventHandler spikeSettingsChangedEventHandler;
		private TLabQualityDilutionSettingsControl.SettingsChangedEventHandler dilutionSettingsChangedEventHandler;
		private TLabQualityBlankSettingsControl.SettingsChangedEventHandler blankSettingsChangedEventHandler;
		private TLabQualityMDLSettingsControl.SettingsChangedEventHandler mdlSettingsChangedEventHandler;
		private TLabQualityHoldingTimeSettingsControl.SettingsChangedEventHandler holdingtimeSettingsChangedEventHandler;

		/// <summary>
		/// Lays out the dialog: the template tree and its add/delete tool strip on the left, the
		/// description box above six stacked settings panes on the right, and the button row at the
		/// bottom. Each pane starts with its own new TRule object, Apply starts disabled, and the
		/// starred captions are replaced by LoadLanguageResources when the form loads.
		/// </summary>
		private void InitializeComponent()
		{
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule1 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule2 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule3 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule4 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule5 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule6 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            GALMETRA.DataManagement.QualityAC.Persistence.TRule tRule7 = new GALMETRA.DataManagement.QualityAC.Persistence.TRule();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.blankSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityBlankSettingsControl();
            this.spikeSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualitySpikeSettingsControl();
            this.duplicateSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityDuplicateSettingsControl();
            this.templateTreeView = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityTemplateTreeViewControl();
            this.templatesLineLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionLineLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.bottomLineLabel = new System.Windows.Forms.Label();
            this.helpButton = new System.Windows.Forms.Button();
            this.dilutionSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityDilutionSettingsControl();
            this.mdlSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityMDLSettingsControl();
            this.holdingtimeSettingsControl = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityHoldingTimeSettingsControl();
            this.panelTemplates = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.buttonAddTemplate = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteTemplate = new System.Windows.Forms.ToolStripButton();
            this.panelTemplates.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(341, 405);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(76, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "*OK";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(429, 405);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(73, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "*Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.applyButton.Enabled = false;
            this.applyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.applyButton.Location = new System.Drawing.Point(256, 405);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(73, 23);
            this.applyButton.TabIndex = 5;
            this.applyButton.Text = "*Apply";
            this.applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // blankSettingsControl
            // 
            this.blankSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.blankSettingsControl.BlankRule = tRule1;
            this.blankSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.blankSettingsControl.Name = "blankSettingsControl";
            this.blankSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.blankSettingsControl.TabIndex = 7;
            // 
            // spikeSettingsControl
            // 
            this.spikeSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.spikeSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.spikeSettingsControl.Name = "spikeSettingsControl";
            this.spikeSettingsControl.PercentRecoveryRule = tRule2;
            this.spikeSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.spikeSettingsControl.TabIndex = 8;
            // 
            // duplicateSettingsControl
            // 
            this.duplicateSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.duplicateSettingsControl.CoefficientOfVariationRule = tRule3;
            this.duplicateSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.duplicateSettingsControl.Name = "duplicateSettingsControl";
            this.duplicateSettingsControl.RelativePercentDifferenceRule = tRule4;
            this.duplicateSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.duplicateSettingsControl.TabIndex = 9;
            // 
            // templateTreeView
            // 
            this.templateTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templateTreeView.Location = new System.Drawing.Point(0, 25);
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.Size = new System.Drawing.Size(193, 342);
            this.templateTreeView.TabIndex = 0;
            // 
            // templatesLineLabel
            // 
            this.templatesLineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.templatesLineLabel.Location = new System.Drawing.Point(95, 23);
            this.templatesLineLabel.Name = "templatesLineLabel";
            this.templatesLineLabel.Size = new System.Drawing.Size(100, 1);
            this.templatesLineLabel.TabIndex = 10;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(213, 12);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(116, 23);
            this.descriptionLabel.TabIndex = 11;
            this.descriptionLabel.Text = "*Template Description";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // descriptionLineLabel
            // 
            this.descriptionLineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.descriptionLineLabel.Location = new System.Drawing.Point(295, 23);
            this.descriptionLineLabel.Name = "descriptionLineLabel";
            this.descriptionLineLabel.Size = new System.Drawing.Size(299, 1);
            this.descriptionLineLabel.TabIndex = 12;
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.AcceptsReturn = true;
            this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionTextBox.Location = new System.Drawing.Point(226, 39);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descriptionTextBox.Size = new System.Drawing.Size(352, 62);
            this.descriptionTextBox.TabIndex = 13;
            // 
            // bottomLineLabel
            // 
            this.bottomLineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bottomLineLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.bottomLineLabel.Location = new System.Drawing.Point(12, 393);
            this.bottomLineLabel.Name = "bottomLineLabel";
            this.bottomLineLabel.Size = new System.Drawing.Size(583, 1);
            this.bottomLineLabel.TabIndex = 14;
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.helpButton.Location = new System.Drawing.Point(517, 405);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(75, 23);
            this.helpButton.TabIndex = 15;
            this.helpButton.Text = "*Help";
            this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // dilutionSettingsControl
            // 
            this.dilutionSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.dilutionSettingsControl.DilutionFactorRule = tRule5;
            this.dilutionSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.dilutionSettingsControl.Name = "dilutionSettingsControl";
            this.dilutionSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.dilutionSettingsControl.TabIndex = 16;
            // 
            // mdlSettingsControl
            // 
            this.mdlSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.mdlSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.mdlSettingsControl.MDLRule = tRule6;
            this.mdlSettingsControl.Name = "mdlSettingsControl";
            this.mdlSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.mdlSettingsControl.TabIndex = 17;
            // 
            // holdingtimeSettingsControl
            // 
            this.holdingtimeSettingsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.holdingtimeSettingsControl.HoldingtimeRule = tRule7;
            this.holdingtimeSettingsControl.Location = new System.Drawing.Point(211, 112);
            this.holdingtimeSettingsControl.Name = "holdingtimeSettingsControl";
            this.holdingtimeSettingsControl.Size = new System.Drawing.Size(382, 267);
            this.holdingtimeSettingsControl.TabIndex = 18;
            // 
            // panelTemplates
            // 
            this.panelTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelTemplates.Controls.Add(this.templateTreeView);
            this.panelTemplates.Controls.Add(this.toolStrip);
            this.panelTemplates.Location = new System.Drawing.Point(12, 12);
            this.panelTemplates.Name = "panelTemplates";
            this.panelTemplates.Size = new System.Drawing.Size(193, 367);
            this.panelTemplates.TabIndex = 19;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.buttonAddTemplate,
            this.buttonDeleteTemplate});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(193, 25);
            this.toolStrip.TabIndex = 20;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(120, 22);
            this.toolStripLabel1.Text = "Lab quality templates";
            // 
            // buttonAddTemplate
            // 
            this.buttonAddTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddTemplate.Image = global::GALMETRA.DataManagement.QualityAC.Properties.Resources.add;
            this.buttonAddTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAddTemplate.Name = "buttonAddTemplate";
            this.buttonAddTemplate.Size = new System.Drawing.Size(23, 22);
            this.buttonAddTemplate.Text = "Add template";
            this.buttonAddTemplate.Click += new System.EventHandler(this.AddTemplateButton_Click);
            // 
            // buttonDeleteTemplate
            // 
            this.buttonDeleteTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteTemplate.Image = global::GALMETRA.DataManagement.QualityAC.Properties.Resources.delete;
            this.buttonDeleteTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDeleteTemplate.Name = "buttonDeleteTemplate";
            this.buttonDeleteTemplate.Size = new System.Drawing.Size(23, 22);
            this.buttonDeleteTemplate.Text = "Delete template";
            this.buttonDeleteTemplate.Click += new System.EventHandler(this.RemoveTemplateButton_Click);
            // 
            // TLabQualityTemplateEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(603, 440);
            this.Controls.Add(this.panelTemplates);
            this.Controls.Add(this.holdingtimeSettingsControl);
            this.Controls.Add(this.mdlSettingsControl);
            this.Controls.Add(this.dilutionSettingsControl);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.bottomLineLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.descriptionLineLabel);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.blankSettingsControl);
            this.Controls.Add(this.duplicateSettingsControl);
            this.Controls.Add(this.spikeSettingsControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(559, 362);
            this.Name = "TLabQualityTemplateEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panelTemplates.ResumeLayout(false);
            this.panelTemplates.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		/// <summary>
		/// Constructs the lab quality template editor.
		/// </summary>
		public TLabQualityTemplateEditor(TLabQualityController controller)
		{
			// The controller reference is set before the designer code runs and before any handler
			// below can use it.
			RegisterWithController(controller);

			// Required for Windows Form Designer support
			InitializeComponent();

			// Language strings, the pane table, the tree contents and the setting listeners are
			// all prepared in the Load handler, after the caller has had the chance to set
			// TemplateNames.
			Load += new EventHandler(this.TLabQualityTemplateEditor_Load);

			// Check events change which categories a template uses; each handler sets the matching
			// flag or flags in the template's record and marks the edit as pending.
			templateTreeView.AfterTemplateCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterTemplateCheck);
			templateTreeView.AfterDuplicateCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterDuplicateCheck);
			templateTreeView.AfterSpikeCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterSpikeCheck);
			templateTreeView.AfterDilutionCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterDilutionCheck);
			templateTreeView.AfterBlankCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterBlankCheck);
			templateTreeView.AfterMDLCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterMDLCheck);
			templateTreeView.AfterHoldingTimeCheck +=
				new TLabQualityTemplateTreeViewControl.AfterCheckEventHandler(this.TemplateTreeView_AfterHoldingTimeCheck);

			// BeforeSelect moves the panes from one template to another; the After...Select events
			// then only choose which pane is visible.
			templateTreeView.BeforeSelect +=
				new TLabQualityTemplateTreeViewControl.BeforeSelectEventHandler(this.TemplateTreeView_BeforeSelect);
			templateTreeView.AfterTemplateSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterTemplateSelect);
			templateTreeView.AfterDuplicateSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterDuplicateSelect);
			templateTreeView.AfterSpikeSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterSpikeSelect);
			templateTreeView.AfterDilutionSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterDilutionSelect);
			templateTreeView.AfterBlankSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterBlankSelect);
			templateTreeView.AfterMDLSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterMDLSelect);
			templateTreeView.AfterHoldingTimeSelect +=
				new TLabQualityTemplateTreeViewControl.AfterSelectEventHandler(this.TemplateTreeView_AfterHoldingTimeSelect);

			// User typing here decides whether the description follows the generated text or keeps
			// the user's own text.
			descriptionTextBox.TextChanged +=
				new EventHandler(this.DescriptionTextBox_TextChanged);
		}

		#region Properties

		/// <summary>
		/// The names of all the templates that this editor can handle.
		/// </summary>
		public ICollection TemplateNames
		{
			// Returns the live key collection of templateTable, in sorted order.
			get
			{
				return (templateTable.Keys);
			}
			// Must be set before the form loads, since Load passes these names to the tree view.
			// Each name gets an empty, not-yet-loaded record, and SortedList.Add throws on a null
			// name or on a name already in the table.
			set
			{
				IEnumerator names = value.GetEnumerator();

				foreach (string name in value)
				{
					TTemplateDetails templateDetails = new TTemplateDetails();
					templateDetails.Name = name;
					templateTable.Add(name, templateDetails);
				}
			}
		}

		#endregion

		#region Programmatic (framework) Stuff

		/// <summary>
		/// Cleans up any resources being used and unregisters from the lab quality controller.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The controller reference is dropped on every Dispose call, whether or not managed
			// resources are being released.
			UnRegisterFromController();

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Registers this manager class with its controller.
		/// </summary>
		private void RegisterWithController(TLabQualityController controller)
		{
			labQualityController = controller;
		}

		/// <summary>
		/// Unregisters this manager class with its controller.
		/// </summary>
		private void UnRegisterFromController()
		{
			labQualityController = null;
		}

		/// <summary>
		/// Loads this form's language resource strings.
		/// </summary>
		private void LoadLanguageResources()
		{
			// The button captions and the description label come from the shared resource manager,
			// while the window title comes from this assembly's own resources.
			TResourceManager resourceManager = TResourceManager.GetInstance();

			okButton.Text = resourceManager.GetResource(
				TResourceManager.LanguageResources.OK);

			cancelButton.Text = resourceManager.GetResource(
				TResourceManager.LanguageResources.CANCEL);

			applyButton.Text = resourceManager.GetResource(
				TResourceManager.LanguageResources.APPLY);

			helpButton.Text = resourceManager.GetResource(
				TResourceManager.LanguageResources.HELP);

			descriptionLabel.Text = resourceManager.GetResource(
				TResourceManager.LanguageResources.TEMPLATE_DESCRIPTION);

			Text = Properties.Resources.LabQualityTemplates;
		}

		/// <summary>
		/// Loads and sets lab quality application icon.  The icon is taken from the
		/// configured icon path if it exists, else the default embedded icon is used.
		/// </summary>
		private void LoadApplicationIcon()
		{
			// Records whether a configured icon was applied, so that the embedded icon is used
			// otherwise.
			bool usedConfigIcon = false;

            NameValueCollection config = null;
            // The lab quality defaults section may be absent, in which case config is null and the
            // embedded icon is used.
            config = (NameValueCollection)TConfigurationSettings.GetInstance().GetConfig(
                TLabQualityController.LabQualityIDs.LabQualityDefaults);

			if (config != null)
			{
				String iconPath = config["Defaults.LabQualityIconPath"];

				// A missing path setting, or a path that names no existing file, also falls back
				// to the embedded icon.
				if ((iconPath != null) && (System.IO.File.Exists(iconPath)))
				{ 
					Icon = new Icon(iconPath);
					usedConfigIcon = true;
				}
			}

			if (!usedConfigIcon)
			{ // using default assembly version icon
				// Loads the embedded icon resource named relative to this form type's namespace.
				Icon = new Icon(this.GetType(), "Gui.DefaultLabQualityIcon.ico");
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Stores all the modified templates to the repository.
		/// </summary>
		private void StoreTemplates()
		{
			// Without a controller nothing is stored, and the records keep their Modified flags.
			if (labQualityController == null)
			{
				Logger.LogWarning("StoreTemplates: Lab quality controller null");
				return;
			}

			// Walks the records in name order; only those marked Modified are written, so a
			// template that was never edited is not sent to the controller.
			IEnumerator templates = templateTable.GetEnumerator();
			while (templates.MoveNext())
			{
				DictionaryEntry detailsDictEntry = (DictionaryEntry) templates.Current;
				TTemplateDetails templateDetails = detailsDictEntry.Value as TTemplateDetails;

				if (templateDetails.Modified == true)
				{
					// Store template.

					Persistence.TTemplate template = templateDetails.Template;
					labQualityController.StoreTemplate(ref template);
					// Clearing the flag after the store means a later Apply with no new edits does
					// not write this template again. If StoreTemplate throws, this flag stays set
					// and the remaining records are not visited.
					templateDetails.Modified = false;
				}
			}
		}

		/// <summary>
		/// Loads the template with the given name (if it has not already been loaded) and sets
		/// it as the current template in the lab quality controller.
		/// </summary>
		private void LoadSelectedTemplate(string templateName)
		{
			// Nothing is loaded or selected without a controller.
			if (labQualityController == null)
			{
				Logger.LogWarning("LoadSelectedTemplate: Lab quality controller null");
				return;
			}

			// Names not in templateTable, including null, end here with a warning.
			TTemplateDetails templateDetails = GetTemplateDetails(templateName);
			if (templateDetails == null)
			{
				Logger.LogWarning("LoadSelectedTemplate: No details available for selected template: "
					+ templateName);
				return;
			}

			// Each record is fetched from the controller only once; later selections reuse the
			// cached template together with any unsaved edits.
			if (templateDetails.Loaded == false)
			{
				// Marked as loaded before the attempt, so a failed load is not retried on the next
				// selection.
				templateDetails.Loaded = true;

				// The controller selects the named template and exposes it as SelectedTemplate,
				// which is then cached in the record.
				labQualityController.SelectTemplate(templateName);
				templateDetails.Template = labQualityController.SelectedTemplate;

				// When nothing could be loaded, the user is told and a new template with the same
				// name takes its place. The record is not marked Modified, so this replacement is
				// stored only after the user changes it.
				if (templateDetails.Template == null)
				{
					Logger.LogWarning("LoadSelectedTemplate: Selected template could not be loaded");
					Logger.LogWarning("LoadSelectedTemplate: New template being created for template name: "
						+ templateName);

					MessageBox.Show(TResourceManager.GetInstance().GetResource(
						TResourceManager.LanguageResources.UNABLE_TO_LOAD_TEMPLATE_USE_DEFAULT));

					Persistence.TTemplate template = null;
					labQualityController.CreateTemplate(templateName, ref template);
					templateDetails.Template = template;
				}
			}
		}

		/// <summary>
		/// Returns the template details object for the given template name.
		/// </summary>
		private TTemplateDetails GetTemplateDetails(string templateName)
		{
			// Returns null for a null name, a name not in the table, or an entry that is not a
			// TTemplateDetails; callers treat null as nothing to do.
			if (templateName == null)
			{
				return (null);
			}

			if (!templateTable.Contains(templateName))
			{
				return (null);
			}
			
			TTemplateDetails details = templateTable[templateName] as TTemplateDetails;
			if (details == null)
			{
				return (null);
			}

			return (details);
		}

		/// <summary>
		/// Allows/disables the binding between the setting change event on setting controls
		/// and the methods to handle these events.
		/// </summary>
		private void ListenForSettingChanges(bool listenForChanges)
		{
			// Called with false while the panes are reset and refilled for another template, so
			// those programmatic changes do not reach SettingsControl_SettingsChanged and mark the
			// template as edited; true reattaches the same delegates.
			if (listenForChanges)
			{
				duplicateSettingsControl.SettingsChanged += this.duplicateSettingsChangedEventHandler;
				spikeSettingsControl.SettingsChanged += this.spikeSettingsChangedEventHandler;
				blankSettingsControl.SettingsChanged += this.blankSettingsChangedEventHandler;
				dilutionSettingsControl.SettingsChanged += this.dilutionSettingsChangedEventHandler;
				mdlSettingsControl.SettingsChanged += this.mdlSettingsChangedEventHandler;
				holdingtimeSettingsControl.SettingsChanged += this.holdingtimeSettingsChangedEventHandler;
			}
			else
			{
				duplicateSettingsControl.SettingsChanged -= this.duplicateSettingsChangedEventHandler;
				spikeSettingsControl.SettingsChanged -= this.spikeSettingsChangedEventHandler;
				blankSettingsControl.SettingsChanged -= this.blankSettingsChangedEventHandler;
				dilutionSettingsControl.SettingsChanged -= this.dilutionSettingsChangedEventHandler;
				mdlSettingsControl.SettingsChanged -= this.mdlSettingsChangedEventHandler;
				holdingtimeSettingsControl.SettingsChanged -= this.holdingtimeSettingsChangedEventHandler;
			}
		}

		/// <summary>
		/// Updates the enable/disable settings on the several buttons available.
		/// </summary>
		private void UpdateButtonControls()
		{			
			// Update edit controls.
			
			buttonDeleteTemplate.Enabled = true;
			// Delete starts enabled on each call and is switched off when there are no templates,
			// or below when the delete right is missing.
			if (0 >= templateTable.Count)
			{ // no templates exist
				buttonDeleteTemplate.Enabled = false;
				applyButton.Enabled = false;
			}

			// Apply is only switched on here. It is switched off only when the table is empty or
			// write access is missing, so callers that clear currentTemplateChanged must disable
			// Apply themselves, as ApplyButton_Click does.
			if (currentTemplateChanged)
			{
				applyButton.Enabled = true;
			}

			// Access rights are checked last, so they override the state set above. Example: three
			// templates, a pending edit and no delete right give Delete off, Apply on and OK on;
			// without the write right, Apply, OK and Add are all off.
			TAccessControlManager acm = TAccessControlManager.GetInstance();

			if (acm.LabQualityDeleteAccessControl == false)
			{
				buttonDeleteTemplate.Enabled = false;
			}

			if (acm.LabQualityWriteAccessControl == false)
			{
				applyButton.Enabled = false;
				okButton.Enabled = false;
				buttonAddTemplate.Enabled = false;
			}
		}

		/// <summary>
		/// Makes the settings pane for the given template/editing type visible in the editor.
		/// </summary>
		private void UpdateSettingControls(string selectedName, bool isEnabled)
		{
			// Remove settings controls from edit area.

			IDictionaryEnumerator settingControls = settingControlsTable.GetEnumerator();
			// Every pane is hidden and disabled first, so at most one pane is visible after the
			// call.
			while (settingControls.MoveNext())
			{
				UserControl settingControl = settingControls.Value as UserControl;

				settingControl.Visible = false;
				settingControl.Enabled = false;
			}

			// Find the new settings control to display.

			UserControl newSettingsControl = null;
			// A null, empty or unknown ID falls back to the duplicates pane.
			if ((selectedName == null)
				|| (selectedName.Length == 0)
				|| (!settingControlsTable.ContainsKey(selectedName)))
			{
				// If the name is wrong, show the duplicates settings control -
				// no particular reason.
				
				newSettingsControl = duplicateSettingsControl;
			}
			else
			{
				newSettingsControl = settingControlsTable[selectedName] as UserControl;
			}

			if (newSettingsControl == null)
			{
				return;
			}

			// The pane is editable only when the caller allows it and the user has write access.
			// Example: selecting an unchecked category passes isChecked false, so its pane is
			// shown but disabled.
			bool isWriteEnabled = isEnabled;
			TAccessControlManager accessController = TAccessControlManager.GetInstance();
			
			if (accessController.LabQualityWriteAccessControl == false)
			{
				isWriteEnabled = false;
			}

			newSettingsControl.Visible = true;
			newSettingsControl.Enabled = isWriteEnabled;
		}

		/// <summary>
		/// Updates the template description controls to reflect the new state of
		/// the currently selected template.
		/// </summary>
		private void UpdateDescriptionControls()
		{
			bool enableDescriptionControls = false;

			// The description controls are enabled only while a non-empty template name is
			// selected in the tree and the user has write access.
			string templateName = templateTreeView.CurrentSelectedTemplateName;
			if ((templateName != null) && (0 < templateName.Length))
			{
				// A valid template is selected, enable the description controls.

				enableDescriptionControls = true;
			}

			if (TAccessControlManager.GetInstance().LabQualityWriteAccessControl == false)
			{
				// User cannot store templates, do not allow modifications to the template description.
				
				enableDescriptionControls = false;
			}

			descriptionLabel.Enabled = enableDescriptionControls;
			descriptionLineLabel.Enabled = enableDescriptionControls;
			descriptionTextBox.Enabled = enableDescriptionControls;
		}

		/// <summary>
		/// Goes through the entire setting area and uses the information found there
		/// to update the Rules and HighlightSettings of the current template in the
		/// lab quality controller.
		/// </summary>
		private void UpdateTemplate(string templateName)
		{
			// Without pending edits the stored template is left as it is. A null or unknown name
			// also leaves nothing to update, as on the first selection, when no template was shown
			// before.
			if (!currentTemplateChanged)
			{
				return;
			}

			TTemplateDetails templateDetails = GetTemplateDetails(templateName);
			if (templateDetails == null)
			{
				return;
			}

			Persistence.TTemplate template = templateDetails.Template;
			if (template == null)
			{
				// A record without a template object gets a new one from the controller, which
				// then receives the pane values.
				labQualityController.CreateTemplate(templateName, ref template);
				templateDetails.Template = template;
			}


			// The template is rebuilt from scratch rather than merged: existing rules, highlight
			// settings and settings are removed, then refilled from the panes.
			template.RemoveRules();
			template.RemoveHighlightSettings();
			template.RemoveSettings();

			TRuleCollection rules = new TRuleCollection();
			THighlightSettingsCollection hlsettings = new THighlightSettingsCollection();
			Dictionary<string, string> settings = new Dictionary<string, string>();

			// Only categories whose flag is set contribute, in the fixed order duplicates, spikes,
			// blanks, dilutions, MDL, holding times, and only the blank and MDL panes also write
			// into the key/value settings. An unchecked category therefore loses its rules from
			// the template the next time it is saved.
			if(templateDetails.Duplicates) duplicateSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			if(templateDetails.Spikes)     spikeSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			if(templateDetails.Blanks)     blankSettingsControl.UpdateCollections(ref rules, ref hlsettings, settings);
			if(templateDetails.Dilutions)  dilutionSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			if(templateDetails.Mdls)       mdlSettingsControl.UpdateCollections(ref rules, ref hlsettings, settings);
			if(templateDetails.Holdingtimes)holdingtimeSettingsControl.UpdateCollections(ref rules, ref hlsettings);

			template.AddRules(rules);
			template.AddHighlightSettings(hlsettings);
			// The description box text is stored as it is, whether generated or typed.
			template.AddDescription(new SchemaString(descriptionTextBox.Text));
			template.AddSettings(settings);

			// Marks the record for StoreTemplates; nothing reaches the repository until Apply or
			// OK.
			templateDetails.Modified = true;
		}

		/// <summary>
		/// Goes through the settings area and updates it with the contents of 
		/// given template.
		/// </summary>
		private void UpdateFromTemplate(string templateName)
		{
			TTemplateDetails templateDetails = GetTemplateDetails(templateName);
			if (templateDetails == null)
			{
				return;
			}

			// Clear current types before updating with given template.
			// This prevents the options not available in selected template list
			// from persisting.
			templateTreeView.CheckAllChildNodes(templateName, false);

			// A record with no template keeps its category checks cleared, and the panes keep
			// whatever the caller left in them.
			Persistence.TTemplate template = templateDetails.Template;
			if (template == null)
			{
				return;
			}

			// Rules and highlight settings stay null when the template has none, and the panes
			// receive them that way.
			TRuleCollection rules = null;
			THighlightSettingsCollection hlsettings = null;

			if (template.HasRules())
			{
				rules = template.Rules;
			}

			if (template.HasHighlightSettings())
			{
				hlsettings = template.HighlightSettings;
			}

			Dictionary<string, string> settings = template.GetSettings();

			// Each pane reads its own category from the shared collections and returns whether it
			// found it, and that result becomes the category flag. The collections are passed by
			// reference, so a reassignment by one pane is what the next pane receives.
			templateDetails.Duplicates	= duplicateSettingsControl.UpdateFromCollections(ref rules, ref hlsettings);
			templateDetails.Spikes		= spikeSettingsControl.UpdateFromCollections(ref rules, ref hlsettings);
			templateDetails.Blanks		= blankSettingsControl.UpdateFromCollections(ref rules, ref hlsettings, settings);
			templateDetails.Dilutions	= dilutionSettingsControl.UpdateFromCollections(ref rules, ref hlsettings);
			templateDetails.Mdls		= mdlSettingsControl.UpdateFromCollections(ref rules, ref hlsettings, settings);
			templateDetails.Holdingtimes = holdingtimeSettingsControl.UpdateFromCollections(ref rules, ref hlsettings);

			// The tree's check marks are then set to match the flags just found.
			templateTreeView.UpdateChecksForTemplate(templateName, 
				templateDetails.Duplicates, templateDetails.Spikes, templateDetails.Blanks, templateDetails.Dilutions, templateDetails.Mdls, templateDetails.Holdingtimes);

			// Update displayed description from availability.

			useGeneratedDescription = false;
			// Clearing the flag just before this call lets the stored description decide afresh
			// whether the box shows generated or stored text.
			UpdateDisplayedTemplateDescription(template);

			// If just loaded, set the tick marks by reading the template data file.
			
			if (m_just_load)
			{
				// Cleared before the file is read, so a missing or unreadable file is tried only
				// once.
				m_just_load = false;
				
				System.Xml.XmlDocument file = new System.Xml.XmlDocument();
				// With no resolver, external references in the file are not fetched while it
				// loads.
				file.XmlResolver = null;

				// Any failure to load the file skips the first-time check marks without a message.
				try { file.Load(FilesAndFolders.TemporaryFolderPath + "\\QAQCTemplData.xml"); }
				catch{ return; }

				// Read templates that have all the default report sets.

				Hashtable check_info = new Hashtable();

				// Each Data/tmp element names a template. Its entry is true only when it has
				// exactly m_max_rules Report children, so for example six Report children give
				// false. A Name attribute that appears twice makes Hashtable.Add throw.
				System.Xml.XmlNodeList templ_node_list = file.DocumentElement.SelectNodes("Data/tmp");

				for (int i = 0; i < templ_node_list.Count; ++i)
				{
					System.Xml.XmlElement templ_node = (System.Xml.XmlElement)templ_node_list.Item(i);

					string name = templ_node.GetAttribute("Name");
					check_info.Add(name, false);

					if (templ_node.SelectNodes("Report").Count == m_max_rules)
					{
						check_info[name] = true;
					}
				}

				// The tree view is updated only when the file listed at least one template.
				if (check_info.Count != 0) templateTreeView.UpdateTemplatesCheckingFirstTime(check_info);
			}
			
		}

		/// <summary>
		/// Updates the description text box for the given template object with either
		/// the specified description or the description generated from the rules.
		/// </summary>
		private void UpdateDisplayedTemplateDescription(Persistence.TTemplate template)
		{
			// A null template, as after a removal, just clears the box; this write is not guarded
			// by ignoreTextChanges.
			if (template == null)
			{
				descriptionTextBox.Text = "";
				return;
			}

			// Get template description.

			string templateDescription = "";
			if (template.HasDescription())
			{
                templateDescription = template.Description.ToString();
			}

			// Generate description from setting that are checked.

			string generatedDescription = "";
			if (template.HasRules())
			{
				generatedDescription = template.Rules.ToDisplayString();
			}

			// Generated text wins when the stored description is empty, when it equals the
			// generated text, or when generation is already on. Example: stored "" with rules
			// shown as "X" gives "X" and turns generation on; stored "Custom" with generation off
			// keeps "Custom".
			if (templateDescription == ""
				|| templateDescription == generatedDescription
				|| useGeneratedDescription)
			{
				// Use generated description since original template description is invalid, or
				// "corrupted" inside the lab quality manager.

				templateDescription = generatedDescription;
				useGeneratedDescription = true;
			}

			// Guards the write so the TextChanged handler does not switch generation off or mark
			// the template as changed.
			ignoreTextChanges = true;
			descriptionTextBox.Text = templateDescription;
			ignoreTextChanges = false;
		}

		/// <summary>
		/// Updated any generated description text on the current setting page from
		/// the data contained in the settings.
		/// </summary>
		private void UpdateGeneratedTemplateDescription(TTemplateDetails templateDetails)
		{
			// Nothing is written once the user has typed a description of their own.
			if (!useGeneratedDescription)
			{
				// Not using the generated description, so do not generate one.
				return;
			}

			// Builds throwaway collections from the panes of the checked categories, so the text
			// reflects unsaved pane values; nothing is written into the template here.
			TRuleCollection rules = new TRuleCollection();
			THighlightSettingsCollection hlsettings = new THighlightSettingsCollection();

			if(templateDetails.Duplicates) duplicateSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			if(templateDetails.Spikes)     spikeSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			
			// The blank and MDL panes need a settings dictionary, but its contents are discarded,
			// since only the rules feed the text.
			if(templateDetails.Blanks)     { Dictionary<string, string> unused = new Dictionary<string, string>();
				blankSettingsControl.UpdateCollections(ref rules, ref hlsettings, unused); }
			
			if(templateDetails.Dilutions)  dilutionSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			
			if(templateDetails.Mdls)       { Dictionary<string, string> unused = new Dictionary<string, string>();
				mdlSettingsControl.UpdateCollections(ref rules, ref hlsettings, unused); }

			if(templateDetails.Holdingtimes)holdingtimeSettingsControl.UpdateCollections(ref rules, ref hlsettings);
			

			ignoreTextChanges = true;
			// Written under ignoreTextChanges, so this write does not count as a user edit.
			descriptionTextBox.Text = rules.ToDisplayString();
			ignoreTextChanges = false;
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Sets lab quality defaults on OK; hides the form and closes this
		/// template editor.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// Writes the panes back into the shown template before storing, so edits on the
			// current page are saved along with any other modified records.
			UpdateTemplate(lastSelectedTemplateName);
			StoreTemplates();
			Close();
		}

		/// <summary>
		/// Hides the form and closes this template editor.
		/// </summary>
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// Unapplied edits held in the records are discarded with the form. Templates already
			// removed through the delete button stay removed, since removal goes to the controller
			// at once.
			Close();
		}

		/// <summary>
		/// Sets the lab quality defaults on apply on the current settings page.
		/// </summary>
		private void ApplyButton_Click(object sender, System.EventArgs e)
		{
			// Follows the same save path as OK, then clears the pending flag and disables Apply
			// directly, because UpdateButtonControls does not turn Apply off for a cleared flag.
			UpdateTemplate(lastSelectedTemplateName);
			StoreTemplates();
			currentTemplateChanged = false;
			applyButton.Enabled = false;
			UpdateButtonControls();
			UpdateDescriptionControls();
		}

		/// <summary>
		/// Adds a new template to the template tree view to display.
		/// </summary>
		private void AddTemplateButton_Click(object sender, System.EventArgs e)
		{
			// Adding needs the controller to create the template object.
			if (labQualityController == null)
			{
				Logger.LogWarning("addTemplateButton_Click: Lab quality controller null");
				return;
			}

			// The dialog receives the current names as invalid, so the new name cannot collide
			// with a table key, which SortedList.Add would reject.
			TTemplateNameForm templateNameForm = new TTemplateNameForm();
			templateNameForm.InvalidTemplateNames = templateTable.Keys;

			DialogResult result = templateNameForm.ShowDialog();
			if (DialogResult.Cancel == result)
			{
				return;
			}

			string newTemplateName = templateNameForm.TemplateName;
			if (newTemplateName == null)
			{
				Logger.LogWarning("addTemplateButton_Click: New name is null and invalid for template");
				return;
			}

			// The node is added to the tree before the record exists in templateTable.
			templateTreeView.AddTemplate(newTemplateName);

			Persistence.TTemplate template = null;
			labQualityController.CreateTemplate(newTemplateName, ref template);

			// Loaded true keeps LoadSelectedTemplate from replacing the new template with a
			// repository load, and Modified true makes the next store write it even if the user
			// changes nothing.
			TTemplateDetails templateDetails = new TTemplateDetails();
			templateDetails.Name = newTemplateName;
			templateDetails.Template = template;
			templateDetails.Loaded = true;
			templateDetails.Modified = true;
			templateTable.Add(newTemplateName, templateDetails);

			currentTemplateChanged = true;
			UpdateButtonControls();
			UpdateDescriptionControls();
			// Shows the new template's description, which is the generated text when it has no
			// description of its own.
			UpdateDisplayedTemplateDescription(template);
		}

		/// <summary>
		/// Removes the currently selected template from the repository and
		/// from the template tree view to display.
		/// </summary>
		private void RemoveTemplateButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (labQualityController == null)
				{
					Logger.LogWarning("removeTemplatebutton_Click: Lab quality template null");
					return;
				}

				// Only a selected template can be removed; with nothing selected, the refresh
				// below still runs.
				string removeName = templateTreeView.CurrentSelectedTemplateName;
				if (removeName != null)
				{
					TResourceManager resourceManager = TResourceManager.GetInstance();

					string title = resourceManager.GetResource(
						TResourceManager.LanguageResources.CONFIRM_TEMPLATE_REMOVAL);
					DialogResult result = MessageBox.Show(
						String.Format(resourceManager.GetResource(
						TResourceManager.LanguageResources.CONFIRM_TEMPLATE_REMOVAL_MESSAGE),
						removeName), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

					// On Yes the template leaves the table, the tree and the controller at once,
					// without waiting for Apply or OK. Clearing currentTemplateChanged drops its
					// pending edits, so UpdateTemplate leaves it alone afterwards.
					if (DialogResult.Yes == result)
					{
						currentTemplateChanged = false;
						templateTable.Remove(removeName);
						templateTreeView.RemoveTemplate(removeName);
						labQualityController.RemoveTemplate(removeName);
					}
				}

				// The controls and the description box are refreshed whatever the answer was.
				UpdateButtonControls();
				UpdateDescriptionControls();
				UpdateDisplayedTemplateDescription(null);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Shows relevant help for the lab quality template editor.
		/// </summary>
		private void HelpButton_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Fixed help topic for this dialog; failures are logged and shown instead of being
                // thrown to the caller.
                string helpTopic = "Quality_Control_define_template.htm";
                CoreServices.Help.ShowHelpTopic(this, helpTopic);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Before a template in the template tree view is selected, update the changes
		/// made to the previously selected template.
		/// </summary>
		private void TemplateTreeView_BeforeSelect(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				if (labQualityController == null)
				{
					Logger.LogWarning("templateTreeView_BeforeSelect: Lab quality controller null");
					return;
				}

				// Re-selecting the template already shown keeps the panes and the pending edits
				// untouched.
				if (selectedName == lastSelectedTemplateName)
				{
					return;
				}

				// Stop listening while setting changes or else original event handlers
				// will be loaded once again.

				ListenForSettingChanges(false);
				ignoreTextChanges = true;

				// Must run before the panes are reset, because it reads the previous template's
				// values from them. Example: switching from A with an edited spike value to B
				// writes that value into A's template and marks A Modified, then the panes are
				// reset and filled from B.
				UpdateTemplate(lastSelectedTemplateName);
				descriptionTextBox.Text = "";

				// Resetting to defaults first keeps values of the previous template from lingering
				// in panes that the new template does not fill.
				duplicateSettingsControl.ResetToDefaults();
				spikeSettingsControl.ResetToDefaults();
				blankSettingsControl.ResetToDefaults();
				dilutionSettingsControl.ResetToDefaults();
				mdlSettingsControl.ResetToDefaults();
				holdingtimeSettingsControl.ResetToDefaults();

				lastSelectedTemplateName = selectedName;
				LoadSelectedTemplate(lastSelectedTemplateName);
				UpdateFromTemplate(lastSelectedTemplateName);
				// Loading the new template's values is not an edit, so the pending flag is cleared
				// before the listeners return.
				currentTemplateChanged = false;

				// Start listening again.

				ListenForSettingChanges(true);
				ignoreTextChanges = false;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// When a template is selected, display its settings.
		/// </summary>
		private void TemplateTreeView_AfterTemplateSelect(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				// Selecting a template node shows the duplicates pane, editable only if the node
				// is checked, and refreshes whether the description can be edited.
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Duplicate, 
					isChecked);
				UpdateDescriptionControls();
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Each category node selection shows its own pane, editable only when that category is
		/// checked.
		/// </summary>
		private void TemplateTreeView_AfterDuplicateSelect(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Duplicate, 
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void TemplateTreeView_AfterSpikeSelect(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Spike, 
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void TemplateTreeView_AfterDilutionSelect(object sender, 
			string selectName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Dilution, 
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void TemplateTreeView_AfterBlankSelect(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Blank, 
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void TemplateTreeView_AfterMDLSelect(object sender,
			string selectedName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.MDL,
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		private void TemplateTreeView_AfterHoldingTimeSelect(object sender,
			string selectedName, bool isChecked)
		{
			try
			{
				UpdateSettingControls(TLabQualityController.LabQualityIDs.HoldingTime,
					isChecked);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after a template check box has been checked in the 
		/// template tree view.
		/// </summary>
		private void TemplateTreeView_AfterTemplateCheck(object sender,
			string selectedName, bool isChecked)
		{
			try
			{
				// A null name is rejected before it reaches the SortedList indexer.
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterTemplateCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;

				// Checking the template node turns all six categories on or off together; the
				// template itself is rebuilt later by UpdateTemplate from these flags.
				template.Duplicates = isChecked;
				template.Spikes     = isChecked;
				template.Blanks     = isChecked;
				template.Dilutions  = isChecked;
				template.Mdls       = isChecked;
				template.Holdingtimes = isChecked;

				// The duplicates pane is shown with the new check state, and the generated
				// description, if in use, is rebuilt from the checked categories.
				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Duplicate, 
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the duplicates check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterDuplicateCheck(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterDuplicateCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;
				// Only the duplicates flag changes; the stored template changes later, when
				// UpdateTemplate runs on Apply, on OK or on selection of another template.
				template.Duplicates = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Duplicate, 
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the spikes check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterSpikeCheck(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterSpikeCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template = 
					templateTable[selectedName] as TTemplateDetails;
				// Same pattern as the duplicates handler, for the spike category and its pane.
				template.Spikes = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Spike, 
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the dilutions check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterDilutionCheck(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterDilutionCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;
				// Same pattern as the duplicates handler, for the dilution category and its pane.
				template.Dilutions = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Dilution, 
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the blanks check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterBlankCheck(object sender, 
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterBlankCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;
				// Same pattern as the duplicates handler, for the blank category and its pane.
				template.Blanks = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.Blank, 
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the MDL check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterMDLCheck(object sender,
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterMDLCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;
				// Same pattern as the duplicates handler, for the MDL category and its pane.
				template.Mdls = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.MDL,
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the Holdingtime check box has been checked
		/// in the template tree view.
		/// </summary>
		private void TemplateTreeView_AfterHoldingTimeCheck(object sender,
			string selectedName, bool isChecked)
		{
			try
			{
				if (selectedName == null)
				{
					Logger.LogWarning("templateTreeView_AfterHoldingTimeCheck: Selected template name is null");
					return;
				}

				TTemplateDetails template =
					templateTable[selectedName] as TTemplateDetails;
				// Same pattern as the duplicates handler, for the holding time category and its
				// pane.
				template.Holdingtimes = isChecked;

				currentTemplateChanged = true;
				UpdateButtonControls();
				UpdateSettingControls(TLabQualityController.LabQualityIDs.HoldingTime,
					isChecked);

				UpdateGeneratedTemplateDescription(template);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after settings change triggered by allowing/disallowing
		/// certain things on the templates.
		/// </summary>
		private void SettingsControl_SettingsChanged(object sender)
		{
			try
			{
				// Shared by all six panes; any value change marks the shown template as having
				// pending edits.
				currentTemplateChanged = true;
				UpdateButtonControls();

				// The record is found through the tree's current selection, not through
				// lastSelectedTemplateName.
				string templateName = templateTreeView.CurrentSelectedTemplateName;
				TTemplateDetails details = templateTable[templateName] as TTemplateDetails;

				UpdateGeneratedTemplateDescription(details);
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Called after the text in the description text box has changed
		/// - update the current template's description.
		/// </summary>
		private void DescriptionTextBox_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (ignoreTextChanges)
				{
					return;
				}

				string templateName = templateTreeView.CurrentSelectedTemplateName;
				if (templateName == null)
				{
					return;
				}

				TTemplateDetails templateDetails = GetTemplateDetails(templateName);
				if (templateDetails == null)
				{
					return;
				}

				Persistence.TTemplate template = templateDetails.Template;

				// See if generated description has to be used.

				string generatedDescription = "";
				// The comparison uses the rules stored in the template, not the unsaved pane
				// values that UpdateGeneratedTemplateDescription uses.
				if (template.HasRules())
				{
					generatedDescription = template.Rules.ToDisplayString();
				}
				string actualDescription = descriptionTextBox.Text;

				useGeneratedDescription = true;
				// Typed text that is non-empty and differs from the generated text switches
				// generation off. An empty box or matching text keeps it on, and the box is
				// rewritten at once from the panes; for example, clearing the box refills it with
				// the generated text.
				if ((actualDescription != generatedDescription)
					&& (actualDescription != ""))
				{
					// The description entered does not correspond to the generated
					// description - do not generate descriptions from now on.
					
					useGeneratedDescription = false;
				}
				else
				{
					UpdateGeneratedTemplateDescription(templateDetails);
				}

				// Any user edit of the box counts as a pending template change.
				currentTemplateChanged = true;
				UpdateButtonControls();
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

		/// <summary>
		/// Loads this form's language resource strings and intialises all
		/// the settings controls with default parameters.
		/// </summary>
		private void TLabQualityTemplateEditor_Load(object sender, System.EventArgs e)
		{
			LoadLanguageResources();
			LoadApplicationIcon();

			// The keys are the same category IDs that the selection and check handlers pass to
			// UpdateSettingControls.
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.Duplicate, duplicateSettingsControl);
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.Spike, spikeSettingsControl);
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.Blank, blankSettingsControl);
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.Dilution, dilutionSettingsControl);
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.MDL,mdlSettingsControl);
			settingControlsTable.Add(TLabQualityController.LabQualityIDs.HoldingTime,holdingtimeSettingsControl);

			// The tree is filled from the names set through TemplateNames before the form loaded.
			templateTreeView.SetTemplates(TemplateNames);

			// Before any template is selected, the duplicates pane is shown disabled.
			UpdateSettingControls(TLabQualityController.LabQualityIDs.Duplicate, false);

			// All six delegates route to the one shared handler, and they are attached by
			// ListenForSettingChanges below.
			duplicateSettingsChangedEventHandler =
				new TLabQualityDuplicateSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);
			spikeSettingsChangedEventHandler =
				new TLabQualitySpikeSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);
			blankSettingsChangedEventHandler =
				new TLabQualityBlankSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);
			dilutionSettingsChangedEventHandler =
				new TLabQualityDilutionSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);
			mdlSettingsChangedEventHandler =
				new TLabQualityMDLSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);
			holdingtimeSettingsChangedEventHandler =
				new TLabQualityHoldingTimeSettingsControl.SettingsChangedEventHandler(this.SettingsControl_SettingsChanged);

			currentTemplateChanged = false;
			ListenForSettingChanges(true);
			UpdateButtonControls();
			UpdateDescriptionControls();

			// Set last, so that the first UpdateFromTemplate after loading, run on the first
			// template selection, reads the template data file.
			m_just_load = true;
		}
		#endregion
	}
}
