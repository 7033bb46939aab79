using System;

namespace GALMETRA.DataManagement.ProjectManager.Services
{
    /// <summary>
    /// Additional exception to provide information for project file read error.
    /// </summary>
    public class ProjectReadException : Exception
    {
        /// <summary>
        /// Keeps the underlying error as InnerException so its details stay available.
        /// </summary>
        public ProjectReadException(string message, Exception inner) : base(message, inner) { }
        public ProjectReadException(string message) : base(message) { }
    }
}
