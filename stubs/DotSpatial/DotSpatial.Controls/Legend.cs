// Stands in for DotSpatial.Controls.Legend (DotSpatial): the legend control. It lists the layers
// of its map frames, top layer first, with a check box for visibility, the legend symbol and the
// legend text, and the entries (categories) of each layer below it; a click on a layer selects it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    public class Legend : Control
    {
        private const int RowHeight = 20;
        private const int Indent = 16;
        private readonly List<Row> m_rows = new List<Row>();

        public Legend()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>The map frames shown, each with its layers below it.</summary>
        public List<ILegendItem> RootNodes { get; } = new List<ILegendItem>();

        internal void AddMapFrame(MapFrame frame)
        {
            if (!RootNodes.Contains(frame))
            {
                RootNodes.Add(frame);
            }
            RefreshNodes();
        }

        public void RefreshNodes()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_rows.Clear();
            foreach (ILegendItem root in RootNodes)
            {
                AddRows(root, 0);
            }
            Graphics g = e.Graphics;
            for (int i = 0; i < m_rows.Count; i++)
            {
                Row row = m_rows[i];
                int x = 2 + row.Level * Indent, y = i * RowHeight;
                if (row.Item.IsSelected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, x, y, Width - x, RowHeight);
                }
                if (row.Item is ILayer layer && row.Item.LegendSymbolMode == SymbolMode.Checkbox)
                {
                    var box = new Rectangle(x, y + 4, 12, 12);
                    ControlPaint.DrawCheckBox(g, box, layer.IsVisible ? ButtonState.Checked : ButtonState.Normal);
                    x += 16;
                }
                Size symbolSize = row.Item.GetLegendSymbolSize();
                var symbolBox = new Rectangle(x, y + (RowHeight - Math.Min(symbolSize.Height, RowHeight)) / 2, symbolSize.Width, Math.Min(symbolSize.Height, RowHeight));
                row.Item.LegendSymbolPainted(g, symbolBox);
                x += symbolSize.Width + 4;
                TextRenderer.DrawText(g, row.Item.LegendText ?? string.Empty, Font, new Point(x, y + 3),
                    row.Item.IsSelected ? SystemColors.HighlightText : ForeColor);
            }
        }

        /// <summary>
        /// Any mouse button toggles or selects here, and no context menu is ever shown;
        /// DotSpatial's legend opens the item's context menu on a right click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = e.Y / RowHeight;
            if (index < 0 || index >= m_rows.Count)
            {
                return;
            }
            Row row = m_rows[index];
            int x = 2 + row.Level * Indent;
            if (row.Item is ILayer layer && row.Item.LegendSymbolMode == SymbolMode.Checkbox && e.X >= x && e.X < x + 14)
            {
                layer.IsVisible = !layer.IsVisible;
                FrameOf(row.Item)?.Invalidate();
            }
            else if (row.Item is ILayer)
            {
                foreach (Row other in m_rows)
                {
                    other.Item.IsSelected = false;
                }
                row.Item.IsSelected = true;
                FrameOf(row.Item)?.OnLayerSelected();
            }
            Invalidate();
        }

        /// <summary>
        /// Children are always listed, as if every item were expanded; DotSpatial's legend draws an
        /// expand box and hides the children of a collapsed item.
        /// </summary>
        private void AddRows(ILegendItem item, int level)
        {
            if (!item.LegendItemVisible)
            {
                return;
            }
            m_rows.Add(new Row(item, level));
            foreach (ILegendItem child in item.LegendItems)
            {
                AddRows(child, level + 1);
            }
        }

        private static MapFrame FrameOf(ILegendItem item)
        {
            for (ILegendItem current = item; current != null; current = current.GetParentItem())
            {
                if (current is MapFrame frame)
                {
                    return frame;
                }
            }
            return null;
        }

        private class Row
        {
            public Row(ILegendItem item, int level)
            {
                Item = item;
                Level = level;
            }

            public ILegendItem Item { get; }

            public int Level { get; }
        }
    }
}
