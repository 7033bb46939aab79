/*
 * A small dialog in which the user picks one name from a fixed drop-down list. The constructor
 * fills the list and preselects a given name. OK is enabled only while something is picked, and
 * the caller reads SelectedValue after the dialog closes. Title, Label and HelpTopicName set the
 * caption, the prompt and an optional Help button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Asks the user to pick one of a list of existing names (a template, a saved view) to open.
    /// OK is enabled only while a name is picked; SelectedValue holds it afterwards.
    /// </summary>
    public class OpenInputBox : BaseForm
    {
        /// <summary>
        /// This is never null, because the setter turns null into an empty string.
        /// </summary>
        private string m_helpTopicName = string.Empty;

        private Label labelMessage;
        private ComboBox comboBoxItems;
        private Button buttonOk;
        private Button buttonCancel;
        private Button buttonHelp;

        /// <summary>
        /// items are offered in the given order; selectedValue, when it is one of them, is picked
        /// at start.
        /// </summary>
        public OpenInputBox(List<string> items, string selectedValue)
        {
            InitializeComponent();
            comboBoxItems.Items.AddRange(items.ToArray());
            // A preselected name that is not among the items is ignored, so nothing is picked at
            // the start.
            if (!string.IsNullOrEmpty(selectedValue) && items.Contains(selectedValue))
            {
                comboBoxItems.SelectedItem = selectedValue;
            }
            // This covers the case where nothing was preselected, so no selection change has
            // enabled or disabled OK yet.
            buttonOk.Enabled = comboBoxItems.SelectedIndex >= 0;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Label
        {
            get { return labelMessage.Text; }
            set { labelMessage.Text = value; }
        }

        /// <summary>
        /// The help topic shown by the Help button; the button is shown only when a topic is set.
        /// </summary>
        public string HelpTopicName
        {
            get { return m_helpTopicName; }
            set
            {
                m_helpTopicName = value ?? string.Empty;
                buttonHelp.Visible = m_helpTopicName.Length > 0;
            }
        }

        /// <summary>
        /// The picked name; empty when none is picked.
        /// </summary>
        public string SelectedValue
        {
            // The items are strings, so the cast gives the picked name. With nothing picked, an
            // empty string is returned instead of null.
            get { return comboBoxItems.SelectedItem as string ?? string.Empty; }
        }

        private void ComboBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonOk.Enabled = comboBoxItems.SelectedIndex >= 0;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Services.CoreServices.Help.ShowHelpTopic(this, m_helpTopicName);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the controls by hand. The drop-down only accepts listed names, never typed ones.
        /// OK and Cancel close the dialog through their DialogResult. Help starts hidden and only
        /// shows the topic, leaving the dialog open.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.comboBoxItems = new ComboBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(0, 13);
            // 
            // comboBoxItems
            // 
            this.comboBoxItems.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxItems.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxItems.Location = new System.Drawing.Point(12, 32);
            this.comboBoxItems.Name = "comboBoxItems";
            this.comboBoxItems.Size = new System.Drawing.Size(370, 21);
            this.comboBoxItems.TabIndex = 0;
            this.comboBoxItems.SelectedIndexChanged += new EventHandler(this.ComboBoxItems_SelectedIndexChanged);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(226, 68);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(307, 68);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonHelp.Location = new System.Drawing.Point(12, 68);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Visible = false;
            this.buttonHelp.Click += new EventHandler(this.ButtonHelp_Click);
            // 
            // OpenInputBox
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(394, 103);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.comboBoxItems);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenInputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
