using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// What a cross section shows: its line (map X/Y with the ground elevation as Z), the stations
    /// along it and the columns (wells) built from their intervals, the interpretations drawn over
    /// it, layer lines and the crossings with other sections. Distances along the line are the X
    /// of the section view, elevations its Y. An interpretation bound to a list (the soils) has the
    /// list's items as its textures.
    /// </summary>
    public class CrossSectionData : ICrossSectionData
    {
        private readonly List<IInterpretation> m_interpretations = new List<IInterpretation>();

        public CrossSectionData(ICrossSection crossSection)
        {
            SourceCrossSection = crossSection;
        }

        public ICrossSection SourceCrossSection { get; private set; }

        public string UnitString { get; set; } = "m";

        public List<Point2D> AnchorPoints { get; } = new List<Point2D>();
        public List<ICrossSectionStation> Stations { get; } = new List<ICrossSectionStation>();
        public List<Point3D> CrossSectionLine { get; } = new List<Point3D>();
        public List<ILayerLine> Lines { get; } = new List<ILayerLine>();
        public List<IIntersection> Intersections { get; } = new List<IIntersection>();
        public IEnumerable<IInterpretation> Interpretations => m_interpretations;

        /// <summary>
        /// The columns of the stations, by station id, as GenerateWellPolygons built them last.
        /// </summary>
        public Dictionary<int, CrossSectionWell> CrossSectionWells { get; } = new Dictionary<int, CrossSectionWell>();

        public Dictionary<int, ICrossSectionWell> Wells => CrossSectionWells.ToDictionary(p => p.Key, p => (ICrossSectionWell)p.Value);

        #region Interpretations

        public IInterpretation GetInterpretation(InterpretationType type)
        {
            return m_interpretations.FirstOrDefault(i => i.InterpretationType == type);
        }

        public IInterpretation AddInterpretation(string name)
        {
            return AddInterpretation(name, InterpretationType.Model, null);
        }

        public IInterpretation AddInterpretation(string name, int? listId)
        {
            return AddInterpretation(name, listId.HasValue ? InterpretationType.Geology : InterpretationType.Model, listId);
        }

        public IInterpretation AddInterpretation(string name, InterpretationType type)
        {
            return AddInterpretation(name, type, null);
        }

        public IInterpretation AddInterpretation(string name, InterpretationType type, int? listId)
        {
            var interpretation = new GraphInterpretation()
            {
                Name = name,
                InterpretationType = type,
                ListId = listId,
                Order = m_interpretations.Count
            };
            if (listId.HasValue)
            {
                // A list-backed interpretation draws with the list's items (soils): each item is a
                // texture of its image, or of a transparent fill when it has none.
                foreach (DataRow row in BaseServices.Lists.GetListData(listId, true).Rows)
                {
                    int id = Convert.ToInt32(row["Id"]);
                    Texture texture = row.Table.Columns.Contains("Image") && row["Image"] is byte[] image && image.Length > 0
                        ? new Texture(id) { Bitmap = ImageHelper.BytesToBitmap(image) }
                        : new Texture(id, Color.Transparent);
                    texture.Name = row["Value"].ToString();
                    interpretation.AddTexture(texture);
                }
            }
            m_interpretations.Add(interpretation);
            return interpretation;
        }

        public void DeleteInterpretation(IInterpretation interpretation)
        {
            m_interpretations.Remove(interpretation);
        }

        public IEnumerable<IPolygon> GetPolygons(IInterpretation interpretation)
        {
            return interpretation.Polygons;
        }

        public void AddPolygon(IInterpretation interpretation, IPolygon polygon)
        {
            interpretation.AddPolygon(polygon.Nodes, polygon.Texture);
        }

        public void AddPolygon(IInterpretation interpretation, IPolygon polygon, int index)
        {
            // The graph keeps its own polygon order.
            AddPolygon(interpretation, polygon);
        }

        public void RemovePolygon(IInterpretation interpretation, IPolygon polygon)
        {
            // A graph polygon goes with its nodes (NodeDeleteTool) or by merging (MergePolygonTool).
            throw new NotSupportedException("Polygons of a graph interpretation are removed through its nodes or by merging.");
        }

        #endregion

        #region Stations and wells

        public ICrossSectionStation AddStation(IStation station)
        {
            var crossSectionStation = new CrossSectionStation(station);
            Stations.Add(crossSectionStation);
            return crossSectionStation;
        }

        /// <summary>
        /// Builds the column of each visible station with coordinates: its distance along the line
        /// and its lithology, hydrogeology and model intervals as elevations (ground elevation
        /// minus depth). Lithology intervals take the texture of the soil of that name from the
        /// geology interpretation.
        /// </summary>
        public void GenerateWellPolygons()
        {
            CrossSectionWells.Clear();
            foreach (ICrossSectionStation station in Stations)
            {
                if (station.Station == null || !station.Visible || !station.Station.X.HasValue || !station.Station.Y.HasValue)
                    continue;

                var well = new CrossSectionWell(station);
                well.DistanceAlongCrossSection = GetDistanceAlongCrossSectionLine(new PointF((float)station.Station.X.Value, (float)station.Station.Y.Value));

                IWellProfileSettings settings = ModuleServices.WellProfiles?.GetWellProfileSettings();
                if (settings != null)
                {
                    AddIntervals(well, InterpretationType.Geology, settings.LithologyTable, settings.LithologyDescription);
                    AddIntervals(well, InterpretationType.Hydrogeology, settings.HydrogeologyTable, settings.HydrogeologyDescription);
                    AddIntervals(well, InterpretationType.Model, settings.ModelTable, settings.ModelLayerType);
                }
                CrossSectionWells[station.Station.Id] = well;
            }
        }

        private void AddIntervals(CrossSectionWell well, InterpretationType type, string tableName, string descriptionField)
        {
            if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(descriptionField))
                return;
            Table table = BaseServices.TemplateService.GetTableByName(tableName);
            if (table == null)
                return;

            Query query = Query.SelectAllFrom(table)
                .Where(Condition.Equal(table["Station"], well.Station.Station.Id))
                .OrderByAscending(table["from_"]);
            DataTable rows = CoreServices.QueryExecuter.ExecuteDataTable(query);

            float ground = Convert.ToSingle(well.Station.Station.Elevation ?? 0);
            IInterpretation interpretation = GetInterpretation(type);
            List<WellInterval> list = well.GetList(type);
            foreach (DataRow row in rows.Rows)
            {
                if (row["from_"] == DBNull.Value || row["to_"] == DBNull.Value)
                    continue;
                string name = row[descriptionField].ToString();
                ITexture texture = interpretation?.Textures.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.InvariantCultureIgnoreCase));
                list.Add(new WellInterval()
                {
                    Name = name,
                    Texture = texture,
                    Color = texture is Texture t2 ? t2.Color : Color.LightGray,
                    From = ground - Convert.ToSingle(row["from_"]),
                    To = ground - Convert.ToSingle(row["to_"])
                });
            }
        }

        #endregion

        #region Line geometry

        public void UpdateIntersections()
        {
            // Crossings are computed by the view data (CrossSectionViewData.UpdateIntersections),
            // which knows the other sections; here the ones left without a place are dropped.
            Intersections.RemoveAll(i => float.IsNaN(i.DistanceAlongCrossSection));
        }

        /// <summary>
        /// The distance along the line to the point of the line nearest the given map location.
        /// </summary>
        public float GetDistanceAlongCrossSectionLine(PointF location)
        {
            return GetDistanceAlongCrossSectionLine(location, CrossSectionLine);
        }

        /// <summary>
        /// The same along another line (another section's, for crossings).
        /// </summary>
        public float GetDistanceAlongCrossSectionLine(PointF location, List<Point3D> line)
        {
            double best = double.MaxValue;
            double bestDistance = 0;
            double travelled = 0;
            for (int i = 1; i < line.Count; i++)
            {
                PointF p1 = line[i - 1];
                PointF p2 = line[i];
                double d = FindDistanceToSegment(location, p1, p2, out PointF closest);
                if (d < best)
                {
                    best = d;
                    bestDistance = travelled + Distance(p1, closest);
                }
                travelled += Distance(p1, p2);
            }
            return (float)bestDistance;
        }

        /// <summary>
        /// The map location (X, Y) of a point of the section view (distance along the line, Z).
        /// </summary>
        public Point3D Get3DLocation(PointF location)
        {
            double travelled = 0;
            for (int i = 1; i < CrossSectionLine.Count; i++)
            {
                PointF p1 = CrossSectionLine[i - 1];
                PointF p2 = CrossSectionLine[i];
                double length = Distance(p1, p2);
                if (travelled + length >= location.X || i == CrossSectionLine.Count - 1)
                {
                    double t = length == 0 ? 0 : (location.X - travelled) / length;
                    return new Point3D(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y), location.Y);
                }
                travelled += length;
            }
            return CrossSectionLine.Count == 1 ? new Point3D(CrossSectionLine[0].X, CrossSectionLine[0].Y, location.Y) : new Point3D(0, 0, location.Y);
        }

        public double FindDistanceToSegment(PointF pt, PointF p1, PointF p2, out PointF closest)
        {
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            if (dx == 0 && dy == 0)
            {
                closest = p1;
                return Distance(pt, p1);
            }

            float t = ((pt.X - p1.X) * dx + (pt.Y - p1.Y) * dy) / (dx * dx + dy * dy);
            if (t < 0)
                closest = p1;
            else if (t > 1)
                closest = p2;
            else
                closest = new PointF(p1.X + t * dx, p1.Y + t * dy);

            return Distance(pt, closest);
        }

        /// <summary>
        /// Gives the line its ground elevations: from the surface grid, sampled along each segment,
        /// or without one from the elevations of the stations, interpolated along the line.
        /// </summary>
        public void UpdateCrossSectionLine(IGrid3D surface = null)
        {
            if (CrossSectionLine.Count < 2)
                return;

            if (surface != null)
            {
                var draped = new List<Point3D>();
                const int steps = 50;
                for (int i = 1; i < CrossSectionLine.Count; i++)
                {
                    Point3D p1 = CrossSectionLine[i - 1];
                    Point3D p2 = CrossSectionLine[i];
                    for (int s = (i == 1 ? 0 : 1); s <= steps; s++)
                    {
                        double x = p1.X + (p2.X - p1.X) * s / steps;
                        double y = p1.Y + (p2.Y - p1.Y) * s / steps;
                        draped.Add(new Point3D(x, y, surface.GetValueAt(x, y, out int column, out int row)));
                    }
                }
                CrossSectionLine.Clear();
                CrossSectionLine.AddRange(draped);
                return;
            }

            var known = Stations.Where(s => s.Station != null && s.Station.X.HasValue && s.Station.Y.HasValue && s.Station.Elevation.HasValue)
                .Select(s => new { D = GetDistanceAlongCrossSectionLine(new PointF((float)s.Station.X.Value, (float)s.Station.Y.Value)), Z = s.Station.Elevation.Value })
                .OrderBy(s => s.D).ToList();
            if (known.Count == 0)
                return;

            foreach (Point3D vertex in CrossSectionLine)
            {
                float d = GetDistanceAlongCrossSectionLine(vertex);
                var before = known.LastOrDefault(k => k.D <= d) ?? known.First();
                var after = known.FirstOrDefault(k => k.D >= d) ?? known.Last();
                vertex.Z = after.D == before.D ? before.Z : before.Z + (after.Z - before.Z) * (d - before.D) / (after.D - before.D);
            }
        }

        private static double Distance(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        #endregion
    }
}
