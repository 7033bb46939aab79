/*
 * Supplies the template dialog with the list of base templates and builds a new PowerPoint
 * template file for a query. The base is either a file from the templates folder or a blank
 * presentation written from embedded resources into the temporary folder. The base is copied to
 * the target path, and the copy is then passed to the report service together with tag lists built
 * from the query's display fields. A temporary blank base is removed afterwards.
 */
using PrintReady;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ReportModule.Properties;

namespace GALMETRA.DataManagement.ReportModule.Views.CreateReportTemplate
{
    /// <summary>
    /// Presenter for the <see cref="CreateReportTemplateDialog"/> form.
    /// </summary>
    public class CreateReportTemplatePresenter
    {
        /// <summary>
        /// Prsenter constructor.
        /// </summary>
        /// <param name="templatesFolder">The absolute path of the templates folder.</param>
        /// <param name="queryRecord">The query that is basis for the templates.</param>
        /// <param name="queryResult">The results of the query.</param>
        public CreateReportTemplatePresenter(string templatesFolder, IQueryRecord queryRecord, DataTable queryResult)
        {
            TemplatesFolder = templatesFolder;
            QueryRecord = queryRecord;
            QueryResult = queryResult;
        }

        #region Properties

        public string TemplatesFolder { get; private set; }

        public IQueryRecord QueryRecord { get; private set; }

        public DataTable QueryResult { get; private set; }

        #endregion

        public List<string> GetTemplateNames()
        {
            List<string> templatesList = new List<string>();
            // The placeholder is always first, which is why the dialog treats index 0 as the empty
            // base.
            templatesList.Add("<empty template>");

            // Lists files whose extension starts with ppt, such as .pptx, and keeps only their
            // file names, appended after the placeholder in the order returned.
            string[] files = Directory.GetFiles(TemplatesFolder, "*.ppt?");
            if (files != null)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    templatesList.Add(Path.GetFileName(files[i]));
                }
            }
            return templatesList;
        }

        public bool TemplateExists(string templateName)
        {
            return false;
        }

        /// <summary>
        /// Create a template for the query by using the specified template and properties of the data.
        /// </summary>
        /// <param name="newTemplateFilePath">The path of the new template file.</param>
        /// <param name="baseTemplateFilePath">The base template. Empty for an empty base template.</param>
        public void CreateTemplateBasedOnQuery(string newTemplateFilePath, string baseTemplateFilePath)
        {

            // Decides up front whether a temporary blank base is created; the finally block uses
            // this flag so that only that temporary file is deleted, never a base template the
            // user chose.
            bool isBaseTemplateEmpty = String.IsNullOrWhiteSpace(baseTemplateFilePath);

            try
            {
                if (isBaseTemplateEmpty)
                {
                    baseTemplateFilePath = CreateEmptyBaseTemplate();
                }

                List<string> textTags;
                List<string> imageTags;
                GetQueryTags(out textTags, out imageTags);


                PowerPointPrintReady pr = new PowerPointPrintReady();

                // Overwrites any existing file at the target path, and the service call below
                // receives this copy rather than the base.
                File.Copy(baseTemplateFilePath, newTemplateFilePath, true);

                Logger.LogVerbose("Query template written to " + newTemplateFilePath + ".");

                CoreServices.Reports.CreatePowerPointTemplate(newTemplateFilePath, textTags, imageTags, QueryRecord.Name);
            }
            catch (IOException ioex)
            {
                Logger.LogException(ioex);
                // Any I/O failure in the steps above becomes an ApplicationException naming the
                // base path, which may be the temporary blank file, so the dialog shows it as a
                // warning.
                throw new ApplicationException(String.Format(Resources.FileInUseError, baseTemplateFilePath));
            }
            finally
            {
                // If writing the blank base failed, the path is still empty and nothing is
                // deleted.
                if (isBaseTemplateEmpty &&
                    !String.IsNullOrWhiteSpace(baseTemplateFilePath) &&
                    File.Exists(baseTemplateFilePath))
                {
                    File.Delete(baseTemplateFilePath); //clear temporary folder
                }
            }
        }

        #region Private members

        /// <summary>
        /// Get tags to replace according to query.
        /// </summary>
        private void GetQueryTags(out List<string> textTags, out List<string> imageTags)
        {
            textTags = new List<string>();
            imageTags = new List<string>();

            // Without a query both tag lists stay empty.
            if (QueryRecord != null)
            {
                foreach (DataRow dataRow in QueryRecord.Design.DisplayFields.Rows)
                {
                    string alias = dataRow["Alias"].ToString();

                    // Each display field's alias names a result column, and that column's type
                    // picks the list. For example, alias Photo with a byte[] column yields
                    // "#Photo#" in imageTags, while Name with a string column yields "#Name#" in
                    // textTags.
                    Type type = QueryResult.Columns[alias].DataType;
                    if (type == typeof(Bitmap) || type == typeof(byte[]))
                    {
                        imageTags.Add("#" + alias + "#");
                    }
                    else
                    {
                        textTags.Add("#" + alias + "#");
                    }
                }
            }
        }

        private string CreateEmptyBaseTemplate()
        {
            // Uses a fixed file name, so WriteAllBytes replaces any earlier copy left in the
            // temporary folder.
            string result = Path.Combine(FilesAndFolders.TemporaryFolderPath, "EmptyPortraitPresentation.pptx");
            File.WriteAllBytes(result, Properties.Resources.EmptyPortraitPresentation);
            Logger.LogVerbose("Empty query template written to " + result + ".");
            return result;
        }

        #endregion
    }


}
