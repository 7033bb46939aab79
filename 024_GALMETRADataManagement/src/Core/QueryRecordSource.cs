/*
 * Supplies predefined queries stored through BaseServices.Queries, as one shared instance created
 * by a static field initializer. It creates and copies QueryRecordItem wrappers, fills a project
 * tree with query folders and queries, checks name uniqueness, and prompts for new query folders.
 * QueryRecordItem keeps the result of Clone on the record it is given, and reads and writes name,
 * SQL and id through that copy; Save and Delete pass the copy to the query service.
 * AdvancedQueryRecordItem changes only the icon and the description.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Represents a collection of predefined queries.
    /// </summary>
    /// <remarks>
    /// This class is a singleton.
    /// </remarks>
    public class QueryRecordSource : QuerySource
    {
        /// <summary>
        /// Private, so the instance held by m_instance is the only one.
        /// </summary>
        private QueryRecordSource()
        { 
        }

        public static QueryRecordSource Instance
        {
            get
            {
                return m_instance;
            }
        }

        public override string ProjectTreeName
        {
            get { return Properties.Resources.Queries; }
        }

        public override string DefaultName
        {
            get { return Properties.Resources.NewQueryName; }
        }

        public override string DisplayName
        {
            get { return Properties.Resources.StandardQueryName; }
        }

        public override string Description
        {
            get { return Properties.Resources.StandardQueryToolTipText; }
        }

        public override string ProjectTreeImageKey
        {
            get { return "Query"; }
        }

        public override QueryItem CreateNewQueryItem(string name, IFolder folder)
        {
            return new QueryRecordItem(BaseServices.Queries.CreateNewQuery(name, folder));
        }

        public override QueryItem SaveQueryItemAs(string name, IFolder folder, QueryItem queryItem)
        {
            // The name is set on the given item's record, which is then the basis of the new
            // query; its folder id changes only when a folder is given.
            queryItem.Name = name;
            IQueryRecord recordCopy = queryItem.QueryRecord as IQueryRecord;
            if (folder != null)
            {
                recordCopy.FolderId = folder.Id;
            }
            // The returned item wraps a clone of the record the service returns.
            return new QueryRecordItem(BaseServices.Queries.CreateNewQuery(recordCopy));
        }

        /// <summary>
        /// Folders come first so queries can find their folder nodes. foldersOnly set to true adds
        /// no queries. A null whiteList admits every query; otherwise only names found by
        /// List.Contains, which is case-sensitive. The root is expanded in every case.
        /// </summary>
        public override void PopulateTreeNode(IProjectTreeFolder<QueryItem> rootNode, bool foldersOnly, List<string> whiteList = null)
        {
            List<IFolder> folders = BaseServices.Queries.GetAllFolders();
            rootNode.PopulateFolders(folders);

            if (!foldersOnly)
            {
                foreach (IQueryRecord q in BaseServices.Queries.GetQueriesList())
                {
                    if (whiteList != null)
                    {
                        if (!whiteList.Contains(q.Name))
                        {
                            continue;
                        }
                    }

                    // Icon choice: not designed gives "QueryManual", designed and union gives
                    // "QueryUnion", designed and not union keeps "Query"; Design is read only for
                    // designed queries.
                    string imageKey = "Query";
                    if (!q.IsDesigned)
                    {
                        imageKey = "QueryManual";
                    }
                    else if (q.Design.IsUnion)
                    {
                        imageKey = "QueryUnion";
                    }

                    QueryItem item = new QueryRecordItem(q);

                    // A query whose folder lookup returns null is placed on the root, so it still
                    // appears.
                    if (q.FolderId.HasValue)
                    {
                        IProjectTreeFolder<QueryItem> folder = rootNode.GetSubFolder(q.FolderId.Value);
                        if (folder != null)
                        {
                            folder.AddItem(q.Name, item, imageKey);
                        }
                        else
                        {
                            rootNode.AddItem(q.Name, item, imageKey);
                        }
                    }
                    else
                    {
                        rootNode.AddItem(q.Name, item, imageKey);
                    }
                }
            }

            rootNode.Expand();
        }

        /// <summary>
        /// Validates the name of a query.
        /// </summary>
        /// <param name="name">The query name to validate.</param>
        /// <param name="errorMessage">If the name was or is invalid, <paramref name="errorMessage"/> provides a concise description of why the query name is not valid.</param>
        /// <returns></returns>
        public override bool ValidQueryName(string name, out string errorMessage)
        {
            // Only uniqueness is checked; a valid name sets errorMessage to an empty string.
            if (BaseServices.Queries.QueryNameExists(name))
            {
                errorMessage = Properties.Resources.QueryExistsError;
                return false;
            }

            errorMessage = String.Empty;
            return true;
        }

        public override IFolder CreateNewFolder(IFolder parentFolder)
        {
            string sFolderName = CoreServices.Shell.PromptForFolderName(ModuleId.Query);
            // A null, empty or whitespace-only name returns null and creates no folder.
            if (string.IsNullOrWhiteSpace(sFolderName))
            {
                return null;
            }

            return BaseServices.Folders.CreateNewFolder(sFolderName, (int)ModuleId.Query, parentFolder);
        }

        public override System.Drawing.Image GetIcon()
        {
            return Properties.Resources.databases_blue_16;
        }

        /// <summary>
        /// Static initializer, so Instance returns this object from its first use.
        /// </summary>
        static readonly QueryRecordSource m_instance = new QueryRecordSource();
    }
    /// <summary>
    /// Represents a predefined query.
    /// </summary>
    public class QueryRecordItem : QueryItem
    {
        IQueryRecord m_queryRecord;

        public QueryRecordItem(IQueryRecord queryRecord)
        {
            // Stores the value returned by Clone, not the passed record; a null record throws
            // here.
            m_queryRecord = queryRecord.Clone();
        }

        public override QuerySource Source
        {
            get { return QueryRecordSource.Instance; }
        }

        public override IExecutable QueryRecord
        {
            get { return m_queryRecord; }
        }

        public override string Name
        {
            get { return m_queryRecord.Name; }
            set { m_queryRecord.Name = value; }
        }

        public override string SQL
        {
            get { return m_queryRecord.SQL; }
        }

        public override int Id
        {
            get { return m_queryRecord.Id; }
        }

        public override bool IsStandardQuery
        {
            // True for every QueryRecordItem, advanced items included.
            get { return true; }
        }

        public override bool IsDesigned
        {
            get { return m_queryRecord.IsDesigned; }
        }

        public override System.Drawing.Image Icon
        {
            get { return Properties.Resources.databases_blue_16; }
        }

        public override string Description
        {
            get { return Properties.Resources.StandardQueryToolTipText; }
        }

        /// <summary>
        /// Executes the query.
        /// </summary>
        public override void Execute()
        {
            // run the query to see if it gets any results
            BaseServices.Queries.TestQuery(m_queryRecord);

            // create another query window show a datagrid with the results
            CoreServices.QueryBuilder.OpenQueryResults(m_queryRecord);
        }

        /// <summary>
        /// Saves the query.
        /// </summary>
        public override bool Save()
        {
            bool result = BaseServices.Queries.SaveQuery(this.m_queryRecord);
            // The usage event is sent only when SaveQuery returns true.
            if (result)
            {
                AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.QueryBuilder, "Save", new Dictionary<string, string>()
                {
                    { "QueryType", "Standard select query" }
                });
            }

            return result;
        }

        /// <summary>
        /// Deletes the query.
        /// </summary>
        public override void Delete()
        {
            BaseServices.Queries.DeleteQuery(m_queryRecord);
        }
    }

    /// <summary>
    /// Represents a predefined advanced query.
    /// </summary>
    public class AdvancedQueryRecordItem : QueryRecordItem
    {
        /// <summary>
        /// Behaves like QueryRecordItem apart from the icon and the description.
        /// </summary>
        public AdvancedQueryRecordItem(IQueryRecord queryRecord)
            : base(queryRecord)
        {
        }

        public override System.Drawing.Image Icon
        {
            get { return Properties.Resources.databases_green_16; }
        }

        public override string Description
        {
            get { return Properties.Resources.AdvancedQueryToolTipText; }
        }
    }
}
