namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// A rule that a source column's values must keep; the numeric, range, required, unique and
    /// possible-values rules derive from it.
    /// </summary>
    public interface IDataValidation
    {
    }
}
