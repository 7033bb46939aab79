/*
 * Wraps a grid surface file as a scene geometry. It loads a surface model from the source file,
 * exposes its extents, point data and sampled values through several interfaces, and maps
 * appearance settings onto property tables. The constructor calls RefreshGeometry, which re-reads
 * the file only when the MD5 hash of its contents has changed. Style properties read and write
 * PropertyTables that LoadSettings fetches from the settings store for one view, so those
 * accessors, SetSettings and GetSettings need LoadSettings to have found the view's settings
 * first. Attributes registered with AddAttribute become point-sampling functions through the
 * string indexer, and GetObject may hand one to the surface before delegating to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Security.Cryptography;

using GALMETRA.Common;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.CFunctions;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Business.Model;
using GALMETRA.V3D.Business.Model.Readers;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Tools;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    /// <summary>
    /// Represents a surface model (.asc file)
    /// </summary>
    public class SurfaceGeometry : FileBasedGeometry, IPoints, ISurface, IMinMax, ISpatialAttributes, IStyleSettings, ILayoutItem, IColorPropertyContainer, IViewUpdater
    {
        Hashtable m_zFields = new Hashtable();
        /// <summary>
        /// The loaded surface model that most members delegate to. RefreshGeometry replaces it when
        /// the file hash changes, and sets a 1x1 placeholder after an out-of-memory failure. If the
        /// file was missing at construction it stays null. GetDouble, GetInteger, GetString,
        /// GetObject and the attribute range getters check for null, but the plain delegating
        /// members do not and would throw.
        /// </summary>
        private GALMETRA.V3D.Business.Model.Surface m_surface;
        /// <summary>
        /// Lowercase hex MD5 of the file contents behind m_surface. It starts empty, and a real
        /// hash is never empty, so the first refresh always loads the file. It is reset to empty
        /// after an out-of-memory failure so the next refresh retries the load.
        /// </summary>
        private string m_fileHash    = string.Empty;

        /// <summary>
        /// Set by SelectAttribute to the source registered under the chosen name. The indexer
        /// copies it into a local before building its closure, because a later selection overwrites
        /// this field.
        /// </summary>
        private object m_dataObject = null;
        /// <summary>
        /// Attribute names in registration order. The order matters because m_colorByAttributeField
        /// is an index into this list and not a name.
        /// </summary>
        private List<string> m_attributesList = new List<string>();
        /// <summary>
        /// Maps each attribute name to its source. AddAttribute keeps this dictionary and
        /// m_attributesList in step, and the first registration of a name wins.
        /// </summary>
        private Dictionary<string, ISpatialAttributes> m_attributesDictionary = new Dictionary<string, ISpatialAttributes>();
        /// <summary>
        /// Index into m_attributesList of the attribute GetObject hands to the surface. The
        /// constructor sets -1, which means no attribute, and then GetObject passes null.
        /// </summary>
        private int m_colorByAttributeField;
        
        /// <summary>
        /// These four tables are fetched by path in LoadSettings and stay null until it finds
        /// stored settings for the view. Every style property getter and setter indexes one of
        /// them.
        /// </summary>
        private PropertyTable m_isolineProperties;
        private PropertyTable m_colorProperties;
        private PropertyTable m_surfaceProperties;
        private PropertyTable m_legendProperties;
        /// <summary>
        /// A plain name kept on the instance and not in any property table. It reaches the settings
        /// snapshot only through ColorMapAttribute.
        /// </summary>
        private string m_colorMapAttribute = "";

        /// <summary>
        /// The surface object for this geometry.
        /// </summary>
        [Browsable(false)]
        public ISurface Surface
        {
            // Returns the concrete model typed as the interface. The result is null if no surface
            // has been loaded.
            get
            {
                return m_surface;
            }
        }

        /// <summary>
        /// The property table for the color map settings
        /// </summary>
        [Browsable(false)]
        public PropertyTable ColorProperties
        {
            get
            {
                return m_colorProperties;
            }
        }
        
        /// <summary>
        /// Created in SetSettings and replaced on each call. While it is null, the legend
        /// properties return fixed fallbacks and ignore writes.
        /// </summary>
        private Legend m_legend;
        /// <summary>
        /// The IViewUpdater implementation on this class forwards to this object.
        /// </summary>
        private IViewUpdater m_viewUpdater;
        /// <summary>
        /// Sentinel that RefreshGeometry compares against both Z extremes to decide whether to warn
        /// that the surface has no elevation.
        /// </summary>
        public const double NonElevation = -9999;

        /// <summary>
        /// The caption comes from the file name without its extension, so "C:\data\terrain.asc"
        /// gives "terrain". RefreshGeometry runs before the constructor returns, so the surface is
        /// loaded or Errors is filled before first use. Property tables are not set here.
        /// Exceptions other than OutOfMemoryException from reading the file propagate out of the
        /// constructor.
        /// </summary>
        public SurfaceGeometry(string sourceFile, IViewUpdater viewUpdater)
            : base(sourceFile)
        {
            Caption = Path.GetFileNameWithoutExtension(sourceFile);
            Description = Caption;
            // -1 means GetObject clears the surface's colour function instead of indexing
            // m_attributesList.
            m_colorByAttributeField = -1;
            m_viewUpdater = viewUpdater;
            RefreshGeometry();
        }

        /// <summary>
        /// Copies a settings snapshot onto this geometry. It needs all four property tables to be
        /// non-null, which holds when LoadSettings calls it. Most values pass through property
        /// setters, so the clamping rules apply: an IsolineWidth of 20 is stored as 10.
        /// </summary>
        private void SetSettings(SurfaceSceneSettings settings)
        {
            Visible                     = settings.Visible;
            SurfaceColorOption          = settings.SurfaceColorOption;
            Name                        = settings.Name;
            CustomColor                 = settings.CustomColor;
            Transparency                = settings.Transparency;
            m_colorProperties[StringKey.NumOfClass]        = settings.ColorMapClasses;
            m_colorProperties[StringKey.Stretched]         = settings.ColorMapStretched;
            ColorMapAttribute           = settings.ColorMapAttribute;

            // m_colorProperties is non-null here, so GetAttributeMin and GetAttributeMax return
            // the table's own Minimum and Maximum, and these two lines write back the stored range
            // without reading the surface.
            m_colorProperties[StringKey.Minimum] = GetAttributeMin();
            m_colorProperties[StringKey.Maximum] = GetAttributeMax();

            // An empty Colors array leaves the existing colour table and position array in the
            // table unchanged.
            if (settings.Colors.Length > 0)
            {
                m_colorProperties[StringKey.ColorTable]    = settings.Colors;
                m_colorProperties[StringKey.PositionArray] = settings.ColorValues;
            }
            ShowIsolines                = settings.ShowIsolines;
            ShowIsolineLabels           = settings.ShowIsolineLabels;
            IsolineColor                = settings.IsolineColor;
            // Converted to int and passed to the IsolineWidth setter, which clamps it to 1..10.
            IsolineWidth                = Convert.ToInt32(settings.IsolineWidth);
            IsolineInterval             = settings.IsolineInterval;
            IsolineLabelDecimals        = settings.IsolineLabelDecimals;
            IsolineLabelScientific      = settings.IsolineLabelScientific;
            IsolineMax                  = settings.IsolineMax;
            IsolineMin                  = settings.IsolineMin;
            IsolineLabelSize            = settings.IsolineLabelSize;
            IsolineLabelColor           = settings.IsolineLableColor;
            IsolineStyle                = settings.IsolineStyle;
            // A fresh Legend bound to the legend property table replaces any previous one each
            // time settings are applied.
            m_legend                    = new Legend(settings.LegendSettings.Key, m_legendProperties);
            m_legend.SetSettings(settings.LegendSettings);
        }

        void SetDefaultIsolineSettings()
        {
            double maxZ  = m_surface.GetMaxZ();
            double minZ = m_surface.GetMinZ();
            double diff = maxZ - minZ;
            double temp = Math.Log10(diff);
        }

        /// <summary>
        /// Called once per sampled point by the function the indexer builds, so a source that fails
        /// at many points reports one error message per point. The cast requires dataObject to
        /// implement ISpatialAttributes, and a failed cast is caught like any other failure.
        /// </summary>
        private double SurfaceGetValue(object dataObject, string field, double x, double y, double z)
        {
            double retValue = 0;
            try{
                // Looks up the given attribute on the given data object and samples it at the
                // given point. Any failure is reported to the user and 0 is returned for that point.
                retValue = ((ISpatialAttributes)dataObject)[field][x, y, z];
            }catch(Exception ex){
                Messaging.LogAndShowErrorMessage(ex);
            }

            return retValue;
        }

        /// <summary>
        /// Loads the appearance settings for the geometry.
        /// </summary>
        /// <param name="viewId"></param>
        public void LoadSettings(Guid viewId, SurfaceSceneSettings settings)
        {
            // Looks up the stored object for this geometry's Id and asks it for the settings of
            // the given view. When there are none, the method returns before touching the tables
            // or applying settings, so the previous tables, or null, remain.
            ExternalSettings externalSettings = ServiceManager.Services.SettingsService.Store.GetObject(Id).GetExternalSettings(viewId);
            if (externalSettings != null)
            {
                // These paths match the Settings entries declared in GetSchema, which ties the
                // settings pages to the tables read here.
                m_surfaceProperties = externalSettings.Value.GetByPath("/Style/Surface/General");
                m_colorProperties   = externalSettings.Value.GetByPath("/Style/Colors");
                m_isolineProperties = externalSettings.Value.GetByPath("/Style/Lines/General");
                m_legendProperties  = externalSettings.Value.GetByPath("/Style/Legend/General");
            }
            else
            {
                return;
            }

            // With null settings the tables are still swapped in, but nothing is copied and the
            // existing legend is kept.
            if (settings != null)
            {
                SetSettings(settings);
            }
        }

        /// <summary>
        /// Builds the snapshot that SetSettings consumes, so the two must stay field-for-field
        /// aligned. It needs the property tables to be loaded. The unboxing casts require the
        /// entries to hold exactly int, bool, Color[] and float[]. LegendSettings keeps its default
        /// when no legend exists.
        /// </summary>
        public SurfaceSceneSettings GetSettings()
        {
            SurfaceSceneSettings settings = new SurfaceSceneSettings();
            settings.Visible                    = Visible;
            settings.SurfaceFileName            = SourceFilePath;
            settings.SurfaceColorOption         = SurfaceColorOption;
            settings.CustomColor                = CustomColor;
            settings.Transparency               = Transparency;
            settings.ColorMapClasses            = (int)m_colorProperties[StringKey.NumOfClass];
            settings.ColorMapStretched          = (bool)m_colorProperties[StringKey.Stretched];
            settings.ColorMapAttribute            = ColorMapAttribute;
            settings.ShowIsolines               = ShowIsolines;
            settings.ShowIsolineLabels          = ShowIsolineLabels;
            settings.IsolineColor               = IsolineColor;
            settings.IsolineWidth               = Convert.ToInt32(IsolineWidth);
            settings.IsolineInterval            = IsolineInterval;
            settings.IsolineLabelDecimals       = IsolineLabelDecimals;
            settings.IsolineLabelScientific     = IsolineLabelScientific;
            settings.IsolineMax                 = IsolineMax;
            settings.IsolineMin                 = IsolineMin;
            settings.IsolineLabelSize           = IsolineLabelSize;
            settings.IsolineLableColor          = IsolineLabelColor;
            settings.IsolineStyle               = IsolineStyle;
            settings.Colors                     = (System.Drawing.Color[])m_colorProperties[StringKey.ColorTable];
            settings.ColorValues                = (float[])m_colorProperties[StringKey.PositionArray];
            settings.Name                       = Name;
            if (m_legend != null)
            {
                settings.LegendSettings = m_legend.GetSettings();
            }

            return settings;
        }

        /// <summary>
        /// A duplicate name is ignored and the first source is kept. This ensures the list holds
        /// each name once and index positions stay stable.
        /// </summary>
        public void AddAttribute(string attribute, ISpatialAttributes ispa)
        {
            if (!m_attributesDictionary.ContainsKey(attribute))
            {
                m_attributesList.Add(attribute);
                m_attributesDictionary[attribute] = ispa;
            }
        }

        /// <summary>
        /// For an unknown name it logs the KeyNotFoundException, returns false and leaves
        /// m_dataObject unchanged. A null name makes the dictionary throw ArgumentNullException,
        /// which is not caught here.
        /// </summary>
        public bool SelectAttribute(string attributeName)
        {
            bool retValue = false;
            try{
                m_dataObject = m_attributesDictionary[attributeName];
                retValue = true;
            }catch(KeyNotFoundException ex){
                Logger.LogException(ex);
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Uses a three-step fallback: the colour table's Maximum once settings are loaded, 0 when
        /// no surface exists, else the surface's maximum Z. Before LoadSettings, a surface spanning
        /// Z 12..85 gives 85. Afterwards the table value is returned even if it differs.
        /// </summary>
        public double GetAttributeMax()
        {
            if (m_colorProperties != null)
            {
                // The unboxing cast requires the table to store Maximum as a double.
                return (double)m_colorProperties[StringKey.Maximum];
            }

            if (m_surface == null)
            {
                return 0;
            }

            return m_surface.GetMaxZ();
        }

        /// <summary>
        /// Same fallback order as GetAttributeMax, using the table's Minimum or the surface's
        /// minimum Z.
        /// </summary>
        public double GetAttributeMin()
        {
            if (m_colorProperties != null)
            {
                return (double)m_colorProperties[StringKey.Minimum];
            }

            if (m_surface == null)
            {
                return 0;
            }

            return m_surface.GetMinZ();
        }

        public override string ToString()
        {
            // Derived from the current SourceFilePath, so it can differ from Caption if either is
            // later changed.
            return Path.GetFileNameWithoutExtension(SourceFilePath);
        }

        /// <summary>
        /// Describes the geometry to the settings framework: one quad element named Surface with
        /// facet and normal sub-keys, and four settings pages. Each page is mapped to a tree node
        /// and to the property path that LoadSettings reads. Changing a path here requires the same
        /// change in LoadSettings.
        /// </summary>
        public override string GetSchema()
        {
            return @"<Geometry xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" Name=""Surface"" xmlns=""http://schemas.example/aquamod/geometry"">" +
                @"   <Element Name=""Surface"" Type=""Surface"" Kind=""quad"" xmlns="""">" +
                @"    <Sub Type=""facets"" Key=""SrfFacets"" />" +
                @"    <Sub Type=""normals"" Key=""SrfNormals"" />" +
                @"    <Settings Page=""/SurfaceFill"" Tree=""/Style/Surface"">/Style/Surface/General</Settings> " +
                @"    <Settings Page=""/Colors"" Tree=""/Style/Colors"">/Style/Colors</Settings> " +
                @"    <Settings Page=""/SurfaceLines"" Tree=""/Style/DataSettings_ContourLineNode"">/Style/Lines/General</Settings> " +
                @"    <Settings Tree=""/Style/Legend/General"" Page=""/Legend/General"">/Style/Legend/General</Settings>" +
                @"  </Element>" +
                @" </Geometry>";
        }
		
        /// <summary>
        /// These three overrides use null-conditional calls, so they return null instead of
        /// throwing when no surface is loaded.
        /// </summary>
        public override double[] GetDouble(string key)
        {
            return m_surface?.GetDouble(key);
        }
        public override int[] GetInteger(string key)
        {
            return m_surface?.GetInteger(key);
        }
		
        public override string[] GetString(string key)
        {
            return m_surface?.GetString(key);
        }

        /// <summary>
        /// A key that names a registered attribute returns a one-element array holding that
        /// attribute's sampling function. Any other key is answered by the surface after its colour
        /// function has been set. SetCFValue must run before m_surface.GetObject so the returned
        /// data reflects the current colour-by attribute.
        /// </summary>
        public override object[] GetObject(string key)
        {
            if (m_surface == null)
                return null;

            if (this.m_attributesDictionary.ContainsKey(key))
            {
                ICFValue cfValue = this[key];
                return new object[] { cfValue };
            }

            // The index must fall inside the list: with names ["depth", "temp"], only 0 and 1
            // pass, and 1 sends the "temp" function to the surface.
            if (this.m_colorByAttributeField != -1 && this.m_colorByAttributeField >= 0 && m_attributesList.Count > this.m_colorByAttributeField)
            {
                ICFValue cfv = this[m_attributesList[this.m_colorByAttributeField]];
                m_surface.SetCFValue(cfv);
            }
            else
            {
                m_surface.SetCFValue(null);
            }
            return m_surface.GetObject(key);
        }

        public void UpdateView()
        {
            // Implements IViewUpdater by forwarding to the updater given at construction.
            m_viewUpdater.UpdateView();
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                // Delegates without a null check, so it throws if no surface was loaded.
                return m_surface.Count;
            }
        }

        public IPoint GetPoint(int index)
        {
            // The valid index range is the one the surface defines, normally 0 to Count - 1.
            return m_surface.GetPoint(index);
        }

        #region ISpatialAttributes Members

        [Browsable(false)]
        public DataRow Attributes
        {
            get 
            {
                // The surface's own attribute row, returned as is.
                return m_surface.Attributes;
            }
        }

        #endregion

        #region ISurface Members

        /// <summary>
        /// The ISurface members below delegate directly to m_surface with no null check.
        /// </summary>
        public double GetMaxX()
        {
            return m_surface.GetMaxX();
        }

        public double GetMaxY()
        {
            return m_surface.GetMaxY();
        }

        public double GetMinX()
        {
            return m_surface.GetMinX();
        }

        public double GetMinY()
        {
            return m_surface.GetMinY();
        }

        public double GetMinZ()
        {
            return m_surface.GetMinZ();
        }

        public double GetMaxZ()
        {
            return m_surface.GetMaxZ();
        }

        public double GetValue(double x, double y)
        {
            return m_surface.GetValue(x, y);
        }

        public double GetValueNoThrow(double x, double y)
        {
            // The cast routes the call through the ISurface interface member rather than through a
            // public member of the concrete class.
            return ((ISurface)m_surface).GetValueNoThrow(x, y);
        }

        #endregion

        #region FileBasedGeometry

        /// <summary>Gets the file filter.</summary>
        /// <value>The file filter.</value>
        protected override string FileFilter
        {
            get
            {
                // Filter string from the module resources, used for file dialogs of the base
                // class.
                return Properties.Resources.GridFilterAll;
            }
        }

        /// <summary>Refreshes the geometry.</summary>
        public override void RefreshGeometry()
        {
            // Errors and Warnings are cleared first so they describe only this refresh. A missing
            // file adds an error and returns, keeping the previous surface, or null. GeometryType
            // then reports Unknown.
            Errors.Clear();
            Warnings.Clear();
            if (!File.Exists(SourceFilePath))
            {
                Errors.Add(string.Format(Properties.Resources.FileNotFound, SourceFilePath));
                return;
            }
            // Create a surface for this geometry.
            try
            {
                // check to see if any changes have been made to the file.
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(SourceFilePath))
                    {
                        // BitConverter gives dash-separated uppercase hex such as "A1-B2-...".
                        // Removing dashes and lowercasing yields 32 lowercase hex characters,
                        // which are compared with m_fileHash.
                        var hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                        // The file is parsed again only when its contents changed, so repeated
                        // refreshes of an unchanged file keep the current surface object and any Z
                        // edits applied to it.
                        if (!hash.Equals(m_fileHash))
                        {
                            m_surface = SurfaceReader.GetSurface(SourceFilePath);
                            m_fileHash = hash;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                Errors.Add(string.Format(Properties.Resources.msgErrorOutOfMemory, Path.GetFileName(SourceFilePath), SourceFilePath));
                // A 1x1 placeholder keeps later members from failing on null. Clearing the hash
                // makes the next refresh retry the load. Only OutOfMemoryException is caught;
                // other read errors propagate to the caller.
                m_surface = new GALMETRA.V3D.Business.Model.Surface(1, 1);
                m_fileHash = string.Empty;
            }
            double zMax = m_surface.GetMaxZ();
            double zMin = m_surface.GetMinZ();
            // Exact comparison is intended because both extremes are compared to the sentinel
            // itself. A warning does not make GeometryType report Unknown.
            if(zMax == NonElevation && zMin == NonElevation)
            {
                Warnings.Add(string.Format(Properties.Resources.WarningNoSurfaceElevation, Caption));
            }
        }

        /// <summary>Gets the geometry type.</summary>
        /// <value>The geometry type.</value>
        public override GeometryType GeometryType
        {
            get
            {
                // File existence is checked on every read, so deleting the file changes the result
                // without a refresh. Only errors from the last refresh count here; warnings do
                // not.
                if (File.Exists(SourceFilePath) &&
                    Errors.Count == 0)
                {
                    return GeometryType.Surface;
                }
                return GeometryType.Unknown;
            }
        }

        #endregion

        #region IMinMax
        /// <summary>
        /// The explicit IMinMax members return the same values as the public ISurface ones, for
        /// callers that hold this object as IMinMax.
        /// </summary>
        double IMinMax.GetMaxX()
        {
            return m_surface.GetMaxX();
        }

        double IMinMax.GetMaxY()
        {
            return m_surface.GetMaxY();
        }

        double IMinMax.GetMaxZ()
        {
            return m_surface.GetMaxZ();
        }

        double IMinMax.GetMinX()
        {
            return m_surface.GetMinX();
        }

        double IMinMax.GetMinY()
        {
            return m_surface.GetMinY();
        }

        double IMinMax.GetMinZ()
        {
            return m_surface.GetMinZ();
        }

        #endregion

        #region ISpatialAttributes Members

        /// <summary>
        /// Selecting the attribute overwrites m_dataObject as a side effect. For a name that was
        /// never registered it returns null after SelectAttribute has logged the miss.
        /// </summary>
        public ICFValue this[string attributeName]{
            get{
                // The returned function keeps this attribute's data object and name, so a later
                // selection does not change what it samples.
                if (SelectAttribute(attributeName))
                {
                    object dataObject = m_dataObject;
                    // Each evaluation calls SurfaceGetValue, which indexes the captured source by
                    // the same name again and samples it at (x, y, z).
                    return CFFactory.Create(new GetDoubleFunction((x, y, z) => SurfaceGetValue(dataObject, attributeName, x, y, z)));
                }

                return null;
            }
        }

        public IEnumerator<string> GetNameEnumerator()
        {
            // Enumerates the registered names; AddAttribute keeps duplicates out of the
            // dictionary.
            return m_attributesDictionary.Keys.GetEnumerator();
        }

        /// <summary>
        /// Adds an attribute backed by the given spatial attributes object.
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public bool CreateAttributeFromObject(ISpatialAttributes dataObject, string attribute)
        {
            // Returns true even when the name was already registered and nothing was added.
            AddAttribute(attribute, dataObject);
            return true;
        }

        #endregion

        #region Surface Math

        /// <summary>
        /// The four arithmetic methods change the loaded surface in place and return true
        /// unconditionally. m_fileHash is not touched, so a refresh of the unchanged file keeps the
        /// edits. The colour table's Minimum and Maximum are not updated by these calls.
        /// </summary>
        public bool ZPlusConstant(double constant)
        {
            m_surface.ZPlusConstant(constant);
            return true;
        }

        public bool ZMinusConstant(double constant)
        {
            m_surface.ZMinusConstant(constant);
            return true;
        }

        public bool ZMultipliedByConstant(double constant)
        {
            m_surface.ZMultipliedByConstant(constant);
            return true;
        }

        public bool ZDividedByConstant(double constant)
        {
            m_surface.ZDividedByConstant(constant);
            return true;
        }
        #endregion

        #region Settings Properties

        /// <summary>
        /// Gets or sets whether or not the geometry is visible;
        /// </summary>
        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                // Reads the surface table, so it throws before LoadSettings has supplied one. The
                // stored value must be a boxed bool.
                return (bool)m_surfaceProperties[StringKey.Visible];
            }
            set
            {
                m_surfaceProperties[StringKey.Visible] = value;
            }
        }

        /// <summary>
        /// Gets or sets the color option for the surface.
        /// </summary>
        [DisplayName("Surface style"), Category("Colors"), Description("Specifies the style used for coloring the surface.")]
        public SurfaceFillStyle SurfaceColorOption
        {
            get
            {
                // Stored as int and cast back to the enum, so the table holds plain integers and
                // never the enum type.
                return (SurfaceFillStyle)m_surfaceProperties[StringKey.SurfaceFillStyle];
            }
            set
            {
                m_surfaceProperties[StringKey.SurfaceFillStyle] = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the custom color to use for the surface.
        /// </summary>
        [DisplayName("Custom color"), Category("Colors"), Description("The color to use to display the surface. Only applies when 'Surface style' is set to 'Custom'")]
        public System.Drawing.Color CustomColor
        {
            get
            {
                // The stored value must be a boxed Color for this cast to work.
                return (System.Drawing.Color)m_surfaceProperties[StringKey.CustomColor];
            }
            set
            {
                m_surfaceProperties[StringKey.CustomColor] = value;
            }
        }

        /// <summary>
        /// Gets or sets the field name to use when for the color map.
        /// </summary>
        [DisplayName("Attribute"), Category("Colors"), Description("The attribute to use for creating the color map."), Browsable(false)]
        public string ColorMapAttribute
        {
            get{
                // Not backed by a property table; SetSettings and GetSettings carry it through
                // this field.
                return m_colorMapAttribute;
            }
            set{
                m_colorMapAttribute = value;
            }
        }

        /// <summary>
        /// Gets or sets the value used to determine whether or not the surface is partially transparent.
        /// Valid values range from 0 (opaque) to 100 (completely transparent).
        /// </summary>
        [DisplayName("Transparency"), Category("Colors"), Description("The percentage of the transparency of the suface. 0 is completely opaque. 100 is completely transparent."), TypeConverter(typeof(IntegerTypeConverter))]
        public int Transparency
        {
            get
            {
                // Stored in the colour table, not the surface table. The setter clamps to 0..100:
                // -5 becomes 0, 150 becomes 100, 40 stays 40.
                return (int)m_colorProperties[StringKey.Transparency];
            }
            set{
                if (value < 0)
                {
                    m_colorProperties[StringKey.Transparency] = 0;
                }
                else if (value > 100)
                {
                    m_colorProperties[StringKey.Transparency] = 100;
                }
                else
                {
                    m_colorProperties[StringKey.Transparency] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to show isolines on the surface.
        /// </summary>
        [DisplayName("Visible"), Category("Lines"), Description("Whether or not to display isolines on the surface."), TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowIsolines
        {
            get
            {
                // The isoline table holds both the line and label visibility flags under separate
                // keys.
                return (bool)m_isolineProperties[StringKey.ShowLineOption];
            }
            set
            {
                m_isolineProperties[StringKey.ShowLineOption] = value;
            }
        }

        /// <summary>
        /// Gets or set the option to show isoline labels.
        /// </summary>
        [DisplayName("Visible"), Category("Labels"), Description("Whether or not to label isolines with value that the isoline represents."), TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowIsolineLabels
        {
            get
            {
                return (bool)m_isolineProperties[StringKey.ShowLabelOption];
            }
            set
            {
                m_isolineProperties[StringKey.ShowLabelOption] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the isoline color.
        /// </summary>
        [DisplayName("Color"), Category("Lines"), Description("The color of the isolines.")]
        public System.Drawing.Color IsolineColor
        {
            get
            {
                // The stored value must be a boxed Color for this cast to work.
                return (System.Drawing.Color)m_isolineProperties[StringKey.Color];
            }
            set
            {
                m_isolineProperties[StringKey.Color] = value;
            }
        }

        /// <summary>
        /// Gets or sets the isoline width.
        /// Allowed range is 1 pixel to 10 pixels
        /// </summary>
        [DisplayName("Width"), Category("Lines"), Description("The width of the isolines."), TypeConverter(typeof(IntegerTypeConverter))]
        public int IsolineWidth
        {
            get
            {
                // The setter clamps to 1..10: 0 becomes 1, 12 becomes 10.
                return (int)m_isolineProperties[StringKey.LineWidth];
            }
            set
            {
                if (value < 1)
                {
                    m_isolineProperties[StringKey.LineWidth] = 1;
                }
                else if (value > 10)
                {
                    m_isolineProperties[StringKey.LineWidth] = 10;
                }
                else
                {
                    m_isolineProperties[StringKey.LineWidth] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the isolines.
        /// </summary>
        [DisplayName("Style"), Category("Lines"), Description("The style of the isolines.")]
        public LineStyle IsolineStyle
        {
            get
            {
                // Like SurfaceColorOption, the enum is stored as int and converted on read.
                return (LineStyle)m_isolineProperties[StringKey.LineTypeOption];
            }
            set
            {
                m_isolineProperties[StringKey.LineTypeOption] = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the value used to determine the spacing between drawn isolines.
        /// </summary>
        [DisplayName("Interval"), Category("Lines"), Description("How often to show an isoline on the surface."), TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineInterval
        {
            get
            {
                // A zero or negative interval is replaced by 1, so -2.5 becomes 1.0. Writing
                // (double)1 boxes a double; a boxed int would make the getter's unboxing throw
                // InvalidCastException.
                return (double)m_isolineProperties[StringKey.Interval];
            }
            set
            {
                if (value <= 0)
                {
                    m_isolineProperties[StringKey.Interval] = (double)1;
                }
                else
                {
                    m_isolineProperties[StringKey.Interval] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value used to determine the number of decimal digits for the isoline label.
        /// </summary>
        [TypeConverter(typeof(IntegerTypeConverter))]
        [DisplayName("Number of decimals"), Category("Labels"), Description("The number of decimal places to show on the isoline labels.")]
        public int IsolineLabelDecimals
        {
            get
            {
                // The setter clamps to 0..5 and then rebuilds the label format, so the stored
                // NumberFormat always matches the stored count.
                return (int)m_isolineProperties[StringKey.NumOfDecimal];
            }
            set
            {
                if (value < 0)
                {
                    m_isolineProperties[StringKey.NumOfDecimal] = 0;
                }
                else if (value > 5)
                {
                    m_isolineProperties[StringKey.NumOfDecimal] = 5;
                }
                else
                {
                    m_isolineProperties[StringKey.NumOfDecimal] = value;
                }

                UpdateIsolineLabelFormat();
            }
        }

        /// <summary>
        /// Kept on the instance, not in the isoline table. Only its effect on NumberFormat is
        /// stored in the table.
        /// </summary>
        private bool m_isolineLabelScientific;
        /// <summary>
        /// Gets or sets the value used to determine the format of the Isoline Label.
        /// </summary>
        [DisplayName("Use scientific format"), Category("Labels"), Description("Whether or not to display isoline labels in scientific format."), TypeConverter(typeof(YesNoTypeConverter))]
        public bool IsolineLabelScientific
        {
            get
            {
                return m_isolineLabelScientific;
            }
            set
            {
                m_isolineLabelScientific = value;
                UpdateIsolineLabelFormat();
            }
        }

        /// <summary>
        /// Builds a .NET custom numeric format string. With 0 decimals it is "0". With 3 decimals,
        /// "0." is padded to length 5, giving "0.000". With scientific on, "E0" is appended, giving
        /// "0.000E0". Both the decimals and scientific setters call this method, and it reads
        /// IsolineLabelDecimals from the table, so the table must be loaded.
        /// </summary>
        void UpdateIsolineLabelFormat()
        {
            string labelFormat = "0";
            if(IsolineLabelDecimals > 0)
            {
                labelFormat += ".";
                labelFormat = labelFormat.PadRight(IsolineLabelDecimals+2, '0');
            }
            if(IsolineLabelScientific)
            {
                labelFormat += "E0";
            }
            m_isolineProperties[StringKey.NumberFormat] = labelFormat;
        }

        /// <summary>
        /// Gets or sets the maximum value used when displaying isolines.
        /// </summary>
        [DisplayName("Maximum"), Category("Lines"), Description("The maximum value to show an isoline for."), TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineMax
        {
            get
            {
                // Stored as given, with no check against IsolineMin.
                return (double)m_isolineProperties[StringKey.Maximum];
            }
            set
            {
                m_isolineProperties[StringKey.Maximum] = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum value used when showing isolines.
        /// </summary>
        [DisplayName("Minimum"), Category("Lines"), Description("The minimum value to show an isoline for."), TypeConverter(typeof(DoubleTypeConverter))]
        public double IsolineMin
        {
            get
            {
                // Stored as given, with no check against IsolineMax.
                return (double)m_isolineProperties[StringKey.Minimum];
            }
            set
            {
                m_isolineProperties[StringKey.Minimum] = value;
            }
        }

        /// <summary>
        /// Gets or sets the label size for the isolines.
        /// </summary>
        [DisplayName("Size"), Category("Labels"), Description("The size of the labels that appear on the contour lines."), TypeConverter(typeof(SingleTypeConverter))]
        public float IsolineLabelSize
        {
            get
            {
                // The setter keeps values in (0, 25]: 0 becomes 1, 30 becomes 25, 12.5 stays. The
                // float casts keep the boxed type matching the getter's unboxing.
                return (float)m_isolineProperties[StringKey.FontSize];
            }
            set
            {
                if (value <= 0)
                {
                    m_isolineProperties[StringKey.FontSize] = (float)1;
                }
                else if (value > 25)
                {
                    m_isolineProperties[StringKey.FontSize] = (float)25;
                }
                else
                {
                    m_isolineProperties[StringKey.FontSize] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the labels that appear with the isolines
        /// </summary>
        [Category("Labels"), DisplayName("Color"), Description("The color of the labels that appear on the contour lines.")]
        public System.Drawing.Color IsolineLabelColor
        {
            get
            {
                // The stored value must be a boxed Color for this cast to work.
                return (System.Drawing.Color)m_isolineProperties[StringKey.FontColor];
            }
            set
            {
                m_isolineProperties[StringKey.FontColor] = value;
            }
        }

        /// <summary>
        /// Gets or sets the color map colors.
        /// </summary>
        [Category("Colors"), DisplayName("Color map palette"), Description("The colors used to represent the various elevation levels of the surface. Used when the surface is colored with color map."), Editor(typeof(ColorPaletteEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorPaletteTypeConverter))]
        public System.Object Colors { get; set; }

        #endregion

        #region Legend Settings

        /// <summary>
        /// Gets or sets whether or not the legend is visible;
        /// </summary>
        [Category("Legend"), DisplayName("Visible"), TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLegend
        {
            // Each legend property forwards to m_legend when present. Without a legend, getters
            // return fixed fallbacks (false, Black, empty, 1, 0 or 100) and setters drop the
            // value.
            get
            {
                if (m_legend == null)
                    return false;
                return m_legend.Visible;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.Visible = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the title section.
        /// </summary>
        [Category("Legend"), DisplayName("Title color")]
        public System.Drawing.Color TitleColor
        {
            get
            {
                if (m_legend == null)
                    return System.Drawing.Color.Black;
                return m_legend.TitleColor;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.TitleColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the title section.
        /// </summary>
        [Category("Legend"), DisplayName("Title")]
        public string Title
        {
            get
            {
                if (m_legend == null)
                    return string.Empty;
                return m_legend.Title;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.Title = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the entries.
        /// </summary>
        [Category("Legend"), DisplayName("Entry color")]
        public System.Drawing.Color EntryColor
        {
            get
            {
                if (m_legend == null)
                    return System.Drawing.Color.Black;
                return m_legend.EntryColor;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.EntryColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        [Category("Legend"), DisplayName("Background color")]
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                if (m_legend == null)
                    return System.Drawing.Color.Black;
                return m_legend.BackgroundColor;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.BackgroundColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        [Category("Legend"), DisplayName("Border color"), Description("The color of the border around the edge of the legend.")]
        public System.Drawing.Color OutlineColor
        {
            get
            {
                if (m_legend == null)
                    return System.Drawing.Color.Black;
                return m_legend.OutlineColor;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.OutlineColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        [Category("Legend"), DisplayName("Border width"), TypeConverter(typeof(IntegerTypeConverter)), Description("The width of the border around the edge of the legend. The value can range from 0 to 10.")]
        public int OutlineWidth
        {
            get
            {
                // Falls back to 1 without a legend. No range is enforced in this setter.
                if (m_legend == null)
                    return 1;
                return m_legend.OutlineWidth;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.OutlineWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of decimal places to show.
        /// </summary>
        [Category("Legend"), DisplayName("Decimal places"), TypeConverter(typeof(IntegerTypeConverter)), Description("The number of decimal places to show for values in the legend.")]
        public int DecimalPlaces
        {
            get
            {
                // Falls back to 0 decimal places when there is no legend.
                if (m_legend == null)
                    return 0;
                return m_legend.DecimalPlaces;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.DecimalPlaces = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        [Category("Legend"), DisplayName("Columns"), TypeConverter(typeof(IntegerTypeConverter)), Description("The number of columns to show on the legend.")]
        public int LegendColumns
        {
            get
            {
                // Falls back to 1 column when there is no legend.
                if (m_legend == null)
                    return 1;
                return m_legend.Columns;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.Columns = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the title size.
        /// </summary>
        [Category("Legend"), DisplayName("Title size"), TypeConverter(typeof(IntegerTypeConverter))]
        public int TitleSize
        {
            get
            {
                // Title size and entry size both fall back to 1 when there is no legend.
                if (m_legend == null)
                    return 1;
                return m_legend.TitleSize;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.TitleSize = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the entry size.
        /// </summary>
        [Category("Legend"), DisplayName("Entry size"), TypeConverter(typeof(IntegerTypeConverter))]
        public int EntrySize
        {
            get
            {
                if (m_legend == null)
                    return 1;
                return m_legend.EntrySize;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.EntrySize = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout x index.
        /// </summary>
        [Category("Legend"), DisplayName("Horizontal location"), TypeConverter(typeof(IntegerTypeConverter)), Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
        public int LayoutX
        {
            get
            {
                // Falls back to 100, which the description defines as the far right.
                if (m_legend == null)
                    return 100;
                return m_legend.LayoutX;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.LayoutX = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout y index.
        /// </summary>
        [Category("Legend"), DisplayName("Vertical location"), TypeConverter(typeof(IntegerTypeConverter)), Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
        public int LayoutY
        {
            get
            {
                // Falls back to 100, which the description defines as the bottom.
                if (m_legend == null)
                    return 100;
                return m_legend.LayoutY;
            }
            set
            {
                if (m_legend != null)
                {
                    m_legend.LayoutY = value;
                }
            }
        }
        #endregion

        #region ILayoutItem

        /// <summary>
        /// Gets the layout width.
        /// </summary>
        /// <value>The layout width.</value>
        [Browsable(false)]
        public int LayoutWidth
        {
            get 
            {
                // Legend dimensions fall back to 100 by 100 when there is no legend.
                if (m_legend == null)
                    return 100;
                return m_legend.LayoutWidth;
            }
        }

        /// <summary>
        /// Gets the layout height.
        /// </summary>
        /// <value>The layout height.</value>
        [Browsable(false)]
        public int LayoutHeight
        {
            get 
            {
                if (m_legend == null)
                    return 100;
                return m_legend.LayoutHeight;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [ignore during layout].
        /// </summary>
        /// <value><c>true</c> if [ignore during layout]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IgnoreDuringLayout
        {
            // Always false, so layout always places this item.
            get { return false; }
        }

        [Browsable(false)]
        public Anchor Anchor
        {
            // Layout always anchors this item at its top-left corner.
            get { return Anchor.TopLeft; }
        }

        #endregion
        /// <summary>
        /// Checks only the extension, lowercased so ".ASC" matches, and never opens the file. A
        /// path without an extension gives "" and returns false. A null path makes
        /// Path.GetExtension return null, and ToLower then throws NullReferenceException.
        /// </summary>
        public static bool IsSurfaceFile(string filePath)
        {
            string extension = Path.GetExtension(filePath).ToLower();
            if (extension.Equals(".asc"))
            {
                return true;
            }
            else if (extension.Equals(".dem"))
            {
                return true;
            }
            else if (extension.Equals(".grd"))
            {
                return true;
            }
            else if (extension.Equals(".txt"))
            {
                return true;
            }

            return false;
        }
    }
}
