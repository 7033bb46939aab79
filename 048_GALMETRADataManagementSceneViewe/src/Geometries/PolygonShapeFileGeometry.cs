/*
 * Extends the polyline geometry to shape-file polygons by adding a fill layer to the inherited
 * outline and vertex layers. LoadSettings binds the view's polygon, line, vertex and label tables
 * plus the view-independent general table. SetSettings then pushes saved values through the base
 * chain before applying the fill and line switches. One master visibility flag is combined with
 * per-layer flags, so a layer is shown only when both are on. GetGeometry flattens every vertex of
 * every part into ten parallel columns, described in the same order by GetGeometrySchema.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    [TypeConverter(typeof(PropertySorter))]
    public class PolygonShapeFileGeometry : PolylineShapeFileGeometry
    {
        /// <summary>
        /// View-independent /General/Info table; FillColor reads and writes its colour, so the fill
        /// colour is shared by all views rather than kept per view.
        /// </summary>
        PropertyTable m_generalProperties = null;
        /// <summary>
        /// Per-view /Style/Polygon/General table that holds the area-fill switch.
        /// </summary>
        PropertyTable m_polygonProperties = null;
        PropertyTable m_polygonColorProperties = null;

        protected override string GeometryKey
        {
            get { return "PolygonNodes"; }
        }

        /// <summary>
        /// Each layer's show option is written as the master flag ANDed with that layer's own flag.
        /// Setting Visible false turns all four off. Setting it true again restores only the layers
        /// whose own flags are still true.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
                m_polygonProperties[StringKey.ShowAreaFillOption] = m_showFill && m_visible;
                m_lineProperties[StringKey.ShowLineOption] = m_visible && m_linesVisible;
                m_pointProperties[StringKey.ShowVerticeOption] = m_visible && m_pointsVisible;
                m_labelProperties[StringKey.ShowLabelOption] = m_visible && m_labelsVisible;
            }
        }

        /// <summary>
        /// Both layer flags start on, so until SetSettings runs, Visible alone decides fill and
        /// outline.
        /// </summary>
        private bool m_showFill = true;
        private bool m_linesVisible = true;

        public PolygonShapeFileGeometry(string fileName, List<SurfaceGeometry> availableSurfaces)
            : base(fileName, availableSurfaces)
        {

        }

        /// <summary>
        /// Declares a PolygonNodes points sub-element and a PolygonOutline polyline sub-element
        /// with their own settings paths, alongside the polygon paths bound in LoadSettings.
        /// </summary>
        public override string GetSchema()
        {
            string schema = @"<?xml version=""1.0""?><Geometry xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" Name=""Polygon"" xmlns=""http://schemas.example/aquamod/geometry""><Element Name=""Polygon"" Type=""Polygon"" xmlns=""""><Sub Type=""Points"" Key=""PolygonNodes""><SettingsPath>/Style/Vertices/General</SettingsPath></Sub><Sub Type=""Polyline"" Key=""PolygonOutline""><SettingsPath>/Style/Lines/General</SettingsPath></Sub>" + m_cfValueString + @"<SettingsPath>/Style/Polygon/General</SettingsPath><SettingsPath>/Style/Polygon/Colors</SettingsPath><SettingsPath>/Style/Polygon/Labels</SettingsPath><Settings Tree=""/Style/Area/General"" Page=""/Polygon/General"">/Style/Polygon/General</Settings><Settings Tree=""/Style/Area/Labels/General"" Page=""/Labels/General"">/Style/Polygon/Labels/General</Settings><Settings Tree=""/Style/Area/Labels/Format"" Page=""/Labels/Format"">/Style/Polygon/Labels/Format</Settings><Settings Tree=""/Style/Area/Colors"" Page=""/Colors"">/Style/Polygon/Colors</Settings><Settings Page=""/Lines/General"">/Style/Lines/General</Settings><Settings Page=""/Vertices/General"">/Style/Vertices/General</Settings></Element></Geometry>";
            return schema;
        }

        /// <summary>
        /// The polyline and point overlays run first; the ShapeType set here last replaces the
        /// Polyline value they wrote.
        /// </summary>
        public override ShapeSceneSettings GetSettings()
        {
            ShapeSceneSettings settings = base.GetSettings();
            
            settings.Visible = Visible;

            settings.ShowLines = ShowLines;
            settings.ShowFill = ShowFill;

            settings.PolygonColor = FillColor;

            settings.ShapeType = ShapeFileType.Polygon;
            
            return settings;
        }

        /// <summary>
        /// Does not call the polyline version; it binds every table itself and takes labels from
        /// the polygon branch instead of the lines branch.
        /// </summary>
        public override void LoadSettings(Guid viewId, ShapeSceneSettings settings)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            ExternalSettings viewSettings = objectSettings.GetExternalSettings(viewId);
            if (viewSettings != null)
            {
                objectSettings.RegisterSettings(new SettingsGeneral(), "General", "View independent settings");

                // Read right after the General template is registered on the same object settings;
                // the cast assumes the /General entry is a PropertyTable.
                PropertyTable general = (PropertyTable)objectSettings.Value["/General"];

                m_generalProperties = (PropertyTable)general["/General/Info"];                                
                m_labelProperties = viewSettings.Value.GetByPath("/Style/Polygon/Labels/General");
                m_labelFormatProperties = viewSettings.Value.GetByPath("/Style/Polygon/Labels/Format");
                m_polygonProperties = viewSettings.Value.GetByPath("/Style/Polygon/General");
                m_polygonColorProperties = viewSettings.Value.GetByPath("/Style/Polygon/Colors");
                m_lineProperties = viewSettings.Value.GetByPath("/Style/Lines/General");
                // Outline and vertex tables are both forced to single-colour on each load, as in
                // the base classes.
                m_lineProperties[StringKey.ColorOption] = ColorOption.SingleColor;
                m_pointProperties = viewSettings.Value.GetByPath("/Style/Vertices/General");
                m_pointProperties[StringKey.ColorOption] = ColorOption.SingleColor;                
            }

            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// base.SetSettings reaches the point and polyline versions, which assign Visible through
        /// this class's override. ShowLines and ShowFill are applied afterwards, so the final show
        /// options combine the saved flags with the saved visibility.
        /// </summary>
        protected override void SetSettings(ShapeSceneSettings settings)
        {
            base.SetSettings(settings);

            FillColor = settings.PolygonColor;

            ShowLines = settings.ShowLines;
            ShowFill = settings.ShowFill;
        }

        /// <summary>
        /// Returns ten parallel columns, one entry per vertex, in the order of GetGeometrySchema.
        /// </summary>
        protected override object[] GetGeometry()
        {
            Guid[] locationIds = null;
            double[] x = null;
            double[] y = null;
            double[] z = null;
            int[] parts = null;
            int[] orientations = null;
            int[] features = null;
            int[] partBoundaries = null;
            int[] lineIds = null;
            int[] vertexIds = null;

            if (m_shapes == null)
            {
                locationIds = new Guid[] { };
                x = new double[] { };
                y = new double[] { };
                z = new double[] { };
                parts = new int[] { };
                orientations = new int[] { };
                features = new int[] { };
                partBoundaries = new int[] { };
                lineIds = new int[] { };
                vertexIds = new int[] { };
            }
            else
            {
                // First pass sums vertex counts over all parts of all features, so each column is
                // allocated once at its exact length.
                int arrLength = 0;
                foreach (List<IPoints> feature in m_shapes)
                {
                    foreach (IPoints part in feature)
                    {
                        arrLength += part.Count;
                    }
                }

                locationIds = new Guid[arrLength];
                x = new double[arrLength];
                y = new double[arrLength];
                z = new double[arrLength];
                parts = new int[arrLength];
                orientations = new int[arrLength];
                features = new int[arrLength];
                partBoundaries = new int[arrLength];
                lineIds = new int[arrLength];
                vertexIds = new int[arrLength];

                int count = 0;
                for (int i = 0; i < m_shapes.Count; i++)
                {
                    // One Guid per feature, shared by every vertex of all its parts; the polyline
                    // version makes one per part instead.
                    Guid primaryId = Guid.NewGuid();

                    for (int j = 0; j < m_shapes[i].Count; j++)
                    {
                        IPoints points = m_shapes[i][j];

                        for (int k = 0; k < points.Count; k++)
                        {
                            IPoint point = points.GetPoint(k);

                            var attributes = point.Attributes();

                            locationIds[count] = primaryId;
                            x[count] = point.X;
                            y[count] = point.Y;
                            z[count] = point.Z;
                            parts[count] = j;
                            features[count] = i;
                            // Packs the feature index above bit 16 and the part index below it:
                            // feature 2, part 3 gives (2<<16)+3 = 131075. Values stay distinct
                            // only while a feature has fewer than 65536 parts.
                            partBoundaries[count] = (i << 16) + j;
                            // Line and vertex keys both take the global vertex index, running 0,
                            // 1, 2 across the whole file.
                            lineIds[count] = count;
                            vertexIds[count] = count;
                            count++;
                        }
                    }
                }
            }

            return new object[] { x, y, z, locationIds, parts, orientations, features, partBoundaries, lineIds, vertexIds };
        }

        /// <summary>
        /// Entry n of each array describes element n returned by GetGeometry. The Key columns mark
        /// features as 2D, packed part boundaries and lines as 1D, and vertices as 0D.
        /// </summary>
        protected override object[] GetGeometrySchema()
        {
            string[] types = new string[10];
            string[] labels = new string[10];
            string[] contextful = new string[10];
            string[] units = new string[10];

            types[0] = "double";
            types[1] = "double";
            types[2] = "double";
            types[3] = "GUID";
            types[4] = "int";
            types[5] = "int";
            types[6] = "int";
            types[7] = "int";
            types[8] = "int";
            types[9] = "int"; 
            
            labels[0] = "X";
            labels[1] = "Y";
            labels[2] = "Z";
            labels[3] = "Primary";
            labels[4] = "Parts";
            labels[5] = "Orientation";
            labels[6] = "Key/2D";
            labels[7] = "Key/1D";
            labels[8] = "Key/1D";
            labels[9] = "Key/0D";

            contextful[0] = "X";
            contextful[1] = "Y";
            contextful[2] = "Z";
            contextful[3] = "Primary";
            contextful[4] = "Parts";
            contextful[5] = "Orientation";
            contextful[6] = "Features";
            contextful[7] = "PartsBorder";
            contextful[8] = "Lines";
            contextful[9] = "Points";

            units[0] = "";
            units[1] = "";
            units[2] = "";
            units[3] = "";
            units[4] = "";
            units[5] = "";
            units[6] = "";
            units[7] = "";
            units[8] = "";
            units[9] = "";

            return new object[] { types, labels, contextful, units };
        }

        [Category("Polygons")]
        [DisplayName("Show fill")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [PropertyOrder(10)]
        public bool ShowFill
        {
            get
            {
                return m_showFill;
            }

            // Stores the flag and recomputes the fill switch against the master flag, so turning
            // fill on while hidden still leaves it off.
            set
            {
                m_showFill = value;
                m_polygonProperties[StringKey.ShowAreaFillOption] = m_showFill && m_visible;
            }
        }

        [Category("Lines")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [PropertyOrder(9)]
        public bool ShowLines
        {
            get
            {
                return m_linesVisible;
            }
            // Same pattern for the outline layer in the shared line table.
            set
            {
                m_linesVisible = value;
                m_lineProperties[StringKey.ShowLineOption] = value && m_visible;
            }
        }

        /// <summary>
        /// With no DisplayName, the grid shows the property name itself.
        /// </summary>
        [Category("Polygons")]
        [PropertyOrder(11)]
        public Color FillColor
        {
            get
            {
                return (Color)m_generalProperties[StringKey.Color];
            }
            set
            {
                m_generalProperties[StringKey.Color] = value;
            }
        }
    }
}
