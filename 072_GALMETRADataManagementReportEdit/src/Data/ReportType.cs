/*
 * Report kinds stored as integers in the Type column; Unknown marks values outside this set.
 */
namespace GALMETRA.DataManagement.ReportEditor.Data
{
    public enum ReportType
    {
        Unknown = -1,
        Station = 10,
        Query = 11,
        Map = 12,
        CrossSection = 13,
        _3DView = 14,
        BHLP = 15,
        Plot = 19
    }
}
