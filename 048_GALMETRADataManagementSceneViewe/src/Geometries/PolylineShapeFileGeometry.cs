/*
 * Represents shape-file polylines as an outline layer plus vertex markers, building on the point
 * geometry. LoadSettings binds the view's line, vertex and label tables. SetSettings then pushes
 * saved visibility, the vertex switch and line style into them after the point-level values. A
 * master visibility flag is combined with the vertex and label flags when show options are
 * written. GetGeometry flattens every vertex of every part into nine parallel columns grouped by a
 * per-part Guid, and GetGeometrySchema describes them in the same order.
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
    public class PolylineShapeFileGeometry : PointShapeFileGeometry
    {
        /// <summary>
        /// Per-view /Style/Lines/General table; the line accessors and the visibility setter index
        /// it, so LoadSettings must have bound it first.
        /// </summary>
        protected PropertyTable m_lineProperties = null;
        protected override string GeometryKey
        {
            get { return "PolylineNodes"; }
        }

        /// <summary>
        /// Unlike the point version, visibility lives in m_visible and fans out to three tables.
        /// The line layer follows it directly; vertices and labels follow it only when their own
        /// flags are also on.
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
                m_lineProperties[StringKey.ShowLineOption] = m_visible;
                m_pointProperties[StringKey.ShowVerticeOption] = m_visible && m_pointsVisible;
                m_labelProperties[StringKey.ShowLabelOption] = m_visible && m_labelsVisible;
            }
        }

        /// <summary>
        /// Vertex layer switch; it starts on, so vertices follow Visible until ShowPoints is set.
        /// </summary>
        protected bool m_pointsVisible = true;

        public PolylineShapeFileGeometry(string fileName, List<SurfaceGeometry> availableSurfaces)
            : base(fileName, availableSurfaces)
        {

        }

        /// <summary>
        /// The base call applies point colour, size, symbol and visibility; the vertex switch and
        /// line values follow.
        /// </summary>
        protected override void SetSettings(ShapeSceneSettings settings)
        {
            base.SetSettings(settings);

            Visible = settings.Visible;

            ShowPoints = settings.ShowPoints;

            LineColor = settings.LineColor;
            LineWidth = settings.LineWidth;
            LineStyle = settings.LineStyle;
        }

        /// <summary>
        /// Returns nine parallel columns with one entry per vertex, in the order GetGeometrySchema
        /// declares.
        /// </summary>
        protected override object[] GetGeometry()
        {
            Guid[] locationIds = null;
            double[] x = null;
            double[] y = null;
            double[] z = null;
            int[] parts = null;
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
                features = new int[] { };
                partBoundaries = new int[] { };
                lineIds = new int[] { };
                vertexIds = new int[] { };
            }
            else
            {
                // First pass totals the vertices of all parts: two features with parts of 3, 2 and
                // 4 points give a length of 9.
                int arrLength = 0;
                foreach (List<IPoints> feature in m_shapes)
                {
                    foreach (IPoints part in feature)
                    {
                        arrLength += part.Count;
                    }
                }
                GC.Collect();
                locationIds = new Guid[arrLength];
                x = new double[arrLength];
                y = new double[arrLength];
                z = new double[arrLength];
                parts = new int[arrLength];
                features = new int[arrLength];
                partBoundaries = new int[arrLength];
                lineIds = new int[arrLength];
                vertexIds = new int[arrLength];

                int count = 0;
                for (int i = 0; i < m_shapes.Count; i++)
                {
                    for (int j = 0; j < m_shapes[i].Count; j++)
                    {
                        // A new Guid per part, so every vertex of one polyline part shares the
                        // same location id.
                        Guid primaryId = Guid.NewGuid();
                        IPoints points = m_shapes[i][j];

                        for (int k = 0; k < points.Count; k++)
                        {
                            IPoint point = points.GetPoint(k);

                            locationIds[count] = primaryId;
                            x[count] = point.X;
                            y[count] = point.Y;
                            z[count] = point.Z;
                            parts[count] = j;
                            features[count] = i;
                            // Feature index in the high bits and part index in the low 16: feature
                            // 1, part 2 gives 65538. Values stay distinct only while part indices
                            // stay below 65536.
                            partBoundaries[count] = (i << 16) + j;
                            // Line and vertex keys both take the global running vertex index.
                            lineIds[count] = count;
                            vertexIds[count] = count;
                            count++;
                        }
                    }
                }
            }

            return new object[] { x, y, z, locationIds, parts, features, partBoundaries, lineIds, vertexIds };
        }

        /// <summary>
        /// Entry n of each of the four arrays describes column n of GetGeometry; features, packed
        /// part boundaries and line keys are 1D keys, and vertex keys are 0D.
        /// </summary>
        protected override object[] GetGeometrySchema()
        {
            string[] types = new string[9];
            string[] labels = new string[9];
            string[] contextful = new string[9];
            string[] units = new string[9];

            types[0] = "double";
            types[1] = "double";
            types[2] = "double";
            types[3] = "GUID";
            types[4] = "int";
            types[5] = "int";
            types[6] = "int";
            types[7] = "int";
            types[8] = "int";

            labels[0] = "X";
            labels[1] = "Y";
            labels[2] = "Z";
            labels[3] = "Primary";
            labels[4] = "Parts";
            labels[5] = "Key/1D";
            labels[6] = "Key/1D";
            labels[7] = "Key/1D";
            labels[8] = "Key/0D";

            contextful[0] = "X";
            contextful[1] = "Y";
            contextful[2] = "Z";
            contextful[3] = "Polylines Guid";
            contextful[4] = "Parts";
            contextful[5] = "Features";
            contextful[6] = "Parts";
            contextful[7] = "Lines";
            contextful[8] = "Points";

            units[0] = "";
            units[1] = "";
            units[2] = "";
            units[3] = "";
            units[4] = "";
            units[5] = "";
            units[6] = "";
            units[7] = "";
            units[8] = "";

            return new object[] { types, labels, contextful, units };
        }

        /// <summary>
        /// Replaces rather than extends the point version: it binds the line and vertex tables and
        /// takes labels from the lines branch. Nothing is bound when the view has no external
        /// settings, yet saved settings are still applied.
        /// </summary>
        public override void LoadSettings(Guid viewId, ShapeSceneSettings settings)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            ExternalSettings viewSettings = objectSettings.GetExternalSettings(viewId);
            if (viewSettings != null)
            {
                objectSettings.RegisterSettings(new SettingsGeneral(), "General", "View independent settings");

                PropertyTable generalSettings = (PropertyTable)objectSettings.Value["/General"];

                m_lineProperties = viewSettings.Value.GetByPath("/Style/Lines/General");
                // Single-colour mode is forced on both tables at each load, overriding the view's
                // stored colour option.
                m_lineProperties[StringKey.ColorOption] = ColorOption.SingleColor;
                m_pointProperties = viewSettings.Value.GetByPath("/Style/Vertices/General");
                m_pointProperties[StringKey.ColorOption] = ColorOption.SingleColor;
                m_labelProperties = viewSettings.Value.GetByPath("/Style/Lines/Labels/General");
                m_labelFormatProperties = viewSettings.Value.GetByPath("/Style/Lines/Labels/Format");
            }

            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Overlays the line values on the point-level settings and marks the shape type as
        /// Polyline; the polygon subclass overwrites it afterwards.
        /// </summary>
        public override ShapeSceneSettings GetSettings()
        {
            ShapeSceneSettings settings = base.GetSettings();
            
            settings.Visible = Visible;

            settings.ShowPoints = ShowPoints;

            settings.LineColor = LineColor;
            settings.LineWidth = LineWidth;                        
            settings.LineStyle = LineStyle;

            settings.ShapeType = ShapeFileType.Polyline;
            
            return settings;
        }

        /// <summary>
        /// The XML links the PolylineNodes vertex sub-element and the line settings pages to the
        /// paths bound in LoadSettings, with m_cfValueString inserted between them.
        /// </summary>
        public override string GetSchema()
        {
            string schema = @"<?xml version=""1.0""?><Geometry xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" Name=""Polyline"" xmlns=""http://schemas.example/aquamod/geometry""><Element Name=""Polyline"" Type=""Polyline"" xmlns=""""><Sub Type=""Points"" Key=""PolylineNodes""><SettingsPath>/Style/Vertices/General</SettingsPath></Sub>" + m_cfValueString + @"<SettingsPath>/Style/Lines/General</SettingsPath><SettingsPath>/Style/Lines/Colors</SettingsPath><SettingsPath>/Style/Lines/Labels</SettingsPath><Settings Page=""/Lines/General"">/Style/Lines/General</Settings><Settings Tree=""/Style/Lines/Labels/General"" Page=""/Labels/General"">/Style/Lines/Labels/General</Settings><Settings Tree=""/Style/Lines/Labels/Format"" Page=""/Labels/Format"">/Style/Lines/Labels/Format</Settings><Settings Tree=""/Style/Lines/Labels/Placement"" Page=""/Labels/Placement"">/Style/Lines/Labels/Placement</Settings><Settings Tree=""/Style/Lines/Colors"" Page=""/Colors"">/Style/Lines/Colors</Settings><Settings Page=""/Vertices/General"">/Style/Vertices/General</Settings></Element></Geometry>";
            return schema;
        }

        [Category("Points")]
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [PropertyOrder(5)]
        public bool ShowPoints
        {
            get
            {
                return m_pointsVisible;
            }
            // The vertex show option is on only when both this flag and Visible are true.
            set
            {
                m_pointsVisible = value;
                m_pointProperties[StringKey.ShowVerticeOption] = value && m_visible;
            }
        }

        [Category("Lines")]
        [DisplayName("Color")]
        [PropertyOrder(10)]
        public Color LineColor
        {
            get
            {
                return (Color)m_lineProperties[StringKey.Color];
            }
            set
            {
                m_lineProperties[StringKey.Color] = value;
            }
        }

        [Category("Lines")]
        [DisplayName("Width")]
        [PropertyOrder(11)]
        [TypeConverter(typeof(IntegerTypeConverter))]
        public int LineWidth
        {
            get
            {
                return (int)m_lineProperties[StringKey.LineWidth];
            }
            set
            {
                // Clamps width to 1..20: 0 becomes 1, 30 becomes 20.
                if (value < 1)
                {
                    m_lineProperties[StringKey.LineWidth] = 1;
                    return;
                }
                if (value > 20)
                {
                    m_lineProperties[StringKey.LineWidth] = 20;
                    return;
                }
                m_lineProperties[StringKey.LineWidth] = value;
            }
        }

        [Category("Lines")]
        [DisplayName("Style")]
        [PropertyOrder(12)]
        public LineStyle LineStyle
        {
            get
            {
                // Stored and returned as the LineStyle enum by a plain cast, with no conversion
                // step like the point symbol's.
                return (LineStyle)m_lineProperties[StringKey.LineTypeOption];
            }
            set
            {
                m_lineProperties[StringKey.LineTypeOption] = value;
            }
        }
    }
}
