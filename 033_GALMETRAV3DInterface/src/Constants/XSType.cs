namespace GALMETRA.V3D.Interface.Constants
{
    public enum XSType
    {
        /// <summary>
        /// Section along x, and YZ along y; RANDOM follows any path.
        /// </summary>
        XZ = 1,
        YZ = 2,
        RANDOM = 3,
        // Members the callers use.
        ROW = 4,
        COLUMN = 5
    }
}
