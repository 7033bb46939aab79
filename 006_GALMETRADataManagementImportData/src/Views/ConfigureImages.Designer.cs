#pragma warning disable 1591

namespace GALMETRA.DataManagement.ImportData.Views
{
    partial class ConfigureImages
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelNamingConvention = new System.Windows.Forms.Label();
            this.radioButtonByStationID = new System.Windows.Forms.RadioButton();
            this.radioButtonStationName = new System.Windows.Forms.RadioButton();
            this.labelField = new System.Windows.Forms.Label();
            this.textBoxField = new System.Windows.Forms.TextBox();
            this.buttonSelectField = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSteps = new System.Windows.Forms.Label();
            this.groupBoxScenario = new System.Windows.Forms.GroupBox();
            this.radioButtonPerImageName = new System.Windows.Forms.RadioButton();
            this.radioButtonMultiplePictureOneStation = new System.Windows.Forms.RadioButton();
            this.groupBoxConfigOnePicturePerStation = new System.Windows.Forms.GroupBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.groupBoxConfigurationMultipleImagesOneStation = new System.Windows.Forms.GroupBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelStations = new System.Windows.Forms.Label();
            this.comboBoxStations = new System.Windows.Forms.ComboBox();
            this.labelObeservation = new System.Windows.Forms.Label();
            this.buttonSelectTable = new System.Windows.Forms.Button();
            this.labelImportIntoTable = new System.Windows.Forms.Label();
            this.textBoxTable = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            this.groupBoxScenario.SuspendLayout();
            this.groupBoxConfigOnePicturePerStation.SuspendLayout();
            this.groupBoxConfigurationMultipleImagesOneStation.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNamingConvention
            // 
            this.labelNamingConvention.AutoSize = true;
            this.labelNamingConvention.Location = new System.Drawing.Point(8, 23);
            this.labelNamingConvention.Name = "labelNamingConvention";
            this.labelNamingConvention.Size = new System.Drawing.Size(116, 13);
            this.labelNamingConvention.TabIndex = 0;
            this.labelNamingConvention.Text = "File naming convention";
            // 
            // radioButtonByStationID
            // 
            this.radioButtonByStationID.AutoSize = true;
            this.radioButtonByStationID.Checked = true;
            this.radioButtonByStationID.Location = new System.Drawing.Point(8, 47);
            this.radioButtonByStationID.Name = "radioButtonByStationID";
            this.radioButtonByStationID.Size = new System.Drawing.Size(196, 17);
            this.radioButtonByStationID.TabIndex = 1;
            this.radioButtonByStationID.TabStop = true;
            this.radioButtonByStationID.Text = "Station ID (faster import) - ex.: 23.jpg";
            this.radioButtonByStationID.UseVisualStyleBackColor = true;
            // 
            // radioButtonStationName
            // 
            this.radioButtonStationName.AutoSize = true;
            this.radioButtonStationName.Location = new System.Drawing.Point(8, 70);
            this.radioButtonStationName.Name = "radioButtonStationName";
            this.radioButtonStationName.Size = new System.Drawing.Size(166, 17);
            this.radioButtonStationName.TabIndex = 2;
            this.radioButtonStationName.TabStop = true;
            this.radioButtonStationName.Text = "Station Name - ex.: GW01.jpg";
            this.radioButtonStationName.UseVisualStyleBackColor = true;
            // 
            // labelField
            // 
            this.labelField.AutoSize = true;
            this.labelField.Location = new System.Drawing.Point(8, 104);
            this.labelField.Name = "labelField";
            this.labelField.Size = new System.Drawing.Size(78, 13);
            this.labelField.TabIndex = 3;
            this.labelField.Text = "Import into field";
            // 
            // textBoxField
            // 
            this.textBoxField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxField.Location = new System.Drawing.Point(8, 120);
            this.textBoxField.Name = "textBoxField";
            this.textBoxField.ReadOnly = true;
            this.textBoxField.Size = new System.Drawing.Size(307, 20);
            this.textBoxField.TabIndex = 4;
            // 
            // buttonSelectField
            // 
            this.buttonSelectField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectField.Image = global::GALMETRA.DataManagement.ImportData.Properties.Resources.folder_document_16;
            this.buttonSelectField.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonSelectField.Location = new System.Drawing.Point(321, 117);
            this.buttonSelectField.Name = "buttonSelectField";
            this.buttonSelectField.Size = new System.Drawing.Size(25, 25);
            this.buttonSelectField.TabIndex = 14;
            this.toolTip1.SetToolTip(this.buttonSelectField, "Browse Table/Field");
            this.buttonSelectField.UseVisualStyleBackColor = true;
            this.buttonSelectField.Click += new System.EventHandler(this.ButtonSelectField_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelSteps);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(462, 45);
            this.panelTop.TabIndex = 24;
            // 
            // labelSteps
            // 
            this.labelSteps.AutoSize = true;
            this.labelSteps.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.labelSteps.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSteps.Location = new System.Drawing.Point(14, 10);
            this.labelSteps.Name = "labelSteps";
            this.labelSteps.Size = new System.Drawing.Size(84, 24);
            this.labelSteps.TabIndex = 2;
            this.labelSteps.Text = "Mapping";
            // 
            // groupBoxScenario
            // 
            this.groupBoxScenario.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxScenario.Controls.Add(this.radioButtonPerImageName);
            this.groupBoxScenario.Controls.Add(this.radioButtonMultiplePictureOneStation);
            this.groupBoxScenario.Location = new System.Drawing.Point(8, 51);
            this.groupBoxScenario.Name = "groupBoxScenario";
            this.groupBoxScenario.Size = new System.Drawing.Size(443, 77);
            this.groupBoxScenario.TabIndex = 26;
            this.groupBoxScenario.TabStop = false;
            this.groupBoxScenario.Text = "Import Scenario";
            // 
            // radioButtonPerImageName
            // 
            this.radioButtonPerImageName.AutoSize = true;
            this.radioButtonPerImageName.Checked = true;
            this.radioButtonPerImageName.Location = new System.Drawing.Point(11, 21);
            this.radioButtonPerImageName.Name = "radioButtonPerImageName";
            this.radioButtonPerImageName.Size = new System.Drawing.Size(101, 17);
            this.radioButtonPerImageName.TabIndex = 27;
            this.radioButtonPerImageName.TabStop = true;
            this.radioButtonPerImageName.Text = "Per image name";
            this.radioButtonPerImageName.UseVisualStyleBackColor = true;
            this.radioButtonPerImageName.CheckedChanged += new System.EventHandler(this.RadioButtonOnePicturePerStation_CheckedChanged);
            // 
            // radioButtonMultiplePictureOneStation
            // 
            this.radioButtonMultiplePictureOneStation.AutoSize = true;
            this.radioButtonMultiplePictureOneStation.Location = new System.Drawing.Point(11, 44);
            this.radioButtonMultiplePictureOneStation.Name = "radioButtonMultiplePictureOneStation";
            this.radioButtonMultiplePictureOneStation.Size = new System.Drawing.Size(170, 17);
            this.radioButtonMultiplePictureOneStation.TabIndex = 28;
            this.radioButtonMultiplePictureOneStation.Text = "Multiple images for one station ";
            this.radioButtonMultiplePictureOneStation.UseVisualStyleBackColor = true;
            this.radioButtonMultiplePictureOneStation.CheckedChanged += new System.EventHandler(this.RadioButtonMultiplePictureOneStation_CheckedChanged);
            // 
            // groupBoxConfigOnePicturePerStation
            // 
            this.groupBoxConfigOnePicturePerStation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.labelWarning);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.labelNamingConvention);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.radioButtonByStationID);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.buttonSelectField);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.radioButtonStationName);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.labelField);
            this.groupBoxConfigOnePicturePerStation.Controls.Add(this.textBoxField);
            this.groupBoxConfigOnePicturePerStation.Location = new System.Drawing.Point(8, 133);
            this.groupBoxConfigOnePicturePerStation.Name = "groupBoxConfigOnePicturePerStation";
            this.groupBoxConfigOnePicturePerStation.Size = new System.Drawing.Size(443, 182);
            this.groupBoxConfigOnePicturePerStation.TabIndex = 27;
            this.groupBoxConfigOnePicturePerStation.TabStop = false;
            this.groupBoxConfigOnePicturePerStation.Text = "Configuration";
            // 
            // labelWarning
            // 
            this.labelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.labelWarning.Location = new System.Drawing.Point(8, 143);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(307, 36);
            this.labelWarning.TabIndex = 16;
            // 
            // groupBoxConfigurationMultipleImagesOneStation
            // 
            this.groupBoxConfigurationMultipleImagesOneStation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.buttonRefresh);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.labelStations);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.comboBoxStations);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.labelObeservation);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.buttonSelectTable);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.labelImportIntoTable);
            this.groupBoxConfigurationMultipleImagesOneStation.Controls.Add(this.textBoxTable);
            this.groupBoxConfigurationMultipleImagesOneStation.Location = new System.Drawing.Point(8, 133);
            this.groupBoxConfigurationMultipleImagesOneStation.Name = "groupBoxConfigurationMultipleImagesOneStation";
            this.groupBoxConfigurationMultipleImagesOneStation.Size = new System.Drawing.Size(443, 182);
            this.groupBoxConfigurationMultipleImagesOneStation.TabIndex = 28;
            this.groupBoxConfigurationMultipleImagesOneStation.TabStop = false;
            this.groupBoxConfigurationMultipleImagesOneStation.Text = "Configuration";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.Image = global::GALMETRA.DataManagement.ImportData.Properties.Resources.refresh_16;
            this.buttonRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRefresh.Location = new System.Drawing.Point(321, 37);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(25, 25);
            this.buttonRefresh.TabIndex = 18;
            this.toolTip1.SetToolTip(this.buttonRefresh, "Refresh station list");
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // labelStations
            // 
            this.labelStations.AutoSize = true;
            this.labelStations.Location = new System.Drawing.Point(8, 21);
            this.labelStations.Name = "labelStations";
            this.labelStations.Size = new System.Drawing.Size(40, 13);
            this.labelStations.TabIndex = 17;
            this.labelStations.Text = "Station";
            // 
            // comboBoxStations
            // 
            this.comboBoxStations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStations.FormattingEnabled = true;
            this.comboBoxStations.Location = new System.Drawing.Point(8, 39);
            this.comboBoxStations.Name = "comboBoxStations";
            this.comboBoxStations.Size = new System.Drawing.Size(307, 21);
            this.comboBoxStations.TabIndex = 16;
            // 
            // labelObeservation
            // 
            this.labelObeservation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelObeservation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelObeservation.ForeColor = System.Drawing.Color.DarkRed;
            this.labelObeservation.Location = new System.Drawing.Point(8, 109);
            this.labelObeservation.Name = "labelObeservation";
            this.labelObeservation.Size = new System.Drawing.Size(307, 60);
            this.labelObeservation.TabIndex = 15;
            // 
            // buttonSelectTable
            // 
            this.buttonSelectTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectTable.Image = global::GALMETRA.DataManagement.ImportData.Properties.Resources.folder_document_16;
            this.buttonSelectTable.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonSelectTable.Location = new System.Drawing.Point(321, 84);
            this.buttonSelectTable.Name = "buttonSelectTable";
            this.buttonSelectTable.Size = new System.Drawing.Size(25, 25);
            this.buttonSelectTable.TabIndex = 14;
            this.toolTip1.SetToolTip(this.buttonSelectTable, "Browse Table/Field");
            this.buttonSelectTable.UseVisualStyleBackColor = true;
            this.buttonSelectTable.Click += new System.EventHandler(this.ButtonSelectField_Click);
            // 
            // labelImportIntoTable
            // 
            this.labelImportIntoTable.AutoSize = true;
            this.labelImportIntoTable.Location = new System.Drawing.Point(8, 70);
            this.labelImportIntoTable.Name = "labelImportIntoTable";
            this.labelImportIntoTable.Size = new System.Drawing.Size(113, 13);
            this.labelImportIntoTable.TabIndex = 3;
            this.labelImportIntoTable.Text = "Import into Table\\Field";
            // 
            // textBoxTable
            // 
            this.textBoxTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTable.Location = new System.Drawing.Point(8, 86);
            this.textBoxTable.Name = "textBoxTable";
            this.textBoxTable.ReadOnly = true;
            this.textBoxTable.Size = new System.Drawing.Size(307, 20);
            this.textBoxTable.TabIndex = 4;
            // 
            // ConfigureImages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxScenario);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.groupBoxConfigOnePicturePerStation);
            this.Controls.Add(this.groupBoxConfigurationMultipleImagesOneStation);
            this.Name = "ConfigureImages";
            this.Size = new System.Drawing.Size(462, 331);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupBoxScenario.ResumeLayout(false);
            this.groupBoxScenario.PerformLayout();
            this.groupBoxConfigOnePicturePerStation.ResumeLayout(false);
            this.groupBoxConfigOnePicturePerStation.PerformLayout();
            this.groupBoxConfigurationMultipleImagesOneStation.ResumeLayout(false);
            this.groupBoxConfigurationMultipleImagesOneStation.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label labelNamingConvention;
        private System.Windows.Forms.RadioButton radioButtonByStationID;
        private System.Windows.Forms.RadioButton radioButtonStationName;
        private System.Windows.Forms.Label labelField;
        private System.Windows.Forms.TextBox textBoxField;
        private System.Windows.Forms.Button buttonSelectField;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelSteps;
        private System.Windows.Forms.GroupBox groupBoxScenario;
        private System.Windows.Forms.RadioButton radioButtonPerImageName;
        private System.Windows.Forms.RadioButton radioButtonMultiplePictureOneStation;
        private System.Windows.Forms.GroupBox groupBoxConfigOnePicturePerStation;
        private System.Windows.Forms.GroupBox groupBoxConfigurationMultipleImagesOneStation;
        private System.Windows.Forms.Label labelStations;
        private System.Windows.Forms.ComboBox comboBoxStations;
        private System.Windows.Forms.Label labelObeservation;
        private System.Windows.Forms.Button buttonSelectTable;
        private System.Windows.Forms.Label labelImportIntoTable;
        private System.Windows.Forms.TextBox textBoxTable;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelWarning;
    }
}

#pragma warning restore 1591
