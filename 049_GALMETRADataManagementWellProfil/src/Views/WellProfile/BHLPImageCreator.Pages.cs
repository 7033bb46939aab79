using System;
using System.Collections.Generic;
using System.IO;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
	public partial class BHLPImageCreator
	{
		/// <summary>
		/// One image per page of depthPerPage, from the top of the station's data down to maxDepth:
		/// the pages are the file name with _1, _2, ... before its extension.
		/// </summary>
		public List<string> CreateImages(string imageFilePath, int stationId, double depthPerPage, double maxDepth)
		{
			Core.IStation station = BaseServices.Stations.GetStationById(stationId, true);
			m_panel.Design.SetStation(station);
			double top = m_panel.Design.TrueExtents.Top;
			m_panel.Design.UseTrueExtents = false;

			var files = new List<string>();
			string folder = Path.GetDirectoryName(imageFilePath);
			string name = Path.GetFileNameWithoutExtension(imageFilePath);
			string extension = Path.GetExtension(imageFilePath);
			int page = 1;
			for (double pageTop = top; pageTop < maxDepth || page == 1; pageTop += depthPerPage, page++)
			{
				m_panel.Design.Top = pageTop;
				m_panel.Design.Bottom = depthPerPage > 0 ? Math.Min(pageTop + depthPerPage, Math.Max(maxDepth, pageTop + 1e-6)) : maxDepth;
				string file = Path.Combine(folder, name + "_" + page + extension);
				GenerateFile(file);
				files.Add(file);
				if (depthPerPage <= 0)
					break;
			}
			return files;
		}
	}
}
