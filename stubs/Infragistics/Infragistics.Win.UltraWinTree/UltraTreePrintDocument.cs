// Stands in for Infragistics.Win.UltraWinTree.UltraTreePrintDocument: a print document that prints
// the shown nodes of a tree, indented by level, with their check state, page after page.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreePrintDocument : PrintDocument
    {
        List<UltraTreeNode> lines;
        int next;

        public UltraTreePrintDocument() { }
        public UltraTreePrintDocument(IContainer container) { container?.Add(this); }

        public UltraTree Tree { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            lines = new List<UltraTreeNode>();
            if (Tree != null) Collect(Tree.Nodes);
            next = 0;
        }

        void Collect(TreeNodesCollection nodes)
        {
            foreach (var n in nodes) { if (!n.Visible) continue; lines.Add(n); if (n.Expanded) Collect(n.Nodes); }
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Font font = Tree?.Font ?? SystemFonts.DefaultFont;
            float y = e.MarginBounds.Top, h = font.GetHeight(e.Graphics) + 2;
            for (; next < lines.Count && y + h <= e.MarginBounds.Bottom; next++, y += h)
            {
                var n = lines[next];
                string mark = n.CheckedState == CheckState.Checked ? "[x] " : n.CheckedState == CheckState.Indeterminate ? "[-] " : "";
                // Each node prints as one line of plain text with a check mark. The images,
                // appearances and connector lines that the Infragistics print document draws from
                // the tree are left out.
                e.Graphics.DrawString(mark + n.Text, font, Brushes.Black, e.MarginBounds.Left + n.Level * 20, y);
            }
            e.HasMorePages = next < lines.Count;
        }
    }
}
