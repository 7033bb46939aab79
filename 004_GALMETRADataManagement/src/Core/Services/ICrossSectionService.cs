/*
 * Declares cross-section operations: listing all cross sections or those of one folder id, lookup
 * by id, rename, delete and a name check, plus a viewer service that is registered and exposed
 * with an availability flag.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ICrossSectionService
    {
        event EventHandler CrossSectionsModified;

        bool ViewerAvailable { get; }
        ICrossSectionViewerService ViewerService { get; }

        void RenameCrossSection(ICrossSection crossSectionFile, string newName);

        bool CrossSectionNameAlreadyExists(string name);

        void DeleteCrossSection(ICrossSection crossSection);

        ICrossSection GetCrossSection(int crossSectionId);

        List<ICrossSection> GetCrossSections();
        List<ICrossSection> GetCrossSections(int folderId);

        void RegisterViewerService(ICrossSectionViewerService service);

        /// <summary>
        /// A C# event can only be raised by the type that declares it, so this public method is how
        /// other code would raise CrossSectionsModified.
        /// </summary>
        void FireCrossSectionsModified();
    }
}
