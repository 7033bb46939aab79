using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// A labelled text box that checks its value when it is validated (e.g. by
    /// ContainerControl.ValidateChildren): required value, letters and digits only, values already
    /// in use and custom rules, in that order. A failure shows its message beside the box and
    /// cancels the validation.
    /// </summary>
    public class ValidatingTextBox : UserControl
    {
        public delegate void ValueChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised whenever the text changes.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        private readonly Label m_label = new Label();
        private readonly TextBox m_textBox = new TextBox();
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();

        public ValidatingTextBox()
        {
            m_label.AutoSize = true;
            m_label.Dock = DockStyle.Left;
            m_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_textBox.Dock = DockStyle.Fill;
            m_textBox.TextChanged += (s, e) => ValueChanged?.Invoke(this, e);
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            Controls.Add(m_textBox);
            Controls.Add(m_label);
            Height = m_textBox.PreferredHeight;
            RestrictedValues = new List<string>();
            CustomValidations = new List<TextBoxValidation>();
            ValueRequiredError = "A value is required for this field.";
            AlphaNumericValueError = "This value can only contain letters and number.";
            RestrictedValueError = "This value cannot be used.";
        }

        /// <summary>
        /// Gets or sets the caption shown left of the box; empty hides it.
        /// </summary>
        [Category("Appearance")]
        public string Label
        {
            get { return m_label.Text; }
            set { m_label.Text = value; m_label.Visible = !string.IsNullOrEmpty(value); }
        }

        [Category("Data")]
        public string Value
        {
            get { return m_textBox.Text; }
            set { m_textBox.Text = value; }
        }

        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return m_textBox.MaxLength; }
            set { m_textBox.MaxLength = value; }
        }

        public bool ValueRequired { get; set; }
        public string ValueRequiredError { get; set; }

        /// <summary>
        /// When true, only letters and digits are accepted.
        /// </summary>
        public bool AlphaNumeric { get; set; }
        public string AlphaNumericValueError { get; set; }

        /// <summary>
        /// Values refused, compared trimmed and ignoring case.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> RestrictedValues { get; private set; }
        public string RestrictedValueError { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TextBoxValidation> CustomValidations { get; private set; }

        /// <summary>
        /// Gets the message of the last failed check, or null when the value passed.
        /// </summary>
        [Browsable(false)]
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Empties the box and clears any error shown.
        /// </summary>
        public void Reset()
        {
            m_textBox.Text = string.Empty;
            ErrorMessage = null;
            m_errorProvider.SetError(m_textBox, string.Empty);
        }

        /// <summary>
        /// Runs the checks on the current value and shows the first failure; returns true when
        /// the value passes.
        /// </summary>
        public bool ValidateValue()
        {
            ErrorMessage = FindError();
            m_errorProvider.SetError(m_textBox, ErrorMessage ?? string.Empty);
            return ErrorMessage == null;
        }

        private string FindError()
        {
            string value = m_textBox.Text;
            if (string.IsNullOrWhiteSpace(value))
                return ValueRequired ? ValueRequiredError : null;
            if (AlphaNumeric && !value.All(char.IsLetterOrDigit))
                return AlphaNumericValueError;
            if (RestrictedValues.Any(v => v != null && string.Equals(v.Trim(), value.Trim(), StringComparison.CurrentCultureIgnoreCase)))
                return RestrictedValueError;
            foreach (TextBoxValidation validation in CustomValidations)
            {
                if (!validation.ValidateData(m_textBox))
                    return validation.ErrorMessage ?? string.Empty;
            }
            return null;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!ValidateValue())
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
