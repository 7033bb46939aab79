/*
 * Converts a cross section from its live objects into a flat JSON form and back. The constructor
 * flattens the line, the station settings and every interpretation; colours become ARGB integers,
 * and edges and polygons refer to nodes by their position in the node list. Deserialize parses the
 * JSON, and ToCrossSectionData rebuilds the objects. It looks up stations and well-profile
 * templates by id, and adds textures and nodes before the edges and polygons that refer to them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.WellProfiles.Services;

namespace GALMETRA.DataManagement.CrossSectionViewer.Data
{
    /// <summary>
    /// A cross section as stored in the Data column of table XSection (Version 1): the line, the
    /// stations by id with how they are drawn (and the well-profile template they show), and each interpretation's textures, nodes, edges
    /// (by node index) and polygons (node indices and texture id).
    /// </summary>
    public class CrossSectionSourceV1
    {
        public int Version { get; set; } = 1;
        /// <summary>
        /// Each point is stored as [X, Y, Z], in the order of the line.
        /// </summary>
        public List<double[]> Line { get; set; } = new List<double[]>();
        public List<StationV1> Stations { get; set; } = new List<StationV1>();
        public List<InterpretationV1> Interpretations { get; set; } = new List<InterpretationV1>();

        public class StationV1
        {
            public int StationId { get; set; }
            public bool Visible { get; set; }
            public float Width { get; set; }
            /// <summary>
            /// Colour as Color.ToArgb, read back with Color.FromArgb.
            /// </summary>
            public int LineColor { get; set; }
            public WellRepresentation WellRepresentation { get; set; }
            public InterpretationType IntervalType { get; set; }
            public string TextFormat { get; set; }
            public int? WellProfileTemplateId { get; set; }
            public bool ShowWellProfile { get; set; }
        }

        public class TextureV1
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Color { get; set; }
        }

        public class InterpretationV1
        {
            public string Name { get; set; }
            public InterpretationType Type { get; set; }
            public int? ListId { get; set; }
            public List<TextureV1> Textures { get; set; } = new List<TextureV1>();
            /// <summary>
            /// Each node is stored as [X, Y]; an edge holds two indices into this list, and a
            /// polygon holds one index per corner.
            /// </summary>
            public List<float[]> Nodes { get; set; } = new List<float[]>();
            public List<int[]> Edges { get; set; } = new List<int[]>();
            public List<int[]> Polygons { get; set; } = new List<int[]>();
            /// <summary>
            /// One texture id per polygon, at the same position as the polygon; -1 means no
            /// texture.
            /// </summary>
            public List<int> PolygonTextures { get; set; } = new List<int>();
        }

        /// <summary>
        /// Used by the JSON reader; list properties missing from the text keep these empty
        /// defaults.
        /// </summary>
        public CrossSectionSourceV1()
        {
        }

        public CrossSectionSourceV1(ICrossSectionData data)
        {
            Line = data.CrossSectionLine.Select(p => new[] { p.X, p.Y, p.Z }).ToList();
            // Entries without a Station are skipped, since they have no id to store.
            Stations = data.Stations.Where(s => s.Station != null).Select(s => new StationV1()
            {
                StationId = s.Station.Id,
                Visible = s.Visible,
                Width = s.Width,
                LineColor = s.LineColor.ToArgb(),
                WellRepresentation = s.WellRepresentation,
                IntervalType = s.IntervalType,
                TextFormat = s.TextFormat,
                WellProfileTemplateId = s.WellProfileTemplate?.Id,
                ShowWellProfile = s.ShowWellProfile
            }).ToList();
            foreach (IInterpretation interpretation in data.Interpretations)
            {
                // The nodes are taken into a list once, so IndexOf gives each node a fixed
                // position; a node not found there is written as -1.
                var nodes = interpretation.Nodes.ToList();
                // Textures that aren't Texture instances have no colour and are saved as 0; a
                // polygon without a texture is saved as -1 in PolygonTextures.
                Interpretations.Add(new InterpretationV1()
                {
                    Name = interpretation.Name,
                    Type = interpretation.InterpretationType,
                    ListId = interpretation.ListId,
                    Textures = interpretation.Textures.Select(t => new TextureV1() { Id = t.Id, Name = t.Name, Color = (t as Texture)?.Color.ToArgb() ?? 0 }).ToList(),
                    Nodes = nodes.Select(n => new[] { n.X, n.Y }).ToList(),
                    Edges = interpretation.Edges.Select(e => new[] { nodes.IndexOf(e.N1), nodes.IndexOf(e.N2) }).ToList(),
                    Polygons = interpretation.Polygons.Select(p => p.Nodes.Select(n => nodes.IndexOf(n)).ToArray()).ToList(),
                    PolygonTextures = interpretation.Polygons.Select(p => p.Texture == null ? -1 : p.Texture.Id).ToList()
                });
            }
        }

        public static CrossSectionSourceV1 Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<CrossSectionSourceV1>(json);
        }

        public CrossSectionData ToCrossSectionData(ICrossSection crossSection)
        {
            var data = new CrossSectionData(crossSection);
            foreach (var p in Line)
                data.CrossSectionLine.Add(new Point3D(p[0], p[1], p[2]));

            foreach (StationV1 s in Stations)
            {
                // A station that can't be found is dropped, and the rest of the section still
                // loads.
                IStation station = BaseServices.Stations.GetStationById(s.StationId, true);
                if (station == null)
                    continue;
                ICrossSectionStation crossSectionStation = data.AddStation(station);
                crossSectionStation.Visible = s.Visible;
                crossSectionStation.Width = s.Width;
                crossSectionStation.LineColor = Color.FromArgb(s.LineColor);
                crossSectionStation.WellRepresentation = s.WellRepresentation;
                crossSectionStation.IntervalType = s.IntervalType;
                crossSectionStation.TextFormat = s.TextFormat;
                if (s.WellProfileTemplateId.HasValue)
                    crossSectionStation.WellProfileTemplate = WellProfileService.Instance.GetTemplate(s.WellProfileTemplateId.Value);
                crossSectionStation.ShowWellProfile = s.ShowWellProfile;
            }

            foreach (InterpretationV1 i in Interpretations)
            {
                // Textures are added first because polygons look theirs up by id, and all nodes
                // come before any edge or polygon because those refer to them by index.
                IInterpretation interpretation = data.AddInterpretation(i.Name, i.Type, i.ListId);
                foreach (TextureV1 t in i.Textures)
                    interpretation.AddTexture(new Texture(t.Id, Color.FromArgb(t.Color)) { Name = t.Name });
                // The node list keeps the saved order, so the stored indices resolve to the same
                // nodes.
                var nodes = i.Nodes.Select(n => (INode)new Node() { X = n[0], Y = n[1] }).ToList();
                foreach (INode node in nodes)
                    interpretation.AddNode(node);
                foreach (int[] e in i.Edges)
                    interpretation.AddEdge(nodes[e[0]], nodes[e[1]]);
                for (int k = 0; k < i.Polygons.Count; k++)
                {
                    // A missing PolygonTextures entry counts as -1: with three polygons and two
                    // entries, the third polygon gets no texture.
                    int textureId = k < i.PolygonTextures.Count ? i.PolygonTextures[k] : -1;
                    // Only ids among the saved textures are looked up, so -1 or any other unknown
                    // id gives a polygon without a texture.
                    ITexture texture = i.Textures.Any(t => t.Id == textureId) ? interpretation.GetTextureById(textureId) : null;
                    interpretation.AddPolygon(i.Polygons[k].Select(n => nodes[n]), texture);
                }
            }
            return data;
        }
    }
}
