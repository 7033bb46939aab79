/*
 * Handler signature for import progress; it receives the sender and an ImportProgressEvent.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public delegate void ImportProgress(object sender, ImportProgressEvent eventArg);
}
