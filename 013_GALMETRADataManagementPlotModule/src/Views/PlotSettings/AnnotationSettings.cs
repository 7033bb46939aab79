/*
 * Edits the settings for point labels on a working copy and previews them as they change.
 * SetLabelSettings keeps the caller's settings, copies their values into a new settings object and
 * loads the controls. Each control's change handler then writes its value into that copy and
 * repaints the preview panel, which draws the label beside a marker at the panel centre.
 * GetLabelSettings returns the copy and decides whether the per-point list is kept, based on
 * whether the default show mode changed. UpdateSourceParameters fills a parameter tree;
 * double-clicking an entry inserts its name in brackets into the label expression, and the
 * caller's list of custom label parameters can be edited in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Linq;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.Common;



namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public class AnnotationSettings : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Settings passed to SetLabelSettings; read again by GetLabelSettings to compare the show
        /// mode and to take over its Points.
        /// </summary>
        private GALMETRA.DataManagement.PlotModule.Plots.LabelSettings m_sourceSettings;
        /// <summary>
        /// Working copy that every change handler writes into and the preview draws from; it is
        /// created by SetLabelSettings, so the handlers act only after that call.
        /// </summary>
        private GALMETRA.DataManagement.PlotModule.Plots.LabelSettings m_newSettings;
        /// <summary>
        /// Caller's list of custom label parameters, changed in place by the add and remove
        /// buttons; null when the caller supplies none.
        /// </summary>
        private System.Collections.Generic.List<GALMETRA.DataManagement.Chemistry.IParameter> m_labelParameters;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxShowBox;
        private System.Windows.Forms.Button buttonBoxColor;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button buttonLabelFont;
        private System.Windows.Forms.Button buttonAnnotationTextColor;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.RadioButton radioButtonShow;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.Label label1;
        private GALMETRA.DataManagement.Core.Controls.DoubleBufferedPanel panelPreview;
        private System.Windows.Forms.CheckBox checkBoxShowOutline;
        private System.Windows.Forms.CheckBox checkBoxShowLeader;
        private System.Windows.Forms.Button buttonOutlineColor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxPreview;
        private System.Windows.Forms.NumericUpDown upDownOffset;
        private System.Windows.Forms.NumericUpDown upDownThickness;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxStyle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown upDownAngle;
        private System.Windows.Forms.NumericUpDown upDownPadding;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.TreeView treeViewParameters;
        private System.Windows.Forms.SplitContainer splitContainerExpression;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton buttonAddParameter;
        private System.Windows.Forms.ToolStripButton buttonRemoveParameter;

        public AnnotationSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before GetLabelSettings and before the user edits anything, since both
        /// depend on the two settings fields it assigns.
        /// </summary>
        public void SetLabelSettings(GALMETRA.DataManagement.PlotModule.Plots.LabelSettings settings)
        {
            m_sourceSettings = settings;

            // Only radioButtonShow has a handler, and it runs on both checking and unchecking, so
            // either branch updates the description text.
            if (settings.DefaultShow)
            {
                radioButtonShow.Checked = true;
            }
            else
            {
                radioButtonNone.Checked = true;
            }

            // Copy all the settings to the new settings
            m_newSettings = new GALMETRA.DataManagement.PlotModule.Plots.LabelSettings
            {
                LabelFont = settings.LabelFont,
                LabelColor = settings.LabelColor,
                BoxColor = settings.BoxColor,
                OutlineColor = settings.OutlineColor,
                ShowBox = settings.ShowBox,
                ShowOutline = settings.ShowOutline,
                ShowLeader = settings.ShowLeader,
                LabelOffset = settings.LabelOffset,
                OutlineThickness = settings.OutlineThickness,
                LeaderStyle = settings.LeaderStyle,
                LeaderAngle = settings.LeaderAngle,
                Expression = settings.Expression,
                InnerPadding = settings.InnerPadding
            };

            // Update the checkboxes, updown controls and the preview label
            this.checkBoxShowBox.Checked = settings.ShowBox;
            // The copy above must exist before these assignments, because each one can raise a
            // change handler that writes into m_newSettings.
            this.checkBoxShowOutline.Checked = settings.ShowOutline;
            this.checkBoxShowLeader.Checked = settings.ShowLeader;
            // Assigning a NumericUpDown Value outside its Minimum..Maximum throws, so stored
            // values must fit the ranges set in the designer.
            this.upDownOffset.Value = settings.LabelOffset;
            this.upDownThickness.Value = settings.OutlineThickness;
            this.upDownAngle.Value = settings.LeaderAngle;
            // Selects the matching entry only if the combo box holds a DashStyle equal to the
            // stored one.
            this.comboBoxStyle.SelectedItem = settings.LeaderStyle;
            this.textBoxPreview.Text = settings.Expression;
            this.upDownPadding.Value = settings.InnerPadding;
        }

        /// <summary>
        /// Example: source DefaultShow is true and the user picks "Don't label points", so the
        /// point list is cleared and DefaultShow becomes false on both objects. If the mode is
        /// unchanged, the source's point list is carried over instead.
        /// </summary>
        public GALMETRA.DataManagement.PlotModule.Plots.LabelSettings GetLabelSettings()
        {
            // If the labels have been switched from 'all labeled' to 'none labelled' or vice versa
            // remove all the points in the source settings, as the labelling method has changed.
            if (radioButtonShow.Checked != m_sourceSettings.DefaultShow)
            {
                // The per-point list means the opposite thing under the other default mode, so
                // entries made under the old mode are dropped.
                m_newSettings.Points.Clear();
            }
            else
            {
                m_newSettings.Points = m_sourceSettings.Points;
            }

            // Update the new settings to the radio buttons
            m_newSettings.DefaultShow = radioButtonShow.Checked;

            // Set the source settings back into the old settings
            m_sourceSettings.DefaultShow = m_newSettings.DefaultShow;

            // Return the new settings
            return m_newSettings;
        }

        /// <summary>
        /// The parameter tree is rebuilt from scratch, so its layout depends only on the arguments.
        /// The custom node is added second, at index 1, which the add and remove handlers rely on.
        /// </summary>
        public void UpdateSourceParameters(List<PlotParameter> parameters, List<IParameter> labelParameters)
        {
            m_labelParameters = labelParameters;

            // Use a hash here, as we might have a lot of plot parameters.
            var parameterSet = new HashSet<string>();

            // Get all the unique parameters
            foreach (var table in parameters)
            {
                // The set keeps each name once, so a parameter found in several tables appears in
                // the tree a single time.
                foreach (var parameter in table.Parameters)
                {
                    parameterSet.Add(parameter.Name);
                }
            }

            // Clear the previous set of parameters
            this.treeViewParameters.Nodes.Clear();

            // Add all the variables to a treeNode
            var plotNode = treeViewParameters.Nodes.Add("Plot parameters");

            // Plot parameter nodes carry no Tag, which is what stops the remove button from
            // deleting them.
            foreach (var parameter in parameterSet)
            {
                plotNode.Nodes.Add(parameter);
            }

            // Update the label parameters
            if (labelParameters != null)
            {
                // Both buttons use m_labelParameters and Nodes[1]; they are shown only when the
                // list and its node exist.
                this.buttonAddParameter.Visible = true;
                this.buttonRemoveParameter.Visible = true;

                var userParameterNode = this.treeViewParameters.Nodes.Add( "Custom label parameters" );

                foreach ( var parameter in labelParameters )
                {
                    // The Tag holds the IParameter itself so the remove handler can find the list
                    // entry from the selected node.
                    userParameterNode.Nodes.Add( parameter.Name ).Tag = parameter;
                }
            }
            else
            {
                this.buttonAddParameter.Visible = false;
                this.buttonRemoveParameter.Visible = false;
            }

            // Expand all the nodes so the user can freely pick variables
            this.treeViewParameters.ExpandAll();
        }

        /// <summary>
        /// Invalidate only queues a repaint; the drawing happens in PanelPreview_Paint.
        /// </summary>
        private void UpdatePreview ()
        {
            this.panelPreview.Invalidate();
        }

        /// <summary>
        /// Example: text "abcd" with the caret at 2, "c" selected and variable "Fe". Removing the
        /// selection gives "abd", inserting "[Fe]" at 2 gives "ab[Fe]d", and the caret moves to 2 +
        /// 4 = 6.
        /// </summary>
        private void AddVariableToExpression(string variableName)
        {
            // Get the current caret position and remove any selected text
            int caret = this.textBoxPreview.SelectionStart;
            // Neither Text nor the selection has changed yet at this point, so SelectionStart
            // still marks where the selection began.
            var newString = this.textBoxPreview.Text.Remove(this.textBoxPreview.SelectionStart, this.textBoxPreview.SelectionLength);

            // Now add the variable name at the expected position
            var parameter = '[' + variableName + ']';
            // Assigning Text raises TextChanged, which stores the new expression and refreshes the
            // preview.
            this.textBoxPreview.Text = newString.Insert(this.textBoxPreview.SelectionStart, parameter);

            // And move the cursor to after the newly pasted text
            this.textBoxPreview.SelectionStart = caret + parameter.Length;
            // The caret comes from the value saved earlier because the new Text has already been
            // assigned.
            this.textBoxPreview.SelectionLength = 0;
            this.textBoxPreview.Focus();
        }

        /// <summary>
        /// The dialog opens on the current font, and the copy changes only when the user confirms
        /// with OK.
        /// </summary>
        private void ButtonLabelFont_Click(object sender, EventArgs e)
        {
            try
            {
                this.fontDialog.Font = m_newSettings.LabelFont;

                if (this.fontDialog.ShowDialog() == DialogResult.OK)
                {
                    m_newSettings.LabelFont = this.fontDialog.Font;
                    this.UpdatePreview();
                }
            }
            catch (Exception ex)
            {
                // Errors in the font and text or box colour handlers are shown to the user as well
                // as logged; the other handlers only log.
                global::GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonLabelColor_Click(object sender, EventArgs e)
        {
            try
            {
                // ChangeColor gives back the original colour when the dialog is cancelled, so the
                // assignment below is harmless in that case.
                var color = this.ChangeColor(m_newSettings.LabelColor);

                m_newSettings.LabelColor = color;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                global::GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonBoxColor_Click(object sender, EventArgs e)
        {
            try
            {
                var color = this.ChangeColor(m_newSettings.BoxColor);

                m_newSettings.BoxColor = color;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                global::GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Allows a color to be changed
        /// </summary>
        /// <param name="color">The original color</param>
        /// <returns>The new color</returns>
        private Color ChangeColor(Color color)
        {
            // The dialog opens on the current colour and is disposed when the block ends.
            using (var dialog = new global::Infragistics.UltraColorDialog { Color = color, StartPosition = FormStartPosition.CenterParent })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    color = dialog.Color;
                }
            }

            // Returns the colour passed in unless the user confirmed a new one with OK.
            return color;
        }

        private void PanelPreview_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Paint over the original
                e.Graphics.FillRectangle(Brushes.White, 0, 0, this.panelPreview.Width, this.panelPreview.Height);

                // Example: the designer size of 308 by 119 puts the anchor at (154, 59.5).
                float width = this.panelPreview.Width / 2f;
                float height = this.panelPreview.Height / 2f;

                // Draw the label from the point
                m_newSettings.DrawLabel(e.Graphics, this.textBoxPreview.Text, new PointF(width, height));

                // draw point in middle. this will act as teh source of the label
                e.Graphics.FillEllipse(Brushes.Red, width - 3, height - 3, 6, 6);
                // The marker is a 6-pixel circle centred on the anchor, drawn after the label so
                // it stays on top.
                e.Graphics.DrawEllipse(Pens.Black, width - 3, height - 3, 6, 6);
            }
            catch (Exception ex)
            {
                // Paint runs repeatedly, so errors here are only logged and not shown in a dialog.
                Logger.LogException(ex);
            }
        }

        private void TextBoxPreview_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The text box holds the label expression, with parameters written as bracketed
                // names, and the preview draws it directly.
                m_newSettings.Expression = this.textBoxPreview.Text;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void CheckBoxShowBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox, up-down and combo handlers below all follow the same step: copy
                // one control value into m_newSettings, then request a repaint.
                m_newSettings.ShowBox = this.checkBoxShowBox.Checked;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void CheckBoxShowOutline_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_newSettings.ShowOutline = this.checkBoxShowOutline.Checked;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void CheckBoxShowLeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_newSettings.ShowLeader = this.checkBoxShowLeader.Checked;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonOutlineColor_Click(object sender, EventArgs e)
        {
            try
            {
                var color = this.ChangeColor(m_newSettings.OutlineColor);
                // This handler only logs errors, unlike the text and box colour handlers.
                m_newSettings.OutlineColor = color;

                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void UpDownOffset_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt32 rounds any fraction in the decimal Value; the designer leaves
                // DecimalPlaces at its default of zero.
                m_newSettings.LabelOffset = Convert.ToInt32(this.upDownOffset.Value);
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void UpDownThickness_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_newSettings.OutlineThickness = Convert.ToInt32(this.upDownThickness.Value);
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void UpDownAngle_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Wrap the angle around at both ends
                if (this.upDownAngle.Value < 0)
                {
                    // Stepping down from 0 lands here and jumps to 359. Setting Value raises
                    // ValueChanged again, and that second call stores the in-range value.
                    this.upDownAngle.Value = 359;
                }
                if (this.upDownAngle.Value > 359)
                {
                    // Likewise, stepping up from 359 wraps the value to 0.
                    this.upDownAngle.Value = 0;
                }

                m_newSettings.LeaderAngle = Convert.ToInt32(this.upDownAngle.Value);
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ComboBoxStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty selection or an item that is not a DashStyle makes the cast throw, and
                // the error is logged.
                m_newSettings.LeaderStyle = (DashStyle)this.comboBoxStyle.SelectedItem;
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void UpDownPadding_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_newSettings.InnerPadding = Convert.ToInt32(this.upDownPadding.Value);
                this.UpdatePreview();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void RadioButtonShow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonShow.Checked)
                {
                    // The description texts come from the module resources, so they can be changed
                    // without touching this code.
                    labelMessage.Text = Resources.LabelsOnDescription;
                }
                else
                {
                    labelMessage.Text = Resources.LabelsOffDescription;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonAddParameter_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancelling the picker returns before any change, and the picker form is disposed
                // either way.
                using (var pickList = new global::GALMETRA.DataManagement.Chemistry.Design.ParameterPickerForm())
                {
                    if ( pickList.ShowDialog() != DialogResult.OK )
                    {
                        return;
                    }

                    foreach ( var parameter in pickList.GetSelectedParameters() )
                    {
                        m_labelParameters.Add( parameter );
                        // Each picked parameter goes into the caller's list and under the custom
                        // node, tagged like the nodes built in UpdateSourceParameters.
                        this.treeViewParameters.Nodes[ 1 ].Nodes.Add( parameter.Name ).Tag = parameter;
                    }

                    // The custom node is expanded so the new entries are visible.
                    this.treeViewParameters.Nodes[ 1 ].Expand();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void ButtonRemoveParameter_Click(object sender, EventArgs e)
        {
            try
            {
                // Only nodes tagged with an IParameter qualify, so group nodes and plot parameter
                // nodes are ignored.
                if ( this.treeViewParameters.SelectedNode?.Tag is global::GALMETRA.DataManagement.Chemistry.IParameter param )
                {
                    m_labelParameters.Remove( param );
                    // The list entry and the tree node are removed together so the tree keeps
                    // matching the list.
                    this.treeViewParameters.Nodes[ 1 ].Nodes.Remove( this.treeViewParameters.SelectedNode );
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void TreeViewParameters_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Level 0 nodes are the two group headings; only their children (level 1) are
                // parameter names that can be inserted.
                if (this.treeViewParameters.SelectedNode == null
                    || this.treeViewParameters.SelectedNode.Level != 1)
                {
                    return;
                }

                // The node text is inserted, so a custom parameter enters the expression under its
                // Name.
                this.AddVariableToExpression(treeViewParameters.SelectedNode.Text);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal; the base call
            // handles the child controls.
            if (disposing && (components != null))
            {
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
            TreeNode treeNode1 = new TreeNode("Plot parameters");
            TreeNode treeNode2 = new TreeNode("Custom label parameters");
            checkBoxShowBox = new CheckBox();
            buttonBoxColor = new Button();
            label15 = new Label();
            buttonLabelFont = new Button();
            buttonAnnotationTextColor = new Button();
            fontDialog = new FontDialog();
            radioButtonShow = new RadioButton();
            radioButtonNone = new RadioButton();
            label1 = new Label();
            panelPreview = new Core.Controls.DoubleBufferedPanel();
            checkBoxShowOutline = new CheckBox();
            checkBoxShowLeader = new CheckBox();
            buttonOutlineColor = new Button();
            label2 = new Label();
            textBoxPreview = new TextBox();
            upDownOffset = new NumericUpDown();
            upDownThickness = new NumericUpDown();
            label4 = new Label();
            label5 = new Label();
            comboBoxStyle = new ComboBox();
            label6 = new Label();
            upDownAngle = new NumericUpDown();
            upDownPadding = new NumericUpDown();
            label7 = new Label();
            label8 = new Label();
            labelMessage = new Label();
            treeViewParameters = new TreeView();
            splitContainerExpression = new SplitContainer();
            toolStrip1 = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            toolStrip2 = new ToolStrip();
            toolStripLabel2 = new ToolStripLabel();
            buttonAddParameter = new ToolStripButton();
            buttonRemoveParameter = new ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)upDownOffset).BeginInit();
            ((System.ComponentModel.ISupportInitialize)upDownThickness).BeginInit();
            ((System.ComponentModel.ISupportInitialize)upDownAngle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)upDownPadding).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerExpression).BeginInit();
            splitContainerExpression.Panel1.SuspendLayout();
            splitContainerExpression.Panel2.SuspendLayout();
            splitContainerExpression.SuspendLayout();
            toolStrip1.SuspendLayout();
            toolStrip2.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxShowBox
            // 
            checkBoxShowBox.AutoSize = true;
            checkBoxShowBox.ImeMode = ImeMode.NoControl;
            checkBoxShowBox.Location = new Point(10, 145);
            checkBoxShowBox.Name = "checkBoxShowBox";
            checkBoxShowBox.Size = new Size(137, 17);
            checkBoxShowBox.TabIndex = 37;
            checkBoxShowBox.Text = "Show annotation boxes";
            checkBoxShowBox.UseVisualStyleBackColor = true;
            checkBoxShowBox.CheckedChanged += CheckBoxShowBox_CheckedChanged;
            // 
            // buttonBoxColor
            // 
            buttonBoxColor.ImeMode = ImeMode.NoControl;
            buttonBoxColor.Location = new Point(10, 162);
            buttonBoxColor.Name = "buttonBoxColor";
            buttonBoxColor.Size = new Size(75, 23);
            buttonBoxColor.TabIndex = 36;
            buttonBoxColor.Text = "Color...";
            buttonBoxColor.UseVisualStyleBackColor = true;
            buttonBoxColor.Click += ButtonBoxColor_Click;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.ImeMode = ImeMode.NoControl;
            label15.Location = new Point(10, 10);
            label15.Name = "label15";
            label15.Size = new Size(53, 13);
            label15.TabIndex = 31;
            label15.Text = "Label text";
            // 
            // buttonLabelFont
            // 
            buttonLabelFont.ImeMode = ImeMode.NoControl;
            buttonLabelFont.Location = new Point(10, 25);
            buttonLabelFont.Name = "buttonLabelFont";
            buttonLabelFont.Size = new Size(75, 23);
            buttonLabelFont.TabIndex = 32;
            buttonLabelFont.Text = "Font...";
            buttonLabelFont.UseVisualStyleBackColor = true;
            buttonLabelFont.Click += ButtonLabelFont_Click;
            // 
            // buttonAnnotationTextColor
            // 
            buttonAnnotationTextColor.ImeMode = ImeMode.NoControl;
            buttonAnnotationTextColor.Location = new Point(95, 25);
            buttonAnnotationTextColor.Name = "buttonAnnotationTextColor";
            buttonAnnotationTextColor.Size = new Size(75, 23);
            buttonAnnotationTextColor.TabIndex = 33;
            buttonAnnotationTextColor.Text = "Color...";
            buttonAnnotationTextColor.UseVisualStyleBackColor = true;
            buttonAnnotationTextColor.Click += ButtonLabelColor_Click;
            // 
            // radioButtonShow
            // 
            radioButtonShow.AutoSize = true;
            radioButtonShow.Location = new Point(201, 305);
            radioButtonShow.Name = "radioButtonShow";
            radioButtonShow.Size = new Size(95, 17);
            radioButtonShow.TabIndex = 39;
            radioButtonShow.TabStop = true;
            radioButtonShow.Text = "Label all points";
            radioButtonShow.UseVisualStyleBackColor = true;
            radioButtonShow.CheckedChanged += RadioButtonShow_CheckedChanged;
            // 
            // radioButtonNone
            // 
            radioButtonNone.AutoSize = true;
            radioButtonNone.Location = new Point(201, 330);
            radioButtonNone.Name = "radioButtonNone";
            radioButtonNone.Size = new Size(106, 17);
            radioButtonNone.TabIndex = 40;
            radioButtonNone.TabStop = true;
            radioButtonNone.Text = "Don't label points";
            radioButtonNone.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(198, 11);
            label1.Name = "label1";
            label1.Size = new Size(45, 13);
            label1.TabIndex = 42;
            label1.Text = "Preview";
            // 
            // panelPreview
            // 
            panelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelPreview.BorderStyle = BorderStyle.FixedSingle;
            panelPreview.Location = new Point(201, 27);
            panelPreview.Name = "panelPreview";
            panelPreview.Size = new Size(308, 119);
            panelPreview.TabIndex = 39;
            panelPreview.Paint += PanelPreview_Paint;
            // 
            // checkBoxShowOutline
            // 
            checkBoxShowOutline.AutoSize = true;
            checkBoxShowOutline.ImeMode = ImeMode.NoControl;
            checkBoxShowOutline.Location = new Point(10, 235);
            checkBoxShowOutline.Name = "checkBoxShowOutline";
            checkBoxShowOutline.Size = new Size(87, 17);
            checkBoxShowOutline.TabIndex = 43;
            checkBoxShowOutline.Text = "Show outline";
            checkBoxShowOutline.UseVisualStyleBackColor = true;
            checkBoxShowOutline.CheckedChanged += CheckBoxShowOutline_CheckedChanged;
            // 
            // checkBoxShowLeader
            // 
            checkBoxShowLeader.AutoSize = true;
            checkBoxShowLeader.ImeMode = ImeMode.NoControl;
            checkBoxShowLeader.Location = new Point(10, 330);
            checkBoxShowLeader.Name = "checkBoxShowLeader";
            checkBoxShowLeader.Size = new Size(85, 17);
            checkBoxShowLeader.TabIndex = 44;
            checkBoxShowLeader.Text = "Show leader";
            checkBoxShowLeader.UseVisualStyleBackColor = true;
            checkBoxShowLeader.CheckedChanged += CheckBoxShowLeader_CheckedChanged;
            // 
            // buttonOutlineColor
            // 
            buttonOutlineColor.ImeMode = ImeMode.NoControl;
            buttonOutlineColor.Location = new Point(10, 252);
            buttonOutlineColor.Name = "buttonOutlineColor";
            buttonOutlineColor.Size = new Size(75, 23);
            buttonOutlineColor.TabIndex = 45;
            buttonOutlineColor.Text = "Color...";
            buttonOutlineColor.UseVisualStyleBackColor = true;
            buttonOutlineColor.Click += ButtonOutlineColor_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new Point(10, 55);
            label2.Name = "label2";
            label2.Size = new Size(62, 13);
            label2.TabIndex = 46;
            label2.Text = "Label offset";
            // 
            // textBoxPreview
            // 
            textBoxPreview.Dock = DockStyle.Fill;
            textBoxPreview.Location = new Point(0, 25);
            textBoxPreview.Multiline = true;
            textBoxPreview.Name = "textBoxPreview";
            textBoxPreview.Size = new Size(101, 105);
            textBoxPreview.TabIndex = 48;
            textBoxPreview.Text = "Sample text";
            textBoxPreview.TextChanged += TextBoxPreview_TextChanged;
            // 
            // upDownOffset
            // 
            upDownOffset.Location = new Point(10, 70);
            upDownOffset.Name = "upDownOffset";
            upDownOffset.Size = new Size(120, 20);
            upDownOffset.TabIndex = 49;
            upDownOffset.ValueChanged += UpDownOffset_ValueChanged;
            // 
            // upDownThickness
            // 
            upDownThickness.Location = new Point(10, 302);
            upDownThickness.Name = "upDownThickness";
            upDownThickness.Size = new Size(120, 20);
            upDownThickness.TabIndex = 51;
            upDownThickness.ValueChanged += UpDownThickness_ValueChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.ImeMode = ImeMode.NoControl;
            label4.Location = new Point(10, 285);
            label4.Name = "label4";
            label4.Size = new Size(75, 13);
            label4.TabIndex = 50;
            label4.Text = "Line thickness";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.ImeMode = ImeMode.NoControl;
            label5.Location = new Point(10, 350);
            label5.Name = "label5";
            label5.Size = new Size(83, 13);
            label5.TabIndex = 52;
            label5.Text = "Leader line style";
            // 
            // comboBoxStyle
            // 
            comboBoxStyle.FormattingEnabled = true;
            comboBoxStyle.Location = new Point(10, 367);
            comboBoxStyle.Name = "comboBoxStyle";
            comboBoxStyle.Size = new Size(121, 21);
            comboBoxStyle.TabIndex = 53;
            comboBoxStyle.SelectedIndexChanged += ComboBoxStyle_SelectedIndexChanged;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.ImeMode = ImeMode.NoControl;
            label6.Location = new Point(10, 100);
            label6.Name = "label6";
            label6.Size = new Size(62, 13);
            label6.TabIndex = 54;
            label6.Text = "Label angle";
            // 
            // upDownAngle
            // 
            upDownAngle.Location = new Point(10, 115);
            upDownAngle.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            upDownAngle.Minimum = new decimal(new int[] { 1, 0, 0, int.MinValue });
            upDownAngle.Name = "upDownAngle";
            upDownAngle.Size = new Size(120, 20);
            upDownAngle.TabIndex = 55;
            upDownAngle.ValueChanged += UpDownAngle_ValueChanged;
            // 
            // upDownPadding
            // 
            upDownPadding.Location = new Point(10, 210);
            upDownPadding.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            upDownPadding.Name = "upDownPadding";
            upDownPadding.Size = new Size(120, 20);
            upDownPadding.TabIndex = 57;
            upDownPadding.ValueChanged += UpDownPadding_ValueChanged;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.ImeMode = ImeMode.NoControl;
            label7.Location = new Point(10, 195);
            label7.Name = "label7";
            label7.Size = new Size(66, 13);
            label7.TabIndex = 56;
            label7.Text = "Box padding";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.ImeMode = ImeMode.NoControl;
            label8.Location = new Point(198, 285);
            label8.Name = "label8";
            label8.Size = new Size(104, 13);
            label8.TabIndex = 58;
            label8.Text = "Default label method";
            // 
            // labelMessage
            // 
            labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelMessage.AutoEllipsis = true;
            labelMessage.ImeMode = ImeMode.NoControl;
            labelMessage.Location = new Point(198, 351);
            labelMessage.Name = "labelMessage";
            labelMessage.Size = new Size(311, 47);
            labelMessage.TabIndex = 59;
            labelMessage.Text = "By default, all points will be labeled. Using the \"Point click action\" in the plot view, labels can be individually turned off.";
            // 
            // treeViewParameters
            // 
            treeViewParameters.Dock = DockStyle.Fill;
            treeViewParameters.Location = new Point(0, 25);
            treeViewParameters.Name = "treeViewParameters";
            treeNode1.Name = "plotNode";
            treeNode1.Text = "Plot parameters";
            treeNode2.Name = "labelNode";
            treeNode2.Text = "Custom label parameters";
            treeViewParameters.Nodes.AddRange(new TreeNode[] { treeNode1, treeNode2 });
            treeViewParameters.Size = new Size(203, 105);
            treeViewParameters.TabIndex = 63;
            treeViewParameters.DoubleClick += TreeViewParameters_DoubleClick;
            // 
            // splitContainerExpression
            // 
            splitContainerExpression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            splitContainerExpression.Location = new Point(201, 152);
            splitContainerExpression.Name = "splitContainerExpression";
            // 
            // splitContainerExpression.Panel1
            // 
            splitContainerExpression.Panel1.Controls.Add(textBoxPreview);
            splitContainerExpression.Panel1.Controls.Add(toolStrip1);
            // 
            // splitContainerExpression.Panel2
            // 
            splitContainerExpression.Panel2.Controls.Add(treeViewParameters);
            splitContainerExpression.Panel2.Controls.Add(toolStrip2);
            splitContainerExpression.Size = new Size(308, 130);
            splitContainerExpression.SplitterDistance = 101;
            splitContainerExpression.TabIndex = 64;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripLabel1 });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(101, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(94, 22);
            toolStripLabel1.Text = "Label expression";
            // 
            // toolStrip2
            // 
            toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip2.Items.AddRange(new ToolStripItem[] { toolStripLabel2, buttonAddParameter, buttonRemoveParameter });
            toolStrip2.Location = new Point(0, 0);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Size = new Size(203, 25);
            toolStrip2.TabIndex = 0;
            toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new Size(66, 22);
            toolStripLabel2.Text = "Parameters";
            // 
            // buttonAddParameter
            // 
            buttonAddParameter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonAddParameter.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            buttonAddParameter.ImageTransparentColor = Color.Magenta;
            buttonAddParameter.Name = "buttonAddParameter";
            buttonAddParameter.Size = new Size(23, 22);
            buttonAddParameter.Text = "Add label parameter";
            buttonAddParameter.Click += ButtonAddParameter_Click;
            // 
            // buttonRemoveParameter
            // 
            buttonRemoveParameter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonRemoveParameter.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            buttonRemoveParameter.ImageTransparentColor = Color.Magenta;
            buttonRemoveParameter.Name = "buttonRemoveParameter";
            buttonRemoveParameter.Size = new Size(23, 22);
            buttonRemoveParameter.Text = "Remove label parameter";
            buttonRemoveParameter.Click += ButtonRemoveParameter_Click;
            // 
            // AnnotationSettings
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerExpression);
            Controls.Add(labelMessage);
            Controls.Add(label8);
            Controls.Add(upDownPadding);
            Controls.Add(label7);
            Controls.Add(upDownAngle);
            Controls.Add(label6);
            Controls.Add(comboBoxStyle);
            Controls.Add(label5);
            Controls.Add(upDownThickness);
            Controls.Add(label4);
            Controls.Add(upDownOffset);
            Controls.Add(label2);
            Controls.Add(buttonOutlineColor);
            Controls.Add(checkBoxShowLeader);
            Controls.Add(checkBoxShowOutline);
            Controls.Add(panelPreview);
            Controls.Add(label1);
            Controls.Add(radioButtonNone);
            Controls.Add(radioButtonShow);
            Controls.Add(checkBoxShowBox);
            Controls.Add(buttonBoxColor);
            Controls.Add(label15);
            Controls.Add(buttonLabelFont);
            Controls.Add(buttonAnnotationTextColor);
            Name = "AnnotationSettings";
            Size = new Size(524, 403);
            ((System.ComponentModel.ISupportInitialize)upDownOffset).EndInit();
            ((System.ComponentModel.ISupportInitialize)upDownThickness).EndInit();
            ((System.ComponentModel.ISupportInitialize)upDownAngle).EndInit();
            ((System.ComponentModel.ISupportInitialize)upDownPadding).EndInit();
            splitContainerExpression.Panel1.ResumeLayout(false);
            splitContainerExpression.Panel1.PerformLayout();
            splitContainerExpression.Panel2.ResumeLayout(false);
            splitContainerExpression.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerExpression).EndInit();
            splitContainerExpression.ResumeLayout(false);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

    }
}
