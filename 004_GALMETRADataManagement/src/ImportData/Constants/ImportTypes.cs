/*
 * Lists the kinds of import that IDataImport.ImportType can be set to.
 */
namespace GALMETRA.DataManagement.ImportData.Constants
{
    public enum ImportTypes
    {
        LAS,
        MON,
        EDD,
        Mobile,
        Images,
        General,
        Samples
    }
}
