/*
 * Declares a cached array object with a path and a dirty flag, and its two events pass the sender
 * and a path string.
 */
namespace GALMETRA.V3D.Interface
{
    public delegate void CubeEvent(object sender, string path);

    public interface ICacheable
    {
        event CubeEvent OnCubeMissing;
        event CubeEvent OnCubeReleasing;

        object Array { get; set;}
        bool IsDirty { get; }
        string Path { get; set; }

        void DropCache();
    }
}
