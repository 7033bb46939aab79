// Stands in for the grid's support classes: ColumnChooserDialog and UltraGridColumnChooser,
// UltraGridFilterUIProvider, BindableValueList, Resources.Customizer and the print document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The column chooser window: ticks show or hide the grid's columns.</summary>
    public class ColumnChooserDialog : Form
    {
        public ColumnChooserDialog(UltraGridBase grid)
        {
            Text = "Column Chooser"; FormBorderStyle = FormBorderStyle.SizableToolWindow; ShowInTaskbar = false;
            Size = new Size(220, 320); StartPosition = FormStartPosition.CenterParent;
            ColumnChooserControl = new UltraGridColumnChooser(grid) { Dock = DockStyle.Fill };
            Controls.Add(ColumnChooserControl);
        }
        public UltraGridColumnChooser ColumnChooserControl { get; }
    }

    public class UltraGridColumnChooser : CheckedListBox
    {
        readonly UltraGridBase grid;
        List<UltraGridColumn> columns = new List<UltraGridColumn>();
        public UltraGridColumnChooser(UltraGridBase grid) { this.grid = grid; CheckOnClick = true; }
        public ColumnDisplayOrder ColumnDisplayOrder { get; set; }
        internal void Fill()
        {
            if (grid.DisplayLayout.Bands.Count == 0) return;
            // Only the first band's columns are listed, whereas UltraWinGrid's column chooser can
            // also show the columns of child bands.
            var cols = grid.DisplayLayout.Bands[0].Columns.Where(c => c.ExcludeFromColumnChooser != ExcludeFromColumnChooser.True);
            columns = (ColumnDisplayOrder == ColumnDisplayOrder.SameAsGrid ? cols.OrderBy(c => c.Header.VisiblePosition) : cols.OrderBy(c => c.Header.Caption, StringComparer.CurrentCultureIgnoreCase)).ToList();
            Items.Clear();
            foreach (var c in columns) Items.Add(c.Header.Caption, !c.Hidden);
        }
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            base.OnItemCheck(e);
            if (e.Index < columns.Count) columns[e.Index].Hidden = e.NewValue != CheckState.Checked;
        }
    }

    /// <summary>Stands in for Infragistics.Win.UltraWinGrid.Resources: the grid's customizable UI strings.</summary>
    public static class Resources
    {
        public static readonly ResourceCustomizer Customizer = new ResourceCustomizer();
    }
    public class ResourceCustomizer
    {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        /// <summary>
        /// The text is stored but never read here, so the grid's own strings, such as its dialog
        /// captions and delete prompt, stay as written. In UltraWinGrid a customized string
        /// replaces the default one.
        /// </summary>
        public void SetCustomizedString(string id, string text) => strings[id] = text;
    }

    /// <summary>Prints a grid's visible columns and rows as a plain table, page after page.</summary>
    internal class GridPrintDocument : PrintDocument
    {
        readonly UltraGridBase grid; int next;
        public GridPrintDocument(UltraGridBase grid) { this.grid = grid; DocumentName = grid.Text; }
        protected override void OnBeginPrint(PrintEventArgs e) { next = 0; base.OnBeginPrint(e); }
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var cols = GridExport.VisibleColumns(grid); var rows = GridExport.VisibleRows(grid);
            var font = grid.Font; var g = e.Graphics; var area = e.MarginBounds;
            float h = font.GetHeight(g) + 4, total = Math.Max(1, cols.Sum(c => c.Width)), y = area.Top;
            float X(int i) => area.Left + area.Width * cols.Take(i).Sum(c => c.Width) / total;
            using (var bold = new Font(font, FontStyle.Bold))
                for (int i = 0; i < cols.Count; i++) g.DrawString(cols[i].Header.Caption, bold, Brushes.Black, new RectangleF(X(i), y, X(i + 1) - X(i), h));
            y += h; g.DrawLine(Pens.Black, area.Left, y, area.Right, y);
            while (next < rows.Count && y + h <= area.Bottom)
            {
                for (int i = 0; i < cols.Count; i++) g.DrawString(rows[next].Cells[cols[i]].Text, font, Brushes.Black, new RectangleF(X(i), y, X(i + 1) - X(i), h));
                y += h; next++;
            }
            e.HasMorePages = next < rows.Count;
        }
    }
}

namespace Infragistics.Win
{
    /// <summary>Stands in for Infragistics.Win.BindableValueList: a value list read from a bound list's members.</summary>
    public class BindableValueList : ValueList
    {
        public BindableValueList(object dataSource, string dataMember, string displayMember, string valueMember, Control bindingContextControl)
        {
            var list = ListBindingHelper.GetList(dataSource, dataMember) as IEnumerable;
            if (list == null) return;
            foreach (var item in list)
            {
                var props = TypeDescriptor.GetProperties(item);
                object v = string.IsNullOrEmpty(valueMember) ? item : props[valueMember]?.GetValue(item);
                object d = string.IsNullOrEmpty(displayMember) ? item : props[displayMember]?.GetValue(item);
                ValueListItems.Add(v, Convert.ToString(d));
            }
        }
    }
}

namespace Infragistics.Win.SupportDialogs.FilterUIProvider
{
    /// <summary>Stands in for the grid's filter UI provider: a grid whose Override names it gets a filter row.</summary>
    public class UltraGridFilterUIProvider : Component
    {
        public UltraGridFilterUIProvider() { }
        public UltraGridFilterUIProvider(IContainer container) { container?.Add(this); }
    }
}
