namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a delete query.
	/// </summary>
	public class DeleteQuery : Query
	{
		/// <summary>
		/// Protected constructor for serialization purposes.
		/// </summary>
		protected DeleteQuery()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DeleteQuery type.
		/// </summary>
		/// <param name="table">The table from which to delete rows.</param>
		public DeleteQuery(Table table)
		{
			// The single table is the one rows are deleted from.
			m_tables.Add(table);
		}

		/// <summary>
		/// Returns the type of the query.
		/// </summary>
		public override QueryType QueryCommand
		{
			get
			{
				return QueryType.Delete;
			}
		}
	}
}
