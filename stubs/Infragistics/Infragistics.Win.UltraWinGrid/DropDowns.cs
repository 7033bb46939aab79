// Stands in for UltraDropDown (a grid used as a column's value list), UltraCombo (a combo box
// whose list is a bound grid) and CheckedListSettings of Infragistics.Win.UltraWinGrid.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public abstract class UltraDropDownBase : UltraGridBase, IValueList
    {
        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        protected override void OnInitializeLayout(InitializeLayoutEventArgs e) => InitializeLayout?.Invoke(this, e);
        protected override void OnInitializeRow(InitializeRowEventArgs e) => InitializeRow?.Invoke(this, e);

        string displayMember = "", valueMember = "";
        public string DisplayMember { get => displayMember; set { displayMember = value ?? ""; OnListChanged(); } }
        public string ValueMember { get => valueMember; set { valueMember = value ?? ""; OnListChanged(); } }
        protected virtual void OnListChanged() { }

        object Member(UltraGridRow row, string member)
        {
            if (row == null) return null;
            if (member.Length == 0) return row.ListObject;
            return row.Band.Columns.Exists(member) ? row.Cells[member].Value : TypeDescriptor.GetProperties(row.ListObject)[member]?.GetValue(row.ListObject);
        }
        protected object ValueOf(UltraGridRow row) => Member(row, valueMember.Length > 0 ? valueMember : displayMember);
        protected string TextOf(UltraGridRow row) => Convert.ToString(Member(row, displayMember.Length > 0 ? displayMember : valueMember));
        protected UltraGridRow[] ListRows => Rows?.Where(r => !r.Hidden && !r.IsFilteredOut).ToArray() ?? new UltraGridRow[0];

        public int ItemCount => ListRows.Length;
        public int SelectedItemIndex { get; set; } = -1;
        public string GetText(int index) => TextOf(ListRows[index]);
        public string GetText(object dataValue, ref int index)
        {
            var rows = ListRows;
            for (int i = 0; i < rows.Length; i++)
            {
                var v = ValueOf(rows[i]);
                if (Equals(v, dataValue) || (v != null && dataValue != null && v.ToString() == dataValue.ToString())) { index = i; return TextOf(rows[i]); }
            }
            index = -1; return null;
        }
        public object GetValue(string text, ref int index)
        {
            var rows = ListRows;
            for (int i = 0; i < rows.Length; i++) if (TextOf(rows[i]) == text) { index = i; return ValueOf(rows[i]); }
            index = -1; return null;
        }
    }

    /// <summary>A grid that lists the choices of the columns it is the value list of; it shows only as their drop-down.</summary>
    public class UltraDropDown : UltraDropDownBase
    {
        public int DropDownWidth { get; set; } = -1;
    }

    /// <summary>
    /// UltraCombo here never reads this setting, so the combo shows no check boxes. In the library,
    /// a CheckStateMember column gives each item a check box.
    /// </summary>
    public class CheckedListSettings
    {
        public string CheckStateMember { get; set; } = "";
    }

    /// <summary>A combo box listing its bound rows' DisplayMember; Value is the chosen row's ValueMember.</summary>
    public class UltraCombo : UltraDropDownBase
    {
        readonly ComboBox box = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDown };
        bool filling;
        public UltraCombo()
        {
            View.Visible = false;
            Controls.Add(box);
            Height = box.PreferredHeight;
            box.SelectedIndexChanged += (s, e) => { if (!filling) ValueChanged?.Invoke(this, EventArgs.Empty); };
            box.TextChanged += (s, e) => { if (!filling && box.DropDownStyle == ComboBoxStyle.DropDown && box.SelectedIndex < 0) ValueChanged?.Invoke(this, EventArgs.Empty); };
            InitializeLayout += (s, e) => Fill();
        }
        public event EventHandler ValueChanged;
        public CheckedListSettings CheckedListSettings { get; } = new CheckedListSettings();
        public UltraComboStyle DropDownStyle { get => box.DropDownStyle == ComboBoxStyle.DropDownList ? UltraComboStyle.DropDownList : UltraComboStyle.DropDown; set => box.DropDownStyle = value == UltraComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        public int MaxLength { get => box.MaxLength; set => box.MaxLength = value; }
        /// <summary>
        /// ReadOnly here disables the inner ComboBox, which greys it out and stops it taking focus.
        /// The library's ReadOnly leaves the combo enabled and only blocks changes.
        /// </summary>
        public bool ReadOnly { get => !box.Enabled; set => box.Enabled = !value; }
        public override string Text { get => box.Text; set => box.Text = value; }
        protected override void OnListChanged() => Fill();

        void Fill()
        {
            filling = true;
            try { var sel = box.SelectedIndex; box.Items.Clear(); foreach (var r in ListRows) box.Items.Add(TextOf(r)); if (sel < box.Items.Count) box.SelectedIndex = sel; }
            finally { filling = false; }
        }

        public UltraGridRow SelectedRow
        {
            get { var rows = ListRows; return box.SelectedIndex >= 0 && box.SelectedIndex < rows.Length ? rows[box.SelectedIndex] : null; }
            set { if (box.Items.Count != ListRows.Length) Fill(); box.SelectedIndex = value == null ? -1 : Array.IndexOf(ListRows, value); }
        }

        /// <summary>The chosen row's ValueMember (the typed text when no row matches).</summary>
        public object Value
        {
            get => SelectedRow != null ? ValueOf(SelectedRow) : box.Text.Length > 0 ? box.Text : null;
            set
            {
                if (box.Items.Count != ListRows.Length) Fill();
                int i = -1; GetText(value, ref i);
                if (i >= 0) box.SelectedIndex = i;
                else { box.SelectedIndex = -1; if (box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Convert.ToString(value); }
            }
        }
    }
}
