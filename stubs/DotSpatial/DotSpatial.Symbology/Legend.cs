// Stands in for DotSpatial.Symbology's ILegendItem, LegendItem, LegendType and SymbolMode
// (DotSpatial): an entry of the map legend, with its children, its symbol and its parent.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DotSpatial.Symbology
{
    public enum LegendType
    {
        Custom,
        Group,
        Layer,
        Scheme,
        Symbol
    }

    public enum SymbolMode
    {
        None,
        Checkbox,
        GroupSymbol,
        Symbol
    }

    public interface ILegendItem
    {
        string LegendText { get; set; }
        bool IsSelected { get; set; }
        bool LegendItemVisible { get; set; }
        LegendType LegendType { get; }
        SymbolMode LegendSymbolMode { get; }
        IEnumerable<ILegendItem> LegendItems { get; }
        Size GetLegendSymbolSize();
        void LegendSymbolPainted(Graphics g, Rectangle box);
        ILegendItem GetParentItem();
        void SetParentItem(ILegendItem value);
    }

    public class LegendItem : ILegendItem
    {
        private ILegendItem m_parent;

        public LegendItem()
        {
            LegendItemVisible = true;
        }

        public virtual string LegendText { get; set; }

        public virtual bool IsSelected { get; set; }

        public virtual bool LegendItemVisible { get; set; }

        public LegendType LegendType { get; protected set; }

        public SymbolMode LegendSymbolMode { get; protected set; }

        public virtual IEnumerable<ILegendItem> LegendItems => Enumerable.Empty<ILegendItem>();

        /// <summary>The size of the symbol drawn before the legend text.</summary>
        public virtual Size GetLegendSymbolSize()
        {
            return new Size(16, 16);
        }

        public virtual void LegendSymbolPainted(Graphics g, Rectangle box)
        {
        }

        public virtual ILegendItem GetParentItem()
        {
            return m_parent;
        }

        public virtual void SetParentItem(ILegendItem value)
        {
            m_parent = value;
        }

        public override string ToString()
        {
            return LegendText;
        }
    }
}
