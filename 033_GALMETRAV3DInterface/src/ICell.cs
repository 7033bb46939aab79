/*
 * Declares a read-only grid cell located by row, column and layer, with zone, active flag, face
 * and cosine.
 */
namespace GALMETRA.V3D.Interface
{
    public interface ICell
    {
        int Row { get; }

        int Column { get; }

        int Layer { get; }

        int Zone { get; }

        bool Active  { get; }

        Face Face { get; }

        double Cosine { get; }
    }
}
