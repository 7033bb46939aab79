/*
 * Shows a dialog where the user either types a new value or picks one from a drop-down of existing
 * items, with an optional caller-supplied Validation delegate checking the typed value. The
 * constructor fills the list and turns the open option and list off when there are no items, and
 * OK starts disabled. Each text edit and each radio switch reruns the delegate, enabling or
 * disabling OK and showing its message in errorLabel. The OK click checks the create value once
 * more before setting DialogResult. Callers then read UserChooseOpen to pick between CreateValue
 * and OpenValue.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace GALMETRA.DataManagement.Core
{
    public partial class CreateOrOpenInputBox : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Custom validation to call on input text.
        /// </summary>
        private Validation m_validation_delegate = null;

        /// <summary>
        /// Help topic name for this dialog box.
        /// </summary>
        private string m_help_topic_name = string.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// Sets the form title.
        /// </summary>
        public string FormTitle { get { return Text; } set { Text = value; } }

        /// <summary>
        /// Custom validation to call on input text.
        /// </summary>
        public Validation ValidationDelegate { set { m_validation_delegate = value; } }

        /// <summary>
        /// Help topic name for this dialog box.
        /// </summary>
        public string HelpTopicName { set { m_help_topic_name = value; } }

        /// <summary>
        /// Open radio button text.
        /// </summary>
        public string RadioButtonOpenText { set { radioButtonOpen.Text = value; } }

        /// <summary>
        /// Create radio button text.
        /// </summary>
        public string RadioButtonCreateText { set { radioButtonCreate.Text = value; } }

        /// <summary>
        /// Get or set value for the text box.
        /// </summary>
        public string CreateValue { get { return textBoxCreate.Text; } set { textBoxCreate.Text = value; } }

        /// <summary>
        /// Create or select an value.
        /// </summary>
        public string OpenValue { get { return comboBoxList.Text; } set { comboBoxList.Text = value; } }

        /// <summary>
        /// Input text accepts only letter or digit.
        /// </summary>
        public bool AcceptLetterOrDigitOnly { get; set; }

        /// <summary>
        /// True - user selected the open option.
        /// </summary>
        public bool UserChooseOpen { get { return radioButtonOpen.Checked; } }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="existentItems">Value for the combo box.</param>
        public CreateOrOpenInputBox(string[] existentItems)
            :base()
        {   
            // InitializeComponent must run before any control field is used, and errorLabel is
            // cleared so no message shows before the first check.
            InitializeComponent();
            errorLabel.Text = string.Empty;

            // existentItems must not be null; an empty array leaves the dialog in create-only
            // mode.
            comboBoxList.Items.AddRange(existentItems);

            if (existentItems.Length == 0)
            {
                radioButtonOpen.Enabled = false;
            }

            // Selecting the first item makes OpenValue non-empty when Open is chosen.
            if (comboBoxList.Items.Count > 0)
            {
                comboBoxList.SelectedIndex = 0;
            }
            else
            {
                comboBoxList.Enabled = false;
            }

            // OK stays off until TextChanged runs; setting CreateValue after construction fires
            // that event, so it can enable OK before the dialog is shown.
            buttonOK.Enabled = false;
            textBoxCreate.Focus();
        }

        private void textBoxCreate_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Example: typing "my file-1!" gives "my_file-1": the space becomes '_', '-' is
                // kept, '!' is dropped, and control keys such as Backspace pass through.
                if (AcceptLetterOrDigitOnly)
                {
                    if (char.IsWhiteSpace(e.KeyChar))
                    {
                        e.KeyChar = '_';
                    }
                    else if (!char.IsLetterOrDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                    {
                        if (!e.KeyChar.Equals('-'))
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so one switch runs it twice, once for each
        /// button. It reads the Checked state rather than the sender, so both runs give the same
        /// result.
        /// </summary>
        private void radioButtonCreate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonCreate.Checked)
                {
                    textBoxCreate.Enabled = true;
                    comboBoxList.Enabled = false;
                    string validationError;
                    // Only a failing value changes OK here; a passing value leaves OK and
                    // errorLabel as they were.
                    if (m_validation_delegate != null && !m_validation_delegate(CreateValue, out validationError))
                    {
                        buttonOK.Enabled = false;
                        errorLabel.Text = validationError;
                    }
                }
                else if (comboBoxList.Items.Count > 0)
                {
                    textBoxCreate.Enabled = false;
                    comboBoxList.Enabled = true;
                    buttonOK.Enabled = true;
                    errorLabel.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool ok = true;
            // The Open choice closes without validation, while Create rechecks the text at click
            // time. On failure the message is shown and the text is selected for retyping; an
            // exception also leaves ok false, so the dialog stays open.
            if (radioButtonCreate.Checked)
            {
                ok = false;
                try
                {
                    if (m_validation_delegate == null)
                    {
                        ok = true;
                    }
                    else
                    {
                        string validationError;
                        if (m_validation_delegate(CreateValue, out validationError))
                        {
                            ok = true;
                        }
                        else
                        {
                            Common.Messaging.ShowErrorMessage(validationError);
                            textBoxCreate.SelectAll();
                            textBoxCreate.Focus();
                        }
                    }
                }
                catch (Exception exception)
                {
                    Common.Messaging.LogAndShowErrorMessage(exception);
                }
            }

            if (ok)
            {
                // Setting DialogResult closes the modal dialog with OK.
                DialogResult = DialogResult.OK;
            }
        }

        private void textBoxCreate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string validationError;
                // With no delegate any text, including an empty one, enables OK.
                if (m_validation_delegate != null && !m_validation_delegate(CreateValue, out validationError))
                {
                    buttonOK.Enabled = false;
                    errorLabel.Text = validationError;
                }
                else
                {
                    buttonOK.Enabled = true;
                    errorLabel.Text = string.Empty;
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The cursor is reset after the catch, so it is restored even when showing help
            // throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                Services.CoreServices.Help.ShowHelpTopic(this, m_help_topic_name);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns true when the value is acceptable; otherwise returns false and sets
        /// errorMessage, which is shown in errorLabel or a message box.
        /// </summary>
        public delegate bool Validation(string value, out string errorMessage);
    }
}
