// Stands in for Infragistics.Win.UltraWinEditors UltraTextEditor, UltraNumericEditor (with NumericType)
// and UltraDateTimeEditor: a text box with an Appearance, a text box that takes and gives numbers,
// and a date picker.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double, Decimal }

    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        Appearance appearance;
        public Appearance Appearance
        {
            get => appearance ?? (appearance = new Appearance());
            set
            {
                appearance = value;
                if (value == null) return;
                if (!value.BackColor.IsEmpty) BackColor = value.BackColor;
                if (!value.ForeColor.IsEmpty) ForeColor = value.ForeColor;
                var f = value.FontData.ToFont(Font);
                if (f != null) Font = f;
            }
        }
        /// <summary>Whether an empty editor stands for no value (Value is then null).</summary>
        public bool Nullable { get; set; } = true;
        public object Value { get => Nullable && Text.Length == 0 ? null : Text; set => Text = value?.ToString() ?? ""; }
    }

    /// <summary>A text box for a number of its NumericType; keys that cannot be part of a number are refused.</summary>
    public class UltraNumericEditor : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public UltraNumericEditor() { TextAlign = HorizontalAlignment.Right; }

        public NumericType NumericType { get; set; }
        /// <summary>
        /// PromptChar is only stored and no mask is shown, unlike the real editor, which fills
        /// empty mask positions with it.
        /// </summary>
        public char PromptChar { get; set; } = '_';
        public bool Nullable { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public event EventHandler ValueChanged;

        /// <summary>The number shown (int, double or decimal per NumericType); null while the editor is empty or not a number.</summary>
        public object Value
        {
            get
            {
                // Nullable is not read here, so an empty editor gives null whatever its setting,
                // whereas the real editor gives null only when Nullable is true.
                string t = Text.Trim();
                var c = CultureInfo.CurrentCulture;
                switch (NumericType)
                {
                    case NumericType.Integer: return int.TryParse(t, NumberStyles.Integer, c, out int i) ? (object)i : null;
                    case NumericType.Decimal: return decimal.TryParse(t, NumberStyles.Number, c, out decimal m) ? (object)m : null;
                    default: return double.TryParse(t, NumberStyles.Float | NumberStyles.AllowThousands, c, out double d) ? (object)d : null;
                }
            }
            set
            {
                Text = value == null || value is DBNull ? "" : Convert.ToString(NumericType == NumericType.Integer ? Convert.ToInt32(value, CultureInfo.CurrentCulture) : NumericType == NumericType.Decimal ? (object)Convert.ToDecimal(value, CultureInfo.CurrentCulture) : Convert.ToDouble(value, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var f = CultureInfo.CurrentCulture.NumberFormat;
            string ch = e.KeyChar.ToString();
            bool ok = char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || ch == f.NegativeSign
                || (NumericType != NumericType.Integer && (ch == f.NumberDecimalSeparator || (NumericType == NumericType.Double && (e.KeyChar == 'e' || e.KeyChar == 'E'))));
            if (!ok) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); ValueChanged?.Invoke(this, EventArgs.Empty); }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            object v = Value;
            if (v == null) { if (Text.Trim().Length > 0) e.Cancel = true; return; }
            double d = Convert.ToDouble(v, CultureInfo.CurrentCulture);
            if (MinValue != null && d < Convert.ToDouble(MinValue, CultureInfo.CurrentCulture)) Value = MinValue;
            if (MaxValue != null && d > Convert.ToDouble(MaxValue, CultureInfo.CurrentCulture)) Value = MaxValue;
        }
    }

    public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// Value is the DateTimePicker's DateTime, which can never be null, unlike the real editor,
        /// whose Value is an object that may be null.
        /// </summary>
        public UltraDateTimeEditor() { Format = DateTimePickerFormat.Short; }
        /// <summary>The date shown, as a DateTime.</summary>
        public DateTime DateTime { get => Value; set => Value = value; }
    }
}
