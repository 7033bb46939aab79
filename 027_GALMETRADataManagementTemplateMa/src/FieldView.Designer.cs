namespace GALMETRA.DataManagement.TemplateManager
{
    partial class FieldView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldView));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxShowAllDataTypes = new System.Windows.Forms.CheckBox();
            this.checkBoxExposed = new System.Windows.Forms.CheckBox();
            this.checkBoxRequired = new System.Windows.Forms.CheckBox();
            this.buttonOpenListEditor = new System.Windows.Forms.Button();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelListName = new System.Windows.Forms.Label();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.labelExposed = new System.Windows.Forms.Label();
            this.labelRequired = new System.Windows.Forms.Label();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.comboBoxListStyles = new System.Windows.Forms.ComboBox();
            this.labelTableAliase = new System.Windows.Forms.Label();
            this.textBoxAlias = new System.Windows.Forms.TextBox();
            this.labelListStyle = new System.Windows.Forms.Label();
            this.labelFieldName = new System.Windows.Forms.Label();
            this.textBoxFieldName = new System.Windows.Forms.TextBox();
            this.labelUnitCategory = new System.Windows.Forms.Label();
            this.labelUnit = new System.Windows.Forms.Label();
            this.comboBoxUnitCategories = new System.Windows.Forms.ComboBox();
            this.labelDefaultValue = new System.Windows.Forms.Label();
            this.textBoxDefaultValue = new System.Windows.Forms.TextBox();
            this.labelFormat = new System.Windows.Forms.Label();
            this.checkBoxIdentityField = new System.Windows.Forms.CheckBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.checkBoxNullable = new System.Windows.Forms.CheckBox();
            this.labelListType = new System.Windows.Forms.Label();
            this.comboBoxListTypes = new System.Windows.Forms.ComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelKey = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelDataType = new System.Windows.Forms.Label();
            this.panelDataType = new System.Windows.Forms.Panel();
            this.comboBoxDataType = new System.Windows.Forms.ComboBox();
            this.comboBoxFormat = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.checkBoxHyperlink = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panelAdvanced.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelDataType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFormat)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxShowAllDataTypes
            // 
            this.checkBoxShowAllDataTypes.AutoCheck = false;
            resources.ApplyResources(this.checkBoxShowAllDataTypes, "checkBoxShowAllDataTypes");
            this.checkBoxShowAllDataTypes.Name = "checkBoxShowAllDataTypes";
            this.toolTip1.SetToolTip(this.checkBoxShowAllDataTypes, resources.GetString("checkBoxShowAllDataTypes.ToolTip"));
            this.checkBoxShowAllDataTypes.UseVisualStyleBackColor = true;
            this.checkBoxShowAllDataTypes.Click += new System.EventHandler(this.CheckBoxShowAllDataTypes_Click);
            // 
            // checkBoxExposed
            // 
            resources.ApplyResources(this.checkBoxExposed, "checkBoxExposed");
            this.checkBoxExposed.Name = "checkBoxExposed";
            this.toolTip1.SetToolTip(this.checkBoxExposed, resources.GetString("checkBoxExposed.ToolTip"));
            this.checkBoxExposed.UseVisualStyleBackColor = true;
            this.checkBoxExposed.CheckedChanged += new System.EventHandler(this.CheckBoxExposed_CheckedChanged);
            // 
            // checkBoxRequired
            // 
            resources.ApplyResources(this.checkBoxRequired, "checkBoxRequired");
            this.checkBoxRequired.Name = "checkBoxRequired";
            this.toolTip1.SetToolTip(this.checkBoxRequired, resources.GetString("checkBoxRequired.ToolTip"));
            this.checkBoxRequired.UseVisualStyleBackColor = true;
            this.checkBoxRequired.CheckedChanged += new System.EventHandler(this.CheckBoxRequired_CheckedChanged);
            // 
            // buttonOpenListEditor
            // 
            resources.ApplyResources(this.buttonOpenListEditor, "buttonOpenListEditor");
            this.buttonOpenListEditor.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.drop_down_list_brown_edit_16;
            this.buttonOpenListEditor.Name = "buttonOpenListEditor";
            this.toolTip1.SetToolTip(this.buttonOpenListEditor, resources.GetString("buttonOpenListEditor.ToolTip"));
            this.buttonOpenListEditor.UseVisualStyleBackColor = true;
            this.buttonOpenListEditor.Click += new System.EventHandler(this.ButtonOpenListEditor_Click);
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.CanOverflow = false;
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelListName, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.panelAdvanced, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxUnits, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxListStyles, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.labelTableAliase, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAlias, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelListStyle, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.labelFieldName, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFieldName, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelUnitCategory, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelUnit, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxUnitCategories, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelDefaultValue, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDefaultValue, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelFormat, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxIdentityField, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.buttonOpenListEditor, 3, 10);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxNullable, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.labelListType, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxListTypes, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.statusStrip1, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.labelDataType, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelDataType, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFormat, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxHyperlink, 2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelListName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelListName, 2);
            resources.ApplyResources(this.labelListName, "labelListName");
            this.labelListName.Name = "labelListName";
            // 
            // panelAdvanced
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panelAdvanced, 6);
            this.panelAdvanced.Controls.Add(this.labelExposed);
            this.panelAdvanced.Controls.Add(this.labelRequired);
            this.panelAdvanced.Controls.Add(this.checkBoxExposed);
            this.panelAdvanced.Controls.Add(this.checkBoxRequired);
            resources.ApplyResources(this.panelAdvanced, "panelAdvanced");
            this.panelAdvanced.Name = "panelAdvanced";
            // 
            // labelExposed
            // 
            resources.ApplyResources(this.labelExposed, "labelExposed");
            this.labelExposed.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelExposed.Name = "labelExposed";
            // 
            // labelRequired
            // 
            resources.ApplyResources(this.labelRequired, "labelRequired");
            this.labelRequired.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelRequired.Name = "labelRequired";
            // 
            // comboBoxUnits
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxUnits, 2);
            resources.ApplyResources(this.comboBoxUnits, "comboBoxUnits");
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.FormattingEnabled = true;
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnits_SelectedIndexChanged);
            // 
            // comboBoxListStyles
            // 
            resources.ApplyResources(this.comboBoxListStyles, "comboBoxListStyles");
            this.comboBoxListStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxListStyles.FormattingEnabled = true;
            this.comboBoxListStyles.Items.AddRange(new object[] {
            resources.GetString("comboBoxListStyles.Items"),
            resources.GetString("comboBoxListStyles.Items1"),
            resources.GetString("comboBoxListStyles.Items2")});
            this.comboBoxListStyles.Name = "comboBoxListStyles";
            this.comboBoxListStyles.SelectedIndexChanged += new System.EventHandler(this.ComboBoxListStyles_SelectedIndexChanged);
            // 
            // labelTableAliase
            // 
            resources.ApplyResources(this.labelTableAliase, "labelTableAliase");
            this.labelTableAliase.Name = "labelTableAliase";
            // 
            // textBoxAlias
            // 
            resources.ApplyResources(this.textBoxAlias, "textBoxAlias");
            this.textBoxAlias.Name = "textBoxAlias";
            this.textBoxAlias.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxAlias_Validating);
            this.textBoxAlias.Validated += new System.EventHandler(this.TextBoxAlias_Validated);
            // 
            // labelListStyle
            // 
            resources.ApplyResources(this.labelListStyle, "labelListStyle");
            this.labelListStyle.Name = "labelListStyle";
            // 
            // labelFieldName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelFieldName, 2);
            resources.ApplyResources(this.labelFieldName, "labelFieldName");
            this.labelFieldName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelFieldName.Name = "labelFieldName";
            // 
            // textBoxFieldName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxFieldName, 2);
            resources.ApplyResources(this.textBoxFieldName, "textBoxFieldName");
            this.textBoxFieldName.Name = "textBoxFieldName";
            this.textBoxFieldName.ReadOnly = true;
            this.textBoxFieldName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFieldName_KeyPress);
            this.textBoxFieldName.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxFieldName_Validating);
            this.textBoxFieldName.Validated += new System.EventHandler(this.TextBoxFieldName_Validated);
            // 
            // labelUnitCategory
            // 
            resources.ApplyResources(this.labelUnitCategory, "labelUnitCategory");
            this.labelUnitCategory.Name = "labelUnitCategory";
            // 
            // labelUnit
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelUnit, 2);
            resources.ApplyResources(this.labelUnit, "labelUnit");
            this.labelUnit.Name = "labelUnit";
            // 
            // comboBoxUnitCategories
            // 
            resources.ApplyResources(this.comboBoxUnitCategories, "comboBoxUnitCategories");
            this.comboBoxUnitCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnitCategories.FormattingEnabled = true;
            this.comboBoxUnitCategories.Name = "comboBoxUnitCategories";
            this.comboBoxUnitCategories.SelectedIndexChanged += new System.EventHandler(this.ComboBoxUnitCategories_SelectedIndexChanged);
            // 
            // labelDefaultValue
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelDefaultValue, 2);
            resources.ApplyResources(this.labelDefaultValue, "labelDefaultValue");
            this.labelDefaultValue.Name = "labelDefaultValue";
            // 
            // textBoxDefaultValue
            // 
            resources.ApplyResources(this.textBoxDefaultValue, "textBoxDefaultValue");
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxDefaultValue, 2);
            this.textBoxDefaultValue.Name = "textBoxDefaultValue";
            this.textBoxDefaultValue.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxDefaultValue_Validating);
            this.textBoxDefaultValue.Validated += new System.EventHandler(this.TextBoxDefaultValue_Validated);
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // checkBoxIdentityField
            // 
            resources.ApplyResources(this.checkBoxIdentityField, "checkBoxIdentityField");
            this.checkBoxIdentityField.Name = "checkBoxIdentityField";
            this.checkBoxIdentityField.UseVisualStyleBackColor = true;
            this.checkBoxIdentityField.CheckedChanged += new System.EventHandler(this.CheckBoxIdentityField_CheckedChanged);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxDescription, 4);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Validated += new System.EventHandler(this.TextBoxDescription_Validated);
            // 
            // checkBoxNullable
            // 
            resources.ApplyResources(this.checkBoxNullable, "checkBoxNullable");
            this.checkBoxNullable.Name = "checkBoxNullable";
            this.checkBoxNullable.UseVisualStyleBackColor = true;
            this.checkBoxNullable.CheckedChanged += new System.EventHandler(this.CheckBoxNullable_CheckedChanged);
            // 
            // labelListType
            // 
            resources.ApplyResources(this.labelListType, "labelListType");
            this.labelListType.Name = "labelListType";
            // 
            // comboBoxListTypes
            // 
            resources.ApplyResources(this.comboBoxListTypes, "comboBoxListTypes");
            this.comboBoxListTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxListTypes.FormattingEnabled = true;
            this.comboBoxListTypes.Name = "comboBoxListTypes";
            this.comboBoxListTypes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxListTypes_SelectedIndexChanged);
            // 
            // statusStrip1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.statusStrip1, 5);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelKey,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // toolStripStatusLabelKey
            // 
            this.toolStripStatusLabelKey.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.information_16;
            this.toolStripStatusLabelKey.Name = "toolStripStatusLabelKey";
            resources.ApplyResources(this.toolStripStatusLabelKey, "toolStripStatusLabelKey");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripStatusLabel.Image = global::GALMETRA.DataManagement.TemplateManager.Properties.Resources.sign_warning_16;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // labelDataType
            // 
            resources.ApplyResources(this.labelDataType, "labelDataType");
            this.labelDataType.Name = "labelDataType";
            // 
            // panelDataType
            // 
            this.panelDataType.Controls.Add(this.checkBoxShowAllDataTypes);
            this.panelDataType.Controls.Add(this.comboBoxDataType);
            resources.ApplyResources(this.panelDataType, "panelDataType");
            this.panelDataType.Name = "panelDataType";
            // 
            // comboBoxDataType
            // 
            resources.ApplyResources(this.comboBoxDataType, "comboBoxDataType");
            this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataType.FormattingEnabled = true;
            this.comboBoxDataType.Name = "comboBoxDataType";
            this.comboBoxDataType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDataType_SelectedIndexChanged);
            this.comboBoxDataType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxDataType_KeyPress);
            // 
            // comboBoxFormat
            // 
            resources.ApplyResources(this.comboBoxFormat, "comboBoxFormat");
            this.comboBoxFormat.Name = "comboBoxFormat";
            this.comboBoxFormat.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ComboBoxFormat_InitializeLayout);
            this.comboBoxFormat.Validated += new System.EventHandler(this.ComboBoxFormat_Validated);
            // 
            // checkBoxHyperlink
            // 
            resources.ApplyResources(this.checkBoxHyperlink, "checkBoxHyperlink");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxHyperlink, 2);
            this.checkBoxHyperlink.Name = "checkBoxHyperlink";
            this.checkBoxHyperlink.UseVisualStyleBackColor = true;
            this.checkBoxHyperlink.CheckedChanged += new System.EventHandler(this.CheckBoxHyperLink_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FieldView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Name = "FieldView";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelAdvanced.ResumeLayout(false);
            this.panelAdvanced.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelDataType.ResumeLayout(false);
            this.panelDataType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFormat)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox comboBoxListStyles;
        private System.Windows.Forms.Button buttonOpenListEditor;
        private System.Windows.Forms.Label labelTableAliase;
        private System.Windows.Forms.TextBox textBoxAlias;
        private System.Windows.Forms.Label labelListStyle;
        private System.Windows.Forms.Label labelDefaultValue;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.ComboBox comboBoxDataType;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.TextBox textBoxDefaultValue;
        private System.Windows.Forms.Label labelFormat;
        private System.Windows.Forms.Label labelFieldName;
        private System.Windows.Forms.TextBox textBoxFieldName;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelUnitCategory;
        private System.Windows.Forms.ComboBox comboBoxUnitCategories;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.CheckBox checkBoxIdentityField;
        private System.Windows.Forms.CheckBox checkBoxNullable;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label labelListType;
        private System.Windows.Forms.ComboBox comboBoxListTypes;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelKey;
        private System.Windows.Forms.Panel panelAdvanced;
        private System.Windows.Forms.Label labelExposed;
        private System.Windows.Forms.Label labelRequired;
        private System.Windows.Forms.CheckBox checkBoxExposed;
        private System.Windows.Forms.CheckBox checkBoxRequired;
        private System.Windows.Forms.Panel panelDataType;
        private System.Windows.Forms.CheckBox checkBoxShowAllDataTypes;
        private Infragistics.Win.UltraWinGrid.UltraCombo comboBoxFormat;
        private System.Windows.Forms.CheckBox checkBoxHyperlink;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Label labelListName;
    }
}
