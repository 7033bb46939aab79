/*
 * Defines how a validation log is rated, which answer the user gave to it, and which kind of
 * answer it asks for.
 */
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public enum ValidationResultType
    {
        Error,
        Information,
        Warning,
        Ok
    }

    /// <summary>
    /// Select is the first member, so an unset selection holds Select by default.
    /// </summary>
    public enum ValidationUserSelection
    {
        Select,
        Append,
        Agreed,
        Replace,
        Reject,
        /// <summary>
        /// The EDD loader's answer to duplicates: the whole file is left out.
        /// </summary>
        SkipFile
    }

    /// <summary>
    /// Several action names end in the answers they allow, such as AppendOrReject, and those
    /// answers are members of ValidationUserSelection. IDataImport.ResolutionSettings keys one
    /// selection by each action type.
    /// </summary>
    public enum ValidationLogActionRequiredType
    {
        NoUserActionNeeded,

        ParameterMapping,

        StationMissingInDB_AppendOrReject,

        TableContainsDuplication_ReplaceOrReject,

        StationNameDuplication_Remove,

        ListItem_AppendOrReject,

        RemoveMappedTableRowsWithErrors,

        RemoveSourceTableRowsWithErrors,

        UserConfirmationRequired
    }
}
