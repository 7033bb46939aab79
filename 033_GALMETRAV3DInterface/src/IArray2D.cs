/*
 * Declares a generic two-dimensional array that is addressed by row and column, with length and
 * ReverseRows queries.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IArray2D<T>
    {
        int GetLength(int dimension);

        int Length { get; }
        bool ReverseRows { get; }

        T this[int row, int column] { get; set; }
    }
}
