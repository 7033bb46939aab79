/*
 * Result of IDataImport.IsValidImportSettings, stating whether saved mapping settings fit the
 * current source.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public enum ImportSettingsState
    {
        Empty,
        DoenstMatchSource,
        MatchSource,
        InvalidTableAlias
    }
}
