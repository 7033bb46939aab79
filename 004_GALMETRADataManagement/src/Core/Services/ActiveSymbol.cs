/*
 * Wraps a source symbol and lets each of five properties (fill color, outline color, size, shape
 * and outline thickness) come either from this object or from that source. Each Override flag
 * picks, per property, what the overridden getter returns: the value stored on this object when
 * the flag is on, or the SourceSymbol's value when it is off. Setters always store the local
 * value, so a value can be set while its flag is off and appear once the flag is turned on.
 * Changing a flag or the source sets the inherited m_changed marker.
 */
using Newtonsoft.Json;
using GALMETRA.DataManagement.Data;
using System.Drawing;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Allows certain properties to be overriden while
    /// using properties from the source symbol.
    /// </summary>
    [JsonObjectAttribute()]
    public class ActiveSymbol : Symbol
    {
        /// <summary>
        /// Backs OverrideShape; like most flags it starts false, so the shape is read from the
        /// source until the flag is turned on.
        /// </summary>
        bool m_overrideShape = false;

        public bool OverrideOutlineColor
        {
            get { return m_overrideOutlineColor; }
            set { m_overrideOutlineColor = value; m_changed = true; }
        }
        bool m_overrideOutlineColor = false;

        public bool OverrideSize
        {
            get { return m_overrideSize; }
            set { m_overrideSize = value; m_changed = true; }
        }
        bool m_overrideSize = false;

        public bool OverrideFillColor
        {
            get { return m_overrideFill; }
            set { m_overrideFill = value; m_changed = true; }
        }
        /// <summary>
        /// Fill is the only flag that starts true, so a new instance shows its own fill color while
        /// every other property comes from the source.
        /// </summary>
        bool m_overrideFill = true;

        public bool OverrideOutlineThickness
        {
            get { return m_overrideOutlineThickness; }
            set { m_overrideOutlineThickness = value; m_changed = true; }
        }
        bool m_overrideOutlineThickness = false;

        public bool OverrideShape
        {
            get { return m_overrideShape; }
            set { m_overrideShape = value; m_changed = true; }
        }

        /// <summary>
        /// The symbol to get values from if 'Override' is turned off.
        /// </summary>
        public Symbol SourceSymbol
        {
            get { return m_sourceSymbol; }
            // Replacing the source marks the symbol changed, since every property whose flag is
            // off now reads from the new symbol.
            set { m_sourceSymbol = value; m_changed = true; }
        }
        Symbol m_sourceSymbol = null;

        /// <summary>
        /// The constructor stores local fill and outline colors through the setters; with the
        /// default flags only the fill color is shown, and the stored outline color appears only
        /// once OverrideOutlineColor is set.
        /// </summary>
        public ActiveSymbol(Symbol source)
        {
            this.SourceSymbol = source;
            this.FillColor = Color.FromArgb(0, 242, 255);
            this.OutlineColor = Color.Red;
        }

        public override Color FillColor
        {
            get
            {
                if (this.OverrideFillColor)
                {
                    return base.FillColor;
                }

                // Reached only when the flag is off; SourceSymbol is dereferenced here, so it must
                // not be null in that state.
                return this.SourceSymbol.FillColor;
            }
            set
            {
                base.FillColor = value;
            }
        }

        public override Color OutlineColor
        {
            get
            {
                if (this.OverrideOutlineColor)
                {
                    return base.OutlineColor;
                }

                return this.SourceSymbol.OutlineColor;
            }
            set
            {
                base.OutlineColor = value;
            }
        }

        public override int Size
        {
            get
            {
                if (this.OverrideSize)
                {
                    return base.Size;
                }

                return this.SourceSymbol.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        public override string Shape
        {
            get
            {
                if (this.OverrideShape)
                {
                    return base.Shape;
                }

                return this.SourceSymbol.Shape;
            }
            set
            {
                base.Shape = value;
            }
        }

        public override float OutlineThickness
        {
            get
            {
                if (this.OverrideOutlineThickness)
                {
                    return base.OutlineThickness;
                }
                return this.SourceSymbol.OutlineThickness;
            }
            set
            {
                base.OutlineThickness = value;
            }
        }
    }
}
