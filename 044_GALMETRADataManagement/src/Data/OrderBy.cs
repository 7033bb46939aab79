namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents an OrderBy clause for sorting query results.
	/// </summary>
	public struct OrderBy
	{
		private readonly IQueryField m_field;
		private readonly OrderType m_type;

		/// <summary>
		/// Gets the field to sort on.
		/// </summary>
		public IQueryField Field
		{
			get
			{
				return m_field;
			}
		}

		/// <summary>
		/// Gets the type or direction of the sort.
		/// </summary>
		public OrderType Type
		{
			get
			{
				return m_type;
			}
		}

		/// <summary>
		/// Initializes a new instance of an OrderBy struct.
		/// </summary>
		/// <param name="field">The field upon which to perform the ordering.</param>
		/// <param name="type">The type of ordering to specify.</param>
		public OrderBy(IQueryField field, OrderType type)
		{
			// Stored as given; a null field is not rejected.
			m_field = field;
			m_type = type;
		}
	}

	/// <summary>
	/// Contains extension methods related to the OrderType enumeration
	/// and the OrderBy structures.
	/// </summary>
	internal static class OrderByExtensions
	{
		/// <summary>
		/// Converts an OrderType into a SQL statement fragment.
		/// </summary>
		/// <param name="orderType">The enumeration value upon which to operate.</param>
		/// <returns>Returns the type as a SQL string.</returns>
		public static string ToSql(this OrderType orderType)
		{
			// Any value other than Ascending maps to DESC.
			if (orderType == OrderType.Ascending)
			{
				return "ASC";
			}
			else
			{
				return "DESC";
			}
		}
	}
}
