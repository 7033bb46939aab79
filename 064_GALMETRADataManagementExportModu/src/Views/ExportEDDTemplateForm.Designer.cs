namespace GALMETRA.DataManagement.ExportModule.Views
{
    partial class ExportEDDTemplateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportEDDTemplateForm));
            this.listBoxAliases = new System.Windows.Forms.ListBox();
            this.treeViewTemplate = new System.Windows.Forms.TreeView();
            this.labelTemplateFormat = new System.Windows.Forms.Label();
            this.labelViewNames = new System.Windows.Forms.Label();
            this.toolStripEDD = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNewTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonOpenTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveTemplateAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEmail = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMobilePublish = new System.Windows.Forms.ToolStripButton();
            this.versionUpDown = new System.Windows.Forms.NumericUpDown();
            this.labelTemplateVersion = new System.Windows.Forms.Label();
            this.labelSubmissionURL = new System.Windows.Forms.Label();
            this.textBoxSubmissionURL = new System.Windows.Forms.TextBox();
            this.openTemplateDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonAddToTemplate = new System.Windows.Forms.Button();
            this.labelTableColumn = new System.Windows.Forms.Label();
            this.textBoxTableName = new System.Windows.Forms.TextBox();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.saveTemplateDialog = new System.Windows.Forms.SaveFileDialog();
            this.buttonEditAlias = new System.Windows.Forms.Button();
            this.tabControlConditions = new System.Windows.Forms.TabControl();
            this.tabPageBasic = new System.Windows.Forms.TabPage();
            this.buttonSelectParameters = new System.Windows.Forms.Button();
            this.checkBoxNumeric = new System.Windows.Forms.CheckBox();
            this.checkBoxList = new System.Windows.Forms.CheckBox();
            this.checkBoxUnique = new System.Windows.Forms.CheckBox();
            this.checkBoxRequired = new System.Windows.Forms.CheckBox();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.textBoxCustomCondition = new System.Windows.Forms.TextBox();
            this.checkBoxCustomCondition = new System.Windows.Forms.CheckBox();
            this.rangePanel = new System.Windows.Forms.Panel();
            this.labelAnd = new System.Windows.Forms.Label();
            this.comboBoxRange = new System.Windows.Forms.ComboBox();
            this.textBoxRangeEnd = new System.Windows.Forms.TextBox();
            this.textBoxRangeStart = new System.Windows.Forms.TextBox();
            this.checkBoxRange = new System.Windows.Forms.CheckBox();
            this.labelConditions = new System.Windows.Forms.Label();
            this.buttonRemoveFromTemplate = new System.Windows.Forms.Button();
            this.textBoxUnit = new System.Windows.Forms.TextBox();
            this.labelDataType = new System.Windows.Forms.Label();
            this.textBoxDataType = new System.Windows.Forms.TextBox();
            this.labelUnit = new System.Windows.Forms.Label();
            this.treeViewCategories = new GALMETRA.DataManagement.Data.Design.TemplateTreeView();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelBotton = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStripEDD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.versionUpDown)).BeginInit();
            this.tabControlConditions.SuspendLayout();
            this.tabPageBasic.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.rangePanel.SuspendLayout();
            this.panelBotton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxAliases
            // 
            resources.ApplyResources(this.listBoxAliases, "listBoxAliases");
            this.listBoxAliases.FormattingEnabled = true;
            this.listBoxAliases.Name = "listBoxAliases";
            this.listBoxAliases.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBoxAliases_MouseDoubleClick);
            // 
            // treeViewTemplate
            // 
            resources.ApplyResources(this.treeViewTemplate, "treeViewTemplate");
            this.treeViewTemplate.Name = "treeViewTemplate";
            this.treeViewTemplate.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewTemplate_AfterSelect);
            this.treeViewTemplate.Enter += new System.EventHandler(this.UpdateControls);
            this.treeViewTemplate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreeViewTemplate_KeyDown);
            // 
            // labelTemplateFormat
            // 
            resources.ApplyResources(this.labelTemplateFormat, "labelTemplateFormat");
            this.labelTemplateFormat.Name = "labelTemplateFormat";
            // 
            // labelViewNames
            // 
            resources.ApplyResources(this.labelViewNames, "labelViewNames");
            this.labelViewNames.Name = "labelViewNames";
            // 
            // toolStripEDD
            // 
            this.toolStripEDD.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEDD.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewTemplate,
            this.toolStripButtonOpenTemplate,
            this.toolStripButtonSaveTemplate,
            this.toolStripButtonSaveTemplateAs,
            this.toolStripButtonEmail,
            this.toolStripButtonMobilePublish});
            resources.ApplyResources(this.toolStripEDD, "toolStripEDD");
            this.toolStripEDD.Name = "toolStripEDD";
            // 
            // toolStripButtonNewTemplate
            // 
            this.toolStripButtonNewTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewTemplate.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.document_new_16;
            resources.ApplyResources(this.toolStripButtonNewTemplate, "toolStripButtonNewTemplate");
            this.toolStripButtonNewTemplate.Name = "toolStripButtonNewTemplate";
            this.toolStripButtonNewTemplate.Click += new System.EventHandler(this.ToolStripButtonNewTemplate_Click);
            // 
            // toolStripButtonOpenTemplate
            // 
            this.toolStripButtonOpenTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpenTemplate.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.folder_out_16;
            resources.ApplyResources(this.toolStripButtonOpenTemplate, "toolStripButtonOpenTemplate");
            this.toolStripButtonOpenTemplate.Name = "toolStripButtonOpenTemplate";
            this.toolStripButtonOpenTemplate.Click += new System.EventHandler(this.ToolStripButtonOpenTemplate_Click);
            // 
            // toolStripButtonSaveTemplate
            // 
            this.toolStripButtonSaveTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveTemplate.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.toolStripButtonSaveTemplate, "toolStripButtonSaveTemplate");
            this.toolStripButtonSaveTemplate.Name = "toolStripButtonSaveTemplate";
            this.toolStripButtonSaveTemplate.Click += new System.EventHandler(this.ToolStripButtonSaveTemplate_Click);
            // 
            // toolStripButtonSaveTemplateAs
            // 
            this.toolStripButtonSaveTemplateAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveTemplateAs.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.floppy_disks_16;
            resources.ApplyResources(this.toolStripButtonSaveTemplateAs, "toolStripButtonSaveTemplateAs");
            this.toolStripButtonSaveTemplateAs.Name = "toolStripButtonSaveTemplateAs";
            this.toolStripButtonSaveTemplateAs.Click += new System.EventHandler(this.ToolStripButtonSaveTemplateAs_Click);
            // 
            // toolStripButtonEmail
            // 
            this.toolStripButtonEmail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEmail.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.symbol_at_16;
            resources.ApplyResources(this.toolStripButtonEmail, "toolStripButtonEmail");
            this.toolStripButtonEmail.Name = "toolStripButtonEmail";
            this.toolStripButtonEmail.Click += new System.EventHandler(this.ToolStripButtonEmail_Click);
            // 
            // toolStripButtonMobilePublish
            // 
            this.toolStripButtonMobilePublish.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMobilePublish.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.mobile_phone3_16;
            resources.ApplyResources(this.toolStripButtonMobilePublish, "toolStripButtonMobilePublish");
            this.toolStripButtonMobilePublish.Name = "toolStripButtonMobilePublish";
            this.toolStripButtonMobilePublish.Click += new System.EventHandler(this.ToolStripButtonMobilePublish_Click);
            // 
            // versionUpDown
            // 
            resources.ApplyResources(this.versionUpDown, "versionUpDown");
            this.versionUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.versionUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.versionUpDown.Name = "versionUpDown";
            this.versionUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.versionUpDown.ValueChanged += new System.EventHandler(this.VersionUpDown_ValueChanged);
            // 
            // labelTemplateVersion
            // 
            resources.ApplyResources(this.labelTemplateVersion, "labelTemplateVersion");
            this.labelTemplateVersion.Name = "labelTemplateVersion";
            // 
            // labelSubmissionURL
            // 
            resources.ApplyResources(this.labelSubmissionURL, "labelSubmissionURL");
            this.labelSubmissionURL.Name = "labelSubmissionURL";
            // 
            // textBoxSubmissionURL
            // 
            resources.ApplyResources(this.textBoxSubmissionURL, "textBoxSubmissionURL");
            this.textBoxSubmissionURL.Name = "textBoxSubmissionURL";
            this.textBoxSubmissionURL.TextChanged += new System.EventHandler(this.TextBoxSubmissionURL_TextChanged);
            // 
            // openTemplateDialog
            // 
            resources.ApplyResources(this.openTemplateDialog, "openTemplateDialog");
            // 
            // buttonAddToTemplate
            // 
            this.buttonAddToTemplate.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.navigate_right_16;
            resources.ApplyResources(this.buttonAddToTemplate, "buttonAddToTemplate");
            this.buttonAddToTemplate.Name = "buttonAddToTemplate";
            this.toolTip.SetToolTip(this.buttonAddToTemplate, resources.GetString("buttonAddToTemplate.ToolTip"));
            this.buttonAddToTemplate.UseVisualStyleBackColor = true;
            this.buttonAddToTemplate.Click += new System.EventHandler(this.ButtonAddToTemplate_Click);
            // 
            // labelTableColumn
            // 
            resources.ApplyResources(this.labelTableColumn, "labelTableColumn");
            this.labelTableColumn.Name = "labelTableColumn";
            // 
            // textBoxTableName
            // 
            resources.ApplyResources(this.textBoxTableName, "textBoxTableName");
            this.textBoxTableName.Name = "textBoxTableName";
            this.textBoxTableName.ReadOnly = true;
            this.textBoxTableName.TabStop = false;
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.navigate_up_16;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.toolTip.SetToolTip(this.buttonMoveUp, resources.GetString("buttonMoveUp.ToolTip"));
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.navigate_down_16;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.toolTip.SetToolTip(this.buttonMoveDown, resources.GetString("buttonMoveDown.ToolTip"));
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
            // 
            // saveTemplateDialog
            // 
            this.saveTemplateDialog.DefaultExt = "tmpl";
            this.saveTemplateDialog.FileName = "EDDTemplate";
            resources.ApplyResources(this.saveTemplateDialog, "saveTemplateDialog");
            // 
            // buttonEditAlias
            // 
            resources.ApplyResources(this.buttonEditAlias, "buttonEditAlias");
            this.buttonEditAlias.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.document_edit_16;
            this.buttonEditAlias.Name = "buttonEditAlias";
            this.toolTip.SetToolTip(this.buttonEditAlias, resources.GetString("buttonEditAlias.ToolTip"));
            this.buttonEditAlias.UseVisualStyleBackColor = true;
            this.buttonEditAlias.Click += new System.EventHandler(this.ButtonEditAlias_Click);
            // 
            // tabControlConditions
            // 
            resources.ApplyResources(this.tabControlConditions, "tabControlConditions");
            this.tabControlConditions.Controls.Add(this.tabPageBasic);
            this.tabControlConditions.Controls.Add(this.tabPageAdvanced);
            this.tabControlConditions.Name = "tabControlConditions";
            this.tabControlConditions.SelectedIndex = 0;
            // 
            // tabPageBasic
            // 
            this.tabPageBasic.Controls.Add(this.buttonSelectParameters);
            this.tabPageBasic.Controls.Add(this.checkBoxNumeric);
            this.tabPageBasic.Controls.Add(this.checkBoxList);
            this.tabPageBasic.Controls.Add(this.checkBoxUnique);
            this.tabPageBasic.Controls.Add(this.checkBoxRequired);
            resources.ApplyResources(this.tabPageBasic, "tabPageBasic");
            this.tabPageBasic.Name = "tabPageBasic";
            this.tabPageBasic.UseVisualStyleBackColor = true;
            // 
            // buttonSelectParameters
            // 
            resources.ApplyResources(this.buttonSelectParameters, "buttonSelectParameters");
            this.buttonSelectParameters.Name = "buttonSelectParameters";
            this.buttonSelectParameters.UseVisualStyleBackColor = true;
            this.buttonSelectParameters.Click += new System.EventHandler(this.ButtonSelectParameters_Click);
            // 
            // checkBoxNumeric
            // 
            resources.ApplyResources(this.checkBoxNumeric, "checkBoxNumeric");
            this.checkBoxNumeric.Name = "checkBoxNumeric";
            this.checkBoxNumeric.UseVisualStyleBackColor = true;
            this.checkBoxNumeric.Click += new System.EventHandler(this.CheckBoxNumeric_Click);
            // 
            // checkBoxList
            // 
            resources.ApplyResources(this.checkBoxList, "checkBoxList");
            this.checkBoxList.Name = "checkBoxList";
            this.checkBoxList.UseVisualStyleBackColor = true;
            this.checkBoxList.Click += new System.EventHandler(this.CheckBoxList_Click);
            // 
            // checkBoxUnique
            // 
            resources.ApplyResources(this.checkBoxUnique, "checkBoxUnique");
            this.checkBoxUnique.Name = "checkBoxUnique";
            this.checkBoxUnique.UseVisualStyleBackColor = true;
            this.checkBoxUnique.Click += new System.EventHandler(this.CheckBoxUnique_Click);
            // 
            // checkBoxRequired
            // 
            resources.ApplyResources(this.checkBoxRequired, "checkBoxRequired");
            this.checkBoxRequired.Name = "checkBoxRequired";
            this.checkBoxRequired.UseVisualStyleBackColor = true;
            this.checkBoxRequired.Click += new System.EventHandler(this.CheckBoxRequired_Click);
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.textBoxCustomCondition);
            this.tabPageAdvanced.Controls.Add(this.checkBoxCustomCondition);
            this.tabPageAdvanced.Controls.Add(this.rangePanel);
            resources.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // textBoxCustomCondition
            // 
            resources.ApplyResources(this.textBoxCustomCondition, "textBoxCustomCondition");
            this.textBoxCustomCondition.Name = "textBoxCustomCondition";
            this.textBoxCustomCondition.TextChanged += new System.EventHandler(this.TextBoxCustomCondition_TextChanged);
            // 
            // checkBoxCustomCondition
            // 
            resources.ApplyResources(this.checkBoxCustomCondition, "checkBoxCustomCondition");
            this.checkBoxCustomCondition.Name = "checkBoxCustomCondition";
            this.checkBoxCustomCondition.UseVisualStyleBackColor = true;
            this.checkBoxCustomCondition.Click += new System.EventHandler(this.CheckBoxCustom_Click);
            // 
            // rangePanel
            // 
            this.rangePanel.Controls.Add(this.labelAnd);
            this.rangePanel.Controls.Add(this.comboBoxRange);
            this.rangePanel.Controls.Add(this.textBoxRangeEnd);
            this.rangePanel.Controls.Add(this.textBoxRangeStart);
            this.rangePanel.Controls.Add(this.checkBoxRange);
            resources.ApplyResources(this.rangePanel, "rangePanel");
            this.rangePanel.Name = "rangePanel";
            // 
            // labelAnd
            // 
            resources.ApplyResources(this.labelAnd, "labelAnd");
            this.labelAnd.Name = "labelAnd";
            // 
            // comboBoxRange
            // 
            this.comboBoxRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRange.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxRange, "comboBoxRange");
            this.comboBoxRange.Name = "comboBoxRange";
            this.comboBoxRange.SelectedIndexChanged += new System.EventHandler(this.ComboBoxRange_SelectedIndexChanged);
            // 
            // textBoxRangeEnd
            // 
            resources.ApplyResources(this.textBoxRangeEnd, "textBoxRangeEnd");
            this.textBoxRangeEnd.Name = "textBoxRangeEnd";
            this.textBoxRangeEnd.TextChanged += new System.EventHandler(this.TextBoxRangeEnd_TextChanged);
            this.textBoxRangeEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxRange_KeyDown);
            // 
            // textBoxRangeStart
            // 
            resources.ApplyResources(this.textBoxRangeStart, "textBoxRangeStart");
            this.textBoxRangeStart.Name = "textBoxRangeStart";
            this.textBoxRangeStart.TextChanged += new System.EventHandler(this.TextBoxRangeStart_TextChanged);
            this.textBoxRangeStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxRange_KeyDown);
            // 
            // checkBoxRange
            // 
            resources.ApplyResources(this.checkBoxRange, "checkBoxRange");
            this.checkBoxRange.Name = "checkBoxRange";
            this.checkBoxRange.UseVisualStyleBackColor = true;
            this.checkBoxRange.Click += new System.EventHandler(this.CheckBoxRange_Click);
            // 
            // labelConditions
            // 
            resources.ApplyResources(this.labelConditions, "labelConditions");
            this.labelConditions.Name = "labelConditions";
            // 
            // buttonRemoveFromTemplate
            // 
            this.buttonRemoveFromTemplate.Image = global::GALMETRA.DataManagement.ExportModule.Properties.Resources.navigate_left_16;
            resources.ApplyResources(this.buttonRemoveFromTemplate, "buttonRemoveFromTemplate");
            this.buttonRemoveFromTemplate.Name = "buttonRemoveFromTemplate";
            this.toolTip.SetToolTip(this.buttonRemoveFromTemplate, resources.GetString("buttonRemoveFromTemplate.ToolTip"));
            this.buttonRemoveFromTemplate.UseVisualStyleBackColor = true;
            this.buttonRemoveFromTemplate.Click += new System.EventHandler(this.ButtonRemoveFromTemplate_Click);
            // 
            // textBoxUnit
            // 
            resources.ApplyResources(this.textBoxUnit, "textBoxUnit");
            this.textBoxUnit.Name = "textBoxUnit";
            this.textBoxUnit.ReadOnly = true;
            this.textBoxUnit.TabStop = false;
            // 
            // labelDataType
            // 
            resources.ApplyResources(this.labelDataType, "labelDataType");
            this.labelDataType.Name = "labelDataType";
            // 
            // textBoxDataType
            // 
            resources.ApplyResources(this.textBoxDataType, "textBoxDataType");
            this.textBoxDataType.Name = "textBoxDataType";
            this.textBoxDataType.ReadOnly = true;
            this.textBoxDataType.TabStop = false;
            // 
            // labelUnit
            // 
            resources.ApplyResources(this.labelUnit, "labelUnit");
            this.labelUnit.Name = "labelUnit";
            // 
            // treeViewCategories
            // 
            this.treeViewCategories.AllowDragAndDrop = false;
            this.treeViewCategories.CheckBoxStyle = GALMETRA.DataManagement.Data.Design.TemplateTreeView.CheckStyle.None;
            resources.ApplyResources(this.treeViewCategories, "treeViewCategories");
            this.treeViewCategories.DynamicSearch = false;
            this.treeViewCategories.InitialCheckBoxState = GALMETRA.DataManagement.Data.Design.TemplateTreeView.InitialCheckState.NotChecked;
            this.treeViewCategories.Name = "treeViewCategories";
            this.treeViewCategories.ShowInvisibleNodes = false;
            this.treeViewCategories.ShowUnexposedNodes = false;
            this.treeViewCategories.Template = null;
            this.treeViewCategories.TemplateDisplayLevel = GALMETRA.DataManagement.Data.Design.DisplayLevel.Field;
            this.treeViewCategories.CategorySelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.CategorySelectedEventHandler(this.TreeViewCategories_CategorySelected);
            this.treeViewCategories.TableSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.TableSelectedEventHandler(this.TreeViewCategories_TableSelected);
            this.treeViewCategories.FieldSelected += new GALMETRA.DataManagement.Data.Design.TemplateTreeView.FieldSelectedEventHandler(this.TreeViewCategories_FieldSelected);
            this.treeViewCategories.DoubleClick += new System.EventHandler(this.TreeViewCategories_DoubleClick);
            this.treeViewCategories.Enter += new System.EventHandler(this.UpdateControls);
            this.treeViewCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PressEnterToAddToTemplate_KeyDown);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // panelBotton
            // 
            this.panelBotton.Controls.Add(this.buttonHelp);
            this.panelBotton.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panelBotton, "panelBotton");
            this.panelBotton.Name = "panelBotton";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewCategories);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textBoxUnit);
            this.splitContainer1.Panel2.Controls.Add(this.labelConditions);
            this.splitContainer1.Panel2.Controls.Add(this.textBoxDataType);
            this.splitContainer1.Panel2.Controls.Add(this.labelDataType);
            this.splitContainer1.Panel2.Controls.Add(this.labelUnit);
            this.splitContainer1.Panel2.Controls.Add(this.tabControlConditions);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.panelLeft);
            this.splitContainer1.Panel2.Controls.Add(this.buttonEditAlias);
            this.splitContainer1.Panel2.Controls.Add(this.treeViewTemplate);
            this.splitContainer1.Panel2.Controls.Add(this.labelViewNames);
            this.splitContainer1.Panel2.Controls.Add(this.listBoxAliases);
            this.splitContainer1.Panel2.Controls.Add(this.textBoxTableName);
            this.splitContainer1.Panel2.Controls.Add(this.labelTableColumn);
            this.splitContainer1.Panel2.Controls.Add(this.versionUpDown);
            this.splitContainer1.Panel2.Controls.Add(this.labelTemplateVersion);
            this.splitContainer1.Panel2.Controls.Add(this.labelSubmissionURL);
            this.splitContainer1.Panel2.Controls.Add(this.textBoxSubmissionURL);
            this.splitContainer1.Panel2.Controls.Add(this.labelTemplateFormat);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonMoveDown);
            this.panel1.Controls.Add(this.buttonMoveUp);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.buttonRemoveFromTemplate);
            this.panelLeft.Controls.Add(this.buttonAddToTemplate);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // ExportEDDTemplateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.toolStripEDD);
            this.Name = "ExportEDDTemplateForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportEDDTemplateForm_FormClosing);
            this.Load += new System.EventHandler(this.ExportEDDTemplateForm_Load);
            this.toolStripEDD.ResumeLayout(false);
            this.toolStripEDD.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.versionUpDown)).EndInit();
            this.tabControlConditions.ResumeLayout(false);
            this.tabPageBasic.ResumeLayout(false);
            this.tabPageBasic.PerformLayout();
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.rangePanel.ResumeLayout(false);
            this.rangePanel.PerformLayout();
            this.panelBotton.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox listBoxAliases;
        private System.Windows.Forms.TreeView treeViewTemplate;
        private System.Windows.Forms.Label labelTemplateFormat;
        private System.Windows.Forms.Label labelViewNames;
        private System.Windows.Forms.ToolStrip toolStripEDD;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewTemplate;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpenTemplate;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveTemplate;
        private System.Windows.Forms.NumericUpDown versionUpDown;
        private System.Windows.Forms.Label labelTemplateVersion;
        private System.Windows.Forms.Label labelSubmissionURL;
        private System.Windows.Forms.TextBox textBoxSubmissionURL;
        private System.Windows.Forms.OpenFileDialog openTemplateDialog;
        private System.Windows.Forms.Button buttonAddToTemplate;
        private System.Windows.Forms.Label labelTableColumn;
        private System.Windows.Forms.TextBox textBoxTableName;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.SaveFileDialog saveTemplateDialog;
        private System.Windows.Forms.Button buttonEditAlias;
        private System.Windows.Forms.TabControl tabControlConditions;
        private System.Windows.Forms.TabPage tabPageBasic;
        private System.Windows.Forms.CheckBox checkBoxList;
        private System.Windows.Forms.CheckBox checkBoxUnique;
        private System.Windows.Forms.CheckBox checkBoxRequired;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.TextBox textBoxCustomCondition;
        private System.Windows.Forms.CheckBox checkBoxCustomCondition;
        private System.Windows.Forms.Panel rangePanel;
        private System.Windows.Forms.Label labelAnd;
        private System.Windows.Forms.ComboBox comboBoxRange;
        private System.Windows.Forms.TextBox textBoxRangeEnd;
        private System.Windows.Forms.TextBox textBoxRangeStart;
        private System.Windows.Forms.CheckBox checkBoxRange;
        private System.Windows.Forms.Label labelConditions;
        private System.Windows.Forms.Button buttonRemoveFromTemplate;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveTemplateAs;
        private System.Windows.Forms.TextBox textBoxUnit;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.TextBox textBoxDataType;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.CheckBox checkBoxNumeric;
        private System.Windows.Forms.ToolStripButton toolStripButtonEmail;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ToolStripButton toolStripButtonMobilePublish;
        private GALMETRA.DataManagement.Data.Design.TemplateTreeView treeViewCategories;
        private System.Windows.Forms.Panel panelBotton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Button buttonSelectParameters;
    }
}
