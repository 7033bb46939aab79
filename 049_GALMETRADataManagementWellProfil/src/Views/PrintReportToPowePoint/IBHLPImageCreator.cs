/*
 * Declares how well-profile images are written for a station: either one image at a path, or a
 * list of strings split by depth per page, each with an optional maximum depth.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.WellProfileModule.Views.PrintReportToPowePoint
{
    public interface IBHLPImageCreator
    {
        void CreateImage(string imageFilePath, int stationId);
        void CreateImage(string imageFilePath, int stationId, double maxDepth);
        List<string> CreateImages(string imageFilePath, int stationId, double depthPerPage);
        List<string> CreateImages(string imageFilePath, int stationId, double depthPerPage, double maxDepth);
        double GetWellProfileMaxDepth(IStationGroup group);
    }
}
