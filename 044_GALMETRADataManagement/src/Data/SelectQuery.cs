namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a select query.
	/// </summary>
	public class SelectQuery : JoinableQuery
	{
		/// <summary>
		/// Left at its default, plain Select, unless distinct is requested.
		/// </summary>
		private readonly QueryType m_type;

		internal SelectQuery(bool distinct, int count)
		{
			if (distinct)
			{
				m_type = QueryType.SelectDistinct;
			}

			// A value of -1 means no row limit.
			m_topCount = count;
		}

		/// <summary>
		/// Returns the type of the query.
		/// </summary>
		public override QueryType QueryCommand
		{
			get
			{
				return m_type;
			}
		}

        /// <summary>
        /// Adds fields to the list of fields to select.
        /// </summary>
        /// <param name="fields">The list of fields.</param>
        /// <returns>Returns the SelectQuery.</returns>
		public SelectQuery Select(params IQueryField[] fields)
		{
			foreach (IQueryField field in fields)
			{
				m_fields.Add(field);
			}

			return this;
		}

		/// <summary>
		/// Adds a resurrected field to the current query. The field will be renamed to match the current query.
		/// </summary>
		/// <param name="subQuery">The sub-query from which to resurrect the field.</param>
		/// <param name="fields">The fields to resurrect from the fields.</param>
		/// <returns>Returns the select query.</returns>
		public SelectQuery Select(Query subQuery, params IQueryField[] fields)
		{
            // Union queries are not accepted here, unlike in Query.SelectFromSubQuery.
            if (subQuery.QueryCommand != QueryType.Select && subQuery.QueryCommand != QueryType.SelectDistinct)
            {
                throw new System.ArgumentException("Cannot use a non-select query as a sub-query in a select statement.");
            }

			m_subSelectQueries.Add(subQuery);

			foreach (IQueryField field in fields)
			{
				// Fields the sub-query selects are renamed to its alias; others are kept only if
				// they force an alias.
				if (subQuery.Fields.Contains(field))
				{
					m_fields.Add(new ReparentedField(field, subQuery.Name));
				}
				else if(field.ForceAlias)
				{
					// The base field is reparented and the forced alias reapplied; any other field
					// is dropped without an error.
					m_fields.Add(new ReparentedField(field.BaseField, subQuery.Name).As(field.Alias));
				}
			}

			return this;
		}
	}
}
