using System.Linq;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Like IOpenMIPersiance.cs but allows for loading immediately
    /// </summary>
    public interface IPersistable
    {
        //
        // Summary:
        //     Saves the open document to another file
        //
        // Parameters:
        //   path:
        //     Path to the file where to save the document
        //
        // Returns:
        //     True if successful
        bool Save (string path);

        //
        // Summary:
        //     Loads the open document from file, but does not retrive properties of documents.
        //     properties are retrived later when IOpenMIPersistence.GetPersistenceProperties
        //     is called.
        //
        // Parameters:
        //   path:
        //     Path to the file with the document to open
        //
        // Returns:
        //     True if successful
        bool Load(string path);
    }
}
