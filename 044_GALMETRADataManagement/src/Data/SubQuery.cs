namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a sub-query.
	/// </summary>
	public class SubQuery : Query
	{
		/// <summary>
		/// Returns the type of the query.
		/// </summary>
		public override QueryType QueryCommand
		{
			// Always reports a plain select, so IsSelectQuery accepts it as a sub-query.
			get
			{
				return QueryType.Select;
			}
		}
	}
}
