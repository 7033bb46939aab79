namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents an insert query.
	/// </summary>
	public class InsertQuery : Query
	{
		/// <summary>
		/// Initializes a new instance of the InsertQuery class.
		/// </summary>
		/// <param name="table">The table to use for the insert query.</param>
		public InsertQuery(Table table)
		{
			// The table rows are inserted into.
			m_tables.Add(table);
		}

		/// <summary>
		/// Returns the type of the query.
		/// </summary>
		public override QueryType QueryCommand
		{
			get
			{
				return QueryType.Insert;
			}
		}
	}
}
