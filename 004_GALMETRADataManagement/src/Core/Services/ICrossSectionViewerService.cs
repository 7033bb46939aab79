/*
 * Declares viewer operations for cross sections: a folder path, stations of a cross section,
 * opening a new or existing section, and loading and saving its data.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ICrossSectionViewerService
    {
        string CrossSectionFolder { get; }

        List<IStation> GetStations(ICrossSection crossSection);

        void OpenNewCrossSection();
        /// <summary>
        /// Seeds a new section from a 2D line, its stations and an IGrid3D surface, unlike the
        /// parameterless overload.
        /// </summary>
        void OpenNewCrossSection(List<Point2D> crossSectionLine, List<IStation> stations, IGrid3D groundSurface);
        void OpenCrossSection(ICrossSection crossSection);

        /// <summary>
        /// Load problems come back as an out list of strings next to the returned data, so callers
        /// check both.
        /// </summary>
        ICrossSectionData GetCrossSectionData(ICrossSection crossSection, out List<string> loadErrors);

        void SaveCrossSection(ICrossSection crossSection, ICrossSectionData data);
    }
}
