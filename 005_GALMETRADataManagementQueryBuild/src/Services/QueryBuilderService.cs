using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QueryBuilder.Properties;

namespace GALMETRA.DataManagement.QueryBuilder.Services
{
    /// <summary>
    /// The query builder as the rest of the program reaches it (registered as
    /// CoreServices.QueryBuilder): one query builder tab and one query results tab, opened on
    /// demand and reused while open.
    /// </summary>
    public class QueryBuilderService : IQueryBuilderService
    {
        public const string QueryBuilderTabName = "QueryBuilder";
        public const string QueryResultsTabName = "QueryResults";

        private static QueryBuilderView s_queryBuilderView;
        private static QueryResultsView s_queryResultsView;

        /// <summary>
        /// Shows the query builder tab, opening it when it is not open.
        /// </summary>
        public static QueryBuilderView OpenQueryBuilder()
        {
            if (s_queryBuilderView == null || s_queryBuilderView.IsDisposed)
            {
                var view = new QueryBuilderView();
                Form form = CoreServices.Shell.CreateModuleForm(view, QueryBuilderTabName, Resources.QueryBuilderViewName, true,
                    AnonymousUsageAPI.Module.QueryBuilder);
                form.FormClosed += (sender, e) =>
                {
                    if (s_queryBuilderView == view)
                    {
                        s_queryBuilderView = null;
                    }
                };
                s_queryBuilderView = view;
            }
            else
            {
                CoreServices.Shell.SelectTab(QueryBuilderTabName);
            }
            return s_queryBuilderView;
        }

        /// <summary>
        /// Shows the query results tab, opening it when it is not open.
        /// </summary>
        public static QueryResultsView OpenQueryResults()
        {
            if (s_queryResultsView == null || s_queryResultsView.IsDisposed)
            {
                var view = new QueryResultsView();
                Form form = CoreServices.Shell.CreateModuleForm(view, QueryResultsTabName, Resources.QueryResultsViewName, true,
                    AnonymousUsageAPI.Module.QueryResults);
                form.FormClosed += (sender, e) =>
                {
                    if (s_queryResultsView == view)
                    {
                        s_queryResultsView = null;
                    }
                };
                s_queryResultsView = view;
            }
            else
            {
                CoreServices.Shell.SelectTab(QueryResultsTabName);
            }
            return s_queryResultsView;
        }

        /// <summary>
        /// Opens the query in the builder and stores a copy of it under a name the user gives.
        /// </summary>
        public static void OpenQueryBuilderToCopy(QueryItem query)
        {
            QueryBuilderView view = OpenQueryBuilder();
            if (!view.CanCloseView())
            {
                return;
            }
            view.OpenQuery(query);
            view.SaveQueryAs();
        }

        /// <summary>
        /// Asks for a new name for the query and renames it; the builder shows the new name when
        /// it has the query open.
        /// </summary>
        public static void RenameQuery(IQueryRecord query)
        {
            if (query == null)
            {
                return;
            }

            string oldName = query.Name;
            using (InputBox inputBox = new InputBox(Resources.RenameQueryTitle, Resources.inputBoxDescriptionText, CoreServices.Help))
            {
                inputBox.Value = oldName;
                inputBox.ValidationDelegate = (string value, out string errorMessage) =>
                {
                    if (value != null && value.Trim() == oldName)
                    {
                        errorMessage = string.Empty;
                        return true;
                    }
                    return QueryBuilderViewPresenter.ValidateQueryName(QueryRecordSource.Instance, value, out errorMessage);
                };
                if (inputBox.ShowDialog() != DialogResult.OK || inputBox.Value.Trim() == oldName)
                {
                    return;
                }

                BaseServices.Queries.RenameQuery(query, inputBox.Value.Trim());
            }

            QueryItem open = s_queryBuilderView?.Presenter.CurrentQuery;
            if (open != null && !s_queryBuilderView.IsDisposed && open.QueryRecord is IQueryRecord && open.Id == query.Id)
            {
                open.Name = query.Name;
                s_queryBuilderView.RefreshQueryName();
            }
        }

        #region IQueryBuilderService

        public void OpenQueryBuilder(IQueryRecord queryRecord)
        {
            OpenQueryBuilder(new QueryRecordItem(queryRecord));
        }

        public void OpenQueryBuilder(QueryItem query)
        {
            QueryBuilderView view = OpenQueryBuilder();
            if (view.CanCloseView())
            {
                view.OpenQuery(query);
            }
        }

        /// <summary>
        /// Asks for the name of a new query of the source, creates it in the folder and opens it
        /// in the builder; newQueryItem is null when the user cancels.
        /// </summary>
        public void OpenQueryBuilderWithNewQuery(QuerySource querySource, IFolder targetFolder, out QueryItem newQueryItem)
        {
            newQueryItem = null;
            QueryBuilderView view = OpenQueryBuilder();
            if (!view.CanCloseView())
            {
                return;
            }

            newQueryItem = view.Presenter.CreateNewQuery(querySource, targetFolder);
            if (newQueryItem != null)
            {
                view.OpenQuery(newQueryItem);
            }
        }

        public void OpenQueryResults(IQueryRecord query)
        {
            OpenQueryResults().ExecuteQuery(query);
        }

        #endregion
    }
}
