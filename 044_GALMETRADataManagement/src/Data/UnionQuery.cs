using System;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a union or union all query.
	/// </summary>
	public class UnionQuery : Query
	{
		/// <summary>
		/// Union by default; set to UnionAll only when all duplicates are kept.
		/// </summary>
		private readonly QueryType m_type = QueryType.Union;

		/// <summary>
		/// Initializes a new instance of the UnionQuery class. On construction, fields as expected
		/// from the first query are added to the returned fields list.
		/// </summary>
		/// <param name="all">Whether to include duplicate values.</param>
		/// <param name="queries">The queries to union. This type can only be used on queries that have the same columns selected.</param>
		public UnionQuery(bool all, params Query[] queries)
		{
			if (queries == null)
			{
				throw new ArgumentNullException("queries", "An array of Query objects of length >= 2 is required to construct a UnionQuery.");
			}

			// A union needs at least two queries.
			if (queries.Length < 2)
			{
				throw new ArgumentException("An array of Query objects of length >= 2 is required to construct a UnionQuery.", "queries");
			}

			m_subQueries.AddRange(queries);

			// Fields to be returned are only what are selected in the first query.
			foreach (var field in m_subQueries[0].Fields)
			{
				// Reparent names each field after this union's generated name, so outer queries
				// read the union's columns.
				m_fields.Add(Reparent(field));
			}

			if (all)
			{
				m_type = QueryType.UnionAll;
			}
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
	}
}
