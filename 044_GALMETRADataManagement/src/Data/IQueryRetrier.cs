/*
 * Asks whether a query should be retried at its current timeout, and supplies the timeout to use
 * next.
 */
namespace GALMETRA.DataManagement.Data
{
    public interface IQueryRetrier
    {
        int NewTimeout { get; }

        bool AskToRetry(string query, int currentTimeout);
    }
}
