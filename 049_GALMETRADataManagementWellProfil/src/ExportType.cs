/*
 * Lists three export kinds to choose from: bitmap, vector or PowerPoint.
 */
namespace GALMETRA.DataManagement.WellProfileModule
{
    public enum ExportType
    {
        Bitmap,
        Vector,
        PowerPoint
    }
}
