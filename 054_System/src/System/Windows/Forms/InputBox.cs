/*
 * Prompts for one line of text and keeps the dialog open until the text passes every check. OK
 * runs the built-in rules of CheckRules first (required value, restricted values, added
 * TextBoxValidation rules), then the Validation delegate, then Validation2 with
 * ExtraInformationForValidation. The first failure puts its message on the error provider beside
 * the text box, selects the text and leaves the dialog open. Only when nothing fails is
 * DialogResult set to OK. The static Show wraps the whole exchange and returns null on cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;

namespace System.Windows.Forms
{
    // Inside System.Windows.Forms this name would bind to the namespace System.Messaging.
    using Messaging = GALMETRA.Common.Messaging;
    public partial class InputBox : Form
    {
        /// <summary>
        /// Returns true to accept value; on false, errorMessage is shown beside the text box.
        /// </summary>
        public delegate bool Validation(string value, out string errorMessage);
        /// <summary>
        /// Like Validation, with the caller's ExtraInformationForValidation passed first.
        /// </summary>
        public delegate bool Validation2(object extraInformationForValidation, string value, out string errorMessage);

        private Validation m_validationDelegate = null;

        private Validation2 m_validationDelegate2 = null;

        private IHelpProvider m_helpProvider;

        /// <summary>
        /// Topic passed to the help provider; stays null until HelpTopicName is set.
        /// </summary>
        private string m_helpTopicName;

        public string DescriptionText
        {
            set { this.labelMessage.Text = value; }
        }

        public string HelpTopicName 
        {
            set { m_helpTopicName = value; }
        }

        public string Value
        {
            get { return this.textBoxInput.Text; }
            set { this.textBoxInput.Text = value; }
        }

        /// <summary>
        /// Passed unchanged to the Validation2 delegate and read nowhere else.
        /// </summary>
        public object ExtraInformationForValidation
        {
            get;
            set;
        }

        /// <summary>
        /// MaxLength limits what the user types or pastes; text assigned through Value in code is
        /// not cut to it.
        /// </summary>
        public int TextMaxLength
        {
            get
            {
                return this.textBoxInput.MaxLength;
            }
            set
            {
                this.textBoxInput.MaxLength = value;
            }
        }

        /// <summary>
        /// Filters keystrokes only, through TextBox_KeyPress; a default set through Value is not
        /// checked.
        /// </summary>
        public bool AcceptLetterOrDigitOnly
        {
            get;
            set;
        }

        public Validation ValidationDelegate
        {
            set { this.m_validationDelegate = value; }
        }

        public Validation2 Validation2Delegate
        {
            set { this.m_validationDelegate2 = value; }
        }

        /// <summary>
        /// Values the input may not take (compared trimmed and ignoring case), e.g. names in use.
        /// </summary>
        public List<string> RestrictedValues { get; set; } = new List<string>();

        /// <summary>
        /// Shown when a restricted value is entered; null falls back to the ValueAlreadyExists
        /// resource.
        /// </summary>
        public string RestrictedValuesErrorMessage { get; set; }

        /// <summary>
        /// When true, OK refuses an empty or blank value.
        /// </summary>
        public bool ValueRequired { get; set; }

        /// <summary>
        /// Shown for a blank required value; null falls back to the ValueRequired resource.
        /// </summary>
        public string ValueRequiredErrorMessage { get; set; }

        private readonly List<TextBoxValidation> m_validations = new List<TextBoxValidation>();

        /// <summary>
        /// Adds a rule the value must pass before OK closes the dialog.
        /// </summary>
        public void AddValidation(TextBoxValidation validation)
        {
            this.m_validations.Add(validation);
        }

        /// <summary>
        /// Checks ValueRequired, RestrictedValues and the added rules; returns the first failure's
        /// message, or null when the value passes them all.
        /// </summary>
        private string CheckRules()
        {
            // Required is checked first, so a blank entry reports the required message even if
            // blank is also restricted.
            if (this.ValueRequired && string.IsNullOrWhiteSpace(this.Value))
                return this.ValueRequiredErrorMessage ?? GALMETRA.Common.Properties.Resources.ValueRequired;
            // Null entries are skipped and a null list turns this check off. Example: with "Alpha"
            // restricted, " alpha " is refused.
            if (this.RestrictedValues != null && this.RestrictedValues.Any(v => v != null && string.Equals(v.Trim(), this.Value.Trim(), StringComparison.CurrentCultureIgnoreCase)))
                return this.RestrictedValuesErrorMessage ?? GALMETRA.Common.Properties.Resources.ValueAlreadyExists;
            foreach (TextBoxValidation validation in this.m_validations)
            {
                // Rules run in the order added and stop at the first failure. A rule with no
                // message returns an empty string, which still counts as failure because only null
                // means pass.
                if (!validation.ValidateData(this.textBoxInput))
                    return validation.ErrorMessage ?? string.Empty;
            }
            return null;
        }

        /// <summary>
        /// Without a help provider the help button is hidden.
        /// </summary>
        public InputBox(IHelpProvider helpProvider)
        {
            this.InitializeComponent();
            this.m_helpProvider = helpProvider;
            if(this.m_helpProvider == null)
                this.buttonHelp.Visible = false;
        }

        public InputBox()
            : this(null)
        {
            
        }

        public InputBox(string title, string message)
            : this(title, message, null)
        {            
        }

        public InputBox(string title, string message, IHelpProvider helpProvider)
        {
            this.InitializeComponent();
            this.Text = title;
            this.labelMessage.Text = message;
            this.m_helpProvider = helpProvider;
            if (this.m_helpProvider == null)
                this.buttonHelp.Visible = false;
        }

        private void InputBox_Load(object sender, EventArgs e)
        {
            try
            {
                // Selecting prefilled text lets the first keystroke replace it.
                if (textBoxInput.Text != "")
                    textBoxInput.SelectAll();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        //Accepts only letters, digits, white space, '_', '.' and '-'; other keys are ignored

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!this.AcceptLetterOrDigitOnly)
                return;

            try
            {
                // Control characters pass, so Backspace and clipboard shortcuts still work;
                // setting Handled drops the key. Example: '@' or '/' is dropped, while 'é' passes
                // as a letter.
                if (!(Char.IsLetterOrDigit(e.KeyChar) || Char.IsControl(e.KeyChar) 
                    || e.KeyChar == '_' || e.KeyChar == '.' || e.KeyChar == '-' || Char.IsWhiteSpace(e.KeyChar)))
                {
                     e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            bool ok = false;
            try
            {
                // Clears the previous error first, so a value that now passes loses the earlier
                // warning.
                this.errorProvider1.SetError(this.textBoxInput, string.Empty);                

                string errorMessage = this.CheckRules();
                if (errorMessage != null)
                {
                    this.errorProvider1.SetError(this.textBoxInput, errorMessage);
                    this.textBoxInput.SelectAll();
                    this.textBoxInput.Focus();
                    return;
                }

                // With neither delegate set, passing CheckRules is enough.
                if (this.m_validationDelegate == null && this.m_validationDelegate2 == null)
                {
                    ok = true;
                }
                else if (this.m_validationDelegate != null)
                {
                    if (this.m_validationDelegate(this.Value, out errorMessage))
                    {
                        ok = true;
                    }
                    else
                    {
                        this.errorProvider1.SetError(this.textBoxInput, errorMessage);
                        this.textBoxInput.SelectAll();
                        this.textBoxInput.Focus();
                    }
                }

                // This runs only when the first validator is not set or has passed. A pass here
                // sets ok, and a failure here clears it.
                if (this.m_validationDelegate2 != null && (ok || this.m_validationDelegate == null))
                {
                    if (this.m_validationDelegate2(this.ExtraInformationForValidation, this.Value, out errorMessage))
                    {
                        ok = true;
                    }
                    else
                    {
                        ok = false;
                        this.errorProvider1.SetError(this.textBoxInput, errorMessage);
                        this.textBoxInput.SelectAll();
                        this.textBoxInput.Focus();
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the checks are logged and shown instead of escaping the click
                // handler.
                Messaging.LogAndShowErrorMessage(ex);
            }

            // Setting DialogResult on a modal form closes it; otherwise the dialog stays open for
            // another try.
            if (ok)
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the help provider's work and is reset afterwards, also after
            // a failure, since the catch handles it.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (m_helpProvider != null)
                {
                    m_helpProvider.ShowHelpTopic(this, m_helpTopicName);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns null when the dialog ends any way but OK, and the entered text otherwise, which
        /// may be empty. No rules or delegates are set here, so any text is accepted.
        /// </summary>
        public static string Show(string title, string message, string defaultValue)
        {
            InputBox inputBox = new InputBox();
            inputBox.Text = title;
            inputBox.DescriptionText = message;
            inputBox.Value = defaultValue;
            if (inputBox.ShowDialog() != DialogResult.OK)
                return null;
            return inputBox.Value;
        }
    }
}
