/*
 * Image layer whose legend holds a single ColorRampLegendItem, built from the ramp passed to the
 * constructor. LegendItems is overridden to return only that entry.
 */
using System.Collections.Generic;
using DotSpatial.Controls;
using DotSpatial.Data;
using GALMETRA.Common;

namespace DotSpatial.Symbology
{
    public class MapSurfaceLayer : MapImageLayer
    {
        private List<ILegendItem> m_legendItems = new List<ILegendItem>();
        public override IEnumerable<ILegendItem> LegendItems => m_legendItems;

        public MapSurfaceLayer(IImageData imageData, ColorRamp ramp)
            : base(imageData)
        {
            m_legendItems.Add(new ColorRampLegendItem() { ColorRamp = ramp });
        }
    }
}
