/*
 * Declares a delegate for checking field names and a modal form that collects a new table field's
 * definition. The type list comes from ZALNEVEXDataTypeMappings.ShortList. EnableControls runs
 * whenever the type or the auto-increment box changes, and it keeps the size, auto-increment and
 * allow-null controls enabled only where they apply. OK checks, in order, the caller's name
 * delegate, the reserved name "station", that a type is chosen, and the default value, and closes
 * with OK only when all pass. The caller then reads the field's definition from the public
 * properties.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.TemplateManager.Properties;

namespace GALMETRA.DataManagement.TemplateManager
{
    /// <summary>
    /// Checks a new field name for a table; false with the message to show when it is refused.
    /// </summary>
    public delegate bool ValidateFieldNameHandler(string value, Table table, out string errorMessage);

    /// <summary>
    /// Asks for a new field of a table: its name, data type (with the size of a text), whether it
    /// counts up by itself, may stay empty, and its default value. OK closes only on a valid field.
    /// </summary>
    public class AddNewFieldForm : BaseForm
    {
        private readonly Label labelDescription = new Label();
        private readonly Label labelName = new Label();
        private readonly TextBox textBoxName = new TextBox();
        private readonly Label labelDataType = new Label();
        private readonly ComboBox comboBoxDataType = new ComboBox();
        private readonly Label labelSize = new Label();
        private readonly NumericUpDown numericSize = new NumericUpDown();
        private readonly CheckBox checkBoxAutoIncrement = new CheckBox();
        private readonly CheckBox checkBoxAllowNull = new CheckBox();
        private readonly Label labelDefault = new Label();
        private readonly TextBox textBoxDefault = new TextBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        /// <summary>
        /// Marks the control behind the last refusal; it is cleared at the start of every OK click.
        /// </summary>
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public AddNewFieldForm()
        {
            Text = Resources.inputBoxTitleForAddField;
            ClientSize = new Size(360, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            labelDescription.Text = Resources.inputBoxDescriptionTextForAddField;
            labelDescription.SetBounds(12, 9, 336, 30);
            labelName.Text = Resources.ColumnName;
            labelName.SetBounds(12, 48, 100, 20);
            textBoxName.SetBounds(118, 45, 220, 20);
            // Keystrokes rejected by NameRestriction are marked handled and not typed; text pasted
            // into the box does not raise KeyPress.
            textBoxName.KeyPress += (s, e) => e.Handled = !NameRestriction.ValidKeyPressed(e.KeyChar);
            labelDataType.Text = Resources.DataType;
            labelDataType.SetBounds(12, 78, 100, 20);
            comboBoxDataType.SetBounds(118, 75, 220, 21);
            comboBoxDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are the mapping objects themselves; SelectedMapping and FieldType cast
            // them back.
            comboBoxDataType.Items.AddRange(ZALNEVEXDataTypeMappings.ShortList.Cast<object>().ToArray());
            // A type change re-runs EnableControls, so the size and auto-increment controls follow
            // the chosen type.
            comboBoxDataType.SelectedIndexChanged += (s, e) => EnableControls();
            labelSize.Text = Resources.DataTypeText;
            labelSize.SetBounds(12, 108, 100, 20);
            numericSize.SetBounds(118, 105, 80, 20);
            numericSize.Minimum = 1;
            numericSize.Maximum = 4000;
            // Text sizes run from 1 to 4000, preset to 255; the value is used only for string
            // entries that have no size of their own.
            numericSize.Value = 255;
            checkBoxAutoIncrement.Text = Resources.AutoIncrement;
            checkBoxAutoIncrement.SetBounds(118, 132, 220, 20);
            // Toggling auto-increment re-runs EnableControls, so allow-null follows it.
            checkBoxAutoIncrement.CheckedChanged += (s, e) => EnableControls();
            checkBoxAllowNull.Text = Resources.AllowNull;
            checkBoxAllowNull.SetBounds(118, 156, 220, 20);
            // Fields may stay empty by default, so an empty default value is accepted unless this
            // box is cleared.
            checkBoxAllowNull.Checked = true;
            labelDefault.Text = "Default value";
            labelDefault.SetBounds(12, 185, 100, 20);
            textBoxDefault.SetBounds(118, 182, 220, 20);
            buttonOK.Text = "OK";
            buttonOK.SetBounds(192, 216, 75, 25);
            buttonOK.Click += ButtonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(273, 216, 75, 25);
            // Only Cancel closes by itself; OK closes from its handler after validation.
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelDescription, labelName, textBoxName, labelDataType, comboBoxDataType, labelSize, numericSize,
                checkBoxAutoIncrement, checkBoxAllowNull, labelDefault, textBoxDefault, buttonOK, buttonCancel });
        }

        /// <summary>
        /// Optional; when it is null, the name is checked only against the reserved name and the
        /// key filter.
        /// </summary>
        public ValidateFieldNameHandler ValidateFieldNameDelegate { get; set; }

        /// <summary>
        /// Handed to ValidateFieldNameDelegate; the form itself does not read it otherwise.
        /// </summary>
        public Table Table { get; set; }

        public int FieldNameMaxLength
        {
            get { return textBoxName.MaxLength; }
            set { textBoxName.MaxLength = value; }
        }

        public string FieldName
        {
            // Trimmed, so the name checks and the caller see the name without surrounding spaces.
            get { return textBoxName.Text.Trim(); }
        }

        /// <summary>
        /// The chosen type; setting it selects the first entry of that type.
        /// </summary>
        public DataType FieldType
        {
            // With no selection the getter falls back to Integer; OK never closes in that case, so
            // after OK the type is always a chosen one.
            get { return SelectedMapping?.DataType ?? DataType.Integer; }
            set
            {
                // If no entry has that type, FirstOrDefault gives null and the selection is
                // cleared.
                comboBoxDataType.SelectedItem = comboBoxDataType.Items.Cast<ZALNEVEXDataTypeMapping>().FirstOrDefault(m => m.DataType == value);
                // Called directly because SelectedIndexChanged does not fire when the same item is
                // selected again.
                EnableControls();
            }
        }

        /// <summary>
        /// The size of a text: the entry's own size, or the one typed where the entry has none.
        /// </summary>
        public int FieldSize
        {
            get
            {
                ZALNEVEXDataTypeMapping mapping = SelectedMapping;
                // Non-text types report 0; e.g. an Integer entry gives 0.
                if (mapping == null || mapping.DataType != DataType.String)
                    return 0;
                // E.g. an entry with Size 50 gives 50 whatever the box shows, while an entry with
                // Size 0 gives the typed value, 255 unless changed.
                return mapping.Size > 0 ? mapping.Size : (int)numericSize.Value;
            }
        }

        public bool IdentityField
        {
            // The checkbox can stay checked after the user switches to a type that is not a whole
            // number; because it is then disabled, a Double field never reports identity.
            get { return checkBoxAutoIncrement.Enabled && checkBoxAutoIncrement.Checked; }
            set { checkBoxAutoIncrement.Checked = value; }
        }

        public bool Nullable
        {
            get { return checkBoxAllowNull.Checked; }
        }

        public string DefaultValue
        {
            get { return textBoxDefault.Text; }
        }

        private ZALNEVEXDataTypeMapping SelectedMapping
        {
            get { return comboBoxDataType.SelectedItem as ZALNEVEXDataTypeMapping; }
        }

        private void EnableControls()
        {
            ZALNEVEXDataTypeMapping mapping = SelectedMapping;
            // Size is editable only for a text entry without a fixed size, matching how FieldSize
            // chooses its value.
            numericSize.Enabled = mapping != null && mapping.DataType == DataType.String && mapping.Size <= 0;
            // Only whole numbers can count up by themselves; such a field is never empty.
            checkBoxAutoIncrement.Enabled = mapping != null && IsWholeNumber(mapping.DataType);
            // IdentityField reads the Enabled state set on the line above, so this line must
            // follow that one.
            checkBoxAllowNull.Enabled = !IdentityField;
            // An identity field is forced to not-null; switching away later re-enables allow-null
            // but leaves it unchecked.
            if (IdentityField)
                checkBoxAllowNull.Checked = false;
        }

        private static bool IsWholeNumber(DataType type)
        {
            // Only these four integer types qualify; Single and Double do not.
            return type == DataType.Byte || type == DataType.SmallInteger || type == DataType.Integer || type == DataType.BigInteger;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                errorProvider.Clear();
                string error;
                // The name is validated first, and the delegate's error text is shown both beside
                // the name box and in a message.
                if (ValidateFieldNameDelegate != null && !ValidateFieldNameDelegate(FieldName, Table, out error))
                {
                    errorProvider.SetError(textBoxName, error);
                    Messaging.ShowInformationMessage(error);
                    return;
                }
                // Compared ignoring case, so "Station" and "STATION" are refused too; only a
                // message is shown, with no error marker.
                if (FieldName.Equals("station", StringComparison.OrdinalIgnoreCase))
                {
                    Messaging.ShowInformationMessage(Resources.FieldWithNameStationNotAllowed);
                    return;
                }
                if (SelectedMapping == null)
                {
                    errorProvider.SetError(comboBoxDataType, Resources.FieldTypeNotSelected);
                    Messaging.ShowInformationMessage(Resources.FieldTypeNotSelected);
                    return;
                }
                // The default value is checked last because the check depends on the type, the
                // size, nullability and identity.
                if (!ValidDefaultValue(out error))
                {
                    errorProvider.SetError(textBoxDefault, error);
                    Messaging.ShowInformationMessage(error);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A field that may not stay empty needs a default value (the table may hold rows already),
        /// unless it counts up by itself; a default must fit the type and, for a text, its size.
        /// </summary>
        private bool ValidDefaultValue(out string error)
        {
            error = null;
            string value = DefaultValue;
            // An empty or whitespace-only default is accepted for a nullable or identity field;
            // any other field needs a default.
            if (string.IsNullOrWhiteSpace(value))
            {
                if (!Nullable && !IdentityField)
                {
                    error = Resources.NotNullableFieldHasNoDefault;
                    return false;
                }
                return true;
            }
            // An identity field produces its own values, so any default given for it is refused.
            if (IdentityField)
            {
                error = Resources.InvalidTypeForAutoIncrement;
                return false;
            }
            bool valid;
            switch (FieldType)
            {
                case DataType.Byte:
                case DataType.SmallInteger:
                case DataType.Integer:
                case DataType.BigInteger:
                    // All four whole-number types accept any text that parses as a long in the
                    // current culture.
                    valid = long.TryParse(value, out _);
                    break;
                case DataType.Single:
                case DataType.Double:
                    // Single and Double both parse as double in the current culture.
                    valid = double.TryParse(value, out _);
                    break;
                case DataType.Boolean:
                    // Boolean accepts true or false in any letter case, as well as 0 and 1.
                    valid = bool.TryParse(value, out _) || value == "0" || value == "1";
                    break;
                case DataType.Date:
                case DataType.Time:
                case DataType.DateTime:
                    // Date, Time and DateTime share one DateTime parse in the current culture.
                    valid = DateTime.TryParse(value, out _);
                    break;
                case DataType.String:
                    // For text only the length is checked; e.g. with size 10 a default of 12
                    // characters is refused, while one of 10 characters passes.
                    if (value.Length > FieldSize && FieldSize > 0)
                    {
                        error = Resources.tooBigDefaultValue;
                        return false;
                    }
                    valid = true;
                    break;
                default:
                    // Types without a case accept any default text.
                    valid = true;
                    break;
            }
            if (!valid)
                error = string.Format(Resources.InvalidFieldDefaultValue, value);
            return valid;
        }
    }
}
