/*
 * Keeps the project's cross sections as one line feature set on the map. The constructor adds the
 * ID and Name columns and puts the set on the map once. UpdateLayerData refills the same set from
 * the cross section service each time it is called, and DetachLayer takes the layer off the map
 * again. FeatureData hands that same set to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using NetTopologySuite.Geometries;

namespace GALMETRA.DataManagement.MapManager.Layers
{
    /// <summary>
    /// The lines of the project's cross sections, one line feature each (with its ID and Name).
    /// </summary>
    public class CrossSectionLayer : ProjectLayer, ICustomLayer
    {
        private static readonly GeometryFactory s_factory = new GeometryFactory();
        private readonly IMap m_map;
        private readonly IProblemReporter m_problemReporter;
        private readonly FeatureSet m_lines = new FeatureSet(FeatureType.Line);

        public CrossSectionLayer(IMap map, IProblemReporter problemReporter)
        {
            m_map = map;
            m_problemReporter = problemReporter;
            // The columns must exist before any feature is added, because UpdateLayerData writes
            // DataRow["ID"] and DataRow["Name"] for every line.
            m_lines.DataTable.Columns.Add("ID", typeof(int));
            m_lines.DataTable.Columns.Add("Name", typeof(string));
            // The layer the map returns is kept so that DetachLayer removes exactly this layer.
            m_layer = map.Layers.Add(m_lines);
            m_layer.LegendText = "Cross Sections";
        }

        public IFeatureSet FeatureData => m_lines;

        /// <summary>Draws the line of every cross section again; one that cannot be read is reported.</summary>
        public void UpdateLayerData()
        {
            // Old features are cleared first, so when the viewer is not available the layer ends
            // up empty rather than stale.
            m_lines.Features.Clear();
            if (ModuleServices.CrossSections.ViewerAvailable)
            {
                foreach (ICrossSection crossSection in ModuleServices.CrossSections.GetCrossSections())
                {
                    List<string> errors;
                    ICrossSectionData data = ModuleServices.CrossSections.ViewerService.GetCrossSectionData(crossSection, out errors);
                    // A null error list counts as no errors.
                    foreach (string error in errors ?? new List<string>())
                    {
                        m_problemReporter?.ReportWarning(crossSection.Name + ": " + error);
                    }
                    // A missing data object or line gives an empty array. Only X and Y are kept. A
                    // cross section with fewer than two points, such as a single point, is
                    // skipped, because a line string needs at least two coordinates.
                    Coordinate[] line = data?.CrossSectionLine?.Select(p => new Coordinate(p.X, p.Y)).ToArray() ?? new Coordinate[0];
                    if (line.Length < 2)
                    {
                        continue;
                    }
                    IFeature feature = m_lines.AddFeature(s_factory.CreateLineString(line));
                    feature.DataRow["ID"] = crossSection.Id;
                    feature.DataRow["Name"] = crossSection.Name;
                }
            }
            // The vertices are invalidated after the features change so the drawn shapes are
            // rebuilt, and then the map is redrawn.
            m_lines.InvalidateVertices();
            m_map.Invalidate();
        }

        public void DetachLayer()
        {
            m_map.Layers.Remove(m_layer);
            m_map.Invalidate();
        }
    }
}
