namespace GALMETRA.DataManagement.Data
{
	/// <summary>
	/// Represents a retrier for queries that never retries, so that
	/// the query is canceled.
	/// </summary>
	public class QueryCanceler : IQueryRetrier
	{
		/// <summary>
		/// Returns the new timeout value.
		/// </summary>
		public int NewTimeout { get; private set; }

		/// <summary>
		/// Determines whether the query should retry the request.
		/// </summary>
		/// <param name="query">The query for which to determine a retry.</param>
		/// <param name="currentTimeout">The timeout value for which to determine a retry.</param>
		/// <returns>Always returns false; the new timeout is set to the current timeout.</returns>
		public bool AskToRetry(string query, int currentTimeout)
		{
			// Keeps the timeout unchanged; callers reading NewTimeout see the same value.
			NewTimeout = currentTimeout;

			// Never retries, so the query gets canceled.
			return false;
		}
	}
}
