/*
 * Declares four ways to compare two strings, each returning an integer similarity score.
 */
namespace GALMETRA.DataManagement.SmartMatching.Abstractions
{
    public interface IStringSimilarityScorer
    {
        int Ratio(string a, string b);
        int PartialRatio(string a, string b);
        int TokenSortRatio(string a, string b);
        int TokenSetRatio(string a, string b);
    }
}
