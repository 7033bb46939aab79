/*
 * Maps a point to 2D by keeping only its X and Y; the method is virtual so subclasses can override
 * it.
 */
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
	public class Transform32
	{
		public virtual Point2D Transform(IPoint point)
		{
			return new Point2D(point.X, point.Y);
		}
	}
}
