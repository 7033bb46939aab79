using System;

namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a query that can have joins.
	/// </summary>
	public abstract class JoinableQuery : Query
	{
		/// <summary>
		/// Adds an inner join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' table specified.</param>
		/// <param name="field2">The parent's field with which to join the 'Join' table.</param>
		/// <returns>Returns the query.</returns>
		[Obsolete("Use InnerJoin(Table, Table, Condition) instead.")]
		public JoinableQuery Join(Field field1, Field field2)
		{
			// Both tables are taken from the fields, and no condition object is set.
			m_joinParameters.Add(new JoinParameters(JoinType.Inner, field1, field2));
			return this;
		}

		/// <summary>
		/// Adds an inner join to the query.
		/// </summary>
		/// <param name="table1">The first table in the join.</param>
		/// <param name="table2">The second table in the join.</param>
		/// <param name="condition">The condition that must be met for the join.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery InnerJoin(Table table1, Table table2, Condition condition)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Inner, table1, table2, condition));
			return this;
		}

		/// <summary>
		/// Adds an inner join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' described in the subquery.</param>
		/// <param name="query">The subquery.</param>
		/// <param name="field2">The field from the sub-query.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery InnerJoin(Field field1, Query query, IQueryField field2)
		{
			// The sub-query field is wrapped with the sub-query's name so it refers to the
			// sub-query's alias in the join.
			m_joinParameters.Add(new JoinParameters(JoinType.Inner, field1, query, new ReparentedField(field2, query.Name)));
			return this;
		}

		/// <summary>
		/// Adds an inner join to the query.
		/// </summary>
		/// <param name="field1">The fields from the 'Join' described in the subquery.</param>
		/// <param name="query">The subquery.</param>
		/// <param name="field2">The fields from the sub-query.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery InnerJoin(Field[] field1, Query query, IQueryField[] field2)
		{
			// Each sub-query field is wrapped with the sub-query name; JoinParameters pairs them
			// with field1 by index.
			IQueryField[] fields2 = new IQueryField[field2.Length];

			for (int i = 0; i < field2.Length; ++i)
			{
				fields2[i] = new ReparentedField(field2[i], query.Name);
			}

			m_joinParameters.Add(new JoinParameters(JoinType.Inner, field1, query, fields2));
			return this;
		}

		/// <summary>
		/// Adds a left join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' table specified.</param>
		/// <param name="field2">The parent's field with which to join the 'Join' table.</param>
		/// <returns>Returns the query.</returns>
		[Obsolete("Use LeftJoin(Table, Table, Condition) instead.")]
		public JoinableQuery LeftJoin(Field field1, Field field2)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Left, field1, field2));
			return this;
		}

		/// <summary>
		/// Adds a left join to the query.
		/// </summary>
		/// <param name="table1">The first table in the join.</param>
		/// <param name="table2">The second table in the join.</param>
		/// <param name="condition">The condition that must be met for the join.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery LeftJoin(Table table1, Table table2, Condition condition)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Left, table1, table2, condition));
			return this;
		}

		/// <summary>
		/// Adds a left join to the query.
		/// </summary>
		/// <param name="table2">The table in the join.</param>
		/// <param name="condition">The condition that must be met for the join.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery LeftJoin(Table table2, Condition condition)
		{
			// A null first table makes the left side of the join an empty string.
			m_joinParameters.Add(new JoinParameters(JoinType.Left, null, table2, condition));
			return this;
		}

		/// <summary>
		/// Adds a left join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' described in the subquery.</param>
		/// <param name="query">The subquery.</param>
		/// <param name="field2">The field from the sub-query.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery LeftJoin(Field field1, Query query, IQueryField field2)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Left, field1, query, new ReparentedField(field2, query.Name)));
			return this;
		}

		/// <summary>
		/// Adds a left join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' described in the subquery.</param>
		/// <param name="query">The subquery.</param>
		/// <param name="field2">The field from the sub-query.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery LeftJoin(Field[] field1, Query query, IQueryField[] field2)
		{
			// The pairing works as in InnerJoin: field1 and field2 are matched by index.
			IQueryField[] fields2 = new IQueryField[field2.Length];

			for (int i = 0; i < field2.Length; ++i)
			{
				fields2[i] = new ReparentedField(field2[i], query.Name);
			}

			m_joinParameters.Add(new JoinParameters(JoinType.Left, field1, query, fields2));
			return this;
		}

		/// <summary>
		/// Adds a right join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' table specified.</param>
		/// <param name="field2">The parent's field with which to join the 'Join' table.</param>
		/// <returns>Returns the query.</returns>
		[Obsolete("Use RightJoin(Table, Table, Condition) instead.")]
		public JoinableQuery RightJoin(Field field1, Field field2)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Right, field1, field2));
			return this;
		}

		/// <summary>
		/// Adds a right join to the query.
		/// </summary>
		/// <param name="table1">The first table in the join.</param>
		/// <param name="table2">The second table in the join.</param>
		/// <param name="condition">The condition that must be met for the join.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery RightJoin(Table table1, Table table2, Condition condition)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Right, table1, table2, condition));
			return this;
		}

		/// <summary>
		/// Adds an outer join to the query.
		/// </summary>
		/// <param name="field1">The field from the 'Join' table specified.</param>
		/// <param name="field2">The parent's field with which to join the 'Join' table.</param>
		/// <returns>Returns the query.</returns>
		[Obsolete("Use RightJoin(Table, Table, Condition) instead.")]
		public JoinableQuery OuterJoin(Field field1, Field field2)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Outer, field1, field2));
			return this;
		}

		/// <summary>
		/// Adds an outer join to the query.
		/// </summary>
		/// <param name="table1">The first table in the join.</param>
		/// <param name="table2">The second table in the join.</param>
		/// <param name="condition">The condition that must be met for the join.</param>
		/// <returns>Returns the query.</returns>
		public JoinableQuery OuterJoin(Table table1, Table table2, Condition condition)
		{
			m_joinParameters.Add(new JoinParameters(JoinType.Outer, table1, table2, condition));
			return this;
		}
	}
}
