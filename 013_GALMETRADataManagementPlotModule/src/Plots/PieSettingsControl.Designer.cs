using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    partial class PieSettingsControl
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PieSettingsControl));
            this.comboBoxSliceOption = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.upDownThickness = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonLineColor = new System.Windows.Forms.Button();
            this.panelLineColor = new System.Windows.Forms.Panel();
            this.checkBoxShowLines = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.upDownLeaderThickness = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonLeaderColor = new System.Windows.Forms.Button();
            this.panelLeaderColor = new System.Windows.Forms.Panel();
            this.checkBoxShowLeaders = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxStyle = new System.Windows.Forms.ComboBox();
            this.panelSliceColors = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeaderThickness)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxSliceOption
            // 
            this.comboBoxSliceOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSliceOption.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSliceOption, "comboBoxSliceOption");
            this.comboBoxSliceOption.Name = "comboBoxSliceOption";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upDownThickness
            // 
            resources.ApplyResources(this.upDownThickness, "upDownThickness");
            this.upDownThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownThickness.Name = "upDownThickness";
            this.upDownThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonLineColor
            // 
            resources.ApplyResources(this.buttonLineColor, "buttonLineColor");
            this.buttonLineColor.Name = "buttonLineColor";
            this.buttonLineColor.UseVisualStyleBackColor = true;
            this.buttonLineColor.Click += new System.EventHandler(this.ButtonLineColor_Click);
            // 
            // panelLineColor
            // 
            this.panelLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLineColor, "panelLineColor");
            this.panelLineColor.Name = "panelLineColor";
            // 
            // checkBoxShowLines
            // 
            resources.ApplyResources(this.checkBoxShowLines, "checkBoxShowLines");
            this.checkBoxShowLines.Name = "checkBoxShowLines";
            this.checkBoxShowLines.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // upDownLeaderThickness
            // 
            resources.ApplyResources(this.upDownLeaderThickness, "upDownLeaderThickness");
            this.upDownLeaderThickness.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownLeaderThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownLeaderThickness.Name = "upDownLeaderThickness";
            this.upDownLeaderThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonLeaderColor
            // 
            resources.ApplyResources(this.buttonLeaderColor, "buttonLeaderColor");
            this.buttonLeaderColor.Name = "buttonLeaderColor";
            this.buttonLeaderColor.UseVisualStyleBackColor = true;
            this.buttonLeaderColor.Click += new System.EventHandler(this.ButtonLeaderColor_Click);
            // 
            // panelLeaderColor
            // 
            this.panelLeaderColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelLeaderColor, "panelLeaderColor");
            this.panelLeaderColor.Name = "panelLeaderColor";
            // 
            // checkBoxShowLeaders
            // 
            resources.ApplyResources(this.checkBoxShowLeaders, "checkBoxShowLeaders");
            this.checkBoxShowLeaders.Name = "checkBoxShowLeaders";
            this.checkBoxShowLeaders.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // comboBoxStyle
            // 
            this.comboBoxStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStyle, "comboBoxStyle");
            this.comboBoxStyle.Name = "comboBoxStyle";
            // 
            // panelSliceColors
            // 
            resources.ApplyResources(this.panelSliceColors, "panelSliceColors");
            this.panelSliceColors.BackColor = System.Drawing.SystemColors.Control;
            this.panelSliceColors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSliceColors.Name = "panelSliceColors";
            // 
            // PieSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSliceColors);
            this.Controls.Add(this.comboBoxStyle);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.upDownLeaderThickness);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonLeaderColor);
            this.Controls.Add(this.panelLeaderColor);
            this.Controls.Add(this.checkBoxShowLeaders);
            this.Controls.Add(this.upDownThickness);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonLineColor);
            this.Controls.Add(this.panelLineColor);
            this.Controls.Add(this.checkBoxShowLines);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxSliceOption);
            this.Name = "PieSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.upDownThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownLeaderThickness)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox comboBoxSliceOption;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown upDownThickness;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonLineColor;
        private System.Windows.Forms.Panel panelLineColor;
        private System.Windows.Forms.CheckBox checkBoxShowLines;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown upDownLeaderThickness;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonLeaderColor;
        private System.Windows.Forms.Panel panelLeaderColor;
        private System.Windows.Forms.CheckBox checkBoxShowLeaders;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxStyle;
        private System.Windows.Forms.Panel panelSliceColors;
    }
}
