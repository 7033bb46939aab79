/*
 * Holds the description of one join and renders its two sides as SQL text. Each constructor fills
 * one shape: two fields, two tables with a condition, a field against a select sub-query, or field
 * arrays against a sub-query folded into one condition. The left and right sides are later
 * rendered either as a bracketed table name or as a parenthesised sub-query; the parser and the
 * parameter list p are passed through so sub-query parameters collect in the same list.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
	internal class JoinParameters
	{
		internal Query m_subQuery1 { get; set; }
		internal Query m_subQuery2 { get; set; }

		public bool TableJoin { get; private set; }
		public JoinType Type { get; private set; }
		public IQueryField Field1 { get; private set; }
		public IQueryField Field2 { get; private set; }
		public Table Table1 { get; private set; }
		public Table Table2 { get; private set; }
		public Condition JoinCondition { get; set; }

		public string GetLeftEntity(IQueryParser parser, List<DataProviderParameter> p, int level)
		{
			if (m_subQuery1 == null)
			{
				if (Table1 == null)
				{
					// LeftJoin(Table, Condition) builds a join with a null first table, so the
					// left side renders as nothing here.
					return string.Empty;
				}

				if (!Table1.Aliased)
				{
					return "[" + Table1.Name + "]";
				}

				return "[" + Table1.Alias + "] AS [" + Table1.Name + "]";
			}

			// The sub-query is parsed one nesting level deeper and named by its generated Name
			// (such as "q3"), the same name ReparentedField uses for its fields.
			return "(" + parser.ParseSubQuery(m_subQuery1, p, level + 1) + ") as " + m_subQuery1.Name;
		}

		public string GetRightEntity(IQueryParser parser, List<DataProviderParameter> p, int level)
		{
			if (m_subQuery2 == null)
			{
				if (!Table2.Aliased)
				{
					return "[" + Table2.Name + "]";
				}

				return "[" + Table2.Alias + "] AS [" + Table2.Name + "]";
			}

			return "(" + parser.ParseSubQuery(m_subQuery2, p, level + 1) + ") as " + m_subQuery2.Name;
		}

		public JoinParameters(JoinType type, Field field1, Field field2)
		{
			if (field1 == null)
			{
				throw new ArgumentNullException("fields1");
			}

			if (field2 == null)
			{
				throw new ArgumentNullException("fields2");
			}

			Table1 = field1.Table;
			Table2 = field2.Table;

			Field1 = field1;
			Field2 = field2;

			Type = type;

			TableJoin = true;
		}

		public JoinParameters(JoinType type, Table table1, Table table2, Condition condition)
		{
			Table1 = table1;
			Table2 = table2;

			JoinCondition = condition;

			Type = type;

			TableJoin = true;
		}

		public JoinParameters(JoinType type, Field field1, Query subQuery, IQueryField field2)
		{
			if (field1 == null)
			{
				throw new ArgumentNullException("field1");
			}

			if (!Query.IsSelectQuery(subQuery))
			{
				throw new ArgumentException("Sub-query must be a select query.");
			}

			m_subQuery2 = subQuery;

			Table1 = field1.Table;

			Field1 = field1;
			Field2 = field2;

			Type = type;

			// Sub-query joins clear this flag; only the table and field constructors set it.
			TableJoin = false;
		}

		public JoinParameters(JoinType type, Field[] field1, Query subQuery, IQueryField[] field2)
		{
			if (field1 == null || field1.Length == 0)
			{
				throw new ArgumentNullException("field1");
			}

			if (!Query.IsSelectQuery(subQuery))
			{
				throw new ArgumentException("Sub-query must be a select query.");
			}

			m_subQuery2 = subQuery;

			Table1 = field1[0].Table;
			Condition[] conditions = new Condition[field1.Length];

			for (int i = 0; i < field1.Length; ++i)
			{
				// field2 is indexed by field1's positions, so it must be at least as long; two
				// pairs give And(Equal(a1,b1), Equal(a2,b2)). Field1 and Field2 stay null here.
				conditions[i] = Condition.Equal(field1[i], field2[i]);
			}

			JoinCondition = Condition.And(conditions);

			Type = type;
			TableJoin = false;
		}
	}
}
