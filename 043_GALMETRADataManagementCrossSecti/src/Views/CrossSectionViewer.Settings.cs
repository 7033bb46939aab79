using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.CrossSectionViewer.Services;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public partial class CrossSectionViewer
    {
        /// <summary>
        /// Takes the project's viewer settings (axes) again and redraws.
        /// </summary>
        public void ReloadViewerSettings(bool useCachedSettings)
        {
            ViewerSettings settings = CrossSectionViewerService.Instance.GetViewerSettings(useCachedSettings);
            this.crossSectionPanel.AxesSettings.X = settings.HorizontalAxis;
            this.crossSectionPanel.AxesSettings.Y = settings.VerticalAxis;
            this.crossSectionPanel.Invalidate();
        }

        /// <summary>
        /// Opens a new section along the given line (map coordinates) with the given stations; the
        /// line takes its elevations from the surface grid, or without one from the stations.
        /// </summary>
        public void OpenCrossSection(ICrossSection crossSection, List<Point2D> crossSectionLine, List<IStation> stations, IGrid3D groundSurface)
        {
            OpenCrossSection(crossSection);
            m_data.SourceData.CrossSectionLine.Clear();
            foreach (Point2D point in crossSectionLine)
                m_data.SourceData.CrossSectionLine.Add(new Point3D(point.X, point.Y));
            foreach (IStation station in stations)
                m_data.SourceData.AddStation(station);
            m_data.SourceData.UpdateCrossSectionLine(groundSurface);
            m_data.Update();
            this.topologyPanel.UpdateData();
            this.crossSectionPanel.Invalidate();
        }
    }
}
