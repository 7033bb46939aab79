/*
 * Keeps an editable query design and converts it between DataTables and XML. The design has three
 * DataTables (display fields, where conditions and having clauses), plus group-by fields, a source
 * condition and numbered sub-queries. The XML has Select, Where, Having, GroupBy and SubQueries
 * elements. SetXmlString loads the XML and ParseXml fills the tables, then CommitChanges rebuilds
 * the select items used for alias lookups; RebuildXML writes the tables back into XML, recursing
 * into sub-queries, and stores the generated SQL on the root. SQL is always produced by re-reading
 * the Source XML into a QueryDesign through the static ParseXml, so grid edits reach the SQL only
 * after RebuildXML has rewritten the document. Row events on the tables run validation that sets
 * column errors and the change flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;

using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core.Querying
{
    /// <summary>
    /// Enumerating yields the committed select items, not the raw display rows, so the sequence
    /// changes only when CommitChanges runs, which ParseXml also calls at its end.
    /// </summary>
    public class QueryXML : IQueryXML, IEnumerable<QuerySelectItem>
    {
        #region Member Variables
        /// <summary>
        /// Replaced with a fresh document by SetXmlString and RebuildXML; Source, ToString and
        /// Clone read it, so it reflects the last load or rebuild and never pending grid edits.
        /// </summary>
        private XmlDocument m_xmlDocument;
        /// <summary>
        /// Maps aliases to their table and field. CommitChanges rebuilds it from display rows whose
        /// expression is exactly one table.field pair the template knows, so it stays empty for
        /// union designs.
        /// </summary>
        private List<QuerySelectItem> m_selectItems;
        /// <summary>
        /// Round-trips through the root's Convert attribute as Yes or No.
        /// </summary>
        private bool m_projected;
        /// <summary>
        /// Can only be set to a non-null group through the property while the source condition is
        /// Station_Groups; ParseXml writes the field directly from the Where Source attribute.
        /// </summary>
        private IStationGroup m_stationGroupSource;
        /// <summary>
        /// Can only be set to a non-null value through the property while the source condition is
        /// Sample_Set; ParseXml fills it by name, or by id for temporary sets.
        /// </summary>
        private IStationGroup m_sampleSetSource;
        /// <summary>
        /// Column names that must be non-empty in every validated row outside union display fields.
        /// A table that lacks one of these columns is not checked for it, so Alias is enforced only
        /// on display rows.
        /// </summary>
        private List<string> m_requiredFields;
        /// <summary>
        /// Alias given to the wrapped inner statement by WrapStatementAsInnerTable and used again
        /// by BuildOuterSelectClause to pick the inner columns, so both always refer to the same
        /// derived table.
        /// </summary>
        private const string InnerTableName = "Inner_Station_Table";

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the current project identifier.
        /// </summary>
        /// <value>The project identifier.</value>
        /// <remarks>This is used only to determine if the station
        /// table is to be joined to the project station table.</remarks>
        public int ProjectId
        {
            get { return m_projectId; }
            set { m_projectId = value; }
        }

        /// <summary>
        /// Returns an IEnumerable collection of query items
        /// </summary>
        public List<QuerySelectItem> SelectItems
        {
            // Returns the live list rather than a copy, so callers see it cleared and refilled
            // whenever CommitChanges runs.
            get { return m_selectItems; }
        }

        /// <summary>
        /// Checks if the query is resolved at execute time against dynamic filtering 
        /// and executed repeatedly whenever it is opened.
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                // Only the two active-source conditions count as dynamic: the static parser
                // resolves them to whatever station or station group the station service reports
                // as active at parse time.
                if (SourceCondition == "Active_Station" || SourceCondition == "Active_Station_Group")
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// If the query is used as a SubQuery filter for a table for example:
        /// station.id IN (SELECT Distinct station.ID from station)
        /// </summary>
        public Field DistinctField { get; set; }

        /// <summary>
        /// Serialised form of the last loaded or rebuilt document; ToQuery, GenerateSQL and Clone
        /// all work from this text, not from the DataTables.
        /// </summary>
        public string Source
        {
            get { return m_xmlDocument.OuterXml; }
        }

        /// <summary>
        /// Filled from the GroupBy items by ParseXml and written back by RebuildXml; editing this
        /// list raises no row event, so it does not mark the design as changed.
        /// </summary>
        public List<Field> GroupByFields { get; private set; } = new List<Field>();

        /// <summary>
        /// Set only when AddSubQuery(string) creates a child design; designs created by ParseXml
        /// for nested sub-queries have a null Parent.
        /// </summary>
        public IQueryXML Parent { get; private set; }

        /// <summary>
        /// Fixed at construction and overwritten by ParseXml from the root IsUnion attribute; it
        /// decides which column layout ResetDisplayFieldsGrid builds and which branch RebuildXml
        /// and CommitChanges take.
        /// </summary>
        public bool IsUnion { get; private set; }
        #endregion

        #region Construction
       
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryXML"/> class.
        /// </summary>
        public QueryXML(int projectId, ITemplate template, IStationService stationService)
            : this(projectId, template, stationService, false)
        {
        }

        /// <summary>
        /// These initialisers run before any constructor body, and BuildDataTables then replaces
        /// all three tables, so the validation handlers are attached only to the replacement
        /// tables.
        /// </summary>
        DataTable m_displayFields = new DataTable();
        DataTable m_conditions = new DataTable();
        DataTable m_havingClauses = new DataTable();
        /// <summary>
        /// Defaults to Project. The values compared elsewhere are Project, Station_Groups,
        /// Sample_Set, Active_Station and Active_Station_Group, and the property setter stores All
        /// Stations as Project.
        /// </summary>
        string m_sourceCondition = "Project";

        /// <summary>
        /// Holds -1 until a constructor assigns the real project id; BuildWhereClause compares
        /// pstation.ID against it.
        /// </summary>
        int m_projectId = -1;
        /// <summary>
        /// Tables that BuildSelectClause (when excluding geography) and BuildWhereClause meet while
        /// resolving expressions; entries are only ever added, each table once.
        /// </summary>
        List<Table> m_referencedTables = new List<Table>();
        /// <summary>
        /// Keyed by ReferenceId. AddSubQuery picks the next id, ParseXml reloads the ids stored in
        /// the XML, and RebuildXml and validation look references up here.
        /// </summary>
        Dictionary<int, SubQueryReference> m_subQueries = new Dictionary<int, SubQueryReference>();

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryXML"/> class.
        /// </summary>
        public QueryXML(int projectId, ITemplate template, IStationService stationService, bool isUnion)
        {
            // IsUnion must be assigned before BuildDataTables, because ResetDisplayFieldsGrid
            // reads it to choose between the union and the plain display-field columns.
            IsUnion = isUnion;
            BuildDataTables();
            m_selectItems = new List<QuerySelectItem>();
            m_projectId = projectId;
            m_template = template;
            _stationService = stationService;
            // An empty document has no root element until SetXmlString or RebuildXML fills it.
            m_xmlDocument = new XmlDocument();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryXML"/> class
        /// </summary>
        /// <param name="projectId">the current project Id</param>
        /// <param name="template">metadata about the database being queried</param>
        /// <param name="stationService">An instance of <see cref="IStationService"/> for querying Station information</param>
        /// <param name="strXML">The XML representation of the query</param>
        public QueryXML(int projectId, ITemplate template, IStationService stationService, string strXML) 
            : this(projectId, template, stationService)
        {
            // Parses immediately, which depends on the chained constructor having already set the
            // template, the station service and the tables.
            SetXmlString(strXML);
        }

        /// <summary>
        /// Creates the three editing tables and wires their validation. Display fields and having
        /// clauses validate on RowChanged; conditions validate when a new row is created, when a
        /// row is deleted and on each column change.
        /// </summary>
        private void BuildDataTables()
        {
            m_requiredFields = new List<string>();
            m_requiredFields.Add("Expression");
            m_requiredFields.Add("Alias");
            m_requiredFields.Add("Operator");
            m_requiredFields.Add("Value");
            
            m_displayFields = new DataTable();
            // Column layout depends on IsUnion, so this call relies on IsUnion being set before
            // BuildDataTables runs.
            ResetDisplayFieldsGrid();
            m_displayFields.RowChanged += new DataRowChangeEventHandler(DataRowChanged);

            m_conditions = new DataTable();
            // Column order must match the object arrays ParseXml passes to Rows.Add: left bracket,
            // expression, operator, value, right bracket, link.
            m_conditions.Columns.Add("(");
            m_conditions.Columns.Add("Expression");
            m_conditions.Columns.Add("Operator");
            m_conditions.Columns.Add("Value");
            m_conditions.Columns.Add(")");
            m_conditions.Columns.Add("And/Or");
            // TableNewRow fires inside NewRow, before the new row is in the table, so DataRowAdded
            // only rechecks the rows already present; ColumnChanged then validates every cell
            // edit.
            m_conditions.TableNewRow += new DataTableNewRowEventHandler(DataRowAdded);
            m_conditions.RowDeleted += new DataRowChangeEventHandler(RowDeleted);
            m_conditions.ColumnChanged += new DataColumnChangeEventHandler(DataTable_ColumnChanged);

            m_havingClauses = new DataTable();
            // Column order here (left bracket, function, expression, operator, value, right
            // bracket, link) is the order ParseXml uses when adding having rows from object
            // arrays.
            m_havingClauses.Columns.Add("(");
            m_havingClauses.Columns.Add("Function");
            m_havingClauses.Columns.Add("Expression");
            m_havingClauses.Columns.Add("Operator");
            m_havingClauses.Columns.Add("Value");
            m_havingClauses.Columns.Add(")");
            m_havingClauses.Columns.Add("And/Or");
            m_havingClauses.RowChanged += new DataRowChangeEventHandler(DataRowChanged);
        }

        /// <summary>
        /// Produces text such as [station].[ID]; AddDisplayField, AddWhereClause,
        /// ConditionExistAlready and EnforceFields all build expressions with it, and
        /// StripSquareBrackets undoes it for comparisons.
        /// </summary>
        public string TableFieldFormat
        {
            get { return "[{0}].[{1}]"; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies if the 'data filter exception' is treated as data filter for the query
        /// </summary>
        public Boolean DataFilterBasedQuery { get; set; }

        /// <summary>
        /// Gets the queries display fields.
        /// </summary>
        /// <value>The display fields.</value>
        public System.Data.DataTable DisplayFields
        {
            // Returned directly, so grid edits made through this table fire the validation
            // handlers and set the change flag.
            get { return m_displayFields; }
        }

        /// <summary>
        /// Gets the queries filter conditions.
        /// </summary>
        /// <value>The conditions.</value>
        public System.Data.DataTable Conditions
        {
            get { return m_conditions; }
        }

        /// <summary>
        /// Gets the queries 'Having' clauses
        /// </summary>
        public System.Data.DataTable HavingClauses
        {
            get { return m_havingClauses; }
        }

        /// <summary>
        /// Gets or sets the source station group of the query.
        /// </summary>
        /// <value>The source station group.</value>
        public IStationGroup SourceConditionStationGroup
        {
            get
            {
                return m_stationGroupSource;
            }
            set
            {
                // The source condition must be switched first; assigning null is allowed in any
                // state, which lets callers clear the group before changing the condition.
                if (value != null && !m_sourceCondition.Equals("Station_Groups"))
                {
                    throw new InvalidOperationException("Doesn't make sense to set SourceConditionStationGroup if source condition is not Station Group!");
                }

                m_stationGroupSource = value;
                // Marks the design changed even when the same group is assigned again.
                m_hasChanges = true;
            }
        }

        /// <summary>
        /// Gets or sets the source station set of the query.
        /// </summary>
        /// <value>The source station group.</value>
        public IStationGroup SourceConditionSampleSet
        {
            get
            {
                return m_sampleSetSource;
            }
            set
            {
                // Same rule as the station group setter: a non-null sample set is accepted only
                // while the source condition is Sample_Set.
                if (value != null && !m_sourceCondition.Equals("Sample_Set"))
                {
                    throw new InvalidOperationException("Doesn't make sense to set SourceConditionSampleSet if source condition is not SampleSet!");
                }

                m_sampleSetSource = value;
                m_hasChanges = true;
            }
        }

        /// <summary>
        /// Gets or sets the source condition.
        /// </summary>
        /// <value>The source condition.</value>
        public string SourceCondition
        {
            get { return m_sourceCondition; }
            set 
            {
                // All Stations is stored as Project and also drops the station group; any other
                // value is stored unchanged and leaves both the group and the sample set in place.
                // This setter does not touch the change flag.
                if (value.Equals("All Stations"))
                {
                    m_sourceCondition = "Project";
                    m_stationGroupSource = null;
                }
                else
                {
                    m_sourceCondition = value;             
                }      
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [project coordinates].
        /// </summary>
        /// <value>
        /// <c>true</c> if [project coordinates]; otherwise, <c>false</c>.
        /// </value>
        public bool ProjectCoordinates
        {
            get
            {
                return m_projected;
            }
            set
            {
                m_projected = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this query contains station id field.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance contains station id field; otherwise, <c>false</c>.
        /// </value>
        public bool ContainsStationId
        {
            get
            {
                // Returns false when the template has no station table. Otherwise it asks whether
                // station.ID is displayed, which for union designs is answered by the union-source
                // sub-queries.
                Table stationTable = m_template.GetTableByName("station");
                
                if (stationTable == null)
                {
                    return false;
                }

                Field stationId = stationTable.GetFieldByName("ID");

                return FieldIsDisplayed(stationId);
            }
        }

        public bool HasChanges
        {
            get
            {
                // A sub-query design with changes makes the parent report changes too, even after
                // the parent's own flag has been cleared; each sub-query design's own HasChanges
                // decides for its level.
                foreach (SubQueryReference subReference in m_subQueries.Values)
                {
                    if (subReference.Design.HasChanges)
                    {
                        return true;
                    }
                }

                return m_hasChanges;
            }
        }

        public bool HasErrors
        {
            // Relies on the column errors that ValidateTableChanges and DataRowAdded set;
            // RetestErrors re-runs those checks over every row when the errors may be stale.
            get { return m_conditions.HasErrors || m_displayFields.HasErrors || m_havingClauses.HasErrors; }
        }
        #endregion Properties
        
        #region Public Methods

        /// <summary>
        /// Sets the XML string that represents this query.
        /// </summary>
        /// <param name="strXml">The string XML.</param>
        public void SetXmlString(string strXml)
        {
            // The document is replaced even for null or empty input, but ParseXml is then skipped,
            // so the tables, select items and sub-queries keep their previous contents.
            m_xmlDocument = new XmlDocument();
            if (!string.IsNullOrEmpty(strXml))
            {
                // LoadXml throws on malformed text before ParseXml runs, so the tables are not
                // touched in that case.
                m_xmlDocument.LoadXml(strXml);
                this.ParseXml();
            }
        }

        /// <summary>
        /// Gets the info for an alias, translating its original table and field
        /// </summary>
        /// <param name="nameAlias">The name or alias.</param>
        /// <param name="originalTable">The original table.</param>
        /// <param name="originalField">The original field.</param>
        /// <returns>True if this alias exists, false otherwise</returns>
        public bool GetInfoForAlias(string nameAlias, out string originalTable, out string originalField)
		{
			// The first case-insensitive alias match wins; when nothing matches, both out values
			// are empty strings rather than null.
			bool bFoundIt = false;
            originalTable = "";
            originalField = "";

			foreach (QuerySelectItem item in m_selectItems)
			{
                if (string.Equals(item.Alias, nameAlias, StringComparison.InvariantCultureIgnoreCase))
				{
                    originalTable = item.OriginalTable;
                    originalField = item.OriginalField;
					bFoundIt = true;
					break;
				}
			}

			return bFoundIt;
		}

        /// <summary>
        /// Determines whether [contains field] [the specified original table].
        /// </summary>
        /// <param name="originalTable">The original table.</param>
        /// <param name="originalField">The original field.</param>
        /// <returns>
        /// 	<c>true</c> if [contains field] [the specified original table]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsField(string originalTable, string originalField)
        {
            // Brackets are removed on both sides before a case-insensitive compare, so station,
            // [station] and STATION all match the same select item.
            foreach (QuerySelectItem item in m_selectItems)
            {
                if (string.Equals(StripSquareBrackets(originalTable), StripSquareBrackets(item.OriginalTable), StringComparison.InvariantCultureIgnoreCase)
                    && string.Equals(StripSquareBrackets(originalField), StripSquareBrackets(item.OriginalField), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the alias for the given original table and field.
        /// </summary>
        /// <param name="originalTable">The name of the original table.</param>
        /// <param name="originalField">The name of the original field.</param>
        /// <returns>The alias of the column in the query (null if no such mapping exists)</returns>
        public string GetFieldAlias(string originalTable, string originalField)
        {
            // Uses the same bracket-stripped, case-insensitive matching as ContainsField and
            // returns the alias of the first matching select item.
            foreach (QuerySelectItem item in m_selectItems)
            {
                if (string.Equals(StripSquareBrackets(originalTable), StripSquareBrackets(item.OriginalTable), StringComparison.InvariantCultureIgnoreCase)
                    && string.Equals(StripSquareBrackets(originalField), StripSquareBrackets(item.OriginalField), StringComparison.InvariantCultureIgnoreCase))
                {
                    return item.Alias;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>The count.</value>
        public int ItemCount
        {
            get
            {
                if (m_selectItems != null)
                {
                    return m_selectItems.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Generates the SQL for this query from its xml definition
        /// </summary>
        /// <returns>The string that contains the actual sql string to execute</returns>
        public string GenerateSQL(IQueryExecuter queryExecuter)
        {
            // Works from Source through ToQuery, so grid edits are included only after RebuildXML,
            // which calls this method once it has rebuilt the document.
            Query query = ToQuery();
            return queryExecuter.ParseQuery(query);
        }

        /// <summary>
        /// Creates a Query object from this querydesign.
        /// </summary>
        /// <returns>The actual query that can be created using the DataAccess class.</returns>
        public Query ToQuery()
        {
            // Re-parses the current Source into a QueryDesign, passing this design along so the
            // static parser can use its DistinctField and fall back to its sample set.
            return QueryXML.ParseXml(this, m_template, _stationService).ToQuery();
        }

        /// <summary>
        /// Regenerates the XML, recreates the sql and sets it in the node.
        /// </summary>
        /// <returns>The SQL that is generated from the current settings</returns>
        public string RebuildXML(IQueryExecuter queryExecuter)
        {
            // Starts from a new document, so nothing from the previously loaded XML survives. The
            // root attributes are the ones both parsers read back: dataFilterBased as True or
            // False, Convert and IsUnion as Yes or No.
            m_xmlDocument = new XmlDocument();
            XmlElement rootNode = m_xmlDocument.CreateElement("Root");
            m_xmlDocument.AppendChild(rootNode);
			// bool.ToString gives True or False, which matches the exact True that ParseXml and
			// the static parser look for.
			rootNode.SetAttribute("dataFilterBased", this.DataFilterBasedQuery.ToString());
            rootNode.SetAttribute("Convert", this.m_projected ? "Yes" : "No");
            rootNode.SetAttribute("IsUnion", IsUnion ? "Yes" : "No");

            RebuildXml(rootNode, this);

            // The SQL is generated only after the tree is complete, because GenerateSQL parses
            // Source, which is this new document; the SQL attribute is added afterwards and so
            // plays no part in that parse.
            string sql = GenerateSQL(queryExecuter);
            rootNode.SetAttribute("SQL", sql);
            return sql;
        }

        /// <summary>
        /// Appends Select, Where, Having and GroupBy elements for source under the given element,
        /// plus a SubQueries element when any exist. It recurses into each sub-query's design using
        /// the same m_xmlDocument, so every element belongs to one document.
        /// </summary>
        void RebuildXml(XmlElement rootNode, IQueryXML source)
        {
            XmlElement selectNode = m_xmlDocument.CreateElement("Select");
            rootNode.AppendChild(selectNode);

            // Collects the display columns whose names are sub-query reference strings with a
            // matching entry in this object's m_subQueries; only those columns are written for
            // union rows.
            Dictionary<DataColumn, SubQueryReference> unionDesignColumns = new Dictionary<DataColumn,SubQueryReference>();
            if (source.IsUnion)
            {
                foreach (DataColumn subQueryColumn in source.DisplayFields.Columns)
                {
                    int referenceId;
                    if (SubQueryReference.IsReferenceString(subQueryColumn.ColumnName, out referenceId) && m_subQueries.ContainsKey(referenceId))
                    {
                         unionDesignColumns.Add(subQueryColumn, m_subQueries[referenceId]);
                    }
                }
            }

            foreach (DataRow row in source.DisplayFields.Rows)
            {
                // Deleted and detached rows are skipped because a deleted row's current values
                // cannot be read.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    XmlElement item = m_xmlDocument.CreateElement("Item");

                    if (source.IsUnion)
                    {
                        // Union rows keep only alias, order and one attribute per sub-query
                        // column, named after the column without its '@'. For example, a column
                        // @ref2 becomes attribute ref2, and ParseXml adds the '@' back when
                        // reading.
                        item.SetAttribute("Alias", row["Alias"].ToString());
                        item.SetAttribute("Order", row["Order By"].ToString());

                        foreach (DataColumn subQueryColumn in unionDesignColumns.Keys)
                        {
                            item.SetAttribute(subQueryColumn.ColumnName.Replace("@", ""), row[subQueryColumn].ToString());
                        }
                    }
                    else
                    {
                        // The expression is stored as Value and MapReady as Required; ParseXml and
                        // the static parser map these attribute names back to the same meanings.
                        item.SetAttribute("Value", row["Expression"].ToString());
                        item.SetAttribute("Alias", row["Alias"].ToString());
                        item.SetAttribute("Function", row["Function"].ToString());
                        item.SetAttribute("Order", row["Order By"].ToString());
                        item.SetAttribute("Required", row["MapReady"].ToString());
                    }

                    selectNode.AppendChild(item);
                }
            }

            XmlElement whereNode = m_xmlDocument.CreateElement("Where");
            rootNode.AppendChild(whereNode);
            // Group carries the source condition. Source is written only for Station_Groups, as
            // the group name, and for Sample_Set, as a name or a temporary id.
            whereNode.SetAttribute("Group", source.SourceCondition);
            if (source.SourceCondition == "Station_Groups")
            {
                whereNode.SetAttribute("Source", source.SourceConditionStationGroup != null ? source.SourceConditionStationGroup.Name : "");
            }
            else if(source.SourceCondition == "Sample_Set")
            {
                string sampleSetName = "";
                if (source.SourceConditionSampleSet == null)
                {
                    sampleSetName = "";
                }
                else if (source.SourceConditionSampleSet.IsTemporary)
                {
                    // A temporary sample set is saved by id behind a __TEMP__ prefix, because
                    // ParseXml strips that prefix and reloads the set by id; for example, id 17 is
                    // written as __TEMP__17.
                    sampleSetName = string.Format("__TEMP__{0}", source.SourceConditionSampleSet.Id);
                }
                else
                {
                    sampleSetName = source.SourceConditionSampleSet.Name;
                }
                
                whereNode.SetAttribute("Source", sampleSetName);
            }

            // The condition columns map to Field, Value, Left, Right, Calc (operator) and Link;
            // GetConditionTree reads exactly these attribute names.
            foreach (DataRow row in source.Conditions.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    XmlElement item = m_xmlDocument.CreateElement("Item");
                    item.SetAttribute("Field", row["Expression"].ToString());
                    item.SetAttribute("Value", row["Value"].ToString());
                    item.SetAttribute("Left", row["("].ToString());
                    item.SetAttribute("Right", row[")"].ToString());
                    item.SetAttribute("Calc", row["Operator"].ToString());
                    item.SetAttribute("Link", row["And/Or"].ToString());
                    whereNode.AppendChild(item);
                }
            }

            // Having items store the operator under Condition rather than Calc; GetConditionTree
            // reads Condition when its havingCondition flag is set.
            XmlElement havingNode = m_xmlDocument.CreateElement("Having");
            rootNode.AppendChild(havingNode);
            foreach (DataRow row in source.HavingClauses.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    XmlElement item = m_xmlDocument.CreateElement("Item");
                    item.SetAttribute("Function", row["Function"].ToString());
                    item.SetAttribute("Field", row["Expression"].ToString());
                    item.SetAttribute("Left", row["("].ToString());
                    item.SetAttribute("Right", row[")"].ToString());
                    item.SetAttribute("Condition", row["Operator"].ToString());
                    item.SetAttribute("Link", row["And/Or"].ToString());
                    item.SetAttribute("Value", row["Value"].ToString());
                    havingNode.AppendChild(item);
                }
            }

            XmlElement groupNode = m_xmlDocument.CreateElement("GroupBy");
            rootNode.AppendChild(groupNode);
            // Each field is written by table and field name; ReadGroupByFields looks both up in
            // the template again on load.
            foreach (Field field in source.GroupByFields)
            {
                XmlElement item = m_xmlDocument.CreateElement("Item");
                item.SetAttribute("table", field.Table.Name);
                item.SetAttribute("field", field.Name);
                groupNode.AppendChild(item);
            }

            // The SubQueries element is added only when at least one sub-query exists. Each child
            // carries ReferenceId, Name and the union flag, and then holds that sub-query's own
            // Select, Where and later elements.
            if (source.GetSubQueries().Count > 0)
            {
                XmlElement subQueries = m_xmlDocument.CreateElement("SubQueries");
                rootNode.AppendChild(subQueries);

                foreach (SubQueryReference reference in source.GetSubQueries())
                {
                    XmlElement subQuery = m_xmlDocument.CreateElement("SubQuery");
                    subQuery.SetAttribute("ReferenceId", reference.ReferenceId.ToString());
                    subQuery.SetAttribute("Name", reference.Name);
                    subQuery.SetAttribute("IsUnionSource", reference.IsUnionSource ? "Yes" : "No");
                    RebuildXml(subQuery, reference.Design);
                    subQueries.AppendChild(subQuery);
                }
            }
        }

        /// <summary>
        /// Commits the pending transaction.
        /// </summary>
        public void CommitChanges()
        {
            // Accepting changes first removes deleted rows and makes every remaining row
            // Unchanged, which also becomes the baseline RejectChanges returns to.
            m_displayFields.AcceptChanges();
            m_havingClauses.AcceptChanges();
            m_conditions.AcceptChanges();
            // Select items are rebuilt from scratch. Only expressions that ExpressionIsField
            // accepts produce an item, that is, those splitting on '.' into exactly two parts that
            // name a template table and one of its fields.
            m_selectItems.Clear();

            // Union display rows have no Expression column, so union designs end up with no select
            // items.
            if (!IsUnion)
            {
                foreach (DataRow newRow in m_displayFields.Rows)
                {
                    string tableName;
                    string fieldName;
                    if (QueryXML.ExpressionIsField(newRow["Expression"].ToString(), m_template, out tableName, out fieldName))
                    {
                        m_selectItems.Add(new QuerySelectItem(newRow["Alias"].ToString(), tableName, fieldName));
                    }
                }
            }

            // Sub-query designs are committed as well, so a commit on the parent also clears their
            // change flags.
            foreach (SubQueryReference reference in m_subQueries.Values)
            {
                if (reference.Design != null)
                {
                    reference.Design.CommitChanges();
                }
            }

            m_hasChanges = false;
        }

        /// <summary>
        /// Rolls back the pending transactions.
        /// </summary>
        public void RejectChanges()
        {
            // Restores the three tables to the last committed state and clears the flag, but
            // leaves the select items, group-by fields and sub-query designs as they are.
            m_displayFields.RejectChanges();
            m_havingClauses.RejectChanges();
            m_conditions.RejectChanges();
            m_hasChanges = false;
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the same XML as Source, that is, the last loaded or rebuilt document.
            return m_xmlDocument.InnerXml;
        }

        /// <summary>
        /// Adds a display field to the expression as:
        /// [tableName].[fieldName] with the field name as Alias
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        public void AddDisplayField(string tableName, string fieldName)
        {
            // The alias is the bare field name, so adding the same field name from two tables
            // gives duplicate aliases, which the RowChanged validation then marks on both rows.
            DataRow newRow = DisplayFields.NewRow();
            newRow["Expression"] = string.Format(TableFieldFormat, tableName, fieldName);
            newRow["Alias"] = fieldName;
            DisplayFields.Rows.Add(newRow);
        }

        /// <summary>
        /// Removes a display field based on its name.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        public void RemoveDisplayField(string tableName, string fieldName)
        {
            // The names may come bracketed, as the select items hold them ("[station]").
            string expression = String.Format(TableFieldFormat, StripSquareBrackets(tableName), StripSquareBrackets(fieldName));
            // Comparison is exact and case-sensitive, so only a row stored in the same bracketed
            // form is removed. Only the first match is removed, and Rows.Remove takes it out of
            // the table rather than marking it deleted.
            foreach (DataRow row in m_displayFields.Rows)
            {
                if (row["Expression"].ToString().Equals(expression))
                {
                    DisplayFields.Rows.Remove(row);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the where clauses.
        /// </summary>
        /// <param name="whereConditions">The where conditions.</param>
        public void AddWhereClauses(List<WhereCondition> whereConditions)
        {
            // Brackets and links are first adjusted on the caller's WhereCondition objects, then
            // each condition is added in list order; conditions already present are skipped but
            // still keep the adjusted brackets.
            AdjustLogicalLink(ref whereConditions);
            for (int i = 0; i < whereConditions.Count; i++)
            {
                this.AddWhereClause(whereConditions[i].TableName, whereConditions[i].FieldName, whereConditions[i].Operation, whereConditions[i].Value, 
                    whereConditions[i].LogicLink, whereConditions[i].LeftBracket, whereConditions[i].RightBracket);
            }
        }

        /// <summary>
        /// Adds a where clause to the query.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        /// <param name="logicLink">The logic link.</param>
        /// <param name="leftBracket">The left bracket.</param>
        /// <param name="rightBracket">The right bracket.</param>
        private void AddWhereClause(string tableName, string fieldName, string operation, string value, 
            string logicLink, string leftBracket, string rightBracket)
        {
            //If the condition doesn't already exist, add it.
            if (!ConditionExistAlready(tableName, fieldName, operation, value))
            {
                // Only this row's own brackets are set here; its link stays empty until the next
                // added row writes a link onto it.
                DataRow newRow = Conditions.NewRow();
                if (!String.IsNullOrEmpty(leftBracket))
                {
                    newRow["("] = leftBracket;
                }
                if (!String.IsNullOrEmpty(rightBracket))
                {
                    newRow[")"] = rightBracket;
                }
                // Without a table name the expression is just the bracketed field, for example
                // [depth]; with one it is [table].[depth].
                string expression = "[" + fieldName + "]";
                if (!string.IsNullOrWhiteSpace(tableName))
                {
                    expression = string.Format(TableFieldFormat, tableName, fieldName);
                }
                newRow["Expression"] = expression;
                newRow["Operator"] = operation;
                newRow["Value"] = value;
                Conditions.Rows.Add(newRow);

                // The link is stored on the previous row, because each row's And/Or joins it to
                // the next and the last row carries none. For example, adding A and then B with
                // AND stores AND on A.
                if (Conditions.Rows.Count > 1)
                {
                    Conditions.Rows[Conditions.Rows.Count - 2]["And/Or"] = logicLink;
                }
            }
        }

        /// <summary>
        /// Check if a given condition is already used in the query.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="value">The value.</param>
        /// <returns>True or false</returns>
        private bool ConditionExistAlready(string tableName, string fieldName, string operation, string value)
        {
            // A condition counts as present when expression, operator and value are all exactly
            // equal as strings; the expression is built the same way AddWhereClause builds it.
            bool exist = false;

            foreach (DataRow row in m_conditions.Rows)
            {
                string expression = "[" + fieldName + "]";
                if (!String.IsNullOrEmpty( tableName))
                {
                    expression = string.Format(TableFieldFormat, tableName, fieldName);
                }

                if ((string)row["Expression"] == expression
                    && (string)row["Operator"] == operation
                    && (string)row["Value"] == value)
                {
                    exist = true;
                    break;
                }
            }
            return exist;
        }

        public SubQueryReference AddSubQuery(string name)
        {
            // The new design inherits the project, template, station service and current source
            // condition, and points back through Parent; it starts with no XML.
            IQueryXML newQuery = new QueryXML(ProjectId, m_template, _stationService) { Parent = this, SourceCondition = SourceCondition };
            return AddSubQuery(name, newQuery);
        }

        public SubQueryReference AddSubQuery(string name, IQueryXML template)
        {
            // Ids start at 1 and go one past the current maximum. For example, from {1,2,3} the
            // next id is 4 even after 2 is removed, while removing 3 instead makes the next one 3
            // again.
            int newReferenceId = 1;
            foreach (SubQueryReference existingReference in m_subQueries.Values)
            {
                newReferenceId = Math.Max(newReferenceId, existingReference.ReferenceId + 1);
            }

            SubQueryReference newReference = new SubQueryReference(template);
            newReference.Name = name;
            newReference.ReferenceId = newReferenceId;

            // The computed id is always above every existing key, so Add never meets a duplicate
            // here.
            m_subQueries.Add(newReference.ReferenceId, newReference);

            return newReference;
        }

        /// <summary>
        /// An unknown id does nothing. Otherwise the reference is removed from the dictionary, the
        /// first condition whose Value is its reference string is removed, and any display column
        /// named after it is dropped.
        /// </summary>
        public void RemoveSubQuery(int referenceId)
        {
            SubQueryReference subQuery = null;
            if (m_subQueries.ContainsKey(referenceId))
            {
                subQuery = m_subQueries[referenceId];
                m_subQueries.Remove(referenceId);
            }

            if (subQuery == null)
            {
                return;
            }

            // The loop stops after the first removal, so the row collection is never enumerated
            // again after it has changed.
            foreach (DataRow row in m_conditions.Rows)
            {
                if (row["Value"].ToString().Equals(subQuery.GetReferenceString()))
                {
                    m_conditions.Rows.Remove(row);
                    break;
                }
            }

            if (m_displayFields.ContainsColumn(subQuery.GetReferenceString()))
            {
                m_displayFields.Columns.Remove(subQuery.GetReferenceString());
            }
        }

        /// <summary>
        /// Returns null both for text that is not a reference string and for a valid reference
        /// whose id has no sub-query.
        /// </summary>
        public SubQueryReference GetSubQuery(string referenceName)
        {
            int id = 0;
            if (SubQueryReference.IsReferenceString(referenceName, out id))
            {
                return GetSubQuery(id);
            }

            return null;
        }

        public SubQueryReference GetSubQuery(int referenceId)
        {
            if (m_subQueries.ContainsKey(referenceId))
            {
                return m_subQueries[referenceId];
            }

            return null;
        }

        public List<SubQueryReference> GetSubQueries()
        {
            // Returns a new list of the current values, so callers cannot add or remove
            // sub-queries through it.
            return new List<SubQueryReference>(m_subQueries.Values);
        }
        #region Private Methods

        /// <summary>
        /// Creates and adjusts the logical links for the data entered in the grid.
        /// </summary>
        /// <param name="whereConditions">The where conditions.</param>
        private void AdjustLogicalLink(ref List<WhereCondition> whereConditions)
        {
            // Wraps each run of consecutive conditions on the same field in brackets and forces
            // AND between runs. For fields a, a, b: the first a gets '(', the second a gets ')',
            // b's link becomes AND, and b gets both '(' and, as the last item, ')', giving (a … a)
            // AND (b).
            List<string> fieldNameList = new List<string>();
            int numberOfConditions = whereConditions.Count - 1;
            for (int i = 0; i < whereConditions.Count; i++)
            {
                string fieldName = whereConditions[i].FieldName;
                if (!fieldNameList.Contains(fieldName))
                {
                    whereConditions[i].LeftBracket += "(";
                    fieldNameList.Add(fieldName);
                }
                
                if (i < numberOfConditions)
                {
                    string nextFieldName = whereConditions[i + 1].FieldName;
                    if (!fieldName.Equals(nextFieldName))
                    {
                        whereConditions[i].RightBracket += ")";
                        whereConditions[i + 1].LogicLink = "AND";
                    }
                }
                else
                {
                    whereConditions[i].RightBracket += ")";
                }
            }
        }

        /// <summary>
        /// Clearing the columns also drops any sub-query reference columns; ParseXml re-adds them
        /// for union designs right afterwards. New rows default MapReady to false and AddedCount to
        /// 1.
        /// </summary>
        private void ResetDisplayFieldsGrid()
        {
            m_displayFields.Columns.Clear();
            // The union layout has no Function or Expression columns, while the plain layout has
            // both.
            if (IsUnion)
            {
                m_displayFields.Columns.Add("Alias");
                m_displayFields.Columns.Add("Order By");

                m_displayFields.Columns.Add("MapReady", typeof(bool));
                m_displayFields.Columns["MapReady"].DefaultValue = false;
                m_displayFields.Columns.Add("AddedCount", typeof(int));
                m_displayFields.Columns["AddedCount"].DefaultValue = 1;
            }
            else
            {
                m_displayFields.Columns.Add("Function");
                m_displayFields.Columns.Add("Expression");
                m_displayFields.Columns.Add("Alias");
                m_displayFields.Columns.Add("Order By");

                m_displayFields.Columns.Add("MapReady", typeof(bool));
                m_displayFields.Columns["MapReady"].DefaultValue = false;
                m_displayFields.Columns.Add("AddedCount", typeof(int));
                m_displayFields.Columns["AddedCount"].DefaultValue = 1;
            }
        }

        /// <summary>
        /// Parses the XML and creates necessary internal objects.
        /// </summary>
        private void ParseXml()
        {
            // Everything is cleared first so that a reload replaces the previous design completely
            // rather than merging into it.
            m_displayFields.Rows.Clear();
            m_conditions.Rows.Clear();
            m_havingClauses.Rows.Clear();
            m_selectItems.Clear();
            m_subQueries.Clear();

            //Get the root node
            XmlNode rootNode = m_xmlDocument.DocumentElement;

            if (rootNode == null)
            {
                return;
            }

            //See if it's marked as a dataFilterQuery.
            if ((rootNode.Attributes["dataFilterBased"] != null) && (rootNode.Attributes["dataFilterBased"].Value == "True"))
            {
                // Only the exact text True enables the flag, matching what bool.ToString writes in
                // RebuildXML.
                this.DataFilterBasedQuery = true;
            }
            else
            {
                this.DataFilterBasedQuery = false;
            }

            //Check if projected coordinates are turned on
            if (rootNode.Attributes["Convert"] != null && rootNode.Attributes["Convert"].Value == "Yes")
            {
                this.m_projected = true;
            }
            else
            {
                this.m_projected = false;
            }

            // Sub-queries are loaded before the select list because a union design needs them to
            // add one column per union source and then reorder their rows.
            XmlNode subQueryNode = rootNode.SelectSingleNode("SubQueries");
            XmlNodeList nodes = null;
            if (subQueryNode != null)
            {
                nodes = subQueryNode.SelectNodes("SubQuery");
            }

            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // Name and ReferenceId are required on every SubQuery element; Convert.ToInt32
                    // throws when the id is not an integer.
                    string name = node.Attributes["Name"].Value;
                    int referenceId = Convert.ToInt32(node.Attributes["ReferenceId"].Value);
                    // Each sub-query is parsed as its own QueryXML from its SubQuery element. That
                    // element has the same child elements as a root, so nesting recurses to any
                    // depth; it lacks the root flags, so those default to off.
                    SubQueryReference referenceObject = new SubQueryReference(new QueryXML(this.ProjectId, m_template, _stationService, node.OuterXml));
                    referenceObject.ReferenceId = referenceId;
                    referenceObject.Name = name;

                    if (node.Attributes["IsUnionSource"] != null && node.Attributes["IsUnionSource"].Value.Equals("Yes"))
                    {
                        referenceObject.IsUnionSource = true;
                    }

                    // A duplicate ReferenceId in the XML makes Dictionary.Add throw.
                    m_subQueries.Add(referenceId, referenceObject);
                }
            }

            //Get the select fields
            XmlNode selectNode = rootNode.SelectSingleNode("Select");
            nodes = null;

            // ResetDisplayFieldsGrid is needed because the constructor may have built the plain
            // layout. The union layout then gets one extra column per union source, named by its
            // reference string and captioned with the sub-query's name.
            if (rootNode.Attributes["IsUnion"] != null && rootNode.Attributes["IsUnion"].Value == "Yes")
            {
                IsUnion = true;
                ResetDisplayFieldsGrid();
                foreach (SubQueryReference reference in m_subQueries.Values)
                {
                    if (reference.IsUnionSource)
                    {
                        m_displayFields.Columns.Add(reference.GetReferenceString()).Caption = reference.Name;
                    }
                }

                if (selectNode != null)
                {
                    nodes = selectNode.SelectNodes("Item");
                }

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        DataRow newRow = m_displayFields.NewRow();
                        newRow["Alias"] = node.Attributes["Alias"] != null ? node.Attributes["Alias"].Value : "";
                        newRow["Order By"] = node.Attributes["Order"] != null ? node.Attributes["Order"].Value : "";
                        // Required must parse as a boolean such as True or False, otherwise
                        // bool.Parse throws.
                        newRow["MapReady"] = node.Attributes["Required"] != null ? bool.Parse(node.Attributes["Required"].Value) : false;

                        // Each attribute is tried as a sub-query column by prefixing '@'; only
                        // names that are reference strings and existing columns are copied, so
                        // Alias, Order and Required are not copied here.
                        foreach (XmlAttribute attribute in node.Attributes)
                        {
                            string columnName = "@" + attribute.Name;
                            int referenceId = 0;
                            if (SubQueryReference.IsReferenceString(columnName, out referenceId) && m_displayFields.ContainsColumn(columnName))
                            {
                                newRow[columnName] = attribute.Value;
                            }
                        }

                        m_displayFields.Rows.Add(newRow);
                    }

                    // Reorders each union source's own display rows to follow the parent rows: for
                    // every parent row it takes the first sub-row whose Alias equals the parent's
                    // cell in that source's column. The rows are rewritten only if the count of
                    // matches equals the sub-design's row count.
                    foreach (SubQueryReference reference in m_subQueries.Values)
                    {
                        if (!reference.IsUnionSource)
                        {
                            continue;
                        }

                        List<object[]> orderedSelects = new List<object[]>();
                        string columnName = reference.GetReferenceString();
                        foreach (DataRow designParentRow in m_displayFields.Rows)
                        {
                            foreach (DataRow designSubRow in reference.Design.DisplayFields.Rows)
                            {
                                if (designParentRow[columnName].Equals(designSubRow["Alias"]))
                                {
                                    orderedSelects.Add(designSubRow.ItemArray);
                                    break;
                                }
                            }
                        }

                        if (orderedSelects.Count == reference.Design.DisplayFields.Rows.Count)
                        {
                            // The rows are replaced by re-adding the matched value arrays in
                            // parent order; the final CommitChanges also commits each sub-query
                            // design, so these rewritten rows become its baseline.
                            reference.Design.DisplayFields.Rows.Clear();
                            foreach (object[] values in orderedSelects)
                            {
                                reference.Design.DisplayFields.Rows.Add(values);
                            }
                        }
                    }
                }
            }
            else
            {
                IsUnion = false;
                if (selectNode != null)
                {
                    nodes = selectNode.SelectNodes("Item");
                }

                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        // ParseSelectItem returns an item for every node, with empty table and
                        // field when Value is not a single field; CommitChanges at the end
                        // rebuilds this list anyway.
                        QuerySelectItem selectItem = ParseSelectItem(node, m_template);
                        if (selectItem != null)
                        {
                            m_selectItems.Add(selectItem);
                        }

                        // The array follows the plain column order Function, Expression, Alias,
                        // Order By, MapReady, taking the expression from the Value attribute;
                        // AddedCount keeps its default of 1.
                        m_displayFields.Rows.Add(new object[] {
                            node.Attributes["Function"] != null ? node.Attributes["Function"].Value : "",
                            node.Attributes["Value"] != null ? node.Attributes["Value"].Value : "",
                            node.Attributes["Alias"] != null ? node.Attributes["Alias"].Value : "",
                            node.Attributes["Order"] != null ? node.Attributes["Order"].Value  : "",
                            node.Attributes["Required"] != null? bool.Parse(node.Attributes["Required"].Value) : false });
                    }
                }
            }


            XmlNode whereNode = rootNode.SelectSingleNode("Where");
            nodes = null;
            if (whereNode != null)
            {
                nodes = whereNode.SelectNodes("Item");
                // A Where element without Group leaves an empty source condition, which takes the
                // default branches when joins and filters are built.
                this.m_sourceCondition = whereNode.Attributes["Group"] != null ? whereNode.Attributes["Group"].Value : "";
                // The private fields are written directly, bypassing the property setters' checks.
                // An empty Source clears only the station group; Station_Groups reads a group, and
                // every other condition reads the Source as a sample set.
                if (whereNode.Attributes["Source"] == null
                    || string.IsNullOrWhiteSpace(whereNode.Attributes["Source"].Value))
                {
                    m_stationGroupSource = null;
                }
                else if (m_sourceCondition == "Station_Groups")
                {
                    m_stationGroupSource = _stationService.GetStationGroupByName(whereNode.Attributes["Source"].Value, false);
                }
                else
                {
                    string sampleSetSource = whereNode.Attributes["Source"].Value;
                    // A __TEMP__ prefix marks a temporary set saved by id. For example, __TEMP__17
                    // is loaded by id 17, so the text after the prefix must be an integer.
                    if (sampleSetSource.StartsWith("__TEMP__"))
                    {
                        sampleSetSource = sampleSetSource.Replace("__TEMP__", "");
                        m_sampleSetSource = _stationService.GetSampleSetById(Convert.ToInt32(sampleSetSource));
                    }
                    else
                    {
                        m_sampleSetSource = _stationService.GetSampleSetByName(sampleSetSource);
                    }
                }
            }

            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // Attributes map to the condition columns in table order: Left, Field, Calc,
                    // Value, Right, Link; a missing attribute becomes an empty cell.
                    m_conditions.Rows.Add(new object[] {
                        node.Attributes["Left"] !=null ? node.Attributes["Left"].Value : "",
                        node.Attributes["Field"] != null ? node.Attributes["Field"].Value : "",
                        node.Attributes["Calc"] != null ? node.Attributes["Calc"].Value : "",
                        node.Attributes["Value"] != null ? node.Attributes["Value"].Value : "",
                        node.Attributes["Right"] != null ? node.Attributes["Right"].Value : "",
                        node.Attributes["Link"] != null ? node.Attributes["Link"].Value : "" });
                }
            }

            //Get the having clauses
            XmlNode havingNode = rootNode.SelectSingleNode("Having");
            nodes = null;
            if (havingNode != null)
            {
                nodes = havingNode.SelectNodes("Item");
            }

            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // Having attributes follow the having column order, with the operator read
                    // from Condition; a missing attribute becomes an empty cell.
                    m_havingClauses.Rows.Add(new object[] {
                        node.Attributes["Left"] != null ? node.Attributes["Left"].Value : "",
                        node.Attributes["Function"] != null ? node.Attributes["Function"].Value : "",
                        node.Attributes["Field"] != null ? node.Attributes["Field"].Value : "", 
                        node.Attributes["Condition"] != null ? node.Attributes["Condition"].Value : "",
                        node.Attributes["Value"] != null ? node.Attributes["Value"].Value : "",
                        node.Attributes["Right"] != null ? node.Attributes["Right"].Value : "",
                        node.Attributes["Link"] != null ? node.Attributes["Link"].Value : "" });
                }
            }

            //Get the group by fields
            GroupByFields.Clear();
            // The list was just cleared, so the group-by fields are replaced rather than appended
            // to.
            ReadGroupByFields(rootNode, m_template, GroupByFields);

            // Committing makes the loaded rows the baseline for RejectChanges, rebuilds the select
            // items from them and clears the change flag that the row events set during loading.
            this.CommitChanges();
        }

        /// <summary>
        /// Wraps the statement as inner table.
        /// </summary>
        /// <param name="statement">The statement.</param>
        private void WrapStatementAsInnerTable(StringBuilder statement)
        {
            // Both inserts go to position 0, so the outer SELECT ends up before the FROM. The
            // result reads SELECT … FROM [station] INNER JOIN (statement) AS [Inner_Station_Table]
            // ON [station].[ID] = [Inner_Station_Table].[ID], so the inner statement must select
            // an ID column.
            statement.Insert(0, string.Format(" FROM [{0}] INNER JOIN (", "station"));
            statement.Insert(0, BuildOuterSelectClause());
            statement.Append(string.Format(") AS [{0}] ON [{1}].[{2}] = [{0}].[{2}]", InnerTableName, "station", "ID"));
        }

        /// <summary>
        /// True when the station table is among the tables to join, which always holds once a
        /// station group source is set, because GetTablesToJoin adds station in that case.
        /// </summary>
        private bool QueryContainsStationTableFields()
        {
            List<Table> tables = GetTablesToJoin();
            Table stationTable = m_template.GetTableByName("station");
            return tables.Contains(stationTable);
        }

        /// <summary>
        /// Applies the source condition bound join.
        /// </summary>
        /// <param name="fromClause">From clause.</param>
		private void ApplySourceConditionJoin(ref StringBuilder fromClause)
		{
			// The join keyword depends on the current product's short name: INNER JOIN for one
			// specific name, plain JOIN otherwise.
			string joinString = Product.CurrentProduct.ShortName.Equals("AQC")
				? " INNER JOIN" : " JOIN";

			switch (m_sourceCondition)
			{
				case "Project":
					// For the Project source this appends JOIN [pstation] ON [station].[ID] =
					// [pstation].[SID]; the project filter on pstation.ID is added later by
					// BuildWhereClause.
					fromClause.Append(joinString + string.Format(" [{0}] ON [{1}].[{2}] = [{0}].[{3}]"
						, "pstation", "station", "ID"
						, "SID", "ID", m_projectId));
					break;
				case "Station_Groups":
					// Only a static station group joins sstation, while dynamic groups are
					// filtered by their SQL in BuildWhereClause instead; every other source
					// condition adds no join here.
					if (m_stationGroupSource != null && m_stationGroupSource.Type == StationGroupType.Static)
					{
						fromClause.Append(joinString + string.Format(" [{0}] ON [{1}].[{2}] = [{0}].[{3}]"
							, "sstation", "station", "ID"
							, "SID", "ID", m_stationGroupSource.Id));
					}
					break;
				default:
					break;
			}
        }

        /// <summary>
        /// Applies the user tables selection join.
        /// </summary>
        /// <param name="fromClause">From clause.</param>
        private void ApplyUserTablesSelectionJoin(ref StringBuilder fromClause)
        {
            // Tables arrive in the order OrderTablesByReference gives; any table for which
            // IsStationTable is true is skipped, since BuildFromClause already started the clause
            // with station.
            List<Table> tablesToJoin = GetTablesToJoin();

            foreach (Table table in tablesToJoin)
            {
                if (table.IsStationTable())
                {
                    continue;
                }

                // Once the clause holds a join (it contains a space and is neither empty nor just
                // [station]), it is wrapped in parentheses before the next join, nesting joins
                // such as ((a LEFT JOIN b ON …) LEFT JOIN c ON …).
                if (fromClause.ToString() != "[station]" && fromClause.ToString() != "" && fromClause.ToString().Contains(" "))
                {
                    fromClause.Insert(0, "(").Append(")");
                }

                bool first = true;
                string joinCondition = String.Empty;
                // Builds the ON text from this table's foreign keys into other tables in the list,
                // joining the field pairs of all such keys with AND. One pair gives [ref].[f]) =
                // ([this].[g]); appended after ' ON (', this reads ON ([ref].[f]) = ([this].[g]).
                foreach (ForeignKey relation in table.ForeignKeys)
                {
                    if (!tablesToJoin.Contains(relation.ReferencedTable))
                    {
                        continue;
                    }
                    for (int i = 0; i < relation.ReferencedFields.Count; i++)
                    {
                        if (!first)
                        {
                            joinCondition += " AND (";
                        }

                        first = false;

                        joinCondition += "[" + relation.ReferencedTable.Name + "].[" + relation.ReferencedFields[i].Name + "]";
                        joinCondition += ") = ([" + relation.ReferencingTable.Name + "].[" + relation.ReferencingFields[i].Name + "])";
                    }
                }
                // When something is already in the clause, a table with no key condition is CROSS
                // JOINed, data-filter queries use RIGHT JOIN and all others use LEFT JOIN.
                if (fromClause.ToString() != "")
                {
                    if (string.IsNullOrWhiteSpace(joinCondition))
                    {
                        fromClause.Append(" CROSS JOIN [").Append(table.Name).Append("]");
                    }
                    else if (DataFilterBasedQuery)
                    {
                        fromClause.Append(" RIGHT JOIN [").Append(table.Name).Append("] ON (");
                    }
                    else
                    {
                        fromClause.Append(" LEFT JOIN [").Append(table.Name).Append("] ON (");
                    }
                }
                else
                {
                    // With an empty clause (no station fields) the first table simply starts it
                    // without a join, and continue skips appending any join condition.
                    if (String.IsNullOrEmpty(fromClause.ToString()))
                    {
                        fromClause.Append("[");
                    }
                    else
                    {
                        fromClause.Append(" [");
                    }
                    fromClause.Append(table.Name).Append("]");
                    continue;
                }
                fromClause.Append(joinCondition);
            }
        }

        /// <summary>
        /// Builds the select clause.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildSelectClause(bool excludeGeographyFields = false)
        {
            // A distinct field short-circuits to a single-column SELECT DISTINCT and ignores the
            // display rows entirely.
            StringBuilder selectClause = new StringBuilder();

            if (DistinctField != null)
            {
                selectClause.Append("SELECT DISTINCT [" + DistinctField.Table.Name + "].[" + DistinctField.Name + "]");
                return selectClause;
            }

            selectClause.Append("SELECT");
            string expression = "";
            // firstRow records the index of the first row that is not deleted or detached; every
            // other emitted item is preceded by a comma.
            int firstRow = -1;
            int rowNumber = -1;

            foreach (DataRow item in m_displayFields.Rows)
            {
                rowNumber++;
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                {
                    if (firstRow == -1)
                    {
                        firstRow = rowNumber;
                    }

                    expression = item["Expression"].ToString();

                    // When excludeGeographyFields is set, a row is dropped if any table.field
                    // token in its expression resolves to a Geography or GEOGRAPHY_POINT field;
                    // every resolved field's table is also recorded in m_referencedTables.
                    if (excludeGeographyFields)
                    {
                        bool exclude = false;
                        foreach (string expressionSelection in SplitExpression(item["Expression"].ToString()))
                        {
                            if (expressionSelection.IndexOf(".") >= 0)
                            {
                                Field selectedField = m_template.GetFieldFromSafeName(expressionSelection);
                                if (selectedField != null)
                                {
                                    if (!m_referencedTables.Contains(selectedField.Table))
                                    {
                                        m_referencedTables.Add(selectedField.Table);
                                    }

                                    if (selectedField.DataType == DataType.Geography || selectedField.DataType == DataType.GEOGRAPHY_POINT)
                                    {
                                        exclude = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (exclude)
                        {
                            continue;
                        }
                    }


                    if (item != m_displayFields.Rows[firstRow])
                    {
                        selectClause.Append(",");
                    }

                    selectClause.Append(" ");
                    if (item["Function"].ToString() != "")
                    {
                        selectClause.Append(item["Function"]);
                    }
                    // Each expression is wrapped in parentheses with the function name directly
                    // before it. For example, function MAX on [sample].[value] with alias Top
                    // gives ' MAX([sample].[value]) AS [Top]'.
                    selectClause.Append("(").Append(expression).Append(")");
                    if (item["Alias"].ToString() != "")
                    {
                        selectClause.Append(" AS [").Append(item["Alias"]).Append("]");
                    }
                }
            }
            return selectClause;
        }

        /// <summary>
        /// Builds the select clause for outer statement in union statements which is used to select from
        /// the inner statements being the subreferences.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildOuterSelectClause()
        {
            // Selects each display alias from the inner table, except station.geo_point, which is
            // taken from the outer station table. For example ' [Inner_Station_Table].[depth]'
            // versus ' ([station].[geo_point]) AS [loc]'.
            StringBuilder selectClause = new StringBuilder();

            selectClause.Append("SELECT");
            foreach (DataRow item in m_displayFields.Rows)
            {
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                {
                    if (item != m_displayFields.Rows[0])
                    {
                        selectClause.Append(",");
                    }

                    // The comparison with [station].[geo_point] ignores case.
                    if (string.Compare(item["Expression"].ToString(), string.Format(TableFieldFormat, "station", "geo_point"), true) == 0)
                    {
                        selectClause.Append(" (").Append(item["Expression"]).Append(")");
                        if (item["Alias"].ToString() != "")
                        {
                            selectClause.Append(" AS [").Append(item["Alias"]).Append("]");
                        }
                    }
                    else
                    {
                        selectClause.Append(string.Format(@" [{0}].[", InnerTableName)).Append(item["Alias"]).Append("]");
                    }
                }
            }

            return selectClause;
        }

        /// <summary>
        /// Builds the having clause.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildHavingClause()
        {
            // HAVING is written in front of the first row, and each row's parts are concatenated
            // without spaces between expression, operator, value and link. For example, SUM on
            // [s].[v] with > and 5 gives ' (SUM([s].[v])>5)'.
            StringBuilder havingClause = new StringBuilder();
            foreach (DataRow item in m_havingClauses.Rows)
            {
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                {
                    if (item == m_havingClauses.Rows[0])
                    {
                        havingClause.Append(" HAVING");
                    }

                    havingClause.Append(" ").Append(item["("]);
                    if (item["Function"].ToString() != "")
                    {
                        havingClause.Append(item["Function"]);
                    }
                    havingClause.Append("(").Append(item["Expression"]).Append(")");
                    havingClause.Append(item["Operator"]).Append(item["Value"]);
                    havingClause.Append(item[")"]).Append(item["And/Or"]);
                }
            }
            return havingClause;
        }

        /// <summary>
        /// Builds the FROM clause of the SQL based on given conditions.
        /// </summary>
        private StringBuilder BuildFromClause()
        {
            // Station comes first, with its source join, whenever any station field is used, and
            // the other tables are joined onto it. ' FROM ' is prefixed last because the join step
            // compares the clause text with '[station]' and the empty string.
            StringBuilder fromClause = new StringBuilder();

            if (QueryContainsStationTableFields())
            {
                fromClause.Append("[").Append("station").Append("]");
                ApplySourceConditionJoin(ref fromClause);
            }

            ApplyUserTablesSelectionJoin(ref fromClause);
            fromClause.Insert(0, " FROM ");
            return fromClause;
        }

        /// <summary>
        /// Builds the where clause.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildWhereClause()
        {
            // Source filters apply only when station fields are in the query. User conditions that
            // follow a source filter are appended inside ' AND (' … ')', with the closing
            // parenthesis added at the end.
            StringBuilder whereClause = new StringBuilder();

            bool userConditionApplied = false;
            if (QueryContainsStationTableFields())
            {
                switch (m_sourceCondition)
                {
                    case "Project":
                        whereClause.Append(string.Format(@" WHERE [{0}].[{1}] = {2}", 
                            "pstation", "ID", m_projectId));

                        if (m_conditions.Rows.Count > 0)
                        {
                            whereClause.Append(" AND (");
                            userConditionApplied = true;
                        }

                        break;
                    case "Station_Groups":
                        if (m_stationGroupSource.Type == StationGroupType.Dynamic)
                        {
                            whereClause.Append(string.Format(@" WHERE [{0}].[{1}] IN ({2})", 
                                "station", "ID", m_stationGroupSource.SQL));
                        }
                        else
                        {
                            if (m_stationGroupSource.Id != -1)
                            {
                                whereClause.Append(string.Format(" WHERE [{0}].[{1}] = {2}", 
                                    "sstation", "ID", m_stationGroupSource.Id));
                            }
                        }

                        if (m_conditions.Rows.Count > 0)
                        {
                            whereClause.Append(" AND (");
                            userConditionApplied = true;
                        }

                        break;
                    case "Sample_Set":
                        // The sample set's station query is turned into SQL by the shared
                        // DataAccess instance and embedded as an IN sub-select on station.ID.
                        whereClause.Append(string.Format(@" WHERE [{0}].[{1}] IN ({2})",
                            "station", "ID", DataAccess.Instance.ParseQuery(m_sampleSetSource.ToStationQuery())));

                        if (m_conditions.Rows.Count > 0)
                        {
                            whereClause.Append(" AND (");
                            userConditionApplied = true;
                        }
                        break;
                    default:
                        if (m_conditions.Rows.Count > 0)
                        {
                            whereClause.Append(" WHERE");
                        }
                        break;
                }
            }

            // When no source WHERE was written, because there are no station fields or the source
            // produced nothing, a plain WHERE starts the user conditions.
            if (String.IsNullOrWhiteSpace(whereClause.ToString()) && m_conditions.Rows.Count > 0)
            {
                whereClause.Append(" WHERE");
            }

            foreach (DataRow item in m_conditions.Rows)
            {
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                {
                    whereClause.Append(" ").Append(item["("]);
                    whereClause.Append(item["Expression"]).Append(" ").Append(item["Operator"]).Append(" ");

                    string value = item["Value"].ToString();

                    // A value with a dot after its first character counts as a column reference
                    // only if the template resolves it to a field; otherwise it is judged as a
                    // literal below.
                    bool tableReference = false;
                    if (value.IndexOf('.') > 0)
                    {
                        //Having this type of string should not throw exceptions anymore if literal is added as a containing table
                        //or it may be the case sometimes that the False.X is thrown because actual value is False.5 or something and therefore check the length of the table or field
                        tableReference = (m_template.GetFieldFromSafeName(value) != null); //This table / field combination exists
                    }

                    string fieldName = item["Expression"].ToString();
                    Field fieldBeingReferenced = m_template.GetFieldFromSafeName(fieldName);

                    // Tables of fields used on the left of a condition are recorded in
                    // m_referencedTables, each once.
                    if (fieldBeingReferenced != null && m_referencedTables.Contains(fieldBeingReferenced.Table) == false)
                    {
                        m_referencedTables.Add(fieldBeingReferenced.Table);
                    }

                    // A value that is already quoted, with a single quote as its first and last
                    // character, counts as text and is emitted as typed.
                    bool textContent = value[0] == '\'' && value[value.Length - 1] == '\'';

                    double dValue = 0;
                    // A value that parses as a double is written back with the invariant culture,
                    // so '007' is emitted as 7.
                    bool numericContent = double.TryParse(value, out dValue);

                    //Hanlde the date or time content seperatly
                    bool dateTimeContent = false;
                    DateTime dtValue = DateTime.MinValue;
                    // Date parsing is attempted only when the condition's field has a date and/or
                    // time type; a parsed value is later re-quoted in invariant format.
                    if (fieldBeingReferenced != null && fieldBeingReferenced.DataType.IsDateAndOrTime())
                    {
                        dateTimeContent = DateTime.TryParse(value, out dtValue);
                    }

                    //So there's a possibility that it's referring to something in the project, but it doesn't really
                    //have to be, because it could just be of the type table.value (Awesomeness = 2 for example
                    if (tableReference || textContent || numericContent || (fieldBeingReferenced != null && fieldBeingReferenced.IsNumeric()) || value.Equals("NULL", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Column references, quoted text, numbers, values compared with numeric
                        // fields and NULL are emitted unquoted. After those, a parsed date is
                        // quoted in invariant form, and anything else is wrapped in single quotes
                        // as typed.
                        if (numericContent)
                        {
                            whereClause.Append(dValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            whereClause.Append(item["Value"]);
                        }
                    }
                    else if (dateTimeContent)
                    {
                        whereClause.Append("'").Append(dtValue.ToString(CultureInfo.InvariantCulture)).Append("'");
                    }
                    else
                    {
                        whereClause.Append("'").Append(item["Value"]).Append("'");
                    }
                    whereClause.Append(item[")"]);
                    // The link is appended after every row except the last row in the table.
                    if (item != m_conditions.Rows[m_conditions.Rows.Count - 1])
                    {
                        whereClause.Append(" ").Append(item["And/Or"]);
                    }
                }
            }

            // Closes the parenthesis opened after the source filter, so the user conditions are
            // grouped as one term ANDed with it.
            if (userConditionApplied)
            {
                whereClause.Append(")");
            }
            return whereClause;
        }

        /// <summary>
        /// Builds the group by clause.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildGroupByClause()
        {
            // Lists each grouping expression once, for example ' GROUP BY [station].[ID],
            // [sample].[depth]'; the clause is empty when no aggregate or having clause is
            // present.
            StringBuilder groupByClause = new StringBuilder();

            foreach (string field in GetFieldsToGroup())
            {
                if (groupByClause.ToString() == "")
                {
                    groupByClause.Append(" GROUP BY ").Append(field);
                }
                else
                {
                    groupByClause.Append(", ").Append(field);
                }
            }
            return groupByClause;
        }        

        /// <summary>
        /// Builds the order by clause.
        /// </summary>
        /// <returns></returns>
        private StringBuilder BuildOrderByClause()
        {
            // Orders by the alias when one exists, otherwise by the raw expression placed inside
            // the brackets, followed by the Order By cell. For example, alias depth with DESC
            // gives ' ORDER BY [depth] DESC'.
            StringBuilder orderByClause = new StringBuilder();

            foreach (DataRow item in m_displayFields.Rows)
            {
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached && item["Order By"].ToString() != "")
                {
                    if (orderByClause.ToString() != "")
                    {
                        orderByClause.Append(",");
                    }
                    else
                    {
                        orderByClause.Append(" ORDER BY");
                    }

                    orderByClause.Append(" [");
                    if (item["Alias"].ToString() != "")
                    {
                        orderByClause.Append(item["Alias"]);
                    }
                    else
                    {
                        orderByClause.Append(item["Expression"]);
                    }
                    orderByClause.Append("] ").Append(item["Order By"]);
                }
            }
            return orderByClause;
        }

        /// <summary>
        /// Determines whether [is group by required].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is group by required]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsGroupByRequired()
        {
            // Any row in the having table forces grouping, since Rows.Count includes rows marked
            // deleted; otherwise a live display row with a function does.
            if (m_havingClauses.Rows.Count > 0)
            {
                return true;
            }
            foreach (DataRow item in m_displayFields.Rows)
            {
                if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached 
                    && item["Function"].ToString() != "")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the fields to group on.
        /// </summary>
        /// <returns></returns>
        private HashSet<string> GetFieldsToGroup()
        {
            // Collects whole expressions, not single fields, from having and display rows that
            // have no function and contain a table.field token that is not a geography field;
            // unresolved tokens count too. For example, COUNT of [s].[id] plus plain
            // [station].[name] yields just [station].[name].
            HashSet<string> fields = new HashSet<string>();
            if (!IsGroupByRequired())
            {
                return fields;
            }

            List<DataTable> tables = new List<DataTable>();
            tables.Add(m_havingClauses);
            tables.Add(m_displayFields);

            string expression = string.Empty;
            foreach (DataTable dataTable in tables)
            {
                foreach (DataRow item in dataTable.Rows)
                {
                    if (item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached)
                    {
                        expression = item["Expression"].ToString();
                        foreach (string candidate in QueryXML.SplitExpression(expression))
                        {
                            if (candidate.IndexOf(".") >= 0)
                            {
                                Field selectedField = m_template.GetFieldFromSafeName(candidate);

                                if (selectedField == null || (selectedField.DataType != DataType.Geography && selectedField.DataType != DataType.GEOGRAPHY_POINT))
                                {
                                    if (string.IsNullOrEmpty(item["Function"].ToString()) && !fields.Contains(expression))
                                    {
                                        fields.Add(expression);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// Gets the tables to join.
        /// </summary>
        /// <returns></returns>
        private List<Table> GetTablesToJoin()
        {
            // Gathers tables from having rows, conditions and either the distinct field or the
            // display rows. It adds station when a station group source is set, then orders the
            // list through OrderTablesByReference.
            List<Table> tables = new List<Table>();
            this.AddTablesIn(tables, m_havingClauses);
            this.AddTablesIn(tables, m_conditions);

            if (DistinctField != null)
            {
                if (!tables.Contains(DistinctField.Table))
                {
                    tables.Add(DistinctField.Table);
                }
            }
            else
            {
                this.AddTablesIn(tables, m_displayFields);
            }

            Table stationTable = m_template.GetTableByName("station");
            if (m_stationGroupSource != null && !tables.Contains(stationTable))
            {
                tables.Add(stationTable);
            }

            return this.OrderTablesByReference(tables);
        }

        /// <summary>
        /// Visits tables in list order; each visit may first pull in referenced tables through
        /// AddTableToList, and Contains keeps every table to a single entry.
        /// </summary>
        public List<Table> OrderTablesByReference(List<Table> tables)
        {
            List<Table> orderedList = new List<Table>();
            foreach (Table table in tables)
            {
                AddTableToList(table, tables, ref orderedList);
            }
            return orderedList;
        }

        /// <summary>
        /// Before adding a table, each non-self foreign-key target that TableRequiredForJoining
        /// accepts is added first, recursively, so such targets precede the table that references
        /// them.
        /// </summary>
        private void AddTableToList(Table table, List<Table> originalList, ref List<Table> tableList)
        {
            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                if (foreignKey.ReferencedTable != table 
                    && this.TableRequiredForJoining(foreignKey.ReferencedTable, originalList))
                {
                    this.AddTableToList(foreignKey.ReferencedTable, originalList, ref tableList);
                }
            }

            if (!tableList.Contains(table))
            {
                tableList.Add(table);
            }
        }

        /// <summary>
        /// Walks the table's foreign keys in order, skipping self references. A key into the list
        /// returns true; a key whose target is not itself required returns false at once; a table
        /// with no such keys returns false.
        /// </summary>
        private bool TableRequiredForJoining(Table table, List<Table> referencedTables)
        {
            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                if (foreignKey.ReferencedTable != table)
                {
                    if (referencedTables.Contains(foreignKey.ReferencedTable))
                    {
                        return true;
                    }

                    if (!this.TableRequiredForJoining(foreignKey.ReferencedTable, referencedTables))
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the tables in.
        /// </summary>
        /// <param name="listToAddTo">The list to add to.</param>
        /// <param name="dataTable">The data table.</param>
        private void AddTablesIn(List<Table> listToAddTo, DataTable dataTable)
        {
            // Brackets are removed before splitting, so '[station].[ID] + [sample].[x]' yields
            // station.ID and sample.x. The text before the first dot names the table, which is
            // added once if the template knows it.
            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    foreach (string token in QueryXML.SplitExpression(row["Expression"].ToString().Replace("[", "").Replace("]", "")))
                    {
                        if (token.IndexOf(".") >= 0)
                        {
                            string tableName = token.Substring(0, token.IndexOf("."));
                            Table table = m_template.GetTableByName(tableName);
                            if (table != null && !listToAddTo.Contains(table))
                            {
                                listToAddTo.Add(table);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the display fields.
        /// </summary>
        /// <returns></returns>
        private List<Field> GetDisplayFields()
        {
            // Resolves each table.field token of the live display rows to a template field,
            // splitting at the first dot; a field used in two rows appears twice.
            List<Field> fields = new List<Field>();
            foreach (DataRow row in m_displayFields.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    foreach (string token in QueryXML.SplitExpression(row["Expression"].ToString().Replace("[", "").Replace("]", "")))
                    {
                        if (token.IndexOf(".") >= 0)
                        {
                            string tableName = token.Substring(0, token.IndexOf("."));
                            string fieldName = token.Substring(token.IndexOf(".") + 1);
                            Table table = m_template.GetTableByName(tableName);
                            if (table != null)
                            {
                                Field field = table.GetFieldByName(fieldName);
                                if (field != null)
                                {
                                    fields.Add(field);
                                }
                            }
                        }
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Splits the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        private static string[] SplitExpression(string expression)
        {
            // Splits on spaces, parentheses and + - * /, so '([a].[b]*2)' gives '', '[a].[b]',
            // '2', ''. Dots and brackets are kept, so table.field tokens stay whole.
            return expression.Split(new char[] { ' ', '(', ')', '+', '-', '*', '/' });
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Parses the select item.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        private static QuerySelectItem ParseSelectItem(XmlNode node, ITemplate template)
        {
            // Names are trimmed; when Value is not a single known field, the item keeps its alias
            // with an empty table and field.
            if (node == null)
            {
                return null;
            }

            string value = UtilXML.GetXMLAttrWithDefaultValue(node, "Value", "");
            string alias = UtilXML.GetXMLAttrWithDefaultValue(node, "Alias", "");

            string tableName;
            string fieldName;

            if (QueryXML.ExpressionIsField(value, template, out tableName, out fieldName))
            {
                return new QuerySelectItem(alias.Trim(), tableName.Trim(), fieldName.Trim());
            }

            return new QuerySelectItem(alias.Trim(), String.Empty, String.Empty);
        }

        /// <summary>
        /// Expressions the is field.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="template">The template.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        private static bool ExpressionIsField(string expression, ITemplate template, out string tableName, out string fieldName)
        {
            // The trimmed text must split on '.' into exactly two parts, a template table and one
            // of its fields, so a.b.c or a bare name gives false. The out values keep the split
            // parts even when an unknown table or field gives false.
            tableName = null;
            fieldName = null;

            if (string.IsNullOrWhiteSpace(expression))
            {
                return false;
            }

            string[] tokens = expression.Trim().Split(m_separators);

            if (tokens != null && tokens.Length == 2)
            {
                tableName = tokens[0];
                fieldName = tokens[1];
                // The null-conditional operator turns an unknown table into null, and so into
                // false, instead of throwing.
                return (template.GetTableByName(tableName)?[fieldName] != null);
            }

            return false;
        }

        /// <summary>
        /// True if any token of the split expression is itself a single known table.field. For
        /// example, '[a].[b] * 2' is checked as '[a].[b]' and '2'.
        /// </summary>
        private static bool ExpressionContainsField(string expression, ITemplate template)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return false;
            }

            string[] tokens = QueryXML.SplitExpression(expression.Trim());
            foreach (string token in tokens)
            {
                string tableName;
                string fieldName;
                if (QueryXML.ExpressionIsField(token, template, out tableName, out fieldName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Enforces the station identifier field.  The 'ID' field from the 'station' table is added to the query
        /// to ensure a result set containing the station id is required.
        /// </summary>
        public void EnforceStationIdField()
        {
            // Delegates to EnforceFields with the known station ID field, which is then placed as
            // the first display row if missing.
            this.EnforceFields(new List<Field>() { KnownFields.Station.Id });
        }

        /// <summary>
        /// Enforces a list of fields being in the display fields collection
        /// </summary>
        /// <param name="fields">simply the fields to enforce</param>
        public void EnforceFields(List<Field> fields)
        {
            // A missing field is inserted at index i, so enforced fields lead the grid in list
            // order. Union designs match and insert by alias only. Other designs that already show
            // the field only reset that row's alias to the field name, without moving it.
            for (int i = 0; i < fields.Count; i++)
            {
                if (this.IsUnion)
                {
                    bool isDisplayed = false;
                    foreach (DataRow existingRow in this.m_displayFields.Rows)
                    {
                        if (existingRow["Alias"].Equals(fields[i].Name))
                        {
                            isDisplayed = true;
                            break;
                        }

                        if (isDisplayed)
                        {
                            break;
                        }
                    }

                    if (!isDisplayed)
                    {
                        DataRow newRow = m_displayFields.NewRow();                       
                        newRow["Alias"] = fields[i].Name;
                        this.m_displayFields.Rows.InsertAt(newRow, i);
                    }
                }
                else
                {
                    DataRow fieldRow = this.GetDisplayFieldRow(fields[i]);
                    if (fieldRow != null)
                    {
                        fieldRow["Alias"] = fields[i].Name;
                    }
                    else
                    {
                        DataRow newRow = m_displayFields.NewRow();
                        newRow["Expression"] = string.Format(TableFieldFormat, fields[i].Table.Name, fields[i].Name);
                        newRow["Alias"] = fields[i].Name;
                        m_displayFields.Rows.InsertAt(newRow, i);
                    }
                }
            }
        }

        private bool FieldIsDisplayed(string expression)
        {
            return this.FieldIsDisplayed(expression, this);
        }

        /// <summary>
        /// Union designs answer through their union-source sub-query designs, recursively. Other
        /// designs compare each live row's bracket-stripped expression with the whole expression,
        /// ignoring case, so a row that merely contains the field does not count.
        /// </summary>
        private bool FieldIsDisplayed(string expression, IQueryXML queryXML)
        {
            string strippedExpression = QueryXML.StripSquareBrackets(expression);
            if (queryXML.IsUnion)
            {
                foreach (SubQueryReference reference in queryXML.GetSubQueries())
                {
                    if (reference.IsUnionSource && this.FieldIsDisplayed(expression, reference.Design))
                    {
                        return true;
                    }
                }

                return false;
            }

            foreach (DataRow existingRow in queryXML.DisplayFields.Rows)
            {
                if (existingRow.RowState != DataRowState.Deleted && existingRow.RowState != DataRowState.Detached
                    && QueryXML.StripSquareBrackets(existingRow["Expression"].ToString()).Equals(strippedExpression, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses Field.ToString with its brackets removed and returns the first live row whose whole
        /// expression equals it, ignoring case; null when none does.
        /// </summary>
        private DataRow GetDisplayFieldRow(Field field)
        {
            string expression = QueryXML.StripSquareBrackets(field.ToString());

            foreach (DataRow row in m_displayFields.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                    && QueryXML.StripSquareBrackets(row["Expression"].ToString()).Equals(expression, StringComparison.OrdinalIgnoreCase))
                {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Depends on Field.ToString producing the same table.field text that the display rows hold
        /// once brackets are stripped.
        /// </summary>
        public bool FieldIsDisplayed(Field field)
        {
            return this.FieldIsDisplayed(field.ToString());
        }

        /// <summary>
        /// Strips the square brackets from the source table.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string StripSquareBrackets(string source)
        {
            // Removes every bracket anywhere in the text, so '[station].[ID]' becomes
            // 'station.ID'; source must not be null.
            return source.Replace("[", "").Replace("]", "");
        }

		/// <summary>
		/// Parses the design's Source and passes the design along, so its DistinctField and sample
		/// set can be used by the parser.
		/// </summary>
		public static QueryDesign ParseXml(IQueryXML queryXml, ITemplate template, IStationService stationService)
		{
            return QueryXML.ParseXml(queryXml.Source, template, stationService, queryXml.ProjectId, queryXml);
		}

        /// <summary>
        /// Parses a union-source sub-query with its reference name and the parent's select list, so
        /// its selections line up with the union's aliases; no source design is passed.
        /// </summary>
        private static QueryDesign ParseUnionSubQueryXml(string xml, ITemplate template, IStationService stationService, int projectId, string referenceName, List<SelectField> unionFields)
        {
            return QueryXML.ParseXml(xml, template, stationService, projectId, null, referenceName, unionFields);
        }

		/// <summary>
        /// Parses the XML.
        /// </summary>
        /// <param name="xml">The query XML to parse.</param>
        /// <param name="template">The table architecture.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>A QueryDesign object</returns>
        public static QueryDesign ParseXml(string xml, ITemplate template, IStationService stationService, int projectId, IQueryXML sourceDesign = null)
        {
            return ParseXml(xml, template, stationService, projectId, sourceDesign, null, null);
        }

		/// <summary>
		/// Builds a QueryDesign in order: root flags, select list, sub-queries, source filter,
		/// where and having condition trees, then group-by fields. Null or empty XML, or a document
		/// without a root, returns null.
		/// </summary>
		private static QueryDesign ParseXml(string xml, ITemplate template, IStationService stationService, int projectId, IQueryXML sourceDesign, string referenceName, List<SelectField> unionFields)
		{
			XmlDocument document = new XmlDocument();
			if (String.IsNullOrEmpty(xml))
			{
				return null;
			}

			document.LoadXml(xml);

			//Grab query values from the table
			XmlNode rootNode = document.DocumentElement;

			if (rootNode == null)
			{
				return null;
			}

			// Every flag and filter not found in the XML keeps the QueryDesign's own default.
			QueryDesign queryDesign = new QueryDesign(projectId, template, stationService);
			bool isUnion = false;

			if (rootNode.Attributes["Convert"] != null && rootNode.Attributes["Convert"].Value == "Yes")
			{
				queryDesign.ProjectCoordinates = true;
			}

			//See if it's marked as a dataFilterQuery.
			if ((rootNode.Attributes["dataFilterBased"] != null) && (rootNode.Attributes["dataFilterBased"].Value == "True"))
			{
				queryDesign.IsDataFilterQuery = true;
			}

			if (rootNode.Attributes["IsUnion"] != null && rootNode.Attributes["IsUnion"].Value == "Yes")
			{
				isUnion = true;
			}

			XmlNodeList nodes = null;

			//Get the select fields
			XmlNode selectNode = rootNode.SelectSingleNode("Select");
			nodes = null;
			if (selectNode != null)
			{
				nodes = selectNode.SelectNodes("Item");
			}

			// Maps each select alias, or the expression text when there is no alias, to its data
			// type, so that GetConditionTree can type constants compared with an alias. A repeated
			// key makes Add throw.
			Dictionary<string, DataType> selectExpressionDataTypes = new Dictionary<string, DataType>();

			// A distinct field on the source design replaces the whole select list with that one
			// field and sets Distinct; the XML's Select items are then not read.
			if (sourceDesign?.DistinctField != null)
			{
				SelectField selectItem = new SelectField();
				selectItem.Expression = new FieldExpression(sourceDesign?.DistinctField);

				queryDesign.SelectExpressions.Add(selectItem);
				queryDesign.Distinct = true;
			}
			else if (nodes != null)
			{
				if (isUnion)
				{
					// Union items become SubQueryExpressions: Alias and Order set the column's
					// name and sort, and every other attribute is a sub-query selection
					// re-prefixed with '@'. RebuildXml writes Alias before those attributes, so
					// the alias is already set when they are added.
					foreach (XmlNode node in nodes)
					{
						SelectField selectItem = new SelectField();
						SubQueryExpression expression = new SubQueryExpression();
						selectItem.Expression = expression;

						foreach (XmlAttribute attribute in node.Attributes)
						{
							if (attribute.Name.Equals("Alias"))
							{
								selectItem.Alias = attribute.Value;
							}
							else if (attribute.Name.Equals("Order"))
							{
								if (attribute.Value == "ASC")
								{
									selectItem.SortOrder = SortOrder.Ascending;
								}
								else if (attribute.Value == "DESC")
								{
									selectItem.SortOrder = SortOrder.Descending;
								}
							}
							else
							{
								expression.AddSelectField("@" + attribute.Name, attribute.Value, selectItem.Alias);
							}
						}

						queryDesign.SelectExpressions.Add(selectItem);
					}
				}
				else
				{
					// Pre-seeded with the parent's union aliases; items matched to a parent column
					// are held here and appended after all unmatched items, in the dictionary's
					// key order.
					Dictionary<string, SelectField> unionFieldSelections = new Dictionary<string, SelectField>();

					if (unionFields != null)
					{
						foreach (SelectField unionField in unionFields)
						{
							unionFieldSelections.Add(unionField.Alias, null);
						}
					}

					foreach (XmlNode node in nodes)
					{
						string function = node.Attributes["Function"] != null ? node.Attributes["Function"].Value : null;
						string value = node.Attributes["Value"] != null ? node.Attributes["Value"].Value : null;
						string alias = node.Attributes["Alias"] != null ? node.Attributes["Alias"].Value : null;
						string order = node.Attributes["Order"] != null ? node.Attributes["Order"].Value : null;

                        // For a union source, each union column's SubQueryExpression is asked for
                        // a name under this reference and alias. A non-blank answer replaces the
                        // alias and ties the item to that parent column, and a later match
                        // overrides an earlier one.
                        string unionAlias = null;
                        if (unionFields != null)
                        {
                            foreach (SelectField unionField in unionFields)
                            {
                                SubQueryExpression subQueryExpression = unionField.Expression as SubQueryExpression;
                                if (subQueryExpression != null)
                                {
                                    string selectionAlias = subQueryExpression.GetAlias(referenceName, alias);
                                    if (string.IsNullOrWhiteSpace(selectionAlias) == false)
                                    {
                                        alias = selectionAlias;
                                        unionAlias = unionField.Alias;
                                    }
                                }
                            }
                        }

						SelectField selectItem = new SelectField();

						string tableName;
						string fieldName;
						// A single known field becomes a FieldExpression, an empty value becomes
						// an empty string constant, and anything else becomes a literal resolved
						// against the template.
						if (QueryXML.ExpressionIsField(value, template, out tableName, out fieldName))
						{
							selectItem.Expression = new FieldExpression(template.GetTableByName(tableName)[fieldName]);
						}
						else if (string.IsNullOrWhiteSpace(value))
						{
							selectItem.Expression = new ConstantExpression(string.Empty, DataType.String);
						}
						else
						{
							selectItem.Expression = new LiteralExpression(template) { Data = value };
						}

						selectItem.Alias = alias;
						selectItem.Function = QueryXML.GetFunctionType(function);

						// The type is keyed by the alias when present, otherwise by the
						// expression's text.
						if (string.IsNullOrWhiteSpace(alias))
						{
							selectExpressionDataTypes.Add(selectItem.Expression.ToString(), selectItem.Expression.DataType);
						}
						else
						{
							selectExpressionDataTypes.Add(alias, selectItem.Expression.DataType);
						}

						if (order == "ASC")
						{
							selectItem.SortOrder = SortOrder.Ascending;
						}
						else if (order == "DESC")
						{
							selectItem.SortOrder = SortOrder.Descending;
						}

						// Items tied to a union column are held back so they can be appended in
						// union-column order below.
						if (string.IsNullOrWhiteSpace(unionAlias))
						{
							queryDesign.SelectExpressions.Add(selectItem);
						}
						else
						{
							unionFieldSelections[unionAlias] = selectItem;
						}
					}

					if (unionFields != null)
					{
						foreach (string unionAlias in unionFieldSelections.Keys)
						{
							queryDesign.SelectExpressions.Add(unionFieldSelections[unionAlias]);
						}
					}
				}
			}

			// Union sources are parsed against the select list built so far, which is why
			// sub-queries come after the select items. Every sub-query is stored under '@ref' plus
			// its ReferenceId, so ReferenceId 3 becomes @ref3.
			XmlNode subQueryNode = rootNode.SelectSingleNode("SubQueries");
			nodes = null;
			if (subQueryNode != null)
			{
				nodes = subQueryNode.SelectNodes("SubQuery");
			}

			Dictionary<string, QueryDesign> unionSubqueries = new Dictionary<string, QueryDesign>();
			Dictionary<string, string> unionReferenceNames = new Dictionary<string, string>();

			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					string referenceId = node.Attributes["ReferenceId"] != null ? node.Attributes["ReferenceId"].Value : null;
					string name = node.Attributes["Name"] != null ? node.Attributes["Name"].Value : null;

					if (node.Attributes["IsUnionSource"] != null && node.Attributes["IsUnionSource"].Value.Equals("Yes"))
					{
						string referenceString = "@ref" + referenceId;
						QueryDesign unionSubqueryDesign = ParseUnionSubQueryXml(node.OuterXml, template, stationService, projectId, referenceString, queryDesign.SelectExpressions);
						queryDesign.SubQueries.Add(referenceString, unionSubqueryDesign);
						unionSubqueries.Add(referenceString, unionSubqueryDesign);
						unionReferenceNames.Add(referenceString, name);
					}
					else
					{
						// Non-union sub-queries are parsed on their own, with no source design and
						// no union fields.
						QueryDesign referenceDesign = ParseXml(node.OuterXml, template, stationService, projectId);
						queryDesign.SubQueries.Add("@ref" + referenceId, referenceDesign);
					}			
				}
			}

			XmlNode whereNode = rootNode.SelectSingleNode("Where");
			nodes = null;
			if (whereNode != null)
			{
				nodes = whereNode.SelectNodes("Item");
				// Group picks the filter kind: Project, a named or active station group, a named
				// sample set (falling back to the source design's set), the active station, or
				// Database for any other value. A group or set that cannot be found leaves the
				// filter unchanged.
				string whereGroup = whereNode.Attributes["Group"] != null ? whereNode.Attributes["Group"].Value : "";
				string whereSource = whereNode.Attributes["Source"] != null ? whereNode.Attributes["Source"].Value : "";

				if (whereGroup == "Project")
				{
					queryDesign.Filter = QueryDesign.SourceFilter.Project;
				}
				else if (whereGroup == "Station_Groups")
				{
					IStationGroup stationGroup = stationService.GetStationGroupByName(whereSource, false);
					if (stationGroup != null)
					{
						queryDesign.StationGroupFilter = stationGroup.Id;
						queryDesign.Filter = QueryDesign.SourceFilter.ModuleGroup;
					}
				}
				else if (whereGroup == "Active_Station_Group")
				{
					IStationGroup stationGroup = stationService.ActiveStationGroup;
					if (stationGroup != null)
					{
						queryDesign.StationGroupFilter = stationGroup.Id;
						queryDesign.Filter = QueryDesign.SourceFilter.ModuleGroup;
					}
				}
                else if (whereGroup == "Sample_Set")
                {
                    IStationGroup sampleSet = stationService.GetSampleSetByName(whereSource);

                    if (sampleSet == null)
                    {
                        sampleSet = sourceDesign?.SourceConditionSampleSet;
                    }

                    if (sampleSet != null)
                    {
                        queryDesign.SampleSetFilter = sampleSet.Id;
                        queryDesign.Filter = QueryDesign.SourceFilter.ModuleGroup;
                    }
                }
                else if (whereGroup == "Active_Station")
				{
					// The active station's id goes into StationGroupFilter, paired with the
					// Station filter kind.
					queryDesign.StationGroupFilter = stationService.ActiveStation.Id;
					queryDesign.Filter = QueryDesign.SourceFilter.Station;
				}
				else
				{
					queryDesign.Filter = QueryDesign.SourceFilter.Database;
				}
			}

			if (nodes != null)
			{
				// The where items become a single condition tree, which is added only when it
				// holds at least one node.
				ConditionAggregateNode rootCondition = QueryXML.GetConditionTree(nodes, template, selectExpressionDataTypes, false);
				if (rootCondition.Nodes.Count > 0)
				{
					queryDesign.WhereConditions.Add(rootCondition.GetCondition());
				}
			}

			XmlNode havingNode = rootNode.SelectSingleNode("Having");
			nodes = null;
			if (havingNode != null)
			{
				nodes = havingNode.SelectNodes("Item");
			}

			if (nodes != null)
			{
				// Having items use the same tree builder, which then reads the operator from
				// Condition instead of Calc.
				ConditionAggregateNode rootCondition = QueryXML.GetConditionTree(nodes, template, selectExpressionDataTypes, true);
				if (rootCondition.Nodes.Count > 0)
				{
					queryDesign.HavingConditions.Add(rootCondition.GetCondition());
				}

			}

			ReadGroupByFields(rootNode, template, queryDesign.GroupByFields);

			return queryDesign;
		}

		// Adds the fields listed as GroupBy items under the root node, in document order.
		private static void ReadGroupByFields(XmlNode rootNode, ITemplate template, List<Field> groupByFields)
		{
			// Each item needs table and field attributes, and its table must exist in the
			// template.
			XmlNode groupByNode = rootNode.SelectSingleNode("GroupBy");
			if (groupByNode != null)
			{
				foreach (XmlNode node in groupByNode.SelectNodes("Item"))
				{
					string tableName = node.Attributes["table"].Value;
					string fieldName = node.Attributes["field"].Value;
					groupByFields.Add(template.GetTableByName(tableName).GetFieldByName(fieldName));
				}
			}
		}

		/// <summary>
		/// Builds an AND/OR tree from the flat item list. Each '(' in Left opens a child group and
		/// each ')' in Right closes one, while each item's own Link decides where it is placed, so
		/// AND binds tighter than OR.
		/// </summary>
		private static ConditionAggregateNode GetConditionTree(XmlNodeList lst, ITemplate template, Dictionary<string, DataType> fieldTypes, bool havingCondition)
        {
            //Create the parse tree

            ConditionAggregateNode root = new ConditionAggregateNode();
            // current is the group new leaves go into; it moves down on '(' and up on ')' or when
            // links change.
            ConditionAggregateNode current = root;

            foreach (XmlNode node in lst)
            {
                //Read the attributes
                string function = node.Attributes["Function"] != null ? node.Attributes["Function"].Value : "";
                string left = node.Attributes["Left"] != null ? node.Attributes["Left"].Value : "";
                string field = node.Attributes["Field"] != null ? node.Attributes["Field"].Value : "";
                string operatorValue = node.Attributes["Calc"] != null ? node.Attributes["Calc"].Value : "";

                if (havingCondition)
                {
                    operatorValue = node.Attributes["Condition"] != null ? node.Attributes["Condition"].Value : "";
                }

                string value = node.Attributes["Value"] != null ? node.Attributes["Value"].Value : "";
                string right = node.Attributes["Right"] != null ? node.Attributes["Right"].Value : "";
                string anded = node.Attributes["Link"] != null ? node.Attributes["Link"].Value : "";

                //Determine what type of link it is
                bool hasLink = !string.IsNullOrWhiteSpace(anded);
                // Any non-blank link other than AND, ignoring case, counts as OR; a blank link
                // means the item joins whatever group is current.
                bool and = anded.ToUpper().Equals("AND");

                //Parse the operator
                Operator op = GetOperator(operatorValue);

                Expression leftExpression;
                // The left side starts as a literal holding the field text and becomes a
                // FieldExpression only when it is a single known field.
                leftExpression = new LiteralExpression(template) { Data = field };

                //Determine which type of condition it is
                ConditionDesign condition = null;
                bool hasField;

                string tableName;
                string fieldName;
                hasField = QueryXML.ExpressionIsField(field, template, out tableName, out fieldName);
                if (hasField)
                {
                    leftExpression = new FieldExpression(template.GetTableByName(tableName)[fieldName]);
                }

                //Unary condition
                if (OperatorIsUnary(op))
                {
                    // IS and IS NOT become unary conditions, and the Value text is ignored for
                    // them.
                    condition = new UnaryCondition()
                    {
                        Expression = leftExpression,
                        Operator = op
                    };
                }
                else
                {
                    // A single known field on the right becomes a FieldExpression. A constant
                    // compared with a field takes that field's type, and a value compared with a
                    // select alias takes the alias's type from fieldTypes, so '[depth]' looks up
                    // depth. Anything else is a literal.
                    Expression rightExpression = null;

                    //if the value is a field
                    string rightTableName;
                    string rightFieldName;
                    if (QueryXML.ExpressionIsField(value, template, out rightTableName, out rightFieldName))
                    {
                        rightExpression = new FieldExpression(template.GetTableByName(rightTableName)[rightFieldName]);
                    }
                    else if (hasField && !QueryXML.ExpressionContainsField(value, template))
                    {
                        rightExpression = new ConstantExpression(value, leftExpression.DataType);
                    }
                    else if (fieldTypes.ContainsKey(QueryXML.StripSquareBrackets(field)))
                    {
                        rightExpression = new ConstantExpression(value, fieldTypes[QueryXML.StripSquareBrackets(field)]);
                    }
                    else
                    {
                        rightExpression = new LiteralExpression(template) { Data = value };
                    }

                    condition = new BinaryCondition()
                    {
                        LeftExpression = leftExpression,
                        RightExpression = rightExpression,
                        Operator = op
                    };
                }

                // The aggregate function applies to the whole condition; it is None for where
                // items because they carry no Function attribute.
                condition.Function = QueryXML.GetFunctionType(function);

                //Set up the parantheses
                for (int j = 0; j < left.Length; j++)
                {
                    // Each '(' adds a child group and descends into it, so Left '((' nests two
                    // levels.
                    ConditionAggregateNode temp = new ConditionAggregateNode();
                    current.Nodes.Add(temp);
                    temp.Parent = current;
                    current = temp;
                }



                // An item that closes brackets is added before climbing, so it stays inside the
                // group it closes; climbing stops at the root when there are more ')' than open
                // groups.
                bool rightParentheses = right.Length > 0;
                if (rightParentheses)
                {
                    current.Nodes.Add(new ConditionLeafNode(condition));
                }
                
                for (int j = 0; j < right.Length; j++)
                {
                    if (current.Parent == null)
                    {
                        break;
                    }
                    current = current.Parent;
                }
                

                // After closing, the item's link is applied to the group now current. An
                // unassigned group takes it; a mismatch regroups the same way as the unbracketed
                // cases below, moving the just-closed child into a new AND group or lifting the
                // group under an OR parent.
                if (rightParentheses)
                {
                    if (!current.Assigned)
                    {
                        current.And = and;
                    }
                    else if (current.And != and)
                    {
                        if (and)
                        {	
                            
                            ConditionNode temp = current.Nodes[current.Nodes.Count - 1];
                            current.Nodes.Remove(temp);
                            ConditionAggregateNode newCurrent = new ConditionAggregateNode();
                            current.Nodes.Add(newCurrent);
                            newCurrent.And = and;
                            newCurrent.Parent = current;
                            current = newCurrent;
                            current.Nodes.Add(temp);
                        }
                        else
                        {
                            if (current.Parent != null && current.Parent.And == and)
                            {
                                current = current.Parent;
                            }
                            else
                            {
                                ConditionAggregateNode parent = new ConditionAggregateNode();
                                parent.And = and;

                                if (current.Parent != null)
                                {
                                    current.Parent.Nodes.Remove(current);
                                    current.Parent.Nodes.Add(parent);
                                    parent.Parent = current.Parent;
                                }
                                else
                                {
                                    // Replacing root keeps the returned tree topped by the new OR
                                    // parent.
                                    root = parent;
                                }

                                current.Parent = parent;
                                parent.Nodes.Add(current);
                                current = parent;
                            }
                        }
                    }
                }
                else if (!current.Assigned)
                {
                    // The first item of a fresh group sets that group's link.
                    current.And = and;
                    current.Nodes.Add(new ConditionLeafNode(condition));
                }
                else if (current.And == and || !hasLink)
                {
                    // An item with the same link as its group, or with no link at all, simply
                    // joins the current group.
                    current.Nodes.Add(new ConditionLeafNode(condition));
                }
                else if (and)
                {
                    // An AND after an OR group starts a nested AND group holding this item, so the
                    // following items bind to it. For example, A OR, B AND, C gives OR(A, AND(B,
                    // C)).
                    ConditionAggregateNode newCurrent = new ConditionAggregateNode();
                    current.Nodes.Add(newCurrent);
                    newCurrent.And = and;
                    newCurrent.Parent = current;
                    current = newCurrent;
                    current.Nodes.Add(new ConditionLeafNode(condition));
                }
                else
                {
                    // An OR after an AND group puts the item into that group as its last member,
                    // then moves up under an OR parent, reusing the parent if it is already OR.
                    // For example, A AND, B OR, C gives OR(AND(A, B), C).
                    current.Nodes.Add(new ConditionLeafNode(condition));
                    if (current.Parent != null && current.Parent.And == and)
                    {
                        current = current.Parent;
                    }
                    else
                    {
                        ConditionAggregateNode parent = new ConditionAggregateNode();
                        parent.And = and;

                        if (current.Parent != null)
                        {
                            current.Parent.Nodes.Remove(current);
                            current.Parent.Nodes.Add(parent);
                            parent.Parent = current.Parent;
                        }
                        else
                        {
                            // With no parent, the new OR group becomes the tree's root.
                            root = parent;
                        }

                        current.Parent = parent;
                        parent.Nodes.Add(current);
                        current = parent;
                    }
                }
            }

            return root;
        }

        /// <summary>
        /// Determines whether [is unary condition] [the specified op].
        /// </summary>
        /// <param name="op">The op.</param>
        /// <returns>
        /// 	<c>true</c> if [is unary condition] [the specified op]; otherwise, <c>false</c>.
        /// </returns>
        private static bool OperatorIsUnary(Operator op)
        {
            // Only IS and IS NOT, as mapped by GetOperator, count as unary.
            if (op == Operator.Null || op == Operator.NotNull)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the function.
        /// </summary>
        /// <param name="functionString">The function string.</param>
        /// <returns></returns>
        private static FunctionType GetFunctionType(string functionString)
        {
            // Matching ignores case; blank or unrecognised names give None, so no aggregate is
            // applied for them.
            if (String.IsNullOrWhiteSpace(functionString))
            {
                return FunctionType.None;
            }

            switch (functionString.ToUpper())
            {
                case "AVG":
                    return FunctionType.Avg;
                case "COUNT":
                    return FunctionType.Count;
                case "MAX":
                    return FunctionType.Max;
                case "MIN":
                    return FunctionType.Min;
                case "SUM":
                    return FunctionType.Sum;
                default:
                    return FunctionType.None;
            }
        }

        /// <summary>
        /// Gets the operator.
        /// </summary>
        /// <param name="op">The op.</param>
        /// <returns></returns>
        private static Operator GetOperator(string op)
        {
            // Matching ignores case. Both <> and != map to NotEqual, IS to Null and IS NOT to
            // NotNull; anything unrecognised, including = and blank text, falls back to Equal.
            switch (op.ToUpper())
            {
                case ">":
                    return Operator.GreaterThan;
                case ">=":
                    return Operator.GreaterThanOrEqual;
                case "IN":
                    return Operator.In;
                case "<":
                    return Operator.LessThan;
                case "<=":
                    return Operator.LessThanOrEqual;
                case "LIKE":
                    return Operator.Like;
                case "<>":
                case "!=":
                    return Operator.NotEqual;
                case "NOT IN":
                    return Operator.NotIn;
                case "NOT LIKE":
                    return Operator.NotLike;
                case "IS NOT":
                    return Operator.NotNull;
                case "IS":
                    return Operator.Null;
                default:
                    return Operator.Equal;
            }
        }
        #endregion Utility Methods

        #region IQueryXML
        /// <summary>Generates an identical IQueryXML object.</summary>
        public IQueryXML Clone()
        {
            // The clone is rebuilt from Source, so it reflects the last loaded or rebuilt XML
            // rather than pending grid edits. DistinctField is assigned separately because the XML
            // does not hold it, and Parent is not carried over.
            QueryXML clone = new QueryXML(this.ProjectId, m_template, _stationService);
            clone.SetXmlString(Source);
            clone.DistinctField = DistinctField;
            return clone;
        }

        /// <summary>
        /// Iterates the live list, so a CommitChanges during enumeration makes the list enumerator
        /// throw.
        /// </summary>
        public IEnumerator<QuerySelectItem> GetEnumerator()
        {
            foreach (QuerySelectItem item in m_selectItems)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Data Table Event Handling

        /// <summary>
        /// Handles RowChanged for display fields and having clauses, so every added or changed row
        /// there is revalidated.
        /// </summary>
        private void DataRowChanged(object sender, DataRowChangeEventArgs e)
        {
            this.ValidateTableChanges(e.Row);
        }

        /// <summary>
        /// Handles ColumnChanged on conditions, revalidating the row after every cell edit.
        /// </summary>
        private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            this.ValidateTableChanges(e.Row);
        }

        /// <summary>
        /// A deleted row cannot be validated itself, so every row of its table is rechecked, which
        /// also recomputes which row counts as last for the link rule.
        /// </summary>
        private void RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            this.ValidateTableChanges(e.Row.Table);
        }

        /// <summary>
        /// Runs when a new condition row is created, before it is added: every live row with a
        /// blank link gets a required error and the rest are cleared, so the previous last row
        /// stays flagged until it gets a link.
        /// </summary>
        private void DataRowAdded(object sender, DataTableNewRowEventArgs e)
        {
            if (e.Row.Table.Columns.Contains("And/Or"))
            {
                foreach (System.Data.DataRow row in e.Row.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        if (row["And/Or"].ToString() == "")
                        {
                            row.SetColumnError(row.Table.Columns["And/Or"], string.Format(Resources.RequiredField, "And/Or"));
                        }
                        else
                        {
                            row.SetColumnError(row.Table.Columns["And/Or"], "");
                        }
                    }
                }
            }
        }

        private void ValidateTableChanges(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                this.ValidateTableChanges(row);
            }
        }

        /// <summary>
        /// Every call marks the design changed, even for deleted rows. Errors are then recomputed:
        /// required cells for this row, sub-query reference rules, and link placement and duplicate
        /// aliases across the whole table.
        /// </summary>
        private void ValidateTableChanges(DataRow changedRow)
        {
            m_hasChanges = true;
            if (changedRow.RowState == DataRowState.Deleted || changedRow.RowState == DataRowState.Detached)
            {
                return;
            }

            // Clearing first makes each pass set this row's errors from scratch; the table-wide
            // checks below also reset or set the other rows' link and alias errors.
            changedRow.ClearErrors();
            // In a union display table every column except Order By must be non-empty, which
            // includes each sub-query reference column.
            if (changedRow.Table == m_displayFields && this.IsUnion)
            {
                foreach (DataColumn column in m_displayFields.Columns)
                {
                    //Order By is allowed to be empty
                    if (column.ColumnName.Equals("Order By") == false)
                    {
                        if (string.IsNullOrEmpty(changedRow[column].ToString()))
                        {
                            changedRow.SetColumnError(column, string.Format(Resources.RequiredField, column.ColumnName));
                        }
                    }
                }
            }
            else
            {
                foreach (string requiredField in m_requiredFields)
                {
                    if (changedRow.Table.Columns.Contains(requiredField) == false)
                    {
                        continue;
                    }

                    if (changedRow[requiredField].ToString() == "")
                    {
                        changedRow.SetColumnError(changedRow.Table.Columns[requiredField], string.Format(Resources.RequiredField, requiredField));
                    }
                }
            }

            int referenceId = 0;
            // A Value holding a sub-query reference needs that sub-query's design to have exactly
            // one display row, and needs the operator to be exactly IN or NOT IN.
            if (changedRow.Table.Columns.Contains("Value") && SubQueryReference.IsReferenceString(changedRow["Value"].ToString(), out referenceId))
            {
                foreach (SubQueryReference reference in m_subQueries.Values)
                {
                    if (reference.GetReferenceString().Equals(changedRow["Value"].ToString()) && reference.Design.DisplayFields.Rows.Count != 1)
                    {
                        changedRow.SetColumnError(changedRow.Table.Columns["Value"], Resources.SubQueryRequiresOneSelectField);
                    }
                }

                string conditionOperator = changedRow["Operator"].ToString();

                if (!conditionOperator.Equals("IN") && !conditionOperator.Equals("NOT IN"))
                {
                    changedRow.SetColumnError(changedRow.Table.Columns["Operator"], Resources.SubQueryRequiresInOperator);
                }
            }

            // Every live row except the table's last needs a link, and the last row must have
            // none.
            if (changedRow.Table.Columns.Contains("And/Or"))
            {
                foreach (DataRow row in changedRow.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        if (row != row.Table.Rows[row.Table.Rows.Count - 1] && row["And/Or"].ToString() == "")
                        {
                            row.SetColumnError(row.Table.Columns["And/Or"], string.Format(Resources.RequiredField, "And/Or"));
                        }
                        else if (row == row.Table.Rows[row.Table.Rows.Count - 1] && row["And/Or"].ToString() != "")
                        {
                            row.SetColumnError(row.Table.Columns["And/Or"], string.Format(Resources.RequiredFieldCondition, "And/Or"));
                        }
                        else
                        {
                            row.SetColumnError(row.Table.Columns["And/Or"], "");
                        }
                    }
                }
            }

            // The first row with a given alias is remembered; each later duplicate and that first
            // row get DuplicateAlias, so aliases ID, depth, ID flag the first and third rows.
            // Empty aliases are compared like any other value.
            if (changedRow.Table.Columns.Contains("Alias"))
            {
                Dictionary<string, DataRow> usedAliases = new Dictionary<string, DataRow>();

                foreach (DataRow row in changedRow.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        string rowAlias = row["Alias"].ToString();
                        if (usedAliases.ContainsKey(rowAlias))
                        {
                            row.SetColumnError(row.Table.Columns["Alias"], Resources.DuplicateAlias);
                            usedAliases[rowAlias].SetColumnError(row.Table.Columns["Alias"], Resources.DuplicateAlias);
                        }
                        else
                        {
                            usedAliases.Add(rowAlias, row);
                            row.SetColumnError(row.Table.Columns["Alias"], "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Revalidates every row of all three tables, which also sets the change flag.
        /// </summary>
        public void RetestErrors()
        {
            this.CheckTableErrors(m_displayFields);
            this.CheckTableErrors(m_conditions);
            this.CheckTableErrors(m_havingClauses);
        }

        /// <summary>
        /// Runs the single-row validation on each row, including the table-wide link and alias
        /// checks that each pass repeats.
        /// </summary>
        private void CheckTableErrors(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                this.ValidateTableChanges(row);
            }
        }

        #endregion
        /// <summary>
        /// Used by ExpressionIsField; only '.' separates the table from the field.
        /// </summary>
        private static readonly char[] m_separators = new char[] { '.' };
        /// <summary>
        /// Set by every validation pass and by the station group and sample set setters; cleared
        /// only by CommitChanges and RejectChanges.
        /// </summary>
        private bool m_hasChanges;
        /// <summary>
        /// Table and field metadata that every parse and SQL-building step uses to resolve names.
        /// </summary>
        private ITemplate m_template;
        /// <summary>
        /// Supplies station groups, sample sets and the active station while XML is read.
        /// </summary>
        private IStationService _stationService;
    }
}
