using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common.WinForms.Controls;

namespace GALMETRA.DataManagement.Chemistry.Modeling
{
	public partial class StepSettingsControl
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private TextBox textBoxDescription;
		private CheckBox checkBoxPhases;
		private Label label2;
		private CheckBox checkBoxExchange;
		private CheckBox checkBoxGas;
		private Label label3;
		private CheckBox checkBoxSurface;
		private CheckBox checkBoxPressure;
		private CheckBox checkBoxTemperature;
		private CheckBox checkBoxReaction;
		private CheckBox checkBoxMix;
		private CheckBox checkBoxSave;
		private CheckBox checkBoxUse;
		private NumericEntry entrySave;
		private ComboBox comboBoxSolutions;
		private Label labelMix;
		private Label labelIdWarning;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			textBoxDescription = new TextBox();
			checkBoxPhases = new CheckBox();
			label2 = new Label();
			checkBoxExchange = new CheckBox();
			checkBoxGas = new CheckBox();
			label3 = new Label();
			checkBoxSurface = new CheckBox();
			checkBoxPressure = new CheckBox();
			checkBoxTemperature = new CheckBox();
			checkBoxReaction = new CheckBox();
			checkBoxMix = new CheckBox();
			checkBoxSave = new CheckBox();
			checkBoxUse = new CheckBox();
			entrySave = new NumericEntry();
			comboBoxSolutions = new ComboBox();
			labelMix = new Label();
			labelIdWarning = new Label();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(19, 20);
			label1.Name = "label1";
			label1.Size = new Size(60, 13);
			label1.TabIndex = 0;
			label1.Text = "Description";
			// 
			// textBoxDescription
			// 
			textBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBoxDescription.Location = new Point(22, 36);
			textBoxDescription.Name = "textBoxDescription";
			textBoxDescription.Size = new Size(338, 20);
			textBoxDescription.TabIndex = 1;
			textBoxDescription.Validated += TextBoxDescription_Validated;
			// 
			// checkBoxPhases
			// 
			checkBoxPhases.AutoSize = true;
			checkBoxPhases.Location = new Point(22, 93);
			checkBoxPhases.Name = "checkBoxPhases";
			checkBoxPhases.Size = new Size(109, 17);
			checkBoxPhases.TabIndex = 2;
			checkBoxPhases.Text = "Equilibrium Phase";
			checkBoxPhases.UseVisualStyleBackColor = true;
			checkBoxPhases.CheckedChanged += CheckBoxPhases_CheckedChanged;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(19, 68);
			label2.Name = "label2";
			label2.Size = new Size(82, 13);
			label2.TabIndex = 3;
			label2.Text = "Initial conditions";
			// 
			// checkBoxExchange
			// 
			checkBoxExchange.AutoSize = true;
			checkBoxExchange.Location = new Point(22, 116);
			checkBoxExchange.Name = "checkBoxExchange";
			checkBoxExchange.Size = new Size(134, 17);
			checkBoxExchange.TabIndex = 4;
			checkBoxExchange.Text = "Exchange Assemblage";
			checkBoxExchange.UseVisualStyleBackColor = true;
			checkBoxExchange.CheckedChanged += CheckBoxExchange_CheckedChanged;
			// 
			// checkBoxGas
			// 
			checkBoxGas.AutoSize = true;
			checkBoxGas.Location = new Point(22, 139);
			checkBoxGas.Name = "checkBoxGas";
			checkBoxGas.Size = new Size(138, 17);
			checkBoxGas.TabIndex = 5;
			checkBoxGas.Text = "Gas Phase Assemblage";
			checkBoxGas.UseVisualStyleBackColor = true;
			checkBoxGas.CheckedChanged += CheckBoxGas_CheckedChanged;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(200, 68);
			label3.Name = "label3";
			label3.Size = new Size(76, 13);
			label3.TabIndex = 6;
			label3.Text = "Forward model";
			// 
			// checkBoxSurface
			// 
			checkBoxSurface.AutoSize = true;
			checkBoxSurface.Location = new Point(22, 161);
			checkBoxSurface.Name = "checkBoxSurface";
			checkBoxSurface.Size = new Size(63, 17);
			checkBoxSurface.TabIndex = 7;
			checkBoxSurface.Text = "Surface";
			checkBoxSurface.UseVisualStyleBackColor = true;
			checkBoxSurface.Visible = false;
			checkBoxSurface.CheckedChanged += CheckBoxSurface_CheckedChanged;
			// 
			// checkBoxPressure
			// 
			checkBoxPressure.AutoSize = true;
			checkBoxPressure.Location = new Point(203, 161);
			checkBoxPressure.Name = "checkBoxPressure";
			checkBoxPressure.Size = new Size(67, 17);
			checkBoxPressure.TabIndex = 11;
			checkBoxPressure.Text = "Pressure";
			checkBoxPressure.UseVisualStyleBackColor = true;
			checkBoxPressure.CheckedChanged += CheckBoxPressure_CheckedChanged;
			// 
			// checkBoxTemperature
			// 
			checkBoxTemperature.AutoSize = true;
			checkBoxTemperature.Location = new Point(203, 139);
			checkBoxTemperature.Name = "checkBoxTemperature";
			checkBoxTemperature.Size = new Size(86, 17);
			checkBoxTemperature.TabIndex = 10;
			checkBoxTemperature.Text = "Temperature";
			checkBoxTemperature.UseVisualStyleBackColor = true;
			checkBoxTemperature.CheckedChanged += CheckBoxTemperature_CheckedChanged;
			// 
			// checkBoxReaction
			// 
			checkBoxReaction.AutoSize = true;
			checkBoxReaction.Location = new Point(203, 116);
			checkBoxReaction.Name = "checkBoxReaction";
			checkBoxReaction.Size = new Size(69, 17);
			checkBoxReaction.TabIndex = 9;
			checkBoxReaction.Text = "Reaction";
			checkBoxReaction.UseVisualStyleBackColor = true;
			checkBoxReaction.CheckedChanged += CheckBoxReaction_CheckedChanged;
			// 
			// checkBoxMix
			// 
			checkBoxMix.AutoSize = true;
			checkBoxMix.Location = new Point(203, 93);
			checkBoxMix.Name = "checkBoxMix";
			checkBoxMix.Size = new Size(42, 17);
			checkBoxMix.TabIndex = 8;
			checkBoxMix.Text = "Mix";
			checkBoxMix.UseVisualStyleBackColor = true;
			checkBoxMix.CheckedChanged += CheckBoxMix_CheckedChanged;
			// 
			// checkBoxSave
			// 
			checkBoxSave.AutoSize = true;
			checkBoxSave.Location = new Point(22, 206);
			checkBoxSave.Name = "checkBoxSave";
			checkBoxSave.Size = new Size(104, 17);
			checkBoxSave.TabIndex = 12;
			checkBoxSave.Text = "Save solution as";
			checkBoxSave.UseVisualStyleBackColor = true;
			checkBoxSave.CheckedChanged += CheckBoxSave_CheckedChanged;
			// 
			// checkBoxUse
			// 
			checkBoxUse.AutoSize = true;
			checkBoxUse.Location = new Point(22, 277);
			checkBoxUse.Name = "checkBoxUse";
			checkBoxUse.Size = new Size(84, 17);
			checkBoxUse.TabIndex = 13;
			checkBoxUse.Text = "Use solution";
			checkBoxUse.UseVisualStyleBackColor = true;
			checkBoxUse.CheckedChanged += CheckBoxUse_CheckedChanged;
			// 
			// entrySave
			// 
			entrySave.Enabled = false;
			entrySave.IntegerOnly = true;
			entrySave.Location = new Point(41, 229);
			entrySave.Max = 5000d;
			entrySave.Min = 0d;
			entrySave.Name = "entrySave";
			entrySave.Size = new Size(72, 20);
			entrySave.TabIndex = 27;
			entrySave.Text = "0";
			entrySave.Validated += EntrySave_Validated;
			// 
			// comboBoxSolutions
			// 
			comboBoxSolutions.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxSolutions.Enabled = false;
			comboBoxSolutions.FormattingEnabled = true;
			comboBoxSolutions.Location = new Point(41, 300);
			comboBoxSolutions.Name = "comboBoxSolutions";
			comboBoxSolutions.Size = new Size(204, 21);
			comboBoxSolutions.TabIndex = 28;
			comboBoxSolutions.SelectedIndexChanged += ComboBoxSolutions_SelectedIndexChanged;
			// 
			// labelMix
			// 
			labelMix.AutoSize = true;
			labelMix.ForeColor = Color.FromArgb(64, 64, 64);
			labelMix.Location = new Point(38, 324);
			labelMix.Name = "labelMix";
			labelMix.Size = new Size(81, 13);
			labelMix.TabIndex = 29;
			labelMix.Text = "Mix will be used";
			labelMix.Visible = false;
			// 
			// labelIdWarning
			// 
			labelIdWarning.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelIdWarning.AutoEllipsis = true;
			labelIdWarning.ForeColor = Color.FromArgb(64, 64, 64);
			labelIdWarning.Location = new Point(38, 252);
			labelIdWarning.Name = "labelIdWarning";
			labelIdWarning.Size = new Size(332, 13);
			labelIdWarning.TabIndex = 30;
			labelIdWarning.Text = "Id is already used";
			labelIdWarning.Visible = false;
			// 
			// StepSettingsControl
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(labelIdWarning);
			Controls.Add(labelMix);
			Controls.Add(comboBoxSolutions);
			Controls.Add(entrySave);
			Controls.Add(checkBoxUse);
			Controls.Add(checkBoxSave);
			Controls.Add(checkBoxPressure);
			Controls.Add(checkBoxTemperature);
			Controls.Add(checkBoxReaction);
			Controls.Add(checkBoxMix);
			Controls.Add(checkBoxSurface);
			Controls.Add(label3);
			Controls.Add(checkBoxGas);
			Controls.Add(checkBoxExchange);
			Controls.Add(label2);
			Controls.Add(checkBoxPhases);
			Controls.Add(textBoxDescription);
			Controls.Add(label1);
			Name = "StepSettingsControl";
			Size = new Size(381, 364);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
