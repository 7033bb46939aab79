/*
 * Enumerates the grid kinds Deformed, Uniform and Deformed_Uniform with the fixed values 0, 1 and
 * 2.
 */
namespace GALMETRA.V3D.Interface
{
    public enum GridType { Deformed = 0, Uniform = 1, Deformed_Uniform = 2 };
}
