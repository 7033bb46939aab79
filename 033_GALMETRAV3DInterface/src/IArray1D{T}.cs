/*
 * Declares the same one-dimensional array contract as IArray1D, made generic over the element type
 * T.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IArray1D<T>
    {
        int GetLength(int dimension);
        int Length { get; }
        bool ReverseRows { get; }
        T this[int index] { get; set; }
        T[] ArrayCopy();
    }
}
