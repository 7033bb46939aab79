/*
 * Attaches style settings for one viewer, identified by a Guid and a ViewType, to data objects
 * held in the global settings store. Activate activates modules and lets custom-style objects
 * register themselves. For geometry objects, it then deserializes the schema XML and takes its
 * list of settings entries. For each page path not yet present, it builds the matching property
 * table, applies the table's defaults and then the schema's JSON overrides, and stores the table
 * under the object's "/Style" node. RemoveSettings drops this viewer's settings from an object.
 * m_id is the key shared by all of these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using System.IO;
using System.Xml.Serialization;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone.Services.SettingsServices;

namespace GALMETRA.V3D.Settings
{
    [Serializable]
    public class Viewer3DObjectSettings
    {
        /// <summary>
        /// The key under which this viewer's settings are stored and looked up in every object's
        /// settings. m_viewerType is passed along only as its string name.
        /// </summary>
        Guid m_id;
        ViewType m_viewerType;

        public Viewer3DObjectSettings(Guid id, ViewType type)
        {
            this.m_id = id;
            this.m_viewerType = type;
        }

        public Guid Id { get { return m_id; } }

        /// <summary>
        /// The order matters: the module is activated first, then style pages are registered, and
        /// SetDefaultSettings runs last, after the pages exist. Any exception from these steps is
        /// rethrown as an InternalException with code SettingsStyleAplyingError and the original as
        /// its inner exception.
        /// </summary>
        public void Activate(object dataObject)
        {
            try
            {

                if (dataObject is IModule) (dataObject as IModule).Activate();

                ICustomStyleSettings styleIC = dataObject as ICustomStyleSettings;
                if (styleIC != null)
                    styleIC.RegisterExternalSettings(m_id, m_viewerType.ToString());

                Geometry geom = GetDataObjectGeometry(dataObject);

                // The store lookup casts to IIdentifiable. A non-IGeometry object yields a null
                // geom and registers no schema-driven pages.
                if (geom != null)
                {
                    // Uses the object's Id to get its ObjectSettings from the store. The returned
                    // ExternalSettings is non-null only when the schema lists settings entries.
                    ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject((dataObject as IIdentifiable).Id);
                    ExternalSettings settings =
                        RegisterExternalSettings(dataObject, objectSettings, geom.ElementCollection);
                    if (settings != null)
                        objectSettings.Add(settings);
                }

                if (dataObject is IDefaultViewSettings) (dataObject as IDefaultViewSettings).SetDefaultSettings(m_id);
            }
            catch (Exception iEx)
            {
                string msg = "An error occured while applying style settings.";
                string name = (dataObject is IIdentifiable) ? (dataObject as IIdentifiable).Caption : string.Empty;
                msg = string.Format(msg, name);
                InternalException ex = new InternalException(InternalException.Errors.SettingsStyleAplyingError, msg, iEx);
                throw ex;
            }
        }

        public void Deactivate(object dataObject)
        {
            Guid id = (dataObject as IIdentifiable).Id;
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(id);
        }


        /// <summary>
        /// Looks the object up in the store by Id and removes only the entries stored under this
        /// viewer's m_id.
        /// </summary>
        public void RemoveSettings(Guid objectId)
        {
            ObjectSettings objectSettings = ServiceManager.Services.SettingsService.Store.GetObject(objectId);

            objectSettings.RemoveExternalSettings(m_id);
        }

        /// <summary>
        /// Reads DefaultValues as a JSON object of property name to value and overlays it onto the
        /// table. Only specs whose type name contains Int32, Double, Boolean or String are set. For
        /// example, {"LineWidth":2} sets an Int32 spec through an (int) cast. Names with no
        /// matching spec, and specs of other types such as Color, are ignored. Any exception, such
        /// as bad JSON or a failed cast, ends the loop silently, and values set before it stay in
        /// place.
        /// </summary>
        private void ApplyDefaultsFromGeometrySettings(TSettings sett, PropertyTable table)
        {
            if (string.IsNullOrEmpty(sett.DefaultValues)) return;
            try
            {
                Dictionary<string, object> myObj = JsonReader.DeserializeObject<Dictionary<string, object>>(sett.DefaultValues);

                PropertySpec[] props = table.Properties.ToArray();

                foreach (string propName in myObj.Keys)
                {
                    // Matches the spec by exact name and takes the first match.
                    PropertySpec q = props.Where(sp => sp.Name == propName).FirstOrDefault();
                    if (q != null)
                    {
                        if (q.TypeName.Contains("System.Int32")) table[propName] = (int)myObj[propName];
                        else if (q.TypeName.Contains("System.Double")) table[propName] = (double)myObj[propName];
                        else if (q.TypeName.Contains("System.Boolean")) table[propName] = (bool)myObj[propName];
                        else if (q.TypeName.Contains("System.String")) table[propName] = (string)myObj[propName];
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the property table for one schema entry and stores it in the viewer node under
        /// the entry's Value path. It returns early if that path already holds a value, so existing
        /// user settings are not replaced.
        /// </summary>
        private void AddSettingsFromSettings(object dataObject, ObjectSettings objectSettings, TSettings sett, Settings4Viewer s4v)
        {

            if (s4v.PropertyValues[sett.Value] != null) return;

            PropertyTable table = null;
            // Picks the table class from the entry's page string. For example, "/SurfaceLines"
            // yields a SurfaceContourLineSettings.
            switch (sett.Page)
            {
                case "/Vertices/General": table = new SettingsPointStyle(); break;
                case "/Vertices/SizeByAttribute": table = new SettingsPointSize(); break;
                case "/Lines/General":
                    {
                        table = new SettingsLineStyle(); break;
                    }
                case "/Polygon/General":
                    {
                        table = new SettingsPolygonStyle();

                        break;
                    }
                case "/Colors": table = new SettingsColor(); break;
                case "/Labels/General": table = new SettingsLabel(); break;
                case "/Labels/Format": table = new SettingsLabelNumericFormat(); break;
                case "/Labels/Placement": table = new SettingsLineLabelPlacement(); break;
                case "/SimpleArea/General": table = new SettingsSimpleAreaStyle(); break;
                case "/Time/General": table = new SettingsTimeStyle(); break;
                case "/Cells/General": table = new SettingsGridCells(); break;

                case "/SurfaceFill": table = new SettingsSurfaceFillStyle(); break;
                case "/SurfaceColors": table = new SurfaceColorFillSettings(); break;
                case "/SurfaceLines": table = new SurfaceContourLineSettings(); break;
                case "/Legend": table = new SettingsGridColorLegend(); break;
                case "/Colormap/General": table = new SettingsGridColormap(); break;
                case "/Isolines/General": table = new SettingsGridIsolines(); break;
                case "/Slice/General": table = new SettingsGridSlice(); break;
                case "/ThreeSlices/General": table = new SettingsGridTriSlice(); break;
                case "/Isosurfaces/General": table = new SettingIsosurfacesStyle(); break;
                case "/ZalnevexColormaps/General": table = new SettingPlumeColormapStyle(); break;
                case "/Legend/General": table = new SettingsZalnevexLegend(); break;
                case "/Bitmap": table = new SettingsBitmapStyle(); break;
                case "/StandaloneLabel/General": table = new SettingsStandaloneLabel(); break;

            }

            // The entry's Value is used both as the table's Path and as the property name in the
            // viewer node. A spec with the table's runtime type is added before the value is
            // assigned.
            table.Path = sett.Value;
            s4v.Properties.Add(new PropertySpec(table.Path, table.GetType(), "Style", table.Path));

            table.InitiateTable();

            // Runs after InitiateTable so the schema's values override the built-in defaults
            // instead of being overwritten by them.
            ApplyDefaultsFromGeometrySettings(sett, table);

            s4v[table.Path] = table;
        }

        /// <summary>
        /// Gets or creates this viewer's ExternalSettings for the object, then gets or creates its
        /// "/Style" node. It adds a table for each schema entry whose path is not found in that
        /// node, and returns the ExternalSettings to Activate.
        /// </summary>
        private ExternalSettings RegisterExternalSettings2(object dataObject, ObjectSettings objectSettings, TSettings[] setts)
        {
            ExternalSettings settings = objectSettings.GetExternalSettings(m_id);

            if (settings == null)
            {
                settings = new ExternalSettings();
                objectSettings.SetViewer(this.m_id, this.m_viewerType.ToString(), settings);
            }

            // The "/Style" entry is null until this viewer has registered once. In that case a new
            // node is created and registered under this viewer's Id.
            Settings4Viewer currentViewerNode = (Settings4Viewer)settings.Value["/Style"];

            if (currentViewerNode == null)
            {

                currentViewerNode = new Settings4Viewer();
                objectSettings.RegisterSettings(m_id, currentViewerNode, "Style", "Viewer dependent settings");
            }

            foreach (TSettings sett in setts)
            {

                if (currentViewerNode.GetByPath(sett.Value) == null)
                    AddSettingsFromSettings(dataObject, objectSettings, sett, currentViewerNode);
            }

            return settings;
        }

        /// <summary>
        /// Returns null for objects that are not IGeometry. Otherwise it deserializes the object's
        /// schema XML string into a Geometry; XmlSerializer throws InvalidOperationException if the
        /// text does not match the Geometry type.
        /// </summary>
        public Schemas.Geometry.Geometry GetDataObjectGeometry(object dataObject)
        {
            if (!(dataObject is IGeometry)) return null;

            Geometry geom = null;
            IGeometry igeom = dataObject as IGeometry;

            string str = igeom.GetSchema();
            XmlSerializer serializer = new XmlSerializer(typeof(Geometry));
            using (StringReader reader = new StringReader(str))
            {
                geom = (Geometry)serializer.Deserialize(reader);
            }
            return geom;
        }

        /// <summary>
        /// Derives the geometry from the object again and returns null when the schema has no
        /// settings array, in which case Activate adds nothing.
        /// </summary>
        private ExternalSettings RegisterExternalSettings(object dataObject, ObjectSettings objectSettings, TElementCollection elements)
        {
            Geometry geom = GetDataObjectGeometry(dataObject);
            TSettings[] setts = geom.GetSettingsArray();
            if (setts != null)
            {
                return RegisterExternalSettings2(dataObject, objectSettings, setts);
            }
            return null;

        }

    }
}
