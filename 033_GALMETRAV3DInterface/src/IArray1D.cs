/*
 * Declares a one-dimensional double array with indexed access, length queries and a method that
 * returns a double[].
 */
namespace GALMETRA.V3D.Interface
{
    public interface IArray1D
    {
        int GetLength(int dimension);
        int Length { get; }
        bool ReverseRows { get; }
        double this[int index] { get; set; }
        double[] ArrayCopy();
    }
}
