using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Constants;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager.Views.NewProjectWizard.TemplateSettingsView
{
    /// <summary>
    /// Drives the template page of the new-project wizard: lists the template packages (.hgat) of
    /// the install and user template folders, loads the chosen one merged over the core template,
    /// and, for a database that already holds a project, shows that database's template and views.
    /// </summary>
    public class TemplateSettingsViewPresenter : Presenter<ITemplateSettingsView>
    {
        /// <summary>
        /// Microsoft Access holds at most 255 columns in a table.
        /// </summary>
        private const int MaxAccessFields = 255;

        private const string TemplateExtension = ".hgat";

        public TemplateSettingsViewPresenter()
        {
            AvailableProjectViews = new Dictionary<int, string>();
        }

        /// <summary>
        /// The list entry (and its key) that stands for "no template": the core template alone.
        /// </summary>
        public string NoTemplateName
        {
            get { return Resources.None; }
        }

        /// <summary>
        /// True when the target database already holds a project, whose template is then fixed.
        /// </summary>
        public bool IsProductDatabase { get; set; }

        /// <summary>
        /// The project being created; its connection settings reach an existing database.
        /// </summary>
        public ProjectFile Project { get; set; }

        /// <summary>
        /// The template package chosen; empty for the core template alone.
        /// </summary>
        public string TemplatePath { get; private set; } = string.Empty;

        /// <summary>
        /// The name shown for the chosen template.
        /// </summary>
        public string TemplateName { get; private set; } = string.Empty;

        /// <summary>
        /// The core template with the chosen template merged over it.
        /// </summary>
        public ITemplate MergedTemplate { get; private set; }

        /// <summary>
        /// The views of an existing project database, by view id.
        /// </summary>
        public Dictionary<int, string> AvailableProjectViews { get; private set; }

        /// <summary>
        /// The view of the existing project database shown.
        /// </summary>
        public int SelectedViewId { get; private set; }

        /// <summary>
        /// Lists the none entry and every template package of the install and user template folders
        /// (a user copy hides an install copy of the same name), keyed by path.
        /// </summary>
        public void RefreshTemplateList()
        {
            var templates = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            templates.Add(NoTemplateName, NoTemplateName);
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string folder in new[] { FilesAndFolders.DatabaseTemplatesFolder, FilesAndFolders.InstallDatabaseTemplatesFolderPath })
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(folder, "*" + TemplateExtension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (names.Add(name))
                    {
                        templates.Add(file, name);
                    }
                }
            }
            View.PopulateAvailableTemplates(templates);
        }

        /// <summary>
        /// Loads a template package (or the none entry) merged over the core template; false when
        /// the file cannot be read as a template.
        /// </summary>
        public bool AddNewTemplate(string templateFilePath)
        {
            try
            {
                ITemplate merged = CoreServices.Data.GetCoreTemplate();
                if (templateFilePath.Equals(NoTemplateName, StringComparison.InvariantCultureIgnoreCase))
                {
                    TemplatePath = string.Empty;
                    TemplateName = NoTemplateName;
                }
                else
                {
                    using (var package = new TemplateFile(templateFilePath))
                    {
                        merged.Merge(package.GetTemplate());
                    }
                    TemplatePath = templateFilePath;
                    TemplateName = Path.GetFileNameWithoutExtension(templateFilePath);
                }
                MergedTemplate = merged;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Whether the chosen template fits the data source: a Microsoft Access database takes no
        /// table with more fields than Access allows.
        /// </summary>
        public bool ValidateTemplate(IConnectionSettings dataSource)
        {
            if (MergedTemplate == null)
            {
                return false;
            }
            if (dataSource == null || !DataSourceTypes.MSAccess.Equals(dataSource.DataSourceType))
            {
                return true;
            }
            return MergedTemplate.Tables.All(table => table.Fields.Count <= MaxAccessFields);
        }

        /// <summary>
        /// Converts a legacy .xml/.mdb template pair into a template package; false when that fails.
        /// </summary>
        public bool UpgradeLegacyTemplate(string xmlPath, string mdbPath, string outputPath)
        {
            try
            {
                CoreServices.Data.UpgradeLegacyTemplate(xmlPath, mdbPath, outputPath);
                return File.Exists(outputPath);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Shows the template of the existing project database and lists its views.
        /// </summary>
        public void SetDatabaseTemplate()
        {
            MergedTemplate = CoreServices.Data.GetDatabaseTemplate(Project);
            TemplatePath = string.Empty;
            TemplateName = Project.Database;
            AvailableProjectViews = new Dictionary<int, string>();
            foreach (GALMETRA.DataManagement.Data.View view in MergedTemplate.Views)
            {
                AvailableProjectViews[view.Id] = view.Name;
            }
            if (AvailableProjectViews.Count > 0 && !AvailableProjectViews.ContainsKey(SelectedViewId))
            {
                SelectedViewId = AvailableProjectViews.Keys.First();
            }
            View.PopulateTemplateView(MergedTemplate, TemplateName);
        }

        /// <summary>
        /// Shows another view of the existing project database.
        /// </summary>
        public void ChangeView(int viewId)
        {
            SelectedViewId = viewId;
            MergedTemplate = CoreServices.Data.GetDatabaseTemplate(Project, viewId);
            View.PopulateTemplateView(MergedTemplate, TemplateName);
        }

        /// <summary>
        /// The parameters the chosen template package defines, or null when it defines none.
        /// </summary>
        public DataTable GetTemplateParameters()
        {
            if (string.IsNullOrEmpty(TemplatePath) || !File.Exists(TemplatePath))
            {
                return null;
            }
            using (var package = new TemplateFile(TemplatePath))
            {
                DataSet data = package.GetData();
                foreach (DataTable table in data.Tables)
                {
                    if ((table.TableName.Equals("Parameter", StringComparison.OrdinalIgnoreCase) ||
                         table.TableName.Equals("M_Parameter", StringComparison.OrdinalIgnoreCase)) && table.Rows.Count > 0)
                    {
                        return table.Copy();
                    }
                }
            }
            return null;
        }
    }
}
