/*
 * Stores the name of the current interpretation type as a settable string.
 */
namespace GALMETRA.V3D.Interface
{
    public interface IZalnevexInterpretation
    {
        string CurrentInterpretationType { get; set; }
    }
}
