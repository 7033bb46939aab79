/*
 * Manages cross-section viewer windows for the current project, and stores cross sections and
 * viewer settings. A request to open a cross section either brings an existing window to the front
 * or creates a shell module form. That form's viewer is tracked in m_views until its FormClosed
 * event removes it, and opening or closing a project clears the map. Content is read from a text
 * file through CrossSectionReader or as versioned JSON from the database, and every save writes
 * version-1 JSON to the database and then raises the cross-sections-modified event. Viewer
 * settings are cached per project, filled with defaults on load, and pushed to every open viewer
 * on save.
 */
using GALMETRA.DataManagement.Core.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.CrossSectionViewer.Data;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;
using GALMETRA.DataManagement.CrossSectionViewer.Views;

namespace GALMETRA.DataManagement.CrossSectionViewer.Services
{
    using Resources = GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources;
    using Module = GALMETRA.DataManagement.Core.AnonymousUsageAPI.Module;

    public class CrossSectionViewerService : DataService, ICrossSectionViewerService
    {
        /// <summary>
        /// Subfolder name that CrossSectionFolder joins to the current project folder.
        /// </summary>
        private const string CROSS_SECTION_FOLDER = "XSection";

        public string CrossSectionFolder
        {
            get
            {
                // Recomputed on every read, so it follows whichever project is current; a project
                // folder P gives P combined with XSection.
                return Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, CROSS_SECTION_FOLDER);
            }
        }

        /// <summary>
        /// Shared instance; only code in this assembly can assign it.
        /// </summary>
        public static CrossSectionViewerService Instance { get; internal set; }

        /// <summary>
        /// Maps each open viewer window to the viewer control it hosts. Entries are added when a
        /// window is created, removed by CrossSectionViewerForm_FormClosed, and cleared when a
        /// project opens or closes.
        /// </summary>
        private Dictionary<Form, CrossSectionViewer.Views.CrossSectionViewer> m_views = 
            new Dictionary<Form, CrossSectionViewer.Views.CrossSectionViewer>();
        /// <summary>
        /// Cache for GetViewerSettings; null makes the next call reload from the project property.
        /// It is reset on project close and replaced by SaveViewerSettings.
        /// </summary>
        private ViewerSettings m_projectViewerSettings;

        internal CrossSectionViewerService(IDatabaseAccessor queryExecuter) : base(queryExecuter)
        {
            // Subscribes for the service's lifetime; SaveCrossSection raises this same event after
            // every save.
            ModuleServices.CrossSections.CrossSectionsModified += CrossSections_CrossSectionsModified;
        }

        private void CrossSections_CrossSectionsModified(object sender, EventArgs e)
        {
            // will get called when a new cross section is saved here or anywhere
            foreach (CrossSectionViewer.Views.CrossSectionViewer viewer in m_views.Values)
            {
            }
        }

        public List<IStation> GetStations(ICrossSection crossSection)
        {
            // Returns the station of each cross-section station in load order, so three stations
            // give a three-item list; load errors are read and then dropped.
            List<IStation> result = new List<IStation>();

            List<string> errors;
            ICrossSectionData data = GetCrossSectionData(crossSection, out errors);

            foreach (ICrossSectionStation crossSectionStation in data.Stations)
                result.Add(crossSectionStation.Station);

            return result;
        }

        public void OpenCrossSection(ICrossSection crossSectionFile)
        {
            // A new cross section has no stored Id to match, so it always gets a fresh window; a
            // saved one reuses the window whose current cross section has the same Id.
            if (!crossSectionFile.IsNew)
            {
                // if this cross section is already open then bring it to the front
                foreach (Form form in m_views.Keys)
                {
                    // Skips windows whose viewer or current cross section is unset, so the Id
                    // comparison never dereferences null.
                    if (m_views[form] != null && m_views[form].CurrentCrossSection != null)
                    {
                        if (m_views[form].CurrentCrossSection.Id == crossSectionFile.Id)
                        {
                            form.BringToFront();
                            return;
                        }
                    }
                }
            }

            // no form currently open for this cross section, create a new one
            CrossSectionViewer.Views.CrossSectionViewer viewer = new Views.CrossSectionViewer();
            // The Guid suffix gives each form a distinct key, so several viewers can be open at
            // once.
            Form crossSectionForm = CoreServices.Shell.CreateModuleForm(viewer, "CrossSectionView" + Guid.NewGuid().ToString(), Resources.CrossSectionViewerTitle, false, Module.CrossSectionViewer);
            // Closing the form drops its m_views entry through this handler.
            crossSectionForm.FormClosed += CrossSectionViewerForm_FormClosed;

            m_views.Add(crossSectionForm, viewer);

            viewer.OpenCrossSection(crossSectionFile);
        }

