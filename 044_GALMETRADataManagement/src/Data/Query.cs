using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a query generically. The sub-classes add specific capabilities.
	/// </summary>
	public abstract class Query
	{
		/// <summary>
		/// Creates a new Query.
		/// </summary>
		protected Query()
		{
			// Each new query takes the next value of the shared counter, so names run q0, q1, q2
			// across all query instances.
			Name = string.Format("q{0}", m_id++);
		}

		/// <summary>
		/// Shared by every query type and incremented without locking; it only ever grows.
		/// </summary>
		internal static int m_id;

		internal List<IQueryField> m_fields = new List<IQueryField>();
		internal List<IQueryField> m_groupByfields = new List<IQueryField>();
		internal List<IQueryField> m_subQueryFields = new List<IQueryField>();
		internal List<Table> m_tables = new List<Table>();
		internal List<Table> m_selectAllFromTables = new List<Table>();
		internal List<Condition> m_conditions = new List<Condition>();
		internal List<Condition> m_havingConditions = new List<Condition>();
		internal List<OrderBy> m_orderBy = new List<OrderBy>();
		internal Dictionary<Field, object> InsertValues = new Dictionary<Field,object>();
		internal List<Query> m_subQueries = new List<Query>();
		internal List<Query> m_subSelectQueries = new List<Query>();
		/// <summary>
		/// A value of -1 means no row limit; the Select overloads without a count pass -1.
		/// </summary>
		internal int m_topCount = -1;
		internal List<JoinParameters> m_joinParameters = new List<JoinParameters>();

		/// <summary>
		/// Gets the name generated for the Query. Used as an alias when
		/// used as a sub-query.
		/// </summary>
		internal string Name { get; private set; }

		/// <summary>
		/// Gets whether  to apply the aliases to the field names in
		/// the results after they are returned.
		/// </summary>
		public bool ApplyAliases { get; set; }

		/// <summary>
		/// Gets whether to apply field-level display formatting in
		/// the results after they are returned.
		/// </summary>
		public bool ApplyDisplayFormats { get; set; }

		/// <summary>
		/// Gets the fields associated with the query.
		/// </summary>
		public List<IQueryField> Fields
		{
			get { return m_fields; }
		}

		/// <summary>
		/// Gets the tables associated with the query.
		/// </summary>
		public List<Table> Tables
		{
			get { return m_tables; }
		}

		/// <summary>
		/// Gets the conditions of the query.
		/// </summary>
		public List<Condition> Conditions
		{
			get { return m_conditions; }
		}

		/// <summary>
		/// Gets the OrderBy clauses associated with the query.
		/// </summary>
		internal List<OrderBy> OrderByClauses
		{
			get { return m_orderBy; }
		}

		/// <summary>
		/// Gets the type of query.
		/// </summary>
		public abstract QueryType QueryCommand
		{
			get;
		}

		/// <summary>
		/// Used to allow identity insert when inserting a new row.
		/// </summary>
		internal bool AllowIdentityInsert
		{
			get;
			set;
		}

		/// <summary>
		/// Returns a field with the specified index. If this query is a
		/// JoinedQuery, this indexer overload returns the JoinedField
		/// matching the first specified field.
		/// </summary>
		/// <param name="index">The field to find in the query.</param>
		/// <returns>Returns the field from the query that matches the specified field.</returns>
		public IQueryField this[IQueryField index]
		{
			get
			{
				// Matches by List.Contains, which uses the field's own equality, and returns the
				// argument itself rather than the stored entry.
				if (m_fields.Contains(index))
				{
					return index;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the field at the specified index.
		/// </summary>
		/// <param name="index">The index of the field to return.</param>
		/// <returns>Returns the field at the specified index.</returns>
		public IQueryField this[int index]
		{
			get
			{
				// A negative index is not caught here and will throw from the list; an index past
				// the end returns null.
				if (m_fields.Count > index)
				{
					return m_fields[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Returns a field with its parent query reset to the current query.
		/// </summary>
		/// <param name="field">The field to reparent.</param>
		/// <returns>Returns a reparented field.</returns>
		public IQueryField Reparent(IQueryField field)
		{
			// A field that belongs to this query keeps its own type; any other field has its Type
			// copied onto the new wrapper.
			if (m_fields.Contains(field))
			{
				// The wrapper carries this query's generated name so the field can be addressed
				// through the sub-query alias.
				return new ReparentedField(field, Name);
			}

			return new ReparentedField(field, Name)
			{
				Type = field.Type
			};
		}

		/// <summary>
		/// Returns a new delete query.
		/// </summary>
		/// <param name="table">The table from which to delete rows.</param>
		/// <returns>Returns a new DeleteQuery.</returns>
		public static DeleteQuery DeleteFrom(Table table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table", "Cannot delete from a null table");
			}

			return new DeleteQuery(table);
		}

		/// <summary>
		/// Returns a new select query with the specified fields.
		/// </summary>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery Select(params IQueryField[] fields)
		{
			// The value -1 means no row limit.
			return Select(-1, fields);
		}

		/// <summary>
		/// Returns a new select query with the specified fields.
		/// </summary>
		/// <param name="top">The maximum number of rows to return.</param>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery Select(int top, params IQueryField[] fields)
		{
			var returnValue = new SelectQuery(false, top);

			// Null entries are not checked in this overload, unlike the Field[] overload.
			foreach (IQueryField field in fields)
			{
				returnValue.m_fields.Add(field);
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a new select distinct query with the specified fields.
		/// </summary>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectDistinct(params IQueryField[] fields)
		{
			return SelectDistinct(-1, fields);
		}

		/// <summary>
		/// Returns a new select distinct query with the specified fields.
		/// </summary>
		/// <param name="top">The maximum number of rows to return.</param>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectDistinct(int top, params IQueryField[] fields)
		{
			var returnValue = new SelectQuery(true, top);

			foreach (IQueryField field in fields)
			{
				returnValue.m_fields.Add(field);
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a new select query with the specified fields.
		/// </summary>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery Select(params Field[] fields)
		{
			return Select(-1, fields);
		}

		/// <summary>
		/// Returns a new select query with the specified fields.
		/// </summary>
		/// <param name="top">The maximum number of rows to return.</param>
		/// <param name="fields">The fields to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery Select(int top, params Field[] fields)
		{
			// This overload rejects a null array and any null element before the query is
			// returned.
			if (fields == null)
			{
				throw new ArgumentNullException("fields");
			}

			var returnValue = new SelectQuery(false, top);
 
			foreach (Field field in fields)
			{
				if (field == null)
				{
					throw new ArgumentNullException("fields", "The fields array contains a null field.");
				}

				returnValue.m_fields.Add(field);
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a new select query with a field chosen from a sub-query.
		/// </summary>
		/// <param name="subQuery">The query to use as a sub-query.</param>
		/// <param name="field">The field to ressurect from the sub-query.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectFromSubQuery(Query subQuery, IQueryField field)
		{
			return SelectFromSubQuery(subQuery, new[] { field }, null);
		}

		/// <summary>
		/// Returns a new select query with a fields chosen from a sub-query.
		/// </summary>
		/// <param name="subQuery">The sub-query to use.</param>
		/// <param name="fields">The fields to pull from the sub-query.</param>
		/// <param name="aliases">(Optional) New names for the fields.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectFromSubQuery(Query subQuery, IQueryField[] fields, string[] aliases = null)
		{
			// Union queries count as select queries here, though Insert and SelectQuery.Select
			// accept only Select and SelectDistinct.
			if (!IsSelectQuery(subQuery))
			{
				throw new ArgumentException("Cannot use a non-select query as a sub-query in a select statement.");
			}

			// Aliases are matched to fields by position, so both arrays must be the same length.
			if (aliases != null && aliases.Length != fields.Length)
			{
                throw new ArgumentException("Aliases must be null or the same length as the fields array.");
			}

			var returnValue = new SelectQuery(false, -1);

			returnValue.m_subSelectQueries.Add(subQuery);

			for (int i = 0; i < fields.Length; ++i)
			{
				// Fields the sub-query selects directly are reparented; a field outside it is kept
				// only when it has a function type.
				if (subQuery.Fields.Contains(fields[i]))
				{
					if (aliases == null)
					{
						returnValue.m_fields.Add(subQuery.Reparent(fields[i]));
					}
					else
					{
						returnValue.m_fields.Add(subQuery.Reparent(fields[i]).As(aliases[i]));
					}
				}
				else if (fields[i].Type != FunctionType.None)
				{
					// The function is rebuilt over the reparented base field so it reads the
					// sub-query's column, keeping the original type and alias.
					returnValue.m_fields.Add(new Function(new[] { subQuery.Reparent(fields[i].BaseField) }, fields[i].Type, fields[i].Alias));
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Returns true if the specified query is an instance of a SelectQuery type.
		/// </summary>
		/// <param name="query">The query to check.</param>
		/// <returns>Returns true if the query is a select query.</returns>
		internal static bool IsSelectQuery(Query query)
		{
			// Throws NullReferenceException on a null query.
			switch (query.QueryCommand)
			{
				case QueryType.Select:
				case QueryType.SelectDistinct:
				case QueryType.Union:
				case QueryType.UnionAll:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a new select query selecting all fields from the specified table.
		/// </summary>
		/// <param name="table">The table whose fields you want to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectAllFrom(Table table)
		{
			return SelectAllFrom(-1, table);
		}

		/// <summary>
		/// Returns a new select query selecting all fields from the specified table.
		/// </summary>
		/// <param name="top">The maximum number of rows to return.</param>
		/// <param name="table">The table whose fields you want to select.</param>
		/// <returns>Returns a new select query.</returns>
		public static SelectQuery SelectAllFrom(int top, Table table)
		{
			// The table goes into both lists: m_tables gives the FROM source and
			// m_selectAllFromTables marks it for selecting all columns.
			return new SelectQuery(false, top) { m_tables = { table }, m_selectAllFromTables ={ table } };
		}

		/// <summary>
		/// Returns a new select query selecting all fields from the specified tables.
		/// </summary>
		/// <param name="tables">The tables from which to return all fields.</param>
		/// <returns>Returns a new select query.</returns>
		public static JoinableQuery SelectAllFrom(params Table[] tables)
		{
			return SelectAllFrom(-1, tables);
		}

		/// <summary>
		/// Returns a new select query selecting all fields from the specified tables.
		/// </summary>
		/// <param name="top">The maximum number of rows to return.</param>
		/// <param name="tables">The tables from which to return all fields.</param>
		/// <returns>Returns a new select query.</returns>
		public static JoinableQuery SelectAllFrom(int top, params Table[] tables)
		{
			var query = new SelectQuery(false, top);

			// An empty array yields a select with no tables.
			foreach (var table in tables)
			{
				query.m_tables.Add(table);
				query.m_selectAllFromTables.Add(table);
			}

			return query;
		}

		/// <summary>
		/// Returns a new update query wtih the specified field and value.
		/// </summary>
		/// <param name="field">The field to update.</param>
		/// <param name="value">The value with which to update the field.</param>
		/// <returns>Returns an UpdateQuery with the specified field and parameter.</returns>
		public static UpdateQuery Update(Field field, object value)
		{
            // Wraps the single pair in arrays so the array overload applies the same checks.
            Field[] fields = { field };
			object[] values = { value };

			return Update(fields, values);
		}

		/// <summary>
		/// Returns an update query with the specified fields and values.
		/// </summary>
		/// <param name="fields">The fields to update.</param>
		/// <param name="values">The values with which to update the fields.</param>
		/// <returns>Returns a new UpdateQuery with the specified fields and parameters.</returns>
		public static UpdateQuery Update(Field[] fields, object[] values)
		{
			if (fields == null)
			{
				throw new ArgumentNullException("fields");
			}

			if (values == null)
			{
				throw new ArgumentNullException("values");
			}

			if (fields.Length != values.Length)
			{
				throw new ArgumentException(string.Format("The number of fields supplied ({0}) does not match the number of values ({1})", fields.Length, values.Length));
			}

			if (fields.Length == 0)
			{
				throw new ArgumentException("Cannot create an update query with no fields or values.");
			}

			// The first field's table becomes the update target; later fields are not checked
			// against it.
			var returnValue = new UpdateQuery(fields[0].Table);

			for (int i = 0; i < fields.Length; ++i)
			{
				// Dictionary.Add throws on a duplicate field.
				returnValue.InsertValues.Add(fields[i], values[i]);
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a new insert query with the specified fields and the specified values.
		/// </summary>
		/// <param name="fields">The fields to insert.</param>
		/// <param name="values">The values with which to insert the fields.</param>
		/// <returns>Returns a new InsertQuery with the specified fields and values.</returns>
		public static InsertQuery Insert(Field[] fields, params object[] values)
		{
			return Insert(false, fields, values);
		}

		/// <summary>
		/// Returns a new insert query that inserts rows from a subquery.
		/// </summary>
		/// <param name="fields">The fields to insert.</param>
		/// <param name="subQuery">The query from which to retrieve values to insert.</param>
		/// <returns>Returns an InsertQuery.</returns>
		public static InsertQuery Insert(Field[] fields, Query subQuery)
		{
			// The fields array is passed as its own values only to pass the count and emptiness
			// checks; real values come from the sub-query.
			var returnValue = Insert(false, fields, (object[]) fields);

            // This check runs after the insert query is built, so a bad sub-query still throws
            // before anything is returned.
            if (subQuery.QueryCommand != QueryType.Select && subQuery.QueryCommand != QueryType.SelectDistinct)
            {
                throw new ArgumentException("Cannot use a non-select query as a sub-query in a select statement.");
            }

			returnValue.m_subSelectQueries.Add(subQuery);

			foreach (IQueryField field in fields)
			{
				// Each target field is also recorded as a column of the sub-query, found by the
				// sub-query's generated name.
				returnValue.m_fields.Add(new ReparentedField(field, subQuery.Name));
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a new insert query with the specified fields and the specified values.
		/// </summary>
		/// <param name="allowIdentityInsert">Whether to allow identity insert.</param>
		/// <param name="fields">The fields to insert.</param>
		/// <param name="values">The values with which to insert the fields.</param>
		/// <returns>Returns a new InsertQuery with the specified fields and values.</returns>
		public static InsertQuery Insert(bool allowIdentityInsert, Field[] fields, params object[] values)
		{
			if (fields == null)
			{
				throw new ArgumentNullException("fields");
			}

			if (values == null)
			{
				throw new ArgumentNullException("values");
			}

			if (fields.Length != values.Length)
			{
				throw new ArgumentException(string.Format("The number of fields supplied ({0}) does not match the number of values ({1})", fields.Length, values.Length));
			}

			if (fields.Length == 0)
			{
				throw new ArgumentException("Cannot create an insert query with no fields or values.");
			}

			// The first field's table becomes the insert target.
			var returnValue = new InsertQuery(fields[0].Table);

			for (int i = 0; i < fields.Length; ++i)
			{
				returnValue.InsertValues.Add(fields[i], values[i]);
				// Identity insert becomes true if any field being inserted is an identity column.
				returnValue.AllowIdentityInsert = returnValue.AllowIdentityInsert || fields[i].Identity;
			}

			// Identity insert stays on only when the caller allows it and at least one identity
			// field is present.
			returnValue.AllowIdentityInsert &= allowIdentityInsert;

			return returnValue;
		}

		/// <summary>
		/// Adds a 'Having' condition to the query.
		/// </summary>
		/// <param name="conditions">The conditions for the 'Having' clause.</param>
		/// <returns>Returns the query.</returns>
		public Query Having(params Condition[] conditions)
		{
			// Conditions are appended, so repeated calls add to earlier ones.
			m_havingConditions.AddRange(conditions);
			return this;
		}

		/// <summary>
		/// Adds a 'GroupBy' clause specifying the fields to group results by.
		/// </summary>
		/// <param name="fields">The fields to group by.</param>
		/// <returns>Returns the query.</returns>
		public Query GroupBy(params IQueryField[] fields)
		{
			m_groupByfields.AddRange(fields);
			return this;
		}

		/// <summary>
		/// Adds an 'OrderBy...Ascending' clause to the query.
		/// </summary>
		/// <param name="field">The field by which to order the results.</param>
		/// <returns>Returns the query.</returns>
		public Query OrderByAscending(IQueryField field)
		{
			m_orderBy.Add(new OrderBy(field, OrderType.Ascending));
			return this;
		}

		/// <summary>
		/// Adds an 'OrderBy...Descending' clause to the query.
		/// </summary>
		/// <param name="field">The field by which to order the results.</param>
		/// <returns>Returns the query.</returns>
		public Query OrderByDescending(IQueryField field)
		{
			m_orderBy.Add(new OrderBy(field, OrderType.Descending));
			return this;
		}

		/// <summary>
		/// Adds a 'Where' condition to the query.
		/// </summary>
		/// <param name="conditions">The conditions for the 'Where' clause.</param>
		/// <returns>Returns the query.</returns>
		public Query Where(params Condition[] conditions)
		{
			// Repeated calls append conditions, not replace them.
			m_conditions.AddRange(conditions);
			return this;
		}

		/// <summary>
		/// Returns a union query of the specified queries.
		/// </summary>
		/// <param name="queries">The queries to union.</param>
		/// <returns>Returns a new UnionQuery.</returns>
		public static Query Union(params Query[] queries)
		{
			// UnionQuery throws when fewer than two queries are passed.
			return new UnionQuery(false, queries);
		}

		/// <summary>
		/// Returns a union all query of the specified queries.
		/// </summary>
		/// <param name="queries">The queries to union.</param>
		/// <returns>Returns a new UnionQuery.</returns>
		public static Query UnionAll(params Query[] queries)
		{
			return new UnionQuery(true, queries);
		}

		/// <summary>
		/// The type of query.
		/// </summary>
		public enum QueryType
		{
			/// <summary>
			/// Select must stay first: SelectQuery relies on the enum default to mean a plain
			/// select.
			/// </summary>
			Select,
			SelectDistinct,
			Insert,
			Update,
			Delete,
			Union,
			UnionAll
		}
	}
}
