/*
 * Supplies property-grid support for the Shape property: a type converter that turns it into a
 * drop-down of known shape names, and an editor that paints a preview of each shape beside its
 * name. Both get the names from Shapes.GetAll and cache what they build for the life of the
 * instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule
{
    class SymbolShapeConverter : TypeConverter
    {
        List<string> m_shapes;

        private List<string> Shapes
        {
            get
            {
                if (m_shapes == null)
                    m_shapes = GALMETRA.DataManagement.Core.Services.Shapes.GetAll();

                return m_shapes;
            }
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive values mean the grid offers only the listed names and rejects free typed
            // text.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Shapes);
        }
    }

    class SymbolShapePropertyGridEditor : UITypeEditor
    {
        private Dictionary<string, Image> m_shapeImage;
        private Dictionary<string, Image> SymbolsImage
        {
            get
            {
                if (m_shapeImage != null)
                    return m_shapeImage;

                m_shapeImage = new Dictionary<string, Image>();
                var allShapes = Shapes.GetAll();
                foreach (var s in allShapes)
                {
                    // Every preview shares one size and the same colors, so only the shape
                    // differs; Add throws if GetAll returns a name twice.
                    var symbolToDraw = new Symbol { Size = 13, FillColor = Color.LightGray, OutlineColor = Color.Black, OutlineThickness = 1, Shape = s };
                    m_shapeImage.Add(s, symbolToDraw.GetImage());
                }

                return m_shapeImage;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // The indexer throws if the value is not a known shape name; the cached image is drawn
            // 13 by 13 at the top-left of the swatch bounds.
            e.Graphics.DrawImage(SymbolsImage[e.Value.ToString()], e.Bounds.X, e.Bounds.Y, 13, 13);
        }
    }
}
