/*
 * Loads a DXF drawing through a reader observer and serves its lines, arcs, circles, texts and
 * layer names to the scene viewer as parallel arrays. The kind of data is picked by a query key
 * such as "Lines@" followed by a view Guid. Display options (custom color, custom Z, visibility)
 * live in plain fields until a per-view style table is attached through VisualSettings. From then
 * on the properties read from the first layer table and write to every layer table.
 * RegisterExternalSettings builds the "/Style" settings for a scene viewer view, with a "General"
 * table and one table per reader layer, and the per-layer Z settings are looked up there. Each
 * graphics query first rebuilds the Z providers of every layer and matching entity from those
 * tables, so the Z values it reads follow the current settings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.GeoCalc.Triangulation;
using GALMETRA.V3D.Schemas.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using GALMETRA.V3D.Backbone.Services;
    using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
    using GALMETRA.V3D.Interface;

    public class DxfGeometry : FileBasedGeometry, ICustomStyleSettings
    {
        #region WHatdepends
        /// <summary>
        /// Stays null until RefreshGeometry finds the source file; GeometryType, LayersCount and
        /// the graphics queries all read layers and entities from it.
        /// </summary>
        public Tools.Readers.DxfReaderObserver m_reader;

        /// <summary>
        /// Fallback values used while no style table is attached. Most setters also write these
        /// fields when a table exists; UseCustomColor writes its field only while none is attached.
        /// </summary>
        private Color m_customColor = Color.Blue;
        private bool m_useCustomColor;
        private bool m_useCustomZ;
        private bool m_visible = true;
        private double m_customZValue;

        private PropertyTable m_visualSettings;

        [BrowsableAttribute(false)]
        public PropertyTable VisualSettings
        {
            get
            {
                return m_visualSettings;
            }
            set
            {
                m_visualSettings = value;
                // A new table replaces the cached layer keys with the keys of its property values.
                // Assigning null leaves the old keys in place, and the getters then fall back to
                // the fields.
                if (m_visualSettings != null)
                {
                    m_layerKeys.Clear();
                    m_layerKeys = m_visualSettings.PropertyValues.Keys.Cast<string>().Select(key => key).ToList();
                }
            }
        }

        #region Properties settable from GUI

        [CategoryAttribute("Color"), BrowsableAttribute(true),
        DisplayName("Use custom color"),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool UseCustomColor
        {
            get {

                // Without a style table the value is the field; otherwise it is the entry in the
                // first layer table.
                if (VisualSettings == null) { return m_useCustomColor; }
                return (bool)GetVisualSettings(StringKey.UseCustomColor);
                }
            set {

                // Once a table is attached the value goes only to the layer tables, so
                // m_useCustomColor keeps whatever it held before.
                if (VisualSettings == null) { m_useCustomColor = value; return; }
                SetVisualSettings(StringKey.UseCustomColor, value);
                }
        }

        [CategoryAttribute("Color"), BrowsableAttribute(true),
        DisplayName("Custom color")]
        public Color CustomColor
        {
            get {
                 
                if (VisualSettings != null) 
                { 
                    return (Color)GetVisualSettings(StringKey.CustomColor); 
                }
                return m_customColor; 
                }
            set { 
                
                // The field is written first, so the color is still there if the table is later
                // removed. With no cached layer keys, the settings write loops zero times.
                m_customColor = value; 
                SetVisualSettings(StringKey.CustomColor, value); 
                }
        }

        [CategoryAttribute("Elevation"), BrowsableAttribute(true),
        DisplayName("Use custom Z"),
            TypeConverter(typeof(YesNoTypeConverter)),
            RefreshProperties(RefreshProperties.All)]
        public bool UseCustomZValue
        {
            get {

                if (VisualSettings == null) { return m_useCustomZ; }
                return (bool)GetVisualSettings(StringKey.UseCustomZValue);
                }
            set {

                if (VisualSettings == null) { m_useCustomZ = value; return; }
                SetVisualSettings(StringKey.UseCustomZValue, value);
                // Unlike UseCustomColor, this setter keeps the field in step even when the tables
                // take the value.
                m_useCustomZ = value;
                }
        }

        [BrowsableAttribute(false)]
        public override bool Visible
        {
            get {
                if (VisualSettings == null) { return m_visible; }
                return (bool)GetVisualSettings(StringKey.Visible);
                }
            // Writes to the tables only when a table is attached, but always keeps m_visible,
            // which the getter uses whenever no table is present.
            set
            {
                if (VisualSettings != null) 
                { 
                    SetVisualSettings(StringKey.Visible, value); 
                }
                m_visible = value;
            }
        }

        [CategoryAttribute("Elevation"), BrowsableAttribute(true), DisplayName("Custom Z value"),
            TypeConverter(typeof(DoubleTypeConverter))]
        public double CustomZValue
        {
            
            get { if (VisualSettings == null) { return m_customZValue; } return (double)GetVisualSettings(StringKey.CustomZValue);
            }

            // Same pattern as CustomColor: the field is always updated, and the value reaches
            // every cached layer table if there are any.
            set { m_customZValue = value; SetVisualSettings(StringKey.CustomZValue, value); }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Broadcasts one setting to the table of every cached layer key, so a change made here
        /// applies to the whole drawing, not to a single layer.
        /// </summary>
        private void SetVisualSettings(string propertyName, object value)
        {
            for (int i = 0; i < m_layerKeys.Count; i++)
            {
                ((PropertyTable)VisualSettings[m_layerKeys[i]])[propertyName] = value;
            }
        }

        /// <summary>
        /// Reads only the table of the first cached key and relies on SetVisualSettings having
        /// written the same value to all of them. It needs at least one cached key.
        /// </summary>
        private object GetVisualSettings(string propertyName)
        {
            return ((PropertyTable)VisualSettings[m_layerKeys[0]])[propertyName];
        }

        #endregion

        #region Load Custom Settings

        /// <summary>
        /// Takes the "/Style" subtree stored for this object and view as the style table. If
        /// settings are given, it then applies them on top, so they override what was stored.
        /// </summary>
        public void LoadSettings(System.Guid viewId, DxfSceneSettings settings)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(this.Id);

            ExternalSettings sValue = objectSettings.GetExternalSettings(viewId);
            if (sValue != null)
            {
                VisualSettings = sValue.Value.GetByPath("/Style");
            }

            if (settings != null)
            {
                this.SetSettings(settings);
            }
        }


        /// <summary>
        /// Each assignment goes through the property setters, so values land in the layer tables
        /// when VisualSettings is attached and in the fields otherwise. The file path and name are
        /// copied directly.
        /// </summary>
        public void SetSettings(DxfSceneSettings settings)
        {
            this.UseCustomColor = settings.UseCustomColor;
            this.UseCustomZValue = settings.UseCustomZValue;
            this.CustomZValue = settings.CustomZValue;
            this.CustomColor = settings.CustomColor;
            this.Visible = settings.Visible;
            this.SourceFilePath = settings.DXFFileName;
            this.Name = settings.Name;
        }

        /// <summary>
        /// Builds the persisted form from the current property values, so each value comes from the
        /// tables or the fields by the same rule as the getters; Name is taken from Caption.
        /// </summary>
        public DxfSceneSettings GetSettings()
        {
            return new DxfSceneSettings
            {
                DXFFileName = this.SourceFilePath,
                CustomColor = this.CustomColor,
                CustomZValue = this.CustomZValue,
                Id = this.Id,
                Visible = this.Visible,
                UseCustomColor = this.UseCustomColor,
                UseCustomZValue = this.UseCustomZValue,
                Name = this.Caption
            };

        }

        #endregion

        #region Internal Settings

        /// <summary>
        /// Returns null when the store has no entry for this object or no external settings for the
        /// view; otherwise it casts the stored "/Style" entry to the viewer settings type.
        /// </summary>
        private GALMETRA.V3D.Settings.Settings4Viewer GetSettings(System.Guid viewId)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(this.Id);
            if (objectSettings == null)
            {
                return null;
            }
            ExternalSettings s = objectSettings.GetExternalSettings(viewId);
            if(s == null)
            {
                return null;
            }
            return((Settings4Viewer)s.Value["/Style"]);
        }

        private GALMETRA.V3D.Backbone.PropertyTable GetPropertyTableForLayer(GALMETRA.V3D.Settings.Settings4Viewer visualSettings, string layerName)
        {
            // A view that holds no settings for the drawing has no layer tables.
            if (visualSettings == null) { return null; }
            // When fewer than two layer keys are cached, it writes a default table (visible, Navy,
            // Z values 0) for every reader layer before the lookup. These writes do not add to
            // m_layerKeys.
            if(m_layerKeys.Count < 2)
            {



                List<Tools.DxfReader.DXF_BASE> layers = m_reader.GetLayers();
                if (layers != null)
                {
                    foreach (Tools.DxfReader.DXF_BASE l in layers)
                    {
                        this.InitDxfSettingsForLayer(this, visualSettings, "/Style/Layer", l.LayerName, true, useCustom: false, color: Color.Navy);
                    }
                }
            }
            // The lookup path is "/Style/Layer/" plus the layer name; for example, "General" reads
            // "/Style/Layer/General".
            return (GALMETRA.V3D.Backbone.PropertyTable)visualSettings["/Style/Layer/" + layerName];
        }

        /// <summary>
        /// Creates a z value provider for all possible entities in the dxf
        /// </summary>
        private void MakeProvider(Tools.DxfReader.DXF_BASE element, System.Guid viewId, bool useDxfCustomZ, double dxfCustomZ)
        {
            // An element without a Z provider, and a view with no stored settings, leave the
            // element's Z provider as it was.
            if(element == null || element.ZProvider == null)
            {
                return;
            }
            Tools.DxfReader.DxfZProvider z = element.ZProvider;
            

            GALMETRA.V3D.Settings.Settings4Viewer s4v = GetSettings(viewId);


            string layerName = element.LayerName;
            GALMETRA.V3D.Backbone.PropertyTable propertyOfSetting = GetPropertyTableForLayer(s4v, layerName);
            // Without a layer table the provider keeps the Z it has.
            if (propertyOfSetting == null) { return; }

            bool useCustomZ;
            double defaultZ;
            double customZ;

            // When the drawing-wide General table asks for a custom Z, its value overrides the
            // layer's own custom Z choice, while the default Z for 2D entities still comes from
            // the layer table. Example: General on with 12 makes every element on every layer
            // report a custom Z of 12.
            if(useDxfCustomZ == true)
            {
                useCustomZ = useDxfCustomZ;
                defaultZ = (double)propertyOfSetting[StringKey.DefaultZValue];
                customZ = dxfCustomZ;
            }
            else
            {
                useCustomZ = (bool)propertyOfSetting[StringKey.UseCustomZValue];
                defaultZ = (double)propertyOfSetting[StringKey.DefaultZValue];
                customZ = (double)propertyOfSetting[StringKey.CustomZValue];
            }

            // The lambdas capture the three local values, so the provider keeps them until
            // MakeProvider runs again. The x and y arguments are ignored, which gives a flat Z per
            // element.
            z.ZFor2DEntities = (x, y) => { return defaultZ;};
            z.UseCustomZ = () => { return useCustomZ; };
            z.CustomZ = (x, y) => { return customZ; };
        }

        /// <summary>
        /// Reads the General table, which holds the drawing-wide Z choice. Returns null when the
        /// view has no settings.
        /// </summary>
        private GALMETRA.V3D.Backbone.PropertyTable GetGeneralDxfPropertyTable(System.Guid viewId)
        {
            // get property Table
            Settings4Viewer viewerSettings = GetSettings(viewId);

            PropertyTable pt = GetPropertyTableForLayer(viewerSettings, "General");

            return pt;
        }
        #region Get graphics items (lines, arcs, circles ...)

        private object[] GetLines(System.Guid viewId)
        {

            // These defaults apply when the view Guid is empty or no General table is found: no
            // custom Z, and a value of 0.
            bool useCustomZ = false;
            double customZ = 0;
            
            List<double> x1 = new List<double>();
            List<double> y1 = new List<double>();
            List<double> z1 = new List<double>();
            List<Color> colors = new List<Color>();
            List<string> layerNames = new List<string>();


            // There is a dxf reader avaialble
            if (m_reader != null)
            {
                // Guid.Empty skips the General lookup; GetFromQuery returns it when the key has no
                // '@' or the text after it is not a readable Guid.
                if (viewId != System.Guid.Empty)
                {
                    GALMETRA.V3D.Backbone.PropertyTable pt = GetGeneralDxfPropertyTable(viewId);

                    if(pt != null)
                    {
                        useCustomZ = (bool)pt[StringKey.UseCustomZValue];
                        customZ = (double)pt[StringKey.CustomZValue];
                    }
                }
                
                // extract all needed information from dxf source
                foreach (Tools.DxfReader.DXF_BASE layer in m_reader.GetLayers())
                {
                    // This should be done to reset the z provider. It could be done
                    // at one place (the retrieval of the settings)?!
                    this.MakeProvider(layer, viewId, useCustomZ, customZ);
                    // Entities are visited layer by layer, so the output is grouped by layer in
                    // the reader's order.
                    foreach (Tools.DxfReader.DXF_BASE entity in m_reader.GetLayerEntities(layer.LayerName))
                    {
                        // Entities tagged 0 are read as DXF_LINE. The provider is rebuilt before
                        // Z1 and Z2 are read, so both reflect the current settings.
                        if (entity.m_tag == 0)
                        {
                            // This should be done to reset the z provider. It could be done
                            // at one place (the retrieval of the settings)?!
                            this.MakeProvider(entity, viewId, useCustomZ, customZ);

                            // Each line adds two entries to every list, start point then end
                            // point, so entries 2k and 2k+1 form segment k. Color and layer are
                            // repeated for both ends.
                            x1.Add(((Tools.DxfReader.DXF_LINE)entity).m_x1);
                            y1.Add(((Tools.DxfReader.DXF_LINE)entity).m_y1);
                            z1.Add(((Tools.DxfReader.DXF_LINE)entity).Z1);
                            colors.Add((entity as Tools.DxfReader.DXF_LINE).WinColor);
                            layerNames.Add((entity as Tools.DxfReader.DXF_LINE).LayerName);
                            x1.Add(((Tools.DxfReader.DXF_LINE)entity).m_x2);
                            y1.Add(((Tools.DxfReader.DXF_LINE)entity).m_y2);
                            z1.Add(((Tools.DxfReader.DXF_LINE)entity).Z2);
                            colors.Add((entity as Tools.DxfReader.DXF_LINE).WinColor);
                            layerNames.Add((entity as Tools.DxfReader.DXF_LINE).LayerName);
                        }
                    }
                }
            }

            // The five arrays have equal length and are matched by index; with no reader loaded,
            // all of them are empty.
            return new object[] {
                x1.ToArray(), y1.ToArray(),
                z1.ToArray(),
                colors.ToArray(),
                layerNames.ToArray()
            };

        }
        private object[] GetArcs(System.Guid viewId)
        {
            bool useCustomZ = false;
            double customZ = 0;

            List<double> centerX = new List<double>();
            List<double> centerY = new List<double>();
            List<double> centerZ = new List<double>();  // both Z are the same!

            List<double> radius = new List<double>();
            List<double> startAngle = new List<double>();
            List<double> endAngle = new List<double>();

            List<Color> colors = new List<Color>();
            List<string> layerNames = new List<string>();

            // There is a dxf reader avaialble
            if (m_reader != null)
            {
                if (viewId != System.Guid.Empty)
                {
                    GALMETRA.V3D.Backbone.PropertyTable pt = GetGeneralDxfPropertyTable(viewId);

                    if (pt != null)
                    {
                        useCustomZ = (bool)pt[StringKey.UseCustomZValue];
                        customZ = (double)pt[StringKey.CustomZValue];
                    }
                }


                foreach (Tools.DxfReader.DXF_BASE layer in m_reader.GetLayers())
                {
                    // Layer objects get a provider too, before the entities of that layer are
                    // read.
                    this.MakeProvider(layer, viewId, useCustomZ, customZ);
                    foreach (Tools.DxfReader.DXF_BASE entity in m_reader.GetLayerEntities(layer.LayerName))
                    {
                        // Entities tagged 1 are read as DXF_ARC, and each arc adds one entry per
                        // list: center, radius, start angle and end angle.
                        if (entity.m_tag == 1)
                        {
                            this.MakeProvider(entity, viewId, useCustomZ, customZ);
                            centerX.Add((entity as Tools.DxfReader.DXF_ARC).m_x);
                            centerY.Add((entity as Tools.DxfReader.DXF_ARC).m_y);
                            centerZ.Add((entity as Tools.DxfReader.DXF_ARC).Z);
                            radius.Add((entity as Tools.DxfReader.DXF_ARC).m_radius);
                            startAngle.Add((entity as Tools.DxfReader.DXF_ARC).m_sangle);
                            endAngle.Add((entity as Tools.DxfReader.DXF_ARC).m_eangle);
                            colors.Add((entity as Tools.DxfReader.DXF_ARC).WinColor);
                            layerNames.Add((entity as Tools.DxfReader.DXF_ARC).LayerName);
                        }
                    }
                }
            }

            // Eight parallel arrays in this order: center x, y and z, radius, start angle, end
            // angle, color and layer name.
            return new object[] {
                centerX.ToArray(), centerY.ToArray(),
                centerZ.ToArray(),
                radius.ToArray(),
                startAngle.ToArray(),
                endAngle.ToArray(),
                colors.ToArray(),
                layerNames.ToArray()
            };

        }

        private object[] GetCircles(System.Guid viewId)
        {

            bool useCustomZ = false;
            double customZ = 0;

            List<double> xCircles = new List<double>();
            List<double> yCircles = new List<double>();
            List<double> zCircles = new List<double>(); 
            List<double> storeRadiusInformation = new List<double>();
            List<Color> colors = new List<Color>();
            List<string> layerNames = new List<string>();
            

            // There is a dxf reader avaialble
            if (m_reader != null)
            {
                if (viewId != System.Guid.Empty)
                {
                    GALMETRA.V3D.Backbone.PropertyTable pt = GetGeneralDxfPropertyTable(viewId);

                    if (pt != null)
                    {
                        useCustomZ = (bool)pt[StringKey.UseCustomZValue];
                        customZ = (double)pt[StringKey.CustomZValue];
                    }
                }


                // extract needed information from dxf
                foreach (Tools.DxfReader.DXF_BASE layer in m_reader.GetLayers())
                {
                    MakeProvider(layer, viewId, useCustomZ, customZ);

                    foreach (Tools.DxfReader.DXF_BASE entity in m_reader.GetLayerEntities(layer.LayerName))
                    {
                        // Entities tagged 2 are read as DXF_CIRCLE, and each circle adds one entry
                        // per list.
                        if (entity.m_tag == 2)
                        {
                            this.MakeProvider(entity, viewId, useCustomZ, customZ);
                            xCircles.Add((entity as Tools.DxfReader.DXF_CIRCLE).m_x);
                            yCircles.Add((entity as Tools.DxfReader.DXF_CIRCLE).m_y);
                            zCircles.Add((entity as Tools.DxfReader.DXF_CIRCLE).Z);
                            storeRadiusInformation.Add((entity as Tools.DxfReader.DXF_CIRCLE).m_radius);
                            colors.Add((entity as Tools.DxfReader.DXF_CIRCLE).WinColor);
                            layerNames.Add((entity as Tools.DxfReader.DXF_CIRCLE).LayerName);
                        }
                    }
                }
            }

            // Six parallel arrays in this order: center x, y and z, radius, color and layer name.
            return new object[] 
            {   
                xCircles.ToArray(), yCircles.ToArray(), 
                zCircles.ToArray(),
                storeRadiusInformation.ToArray(), 
                colors.ToArray(),
                layerNames.ToArray()
            };
        }

        private object[] GetTexts(System.Guid viewId)
        {

            bool useCustomZ = false;
            double customZ = 0;

            List<double> xText = new List<double>();
            List<double> yText = new List<double>();
            List<double> zText = new List<double>();
            List<double> angle = new List<double>();
            List<double> height = new List<double>();
            List<int> hFlags = new List<int>();
            List<int> vFlags = new List<int>();
            List<string> text = new List<string>();
            List<Color> colors = new List<Color>();
            List<string> layerNames = new List<string>();

            if (m_reader != null)
            {
                if (viewId != System.Guid.Empty)
                {
                    GALMETRA.V3D.Backbone.PropertyTable pt = GetGeneralDxfPropertyTable(viewId);

                    if (pt != null)
                    {
                        useCustomZ = (bool)pt[StringKey.UseCustomZValue];
                        customZ = (double)pt[StringKey.CustomZValue];
                    }
                }


                // extract needed information from dxf
                foreach (Tools.DxfReader.DXF_BASE layer in m_reader.GetLayers())
                {
                    MakeProvider(layer, viewId, useCustomZ, customZ);
                    foreach (Tools.DxfReader.DXF_BASE entity in m_reader.GetLayerEntities(layer.LayerName))
                    {
                        // Entities tagged 4 are read as DXF_TEXT; position, angle, height,
                        // alignment, string, color and layer each get one entry.
                        if (entity.m_tag == 4)
                        {
                            this.MakeProvider(entity, viewId, useCustomZ, customZ);
                            Tools.DxfReader.DXF_TEXT dxfEntity = entity as Tools.DxfReader.DXF_TEXT;
                            // The horizontal and vertical alignment flags are passed on as plain
                            // integers.
                            int dxfEntityHFlags = (int)dxfEntity.m_textHFlags;
                            int dxfEntityVFlags = (int)dxfEntity.m_textVFlags;

                            xText.Add(dxfEntity.m_x);
                            yText.Add(dxfEntity.m_y);
                            zText.Add(dxfEntity.Z);
                            angle.Add(dxfEntity.m_angle);
                            height.Add(dxfEntity.m_text_height);
                            hFlags.Add(dxfEntityHFlags);
                            vFlags.Add(dxfEntityVFlags);
                            text.Add(dxfEntity.Text);
                            colors.Add(dxfEntity.WinColor);
                            layerNames.Add(dxfEntity.LayerName);
                        }
                    }
                }
            }

            // Ten parallel arrays in this order: x, y, z, angle, height, horizontal flags,
            // vertical flags, text, color and layer name.
            return new object[] {
                xText.ToArray(), yText.ToArray(),
                zText.ToArray(),
                angle.ToArray(),
                height.ToArray(),
                hFlags.ToArray(),
                vFlags.ToArray(),
                text.ToArray(),
                colors.ToArray(),
                layerNames.ToArray()
            };

        }
        /// <summary>
        /// Returns a one-element array whose only item is the string array of layer names, in
        /// reader order. That array is empty when no reader is loaded.
        /// </summary>
        private object[] GetLayers()
        {
            List<string> layerNames = new List<string> ();

            // There is a dxf reader avaialble
            if (m_reader != null)
            {
                // extract needed information from dxf
                foreach (Tools.DxfReader.DXF_BASE layer in m_reader.GetLayers())
                {
                    layerNames.Add(layer.LayerName);
                }
            }
            return new object[] { layerNames.ToArray() };
        }
        #endregion

        #region Create settings for every available layer
        /// <summary>
        /// Builds a style table for one layer at path + "/" + name; for example, "/Style/Layer" and
        /// "General" give "/Style/Layer/General". It registers a property spec for that path and
        /// stores the table under it. Custom and default Z start at 0 with custom Z off;
        /// visibility, the custom color flag and the color come from the arguments.
        /// </summary>
        private void InitDxfSettingsForLayer(object dataObject, GALMETRA.V3D.Backbone.PropertyTable s4v, string path ,string name, bool visible, bool useCustom, Color color)
        {
            // General means all graphics items which have no specific layer
            // every specific layer will have the layerName as a key/path
            SettingsDxfStyle dxfLayer = new SettingsDxfStyle();
            dxfLayer.Path = path + "/" + name;
            s4v.Properties.Add(new PropertySpec(dxfLayer.Path, dxfLayer.GetType(), "Style", "Layer Style"));
            dxfLayer[StringKey.Name] = name;
            dxfLayer[StringKey.Visible] = visible;
            dxfLayer[StringKey.UseCustomColor] = useCustom;
            dxfLayer[StringKey.CustomColor] = color;
            dxfLayer[StringKey.CustomZValue] = (double)0;
            dxfLayer[StringKey.DefaultZValue] = (double)0;
            dxfLayer[StringKey.UseCustomZValue] = false;
            s4v[dxfLayer.Path] = dxfLayer;
        }

        /// <summary>
        /// The General table (White) is written first, then one Navy table per reader layer.
        /// Without a reader, only General exists.
        /// </summary>
        private void MakeDxfSettings(Settings4Viewer s4v)
        {
            this.InitDxfSettingsForLayer(this, s4v, "/Style/Layer", "General", true, useCustom: false, color: Color.White);

            if (m_reader != null)
            {
                List<Tools.DxfReader.DXF_BASE> layers = m_reader.GetLayers();
                if (layers != null)
                {
                    foreach (Tools.DxfReader.DXF_BASE l in layers)
                    {
                        this.InitDxfSettingsForLayer(this, s4v, "/Style/Layer", l.LayerName, true, useCustom: false, color: Color.Navy);
                    }
                }
            }
        }


        #endregion
        #region Query handling

        /// <summary>
        /// Reads the text after the first '@' as a view Guid, so "Lines@" plus a Guid yields that
        /// Guid. No '@' gives Guid.Empty, and text that TryParse cannot read also leaves
        /// Guid.Empty.
        /// </summary>
        private System.Guid GetFromQuery(string s)
        {
            var p = s.IndexOf('@');
            if (p < 0)
                return System.Guid.Empty;

            System.Guid id;
            System.Guid.TryParse(s.Substring(p + 1), out id);
            return id;
        }


        #endregion
        #endregion

        #region ICustomStyleSettings Members

        /// <summary>
        /// RegisterExternalSettings is used to add a page to the settings model of the data object and a (sub)container (the DxfElement) with settings data on the appropriate page. 
        /// In this way the settings are available by the V3Dviewer.KernelSettings for saving and loading settings for external controls of the viewer.
        /// </summary>
        /// <param name="viewId">System.Guid</param>
        /// <param name="viewType">string</param>
        public void RegisterExternalSettings(System.Guid viewId, string viewType)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(this.Id);

            // The settings are stored in container per object. Every object has a hierarchy in the store 
            if (objectSettings == null) { throw new System.ArgumentNullException("StoreUserInputToSettings error"); }

            // To avoid doubling settings the provided settings with the viewId and the path are inspected.
            ExternalSettings sValue = objectSettings.GetExternalSettings(viewId);

            // if there are no settings, make it.
            if (sValue == null)
            {
                // A new container is attached to the object for this view and view type before any
                // style settings are put into it.
                sValue = new ExternalSettings();

                objectSettings.SetViewer(viewId, viewType, sValue);
            }
            // Style settings are created only for scene viewer views; any other view type gets
            // just the container.
            if (viewType == ViewType.SceneViewerControl.ToString())
            {
                GALMETRA.V3D.Settings.Settings4Viewer s4v = (GALMETRA.V3D.Settings.Settings4Viewer)sValue.Value["/Style"];
                if (s4v == null)
                {
                    s4v = new GALMETRA.V3D.Settings.Settings4Viewer();

                    // Every provider of settings should add a page to the GUI model which will be displayed
                    // when the user presses the button on the left side of the SceneViewer when the SceneViewer
                    // has the focus
                    // 
                    // The setting objects have to be derived from a specific type 

                    // A user highlevel provider should use the following register

                    objectSettings.RegisterSettings(viewId, s4v, "Style", "Viewer Dependent Settings");
                }
                // The presence of the General layer spec shows the layer tables were already
                // built, so MakeDxfSettings runs once per settings object and later calls keep the
                // user's changes.
                if (s4v.Properties.Contains("/Style/Layer/General") == false)
                {
                    this.MakeDxfSettings(s4v);
                }
            }
        }


        #endregion

        #region IExternalControls

        public void RegisterExternalSettingsPageControls(System.Guid viewId, string viewType)
        {

            #region Add GUI Button for Cross Section Button for loading
            // no special button is needed!
            #endregion
        }

        /// <summary>
        /// Does nothing; the graphics are rebuilt from the settings on each GetObject query
        /// instead.
        /// </summary>
        public void Update(System.Guid viewId)
        {
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Caption is the file name without folder or extension. The file is read at once, so a
        /// missing file leaves m_reader null and adds an error.
        /// </summary>
        public DxfGeometry(string sourceFile)
            : base(sourceFile)
        {
            this.Caption = System.IO.Path.GetFileNameWithoutExtension(sourceFile);
            this.Description = this.Caption;
            this.RefreshGeometry();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Holds the keys of the attached style table's property values, refreshed by the
        /// VisualSettings setter. SetVisualSettings writes to all of them; GetVisualSettings reads
        /// only the first.
        /// </summary>
        private List<string> m_layerKeys = new List<string>();
        #endregion

        protected override string FileFilter
        {
            get { return Resources.DxfFilesFilter; }
        }

        /// <summary>
        /// Reports DxfFile only when the source file exists and the reader found at least one
        /// layer; otherwise it reports Unknown.
        /// </summary>
        public override GeometryType GeometryType
        {
            get
            {
                if (File.Exists(this.SourceFilePath))
                {
                    if (m_reader.GetLayers().Count == 0)
                    {
                        return GeometryType.Unknown;
                    }
                    else
                    {
                        return GeometryType.DxfFile;
                    }
                }
                return GeometryType.Unknown;
            }
        }

        public override void RefreshGeometry()
        {
            if (File.Exists(this.SourceFilePath) == false)
            {
                this.Errors.Add(string.Format(Resources.FileNotFound, this.SourceFilePath));
                return;
            }
            // Run drives the reader and passes its events to the observer, which collects the
            // layers and entities that the queries read later.
            Tools.DxfReader dxfReader = new Tools.DxfReader(this.SourceFilePath);

            Tools.Readers.DxfReaderObserver dxfObserver = new Tools.Readers.DxfReaderObserver();

            new ObserverComposer<global::Tools.Readers.DxfReaderObserver, global::Tools.DxfReader, global::Tools.IDxfReaderEvents>(dxfObserver, dxfReader).Run();

            // The new observer replaces any earlier one even when it found nothing; an empty
            // drawing adds an error but stays loaded.
            this.m_reader = dxfObserver;

            if (m_reader.GetLayers().Count == 0)
            {
                this.Errors.Add(string.Format(Resources.msgErrorRefreshFailed, this.SourceFilePath));
            }
        }

        public override string GetSchema()
        {
            // Declares a Dxf data container with a Lines sub-element and a DxfStyle page bound to
            // the "/Style/Time/General" path.
            GALMETRA.V3D.Schemas.Geometry.ISemiDressedElement schemaElement = GALMETRA.V3D.Schemas.Geometry.Geometry.CreateFirstElement("Dxf", GALMETRA.V3D.Schemas.Constants.ElementType.DxfDataContainerElement).AddSub(GALMETRA.V3D.Schemas.Constants.SubElementType.DxfLinesElement, "Lines").AddStyleSettings("/Style/Time/General", "/Style/Time/General", GALMETRA.V3D.Schemas.Constants.PageType.DxfStyle);
            
            return schemaElement.Result.ToString();
        }

        #region Methods

        /// <summary>
        /// Dispatches on the key prefix, so "Lines" and "Lines@" plus a Guid both reach GetLines;
        /// only "Layers" must match exactly. An unknown key returns null.
        /// </summary>
        public override object[] GetObject(string key)
        {
            System.Guid viewId = GetFromQuery(key);

            if (key.StartsWith("Lines"))
            {
                return GetLines(viewId);
            }
            if (key.StartsWith("Circles"))
            {
                return GetCircles(viewId);
            }
            if (key.StartsWith("Arcs"))
            {
                return GetArcs(viewId);
            }
            if (key.StartsWith("Labels"))
            {
                return GetTexts(viewId);
            }
            if(key == "Layers")
            {
                return GetLayers();
            }

            return null;
        }

        public static bool IsDxfFile(string filePath)
        {
            // Lower-casing the extension makes the check case-insensitive, so "Plan.DXF" passes.
            return Path.GetExtension(filePath).ToLower().Equals(".dxf");
        }

        [BrowsableAttribute(false)]
        public int LayersCount 
        {
            get
            {
                // Zero before a reader is loaded, for example after the constructor found the file
                // missing.
                if(m_reader == null)
                {
                    return 0;
                }
                return m_reader.GetLayers().Count;
            }
        }

        #endregion
    }
}
