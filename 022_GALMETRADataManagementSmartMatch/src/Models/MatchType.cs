/*
 * Names five match kinds; None is the enum's default zero value.
 */
namespace GALMETRA.DataManagement.SmartMatching.Models
{
    public enum MatchType
    {
        None,
        Exact,
        Cas,
        Alias,
        Fuzzy
    }
}
