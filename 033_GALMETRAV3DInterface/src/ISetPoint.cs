/*
 * Replaces the point stored at a given index with a new IPoint.
 */
namespace GALMETRA.V3D.Interface
{
    public interface ISetPoint
    {
        void SetPoint(int index, IPoint point);
    }
}
