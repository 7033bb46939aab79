/*
 * Gives a scalar test field over a box: the value grows with the squared distance from the box's
 * center axis in X and Y, normalized by the box extents, and ignores z.
 */
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
	class TestDataCube:ICFValue
	{
		string m_name;
		Point3D m_MinPoint;
		Point3D m_MaxPoint;
		public TestDataCube(Point3D minPoint, Point3D maxPoint)
		{
			m_MinPoint = minPoint;
			m_MaxPoint = maxPoint;
		}
		
		#region ICFValue Members

		public string CFValueName
		{

			set
			{
				m_name = value;
			}
		}

		public double this[double x, double y, double z]
		{
			get
			{
				double xc = (m_MinPoint.X + m_MaxPoint.X)/2;
				double yc = (m_MinPoint.Y + m_MaxPoint.Y)/2;
				double h = (m_MaxPoint.X - m_MinPoint.X);
				double w = (m_MaxPoint.Y - m_MinPoint.Y);

				
				// At the center the value is 0; at x = xc + h/2 with y = yc it is 25 × 0.25 =
				// 6.25; a box of zero width in x or y divides by zero.
				return 25 * ((x-xc)*(x-xc)/(h*h) + (y-yc)*(y-yc)/(w*w));
			}
		}

		#endregion
	}
}
