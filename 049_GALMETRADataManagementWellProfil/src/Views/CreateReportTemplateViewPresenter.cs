/*
 * Builds PowerPoint report templates inside one templates folder and opens them with the shell. A
 * new template starts either as a copy of an existing template or as the blank presentation held
 * in resources. When a query is supplied, its display-field aliases are written into the template
 * as #Alias# tags. Every file name passed in is resolved against the folder given to the
 * constructor. GetTemplateNames and TemplateExist let a caller list and check templates before
 * choosing a name.
 */
namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Infrastructure.Library;
    using GALMETRA.DataManagement.WellProfileModule.Properties;

    public class CreateReportTemplateViewPresenter
    {
        private readonly string m_templatesFolder;

        public CreateReportTemplateViewPresenter(string templatesFolder)
        {
            this.m_templatesFolder = templatesFolder;
        }

        public void CreateAndShowTemplate(string newTemplateName, IQueryRecord query, string baseTemplateFile)
        {
            try
            {
                string baseTemplatePath = Path.Combine(this.m_templatesFolder, baseTemplateFile);

                string newTemplatePath = Path.Combine(this.m_templatesFolder, newTemplateName);

                // Both arguments are full paths here, not bare names, and any existing file at the
                // new path is overwritten by the copy.
                this.CreateTemplate(query, baseTemplatePath, newTemplatePath);

                Process.Start(newTemplatePath);
            }
            catch (IOException ex)
            {
                // Only IOException is translated: it is logged and rethrown as an
                // ApplicationException that names the base template, while other exceptions pass
                // through unchanged.
                Logger.LogException(ex);
                throw new ApplicationException(
                    string.Format(Resources.FileInUsedError, baseTemplateFile));
            }
        }

        public void CreateAndShowTemplate(string newTemplateName, IQueryRecord query)
        {
            string newTemplatePath = Path.Combine(this.m_templatesFolder, newTemplateName);
            PrintReady.PowerPointPrintReady pr = new PrintReady.PowerPointPrintReady();
            // Any existing file at this path is overwritten with the blank presentation, and with
            // a null query the blank file is opened without tags.
            File.WriteAllBytes(newTemplatePath, Resources.BlankPPT);
            if (query != null)
            {
                List<string> queryTags = this.GetQueryTags(query);
                pr.AddTags(newTemplatePath, queryTags, query.Name);
            }

            Process.Start(newTemplatePath);
        }

        public string CreateTemplate(IQueryRecord query, string baseTemplateFile, string newTemplateName)
        {
            List<string> queryTags = this.GetQueryTags(query);
            PrintReady.PowerPointPrintReady pr = new PrintReady.PowerPointPrintReady();
            File.Copy(baseTemplateFile, newTemplateName, true);
            pr.AddTags(newTemplateName, queryTags, query.Name);
            return newTemplateName;
        }

        public List<string> GetTemplateNames()
        {
            List<string> returnValue = new List<string>();
            // The blank entry is always first, so the list is never empty, even when the folder is
            // missing.
            returnValue.Add(Resources.BlankTemplateName);
             // If the ppt folder doesn't exist, then just return the blank template entry
            if (!Directory.Exists(this.m_templatesFolder))
            {
                return returnValue;
            }

            string[] templateFilesNames = FilesAndFolders.GetPowerPointTemplates(this.m_templatesFolder);
            if (templateFilesNames != null)
            {
                foreach (string file in templateFilesNames)
                {
                    // Only the file name is kept, because callers pass it back and it is combined
                    // with the folder again.
                    returnValue.Add(Path.GetFileName(file));
                }
            }

            return returnValue;
        }

        public bool TemplateExist(string fileName)
        {
            return File.Exists(Path.Combine(this.m_templatesFolder, fileName));
        }

        private List<string> GetQueryTags(IQueryRecord query)
        {
            List<string> returnValue = new List<string>();
            if (query != null)
            {
                foreach (DataRow row in query.Design.DisplayFields.Rows)
                {
                    // Each display-field alias becomes one tag, so the alias Depth gives #Depth#,
                    // and a null query yields an empty list.
                    returnValue.Add("#" + row["Alias"] + "#");
                }
            }

            return returnValue;
        }
    }
}
