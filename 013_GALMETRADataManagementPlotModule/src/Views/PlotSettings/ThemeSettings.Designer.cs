namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Data;
    using Properties;
    using GALMETRA.DataManagement.Core.WinForms;

    /// <summary>
    /// Control for configuring plot themes
    /// </summary>
    public class ThemeSettings : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeSettings"/> class.
        /// </summary>
        public ThemeSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the current plot.
        /// </summary>
        /// <value>
        /// The current plot.
        /// </value>
        public Plot CurrentPlot
        {
            get => m_currentPlot;
            set
            {
                m_currentPlot = value;
                if (m_currentPlot == null)
                {
                    m_previewPlot = null;
                    return;
                }
                m_previewPlot = Plot.GetNew(m_currentPlot.PlotType);
                foreach (var axis in m_previewPlot.Settings.Axes)
                {
                    axis.Auto = false;
                    axis.Max = 100;
                    axis.Min = 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        public IPlotStyle Host { get; set; }

        private void ComboBoxThemes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                buttonReplaceTheme.Enabled = comboBoxThemes.SelectedIndex > 0;
                buttonDeleteTheme.Enabled = comboBoxThemes.SelectedIndex > 0;
                if (!(comboBoxThemes.SelectedItem is PlotTheme theme))
                {
                    return;
                }

                theme.Apply(m_previewPlot.Settings, true);
                foreach (var axis in m_previewPlot.Settings.Axes)
                {
                    axis.Auto = false;
                    axis.Max = 100;
                    axis.Min = 0;
                }
                panelPreview.Invalidate();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonApplyTheme_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(comboBoxThemes.SelectedItem is PlotTheme theme))
                {
                    return;
                }

                theme.Apply(Host, true);
                labelApplied.Text = string.Format(Resources.ThemeApplied, theme.Name);
                labelApplied.Visible = true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSaveTheme_Click(object sender, EventArgs e)
        {
            try
            {
                var dlg = new System.Windows.Forms.InputBox
                {
                    Text = Resources.SaveTheme,
                    DescriptionText = Resources.ThemeName
                };
                var existingThemeNames = new List<string>();
                foreach (PlotTheme theme in comboBoxThemes.Items)
                {
                    existingThemeNames.Add(theme.Name);
                }

                dlg.RestrictedValues = existingThemeNames;
                dlg.RestrictedValuesErrorMessage = Resources.ThemeNameExists;

                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                PlotService.AddPlotTheme(dlg.Value, Host);
                LoadThemeDropDown();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PlotSettingsForm_Load(object sender, EventArgs e)
        {
            try
            {
                labelApplied.Visible = false;
                LoadThemeDropDown();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonReplaceTheme_Click(object sender, EventArgs e)
        {
            try
            {
                if (Common.Messaging.ShowYesNoMessage(Resources.ConfirmReplacePlotThem, false) !=
                    DialogResult.Yes)
                {
                    return;
                }

                if (!(comboBoxThemes.SelectedItem is PlotTheme theme))
                {
                    return;
                }

                PlotService.UpdatePlotTheme(m_plotThemeIds[theme], Host);
                LoadThemeDropDown();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteTheme_Click(object sender, EventArgs e)
        {
            try
            {
                if (Common.Messaging.ShowYesNoMessage(Resources.ConfirmDeleteTheme, false) !=
                    DialogResult.Yes)
                {
                    return;
                }

                if (!(comboBoxThemes.SelectedItem is PlotTheme theme))
                {
                    return;
                }

                PlotService.DeletePlotTheme(m_plotThemeIds[theme]);
                LoadThemeDropDown();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LoadThemeDropDown()
        {
            var themes = PlotService.GetPlotThemes();
            m_plotThemeIds.Clear();
            comboBoxThemes.Items.Clear();
            comboBoxThemes.Items.Add(PlotTheme.GetDefault());
            comboBoxThemes.SelectedIndex = 0;
            foreach (var theme in themes)
            {
                try
                {
                    m_plotThemeIds.Add(theme, theme.Id);
                    comboBoxThemes.Items.Add(theme);
                }
                catch (Exception exception)
                {
                    Common.Logger.LogException(exception);
                }
            }
        }

        /// <summary>
        /// Used as initialize routine after calling InitializeComponent and setting up any property values
        /// </summary>
        private void ThemeSettings_Load(object sender, EventArgs e)
        {
            try
            {
                if ( this.IsDesignerHosted() )
                    return;

                LoadThemeDropDown();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PanelPreview_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                var rect = new System.Drawing.Rectangle(0, 0, panelPreview.Width, panelPreview.Height);
                e.Graphics.FillRectangle(System.Drawing.Brushes.White, rect);
                m_previewPlot?.Draw(e.Graphics, rect);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeSettings));
            buttonReplaceTheme = new Button();
            buttonDeleteTheme = new Button();
            buttonSaveTheme = new Button();
            label11 = new Label();
            comboBoxThemes = new ComboBox();
            buttonLoadTheme = new Button();
            label10 = new Label();
            fontDialog = new FontDialog();
            panelPreview = new Panel();
            label1 = new Label();
            labelApplied = new Label();
            labelDetails = new Label();
            SuspendLayout();
            // 
            // buttonReplaceTheme
            // 
            resources.ApplyResources(buttonReplaceTheme, "buttonReplaceTheme");
            buttonReplaceTheme.Name = "buttonReplaceTheme";
            buttonReplaceTheme.UseVisualStyleBackColor = true;
            buttonReplaceTheme.Click += ButtonReplaceTheme_Click;
            // 
            // buttonDeleteTheme
            // 
            resources.ApplyResources(buttonDeleteTheme, "buttonDeleteTheme");
            buttonDeleteTheme.Name = "buttonDeleteTheme";
            buttonDeleteTheme.UseVisualStyleBackColor = true;
            buttonDeleteTheme.Click += ButtonDeleteTheme_Click;
            // 
            // buttonSaveTheme
            // 
            resources.ApplyResources(buttonSaveTheme, "buttonSaveTheme");
            buttonSaveTheme.Name = "buttonSaveTheme";
            buttonSaveTheme.UseVisualStyleBackColor = true;
            buttonSaveTheme.Click += ButtonSaveTheme_Click;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // comboBoxThemes
            // 
            comboBoxThemes.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxThemes.FormattingEnabled = true;
            resources.ApplyResources(comboBoxThemes, "comboBoxThemes");
            comboBoxThemes.Name = "comboBoxThemes";
            comboBoxThemes.SelectedIndexChanged += ComboBoxThemes_SelectedIndexChanged;
            // 
            // buttonLoadTheme
            // 
            resources.ApplyResources(buttonLoadTheme, "buttonLoadTheme");
            buttonLoadTheme.Name = "buttonLoadTheme";
            buttonLoadTheme.UseVisualStyleBackColor = true;
            buttonLoadTheme.Click += ButtonApplyTheme_Click;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // panelPreview
            // 
            resources.ApplyResources(panelPreview, "panelPreview");
            panelPreview.BorderStyle = BorderStyle.FixedSingle;
            panelPreview.Name = "panelPreview";
            panelPreview.Paint += PanelPreview_Paint;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // labelApplied
            // 
            labelApplied.AutoEllipsis = true;
            labelApplied.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(labelApplied, "labelApplied");
            labelApplied.Name = "labelApplied";
            // 
            // labelDetails
            // 
            resources.ApplyResources(labelDetails, "labelDetails");
            labelDetails.AutoEllipsis = true;
            labelDetails.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            labelDetails.Name = "labelDetails";
            // 
            // ThemeSettings
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelDetails);
            Controls.Add(labelApplied);
            Controls.Add(label1);
            Controls.Add(panelPreview);
            Controls.Add(buttonReplaceTheme);
            Controls.Add(buttonDeleteTheme);
            Controls.Add(buttonSaveTheme);
            Controls.Add(label11);
            Controls.Add(comboBoxThemes);
            Controls.Add(buttonLoadTheme);
            Controls.Add(label10);
            Name = "ThemeSettings";
            Load += ThemeSettings_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;

        private Button buttonReplaceTheme;

        private Button buttonDeleteTheme;

        private Button buttonSaveTheme;

        private System.Windows.Forms.Label label11;

        private System.Windows.Forms.ComboBox comboBoxThemes;

        private Button buttonLoadTheme;

        private System.Windows.Forms.Label label10;

        private System.Windows.Forms.FontDialog fontDialog;

        private System.Windows.Forms.Panel panelPreview;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Label labelApplied;

        private System.Windows.Forms.Label labelDetails;

        private Plot m_previewPlot = null;

        private Plot m_currentPlot = null;

        private Dictionary<PlotTheme, int> m_plotThemeIds = new Dictionary<PlotTheme, int>();
    }
}
