namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Settings-path sections of a scene object (the same paths as StringKey.Path_*).
    /// </summary>
    public static class PathManager
    {
        public const string PATH_STYLE = "/Style";
    }
}
