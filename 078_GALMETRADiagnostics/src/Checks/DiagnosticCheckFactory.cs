using System;
using System.IO;
using GALMETRA.Diagnostics.Interfaces;
using GALMETRA.Diagnostics.Profiles;

namespace GALMETRA.Diagnostics.Checks
{
    /// <summary>
    /// Builds the check that a profile entry names by its type.
    /// </summary>
    public static class DiagnosticCheckFactory
    {
        /// <exception cref="InvalidDataException">The entry names no known kind of check.</exception>
        public static IDiagnosticCheck Create(CheckDefinition definition)
        {
            switch ((definition.Type ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "folderwritable":
                    return new FolderWritableCheck(definition);
                case "freediskspace":
                    return new FreeDiskSpaceCheck(definition);
                case "requiredfiles":
                    return new RequiredFilesCheck(definition);
                default:
                    throw new InvalidDataException("Unknown check type '" + definition.Type + "' in check '" + definition.Name + "'.");
            }
        }
    }
}
