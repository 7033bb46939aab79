/*
 * Represents a single point with fields x, y and z, moved by ShiftScaleRotate and written to
 * binary and DXF. Unlike arcs and lines, it reads z directly without CalculateZ.
 */
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_POINT : DXF_BASE
		{
			public double x;
			public double y;
			public double z;

			public DXF_POINT()
			{
				x = y = z = _UNDEFINED_VALUE;
				m_tag = _POINT_ENTITY;
			}

			public bool Is2DPoint()
			{
				// Because _UNDEFINED_VALUE is 0, a point at exactly z = 0 also counts as 2D.
				return !IsDefined(z);
			}

			public override DXF_BASE Copy()
			{
				DXF_POINT x = new DXF_POINT();
				CopyBaseFields(this, x);

				x.DxfColor = DxfColor;
				x.m_tag = m_tag;
				x.LayerName = LayerName;
				x.Coord_Type(m_coord_type);
				x.x = this.x;
				x.y = this.y;
				// Plain z means this.z here; the local variable hides only the name x.
				x.z = z;
				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_POINT x = (this.Copy() as DXF_POINT);
				DxfReader.ShiftScaleRotate(ref x.x, ref x.y, ref x.z, insert);
				return x;
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				double x1, y1, z1;

				x1 = x;
				y1 = y;
				z1 = z;

				Transform(x, y, z, out x1, out y1, out z1);

				// Binary record after tag and color: x and y only.
				base.save_to_bin(bin_file);
				bin_file.Write(x1);
				bin_file.Write(y1);
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1;
				x1 = x;
				y1 = y;
				z1 = z;
				Transform(x, y, z, out x1, out y1, out z1);

				write_to_DXF(dxf, 0, "POINT");
				base.save_to_DXF(dxf);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
			}
		};
	}
}
