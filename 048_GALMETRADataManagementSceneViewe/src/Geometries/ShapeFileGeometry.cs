/*
 * Loads an ESRI shapefile into nested lists of point sets and a DataTable of attributes.
 * RefreshGeometry reads the file, tags every attribute row with a new Guid and builds an XML
 * description of the columns. GetObject then serves geometry, schema, attribute rows or one
 * column's values through string keys. The label properties forward their values into
 * m_labelProperties. The elevation methods overwrite Z in place, and ApplySourceElevation re-reads
 * the file to restore it. Settings round-trip through GetSettings and SetSettings, and the static
 * GetGeometry picks the concrete subclass from the file's shape type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.ComponentModel.Design;
using System.IO;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters;
using ShapeType = GALMETRA.ShapeFiles.ShapeLib.ShapeType;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    [TypeConverter(typeof(PropertySorter))]
    public abstract class ShapeFileGeometry : ContourableGeometry, IStyleSettings
    {
        #region Fields

        /// <summary>
        /// Set by RefreshGeometry: one row per shape record plus the added id column; GetCFValue
        /// and GetAttributes read from it.
        /// </summary>
        private DataTable m_attributes;
        protected bool m_visible = true;
        /// <summary>
        /// Indexed as [shape][point set][point]; the elevation methods write Z through all three
        /// levels.
        /// </summary>
        protected List<List<IPoints>> m_shapes = new List<List<IPoints>>();
        protected PropertyTable m_labelProperties;
        /// <summary>
        /// Names of the file's own attribute columns, excluding the added id column; used for the
        /// Attribute dropdown and mapped to an index for the label field.
        /// </summary>
        private List<string> m_attributeNames = new List<string>();
        private string m_selectedAttribute = string.Empty;
        protected bool m_labelsVisible = true;
        protected PropertyTable m_labelFormatProperties;
        protected string m_cfValueString = string.Empty;
        private float m_labelSize = 1;
        private Color m_labelColor = Color.White;
        /// <summary>
        /// Name of the Guid column appended to the attribute table so each row can be identified in
        /// GetCFValue results.
        /// </summary>
        private const string AttributeIdColumn = "AttributeId_";

        #endregion
        #region Properties

        #region From ShapeFileGeometry

        #region Label
        [DisplayName("Show")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [PropertyOrder(0)]
        [Category("Labels")]
        public bool ShowLabels
        {
            get { return m_labelsVisible; }
            set
            {
                // The field is kept even when no label table exists yet, so the value is still
                // available to GetSettings.
                m_labelsVisible = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.ShowLabelOption] = value;
                }
            }
        }
        [DisplayName("Size")]
        [TypeConverter(typeof(SingleTypeConverter))]
        [PropertyOrder(2)]
        [Category("Labels")]
        public float LabelSize
        {
            get { return m_labelSize; }
            set
            {
                // Clamped to 1..25: 0 or -3 becomes 1, 30 becomes 25, and 12.5 is kept.
                if (value <= 0)
                {
                    m_labelSize = 1;
                }
                else if (value > 25)
                {
                    m_labelSize = 25;
                }
                else
                {
                    m_labelSize = value;
                }
                m_labelProperties[StringKey.FontSize] = m_labelSize;
            }
        }

        [DisplayName("Color")]
        [PropertyOrder(3)]
        [Category("Labels")]
        public Color LabelColor
        {
            get { return m_labelColor; }
            set
            {
                m_labelColor = value;
                if (m_labelProperties != null)
                {
                    m_labelProperties[StringKey.FontColor] = value;
                }
            }
        }

        [DisplayName("Attribute")]
        [TypeConverter(typeof(AttributeTypeConverter))]
        [PropertyOrder(1)]
        [Category("Labels")]
        public string Attribute
        {
            get { return m_selectedAttribute; }
            set
            {
                m_selectedAttribute = value;
                // The label table gets the position of the name in m_attributeNames, not the name
                // itself; a name that is not in the list gives -1.
                m_labelProperties[StringKey.LabelField] = m_attributeNames.IndexOf(value);
            }
        }
        [Browsable(false)]
        [DisplayName("Position")]
        [PropertyOrder(4)]
        [Category("Labels")]
        public ContentAlignment LabelPosition { get; set; }



        /// <summary>
        /// Supplies the property grid's dropdown for Attribute from the edited geometry's attribute
        /// names; because it is exclusive, only listed names can be chosen.
        /// </summary>
        private class AttributeTypeConverter : TypeConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                ShapeFileGeometry geometry = context.Instance as ShapeFileGeometry;
                if (geometry == null)
                {
                    // When the grid edits something that is not a ShapeFileGeometry, for example
                    // several objects at once, the dropdown is empty.
                    return new TypeConverter.StandardValuesCollection(new List<string>());
                }
                return new TypeConverter.StandardValuesCollection(geometry.m_attributeNames);
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            /// <summary>
            /// Any value from the grid is taken as the name string itself, with no lookup or
            /// validation here.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                return (string)value;
            }

        }
        #endregion

        /// <summary>
        /// Key under which GetObject returns the geometry; "&lt;key&gt;/Schema" returns the schema.
        /// </summary>
        protected abstract string GeometryKey { get; }

        #endregion

        /// <summary>
        /// RefreshGeometry runs from this base constructor, before the body of any subclass
        /// constructor, so it must not rely on state that the subclass sets up there.
        /// </summary>
        public ShapeFileGeometry(string filename, List<SurfaceGeometry> availableSurfaces)
            : base(filename, availableSurfaces)
        {
            SourceFilePath = filename;
            Caption = Path.GetFileNameWithoutExtension(filename);
            Description = Caption;
            LabelPosition = ContentAlignment.TopCenter;
            RefreshGeometry();
        }

        #endregion

        #region Methods
        #region from ShapeFileGeometry
        /// <summary>
        /// Any failure during reading or elevation is caught: FileIsValid turns false and a load
        /// error is added, so GeometryType reports Unknown.
        /// </summary>
        public override void RefreshGeometry()
        {
            try
            {
                Errors.Clear();
                Warnings.Clear();
                m_shapes = new List<List<IPoints>>();
                using (ShapeFileReader shapeReader = new ShapeFileReader(SourceFilePath))
                {
                    shapeReader.ReadAllData();
                    m_shapes = shapeReader.ShpPoints;

                    // The names are collected before the id column is added, so the dropdown
                    // offers only real file columns.
                    m_attributeNames.Clear();
                    m_attributes = shapeReader.ReadAttributes();
                    foreach (DataColumn column in m_attributes.Columns)
                    {
                        m_attributeNames.Add(column.ColumnName);
                    }
                    m_attributes.Columns.Add(new DataColumn(AttributeIdColumn, typeof(Guid)));
                    foreach (DataRow row in m_attributes.Rows)
                    {
                        row[AttributeIdColumn] = Guid.NewGuid();
                    }

                    // The current label attribute is kept if it still exists after a reload,
                    // otherwise the first column is taken; with no columns the old value stays.
                    if (!m_attributeNames.Contains(m_selectedAttribute) && m_attributeNames.Count > 0)
                    {
                        m_selectedAttribute = m_attributeNames[0];
                    }

                    // Built after the id column was added, so the XML also describes AttributeId_,
                    // as type "string" because Guid is not double.
                    m_cfValueString = GetCFValueXmString();
                }
                // Runs after the shapes are reloaded, so the chosen elevation mode is applied to
                // fresh Z values.
                ApplyElevation();
                FileIsValid = true;
            }
            catch
            {
                FileIsValid = false;
                this.Errors.Add(string.Format(Resources.msgErrorLoadFile, Path.GetFileName(SourceFilePath), SourceFilePath));
            }
        }

        /// <summary>
        /// Constant and surface elevation overwrite Z in place, so the original values can only
        /// come back by reading the file again; if reading fails, the shapes become empty.
        /// </summary>
        public override void ApplySourceElevation()
        {
            try
            {
                using (ShapeFileReader shapeReader = new ShapeFileReader(SourceFilePath))
                {
                    shapeReader.ReadAllData();
                    m_shapes = shapeReader.ShpPoints;
                }
            }
            catch
            {
                m_shapes = new List<List<IPoints>>();
            }
        }
        /// <summary>
        /// Sets every point's Z to one value, e.g. 120.0 for all points of all shapes.
        /// </summary>
        public override void ApplyConstantElevation(double elevation)
        {
            for (int i = 0; i < m_shapes.Count; i++)
            {
                for (int j = 0; j < m_shapes[i].Count; j++)
                {
                    for (int k = 0; k < m_shapes[i][j].Count; k++)
                    {
                        m_shapes[i][j].GetPoint(k).Z = elevation;
                    }
                }
            }
        }

        public override bool SupportsSourceElevation
        {
            get { return true; }
        }

        /// <summary>
        /// Drapes each point by sampling the surface at its X and Y.
        /// </summary>
        public override void ApplySurfaceElevation(ISurface surface)
        {
            for (int i = 0; i < m_shapes.Count; i++)
            {
                for (int j = 0; j < m_shapes[i].Count; j++)
                {
                    for (int k = 0; k < m_shapes[i][j].Count; k++)
                    {
                        IPoint point = m_shapes[i][j].GetPoint(k);
                        point.Z = surface.GetValue(point.X, point.Y);
                    }
                }
            }
        }
        /// <summary>
        /// Snapshot for persistence; DrapedSurfaceFile is the empty string when no surface is
        /// draped, and SetSettings matches on this path.
        /// </summary>
        public virtual ShapeSceneSettings GetSettings()
        {
            ShapeSceneSettings settings = new ShapeSceneSettings();
            settings.SourceFilePath = SourceFilePath;
            settings.LabelColor = LabelColor;
            settings.LabelSize = LabelSize;
            settings.LabelAlignment = LabelPosition;
            settings.ShowLabels = ShowLabels;
            settings.Attribute = Attribute;
            settings.CustomZValue = ConstantElevationValue;
            settings.ElevationSource = ElevationSource;
            settings.Name = Name;
            if (DrapedSurface != null)
            {
                settings.DrapedSurfaceFile = DrapedSurface.SourceFilePath;
            }
            else
            {
                settings.DrapedSurfaceFile = string.Empty;
            }

            settings.Id = Id;

            return settings;
        }

        /// <summary>
        /// Depends on the last load: Unknown after a failed RefreshGeometry.
        /// </summary>
        public override GeometryType GeometryType
        {
            get
            {
                if (this.FileIsValid)
                {
                    return GeometryType.ShapeFile;
                }
                return GeometryType.Unknown;
            }
        }
        /// <summary>
        /// Case-insensitive extension check: "roads.SHP" and "roads.shp" both pass, while
        /// "roads.dbf" fails.
        /// </summary>
        public static bool IsShapeFile(string filePath)
        {
            return Path.GetExtension(filePath).ToLower().Equals(".shp");
        }

        /// <summary>
        /// The reader is opened only to read the shape type; the chosen subclass constructor opens
        /// the file again through RefreshGeometry.
        /// </summary>
        public static ShapeFileGeometry GetGeometry(string fileName, List<SurfaceGeometry> availableSurfaces)
        {
            using (ShapeFileReader shapeReader = new ShapeFileReader(fileName))
            {
                // The plain, Z and M variants of each kind map to the same subclass.
                switch (shapeReader.ShapeType)
                {
                    case ShapeType.Point:
                    case ShapeType.MultiPoint:
                    case ShapeType.PointZ:
                    case ShapeType.MultiPointZ:
                    case ShapeType.PointM:
                    case ShapeType.MultiPointM:
                        return new PointShapeFileGeometry(fileName, availableSurfaces);
                    case ShapeType.Polygon:
                    case ShapeType.PolygonZ:
                    case ShapeType.PolygonM:
                        return new PolygonShapeFileGeometry(fileName, availableSurfaces);
                    case ShapeType.PolyLine:
                    case ShapeType.PolyLineZ:
                    case ShapeType.PolyLineM:
                        return new PolylineShapeFileGeometry(fileName, availableSurfaces);
                    // Null and multipatch-style types, and any other type not listed, are rejected
                    // with an exception.
                    default:
                        throw new Exception();
                }
            }
        }
        #endregion
        #region IGeometry members
        public override object[] GetObject(string key)
        {
            object[] result = null;
            if (key.Equals(GeometryKey))
            {
                result = GetGeometry();
            }
            else if (key.Equals(GeometryKey + "/Schema") || key.Equals("*/Schema"))
            {
                result = GetGeometrySchema();
            }
            else if (key.Equals(StringKey.Attribute))
            {
                result = GetAttributes();
            }
            else
            {
                result = GetCFValue(key);
            }
            return result;
        }
        #endregion

        protected override string FileFilter
        {
            get { return Resources.ShapeFileFilter; }
        }

        protected abstract object[] GetGeometry();

        protected abstract object[] GetGeometrySchema();

        /// <summary>
        /// Applies stored settings; the label attribute is taken only if it matches a known column
        /// ignoring case.
        /// </summary>
        protected virtual void SetSettings(ShapeSceneSettings settings)
        {
            ShowLabels = settings.ShowLabels;
            LabelSize = settings.LabelSize;
            LabelColor = settings.LabelColor;
            Name = settings.Name;
            foreach (string att in m_attributeNames)
            {
                if (att.Equals(settings.Attribute, StringComparison.InvariantCultureIgnoreCase))
                {
                    Attribute = settings.Attribute;
                }
            }
            ConstantElevationValue = settings.CustomZValue;
            // The first available surface whose file exists and whose path matches ignoring case
            // becomes the draped surface; with no match the current one is kept.
            foreach (SurfaceGeometry surface in AvailableSurfaces)
            {
                if (File.Exists(surface.SourceFilePath) && surface.SourceFilePath.Equals(settings.DrapedSurfaceFile, StringComparison.InvariantCultureIgnoreCase))
                {
                    DrapedSurface = surface;
                    break;
                }
            }
            // ElevationSource is set after the constant value and surface, so ApplyElevation uses
            // both.
            this.ElevationSource = settings.ElevationSource;
            ApplyElevation();
        }
        public abstract void LoadSettings(Guid viewId, ShapeSceneSettings settings);

        /// <summary>
        /// Returns two parallel arrays, row ids and that column's values, e.g. 3 rows give Guid[3]
        /// and object[3] where index i is the same row in both.
        /// </summary>
        private object[] GetCFValue(string key)
        {
            object[] cfValue = null;
            try
            {
                if (m_attributes != null && m_attributes.Columns.Contains(key))
                {
                    // Rows are read in table order, so index i always matches row i of
                    // m_attributes.
                    int count = m_attributes.Rows.Count;
                    Guid[] indices = new Guid[count];
                    object[] values = new object[count];
                    for (int i = 0; i < m_attributes.Rows.Count; i++)
                    {
                        DataRow row = m_attributes.Rows[i];
                        indices[i] = (Guid)row[AttributeIdColumn];
                        values[i] = row[key];
                    }
                    cfValue = new object[2];
                    cfValue[0] = indices;
                    cfValue[1] = values;
                }
            }
            catch (ArgumentException ex)
            {
                Logger.LogException(ex);
                Logger.LogException(ex);
                throw ex;
            }
            return cfValue;
        }

        /// <summary>
        /// Concatenates one CFValue element per column; only double columns are marked "double",
        /// all others "string".
        /// </summary>
        private string GetCFValueXmString()
        {
            string result = string.Empty;
            foreach (DataColumn column in m_attributes.Columns)
            {
                XElement xml = new XElement("CFValue");
                xml.Add(new XAttribute("Key", column.ColumnName));
                xml.Add(new XAttribute("AttributeType", ColumnTypeToString(column.DataType)));
                xml.Add(new XAttribute("Category", ""));
                xml.Add(new XAttribute("Caption", column.ColumnName));
                xml.Add(new XAttribute("Description", ""));
                xml.Add(new XAttribute("Transient", "false"));
                xml.Add(new XAttribute("ColumnCount", "1"));
                xml.Add(new XAttribute("Distributed", "false"));
                xml.Add(new XAttribute("Spatial", "false"));
                result += xml.ToString();
            }
            return result;
        }

        private string ColumnTypeToString(Type type)
        {
            if (type == typeof(double))
            {
                return "double";
            }
            else
            {
                return "string";
            }
        }

        /// <summary>
        /// Pairs shape i with attribute row i and wraps the row array as the single element of the
        /// result.
        /// </summary>
        private object[] GetAttributes()
        {
            DataRow[] attributes = null;
            if (m_shapes != null)
            {
                attributes = new DataRow[m_shapes.Count];
                for (int i = 0; i < m_shapes.Count; i++)
                {
                    attributes[i] = m_attributes.Rows[i];
                }
            }
            return new object[] { attributes };
        }

        #region Symbols

        /// <summary>
        /// Looks up the backbone symbol for a style; a style not in the map raises
        /// KeyNotFoundException.
        /// </summary>
        protected static GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.PointSymbol GetPointSymbol(SymbolStyle symbol)
        {
            return Symbols[symbol];
        }

        /// <summary>
        /// Reverse lookup over the map, falling back to Circle when no style maps to the symbol.
        /// </summary>
        protected static SymbolStyle GetSymbolStyle(PointSymbol pointSymbol)
        {
            foreach (SymbolStyle style in Symbols.Keys)
            {
                if (Symbols[style] == pointSymbol)
                {
                    return style;
                }
            }
            return SymbolStyle.Circle;
        }

        private static Dictionary<SymbolStyle, GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.PointSymbol> m_symbols;
        /// <summary>
        /// Built lazily on first use with two entries, Circle and Square, and shared by all
        /// instances.
        /// </summary>
        private static Dictionary<SymbolStyle, GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.PointSymbol> Symbols
        {
            get
            {
                if (m_symbols == null)
                {
                    m_symbols = new Dictionary<SymbolStyle, PointSymbol>();
                    m_symbols.Add(SymbolStyle.Circle, GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.PointSymbol.Circle);
                    m_symbols.Add(SymbolStyle.Square, GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.PointSymbol.Square);
                }
                return m_symbols;
            }
        }
        #endregion

        #endregion
    }
}
