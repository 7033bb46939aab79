/*
 * A static Transform that copies the coordinates unchanged; coord_type is not read.
 */
namespace Tools
{
	public partial class DxfReader
	{
		static void Transform(double old_x, double old_y, double old_z, out double new_x, out double new_y, out double new_z, int coord_type)
		{
			new_x = old_x;
			new_y = old_y;
			new_z = old_z;
		}
	}
}
