/*
 * Reads a DXF file once, at construction, through an ObserverComposer that runs a DxfReader into a
 * DxfReaderObserver. GetObject then serves the parsed lines, arcs, circles, texts and layer names
 * as parallel arrays. A query key may carry a view id after '@'. That id selects per-view style
 * tables kept in the settings service under this object's Id; RegisterExternalSettings creates
 * them for time views as one "General" table plus one table per layer. Before reading a layer's
 * entities, every entity getter sets that layer's ZProvider delegates from the General table's
 * custom Z, or else from the layer's own table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;
using Schemas = GALMETRA.V3D.Schemas;

namespace Objects
{
    public class DxfPlugin : IGeometry, ICustomStyleSettings
    {
        /// <summary>
        /// Observer holding the parsed layers and entities, read by every data getter and by
        /// MakeDxfSettings. It stays null when the constructor's file does not exist.
        /// </summary>
        public Tools.Readers.DxfReaderObserver m_reader;

        #region Construction
        /// <summary>
        /// Uses a fixed relative path, which resolves against the process's current directory. If
        /// no file is there, the object keeps only its identity.
        /// </summary>
        public DxfPlugin(System.Guid id, string caption, string description)
        {
            // Identity is set before the file check, so Id, Caption and Description work even when
            // no file is read.
            m_idObject = new GALMETRA.V3D.Backbone.IdentifiableObject() { Id = id, Caption = caption, Description = description };

            string dxfName = @"..\..\..\Tests\ToolsTest\Año20_2027_240.dxf";
            if (!System.IO.File.Exists(dxfName))
                return;

            //Read the file
            Tools.DxfReader reader = new Tools.DxfReader(dxfName);
            m_reader = new Tools.Readers.DxfReaderObserver();
            // The reader is run on the observer through the composer below, so the observer
            // receives the file's events once.
            var composer = new GALMETRA.V3D.GeoCalc.Triangulation.ObserverComposer
                 <Tools.Readers.DxfReaderObserver,
                 Tools.DxfReader,
                 Tools.IDxfReaderEvents>
                 (m_reader, reader);
            composer.Run();
        }

        /// <summary>
        /// Same steps as the first constructor, but for the given path. A path that does not exist
        /// leaves m_reader null.
        /// </summary>
        public DxfPlugin(System.Guid id, string caption, string description, string dxfName)
        {
            m_idObject = new GALMETRA.V3D.Backbone.IdentifiableObject() { Id = id, Caption = caption, Description = description };

            if (!System.IO.File.Exists(dxfName))
                return;

            //Read the file
            Tools.DxfReader reader = new Tools.DxfReader(dxfName);
            var observer = new Tools.Readers.DxfReaderObserver();
            var composer = new GALMETRA.V3D.GeoCalc.Triangulation.ObserverComposer
                 <Tools.Readers.DxfReaderObserver,
                 Tools.DxfReader,
                 Tools.IDxfReaderEvents>
                 (observer, reader);
            composer.Run();

            m_reader = observer;
        }
        #endregion //Construction
        
        #region Helpers
        /// <summary>
        /// Returns null when the object has no stored settings or the view has none, and callers
        /// must check the result.
        /// </summary>
        private Settings4Viewer GetSettings(System.Guid viewId)
        {
            var objMadSe = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject(((IIdentifiable)this).Id);
            if (objMadSe == null)
                return null;


            var extSetting = objMadSe.GetExternalSettings(viewId);
            if (extSetting == null)
                return null;

            var sett = (Settings4Viewer)extSetting.Value["/Style"];  //we want it, not via GetSetting() - method, but directly from the objMadSe, to be fast

            return sett;
        }
        /// <summary>
        /// Reads the table that InitDxfSettingsForLayer stored under
        /// "/Style/Layer/&lt;layerName&gt;", e.g. "/Style/Layer/General" for the general table.
        /// Null settings give null.
        /// </summary>
        private GALMETRA.V3D.Backbone.PropertyTable GetPropertyTableForLayer(Settings4Viewer visualSettings, string layerName)
        {
            if (visualSettings == null)
                return null;
            return (GALMETRA.V3D.Backbone.PropertyTable)visualSettings["/Style/Layer/" + layerName];
        }

        /// <summary>
        /// Points the layer's ZProvider at delegates that ignore x and y, so every entity of the
        /// layer gets the same default Z and the same custom Z. Layers without a ZProvider are left
        /// untouched.
        /// </summary>
        void MakeProviderForLayer(Tools.DxfReader.DXF_BASE layer, System.Guid viewId, bool useDxfCustomZ, double dxfCustomZ)
        {
            if (layer == null || layer.ZProvider == null)
                return;

            var zProvider = layer.ZProvider;

            var sett = GetSettings(viewId);
            string layerName = layer.LayerName;
            var tbl = GetPropertyTableForLayer(sett, layerName);

            // The default Z always comes from the layer's own table, even when the general
            // table's custom Z overrides the per-layer custom Z values below.
            double defaultZ = tbl != null ? (double)tbl[GALMETRA.V3D.Backbone.Utility.StringKey.DefaultZValue] : 0.0;
            bool useCustomZ;
            double customZ;
            // The General custom Z, when switched on, overrides both the flag and the value for
            // every layer. Example: General UseCustomZValue true with CustomZValue 5 gives each
            // layer UseCustomZ true and CustomZ 5, while a layer whose table has DefaultZValue 2
            // still gets ZFor2DEntities 2. With the General switch off and no layer table, the
            // layer gets false, 0 and 0.
            if (useDxfCustomZ)
            {
                useCustomZ = useDxfCustomZ;
                customZ = dxfCustomZ;
            }
            else
            {
                useCustomZ = tbl != null && (bool)tbl[GALMETRA.V3D.Backbone.Utility.StringKey.UseCustomZValue];
                customZ = tbl != null ? (double)tbl[GALMETRA.V3D.Backbone.Utility.StringKey.CustomZValue] : 0.0;
            }
           

            // The lambdas capture the values computed above, so later changes to the settings
            // reach the provider only when a getter calls this method again.
            zProvider.ZFor2DEntities = (double x, double y) => defaultZ;
            zProvider.UseCustomZ = () => useCustomZ;
            zProvider.CustomZ = (double x, double y) => customZ;

        }

        /// <summary>
        /// The "General" table of the view's DXF layer settings, or null when the view has no
        /// settings.
        /// </summary>
        GALMETRA.V3D.Backbone.PropertyTable GetGeneralDxfPropertyTable(System.Guid viewId)
        {
            var sett = GetSettings(viewId);
            return GetPropertyTableForLayer(sett, "General");
        }

        /// <summary>
        /// Reads the custom Z values of the "General" table. With an empty view id no settings are
        /// read, and then, as without settings, custom Z stays off and 0 and the per-layer values
        /// apply.
        /// </summary>
        void GetGeneralCustomZ(System.Guid viewId, out bool useDxfCustomZ, out double dxfCustomZ)
        {
            useDxfCustomZ = false;
            dxfCustomZ = 0;
            if (viewId == System.Guid.Empty)
                return;

            var t = GetGeneralDxfPropertyTable(viewId);
            useDxfCustomZ = t != null && (bool)t[GALMETRA.V3D.Backbone.Utility.StringKey.UseCustomZValue];
            dxfCustomZ = t != null ? (double)t[GALMETRA.V3D.Backbone.Utility.StringKey.CustomZValue] : 0;
        }

        #endregion


        //object[] { x[], y[], z[], col[], layerName[] }
        object[] GetLines(System.Guid viewId)
        {
            // Returns one entry per line endpoint: entries 2k and 2k+1 of every array are the
            // start and end of the k-th line, so three lines give arrays of length 6. All five
            // arrays are parallel and follow layer order, then entity order within a layer.
            GetGeneralCustomZ(viewId, out bool useDxfCustomZ, out double dxfCustomZ);
            
            var layers = m_reader.GetLayers();

            var x = new List<double>();
            var y = new List<double>();
            var z = new List<double>();
            var col = new List<System.Drawing.Color>();
            var lname = new List<string>();
            foreach (var layer in layers)
            {
                // Runs once per layer on every call, so the layer's ZProvider holds this view's
                // values while its entities are read.
                MakeProviderForLayer(layer, viewId, useDxfCustomZ, dxfCustomZ);
                var ents = m_reader.GetLayerEntities(layer.LayerName);
                foreach (var value in ents)
                {
                    // Entities with any other tag are skipped, so a layer without lines adds
                    // nothing.
                    if (value.m_tag != Tools.DxfReader.DXF_TAG.LINE)  //line
                        continue;
                    x.Add((value as Tools.DxfReader.DXF_LINE).m_x1);
                    y.Add((value as Tools.DxfReader.DXF_LINE).m_y1);
                    z.Add((value as Tools.DxfReader.DXF_LINE).Z1);
                    col.Add((value as Tools.DxfReader.DXF_LINE).WinColor);
                    lname.Add((value as Tools.DxfReader.DXF_LINE).LayerName);
                    x.Add((value as Tools.DxfReader.DXF_LINE).m_x2);
                    y.Add((value as Tools.DxfReader.DXF_LINE).m_y2);
                    z.Add((value as Tools.DxfReader.DXF_LINE).Z2);
                    col.Add((value as Tools.DxfReader.DXF_LINE).WinColor);
                    lname.Add((value as Tools.DxfReader.DXF_LINE).LayerName);
                }
            }

            // A file without lines still yields five empty arrays, not null.
            var kdata = new object[5];
            kdata[0] = x.ToArray();
            kdata[1] = y.ToArray();
            kdata[2] = z.ToArray();
            kdata[3] = col.ToArray();
            kdata[4] = lname.ToArray();

            return kdata;
        }

        //object[] { x[], y[], z[], r[], ang1[], ang2[], col[], layerName[] }
        object[] GetArcs(System.Guid viewId)
        {
            // One entry per arc, parallel across the eight arrays. The angles are passed on as the
            // entity stores them, with no conversion here.
            GetGeneralCustomZ(viewId, out bool useDxfCustomZ, out double dxfCustomZ);
            
            var layers = m_reader.GetLayers();

            var x = new List<double>();
            var y = new List<double>();
            var z = new List<double>();
            var r = new List<double>();
            var sangl = new List<double>();
            var eangl = new List<double>();
            var col = new List<System.Drawing.Color>();
            var lname = new List<string>();
            foreach (var layer in layers)
            {
                MakeProviderForLayer(layer, viewId, useDxfCustomZ, dxfCustomZ);
                var ents = m_reader.GetLayerEntities(layer.LayerName);
                foreach (var value in ents)
                {
                    if (value.m_tag != Tools.DxfReader.DXF_TAG.ARC)  //arc
                        continue;
                    x.Add((value as Tools.DxfReader.DXF_ARC).m_x);
                    y.Add((value as Tools.DxfReader.DXF_ARC).m_y);
                    z.Add((value as Tools.DxfReader.DXF_ARC).Z);
                    r.Add((value as Tools.DxfReader.DXF_ARC).m_radius);
                    sangl.Add((value as Tools.DxfReader.DXF_ARC).m_sangle);
                    eangl.Add((value as Tools.DxfReader.DXF_ARC).m_eangle);
                    col.Add((value as Tools.DxfReader.DXF_ARC).WinColor);
                    lname.Add((value as Tools.DxfReader.DXF_ARC).LayerName);
                }
            }

            var kdata = new object[8];
            kdata[0] = x.ToArray();
            kdata[1] = y.ToArray();
            kdata[2] = z.ToArray();
            kdata[3] = r.ToArray();
            kdata[4] = sangl.ToArray();
            kdata[5] = eangl.ToArray();
            kdata[6] = col.ToArray();
            kdata[7] = lname.ToArray();

            return kdata;
        }

        //object[] { x[], y[], z[], r[], col[], layerName[] }
        object[] GetCircles(System.Guid viewId)
        {
            // One entry per circle in layer order, with the same per-layer provider setup as the
            // other entity getters.
            GetGeneralCustomZ(viewId, out bool useDxfCustomZ, out double dxfCustomZ);

            var layers = m_reader.GetLayers();

            var x = new List<double>();
            var y = new List<double>();
            var z = new List<double>();
            var r = new List<double>();
            var col = new List<System.Drawing.Color>();
            var lname = new List<string>();
            foreach (var layer in layers)
            {
                MakeProviderForLayer(layer, viewId, useDxfCustomZ, dxfCustomZ);
                var ents = m_reader.GetLayerEntities(layer.LayerName);
                foreach (var value in ents)
                {
                    if (value.m_tag != Tools.DxfReader.DXF_TAG.CIRCLE)  //circle
                        continue;
                    x.Add((value as Tools.DxfReader.DXF_CIRCLE).m_x);
                    y.Add((value as Tools.DxfReader.DXF_CIRCLE).m_y);
                    z.Add((value as Tools.DxfReader.DXF_CIRCLE).Z);
                    r.Add((value as Tools.DxfReader.DXF_CIRCLE).m_radius);
                    col.Add((value as Tools.DxfReader.DXF_CIRCLE).WinColor);
                    lname.Add((value as Tools.DxfReader.DXF_CIRCLE).LayerName);
                }
            }

            var kdata = new object[6];
            kdata[0] = x.ToArray();
            kdata[1] = y.ToArray();
            kdata[2] = z.ToArray();
            kdata[3] = r.ToArray();
            kdata[4] = col.ToArray();
            kdata[5] = lname.ToArray();

            return kdata;
        }

        //object[] { x[], y[], z[], ang[], r[], h[], v[], txt[], col[], layerName[] }
        object[] GetTexts(System.Guid viewId)
        {
            // One entry per TEXT entity. The text height goes into the list named r (slot 4), and
            // the horizontal and vertical alignment flags are cast to int for slots 5 and 6.
            GetGeneralCustomZ(viewId, out bool useDxfCustomZ, out double dxfCustomZ);

            var layers = m_reader.GetLayers();

            var x = new List<double>();
            var y = new List<double>();
            var z = new List<double>();
            var ang = new List<double>();
            var r = new List<double>();
            var h = new List<int>();
            var v = new List<int>();
            var txt = new List<string>();
            var col = new List<System.Drawing.Color>();
            var lname = new List<string>();
            foreach (var layer in layers)
            {
                MakeProviderForLayer(layer, viewId, useDxfCustomZ, dxfCustomZ);
                var ents = m_reader.GetLayerEntities(layer.LayerName);
                foreach (var value in ents)
                {
                    if (value.m_tag != Tools.DxfReader.DXF_TAG.TEXT)  //text
                        continue;
                    var txtEntity = value as Tools.DxfReader.DXF_TEXT;
                    var h_flag = (int)txtEntity.m_textHFlags;
                    var v_flag = (int)txtEntity.m_textVFlags;
                    x.Add(txtEntity.m_x);
                    y.Add(txtEntity.m_y);
                    z.Add(txtEntity.Z);
                    ang.Add(txtEntity.m_angle);
                    r.Add(txtEntity.m_text_height);
                    h.Add(h_flag);
                    v.Add(v_flag);
                    txt.Add(txtEntity.Text);
                    col.Add(txtEntity.WinColor);
                    lname.Add(txtEntity.LayerName);
                }
            }

            var kdata = new object[10];
            kdata[0] = x.ToArray();
            kdata[1] = y.ToArray();
            kdata[2] = z.ToArray();
            kdata[3] = ang.ToArray();
            kdata[4] = r.ToArray();
            kdata[5] = h.ToArray();
            kdata[6] = v.ToArray();
            kdata[7] = txt.ToArray();
            kdata[8] = col.ToArray();
            kdata[9] = lname.ToArray();

            return kdata;
        }

        //object[] layerNames[]
        object[] GetLayers()
        {
            // Needs no view id. The layer names, in the reader's order, form the single element of
            // the result.
            var dxfLayers = m_reader.GetLayers();

            var lNames = new List<string>();
            foreach (var layer in dxfLayers)
            {
                lNames.Add(layer.LayerName);
            }

            var kdata = new object[1];
            kdata[0] = lNames.ToArray();

            return kdata;
        }


        /// <summary>
        /// Declares a style entry at path + "/" + name in s4v.Properties, then stores a
        /// SettingsDxfStyle table under the same key, where GetPropertyTableForLayer later finds
        /// it. Example: path "/Style/Layer" with name "Walls" gives "/Style/Layer/Walls". The table
        /// gets the passed visibility, custom colour flag and colour, both Z values 0.0 and custom
        /// Z off. MakeProviderForLayer therefore gives such a layer Z 0 until the table is changed.
        /// </summary>
        void InitDxfSettingsForLayer(
            object dataObject, 
            GALMETRA.V3D.Backbone.PropertyTable s4v,
            string path,
            string name,
            bool visible, 
            bool useCustom, 
            System.Drawing.Color color)
        {
            var tbl = new SettingsDxfStyle();
            tbl.Path = path+"/" + name;

            s4v.Properties.Add(new GALMETRA.V3D.Backbone.PropertySpec(tbl.Path, typeof(SettingsDxfStyle), "Style", "Layer Style"));

            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.Name] = name;
            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.Visible] = visible;
            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.UseCustomColor] = useCustom;
            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.CustomColor] = color;
            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.CustomZValue] = 0.0;  //does not have an effect for dxf)
            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.DefaultZValue] = 0.0; //relevant only for dxf 2D

            tbl[GALMETRA.V3D.Backbone.Utility.StringKey.UseCustomZValue] = false; //does not have an effect for dxf

            s4v[tbl.Path] = tbl;
        }

        /// <summary>
        /// Builds the General table in white and one table per DXF layer in navy, all visible and
        /// with custom colour off. A DXF layer named "General" maps to the same path as the General
        /// table.
        /// </summary>
        void MakeDxfSettings(Settings4Viewer s4v)
        {
            InitDxfSettingsForLayer(this, s4v, "/Style/Layer", "General", true, false, System.Drawing.Color.White);
            var dxfLayers = m_reader.GetLayers();
            if (dxfLayers != null)
            {
                foreach (var layer in dxfLayers)
                {
                    InitDxfSettingsForLayer(this, s4v, "/Style/Layer", layer.LayerName, true, false, System.Drawing.Color.Navy);
                }
            }
        }

        /// <summary>
        /// Takes a query of the form "&lt;name&gt;@&lt;guid&gt;" and parses the text after the
        /// first '@'. A key without '@' gives Guid.Empty. So does text that does not parse, because
        /// TryParse leaves id empty on failure; e.g. "Lines@xyz" yields Guid.Empty.
        /// </summary>
        System.Guid GetFromQuery(string s)
        {
            int iat = s.IndexOf('@');
            if (iat < 0)
                return System.Guid.Empty;

            string viewId = s.Substring(iat + 1);
            System.Guid id;
            System.Guid.TryParse(viewId, out id);
            return id;
        }

        #region ICustomStyleSettings Members

        /// <summary>
        /// Makes sure this object's stored settings have an external settings entry for the view,
        /// creating and binding one if absent. Only for time views does it also create the "/Style"
        /// viewer settings and fill the DXF layer tables. The check for "/Style/Layer/General"
        /// keeps repeated calls from adding the tables twice. Filling the tables reads m_reader, so
        /// a file must have been read.
        /// </summary>
        public void RegisterExternalSettings(System.Guid viewId, string viewType)
        {
            var objSett = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject(((IIdentifiable)this).Id);
            if (objSett == null)
                throw new System.ArgumentNullException("StoreUserInputToSettings error");

            var extSetting = objSett.GetExternalSettings(viewId);
            if (extSetting == null)
            {
                extSetting = new GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings();
                objSett.SetViewer(viewId, viewType, extSetting);
            }

            if (viewType == GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ViewType.TimeView.ToString())
            {
                var sett = (Settings4Viewer)extSetting.Value["/Style"];
                if (sett == null)
                {
                    sett = new Settings4Viewer();
                    objSett.RegisterSettings(viewId, sett, "Style", "Viewer Dependent Settings");
                }

                if (!sett.Properties.Contains("/Style/Layer/General"))
                {
                    MakeDxfSettings(sett);
                }
            }
        }

        public void RegisterExternalSettingsPageControls(System.Guid viewId, string viewType)
        {
            throw new NotImplementedException();
        }

        public void Update(System.Guid viewId)
        {
        }

        #endregion


        #region IGeometry Members
        /// <summary>
        /// Identity from the constructors. Its Id is also the key under which GetSettings and
        /// RegisterExternalSettings look this object up in the settings store.
        /// </summary>
        private GALMETRA.V3D.Backbone.IdentifiableObject m_idObject;
        public Guid Id
        {
            get { return m_idObject.Id; }
            set { throw new NotImplementedException(); }
        }
        public string Caption
        {
            get { return m_idObject.Caption; }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { return m_idObject.Description; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Describes the object as a DXF element with a "Lines" sub-element and a time style page
        /// at "/Style/Time/General". GetObject serves circles, arcs, labels and layers without
        /// their being listed here.
        /// </summary>
        public string GetSchema()
        {
            return Schemas.Geometry.Geometry.CreateFirstElement("Dxf", Schemas.Constants.ElementType.DXF)
                        .AddSub(Schemas.Constants.SubElementType.DxfLines, "Lines")
                        .AddStyleSettings("/Style/Time/General", "/Style/Time/General", Schemas.Constants.PageType.Time).Result.ToString();
        }
        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }

        public double[] GetDouble(string key)
        {
            throw new NotImplementedException();
        }

        public int[] GetInteger(string key)
        {
            throw new NotImplementedException();
        }
        public string[] GetString(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Routes by key, passing on any view id after '@'. Keys starting "Lines", "Circles",
        /// "Arcs" and "Labels" (texts) match by prefix, but "Layers" matches only exactly, so
        /// "Layers@&lt;guid&gt;" returns null, as does any unknown key. None of the prefixes starts
        /// another, so the order of the tests does not change the result.
        /// </summary>
        public object[] GetObject(string key)
        {
            var guid = GetFromQuery(key);
            if (key.StartsWith("Lines"))
                return GetLines(guid);
            else if (key.StartsWith("Circles"))
                return GetCircles(guid);
            else if (key.StartsWith("Arcs"))
                return GetArcs(guid);
            else if (key.StartsWith("Labels"))
                return GetTexts(guid);
            else if (key == "Layers")
                return GetLayers();
            return null;
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
