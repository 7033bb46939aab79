/*
 * Edits project-wide plot options: whether plot settings open after a new plot is created, the
 * style given to a selected ("active") symbol, and how non-detect samples are recognized and
 * drawn. Load copies stored values from Settings and ChemicalServices into the controls and into a
 * working active symbol. The checkbox and dialog handlers change that working object in place and
 * refresh the previews through UpdateSymbols. SaveChanges writes everything back, but only once
 * Load has finished. A test symbol, which is never saved, shows the active style applied to a
 * sample, and a preview panel draws four copies of it with one selectable by click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;
using Logger = GALMETRA.Common.Logger;
using Messaging = GALMETRA.Common.Messaging;

namespace GALMETRA.DataManagement.PlotModule.Views.ProjectSettings
{
    /// <summary>
    /// Control that manages general plot settings
    /// </summary>
    public class ProjectPlotSettingsControl : SettingsControl
    {
        #region Members

        /// <summary>
        /// Sample symbol taken from the default symbol; it is used only to draw the previews and is
        /// not written by SaveChanges.
        /// </summary>
        private Symbol m_testSymbol;
        /// <summary>
        /// Working copy of the stored active symbol; the override flags and style edits land here
        /// and are persisted on save.
        /// </summary>
        private ActiveSymbol m_activeSymbol;
        /// <summary>
        /// Preview point drawn with the selected image; it is always one of the values in
        /// m_previewPoints, so the value equality test in the paint handler finds it.
        /// </summary>
        private Point m_activePoint;
        /// <summary>
        /// Set only at the end of a successful Load, so SaveChanges cannot overwrite stored
        /// settings with unfilled controls.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Top-left corners of the four preview images, computed once in the constructor, so later
        /// resizing of the panel does not move them.
        /// </summary>
        private readonly List<Point> m_previewPoints = new List<Point>();

        private IContainer components;
        private Label label1;
        private Button buttonActiveSymbol;
        private Label label2;
        private RadioButton radioButtonNoAction;
        private RadioButton radioButtonHalf;
        private PictureBox pictureBoxActive;
        private CheckBox checkBoxFill;
        private CheckBox checkBoxOutline;
        private CheckBox checkBoxThickness;
        private CheckBox checkBoxShape;
        private CheckBox checkBoxSize;
        private PictureBox pictureBoxTest;
        private Button buttonChangeTest;
        private Label label3;
        private Label label4;
        private Panel panelPreview;
        private Panel panelNonDetects;
        private ComboBox comboBoxQualifierField;
        private Label label5;
        private TextBox textBoxNonDetectQualifer;
        private Label label6;
        private RadioButton radioButtonNoFill;
        private CheckBox checkBoxShowSettings;

        public override string Key
        {
            get { return "PlotSettings"; }
        }

        public override string Text
        {
            get;
            set;
        } = "Plot settings";

        /// <summary>
        /// Maps the three radio buttons to and from the stored rendering mode; any value other than
        /// DoNothing or HalfSize selects No fill.
        /// </summary>
        private NonDetectRendering NonDetectRendering
        {
            get
            {
                if (radioButtonNoAction.Checked)
                    return NonDetectRendering.DoNothing;
                return radioButtonHalf.Checked ? NonDetectRendering.HalfSize : NonDetectRendering.NoFill;
            }
            set
            {
                if (value == NonDetectRendering.DoNothing)
                    radioButtonNoAction.Checked = true;
                else if (value == NonDetectRendering.HalfSize)
                    radioButtonHalf.Checked = true;
                else
                    radioButtonNoFill.Checked = true;
            }

        }
        #endregion

        #region Constructors

        public ProjectPlotSettingsControl()
        {
            InitializeComponent();

            // With the designer panel size of 170x109 this gives steps of 34 and 21, placing
            // points at (34,42), (68,84), (102,63) and (136,21).
            var fourthWidth = panelPreview.Width / 5;
            var fourthHeight = panelPreview.Height / 5;
            m_previewPoints.Add(new Point(fourthWidth * 1, fourthHeight * 2));
            m_previewPoints.Add(new Point(fourthWidth * 2, fourthHeight * 4));
            m_previewPoints.Add(new Point(fourthWidth * 3, fourthHeight * 3));
            m_previewPoints.Add(new Point(fourthWidth * 4, fourthHeight * 1));

            m_activePoint = m_previewPoints[0];
        }

        #endregion

        #region Methods

        public override bool SaveChanges()
        {
            // If Load never completed (control not shown, or it threw), report success without
            // touching stored settings.
            if (!m_loaded)
                return true;

            Settings.Default.ShowPlotSettingsOnCreation = checkBoxShowSettings.Checked;

            ChemicalServices.Symbols.SaveActiveSymbol(m_activeSymbol);
            // With no field selected, the currently stored analysis field is kept; otherwise the
            // selected alias is resolved to its field and that field's alias is stored.
            ChemicalServices.Samples.SaveNonDetectSettings(new NonDetectSettings
                {
                    AnalysisField = comboBoxQualifierField.SelectedItem == null
                        ? ChemicalServices.Samples.GetNonDetectSettings().AnalysisField
                        : KnownTables.SampleAnalysis.GetFieldByAlias(comboBoxQualifierField.SelectedItem.ToString()).Alias,
                    Qualifier = textBoxNonDetectQualifer.Text,
                    Rendering = NonDetectRendering
                });

            return true;
        }

        public override void ResetToDefault()
        {
            base.ResetToDefault();
        }

        #endregion

        #region Event Handlers

        private void ProjectPlotSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                // m_activeSymbol and m_testSymbol must be assigned before the checkboxes change,
                // because changing Checked raises handlers that write to the active symbol and
                // call UpdateSymbols.
                checkBoxShowSettings.Checked = Settings.Default.ShowPlotSettingsOnCreation;

                m_testSymbol = ChemicalServices.Symbols.GetDefaultSymbol();
                m_activeSymbol = ChemicalServices.Symbols.GetActiveSymbol();
                UpdateSymbols();

                // Each checkbox means "use original", so it shows the inverse of the matching
                // override flag; the handler it raises writes the same value back.
                checkBoxFill.Checked = !m_activeSymbol.OverrideFillColor;
                checkBoxOutline.Checked = !m_activeSymbol.OverrideOutlineColor;
                checkBoxThickness.Checked = !m_activeSymbol.OverrideOutlineThickness;
                checkBoxShape.Checked = !m_activeSymbol.OverrideShape;
                checkBoxSize.Checked = !m_activeSymbol.OverrideSize;

                var nonDetect = ChemicalServices.Samples.GetNonDetectSettings();

                // Only string fields are offered as the qualifier field, since the qualifier is
                // compared as text.
                foreach (Field f in KnownTables.SampleAnalysis.Fields)
                {
                    if (f.DataType == DataType.String)
                        comboBoxQualifierField.Items.Add(f.Alias);
                }

                comboBoxQualifierField.SelectedItem = KnownTables.SampleAnalysis[nonDetect.AnalysisField].Alias;
                textBoxNonDetectQualifer.Text = nonDetect.Qualifier;
                NonDetectRendering = nonDetect.Rendering;
                m_loaded = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDefaultSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_testSymbol);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonActiveSymbol_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_activeSymbol);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the symbol dialog prefilled from the given symbol and, only on OK, copies the
        /// results back into that same object; Cancel leaves it unchanged. Stored settings change
        /// only later, in SaveChanges.
        /// </summary>
        private void EditSymbol(Symbol symbol)
        {
            using (var form = new SymbolSettingsForm
            {
                Shape = symbol.Shape,
                FillColor = symbol.FillColor,
                OutlineColor = symbol.OutlineColor,
                SymbolSize = symbol.Size,
                OutlineThickness = symbol.OutlineThickness
            })
            {

                if (form.ShowDialog() != DialogResult.OK)
                    return;

                symbol.Shape = form.Shape;
                symbol.FillColor = form.FillColor;
                symbol.OutlineColor = form.OutlineColor;
                symbol.OutlineThickness = form.OutlineThickness;
                symbol.Size = form.SymbolSize;
                UpdateSymbols();
            }
        }

        /// <summary>
        /// Redraws both picture boxes and requests a repaint of the preview panel; called after
        /// every edit and once from Load.
        /// </summary>
        private void UpdateSymbols()
        {
            m_testSymbol.Size = m_testSymbol.Size;

            pictureBoxTest.Image = m_testSymbol.GetImage();
            // The active symbol is rendered with the test symbol as its source, so the picture
            // shows the active style on the sample. The real source is put back right after, so
            // the saved active symbol keeps its own source.
            Symbol source = m_activeSymbol.SourceSymbol;
            m_activeSymbol.SourceSymbol = m_testSymbol;
            pictureBoxActive.Image = m_activeSymbol.GetImage();
            m_activeSymbol.SourceSymbol = source;

            panelPreview.Invalidate();
        }

        /// <summary>
        /// The five checkbox handlers differ only in which override flag they invert from the
        /// checkbox state before refreshing the previews.
        /// </summary>
        private void CheckBoxFill_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeSymbol.OverrideFillColor = !checkBoxFill.Checked;
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxOutline_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeSymbol.OverrideOutlineColor = !checkBoxOutline.Checked;
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxThickness_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeSymbol.OverrideOutlineThickness = !checkBoxThickness.Checked;
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShape_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeSymbol.OverrideShape = !checkBoxShape.Checked;
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxSize_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeSymbol.OverrideSize = !checkBoxSize.Checked;
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonChangeTest_Click(object sender, EventArgs e)
        {
            try
            {
                EditSymbol(m_testSymbol);
                UpdateSymbols();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Paints a white background and then draws the test symbol at each preview point, using
        /// the selected image for the active point. Errors here are only logged, so a failing paint
        /// does not open a dialog on every repaint.
        /// </summary>
        private void PanelPreview_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                g.FillRectangle(Brushes.White, 0, 0, panelPreview.Width, panelPreview.Height);

                foreach (var point in m_previewPoints)
                {
                    if (point == m_activePoint)
                        g.DrawImage(m_testSymbol.GetSelectedImage(), point);
                    else
                        g.DrawImage(m_testSymbol.GetImage(), point);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Makes the preview point nearest to the click the active one, measuring straight-line
        /// distance to each image's top-left corner. For example, a click at (70,80) is about 4.5
        /// from (68,84), so that point is chosen. Ties keep the earlier point in the list because
        /// the comparison is strict.
        /// </summary>
        private void PanelPreview_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                var closest = double.MaxValue;
                foreach (var point in m_previewPoints)
                {
                    var dist = Math.Sqrt(Math.Pow(point.X - e.X, 2) + Math.Pow(point.Y - e.Y, 2));
                    if (dist < closest)
                    {
                        closest = dist;
                        m_activePoint = point;
                    }
                }

                panelPreview.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #endregion

        #region Component

        /// <summary>
        /// Releases designer components when disposing, then lets the base class clean up the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the child controls and wires the Load, checkbox, button, paint and
        /// mouse click handlers. "Do nothing" starts checked, so the rendering getter has a value
        /// before Load sets the stored one.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.buttonActiveSymbol = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonNoAction = new System.Windows.Forms.RadioButton();
            this.radioButtonHalf = new System.Windows.Forms.RadioButton();
            this.pictureBoxActive = new System.Windows.Forms.PictureBox();
            this.checkBoxFill = new System.Windows.Forms.CheckBox();
            this.checkBoxOutline = new System.Windows.Forms.CheckBox();
            this.checkBoxThickness = new System.Windows.Forms.CheckBox();
            this.checkBoxShape = new System.Windows.Forms.CheckBox();
            this.checkBoxSize = new System.Windows.Forms.CheckBox();
            this.pictureBoxTest = new System.Windows.Forms.PictureBox();
            this.buttonChangeTest = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.panelNonDetects = new System.Windows.Forms.Panel();
            this.radioButtonNoFill = new System.Windows.Forms.RadioButton();
            this.textBoxNonDetectQualifer = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxQualifierField = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxShowSettings = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).BeginInit();
            this.panelNonDetects.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Active symbol style";
            // 
            // buttonActiveSymbol
            // 
            this.buttonActiveSymbol.Location = new System.Drawing.Point(68, 61);
            this.buttonActiveSymbol.Name = "buttonActiveSymbol";
            this.buttonActiveSymbol.Size = new System.Drawing.Size(75, 23);
            this.buttonActiveSymbol.TabIndex = 2;
            this.buttonActiveSymbol.Text = "Change...";
            this.buttonActiveSymbol.UseVisualStyleBackColor = true;
            this.buttonActiveSymbol.Click += new System.EventHandler(this.ButtonActiveSymbol_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Non-detect representation";
            // 
            // radioButtonNoAction
            // 
            this.radioButtonNoAction.AutoSize = true;
            this.radioButtonNoAction.Checked = true;
            this.radioButtonNoAction.Location = new System.Drawing.Point(32, 72);
            this.radioButtonNoAction.Name = "radioButtonNoAction";
            this.radioButtonNoAction.Size = new System.Drawing.Size(77, 17);
            this.radioButtonNoAction.TabIndex = 4;
            this.radioButtonNoAction.TabStop = true;
            this.radioButtonNoAction.Text = "Do nothing";
            this.radioButtonNoAction.UseVisualStyleBackColor = true;
            // 
            // radioButtonHalf
            // 
            this.radioButtonHalf.AutoSize = true;
            this.radioButtonHalf.Location = new System.Drawing.Point(32, 95);
            this.radioButtonHalf.Name = "radioButtonHalf";
            this.radioButtonHalf.Size = new System.Drawing.Size(65, 17);
            this.radioButtonHalf.TabIndex = 5;
            this.radioButtonHalf.Text = "Half-size";
            this.radioButtonHalf.UseVisualStyleBackColor = true;
            // 
            // pictureBoxActive
            // 
            this.pictureBoxActive.BackColor = System.Drawing.Color.White;
            this.pictureBoxActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxActive.Location = new System.Drawing.Point(24, 61);
            this.pictureBoxActive.Name = "pictureBoxActive";
            this.pictureBoxActive.Size = new System.Drawing.Size(38, 34);
            this.pictureBoxActive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxActive.TabIndex = 6;
            this.pictureBoxActive.TabStop = false;
            // 
            // checkBoxFill
            // 
            this.checkBoxFill.AutoSize = true;
            this.checkBoxFill.Location = new System.Drawing.Point(24, 101);
            this.checkBoxFill.Name = "checkBoxFill";
            this.checkBoxFill.Size = new System.Drawing.Size(119, 17);
            this.checkBoxFill.TabIndex = 10;
            this.checkBoxFill.Text = "Use original fill color";
            this.checkBoxFill.UseVisualStyleBackColor = true;
            this.checkBoxFill.CheckedChanged += new System.EventHandler(this.CheckBoxFill_CheckedChanged);
            // 
            // checkBoxOutline
            // 
            this.checkBoxOutline.AutoSize = true;
            this.checkBoxOutline.Location = new System.Drawing.Point(24, 124);
            this.checkBoxOutline.Name = "checkBoxOutline";
            this.checkBoxOutline.Size = new System.Drawing.Size(141, 17);
            this.checkBoxOutline.TabIndex = 11;
            this.checkBoxOutline.Text = "Use original outline color";
            this.checkBoxOutline.UseVisualStyleBackColor = true;
            this.checkBoxOutline.CheckedChanged += new System.EventHandler(this.CheckBoxOutline_CheckedChanged);
            // 
            // checkBoxThickness
            // 
            this.checkBoxThickness.AutoSize = true;
            this.checkBoxThickness.Location = new System.Drawing.Point(24, 147);
            this.checkBoxThickness.Name = "checkBoxThickness";
            this.checkBoxThickness.Size = new System.Drawing.Size(163, 17);
            this.checkBoxThickness.TabIndex = 12;
            this.checkBoxThickness.Text = "Use original outline thickness";
            this.checkBoxThickness.UseVisualStyleBackColor = true;
            this.checkBoxThickness.CheckedChanged += new System.EventHandler(this.CheckBoxThickness_CheckedChanged);
            // 
            // checkBoxShape
            // 
            this.checkBoxShape.AutoSize = true;
            this.checkBoxShape.Location = new System.Drawing.Point(24, 170);
            this.checkBoxShape.Name = "checkBoxShape";
            this.checkBoxShape.Size = new System.Drawing.Size(113, 17);
            this.checkBoxShape.TabIndex = 13;
            this.checkBoxShape.Text = "Use original shape";
            this.checkBoxShape.UseVisualStyleBackColor = true;
            this.checkBoxShape.CheckedChanged += new System.EventHandler(this.CheckBoxShape_CheckedChanged);
            // 
            // checkBoxSize
            // 
            this.checkBoxSize.AutoSize = true;
            this.checkBoxSize.Location = new System.Drawing.Point(24, 193);
            this.checkBoxSize.Name = "checkBoxSize";
            this.checkBoxSize.Size = new System.Drawing.Size(102, 17);
            this.checkBoxSize.TabIndex = 14;
            this.checkBoxSize.Text = "Use original size";
            this.checkBoxSize.UseVisualStyleBackColor = true;
            this.checkBoxSize.CheckedChanged += new System.EventHandler(this.CheckBoxSize_CheckedChanged);
            // 
            // pictureBoxTest
            // 
            this.pictureBoxTest.BackColor = System.Drawing.Color.White;
            this.pictureBoxTest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxTest.Location = new System.Drawing.Point(231, 61);
            this.pictureBoxTest.Name = "pictureBoxTest";
            this.pictureBoxTest.Size = new System.Drawing.Size(38, 34);
            this.pictureBoxTest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxTest.TabIndex = 16;
            this.pictureBoxTest.TabStop = false;
            // 
            // buttonChangeTest
            // 
            this.buttonChangeTest.Location = new System.Drawing.Point(275, 61);
            this.buttonChangeTest.Name = "buttonChangeTest";
            this.buttonChangeTest.Size = new System.Drawing.Size(75, 23);
            this.buttonChangeTest.TabIndex = 15;
            this.buttonChangeTest.Text = "Change...";
            this.buttonChangeTest.UseVisualStyleBackColor = true;
            this.buttonChangeTest.Click += new System.EventHandler(this.ButtonChangeTest_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(220, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Test symbol";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoEllipsis = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(43, 222);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(358, 18);
            this.label4.TabIndex = 18;
            this.label4.Text = "Change the test symbol to see how it will look when selected in a plot.";
            // 
            // panelPreview
            // 
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreview.Location = new System.Drawing.Point(231, 101);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(170, 109);
            this.panelPreview.TabIndex = 19;
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelPreview_Paint);
            this.panelPreview.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PanelPreview_MouseClick);
            // 
            // panelNonDetects
            // 
            this.panelNonDetects.Controls.Add(this.radioButtonNoFill);
            this.panelNonDetects.Controls.Add(this.textBoxNonDetectQualifer);
            this.panelNonDetects.Controls.Add(this.label6);
            this.panelNonDetects.Controls.Add(this.comboBoxQualifierField);
            this.panelNonDetects.Controls.Add(this.label5);
            this.panelNonDetects.Controls.Add(this.label2);
            this.panelNonDetects.Controls.Add(this.radioButtonNoAction);
            this.panelNonDetects.Controls.Add(this.radioButtonHalf);
            this.panelNonDetects.Location = new System.Drawing.Point(3, 243);
            this.panelNonDetects.Name = "panelNonDetects";
            this.panelNonDetects.Size = new System.Drawing.Size(404, 139);
            this.panelNonDetects.TabIndex = 20;
            // 
            // radioButtonNoFill
            // 
            this.radioButtonNoFill.AutoSize = true;
            this.radioButtonNoFill.Location = new System.Drawing.Point(32, 118);
            this.radioButtonNoFill.Name = "radioButtonNoFill";
            this.radioButtonNoFill.Size = new System.Drawing.Size(51, 17);
            this.radioButtonNoFill.TabIndex = 24;
            this.radioButtonNoFill.Text = "No fill";
            this.radioButtonNoFill.UseVisualStyleBackColor = true;
            // 
            // textBoxNonDetectQualifer
            // 
            this.textBoxNonDetectQualifer.Location = new System.Drawing.Point(166, 49);
            this.textBoxNonDetectQualifer.Name = "textBoxNonDetectQualifer";
            this.textBoxNonDetectQualifer.Size = new System.Drawing.Size(100, 20);
            this.textBoxNonDetectQualifer.TabIndex = 23;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(169, 33);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Qualifier";
            // 
            // comboBoxQualifierField
            // 
            this.comboBoxQualifierField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxQualifierField.FormattingEnabled = true;
            this.comboBoxQualifierField.Location = new System.Drawing.Point(32, 49);
            this.comboBoxQualifierField.Name = "comboBoxQualifierField";
            this.comboBoxQualifierField.Size = new System.Drawing.Size(121, 21);
            this.comboBoxQualifierField.TabIndex = 21;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(29, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Non-detect field";
            // 
            // checkBoxShowSettings
            // 
            this.checkBoxShowSettings.AutoSize = true;
            this.checkBoxShowSettings.Location = new System.Drawing.Point(16, 8);
            this.checkBoxShowSettings.Name = "checkBoxShowSettings";
            this.checkBoxShowSettings.Size = new System.Drawing.Size(242, 17);
            this.checkBoxShowSettings.TabIndex = 21;
            this.checkBoxShowSettings.Text = "Always open settings after creating a new plot";
            this.checkBoxShowSettings.UseVisualStyleBackColor = true;
            // 
            // ProjectPlotSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.checkBoxShowSettings);
            this.Controls.Add(this.panelNonDetects);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBoxTest);
            this.Controls.Add(this.buttonChangeTest);
            this.Controls.Add(this.checkBoxSize);
            this.Controls.Add(this.checkBoxShape);
            this.Controls.Add(this.checkBoxThickness);
            this.Controls.Add(this.checkBoxOutline);
            this.Controls.Add(this.checkBoxFill);
            this.Controls.Add(this.pictureBoxActive);
            this.Controls.Add(this.buttonActiveSymbol);
            this.Controls.Add(this.label1);
            this.Name = "ProjectPlotSettingsControl";
            this.Size = new System.Drawing.Size(420, 388);
            this.Load += new System.EventHandler(this.ProjectPlotSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).EndInit();
            this.panelNonDetects.ResumeLayout(false);
            this.panelNonDetects.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
