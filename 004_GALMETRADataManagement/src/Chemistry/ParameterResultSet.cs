/*
 * Named parameter selections: all, analyzed, or all ions, anions or cations.
 */
namespace GALMETRA.DataManagement.Chemistry
{
    public enum ParameterResultSet
    {
        AllParameters,
        AnalyzedParameters,
        AllIons,
        AllAnions,
        AllCations
    }
}
