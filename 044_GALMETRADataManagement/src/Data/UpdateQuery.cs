namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents an update query.
	/// </summary>
	public class UpdateQuery : JoinableQuery
	{
		/// <summary>
		/// Initializes a new instance of the UpdateQuery class.
		/// </summary>
		/// <param name="table">The table to update.</param>
		public UpdateQuery(Table table)
		{
			// The first table is the update target; joins may add more.
			m_tables.Add(table);
		}

		/// <summary>
		/// Returns the type of the query.
		/// </summary>
		public override QueryType QueryCommand
		{
			get
			{
				return QueryType.Update;
			}
		}
	}
}
