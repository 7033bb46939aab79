/*
 * A Symbol that wraps a source Symbol and, for each of five drawing properties, returns either its
 * own value or the source's value, chosen by a matching Override flag. Symbol.GetSelectedImage
 * sets SourceSymbol and calls GetImage, so the inherited drawing code reads through these getters
 * and draws the source's shape with the highlight values layered on. Every flag setter and the
 * SourceSymbol setter raise m_changed, so the next GetImage redraws. Only the fill override starts
 * on. By default the fill comes from this object, while shape, size, outline color and outline
 * thickness come from the source.
 */
using System.Drawing;

using Newtonsoft.Json;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    [JsonObject]
    public class ActiveSymbol : Symbol
    {
        /// <summary>
        /// Starts true, unlike the other flags, so a new ActiveSymbol draws its own fill color over
        /// the source's shape.
        /// </summary>
        private bool m_overrideFill = true;
        private bool m_overrideShape;
        private bool m_overrideOutlineColor;
        private bool m_overrideOutlineThickness;
        private bool m_overrideSize;
        Symbol m_sourceSymbol;

        public bool OverrideOutlineColor
        {
            get { return m_overrideOutlineColor; } 
            set
            {
                m_overrideOutlineColor = value;
                m_changed = true;
            }
        }

        public bool OverrideSize
        {
            get { return m_overrideSize; }
            set
            {
                m_overrideSize = value;
                m_changed = true;
            }
        }


        public bool OverrideFillColor
        {
            get { return m_overrideFill; }
            set
            {
                m_overrideFill = value;
                m_changed = true;
            }
        }


        public bool OverrideOutlineThickness
        {
            get { return m_overrideOutlineThickness; }
            set
            {
                m_overrideOutlineThickness = value;
                m_changed = true;
            }
        }


        public bool OverrideShape
        {
            get { return m_overrideShape; }
            set 
            {
                m_overrideShape = value;
                m_changed = true;
            }
        }


        public Symbol SourceSymbol
        {
            get { return m_sourceSymbol; }
            set 
            { 
                m_sourceSymbol = value;
                m_changed = true;
            }
        }


        /// <summary>
        /// The colors are set through the overridden setters, which store them in the base fields.
        /// The red outline is only drawn once OverrideOutlineColor is switched on.
        /// </summary>
        public ActiveSymbol(Symbol source)
        {
           SourceSymbol = source;

            FillColor = Color.FromArgb(0, 242, 255);
            OutlineColor = Color.Red;
        }

        /// <summary>
        /// With its override off, this getter and the four below dereference SourceSymbol, so a
        /// null source throws at that point. The setters always write the base value, whatever the
        /// flag, and that write also marks the image as changed.
        /// </summary>
        public override Color FillColor
        {
            get
            {
                if (OverrideFillColor)
                    return base.FillColor;
                return SourceSymbol.FillColor;
            }
            set { base.FillColor = value; }
        }

        public override Color OutlineColor
        {
            get
            {
                if (OverrideOutlineColor)
                    return base.OutlineColor;
                return SourceSymbol.OutlineColor;
            }
            set { base.OutlineColor = value; }
        }

        public override int Size
        {
            get
            {
                if (OverrideSize)
                    return base.Size;
                return SourceSymbol.Size;
            }
            set { base.Size = value; }
        }

        public override string Shape
        {
            get
            {
                if (OverrideShape)
                    return base.Shape;
                return SourceSymbol.Shape;
            }
            set { base.Shape = value; }
        }

        public override float OutlineThickness
        {
            get
            {
                if (OverrideOutlineThickness)
                    return base.OutlineThickness;
                return SourceSymbol.OutlineThickness;
            }
            set { base.OutlineThickness = value; }
        }
    }
}
