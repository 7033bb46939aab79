/*
 * Wraps a project cross section as a scene object. Its data is read from the cross-section viewer
 * service when the object is built and again on each RefreshGeometry. Read problems go into the
 * Errors and Warnings lists and also to the two events. The constructor refreshes before any
 * caller can subscribe, so problems from that first read reach only the lists. The scene asks
 * GetSchema for the element layout and then calls GetObject by key. GetPolyVerts builds cumulative
 * distances along the section line, cuts each interpretation polygon into panels, maps every node
 * to 3D and flattens the result into parallel arrays. GetSettings and LoadSettings copy visibility
 * and label options to and from a settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.Schemas.Constants;
using Geometry = GALMETRA.V3D.Schemas.Geometry.Geometry;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    /// <summary>
    /// A project cross section in the scene: its interpretation polygons stood up along the
    /// section line as fence panels (one panel per line segment), with two child nodes,
    /// interpretations and stations, whose visibility is kept here.
    /// </summary>
    public class CrossSectionGeometry : SceneObject
    {
        private readonly ICrossSection m_crossSection;
        private readonly ILegendShower m_stationLegendShower;
        private readonly ILegendShower m_interpretationLegendShower;
        /// <summary>
        /// Stays null when the viewer service is missing. Every reader treats null as nothing to
        /// draw: GetJsonPolyline returns an empty polyline and GetPolyVerts returns null.
        /// </summary>
        private ICrossSectionData m_data;
        private bool m_labelsVisible = true;
        private float m_labelsSize = CrossSectionSceneSettings.DefaultLabelSize;
        private Color m_labelsColor = CrossSectionSceneSettings.DefaultLabelColor;

        /// <summary>
        /// Raised by Report after the message is added to its list. A missing subscriber loses
        /// nothing, because the lists keep every message until the next refresh.
        /// </summary>
        public event ProblemRecorderEventHandler ProblemRecorderReportError;
        public event ProblemRecorderEventHandler ProblemRecorderReportWarning;

        /// <summary>
        /// The child nodes are created, and both visibility flags set, before the first
        /// RefreshGeometry runs, so the object is complete even when that read fails.
        /// </summary>
        public CrossSectionGeometry(ICrossSection crossSection, ILegendShower stationLegendShower, IZalnevexInterpretation interpretationSettings, ILegendShower interpretationLegendShower)
        {
            if (crossSection == null)
            {
                throw new ArgumentNullException("crossSection");
            }
            // Each instance gets a fresh Id. Saved settings carry the cross section's own Id
            // instead, so they still match after the geometry is rebuilt.
            Id = Guid.NewGuid();
            m_crossSection = crossSection;
            m_stationLegendShower = stationLegendShower;
            m_interpretationLegendShower = interpretationLegendShower;
            Interpretations = new InterpretationGeometry(this);
            Stations = new CrossSectionStationGeometry(this);
            InterpretationsVisible = true;
            StationsVisible = true;
            // At this point no handler can be attached yet, so any error or warning found here is
            // kept only in Errors or Warnings.
            RefreshGeometry();
        }

        [Browsable(false)]
        public ICrossSection CrossSectionFile { get { return m_crossSection; } }

        [Browsable(false)]
        public InterpretationGeometry Interpretations { get; private set; }

        [Browsable(false)]
        public CrossSectionStationGeometry Stations { get; private set; }

        [Browsable(false)]
        public bool InterpretationsVisible { get; set; }

        [Browsable(false)]
        public bool StationsVisible { get; set; }

        [Browsable(false)]
        public bool LabelsVisible { get { return m_labelsVisible; } set { m_labelsVisible = value; } }

        [Browsable(false)]
        public float LabelsSize { get { return m_labelsSize; } set { m_labelsSize = value; } }

        [Browsable(false)]
        public Color LabelsColor { get { return m_labelsColor; } set { m_labelsColor = value; } }

        [Browsable(false)]
        public override GeometryType GeometryType { get { return GeometryType.CrossSection; } }

        /// <summary>
        /// The setter ignores its value, so the caption always follows the cross section's current
        /// name. Description does the same.
        /// </summary>
        [Browsable(false)]
        public override string Caption { get { return m_crossSection.Name; } set { } }

        [Browsable(false)]
        public override string Description { get { return m_crossSection.Name; } set { } }

        /// <summary>
        /// Reads the cross section again through the cross-section viewer service; each load
        /// error is recorded and reported as an error.
        /// </summary>
        public override void RefreshGeometry()
        {
            // Both lists are cleared first, so repeated refreshes do not pile up messages from
            // earlier reads.
            Errors.Clear();
            Warnings.Clear();
            // Reset before the read, so a failed read never leaves data from the previous one in
            // place.
            m_data = null;
            // Each link of the chain may be null. A missing module or service becomes one reported
            // error instead of a NullReferenceException.
            var viewer = ModuleServices.CrossSections == null ? null : ModuleServices.CrossSections.ViewerService;
            if (viewer == null)
            {
                Report(Errors, ProblemRecorderReportError, string.Format("Cross section {0} cannot be read: the cross section viewer is not loaded.", m_crossSection.Name));
                return;
            }
            List<string> loadErrors;
            m_data = viewer.GetCrossSectionData(m_crossSection, out loadErrors);
            // The service may hand back null for loadErrors. Swapping in an empty list lets the
            // loop run zero times instead of throwing.
            foreach (string error in loadErrors ?? new List<string>())
            {
                Report(Errors, ProblemRecorderReportError, error);
            }
            // A line needs at least two points to have a segment. With fewer, the read counts as a
            // warning, and GetPolyVerts later returns null for the same reason.
            if (m_data != null && m_data.CrossSectionLine.Count < 2)
            {
                Report(Warnings, ProblemRecorderReportWarning, string.Format("Cross section {0} has no line.", m_crossSection.Name));
            }
        }

        private static void Report(List<string> list, ProblemRecorderEventHandler handler, string message)
        {
            // Adds the message to the list before calling the handler, so a handler that reads the
            // list already finds the new message in it.
            list.Add(message);
            if (handler != null)
            {
                handler(message);
            }
        }

        public CrossSectionSceneSettings GetSettings()
        {
            // Takes a snapshot of the current values. Changing the object afterwards does not
            // change the returned settings.
            return new CrossSectionSceneSettings
            {
                CrossSectionId = m_crossSection.Id,
                CrossSectionName = m_crossSection.Name,
                Visible = Visible,
                LabelVisible = LabelsVisible,
                LabelsSize = LabelsSize,
                LabelsColor = LabelsColor,
                InterpretationsVisible = InterpretationsVisible,
                StationsVisible = StationsVisible
            };
        }

        public void LoadSettings(Guid viewId, CrossSectionSceneSettings settings)
        {
            if (settings == null)
            {
                // A null settings object leaves every current value as it is, rather than
                // resetting it to a default.
                return;
            }
            Visible = settings.Visible;
            LabelsVisible = settings.LabelVisible;
            LabelsSize = settings.LabelsSize;
            LabelsColor = settings.LabelsColor;
            InterpretationsVisible = settings.InterpretationsVisible;
            StationsVisible = settings.StationsVisible;
        }

        /// <summary>
        /// The section line in map coordinates as JSON (one polyline of X/Y points), the form a
        /// plume colour map on a polyline reads.
        /// </summary>
        public string GetJsonPolyline()
        {
            // Keeps only X and Y of each line point. With no data the result serialises as [[]],
            // one polyline with no points.
            var line = m_data == null ? new List<PointD>() : m_data.CrossSectionLine.Select(p => new PointD(p.X, p.Y)).ToList();
            return Newtonsoft.Json.JsonConvert.SerializeObject(new List<List<PointD>> { line });
        }

        public override string GetSchema()
        {
            return Geometry.CreateFirstElement("CrossSection", ElementType.Polygons)
                .AddSub(SubElementType.Polygons, "PolyPoints")
                .AddStyleSettings("/Style/Polygons/General", "/Style/Polygons/General", PageType.Polygons)
                .Result.ToString();
        }

        public override object[] GetObject(string key)
        {
            // Both schema keys return the vertex-triangle schema. Any key not handled here gets
            // null, which the caller must accept.
            if (key == "PolyPoints/Schema" || key == "*/Schema")
            {
                return new GeometrySchema(GeometryShemaType.VertexTriangle).ObjectSchema;
            }
            if (key == "PolyPoints")
            {
                return GetPolyVerts();
            }
            return null;
        }

        /// <summary>
        /// The interpretation polygons cut into panels at the line's vertices, each node put at
        /// its place along the line (distance, elevation to X, Y, Z), in the vertex layout of the
        /// polygon feed: x, y, z, property ids, polygon ids, closing flags, face ids (twice),
        /// per-face and per-vertex texture ids.
        /// </summary>
        private object[] GetPolyVerts()
        {
            // Returns null, not empty arrays, when there is no data, when interpretations are
            // hidden or when the line has no segment.
            if (m_data == null || !InterpretationsVisible || m_data.CrossSectionLine.Count < 2)
            {
                return null;
            }
            // Holds the cumulative distance at each line vertex. For points (0,0), (3,4) and
            // (3,10) it becomes 0, 5 and 11. FencePanelCreator uses these values to cut the
            // polygons at the vertices.
            var distances = new List<float> { 0f };
            for (int i = 1; i < m_data.CrossSectionLine.Count; i++)
            {
                var a = m_data.CrossSectionLine[i - 1];
                var b = m_data.CrossSectionLine[i];
                // Each segment adds its planar length only; Z is ignored. The sum is kept as
                // float, so rounding grows along very long lines.
                distances.Add(distances[i - 1] + (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y)));
            }
            var x = new List<double>();
            var y = new List<double>();
            var z = new List<double>();
            var props = new List<Guid>();
            var polyIds = new List<int>();
            var closing = new List<int>();
            var faceIds = new List<int>();
            var faceTextures = new List<int>();
            var vertexTextures = new List<int>();
            int polyCount = 0, faceId = 0;
            foreach (IInterpretation interpretation in m_data.Interpretations)
            {
                foreach (Core.CrossSections.IPolygon polygon in m_data.GetPolygons(interpretation))
                {
                    foreach (List<INode> panel in FencePanelCreator.GetPanels(distances, polygon.Nodes))
                    {
                        // Every panel gets a new property id, so even two panels cut from the same
                        // polygon never share one.
                        var propId = Guid.NewGuid();
                        polyCount++;
                        // The closing vertex repeats the first one.
                        for (int k = 0; k <= panel.Count; k++)
                        {
                            // k % panel.Count maps the extra step back to index 0. A panel of 4
                            // nodes emits 5 vertices, at indices 0, 1, 2, 3, 0.
                            INode node = panel[k % panel.Count];
                            // The node's X is its distance along the line and its Y its elevation.
                            // Get3DLocation turns that pair into a world X, Y, Z point.
                            var p = m_data.Get3DLocation(new PointF(node.X, node.Y));
                            x.Add(p.X);
                            y.Add(p.Y);
                            z.Add(p.Z);
                            props.Add(propId);
                            polyIds.Add(polyCount);
                            // Set to 1 only on the repeated closing vertex, which marks where each
                            // panel's ring ends.
                            closing.Add(k == panel.Count ? 1 : 0);
                            faceIds.Add(polyCount);
                            // The counter rises on every vertex and carries on across panels, so
                            // each vertex gets its own face texture id, and its vertex texture id
                            // is the same number.
                            faceTextures.Add(++faceId);
                            vertexTextures.Add(faceId);
                        }
                    }
                }
            }
            // faceIds is passed twice because the vertex layout has two face id slots. Both hold
            // the panel number.
            return new object[] { x.ToArray(), y.ToArray(), z.ToArray(), props.ToArray(), polyIds.ToArray(), closing.ToArray(), faceIds.ToArray(), faceIds.ToArray(), faceTextures.ToArray(), vertexTextures.ToArray() };
        }
    }
}
