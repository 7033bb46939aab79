/*
 * Four states with explicit values, so casts to and from int stay fixed.
 */
namespace GALMETRA.DataManagement.ImportData
{
    public enum ImportSettingsState
    {
        Empty = 0,
        DoenstMatchSource = 1,
        MatchSource = 2,
        InvalidTableAlias = 3
    }
}
