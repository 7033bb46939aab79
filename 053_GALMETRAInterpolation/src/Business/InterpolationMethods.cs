/*
 * Lists the four interpolation algorithms a caller can choose between.
 */
namespace GALMETRA.Interpolation.Business
{
    public enum InterpolationMethods
    {
        inverseDistance, 
        kriging,
        naturalNeighbor,
        bilinear
    }
}
