/*
 * Immutable key/description pair for a summary statistic; ToString returns the description, so
 * list controls show readable text.
 */
namespace GALMETRA.DataManagement.Chemistry
{
    public class SummaryStats
    {
        public string Key { get; private set; }
        public string Description { get; private set; }

        public SummaryStats(string key, string description)
        {
            Key = key;
            Description = description;
        }

        public override string ToString()
        { return Description; }
    }
}
