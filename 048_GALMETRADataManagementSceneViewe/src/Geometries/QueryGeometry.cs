/*
 * Turns the rows of a stored query into 3D points grouped by time for the scene viewer.
 * RefreshGeometry runs the query, hands the X and Y columns to the projection service, and sorts
 * each row's point into a bucket in m_data keyed by that row's time stamp. SetDateTime moves
 * m_currentTime, and GetObject returns either the point arrays for the latest bucket not after
 * that time or a schema whose columns match them. Style values live in property tables that
 * LoadSettings takes from the view's external settings, so the point style properties and
 * GetSettings need LoadSettings to have bound those tables first. SettingsGeneral,
 * SettingsGeneralInfo and their converters define a general info settings page and turn it into an
 * XML string and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using org.OpenMI.Backbone;
using org.OpenMI.Standard;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using Templates = GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using org.OpenMI.DevelopmentSupport;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    /// <summary>
    /// m_data and m_currentTime hold the query result and the selected time; the other fields are
    /// settings tables that stay null until LoadSettings binds them.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class QueryGeometry : SceneObject, IStyleSettings, ITimeService
    {
        #region Fields
        /// <summary>
        /// Table at /Style/Vertices/General holding ShowAllOption, ColorOption, Color, Size and
        /// SymbolOption for Visible and the point properties; null until LoadSettings finds
        /// external settings for a view.
        /// </summary>
        protected PropertyTable m_pointProperties;
        protected PropertyTable m_labelProperties;
        protected PropertyTable m_labelFormatProperties;
        /// <summary>
        /// Query that is run again on every RefreshGeometry call.
        /// </summary>
        private readonly IQueryRecord m_sourceQuery;
        /// <summary>
        /// Time that GetGeometry uses to choose a bucket; SetDateTime sets it, and a
        /// RefreshGeometry that reads points resets it.
        /// </summary>
        private DateTime m_currentTime;
        /// <summary>
        /// Table at /Style/Time/General; its CurrentTime entry holds the time as a modified Julian
        /// day double.
        /// </summary>
        private PropertyTable m_timeTable;
        #endregion
        
        #region Properties
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [Category("General")]
        [Browsable(true)]
        [DisplayName("Name")]
        public string Name
        {
            // Aliases Caption, so editing Name in the property grid renames the scene object.
            get { return Caption; }
            set { Caption = value; }
        }

        [Browsable(false)]
        public ITimeStamp CurrentTime
        {
            get
            {
                // The stored value must be a boxed double, as the setter writes it, or the cast
                // throws; with no table or no value the stamp is 0.0.
                if (m_timeTable != null && m_timeTable[StringKey.CurrentTime] != null)
                {
                    return new TimeStamp((double)m_timeTable[StringKey.CurrentTime]);
                }
                return new TimeStamp(0.0);
            }
            set
            {
                if (m_timeTable != null)
                {
                    // Ignored until LoadSettings has bound the time table; the getter reads back
                    // the same double that is written here.
                    m_timeTable[StringKey.CurrentTime] = value.ModifiedJulianDay;
                }
            }
        }

         /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:GALMETRA.DataManagement.SceneViewerModule.Geometries.SceneObject" /> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public override bool Visible
        {
            get
            {
                // With no table the object counts as visible; otherwise ShowAllOption must hold a
                // boxed bool or the cast throws.
                return m_pointProperties == null || (bool)m_pointProperties[StringKey.ShowAllOption];
            }
            set
            {
                if (m_pointProperties != null)
                {
                    m_pointProperties[StringKey.ShowAllOption] = value;
                }
            }
        }

        /// <summary>
        /// The four column names are read only inside RefreshGeometry, so RefreshGeometry must be
        /// called after they change before the points reflect them.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        public string XColumn{ get; set; }

        [Category("Data")]
        [Browsable(true)]
        public string YColumn { get; set; }

        [Category("Data")]
        [Browsable(true)]
        public string ZColumn { get; set; }

        /// <summary>
        /// Optional; when null or absent from the result table, column 0 supplies each row's time.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        public string TimeColumn { get; set; }

        /// <summary>
        /// Points grouped by their row's time stamp, each list in row order; rebuilt from scratch
        /// on every RefreshGeometry.
        /// </summary>
        private Dictionary<DateTime, List<Point3D>> m_data = new Dictionary<DateTime, List<Point3D>>();
        #endregion
        
        /// <summary>
        /// queryRecord must not be null, since its Name is read at once for the caption.
        /// </summary>
        public QueryGeometry(IQueryRecord queryRecord)
        {
            m_sourceQuery = queryRecord;
            Caption = queryRecord.Name;
            // Runs while XColumn, YColumn and ZColumn are still unset, so no points are read yet.
            RefreshGeometry();
        }

        /// <summary>
        /// Sets geometry from ShapeSceneSettings
        /// </summary>
        /// <param name="settings">a ShapeSceneSettings.</param>
        protected void SetSettings(ShapeSceneSettings settings)
        {
            // Visible and the point properties write to the settings tables, so before LoadSettings
            // has set m_pointProperties only the name is taken.
            Name = settings.Name;
            Visible = settings.Visible;
            if (m_pointProperties == null) return;
            // PointSize clamps to 1–20, so an out-of-range size in the settings is stored clamped.
            PointColor = settings.PointColor;
            PointSize = settings.PointSize;
            PointSymbol = settings.PointSymbol;
        }

        public override void RefreshGeometry()
        {
            // Cleared before the query runs and before any early return, so old points never
            // survive a refresh.
            m_data.Clear();
            // The query runs even when the columns are unset, so an early return below still costs
            // one execution.
            var data = BaseServices.Queries.ExecuteQuery(m_sourceQuery);
            // If any coordinate column is unset or missing, m_data stays empty and m_currentTime
            // keeps its old value.
            if (XColumn == null || YColumn == null || ZColumn == null) return;
            if (!data.Columns.Contains(XColumn)) return;
            if (!data.Columns.Contains(YColumn)) return;
            if (!data.Columns.Contains(ZColumn)) return;
            // Rows are read only after this call, so any change it makes to the X and Y values is
            // what the points carry.
            CoreServices.Projection.ConvertLatLongToProjectCoordinateSystem(data, XColumn, YColumn);

            foreach (DataRow row in data.Rows)
            {
                // Coordinates are read by the column names that were checked above. The time stamp
                // is read from TimeColumn when the table has it, otherwise from column 0. The time
                // must hold a DateTime and the coordinates must hold doubles, or the casts throw.
                var d = (DateTime)(TimeColumn != null && data.Columns.Contains(TimeColumn) ? row[TimeColumn] : row[0]);
                // The first row with a given stamp creates its bucket. Example: rows stamped t1,
                // t1, t2 give two keys, with lists of two points and one point.
                if (!m_data.ContainsKey(d))
                    m_data.Add(d, new List<Point3D>());
                m_data[d].Add(new Point3D((double) row[XColumn], (double) row[YColumn], (double) row[ZColumn]));
            }
            // Selects the first key m_data enumerates, or default(DateTime) when the table had no
            // rows; any time set earlier by SetDateTime is dropped.
            m_currentTime = m_data.Keys.FirstOrDefault();
        }

        /// <summary>
        /// Keys in m_data's enumeration order, not sorted; empty until RefreshGeometry has read
        /// points.
        /// </summary>
        public override List<DateTime> GetTimeStamps()
        {
            return m_data.Keys.ToList();
        }

        /// <summary>
        /// m_currentTime drives which bucket GetGeometry shows; the same instant is also written to
        /// the time table as a modified Julian day.
        /// </summary>
        public override void SetDateTime(DateTime dateTime)
        {
            m_currentTime = dateTime;
            CurrentTime = new TimeStamp(CalendarConverter.Gregorian2ModifiedJulian(dateTime));
        }


        /// <summary>
        /// Dispatches on exact, case-sensitive keys; a null key throws at the first Equals call.
        /// </summary>
        public override object[] GetObject(string key)
        {
            object[] obj = null;
            if (key.Equals("Point"))
            {
                obj = GetGeometry();
            }
            else if (key.Equals("Point/Schema") || key.Equals("*/Schema"))
            {
                obj = GetGeometrySchema();
            }
            else
            {
                obj = GetCFValue(key);
            }
            return obj;
        }

        private object[] GetCFValue(string key)
        {
            return null;
        }

        /// <summary>
        /// Returns six parallel arrays in the order x, y, z, guid, features, parts, which lines up
        /// index by index with the columns of GetGeometrySchema.
        /// </summary>
        protected object[] GetGeometry()
        {
            Guid[] guid = null;
            double[] x = null;
            double[] y = null;
            double[] z = null;
            int[] features = null;
            int[] parts = null;
            // Picks the latest time stamp that is not after m_currentTime. The search starts from
            // the earliest key, so that key is the floor: if m_currentTime is
            // before every stamp, the earliest group is still shown. Example: keys 1 Jan, 5 Jan and 9
            // Jan with the current time 7 Jan give 5 Jan.
            var firstTime = m_data.Keys.DefaultIfEmpty().Min();
            foreach (var d in m_data.Keys)
            {
                if (d > firstTime && d <= m_currentTime)
                    firstTime = d;
            }
            
            // With an empty m_data, firstTime is default(DateTime) and no key matches, so all six
            // arrays come back empty rather than null.
            if (!m_data.ContainsKey(firstTime) || m_data[firstTime] == null)
            {
                guid = new Guid[0];
                x = new double[0];
                y = new double[0];
                z = new double[0];
                features = new int[0];
                parts = new int[0];
            }
            else
            {
                var points = m_data[firstTime];
                guid = new Guid[points.Count];
                x = new double[points.Count];
                y = new double[points.Count];
                z = new double[points.Count];
                features = new int[points.Count];
                parts = new int[points.Count];
                int count = 0;
                for (int i = 0; i < points.Count; i++)
                {
                    var p = points[i];
                    x[i] = p.X;
                    y[i] = p.Y;
                    z[i] = p.Z;
                    // A new Guid for each point on every call, so a point does not keep the same
                    // id from one call to the next.
                    guid[i] = Guid.NewGuid();
                    // Every point sits in feature 0, and parts[i] ends up equal to i because count
                    // rises in step with i.
                    features[i] = 0;
                    parts[i] = count; count++;
                }
            }
            return new object[] { x, y, z, guid, features, parts };
        }
        /// <summary>
        /// Four parallel arrays of six entries (type, semantic, name, units) describing the columns
        /// that GetGeometry returns; a change to the order or count on one side needs the same
        /// change on the other.
        /// </summary>
        protected object[] GetGeometrySchema()
        {
            string[] type = new string[6];
            string[] semantic = new string[6];
            string[] name = new string[6];
            string[] units = new string[6];
            
            type[0] = "double";
            type[1] = "double";
            type[2] = "double";
            type[3] = "GUID";
            type[4] = "int";
            type[5] = "int";
            semantic[0] = "X";
            semantic[1] = "Y";
            semantic[2] = "Z";
            semantic[3] = "Primary";
            semantic[4] = "Parts";
            semantic[5] = "Key/0D";

            name[0] = "X";
            name[1] = "Y";
            name[2] = "Z";
            name[3] = "Features";
            name[4] = "Parts";
            name[5] = "Points";
                
            units[0] = "";
            units[1] = "";
            units[2] = "";
            units[3] = "";
            units[4] = "";
            units[5] = "";
            return new object[] { type, semantic, name, units };
        }
        /// <summary>
        /// Loads the view settings of the geometry
        /// and registers the general settings in SettingsService.ObjectSettings
        /// </summary>
        /// <param name="viewId">View identfier</param>
        /// <param name="settings">A instance of ShapeSceneSettings to apply, or null</param>
        public void LoadSettings(Guid viewId, ShapeSceneSettings settings)
        {
            // The tables are taken from the external settings for this view. When the view has
            // none, the fields stay as they were, and without tables SetSettings takes only the
            // name.
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(Id);
            ExternalSettings es = objectSettings.GetExternalSettings(viewId);
            if (es != null)
            {
                // A new SettingsGeneral is registered under the key General on each call that
                // finds external settings.
                objectSettings.RegisterSettings(new SettingsGeneral(), "General", "View independent settings");
                m_pointProperties = es.Value.GetByPath("/Style/Vertices/General");
                // Each load forces the colour option to a fixed colour, overwriting whatever
                // option the view had stored.
                m_pointProperties[StringKey.ColorOption] = Templates.ColorOption.FixedColor;
                m_labelProperties = es.Value.GetByPath("/Style/Vertices/Labels/General");
                m_labelFormatProperties = es.Value.GetByPath("/Style/Vertices/Labels/Format");
                m_timeTable = es.Value.GetByPath("/Style/Time/General");
            }
            // Caller-supplied settings are written after the tables are bound, so they win over
            // the stored table values.
            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Gets the settings from sceneObject
        /// </summary>
        /// <returns>A instance of ShapeSceneSettings</returns>
        /// <remarks>The setting needs to be stored in SceneObject.</remarks>
        public ShapeSceneSettings GetSettings()
        {
            // Reads PointColor and PointSize from m_pointProperties, so it throws if LoadSettings
            // has not bound that table. Name is not carried, and ShapeType is always Point.
            return new ShapeSceneSettings { 
                Visible=Visible,
                PointColor = PointColor, PointSize = PointSize, PointSymbol = PointSymbol,
                ShapeType = ShapeFileType.Point,
            };
        }

        public override string GetSchema()
        {
            // Fixed XML describing one Points element whose sub key Point is the key GetObject
            // answers. Four of its five settings paths are tables that LoadSettings fetches.
            return @"<?xml version=""1.0""?><Geometry xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" Name=""Points"" xmlns=""http://schemas.vendor.example/viewer/geometry""><Element Name=""Points"" Type=""Points"" xmlns=""""><Sub Type=""Points"" Key=""Point"" /><SettingsPath>/Style/Vertices/General</SettingsPath><SettingsPath>/Style/Vertices/Colors</SettingsPath><SettingsPath>/Style/Vertices/Labels</SettingsPath><Settings Tree=""/Style/General"" Page=""/Vertices/General"">/Style/Vertices/General</Settings><Settings Tree=""/Style/Colors"" Page=""/Colors"">/Style/Vertices/Colors</Settings><Settings Tree=""/Style/Labels/General"" Page=""/Labels/General"">/Style/Vertices/Labels/General</Settings><Settings Tree=""/Style/Labels/Format"" Page=""/Labels/Format"">/Style/Vertices/Labels/Format</Settings><Settings Tree=""/Style/Time/General"" Page=""/Time/General"">/Style/Time/General</Settings></Element></Geometry>";
        }
        #region Points

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        [Category("Points")]
        [DisplayName("Color")]
        [PropertyOrder(6)]
        public System.Drawing.Color PointColor
        {
            get
            {
                // Throws when m_pointProperties is null or the Color entry holds no boxed Color.
                return (System.Drawing.Color)m_pointProperties[StringKey.Color];
            }
            set
            {
                m_pointProperties[StringKey.Color] = value;
            }
        }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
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
                // Clamped to 1..20: 0 stores 1, 25 stores 20, and 7 stores 7.
                if (value < 1)
                {
                    m_pointProperties[StringKey.Size] = 1;
                }
                else if (value > 20)
                {
                    m_pointProperties[StringKey.Size] = 20;
                }
                else
                {
                    m_pointProperties[StringKey.Size] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the point symbol.
        /// </summary>
        /// <value>The point symbol.</value>
        [Category("Points")]
        [DisplayName("Symbol")]
        [PropertyOrder(8)]
        public SymbolStyle PointSymbol
        {
            // Fixed to Circle: the getter returns it, and the setter stores it in SymbolOption
            // whatever value is passed.
            get { return SymbolStyle.Circle; }
            set
            {
                m_pointProperties[StringKey.SymbolOption] = SymbolStyle.Circle;
            }
        }
        #endregion

        /// <summary>
        /// Returns the associated GeometryType instance.
        /// </summary>
        /// <value>The type of the geometry.</value>
        public override GeometryType GeometryType
        {
            get
            {
                return GeometryType.Query;
            }
        }

    }
    /// <summary>
    /// Settings table for the General page with one entry: a SettingsGeneralInfo stored under its
    /// own Path key, with a matching PropertySpec so the grid can show it.
    /// </summary>
    [SettingsPage("/General")]
    [TypeConverter(typeof(SettingsGeneralConverter))]
    public class SettingsGeneral : PropertyTable
    {
        #region Constructors
        public SettingsGeneral()
        {
            SettingsGeneralInfo info = new SettingsGeneralInfo();
            Properties.Add(new PropertySpec(info.Path, info.GetType(), "Info", "General Settings Info"));
            base[info.Path] = info;
        }
        #endregion //Constructors
    }
    #region SettingsGeneralConverter
    /// <summary>
    /// Converts SettingsGeneral to an XML string and back; non-leaf entries such as the nested info
    /// table go through the PropertyContainerConverter helpers.
    /// </summary>
    public class SettingsGeneralConverter : PropertyContainerConverter
    {
        #region Constructors
        public SettingsGeneralConverter()
        {
        }
        #endregion //Constructors

        #region Methods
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

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {

                // A new SettingsGeneral is built first, so its info entry already exists when the
                // XML is read into it.
                SettingsGeneral gr = new SettingsGeneral();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Malformed XML throws here; there is no fallback.
                doc.LoadXml((string)value);

                PropertyContainerConverter.ConvertNonLeafsFrom(gr, doc);

                return gr;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Throws InvalidCastException for any value that is not a SettingsGeneral.
                SettingsGeneral gr = (SettingsGeneral)value;

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Xml.XmlElement rootEl = 
                    (System.Xml.XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                // The root element records this converter's type name and its assembly-qualified
                // name.
                rootEl.SetAttribute("TypeConverter", GetType().FullName);
                rootEl.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                //Add non leaf information
                PropertyContainerConverter.ConvertNonLeafsTo(gr, doc, rootEl);

                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion //Methods
    }
    #endregion //SettingsGeneralConverter
    #region SettingsGeneralInfo
    /// <summary>
    /// Leaf table behind /General/Info with six entries; only Color and History get values here,
    /// and the other four stay unset until they are assigned or read from XML.
    /// </summary>
    [SettingsPage("/General/Info")]
    [TypeConverter(typeof(SettingsGeneralInfoConverter))]
    public class SettingsGeneralInfo : PropertyTable
    {
        #region Constructors
        public SettingsGeneralInfo()
        {
            Properties.Add(new PropertySpec("Name", typeof(string), "General", "Object name"));
            Properties.Add(new PropertySpec("Type", typeof(string), "General", "Data type"));
            Properties.Add(new PropertySpec("DataSource", typeof(string), "General", "Data source"));
            Properties.Add(new PropertySpec("Color", typeof(System.Drawing.Color), "General", "Specified color"));
            Properties.Add(new PropertySpec("Description", typeof(string), "General", "Comments of the object"));
            PropertySpec prop = new PropertySpec("History", typeof(System.Data.DataTable), "General", "History (read only)");
            // History is marked read-only, so the grid does not let it be edited.
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            Properties.Add(prop);

            base["Color"] = System.Drawing.Color.Bisque;

            // History starts as an empty table with typed columns Number (int, captioned #), Date
            // and User.
            DataTable dtHis = new DataTable();
            DataColumn columnNum = dtHis.Columns.Add();
            columnNum.ColumnName = "Number"; columnNum.Caption = "#"; columnNum.DataType = typeof(int);
            DataColumn columnDate = dtHis.Columns.Add();
            columnDate.ColumnName = "Date"; columnDate.Caption = "Date"; columnDate.DataType = typeof(DateTime);
            DataColumn columnUser = dtHis.Columns.Add();
            columnUser.ColumnName = "User"; columnUser.Caption = "User"; columnUser.DataType = typeof(string);

            base["History"] = dtHis;
        }
        #endregion //Constructors
    }
    #region SettingsGeneralInfoConverter
    /// <summary>
    /// Writes and reads each of the six entries as its own XML element through
    /// BasicClassXmlConverter.
    /// </summary>
    public class SettingsGeneralInfoConverter : TypeConverter
    {
        #region Constructors
        public SettingsGeneralInfoConverter()
        {
        }

        #endregion //Constructors

        #region Methods

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                SettingsGeneralInfo si = new SettingsGeneralInfo();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // LoadXml sits outside the try, so malformed XML still throws; only a failure
                // while reading the fields leads to the defaults below.
                doc.LoadXml((string)value);
                try
                {
                    si["Name"] = BasicClassXmlConverter.ConvertFrom<string>("Name", doc);
                    si["Type"] = BasicClassXmlConverter.ConvertFrom<string>("Type", doc);
                    si["DataSource"] = BasicClassXmlConverter.ConvertFrom<string>("DataSource", doc);
                    si["Color"] = BasicClassXmlConverter.ConvertFrom<System.Drawing.Color>("Color", doc);
                    si["Description"] = BasicClassXmlConverter.ConvertFrom<string>("Description", doc);
                    si["History"] = BasicClassXmlConverter.ConvertFrom<System.Data.DataTable>("History", doc);
                }
                catch
                {
                    // Any failure resets all six entries, including those read before it failed;
                    // History becomes null, not the empty table the constructor builds.
                    si["Name"] = string.Empty;
                    si["Type"] = string.Empty;
                    si["DataSource"] = string.Empty;
                    si["Color"] = System.Drawing.Color.Bisque;
                    si["Description"] = string.Empty;
                    si["History"] = null;
                }

                return si;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)))
            {
                SettingsGeneralInfo si = (SettingsGeneralInfo)value;

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Xml.XmlElement rootEl = (System.Xml.XmlElement)doc.AppendChild(doc.CreateElement("Attributes"));

                rootEl.SetAttribute("TypeConverter", GetType().FullName);
                rootEl.SetAttribute("Assembly", GetType().AssemblyQualifiedName);

                // The order of these writes fixes the element order in the output; the Color cast
                // throws if that entry is null.
                BasicClassXmlConverter.ConvertTo<string>("Name", (string)si["Name"], doc);
                BasicClassXmlConverter.ConvertTo<string>("Type", (string)si["Type"], doc);
                BasicClassXmlConverter.ConvertTo<string>("DataSource", (string)si["DataSource"], doc);
                BasicClassXmlConverter.ConvertTo<System.Drawing.Color>("Color", (System.Drawing.Color)si["Color"], doc);
                BasicClassXmlConverter.ConvertTo<string>("Description", (string)si["Description"], doc);
                BasicClassXmlConverter.ConvertTo<System.Data.DataTable>("History", (System.Data.DataTable)si["History"], doc);

                return doc.OuterXml;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion //Methods
    }
    #endregion //SettingsGeneralInfoConverter
    #endregion //SettingsGeneralInfo
}
