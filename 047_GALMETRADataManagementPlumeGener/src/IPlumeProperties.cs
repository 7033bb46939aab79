/*
 * Internal enums used by the plume module to label data kinds, file open modes and dimension or
 * grid names.
 */
namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    using GALMETRA.Common;

    internal enum TDataType
    {
        dtData,
        dtExtent,
        dtXLoc,
        dtYLoc,
        dtXDeltas,
        dtYDeltas,
        dtElevation,
        /// <summary>
        /// Pinned at 255, apart from the implicit 0–6 run above it, so members added earlier won't
        /// shift it.
        /// </summary>
        dtUnknown = 255
    }

    internal enum TStorageFileMode
    {
        sfmReadOnly,
        sfmWrite,
        sfmReplace,
        sfmNew
    }

    internal enum TNameType
    {
        ntXDim,
        ntYDim,
        ntDeltaX,
        ntDeltaY,
        ntExtent,
        ntXGrid,
        ntYGrid
    }
}
