namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Each data importer uses this interface to read an open file and populates the data
    /// it interacts with.
    /// </summary>
    public interface IReader
    {
        /// <summary>
        /// Reads from a file that is already open and fills the target data.
        /// </summary>
        void Read();
    }
}
