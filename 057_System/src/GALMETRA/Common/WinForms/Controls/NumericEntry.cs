using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace GALMETRA.Common.WinForms.Controls
{
    /// <summary>
    /// A text box for one number. Typing is limited to what can form a number (digits, one
    /// decimal separator and exponent, a leading minus when Min is negative; digits only with
    /// IntegerOnly). On leaving the box, text that is no number goes back to the last accepted
    /// value, and a number outside Min..Max is set to the nearer limit.
    /// </summary>
    public class NumericEntry : TextBox
    {
        private double? m_lastValue;

        public NumericEntry()
        {
            Min = double.MinValue;
            Max = double.MaxValue;
        }

        /// <summary>
        /// When true, only whole numbers are accepted.
        /// </summary>
        [DefaultValue(false)]
        public bool IntegerOnly { get; set; }

        /// <summary>
        /// When true, the box may be left empty (Value null).
        /// </summary>
        [DefaultValue(false)]
        public bool Nullable { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the number shown; null for an empty box.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double? Value
        {
            get { return TryParse(Text, out double value) ? value : (double?)null; }
            set
            {
                m_lastValue = value;
                Text = value.HasValue ? value.Value.ToString(IntegerOnly ? "0" : "G", CultureInfo.CurrentCulture) : string.Empty;
            }
        }

        /// <summary>
        /// Gets the number shown, or 0 when the box is empty.
        /// </summary>
        [Browsable(false)]
        public double ValueAsDouble
        {
            get { return Value ?? 0; }
        }

        /// <summary>
        /// Gets the number shown rounded to a whole number, or 0 when the box is empty.
        /// </summary>
        [Browsable(false)]
        public int ValueAsInt
        {
            get { return (int)Math.Round(ValueAsDouble, MidpointRounding.AwayFromZero); }
        }

        /// <summary>
        /// Returns true when the character may be typed at the caret.
        /// </summary>
        protected bool IsAllowed(char c)
        {
            if (char.IsControl(c) || char.IsDigit(c))
                return true;
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string text = Text.Remove(SelectionStart, SelectionLength);
            if (format.NegativeSign.IndexOf(c) >= 0)
            {
                // A minus opens the number, or the exponent right after 'e'.
                if (SelectionStart == 0)
                    return Min < 0 && text.IndexOf(c) < 0;
                return !IntegerOnly && char.ToUpperInvariant(text[SelectionStart - 1]) == 'E';
            }
            if (IntegerOnly)
                return false;
            if (format.NumberDecimalSeparator.IndexOf(c) >= 0)
                return text.IndexOf(format.NumberDecimalSeparator, StringComparison.Ordinal) < 0 && text.IndexOfAny(new[] { 'e', 'E' }) < 0;
            if (c == 'e' || c == 'E')
                return SelectionStart > 0 && text.IndexOfAny(new[] { 'e', 'E' }) < 0;
            return false;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!IsAllowed(e.KeyChar))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            CommitText();
            base.OnValidating(e);
        }

        /// <summary>
        /// Applies the rules of leaving the box to the text typed.
        /// </summary>
        public void CommitText()
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                Value = Nullable ? null : m_lastValue;
                return;
            }
            if (!TryParse(Text, out double value))
            {
                Value = m_lastValue;
                return;
            }
            Value = Math.Max(Min, Math.Min(Max, value));
        }

        private bool TryParse(string text, out double value)
        {
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                return false;
            if (IntegerOnly && Math.Abs(value % 1) > 0)
                return false;
            return true;
        }
    }
}
