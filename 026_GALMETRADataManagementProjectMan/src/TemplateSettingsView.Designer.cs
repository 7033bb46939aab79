using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager
{
    partial class TemplateSettingsView
    {
        private IContainer components;
        private Label labelExistingProject;
        private LinkLabel linkLabelTemplates;
        private Panel panelExistingDatabase;
        private CheckBox checkBoxCopyExistingStations;
        private ComboBox comboBoxTemplates;
        private Label label2;
        private Panel panelNewDatabase;
        private CheckBox checkBoxGeoChemistry;
        private Button buttonBrowse;
        private TemplateTreeView templateTreeView;
        private OpenFileDialog openFileDialog;
        private BackgroundWorker backgroundWorkerRefreshTree;
        private BackgroundWorker backgroundWorkerUpgradeLegacyTemplate;
        private ToolStrip toolStrip1;
        private ToolStripLabel previewLabel;
        private ToolStripLabel viewsLabel;
        private ToolStripProgressBar progressBar;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripComboBox comboBoxViews;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton buttonViewParameters;
        private Label labelTemplateIncompatible;

        private void InitializeComponent()
        {
            this.labelExistingProject = new Label();
            this.linkLabelTemplates = new LinkLabel();
            this.panelExistingDatabase = new Panel();
            this.checkBoxCopyExistingStations = new CheckBox();
            this.comboBoxTemplates = new ComboBox();
            this.label2 = new Label();
            this.panelNewDatabase = new Panel();
            this.buttonBrowse = new Button();
            this.checkBoxGeoChemistry = new CheckBox();
            this.openFileDialog = new OpenFileDialog();
            this.templateTreeView = new TemplateTreeView();
            this.backgroundWorkerRefreshTree = new BackgroundWorker();
            this.backgroundWorkerUpgradeLegacyTemplate = new BackgroundWorker();
            this.toolStrip1 = new ToolStrip();
            this.previewLabel = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.buttonViewParameters = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.viewsLabel = new ToolStripLabel();
            this.comboBoxViews = new ToolStripComboBox();
            this.progressBar = new ToolStripProgressBar();
            this.labelTemplateIncompatible = new Label();
            this.panelExistingDatabase.SuspendLayout();
            this.panelNewDatabase.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelExistingProject
            // 
            this.labelExistingProject.AutoEllipsis = true;
            this.labelExistingProject.Dock = DockStyle.Top;
            this.labelExistingProject.Location = new Point(0, 0);
            this.labelExistingProject.Name = "labelExistingProject";
            this.labelExistingProject.Size = new Size(465, 34);
            this.labelExistingProject.TabIndex = 0;
            this.labelExistingProject.Text = "The database you have chosen to install this project to contains an existing project. Your project must use the existing template. To select a different template, change your Data Source Settings.";
            // 
            // linkLabelTemplates
            // 
            this.linkLabelTemplates.AutoSize = true;
            this.linkLabelTemplates.Dock = DockStyle.Bottom;
            this.linkLabelTemplates.Location = new Point(5, 364);
            this.linkLabelTemplates.Name = "linkLabelTemplates";
            this.linkLabelTemplates.Size = new Size(302, 13);
            this.linkLabelTemplates.TabIndex = 5;
            this.linkLabelTemplates.TabStop = true;
            this.linkLabelTemplates.Text = "Download and review data model schemas for these templates";
            this.linkLabelTemplates.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelTemplates_LinkClicked);
            // 
            // panelExistingDatabase
            // 
            this.panelExistingDatabase.Controls.Add(this.checkBoxCopyExistingStations);
            this.panelExistingDatabase.Controls.Add(this.labelExistingProject);
            this.panelExistingDatabase.Dock = DockStyle.Top;
            this.panelExistingDatabase.Location = new Point(5, 5);
            this.panelExistingDatabase.Name = "panelExistingDatabase";
            this.panelExistingDatabase.Size = new Size(465, 67);
            this.panelExistingDatabase.TabIndex = 2;
            // 
            // checkBoxCopyExistingStations
            // 
            this.checkBoxCopyExistingStations.AutoSize = true;
            this.checkBoxCopyExistingStations.Location = new Point(0, 41);
            this.checkBoxCopyExistingStations.Name = "checkBoxCopyExistingStations";
            this.checkBoxCopyExistingStations.Size = new Size(211, 17);
            this.checkBoxCopyExistingStations.TabIndex = 1;
            this.checkBoxCopyExistingStations.Text = "Copy the existing stations to this project";
            this.checkBoxCopyExistingStations.UseVisualStyleBackColor = true;
            // 
            // comboBoxTemplates
            // 
            this.comboBoxTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTemplates.FormattingEnabled = true;
            this.comboBoxTemplates.Location = new Point(0, 19);
            this.comboBoxTemplates.Name = "comboBoxTemplates";
            this.comboBoxTemplates.Size = new Size(352, 21);
            this.comboBoxTemplates.TabIndex = 1;
            this.comboBoxTemplates.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTemplates_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(-3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new Size(93, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Select a Template";
            // 
            // panelNewDatabase
            // 
            this.panelNewDatabase.Controls.Add(this.buttonBrowse);
            this.panelNewDatabase.Controls.Add(this.comboBoxTemplates);
            this.panelNewDatabase.Controls.Add(this.label2);
            this.panelNewDatabase.Dock = DockStyle.Top;
            this.panelNewDatabase.Location = new Point(5, 72);
            this.panelNewDatabase.Name = "panelNewDatabase";
            this.panelNewDatabase.Size = new Size(465, 49);
            this.panelNewDatabase.TabIndex = 1;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowse.ImeMode = ImeMode.NoControl;
            this.buttonBrowse.Location = new Point(358, 19);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(107, 23);
            this.buttonBrowse.TabIndex = 2;
            this.buttonBrowse.Text = "&Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // checkBoxGeoChemistry
            // 
            this.checkBoxGeoChemistry.AutoSize = true;
            this.checkBoxGeoChemistry.Dock = DockStyle.Top;
            this.checkBoxGeoChemistry.Location = new Point(5, 121);
            this.checkBoxGeoChemistry.Name = "checkBoxGeoChemistry";
            this.checkBoxGeoChemistry.Padding = new Padding(0, 2, 0, 2);
            this.checkBoxGeoChemistry.Size = new Size(465, 21);
            this.checkBoxGeoChemistry.TabIndex = 2;
            this.checkBoxGeoChemistry.Text = "Install the GeoChemistry Extension";
            this.checkBoxGeoChemistry.UseVisualStyleBackColor = true;
            this.checkBoxGeoChemistry.Visible = false;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "hgat";
            this.openFileDialog.Filter = "ZALNEVEX Templates (*.hgat)|*.hgat";
            // 
            // templateTreeView
            // 
            this.templateTreeView.AllowDragAndDrop = false;
            this.templateTreeView.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
            this.templateTreeView.Dock = DockStyle.Fill;
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.InitialCheckBoxState = TemplateTreeView.InitialCheckState.Checked;
            this.templateTreeView.Location = new Point(5, 201);
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = true;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.Size = new Size(465, 163);
            this.templateTreeView.TabIndex = 4;
            this.templateTreeView.Template = null;
            this.templateTreeView.TemplateDisplayLevel = DisplayLevel.Full;
            // 
            // backgroundWorkerRefreshTree
            // 
            this.backgroundWorkerRefreshTree.DoWork += new DoWorkEventHandler(this.BackgroundWorkerRefreshTree_DoWork);
            this.backgroundWorkerRefreshTree.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorkerRefreshTree_RunWorkerCompleted);
            // 
            // backgroundWorkerUpgradeLegacyTemplate
            // 
            this.backgroundWorkerUpgradeLegacyTemplate.DoWork += new DoWorkEventHandler(this.BackgroundWorkerUpgradeLegacyTemplate_DoWork);
            this.backgroundWorkerUpgradeLegacyTemplate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorkerUpgradeLegacyTemplate_RunWorkerCompleted);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.previewLabel,
                this.toolStripSeparator2,
                this.buttonViewParameters,
                this.toolStripSeparator1,
                this.viewsLabel,
                this.comboBoxViews,
                this.progressBar});
            this.toolStrip1.Location = new Point(5, 176);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(465, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // previewLabel
            // 
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Size = new Size(99, 22);
            this.previewLabel.Text = "Database preview";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // buttonViewParameters
            // 
            this.buttonViewParameters.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonViewParameters.Image = Resources.cube_molecule_view_16;
            this.buttonViewParameters.ImageTransparentColor = Color.Magenta;
            this.buttonViewParameters.Name = "buttonViewParameters";
            this.buttonViewParameters.Size = new Size(23, 22);
            this.buttonViewParameters.Text = "View parameters";
            this.buttonViewParameters.Click += new System.EventHandler(this.ButtonViewParameters_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            this.toolStripSeparator1.Visible = false;
            // 
            // viewsLabel
            // 
            this.viewsLabel.Name = "viewsLabel";
            this.viewsLabel.Size = new Size(87, 22);
            this.viewsLabel.Text = "Available views";
            this.viewsLabel.Visible = false;
            // 
            // comboBoxViews
            // 
            this.comboBoxViews.Name = "comboBoxViews";
            this.comboBoxViews.Size = new Size(121, 25);
            this.comboBoxViews.Visible = false;
            this.comboBoxViews.SelectedIndexChanged += new System.EventHandler(this.ComboBoxViews_SelectedIndexChanged);
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(100, 22);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            // 
            // labelTemplateIncompatible
            // 
            this.labelTemplateIncompatible.AutoEllipsis = true;
            this.labelTemplateIncompatible.Dock = DockStyle.Top;
            this.labelTemplateIncompatible.Location = new Point(5, 142);
            this.labelTemplateIncompatible.Name = "labelTemplateIncompatible";
            this.labelTemplateIncompatible.Size = new Size(465, 34);
            this.labelTemplateIncompatible.TabIndex = 6;
            this.labelTemplateIncompatible.Text = "This template is not compabilible with the selected data source. Choose a different template to proceed.";
            this.labelTemplateIncompatible.Visible = false;
            // 
            // TemplateSettingsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.templateTreeView);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labelTemplateIncompatible);
            this.Controls.Add(this.checkBoxGeoChemistry);
            this.Controls.Add(this.panelNewDatabase);
            this.Controls.Add(this.panelExistingDatabase);
            this.Controls.Add(this.linkLabelTemplates);
            this.Name = "TemplateSettingsView";
            this.Padding = new Padding(5);
            this.Size = new Size(475, 382);
            this.panelExistingDatabase.ResumeLayout(false);
            this.panelExistingDatabase.PerformLayout();
            this.panelNewDatabase.ResumeLayout(false);
            this.panelNewDatabase.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
