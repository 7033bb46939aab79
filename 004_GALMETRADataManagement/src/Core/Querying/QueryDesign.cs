/*
 * Holds a user-designed query (select fields, WHERE and HAVING conditions, grouping, named
 * subqueries and a source filter) and compiles it into the query library's Query object. ToQuery
 * first converts select fields and WHERE conditions, which fills a set of queried tables, then
 * adds the tables and conditions that the project, station or module-group filter needs. Only
 * after that are the tables ordered by foreign-key dependency, arranged in a ReferenceTree and
 * emitted as FROM and JOIN clauses by the recursive AppendJoinCommand; GROUP BY, HAVING and ORDER
 * BY follow. When the first select expression is a subquery placeholder, ToQuery instead returns a
 * UNION ALL of every named subquery, each compiled by its own ToQuery.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Querying
{
    public class QueryDesign
    {
        public enum JoinType
        {
            None,
            Inner,
            Cross,
            Left,
            Right,
        }

        public enum SourceFilter
        {
            Database,
            Project,
            ModuleGroup,
            Station,
        }

        public bool Distinct { get; set; } = false;
        public bool ProjectCoordinates { get; set; } = false;
        public SourceFilter Filter { get; set; }
        /// <summary>
        /// Set only by the constructor; under the Project filter it is compared with
        /// ProjectStations.ProjectId.
        /// </summary>
        public int ProjectId { get; private set; } = -1;
        /// <summary>
        /// Read as a single station id under the Station filter and as a station group id under
        /// ModuleGroup. Under ModuleGroup, a value of 0 or less switches to SampleSetFilter.
        /// </summary>
        public int StationGroupFilter { get; set; } = -1;
        public int SampleSetFilter { get; set; } = -1;

        private ITemplate Template { get; set; }
        public List<SelectField> SelectExpressions { get; private set; } = new List<SelectField>();
        public List<ConditionDesign> WhereConditions { get; private set; } = new List<ConditionDesign>();
        public List<ConditionDesign> HavingConditions { get; private set; } = new List<ConditionDesign>();
        public List<Field> GroupByFields { get; private set; } = new List<Field>();

        /// <summary>
        /// Consulted only under the ModuleGroup filter, to fetch the station group or sample set.
        /// </summary>
        private IStationService _stationService;

        /// <summary>
        /// Keyed by the reference text that IN and NOT IN conditions carry on their right side; in
        /// a UNION ALL design these entries are also the union members.
        /// </summary>
        public Dictionary<string, QueryDesign> SubQueries { get; private set; }
            = new Dictionary<string, QueryDesign>();

        /// <summary>
        /// A data filter is used to select fields from a set of dynamically generated datatables.
        /// This makes SQL optimization become a bit more difficult.
        /// </summary>
        public bool IsDataFilterQuery { get; set; } = false;

        public QueryDesign(int projectId, ITemplate t, IStationService stationService)
        {
            ProjectId = projectId;
            Template = t;
            _stationService = stationService;
        }        

        public static QueryDesign FromJson(string json)
        {
            return JsonConvert.DeserializeObject<QueryDesign>(json);
        }

        /// <summary>
        /// JsonConvert writes public members only. Template and the station service are private, so
        /// they are not stored, and a design read back through FromJson has neither.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public Query ToQuery()
        {
            // Filled as a side effect of converting expressions and conditions; every table in it
            // before the reference tree is built ends up in the FROM/JOIN list.
            var queriedTables = new HashSet<Table>();
            // Keyed by the converted field object, not by position.
            var orderBys = new Dictionary<IQueryField, SortOrder>();

            // unionAll queries
            if (SelectExpressions.Count > 0 && SelectExpressions[0].Expression is SubQueryExpression)
            {
                // Each named subquery becomes one union member, in the dictionary's enumeration
                // order.
                List<Query> subqueries = new List<Query>();
                foreach (var reference in SubQueries.Keys)
                {
                    var inputQuery = SubQueries[reference];
                    var subQuery = inputQuery.ToQuery();
                    subqueries.Add(subQuery);
                }

                // With fewer than two members there is nothing to union, so a one-column select of
                // a message constant is returned instead of throwing.
                if (subqueries.Count < 2)
                {
                    return Query.Select(new IQueryField[] { new Constant(Resources.UnionHasNoSubQuery) });
                }

                var unionQuery = Query.UnionAll(subqueries.ToArray());

                for (var i = 0; i < SelectExpressions.Count; i++)
                {
                    // Only SubQuery type expressions are valid within the union All 
                    var field = SelectExpressions[i];
                    if (field.Expression is SubQueryExpression)
                    {
                        // The union output is sorted by alias, bracket-quoted with any ] doubled:
                        // alias a]b becomes [a]]b], and a null alias becomes []. Select fields
                        // that are not subquery expressions add no sorting.
                        string alias = "[" + (field.Alias ?? string.Empty).Replace("]", "]]") + "]";
                        if (field.SortOrder == SortOrder.Ascending)
                        {
                            unionQuery = unionQuery.OrderByAscending(new Literal(alias));

                        }

                        if (field.SortOrder == SortOrder.Descending)
                        {
                            unionQuery = unionQuery.OrderByDescending(new Literal(alias));
                        }
                    }
                }

                return unionQuery;
            }

            // Define the selected fields
            var selectFields = new IQueryField[SelectExpressions.Count];
            // Null select entries are skipped and leave a null slot in selectFields.
            for (int i = 0; i < SelectExpressions.Count; i++)
            {
                var exp = SelectExpressions[i];
                if (exp != null)
                {
                    selectFields[i] = GetQueryField(exp, queriedTables);
                    // SortOrder 0 means unsorted. Sorting the same unaliased FieldExpression twice
                    // gives the same key twice, and Add throws ArgumentException.
                    if (exp.SortOrder != 0)
                    {
                        orderBys.Add(selectFields[i], exp.SortOrder);
                    }
                }
            }

            var select = Query.Select(selectFields);

            var normalConditions = new List<Condition>();
            // WHERE conditions are converted before the filter check, so the tables they reference
            // count toward it.
            foreach (var cond in WhereConditions)
            {
                normalConditions.Add(cond.ToCondition(queriedTables, this.SubQueries));
            }

            // Define the filters for the select criteria
            var filterStationRelatedTable = false;
            var filterSampleRelatedTable = false;

            // A query over Sample alone is filtered through the sample's station. Otherwise the
            // filter applies only if some queried table is station-related; a query touching no
            // such table ignores the project, station or group filter.
            if (Filter != SourceFilter.Database)
            {
                if (queriedTables.Count == 1 &&
                    queriedTables.ElementAt(0) == KnownTables.Sample)
                {
                    filterSampleRelatedTable = true;
                }
                else
                {
                    foreach (var table in queriedTables)
                    {
                        if (table.IsStationRelatedTable())
                        {
                            filterStationRelatedTable = true;
                            break;
                        }
                    }
                }
            }
            if (filterStationRelatedTable || filterSampleRelatedTable)
            {
                if (Filter == SourceFilter.Project)
                {
                    if (filterStationRelatedTable)
                    {
                        // Adding Station and ProjectStations makes the reference tree join them,
                        // so the ProjectStations.ProjectId condition has a table to read.
                        queriedTables.Add(KnownTables.Station);
                        queriedTables.Add(KnownTables.ProjectStations);
                    }
                    // Inserted at position 0, so filter conditions come before the user's own
                    // conditions.
                    normalConditions.Insert(0, Condition.Equal(KnownFields.ProjectStations.ProjectId, ProjectId));
                }
                else if (Filter == SourceFilter.Station)
                {
                    // Here StationGroupFilter holds a single station id.
                    normalConditions.Insert(0, Condition.Equal(KnownFields.Station.Id, StationGroupFilter));
                    queriedTables.Add(KnownTables.Station);
                }
                else if (Filter == SourceFilter.ModuleGroup)
                {
                    IStationGroup stationGroup = null;
                    // A positive group id takes precedence; otherwise the sample set is looked up.
                    // If the service returns null, no module-group condition is added.
                    if (StationGroupFilter > 0)
                    {
                        stationGroup = _stationService.GetStationGroupById(StationGroupFilter);
                    }
                    else
                    {
                        stationGroup = _stationService.GetSampleSetById(SampleSetFilter);
                    }

                    if (stationGroup != null)
                    {
                        if (filterSampleRelatedTable)
                        {
                            // Sample-only queries restrict Sample.Id to the group's sample query;
                            // all others restrict Station.Id to its station query.
                            normalConditions.Insert(0, Condition.In(KnownFields.Sample.Id,
                                stationGroup.ToSampleQuery()));
                            queriedTables.Add(KnownTables.Sample);
                        }
                        else
                        {
                            normalConditions.Insert(0,
                                Condition.In(KnownFields.Station.Id, stationGroup.ToStationQuery()));
                            queriedTables.Add(KnownTables.Station);
                        }
                    }
                }
            }
            if (normalConditions.Count > 0)
            {
                select.Where(normalConditions.ToArray());
            }

            // Generate the reference tree
            ReferenceTree references = new ReferenceTree();               
            // ReferenceTree.AddTable receives referenced tables before the tables that reference
            // them.
            foreach (var q in OrderTablesByReference(queriedTables.ToList()))
            {
                references.AddTable(q);
            }

            // Append table join commands to query
            bool first = true;
            // In the sample-only project case ProjectStations was never added to queriedTables, so
            // it is joined to Sample here on StationId. Clearing first stops any tree node from
            // being emitted as the bare leading table.
            if (filterSampleRelatedTable && Filter == SourceFilter.Project)
            {
                select.InnerJoin(KnownTables.Sample, KnownTables.ProjectStations,
                    Condition.Equal(KnownFields.Sample.StationId, KnownFields.ProjectStations.StationId));
                first = false;
            }
            // The first root becomes the plain leading table. Later roots are inner-joined for
            // StationGroupStations and ProjectStations, right-joined for back references, and
            // otherwise (Cross) appended to the table list just like the leading table.
            foreach (var reference in references.Nodes)
            {
                if (first)
                {
                    AppendJoinCommand(select, reference, JoinType.None, false);
                }
                else if (reference.Table == KnownTables.StationGroupStations
                    || reference.Table == KnownTables.ProjectStations)
                {
                    AppendJoinCommand(select, reference, JoinType.Inner, false);
                }
                else if (reference.BackReference)
                {
                    AppendJoinCommand(select, reference, JoinType.Right, true);
                }
                else
                {
                    AppendJoinCommand(select, reference, JoinType.Cross, false);
                }

                first = false;
            }

            // The list is reused for HAVING; select.Where already received its WHERE contents as a
            // separate array.
            normalConditions.Clear();
            if (GroupByFields.Count > 0)
            {
                select.GroupBy(GroupByFields.ToArray());
            }

            // Append having
            foreach (var cond in HavingConditions)
            {
                // HAVING conditions are converted after the joins are emitted, so a table added to
                // queriedTables at this point does not reach the join list.
                normalConditions.Add(cond.ToCondition(queriedTables, this.SubQueries));
            }

            if (normalConditions.Count > 0)
            {
                select.Having(normalConditions.ToArray());
            }

            // Apply the sorting command
            foreach (var field in orderBys.Keys)
            {
                // Any value other than Ascending sorts descending.
                if (orderBys[field] == SortOrder.Ascending)
                {
                    select.OrderByAscending(field);
                }
                else
                {
                    select.OrderByDescending(field);
                }
            }
            return select;
        }

        private IQueryField GetQueryField(SelectField selectField, HashSet<Table> queriedTables)
        {
            // The aggregate wraps the field before the alias is applied, so Sum with alias Total
            // gives SUM(field) AS Total.
            IQueryField field = selectField.Expression.ToQueryField(queriedTables, selectField.Function);

            if (!string.IsNullOrWhiteSpace(selectField.Alias))
            {
                return field.As(selectField.Alias);
            }

            return field;
        }

        /// <summary>
        /// Emits one tree node and then recurses into its children, so a whole subtree is joined
        /// parent first. Inner and Left need a foreign key from the node's table to its parent;
        /// Right with backReference looks for a key from the parent to the node instead. Any other
        /// join type only adds the table to the query's table list.
        /// </summary>
        private void AppendJoinCommand(JoinableQuery query, ReferenceNode node, JoinType joinType, bool backReference = false)
        {
            if (joinType == JoinType.Inner)
            {
                List<Condition> joinConditions = new List<Condition>();
                ForeignKey joinReference = null;

                // Find the connecting table reference
                foreach (var reference in node.Table.ForeignKeys)
                {
                    // The first matching foreign key is used; if several keys link the same pair
                    // of tables, the rest are ignored.
                    if (reference.ReferencedTable == node.Parent.Table)
                    {
                        joinReference = reference;
                        break;
                    }
                }

                if (joinReference == null)
                {
                    // Reached when the tree placed a table under a parent it has no key to.
                    throw new Exception("Couldn't find a table reference that matches the reference tree hierarchy.");
                }

                // Add to join conditions
                for (int i = 0; i < joinReference.ReferencedFields.Count; i++)
                {
                    // Pairs field i on the referencing side with field i on the referenced side.
                    // For example, a two-column key gives And(a1 = b1, a2 = b2); ReferencingFields
                    // must have at least as many entries as ReferencedFields.
                    joinConditions.Add(
                        Condition.Equal(joinReference.ReferencingFields[i], joinReference.ReferencedFields[i]));
                }

                // A single equality is passed directly rather than wrapped in And.
                if (joinConditions.Count == 1)
                {
                    query.InnerJoin(node.Parent.Table, node.Table, joinConditions[0]);
                }
                else
                {
                    query.InnerJoin(node.Parent.Table, node.Table, Condition.And(joinConditions.ToArray()));
                }                               
            }
            else if (joinType == JoinType.Left)
            {
                List<Condition> joinConditions = new List<Condition>();
                ForeignKey joinReference = null;

                // Find the connecting table reference
                foreach (var reference in node.Table.ForeignKeys)
                {
                    if (reference.ReferencedTable == node.Parent.Table)
                    {
                        joinReference = reference;
                        break;
                    }
                }

                if (joinReference == null)
                {
                    throw new Exception("Couldn't find a table reference that matches the reference tree hierarchy.");
                }

                // Add to join conditions
                for (int i = 0; i < joinReference.ReferencedFields.Count; i++)
                {
                    joinConditions.Add(
                        Condition.Equal(joinReference.ReferencingFields[i], joinReference.ReferencedFields[i]));
                }

                if (joinConditions.Count == 1)
                {
                    query.LeftJoin(node.Parent.Table, node.Table, joinConditions[0]);
                }
                else
                {
                    query.LeftJoin(node.Parent.Table, node.Table, Condition.And(joinConditions.ToArray()));
                }

            }
            else if (joinType == JoinType.Right)
            {
                List<Condition> joinConditions = new List<Condition>();
                ForeignKey joinReference = null;

                // Find the connecting table reference
                if (backReference)
                {
                    // For a back reference, the parent holds the key that points at this node.
                    foreach (var reference in node.Parent.Table.ForeignKeys)
                    {
                        if (reference.ReferencedTable == node.Table)
                        {
                            joinReference = reference;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (var reference in node.Table.ForeignKeys)
                    {
                        if (reference.ReferencedTable == node.Parent.Table)
                        {
                            joinReference = reference;
                            break;
                        }
                    }
                }

                if (joinReference == null)
                {
                    throw new Exception("Couldn't find a table reference that matches the reference tree hierarchy.");
                }

                // Add to join conditions
                for (int i = 0; i < joinReference.ReferencedFields.Count; i++)
                {
                    joinConditions.Add(
                        Condition.Equal(joinReference.ReferencingFields[i], joinReference.ReferencedFields[i]));
                }

                if (joinConditions.Count == 1)
                {
                    query.RightJoin(node.Parent.Table, node.Table, joinConditions[0]);
                }
                else
                {
                    query.RightJoin(node.Parent.Table, node.Table, Condition.And(joinConditions.ToArray()));
                }
            }
            else
            {
                // None and Cross both end up here: the table is listed without a join condition.
                query.Tables.Add(node.Table);
            }

            foreach (var childNode in node.Nodes)
            {
                // Children linking stations to groups or projects are always inner-joined. In a
                // data filter query every other child is right-joined with its own back-reference
                // direction; otherwise back references are right-joined and forward references
                // left-joined.
                if (childNode.Table == KnownTables.StationGroupStations || childNode.Table == KnownTables.ProjectStations)
                {
                    AppendJoinCommand(query, childNode, JoinType.Inner);
                }
                else if (IsDataFilterQuery)
                {
                    AppendJoinCommand(query, childNode, JoinType.Right, childNode.BackReference);
                }
                else if (childNode.BackReference)
                {
                    AppendJoinCommand(query, childNode, JoinType.Right, true);
                }
                else
                {
                    AppendJoinCommand(query, childNode, JoinType.Left);
                }
            }
        }

        /// <summary>
        /// Returns the tables with every referenced table ahead of the tables referencing it, plus
        /// any intermediate tables needed to connect them. Example: with foreign keys A to B and B
        /// to C and input [A, C], the first pass yields [C, B, A]. Its count of 3 differs from 2,
        /// so it runs again on [C, B, A] and returns that same list once the count holds.
        /// </summary>
        public List<Table> OrderTablesByReference(List<Table> sourceTables)
        {
            List<Table> referenceOrderedTables = new List<Table>();

            // Loop through the original tables and add higher level tables first then lower level tables last
            foreach (var table in sourceTables)
            {
                AddTableToList(table, sourceTables, ref referenceOrderedTables);
            }

            // We aren't done if we are missing any tables
            if (referenceOrderedTables.Count != sourceTables.Count)
            {
                // The list grows when bridging tables are added, so ordering repeats on the larger
                // list until no further table is added.
                referenceOrderedTables = OrderTablesByReference(new List<Table>(referenceOrderedTables));
            }

            return referenceOrderedTables;
        }

        /// <summary>
        /// Works depth-first: referenced tables that lead to another table in originalList are
        /// added before table itself.
        /// </summary>
        private void AddTableToList(Table table, List<Table> originalList, ref List<Table> tableList)
        {
            // Add referencing tables first
            foreach (var key in table.ForeignKeys)
            {
                // Self-references are skipped; following them would recurse on the same table
                // without end.
                if (key.ReferencedTable != table
                    &&
                    TableRequiredForJoining(key.ReferencedTable, originalList))
                {
                    AddTableToList(key.ReferencedTable, originalList, ref tableList);
                }
            }            

            // Add self only if it isn't already added
            if (!tableList.Contains(table))
            {
                // Add self before a table that references self
                foreach (var t in tableList)
                {
                    foreach (var key in t.ForeignKeys)
                    {
                        if (key.ReferencedTable == table)
                        {
                            // Inserting before the first listed table that has a key to this table
                            // keeps referenced tables in front. The immediate return also leaves
                            // the foreach before the modified list is enumerated again.
                            tableList.Insert(tableList.IndexOf(t), table);
                            return;
                        }
                    }
                }

                // Add self to end
                tableList.Add(table);
            }
        }

        /// <summary>
        /// True when table can reach any table in referencedTables by following foreign keys,
        /// directly or through further tables; self-references are not followed.
        /// </summary>
        private bool TableRequiredForJoining(Table table, List<Table> referencedTables)
        {
            // Loop through the relationships
            foreach (var reference in table.ForeignKeys)
            {
                // Skip joins to self
                if (reference.ReferencedTable != table)
                   {
                    // Can this table be joined to the other table?
                    if (referencedTables.Contains(reference.ReferencedTable))
                    {
                        return true;
                    }

                    // Can this table be joined to the other table indirectly?
                    if (TableRequiredForJoining(reference.ReferencedTable, referencedTables))
                    {
                        return true;
                    }
                }
            }

            // No more references so no required joins
            return false;
        }
    }
}
