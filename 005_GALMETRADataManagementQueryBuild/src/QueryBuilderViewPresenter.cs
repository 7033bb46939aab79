using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QueryBuilder.Properties;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// Holds the query open in the query builder (a <see cref="QueryItem"/> of any query source) and
    /// edits its design: display fields and conditions go into the design's tables, the source
    /// condition into the design, and saving rebuilds the design's XML and SQL before the item is
    /// stored.
    /// </summary>
    public class QueryBuilderViewPresenter : Presenter<IQueryBuilderView>
    {
        /// <summary>
        /// The source conditions a design can hold, as the design stores them.
        /// </summary>
        public const string SourceProject = "Project";
        public const string SourceDatabase = "Database";
        public const string SourceStationGroup = "Station_Groups";
        public const string SourceSampleSet = "Sample_Set";
        public const string SourceActiveStation = "Active_Station";
        public const string SourceActiveStationGroup = "Active_Station_Group";

        /// <summary>
        /// The query being designed; null when none is open.
        /// </summary>
        public QueryItem CurrentQuery { get; private set; }

        public IQueryXML Design
        {
            get { return CurrentQuery?.Design; }
        }

        public ITemplate Template
        {
            get { return BaseServices.TemplateService.Template; }
        }

        /// <summary>
        /// The source conditions offered for the open query: the database only to its owner, the
        /// sample set only when the query already uses one.
        /// </summary>
        public List<string> GetSourceConditions()
        {
            var conditions = new List<string> { SourceProject };
            if (CoreServices.Data.GetCurrentUser().IsDBOwner)
            {
                conditions.Add(SourceDatabase);
            }
            conditions.Add(SourceStationGroup);
            conditions.Add(SourceActiveStation);
            conditions.Add(SourceActiveStationGroup);
            if (Design != null && Design.SourceCondition == SourceSampleSet)
            {
                conditions.Add(SourceSampleSet);
            }
            return conditions;
        }

        public static string GetSourceConditionText(string sourceCondition)
        {
            switch (sourceCondition)
            {
                case SourceDatabase:
                    return Resources.SourceConditionDatabase;
                case SourceStationGroup:
                    return Resources.SourceConditionStationGroup;
                case SourceSampleSet:
                    return Resources.SourceConditionSampleSet;
                case SourceActiveStation:
                    return Resources.SourceConditionActiveStation;
                case SourceActiveStationGroup:
                    return Resources.SourceConditionActiveStationGroup;
                default:
                    return Resources.SourceConditionProject;
            }
        }

        public List<IStationGroup> GetStationGroups()
        {
            return BaseServices.Stations.GetAllStationGroups(false);
        }

        public void OpenQuery(QueryItem query)
        {
            CurrentQuery = query;
        }

        public void CloseQuery()
        {
            CurrentQuery = null;
        }

        /// <summary>
        /// Asks for the name of a new query of the source and creates it in the folder; null when
        /// the user cancels. The new query becomes the open one.
        /// </summary>
        public QueryItem CreateNewQuery(QuerySource source, IFolder folder)
        {
            string name = PromptForQueryName(source, Resources.CreateQuery, source.DefaultName);
            if (name == null)
            {
                return null;
            }

            CurrentQuery = source.CreateNewQueryItem(name, folder);
            return CurrentQuery;
        }

        /// <summary>
        /// Asks for a query name until it is valid for the source or the user cancels (null).
        /// </summary>
        public string PromptForQueryName(QuerySource source, string title, string defaultName)
        {
            using (InputBox inputBox = new InputBox(title, Resources.inputBoxDescriptionText, CoreServices.Help))
            {
                inputBox.Value = defaultName;
                inputBox.ValidationDelegate = (string value, out string errorMessage) => ValidateQueryName(source, value, out errorMessage);
                if (inputBox.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                return inputBox.Value.Trim();
            }
        }

        /// <summary>
        /// A query name must not be blank and must be free in its source.
        /// </summary>
        public static bool ValidateQueryName(QuerySource source, string name, out string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = Resources.EmptyQueryNameError;
                return false;
            }
            return source.ValidQueryName(name.Trim(), out errorMessage);
        }

        /// <summary>
        /// Adds the field to the displayed fields, once.
        /// </summary>
        public void AddDisplayField(Field field)
        {
            if (Design == null || field == null || Design.IsUnion)
            {
                return;
            }

            string expression = string.Format(Design.TableFieldFormat, field.Table.Name, field.Name);
            foreach (DataRow row in Design.DisplayFields.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row["Expression"].ToString() == expression)
                {
                    return;
                }
            }
            Design.AddDisplayField(field.Table.Name, field.Name);
        }

        /// <summary>
        /// Adds a condition "field = " at the end; the condition before it is linked with AND.
        /// </summary>
        public void AddCondition(Field field)
        {
            if (Design == null || field == null)
            {
                return;
            }

            DataTable conditions = Design.Conditions;
            DataRow last = null;
            foreach (DataRow row in conditions.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    last = row;
                }
            }
            if (last != null && string.IsNullOrEmpty(last["And/Or"].ToString()))
            {
                last["And/Or"] = "AND";
            }

            DataRow newRow = conditions.NewRow();
            newRow["Expression"] = string.Format(Design.TableFieldFormat, field.Table.Name, field.Name);
            newRow["Operator"] = "=";
            conditions.Rows.Add(newRow);
        }

        /// <summary>
        /// Moves a display field one place up (-1) or down (+1).
        /// </summary>
        public void MoveDisplayField(DataRow row, int offset)
        {
            DataTable fields = Design.DisplayFields;
            int index = fields.Rows.IndexOf(row);
            int target = index + offset;
            if (index < 0 || target < 0 || target >= fields.Rows.Count)
            {
                return;
            }

            object[] values = row.ItemArray;
            DataRow moved = fields.NewRow();
            moved.ItemArray = values;
            fields.Rows.Remove(row);
            fields.Rows.InsertAt(moved, target);
        }

        /// <summary>
        /// Sets where the query takes its rows from; the station group only for a station group
        /// source.
        /// </summary>
        public void SetSourceCondition(string sourceCondition, IStationGroup stationGroup)
        {
            if (Design == null)
            {
                return;
            }

            if (Design.SourceCondition == SourceStationGroup && sourceCondition != SourceStationGroup)
            {
                Design.SourceConditionStationGroup = null;
            }
            Design.SourceCondition = sourceCondition;
            if (sourceCondition == SourceStationGroup)
            {
                Design.SourceConditionStationGroup = stationGroup;
            }
        }

        /// <summary>
        /// Writes the design's tables into its XML and returns the SQL made from it, which the query
        /// keeps.
        /// </summary>
        public string BuildSQL()
        {
            string sql = Design.RebuildXML(CoreServices.QueryExecuter);
            CurrentQuery.QueryRecord.SQL = sql;
            return sql;
        }

        /// <summary>
        /// Stores the open query. A design with errors is stored only if the user agrees; SQL that
        /// cannot be made is shown and nothing is stored.
        /// </summary>
        public bool SaveQuery()
        {
            if (CurrentQuery == null)
            {
                return false;
            }

            if (Design != null)
            {
                Design.RetestErrors();
                if (Design.HasErrors && Messaging.ShowYesNoMessage(Resources.SaveWithErrors) != DialogResult.Yes)
                {
                    return false;
                }

                try
                {
                    BuildSQL();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    View.ShowSQLError(string.Format(Resources.InvalidQuerySQL, ex.Message));
                    return false;
                }
            }

            bool saved = CurrentQuery.Save();
            View.RefreshQueryName();
            return saved;
        }

        /// <summary>
        /// Stores a copy of the open query under a new name, in the given folder or the query's
        /// own; the copy becomes the open query. False when the user cancels.
        /// </summary>
        public bool SaveQueryAs(IFolder folder)
        {
            if (CurrentQuery == null)
            {
                return false;
            }

            QuerySource source = CurrentQuery.Source;
            string name = PromptForQueryName(source, Resources.ContextMenuSaveQueryAs, CurrentQuery.Name + Resources.DefaultQueryCopySuffix);
            if (name == null)
            {
                return false;
            }

            if (Design != null)
            {
                BuildSQL();
            }
            CurrentQuery = source.SaveQueryItemAs(name, folder, CurrentQuery);
            View.RefreshQueryName();
            return CurrentQuery != null;
        }

        /// <summary>
        /// Runs the open query as designed (unsaved changes included) and shows its results; an SQL
        /// error is shown in the builder instead.
        /// </summary>
        public void ExecuteQuery()
        {
            if (CurrentQuery == null)
            {
                Messaging.ShowErrorMessage(Resources.NoValidQuerySelectedToExecute);
                return;
            }

            try
            {
                if (Design != null)
                {
                    BuildSQL();
                }
                BaseServices.Queries.TestQuery(CurrentQuery.QueryRecord);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                View.ShowSQLError(string.Format(Resources.InvalidQuerySQL, ex.Message));
                return;
            }

            IQueryRecord record = CurrentQuery.QueryRecord as IQueryRecord;
            if (record != null)
            {
                CoreServices.QueryBuilder.OpenQueryResults(record);
            }
            else
            {
                CurrentQuery.Execute();
            }
        }

        /// <summary>
        /// True when the open query may be left: unchanged, saved, or its changes dropped.
        /// </summary>
        public bool CanCloseQuery()
        {
            if (Design == null || !Design.HasChanges)
            {
                return true;
            }

            DialogResult answer = MessageBox.Show(string.Format(Resources.AskToSaveChangesText, CurrentQuery.Name),
                Resources.QueryBuilderViewName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
            {
                return false;
            }
            if (answer == DialogResult.Yes)
            {
                return SaveQuery();
            }

            Design.RejectChanges();
            return true;
        }

        protected override void OnProjectOpened()
        {
            try
            {
                View.Initialize();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                CurrentQuery = null;
                View.ClearForm();
                View.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
