using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.CrossSectionViewer.Services
{
    /// <summary>
    /// The module's cross-section service as its views and controller call it: the sections of the
    /// project come from the core's store (ModuleServices.CrossSections), opening, loading and saving
    /// them from this module's CrossSectionViewerService. Creating it creates the viewer service and
    /// registers it with the core, so other modules (maps, well profiles) can open sections.
    /// </summary>
    public class CrossSectionService
    {
        private readonly CrossSectionViewerService m_viewer;

        public static CrossSectionService Instance { get; set; }

        public CrossSectionService(IQueryExecuter queryExecuter)
        {
            m_viewer = new CrossSectionViewerService(queryExecuter as IDatabaseAccessor ?? DataAccess.Instance);
            CrossSectionViewerService.Instance = m_viewer;
            ModuleServices.CrossSections.RegisterViewerService(m_viewer);
        }

        public event EventHandler OnCrossSectionsModified
        {
            add { ModuleServices.CrossSections.CrossSectionsModified += value; }
            remove { ModuleServices.CrossSections.CrossSectionsModified -= value; }
        }

        public string CrossSectionFolder => m_viewer.CrossSectionFolder;

        public List<ICrossSection> GetCrossSections() => ModuleServices.CrossSections.GetCrossSections();

        public List<ICrossSection> GetCrossSections(int folderId) => ModuleServices.CrossSections.GetCrossSections(folderId);

        public void DeleteCrossSection(ICrossSection crossSection) => ModuleServices.CrossSections.DeleteCrossSection(crossSection);

        public void RenameCrossSection(ICrossSection crossSection, string newName) => ModuleServices.CrossSections.RenameCrossSection(crossSection, newName);

        public void OpenCrossSection(ICrossSection crossSection) => m_viewer.OpenCrossSection(crossSection);

        public void OpenNewCrossSection() => m_viewer.OpenNewCrossSection();

        public ICrossSectionData GetCrossSectionData(ICrossSection crossSection, out List<string> loadErrors) => m_viewer.GetCrossSectionData(crossSection, out loadErrors);

        public void SaveCrossSection(ICrossSection crossSection, ICrossSectionData data) => m_viewer.SaveCrossSection(crossSection, data);
    }
}
