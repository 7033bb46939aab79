using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QueryBuilder.Services;

namespace GALMETRA.DataManagement.QueryBuilder
{
    public class QueryResultsViewPresenter : Presenter<IQueryResultsView>
    {
        #region Data Sources

        public IQueryRecord CurrentQuery { get; set; }
        private ReportCallbackDelegate m_delegateReportCallback;

        #endregion

        #region Constructor

        public QueryResultsViewPresenter()
        {
            m_delegateReportCallback = new ReportCallbackDelegate(ReportCallback);
            // The presenter subscribes to two service events; Dispose removes both handlers.
            BaseServices.Queries.QueryCollectionModified += Query_QueryCollectionModified;
            CoreServices.ReportEditor.LaunchReportEditorFromDataQuery += ProjectTreeContextMenuReportClicked;
        }

        #endregion
        #region Public Methods

        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        
        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Checks the field with the specified name to determine if it is a hyperlink field.
        /// </summary>
        /// <param name="columnName">Name of the query result column.</param>
        /// <returns>True if field is specified to contain a hyperlink and treatment; false if not.</returns>
        public bool ShowAsHyperlinkColumn(string columnName)
        {
            Data.Field field = TryToGetFieldByName(columnName);

            if (field == null)
            {
                return false;
            }

            return field.Hyperlink;
        }

        /// <summary>
        /// The columns of data queried are parsed here for "[table].[column]" encodings
        /// </summary>
        /// <param name="fieldName">the column name of the query result being considered</param>
        /// <returns>the field if found in database.  Will return null if the field is not recognized.</returns>
        private Data.Field TryToGetFieldByName(string fieldName)
        {
            Data.Field field = null;

            // A query without a design has no display fields to match, so no column is treated as
            // a hyperlink.
            if (CurrentQuery.Design == null)
            {
                return null;
            }

            foreach (System.Data.DataRow obRow in CurrentQuery.Design.DisplayFields.Rows)
            {
                // Brackets are removed and the expression is split on '.', so "[Samples].[Depth]"
                // gives "Samples" and "Depth". Only the second part is compared with the column
                // name, ignoring case, and the first match wins.
                string[] tableFieldNames = obRow["Expression"].ToString().Replace("[", "").Replace("]", "").Split('.');
                if (tableFieldNames.Length > 1 && tableFieldNames[1].Equals(fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    field = BaseServices.TemplateService.GetFieldByName(tableFieldNames[0], tableFieldNames[1]);
                    break;
                }
            }

            return field;
        }

        #region Logue print pptx
        /// <summary>
        /// Prints the query result into a power point template.
        /// </summary>
        /// <param name="templatePath"></param>
        /// <param name="queryResult"></param>
        /// <param name="powerPointPath"></param>
        public void PrintToPowerPoint(string templatePath, System.Data.DataTable queryResult, string powerPointPath)
        {
            CoreServices.Reports.PrintQueryToPowerPoint(templatePath, powerPointPath, queryResult, CurrentQuery);
        }

        /// <summary>
        /// Gets the query power point templates by.
        /// </summary>
        /// <returns></returns>
        public List<string> GetQueryPPTTemplates(string queryTemplateFolder, string queryName)
        {
            List<string> queryPowerPointTemplates = new List<string>();

            Logger.LogVerbose("Searching directory '" + queryTemplateFolder + "' for query templates...");
            string[] filePaths = FilesAndFolders.GetPowerPointTemplates(queryTemplateFolder);
            if (filePaths == null || filePaths.Length == 0)
            {
                Logger.LogVerbose("No templates found.");
                return queryPowerPointTemplates;
            }

            Logger.LogVerbose(string.Format("{0} template file candidates found.", filePaths.Length));

            foreach (string filePath in filePaths)
            {
                string fileName = System.IO.Path.GetFileName(filePath);
                // Files whose names start with "~$" are lock files that Office creates while a
                // document is open; they are skipped before any attempt to read them.
                if (fileName.StartsWith("~$"))
                {
                    Logger.LogVerbose("Skipping temporary file '" + fileName + "'.");
                    continue;
                }

                Logger.LogVerbose("Probing file '" + fileName + "' for source query name...");
                PrintReady.PowerPointPrintReady ppt = new PrintReady.PowerPointPrintReady();
                string forQueryName;

                try
                {
                    forQueryName = ppt.GetQueryname(filePath);
                }
                catch (System.IO.FileFormatException ffex)
                {
                    Logger.LogException(ffex); // Supressing FileFormatException to continue processing.
                    continue;
                }

                if (string.IsNullOrWhiteSpace(forQueryName))
                {
                    Logger.LogVerbose("Emptry query name found.");
                    continue;
                }
                else
                {
                    // A template matches only when its stored query name equals the given name,
                    // ignoring case; every name found is logged, whether or not it matches.
                    if (forQueryName.Equals(queryName, StringComparison.OrdinalIgnoreCase))
                    {
                        queryPowerPointTemplates.Add(filePath);
                    }

                    Logger.LogVerbose("Query found: " + forQueryName + ".");
                }
            }

            Logger.LogVerbose(string.Format("Total of {0} templates found for query '{1}'.", queryPowerPointTemplates.Count, queryName));
            return queryPowerPointTemplates;
        }
        #endregion

        public void DeleteSelectedQuery()
        {
            BaseServices.Queries.DeleteQuery(CurrentQuery);
        }

        private void ExportQuery2MDB(System.Data.DataTable data, string fileName)
        {
            // An existing file is deleted first so the export writes a fresh database instead of
            // adding to one left by an earlier run.
            if(System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);    
            }
            
            CoreServices.Export.ExportDataTableToFile(data, ExportFileType.MDB, fileName);
        }

