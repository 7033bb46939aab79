using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// An interface that can be used to define query creation, modification 
    /// and execution.
    /// </summary>
    public interface IQueryXML : IEnumerable<QuerySelectItem>
    {
        /// <summary>
        /// True when the query combines several selects as a union.
        /// </summary>
        bool IsUnion { get; }

        /// <summary>
        /// If this query has any unknown sql tokens inside of it, then it is considered dynamic, and will
        /// need to be converted into SQL before executing.
        /// </summary>
        bool IsDynamic { get; }
        /// <summary>
        /// Replaces the whole design with the contents of the XML string.
        /// </summary>
        void SetXmlString(string strXml);

        /// <summary>
        /// If the query has been generated from the GALMETRA.DataExportManager, find the fields based on 
        /// the name alias.  Checks the Alias(xml) column first, but if nothing is there, checks the Function(db)
        /// column, since it has the same info.
        /// </summary>
        /// <param name="nameAlias"></param>
        /// <param name="originalTable"></param>
        /// <param name="originalField"></param>
        /// <returns>Returns true when fields are found, false otherwise.  originalTable and originalField are only
        /// populated when true.</returns>
        bool GetInfoForAlias(string nameAlias, out string originalTable, out string originalField);

        /// <summary>
        /// Check to see if the query is going to display the given table and field.  If so, return its alias.
        /// THIS WILL ONLY RETURN THE FIRST ALIAS FOUND. 
        /// </summary>
        /// <param name="originalTable"></param>
        /// <param name="originalField"></param>
        /// <returns></returns>
        bool ContainsField(string originalTable, string originalField);

        /// <summary>
        /// This will return the alias, for the originalField.  Based on the type of query this will return different things.
        /// </summary>
        /// <param name="originalTable"></param>
        /// <param name="originalField"></param>
        /// <returns></returns>
        string GetFieldAlias(string originalTable, string originalField);

        /// <summary>
        /// Flag to set whether or not the data returned by the query is filtered.
        /// </summary>
        bool DataFilterBasedQuery { get; set; }

        /// <summary>
        /// Flag to set whether the query should display coordinate in output
        /// If set to true output will be projected.
        /// </summary>    
        bool ProjectCoordinates { get; set; }

        /// <summary>
        /// Datatable which contain query display information
        /// </summary>
        DataTable DisplayFields { get; }

        /// <summary>
        /// Datatable which contain query filter/condition information
        /// </summary>
        DataTable Conditions { get; }

        /// <summary>
        /// Datatable which contain query group having information
        /// </summary>
        DataTable HavingClauses { get; }

        /// <summary>
        /// List of fields which are grouped by in query.
        /// </summary>
        List<Field> GroupByFields { get; }

        /// <summary>
        /// Flag to determine if the query contains the StationId. Internal use only.
        /// </summary>
        bool ContainsStationId { get; }

        /// <summary>
        /// The source condition of the query.
        /// </summary>
        string SourceCondition { get; set; }

        /// <summary>
        /// The items selected by the query.
        /// </summary>
        List<QuerySelectItem> SelectItems { get; }

        /// <summary>
        /// The station group used as the source condition.
        /// </summary>
        IStationGroup SourceConditionStationGroup { get; set; }

        /// <summary>
        /// The sample set used as the source condition.
        /// </summary>
        IStationGroup SourceConditionSampleSet { get; set; }

        /// <summary>
        /// Return valid SQL from this query
        /// </summary>
        /// <param name="queryExecuter"></param>
        /// <returns></returns>
        string GenerateSQL(IQueryExecuter queryExecuter);        

        /// <summary>
        /// Rebuild the XML of this query
        /// </summary>
        /// <param name="queryExecuter"></param>
        /// <returns></returns>
        string RebuildXML(IQueryExecuter queryExecuter);

        /// <summary>
        /// Accept the pending changes of the query
        /// </summary>
        void CommitChanges();

        /// <summary>
        /// Discard the pending changes of the query
        /// </summary>
        void RejectChanges();

        /// <summary>
        /// Add a field to the displayed fields
        /// </summary>
        /// <param name="table"></param>
        /// <param name="field"></param>
        void AddDisplayField(string table, string field);

        /// <summary>
        /// Remove a field from the displayed fields
        /// </summary>
        /// <param name="table"></param>
        /// <param name="field"></param>
        void RemoveDisplayField(string table, string field);

        /// <summary>
        /// Add where conditions to the query
        /// </summary>
        /// <param name="conditions"></param>
        void AddWhereClauses(List<WhereCondition> conditions);

        /// <summary>
        /// Check if query has changes
        /// </summary>
        bool HasChanges { get; }

        /// <summary>
        /// Check if query has errors
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Query string represnting TableName.FieldName 
        /// </summary>
        string TableFieldFormat { get; }

        /// <summary>
        /// Count of display fields.
        /// </summary>
        int ItemCount { get; }

        /// <summary>
        /// Query's project id
        /// </summary>
        int ProjectId { get; set; }

        /// <summary>
        /// DB form of the query
        /// </summary>
        Query ToQuery();

        /// <summary>
        /// The source station group or log design name
        /// </summary>
        string Source { get; }

        /// <summary>
        /// The DISTINCT status
        /// </summary>
        Field DistinctField { get; set; }

        /// <summary>
        /// This will cause the query to return all of these fields (if you call GetSQL or anything of the sort.
        /// </summary>
        /// <param name="fields"></param>
        void EnforceFields(List<Field> fields);

        /// <summary>
        /// This will check the query for the Station.FieldId, and add it if it does not exist.  This could happen with anonymous tables.
        /// </summary>
        void EnforceStationIdField();

        /// <summary>
        /// Retrn if a field is displayed in the query results or not.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        bool FieldIsDisplayed(Field field);

        /// <summary>
        /// Clone the current query
        /// </summary>
        /// <returns></returns>
        IQueryXML Clone();
        
        /// <summary>
        /// Add a subquery given a name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        SubQueryReference AddSubQuery(string name);
        
        /// <summary>
        /// Add a sub query given a name and a query definition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        SubQueryReference AddSubQuery(string name, IQueryXML template);
        
        /// <summary>
        /// Remove a sub query
        /// </summary>
        /// <param name="referenceId"></param>
        void RemoveSubQuery(int referenceId);
        
        /// <summary>
        /// Get all sub queries
        /// </summary>
        /// <returns></returns>
        List<SubQueryReference> GetSubQueries();

        /// <summary>
        /// If current query is a subquery this method returns a reference to parent query
        /// </summary>
        IQueryXML Parent { get; }

        /// <summary>
        /// Refresh query error properties
        /// </summary>
        void RetestErrors();

        /// <summary>
        /// Get a subquery reference
        /// </summary>
        /// <param name="referenceName"></param>
        /// <returns></returns>
        SubQueryReference GetSubQuery(string referenceName);

        /// <summary>
        /// Get a subquery reference
        /// </summary>
        /// <param name="referenceId"></param>
        /// <returns></returns>
        SubQueryReference GetSubQuery(int referenceId);
    }
}
