/*
 * Declares two callback types: ImportProgress, which IDataImport.ImportProgressEvent uses and
 * which receives a sender and an ImportProgressEvent, and a handler that receives a single
 * ValidationLog.
 */
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    #region ImportProgressEvent

    public delegate void ImportProgress(object sender, ImportProgressEvent eventArg);

    #endregion
}

namespace GALMETRA.DataManagement.ImportChemicalData
{
    #region ValidatationEventHandler
    public delegate void ValidatationEventHandler(ValidationLog validationLog);
    #endregion
}
