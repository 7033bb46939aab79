using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WinForms;

namespace Infragistics
{
    /// <summary>
    /// Builds the drop-down lists that grid columns offer, and the grid settings the product's
    /// grids share (hidden columns in exports, hyperlink and read-only columns).
    /// </summary>
    public static class UltraGridHelper
    {
        /// <summary>
        /// A value list with one item per text, the text being both the value and what is shown.
        /// </summary>
        public static ValueList GetDropdownItems(IEnumerable<string> items)
        {
            var list = new ValueList();
            foreach (string item in items)
            {
                list.ValueListItems.Add(item, item);
            }
            return list;
        }

        /// <summary>
        /// A drop-down grid over dataSource (a table or a list of objects) that shows displayMember
        /// and stores valueMember. Unless showAllColumns is set, the other columns are hidden; with
        /// an imageMember, each row's image is drawn beside its text.
        /// </summary>
        public static UltraDropDown GetDropdownItems(object dataSource, string displayMember, string valueMember = null,
            bool showAllColumns = false, string imageMember = "")
        {
            var dropDown = new UltraDropDown();
            dropDown.DataSource = dataSource;
            dropDown.DisplayMember = displayMember;
            dropDown.ValueMember = string.IsNullOrEmpty(valueMember) ? displayMember : valueMember;

            UltraGridBand band = dropDown.DisplayLayout.Bands.Count > 0 ? dropDown.DisplayLayout.Bands[0] : null;
            if (band == null)
            {
                return dropDown;
            }

            foreach (UltraGridColumn column in band.Columns)
            {
                column.Hidden = !showAllColumns && column.Key != displayMember;
            }

            if (!string.IsNullOrEmpty(imageMember) && band.Columns.Exists(imageMember) && band.Columns.Exists(displayMember))
            {
                band.Columns[imageMember].Hidden = true;
                foreach (UltraGridRow row in dropDown.Rows)
                {
                    row.Cells[displayMember].Appearance.Image = row.Cells[imageMember].Value as Image;
                }
            }

            return dropDown;
        }

        /// <summary>
        /// Asks whether the hidden columns of the grid go into the file being written; false when
        /// the grid hides none.
        /// </summary>
        public static bool AskToIncludeHiddenColumnsToFile(this UltraGrid grid)
        {
            if (grid == null || grid.DisplayLayout.Bands.Count == 0)
            {
                return false;
            }

            bool anyHidden = grid.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Any(c => c.Hidden);
            if (!anyHidden)
            {
                return false;
            }

            return Messaging.ShowYesNoMessage("Some columns are hidden in the grid. Do you want to include the hidden columns in the file?", false)
                == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Shows the column's values as links that open when clicked; a click marks
        /// <see cref="UltraGridFormatter.HyperlinkClicked"/> so the grid does not start editing the cell.
        /// </summary>
        public static void ApplyHyperlinkColumn(this UltraGrid grid, string columnKey)
        {
            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns[columnKey];
            var editor = column.Editor as FormattedLinkEditor;
            if (editor == null)
            {
                editor = new FormattedLinkEditor();
                editor.LinkClicked += (sender, e) => UltraGridFormatter.HyperlinkClicked = true;
                column.Editor = editor;
            }
            column.Style = ColumnStyle.FormattedText;
        }

        /// <summary>
        /// Makes the column read-only: its cells can be neither entered nor edited.
        /// </summary>
        public static void DisableColumn(UltraGridColumn column)
        {
            column.CellActivation = Activation.Disabled;
        }
    }
}
