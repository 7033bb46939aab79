/*
 * Ways to draw non-detect values; DoNothing is zero and the default.
 */
namespace GALMETRA.DataManagement.Core.Chemistry
{
    public enum NonDetectRendering
    {
        DoNothing = 0,
        HalfSize = 1,
        NoFill = 2
    }    
}