        public void OpenNewCrossSection()
        {
            try
            {
                // Creates an unsaved cross section named uniquely against stored and open names,
                // then opens it in a new window; any exception is logged and shown instead of
                // propagating.
                CrossSection newCrossSection = new CrossSection();
                // no form currently open for this cross section, create a new one
                newCrossSection.Name = GetNewCrossSectionName(Resources.CrossSection);
                CrossSectionViewer.Views.CrossSectionViewer viewer = new Views.CrossSectionViewer();
                Form crossSectionForm = CoreServices.Shell.CreateModuleForm(viewer, "CrossSectionView" + Guid.NewGuid().ToString(), Resources.CrossSectionViewerTitle, false, Module.CrossSectionViewer);
                crossSectionForm.FormClosed += CrossSectionViewerForm_FormClosed;

                m_views.Add(crossSectionForm, viewer);
                viewer.OpenCrossSection(newCrossSection);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void OpenNewCrossSection(List<Point2D> crossSectionLine, List<IStation> stations, IGrid3D grid)
        {
            try
            {
                // Same as the parameterless overload, but the line points, stations and grid are
                // also passed to the viewer's OpenCrossSection.
                CrossSection newCrossSection = new CrossSection();
                // no form currently open for this cross section, create a new one
                newCrossSection.Name = GetNewCrossSectionName(Resources.CrossSection);
                CrossSectionViewer.Views.CrossSectionViewer viewer = new Views.CrossSectionViewer();
                Form crossSectionForm = CoreServices.Shell.CreateModuleForm(viewer, "CrossSectionView" + Guid.NewGuid().ToString(), Resources.CrossSectionViewerTitle, false, Module.CrossSectionViewer);
                crossSectionForm.FormClosed += CrossSectionViewerForm_FormClosed;

                m_views.Add(crossSectionForm, viewer);
                viewer.OpenCrossSection(newCrossSection, crossSectionLine, stations, grid);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CrossSectionViewerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a Form sender is handled; anything else is ignored.
            Form form = sender as Form;
            if (form == null)
                return;

            if (m_views.ContainsKey(form))
                m_views.Remove(form);
        }

        protected override void OnProjectOpening()
        {
            // Drops tracked windows without closing them when a new project starts opening.
            m_views.Clear();
        }

        protected override void OnProjectClosed()
        {
            m_projectViewerSettings = null;

            // Snapshot the keys because Close raises FormClosed, which removes entries from
            // m_views during this loop; enumerating the dictionary itself would then throw.
            var viewers = m_views.Keys.ToArray();
            foreach (Form viewerForm in viewers)
            {
                // Each close is guarded separately, so one failing form does not stop the rest;
                // failures are only logged.
                try
                {
                    if (viewerForm != null)
                        if (!viewerForm.IsDisposed)
                            viewerForm.Close();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }

            // Removes entries left behind because their form was already disposed or its Close
            // failed, so FormClosed never ran.
            m_views.Clear();
        }

        public string GetNewCrossSectionName(string baseName = "")
        {
            string DEFAULT_NAME = Resources.CrossSection;
            // A null, empty or whitespace baseName falls back to the Resources.CrossSection text.
            string defaultName = string.IsNullOrWhiteSpace(baseName) ? DEFAULT_NAME : baseName;

            List<ICrossSection> crossSections = ModuleServices.CrossSections.GetCrossSections();

            List<string> currentNames = new List<string>();
            currentNames.AddRange(crossSections.Select(f => f.Name));
            // Names held by open viewers count too, so an unsaved cross section in a window still
            // claims its name.
            currentNames.AddRange(m_views.Values.Select(f => f.CurrentCrossSection.Name));

            // Names are compared ignoring case under the invariant culture, so a stored name that
            // differs only in case counts as taken.
            return currentNames.GetUniqueValue(defaultName, StringComparison.InvariantCultureIgnoreCase);
        }

        public ICrossSectionData GetCrossSectionData(ICrossSection crossSection, out List<string> loadErrors)
        {
            // Always a fresh list; on the database path it stays empty.
            loadErrors = new List<string>();

            // load view from file
            if (crossSection is ICrossSectionFile) // serialized in text file
            {
                // File-backed cross sections are parsed by CrossSectionReader. Its single error
                // string and each DataErrorList entry are collected, and reader.Data is returned
                // even when errors were reported.
                CrossSectionReader reader = new CrossSectionReader(crossSection as ICrossSectionFile);
                string error;
                reader.LoadCrossSection(out error);
                
                if (!string.IsNullOrWhiteSpace(error))
                    loadErrors.Add(error);

                foreach (var e in reader.DataErrorList)
                    loadErrors.Add(e);

                return reader.Data;
            }
            else // serialized as Json in database
            {
                // Database-backed cross sections are looked up by Id, and the first returned row
                // supplies Version and Data; a result with no rows makes Rows[0] throw.
                Query q = Query.SelectAllFrom(KnownTables.CrossSection)
                    .Where(Condition.Equal(KnownFields.CrossSection.Id, crossSection.Id));

                DataTable crossSectionData = ExecuteDataTable(q);
                int version = Convert.ToInt32(crossSectionData.Rows[0]["Version"]);
                string data = crossSectionData.Rows[0]["Data"].ToString();

                // Only version 1 is read; any other version falls through to return null.
                if (version == 1)
                {
                    return CrossSectionSourceV1.Deserialize(data).ToCrossSectionData(crossSection);
                }
            }

            return null;
        }

        public void SaveCrossSection(ICrossSection crossSection, ICrossSectionData data)
        {
            // Always saves in the version-1 format and stores that version number beside the JSON,
            // so GetCrossSectionData can pick the matching reader.
            CrossSectionSourceV1 crossSectionSource = new CrossSectionSourceV1(data);

            string json = JsonConvert.SerializeObject(crossSectionSource);

            Query q;

            // An Id of -1 marks a cross section that was never saved. It is inserted under the
            // current project and then given the largest Id in the table, read back by a MAX
            // query.
            if (crossSection.Id == -1)
            {
                q = Query.Insert(
                    new Field[] { KnownFields.CrossSection.Name, KnownFields.CrossSection.Data, KnownFields.CrossSection.Version, KnownFields.CrossSection.Project },
                    new object[] { crossSection.Name, json, crossSectionSource.Version, CoreServices.Project.CurrentProject.Id });

                ExecuteNonQuery(q);

                // get back the new id
                q = Query.Select(Function.Max(KnownFields.CrossSection.Id));
                object id = ExecuteScalar(q);

                crossSection.Id = Convert.ToInt32(id);
            }
            else
            {
                // Existing rows are overwritten by Id, including the project column, which is set
                // to the current project.
                q = Query.Update(
                    new Field[] { KnownFields.CrossSection.Name, KnownFields.CrossSection.Data, KnownFields.CrossSection.Version, KnownFields.CrossSection.Project },
                    new object[] { crossSection.Name, json, crossSectionSource.Version, CoreServices.Project.CurrentProject.Id })
                    .Where(Condition.Equal(KnownFields.CrossSection.Id, crossSection.Id));

                ExecuteNonQuery(q);
            }

            // Raised after either path, so every listener, including this service's own handler,
            // learns of the change.
            ModuleServices.CrossSections.FireCrossSectionsModified();
        }

        public ViewerSettings GetViewerSettings(bool useCachedSettings = true)
        {
            // Passing false forces a reload from the project property even when a cache exists.
            if (m_projectViewerSettings != null & useCachedSettings)
                return m_projectViewerSettings;

            string settingsJson = GetProjectProperty("CrossSectionViewerSettings");

            // A deserialization failure is logged, not rethrown. When reloading over an existing
            // cache, that failure keeps the old cached settings.
            try
            {
                m_projectViewerSettings = ViewerSettings.Deserialize(settingsJson);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Failed to deserialize cross section viewer settings");
            }

            if (m_projectViewerSettings == null)
            {   // null just use default settings as per ctor
                m_projectViewerSettings = new ViewerSettings();
            }

            // Each missing section is filled with defaults, so callers can use HorizontalAxis,
            // VerticalAxis, Topology and Legend without null checks; the two axes get their
            // default titles.
            if (m_projectViewerSettings.HorizontalAxis == null)
                m_projectViewerSettings.HorizontalAxis = new Axis() { Title = Resources.DefaultHorizontalAxisTitle };

            if (m_projectViewerSettings.VerticalAxis == null)
                m_projectViewerSettings.VerticalAxis = new Axis() { Title = Resources.DefaultVerticalAxisTitle };

            if (m_projectViewerSettings.Topology == null)
                m_projectViewerSettings.Topology = new TopologySettings();

            if (m_projectViewerSettings.Legend == null)
                m_projectViewerSettings.Legend = new LegendSettings();

            return m_projectViewerSettings;
        }

        public void SaveViewerSettings(ViewerSettings settings)
        {
            // Written to the project property before caching, so a later forced reload returns
            // what was stored.
            SetProjectProperty("CrossSectionViewerSettings", settings.Serialize());

            // we need a new reference to this as we keep one in the project cache
            m_projectViewerSettings = settings;

            // tell the viewers to reload their settings
            foreach (var pair in m_views)
            {
                // - Tell the viewer to use the cached settings
                //   though they should now be the very same
                pair.Value.ReloadViewerSettings(true);
            }
        }
    }
}
