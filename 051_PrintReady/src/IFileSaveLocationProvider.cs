namespace PrintReady
{
    /// <summary>
    /// Asks the user where an exported file goes and is told when it has been written there.
    /// </summary>
    public interface IFileSaveLocationProvider
    {
        /// <summary>
        /// Returns the path chosen for a file of the given extension (e.g. ".xlsx"), or null or
        /// blank when the user cancelled.
        /// </summary>
        string GetFilePath(string extension);

        /// <summary>
        /// Called after the file has been copied to the chosen path and opened.
        /// </summary>
        void FileCreated();
    }
}