        #region Context Menu

        /// <summary>
        /// Handles the LaunchReportEditorFromDataQuery event of the report editor service.
        /// </summary>
        public void ProjectTreeContextMenuReportClicked(object sender, IQueryRecord e)
        {
            try
            {
                // The query passed by the event becomes the current one and is executed before the
                // editor launches, because LaunchReportEditor exports View.CurrentDataQuery, the
                // result of that execution.
                CurrentQuery = e;
                View.ExecuteQuery(CurrentQuery);
                LaunchReportEditor();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, QueryBuilder.Properties.Resources.UnableToOpenReport);
            }
        }
        #endregion Context Menu

        #endregion

        #region Protected Methods

        protected override void OnProjectClosed()
        {
            try
            {
                // CurrentQuery is cleared first so that later handlers, such as the
                // collection-modified one, see that no query is selected.
                CurrentQuery = null;
                View.UpdateControls(false, true);
                View.ClearView();
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// We have to listen for modifications to the query collection so that if we are viewing one of the queries in the collectoin, we can catch modifications and update the viewer appropriately (i.e. if they delete the query, we need to notice that it is gone and not try to execute something that no longer exists)
        /// </summary>
        private void Query_QueryCollectionModified(object sender, EventArgs e)
        {
            try
            {
                // With no query selected there is nothing to refresh; the controls are still reset
                // so the view does not show stale results.
                if (CurrentQuery == null)
                {
                    CurrentQuery = null;
                    View.UpdateControls(false, false);
                    View.ClearView();
                    return;
                }

                // The current query is fetched again by Id after any change to the collection; a
                // null result means it was deleted, so the view is cleared instead of re-running a
                // query that no longer exists.
                IQueryRecord query = BaseServices.Queries.GetQuery(CurrentQuery.Id);
                if (query == null)
                {
                    CurrentQuery = null;
                    View.UpdateControls(false, false);
                    View.ClearView();
                }
                else if (query.Id == CurrentQuery.Id)
                {
                    View.ExecuteQuery(query);
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This callback always returns true and is handed to the report editor through the
        /// delegate created in the constructor.
        /// </summary>
        public bool ReportCallback()
        {
            return true;
        }
        #endregion

        #region Disposal Methods

        protected override void Dispose(bool disposing)
        {
            BaseServices.Queries.QueryCollectionModified -= Query_QueryCollectionModified;
            CoreServices.ReportEditor.LaunchReportEditorFromDataQuery -= ProjectTreeContextMenuReportClicked;
            base.Dispose(disposing);
        }
        #endregion


        //send data to Report Editor to view and print:
        public void LaunchReportEditor()
        {
            // A fixed file name in the temporary folder means every report launch overwrites the
            // previous export, and two launches at the same time share one file.
            string tempFileName = System.IO.Path.Combine(FilesAndFolders.TemporaryFolderPath, "temp_qreport.mdb");
            ExportQuery2MDB(View.CurrentDataQuery, tempFileName);

            string title = string.Format("New Data Query Report : {0}", this.CurrentQuery.Name);
            // The query name is used as the table name in the exported database; a closing bracket
            // is doubled so that a name such as "A]B" becomes "[A]]B]" and stays one bracketed
            // identifier.
            string query = string.Format("Select * from [{0}]", this.CurrentQuery.Name.Replace("]", "]]"));
            string strConnection = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Persist Security Info=False;Data Source={0}", tempFileName);

            CoreServices.ReportEditor.NewQReport(strConnection, query, title, m_delegateReportCallback);
        }

        public void LaunchQAQCAssessment()
        {
            CoreServices.ReportEditor.LaunchQAQC(this.CurrentQuery);
        }

        public void LaunchInterpolate3DPlume()
        {
            // Without a current query nothing is launched and the caller gets no signal.
            if (this.CurrentQuery != null)
            {
                CoreServices.ReportEditor.Launch3DInterpolator(this.CurrentQuery);
            }
        }

        /// <summary>
        /// Create a new query
        /// </summary>
        public void CreateNewQuery()
        {
            QueryItem newQuery;
            CoreServices.QueryBuilder.OpenQueryBuilderWithNewQuery(QueryRecordSource.Instance, null, out newQuery);
        }
        /// <summary>
        /// Edit the query. Launch the querybuilder with the existing design to allow modifications
        /// </summary>
        /// <returns></returns>
        public bool EditQuery()
        {
            // Returns false when no query is selected, so the caller can tell that the builder was
            // not opened.
            if (this.CurrentQuery != null)
            {
                CoreServices.QueryBuilder.OpenQueryBuilder(new QueryRecordItem(this.CurrentQuery));
                return true;
            }
            return false;
        }

        public void SaveAsQuery(List<string> deSelectedColumns, List<WhereCondition> whereConditions)
        {
            try
            {
                if (this.CurrentQuery == null)
                {
                    return;
                }

                IQueryRecord currentQuery = this.CurrentQuery.Clone();
                var design = currentQuery.Design;
                Dictionary<string, QuerySelectItem> dicMaps = new Dictionary<string, QuerySelectItem>();

                // Aliases map to their select items; when two items share an alias the later one
                // replaces the earlier, so removals and where conditions resolve against the last
                // item with that alias.
                foreach (QuerySelectItem item in design)
                {
                    if (dicMaps.ContainsKey(item.Alias))
                    {
                        dicMaps.Remove(item.Alias);
                    }
                    dicMaps.Add(item.Alias, item);
                }

                foreach (string removeItem in deSelectedColumns)
                {
                    // Entries equal to "RowId" are skipped because no alias map entry exists for
                    // them; any other name missing from dicMaps throws KeyNotFoundException, which
                    // the catch below reports as a load failure.
                    if (removeItem != "RowId") // When removing a table - a removeItem: RowId is generated, it's covered by the excepting the value: RowId, since the record of RowId is not found.
                    {
                        currentQuery.Design.RemoveDisplayField(dicMaps[removeItem].OriginalTable, dicMaps[removeItem].OriginalField);
                    }
                }

                // Conditions on "RowId" are dropped first because they have no alias entry and
                // would fail the lookup in the loop below.
                whereConditions = whereConditions.Where(oo => oo.FieldName != "RowId").ToList();// ---- When removing a table - a whereCondition: RowId is generated, it's needed to be covered.
                foreach (WhereCondition wc in whereConditions)
                {
                    // This indexer runs before the ContainsKey check further down, so a where
                    // condition whose field name is not an alias in the design throws here and
                    // aborts the whole save-as.
                    wc.TableName = dicMaps[wc.FieldName].OriginalTable;
                    wc.TableName = wc.TableName.Replace("[", "").Replace("]", "");
                    if (dicMaps.ContainsKey(wc.FieldName) && dicMaps[wc.FieldName] != null && !string.IsNullOrWhiteSpace(dicMaps[wc.FieldName].OriginalField))
                    {
                        wc.FieldName = dicMaps[wc.FieldName].OriginalField;
                    }
                    wc.FieldName = wc.FieldName.Replace("[", "").Replace("]", "");
                }

                currentQuery.Design.AddWhereClauses(whereConditions);
                //xml need to be recreated if whereclause changed
                currentQuery.Design.RebuildXML(CoreServices.QueryExecuter);
                QueryBuilderService.OpenQueryBuilderToCopy(new QueryRecordItem(currentQuery));
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex, GALMETRA.DataManagement.QueryBuilder.Properties.Resources.msgCannotLoadModule);
            }
        }

        /// <summary>
        /// Exports to excel sheet with header information and a complete dataset attached
        /// </summary>
        /// <param name="queryTable"></param>
        public void ExportToExcelTemplate(System.Data.DataTable queryTable)
        {
            if (queryTable != null)
            {
                CoreServices.Export.ExportToExcelTemplate(queryTable, QueryName);
            }
        }

        public void ExportToExcelChartTemplate(System.Data.DataTable queryTable)
        {
            if (queryTable != null)
            {
                CoreServices.Export.ExportToExcelChartTemplate(queryTable);
            }
        }

        public void ExportToExcelPivotTemplate(string queryName)
        {
            CoreServices.Export.ExportToExcelPivotTemplate(queryName);
        }

        /// <summary>
        /// Getter for QueryName
        /// </summary>
        public string QueryName
        {
            get
            {
                // An empty string rather than null is returned when no query is selected, so
                // exports that use the name get a non-null value.
                if (this.CurrentQuery != null)
                {
                    return this.CurrentQuery.Name;
                }
                return string.Empty;
            }
        }
    }
}
