/*
 * Creates an empty line feature set on the given map as a layer hidden from the legend, with an
 * Elevation column. When settings are supplied, it copies their visibility flag and contour values
 * and restores label and line symbology from their XML strings.
 */
using DotSpatial.Data;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using System.Collections.Generic;
using GALMETRA.DataManagement.MapManager.Data;

namespace GALMETRA.DataManagement.MapManager
{
    public class Contours
    {
        public IFeatureLayer Layer { get; set; }
        public bool Show { get; set; } = true;
        public List<double> Values { get; set; } = new List<double>();

        public Contours(DotSpatial.Controls.IMap map, ContourSettings settings)
        {
            IFeatureSet layerFS = new FeatureSet(DotSpatial.Data.FeatureType.Line);
            Layer = map.Layers.Add(layerFS) as IFeatureLayer;
            Layer.LegendItemVisible = false;
            layerFS.DataTable.Columns.Add("Elevation", typeof(double));

            if (settings != null)
            {
                Show = settings.Show;
                Values.AddRange(settings.Values);


                var des = new XmlDeserializer();
                // Label XML is optional: when it is blank no label layer is created, and when
                // present an existing label layer is reused and only its scheme is replaced.
                if (!string.IsNullOrWhiteSpace(settings.LabelSettings))
                {
                    if (Layer.LabelLayer == null)
                    {
                        Layer.LabelLayer = new DotSpatial.Controls.MapLabelLayer();
                        Layer.ShowLabels = true;
                    }
                    Layer.LabelLayer.Symbology = des.Deserialize<LabelScheme>(settings.LabelSettings);
                }

                // Unlike labels, the line scheme is read from the settings' symbology XML without
                // first checking that it is present.
                Layer.Symbology = des.Deserialize<FeatureScheme>(settings.SymbologySettings);
            }
        }
    }
}
