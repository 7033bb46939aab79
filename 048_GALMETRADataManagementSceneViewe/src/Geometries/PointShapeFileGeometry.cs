/*
 * Exposes the point features of a shape file to the scene viewer as a point geometry. LoadSettings
 * binds the view's vertex and label property tables and then applies saved ShapeSceneSettings
 * through SetSettings. The grid-facing properties read and write those tables, and GetSettings
 * collects them back for saving. GetGeometry flattens m_shapes into parallel column arrays, and
 * GetGeometrySchema describes their types, labels and roles in the same order. GetSchema supplies
 * the XML that ties the geometry to its settings pages. The polyline and polygon subclasses
 * override these steps, and SetSettings and GetSettings chain through base calls.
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
    public class PointShapeFileGeometry : ShapeFileGeometry
    {
        /// <summary>
        /// Per-view vertex style table, null until LoadSettings finds view settings; every point
        /// accessor indexes it, so they need LoadSettings to have bound it first.
        /// </summary>
        protected PropertyTable m_pointProperties = null;
        protected override string GeometryKey
        {
            get { return "Point"; }
        }

        /// <summary>
        /// Point visibility is held only in the table's show-all option, with no separate field;
        /// the polyline subclass replaces this with its own flag.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (bool)m_pointProperties[StringKey.ShowAllOption];
            }
            set
            {
                m_pointProperties[StringKey.ShowAllOption] = value;
            }
        }

        public PointShapeFileGeometry(string fileName, List<SurfaceGeometry> availableSurfaces)
            : base(fileName, availableSurfaces)
        {

        }

        protected override void SetSettings(ShapeSceneSettings settings)
        {
            base.SetSettings(settings);

            // Visible is virtual, so on a polyline or polygon this runs the subclass setter, which
            // needs that subclass's tables bound as well.
            Visible = settings.Visible;

            PointColor = settings.PointColor;
            PointSize = settings.PointSize;
            PointSymbol = settings.PointSymbol;
        }

        /// <summary>
        /// Returns six parallel columns in the order GetGeometrySchema declares: x, y, z, location
        /// id, part and feature key.
        /// </summary>
        protected override object[] GetGeometry()
        {
            Guid[] locationIds = null;
            double[] x = null;
            double[] y = null;
            double[] z = null;
            int[] parts = null;
            int[] features = null;

            // With no shapes, every column is an empty array, so the result still has six entries.
            if (m_shapes == null)
            {
                locationIds = new Guid[] { };
                x = new double[] { };
                y = new double[] { };
                z = new double[] { };
                parts = new int[] { };
                features = new int[] { };
            }
            else
            {
                // No multi-part feature support.
                locationIds = new Guid[m_shapes.Count];
                // Each column has one slot per feature, indexed by the outer i, not one per point.
                x = new double[m_shapes.Count];
                y = new double[m_shapes.Count];
                z = new double[m_shapes.Count];
                parts = new int[m_shapes.Count];
                features = new int[m_shapes.Count];

                // count advances once per point across all features, so features[i] ends at the
                // running index of feature i's last point: features of 2 and 1 points give
                // features = 1, 2.
                int count = 0;
                for (int i = 0; i < m_shapes.Count; i++)
                {
                    for (int j = 0; j < m_shapes[i].Count; j++)
                    {
                        IPoints points = m_shapes[i][j];

                        for (int k = 0; k < points.Count; k++)
                        {
                            // Every point of feature i writes the same slot, so a multi-point
                            // feature keeps its last point's coordinates and the last Guid
                            // generated.
                            x[i] = points.GetPoint(k).X;
                            y[i] = points.GetPoint(k).Y;
                            z[i] = points.GetPoint(k).Z;

                            locationIds[i] = Guid.NewGuid();
                            parts[i] = 0;
                            features[i] = count;
                            count++;
                        }
                    }
                }
            }

            return new object[] { x, y, z, locationIds, parts, features };
        }

        /// <summary>
        /// Describes the GetGeometry columns as four parallel string arrays (types, labels, roles,
        /// units); entry n of each belongs to column n, so the two methods must change together.
        /// </summary>
        protected override object[] GetGeometrySchema()
        {
            string[] types = new string[6];
            string[] labels = new string[6];
            string[] contextful = new string[6];
            string[] units = new string[6];

            types[0] = "double";
            types[1] = "double";
            types[2] = "double";
            types[3] = "GUID";
            types[4] = "int";
            types[5] = "int";

            labels[0] = "X";
            labels[1] = "Y";
            labels[2] = "Z";
            labels[3] = "Primary";
            // No multiparts.
            labels[4] = "Parts";
            labels[5] = "Key/0D";

            contextful[0] = "X";
            contextful[1] = "Y";
            contextful[2] = "Z";
            contextful[3] = "Features";
            contextful[4] = "Parts";
            contextful[5] = "Points";

            units[0] = "";
            units[1] = "";
            units[2] = "";
            units[3] = "";
            units[4] = "";
            units[5] = "";
            

            return new object[] { types, labels, contextful, units };
        }
        /// <summary>
        /// Tables are bound only if viewId has external settings; the saved settings are applied
        /// afterwards either way, and applying them writes through those tables.
        /// </summary>
        public override void LoadSettings(Guid viewId, ShapeSceneSettings settings)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            ExternalSettings viewSettings = objectSettings.GetExternalSettings(viewId);
            if (viewSettings != null)
            {
                objectSettings.RegisterSettings(new SettingsGeneral(), "General", "View independent settings");

                m_pointProperties = viewSettings.Value.GetByPath("/Style/Vertices/General");
                // Forces single-colour mode on every load, replacing the view's stored colour
                // option before PointColor is applied.
                m_pointProperties[StringKey.ColorOption] = ColorOption.SingleColor;
                m_labelProperties = viewSettings.Value.GetByPath("/Style/Vertices/Labels/General");
                m_labelFormatProperties = viewSettings.Value.GetByPath("/Style/Vertices/Labels/Format");
            }

            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Starts from the base settings and overlays the point values; the subclasses call this
        /// and then overwrite Visible and ShapeType with their own.
        /// </summary>
        public override ShapeSceneSettings GetSettings()
        {
            ShapeSceneSettings settings = base.GetSettings();

            settings.Visible = Visible;

            settings.PointColor = PointColor;
            settings.PointSize = PointSize;
            settings.PointSymbol = PointSymbol;

            settings.ShapeType = ShapeFileType.Point;
            
            return settings;
        }

        /// <summary>
        /// The settings paths in this XML match the table paths bound in LoadSettings;
        /// m_cfValueString is spliced in right after the Sub element.
        /// </summary>
        public override string GetSchema()
        {
            string schema = @"<?xml version=""1.0""?><Geometry xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" Name=""Points"" xmlns=""http://schemas.example/aquamod/geometry""><Element Name=""Points"" Type=""Points"" xmlns=""""><Sub Type=""Points"" Key=""Point"" />" + m_cfValueString + @"<SettingsPath>/Style/Vertices/General</SettingsPath><SettingsPath>/Style/Vertices/Colors</SettingsPath><SettingsPath>/Style/Vertices/Labels</SettingsPath><Settings Tree=""/Style/General"" Page=""/Vertices/General"">/Style/Vertices/General</Settings><Settings Tree=""/Style/Colors"" Page=""/Colors"">/Style/Vertices/Colors</Settings><Settings Tree=""/Style/Labels/General"" Page=""/Labels/General"">/Style/Vertices/Labels/General</Settings><Settings Tree=""/Style/Labels/Format"" Page=""/Labels/Format"">/Style/Vertices/Labels/Format</Settings></Element></Geometry>";
            return schema;
        }

        [Category("Points")]
        [DisplayName("Color")]
        [PropertyOrder(6)]
        public Color PointColor
        {
            get
            {
                return (Color)m_pointProperties[StringKey.Color];
            }
            set
            {
                m_pointProperties[StringKey.Color] = value;
            }
        }

        [Category("Points")]
        [DisplayName("Size")]
        [TypeConverter(typeof(IntegerTypeConverter))]
        [PropertyOrder(7)]
        public int PointSize
        {
            get
            {
                return (int)m_pointProperties[StringKey.Size];
            }
            set
            {
                // Clamps to 1..20: 0 is stored as 1, 25 as 20, and 7 unchanged.
                if (value < 1)
                {
                    m_pointProperties[StringKey.Size] = 1;
                    return;
                }

                if (value > 20)
                {
                    m_pointProperties[StringKey.Size] = 20;
                    return;
                }
                m_pointProperties[StringKey.Size] = value;
            }
        }

        [Category("Points")]
        [DisplayName("Symbol")]
        [PropertyOrder(8)]
        public SymbolStyle PointSymbol
        {
            get
            {
                // The table holds a PointSymbol, converted to and from SymbolStyle by
                // GetSymbolStyle and GetPointSymbol.
                return GetSymbolStyle((PointSymbol)m_pointProperties[StringKey.SymbolOption]);
            }
            set
            {
                m_pointProperties[StringKey.SymbolOption] = GetPointSymbol(value);
            }
        }
    }
}
