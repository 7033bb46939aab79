using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Provides access to the Query Builder
    /// </summary>
    internal class QueryService : IQueryBuilderService, IQueryService
    {
        #region Feilds

        /// <summary>
        /// This stays null until RegisterQueryBuilder runs, and every forwarding method below
        /// dereferences it without a check.
        /// </summary>
        private IQueryBuilderService m_queryBuilderService;

        #endregion Feilds

        #region IQueryService Members

        /// <summary>
        /// Occurs before a query is deleted.
        /// </summary>
        public event DeleteQueryEventHandler BeforeQueryDeleted;

        /// <summary>
        /// Registers the class which will provide the query builder services.
        /// </summary>
        /// <param name="action">The query builder service implementation.</param>
        public void RegisterQueryBuilder(IQueryBuilderService action)
        {
            // A later registration replaces the earlier one, and passing null unregisters it.
            m_queryBuilderService = action;
        }

        /// <summary>
        /// Opens an existing query in the Query Builder or switches to the 
        /// Query Builder if it is already open.
        /// </summary>
        /// <param name="queryRecord">The query to open.</param>
        public void OpenQueryBuilder(IQueryRecord queryRecord)
        {
            // Throws NullReferenceException if no builder has been registered.
            m_queryBuilderService.OpenQueryBuilder(queryRecord);
        }

        /// <summary>
        /// Opens an existing query in the Query Builder or switches to the 
        /// Query Builder if it is already open.
        /// </summary>
        /// <param name="query">The query to open.</param>
        public void OpenQueryBuilder(GALMETRA.DataManagement.Core.QueryItem query)
        {
            m_queryBuilderService.OpenQueryBuilder(query);
        }

        /// <summary>
        /// Opens a new query in the Query Builder.
        /// </summary>
        /// <param name="querySource">The source of the new query.</param>
        /// <param name="targetFolder">The the Query Tree folder that will be selected when the new query is saved.</param>
        /// <param name="queryItem">The new query.</param>
        public void OpenQueryBuilderWithNewQuery(QuerySource querySource, Project.IFolder targetFolder, out QueryItem queryItem)
        {
            m_queryBuilderService.OpenQueryBuilderWithNewQuery(querySource, targetFolder, out queryItem);
        }

        /// <summary>
        /// Opens query results for the given query.
        /// </summary>
        /// <param name="query">The query whose results are shown.</param>
        public void OpenQueryResults(IQueryRecord query)
        {
            m_queryBuilderService.OpenQueryResults(query);
        }

        /// <summary>
        /// Asks the user to confirm if the specified query should be deleted. If user confirms, the query is deleted and we return true.
        /// </summary>
        /// <param name="queryRecord">The query to delete.</param>
        /// <returns>True if the query was deleted and false if the user canceled the operation.</returns>
        public bool DeleteQuery(IQueryRecord queryRecord)
        {
            QueryDeletingEventArgs args = new QueryDeletingEventArgs(queryRecord);
            // Subscribers fill in the dependency list during this call, so it must run before the
            // count is checked.
            OnBeforeQueryDeleted(args);

            // When there are no dependencies, deletion goes ahead without asking for confirmation.
            if (args.QueryDependencies.Count > 0)
            {
                using (DeleteQueryForm deleteForm = new DeleteQueryForm(queryRecord, args.QueryDependencies))
                {
                    // Any result other than OK, including closing the form, cancels the deletion.
                    if (deleteForm.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // Deletion goes through the shared base service, and this service never touches
            // storage itself.
            BaseServices.Queries.DeleteQuery(queryRecord);
            return true;
        }

        #endregion IQueryService Members

        /// <summary>
        /// Raises the BeforeQueryDeleted event.
        /// </summary>
        /// <param name="e">The <see cref="QueryDeletingEventArgs"/> instance containing the event data.</param>
        private void OnBeforeQueryDeleted(QueryDeletingEventArgs e)
        {
            // Handlers run synchronously, so the dependency list is complete when the call
            // returns.
            if (BeforeQueryDeleted != null)
                BeforeQueryDeleted(e);
        }
    }
}
