/*
 * A modal dialog that edits one string. The caller sets Input before ShowDialog, and Load copies
 * it into the text box. OK copies the text back into Input and keeps the dialog open when the text
 * is blank. Select File replaces the text with the path of a chosen file.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.ImportChemicalData.Properties;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public partial class InputBox : Form
    {
        /// <summary>
        /// Holds the starting text before the dialog opens and the entered text after it closes.
        /// </summary>
        public string Input { get; set; }

        public InputBox()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Input is overwritten even when the entry is then rejected below.
                Input = textBoxInput.Text;

                if (textBoxInput.Text.Trim().Equals("") || !IsValid())
                {
                    // The OK button's designer DialogResult would close the dialog, so resetting
                    // it to None keeps the dialog open after the warning.
                    this.DialogResult = DialogResult.None;
                    MessageBox.Show(Resources.msgInformValidZALNEVEXConnectionString);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private bool IsValid()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Filter = Resources.openDialogFilterZALNEVEXProjectFiles;

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen file's full path replaces whatever was typed.
                    textBoxInput.Text = fd.FileName;
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void InputBox_Load(object sender, EventArgs e)
        {
            try
            {
                // Load runs after the caller has set Input, so the preset value appears in the
                // box.
                this.textBoxInput.Text = Input;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
