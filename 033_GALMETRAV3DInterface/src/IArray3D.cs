/*
 * Declares a generic three-dimensional array that is addressed by layer, row and column, with
 * settable MinValue and MaxValue properties alongside the length queries.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IArray3D<T>
    {
        int GetLength(int dimension);

        int Length { get; }
        bool ReverseRows { get; }

        T this[int layer, int row, int column] { get; set; }

        T MaxValue { get; set; }

        T MinValue { get; set; }
    }
}
