/*
 * Renders well-profile images to files through one BHLPPanel, whose design is set up in the
 * constructor and reused. Each call looks up a station, points the design at it, may fix the depth
 * window, and writes the panel to a vector or bitmap file. Design settings made by one call stay
 * on the shared panel for the next call.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.WellProfiles;
using IStation = GALMETRA.DataManagement.Core.IStation;
using IStationGroup = GALMETRA.DataManagement.Core.IStationGroup;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
	public partial class BHLPImageCreator: PrintReportToPowePoint.IBHLPImageCreator
	{
		BHLPPanel m_panel = new BHLPPanel();

		public BHLPImageCreator(IBHLPDesign design, int width, int height)
		{
			m_panel.Design = design;
			m_panel.Width = width;
			m_panel.Height = height;
		}

		public void CreateImage(string imageFilePath, int stationId)
		{
			Core.IStation station = BaseServices.Stations.GetStationById(stationId, true);
			m_panel.Design.SetStation(station);
			GenerateFile(imageFilePath);
		}

		public void CreateImage(string imageFilePath, int stationId, double maxDepth)
		{
			Core.IStation station = BaseServices.Stations.GetStationById(stationId, true);
			m_panel.Design.SetStation(station);
			// Turns off automatic extents so the explicit Top and Bottom apply; the one-depth
			// overload does not reset them itself.
			m_panel.Design.UseTrueExtents = false;
			m_panel.Design.Top = m_panel.Design.TrueExtents.Top;
			m_panel.Design.Bottom = maxDepth;
			GenerateFile(imageFilePath);
		}

		public List<string> CreateImages(string imageFilePath, int stationId, double depthPerPage)
		{
			Core.IStation station = BaseServices.Stations.GetStationById(stationId, true);
			// MaxTrueDepth represents theoretical well bottom based on all data in well
			m_panel.Design.SetStation(station);
			// The bottom of the full-data extents becomes the maximum depth passed to the
			// four-argument overload.
			double maxTrueDepth = m_panel.Design.TrueExtents.Bottom;

			// CreateImages using theoretical well bottom depth as maximum depth.
			return CreateImages(imageFilePath, stationId, depthPerPage, maxTrueDepth);
		}

		public double GetWellProfileMaxDepth(IStationGroup group)
		{
			// Starting at 0 means an empty group returns 0 and the result is never negative; the
			// design is left set to the last station visited.
			double depth = 0;
			foreach (IStation station in BaseServices.Stations.GetGroupStations(group, false))
			{
				m_panel.Design.SetStation(station);
				depth = Math.Max(depth, m_panel.Design.TrueExtents.Bottom);
			}
			return depth;
		}

		private void GenerateFile(string filePath)
		{
			// The extension check ignores case: out.EMF is drawn as a vector file, while out.png
			// or any other name becomes a bitmap.
			if (filePath.EndsWith(".emf", StringComparison.InvariantCultureIgnoreCase))
			{
				m_panel.DrawToVectorFile(filePath, false);
			}
			else
			{
				m_panel.DrawToBitmapFile(filePath);
			}
		}
	}
}
