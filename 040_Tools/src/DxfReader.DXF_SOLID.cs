/*
 * Represents a four-corner filled shape and carries it through block expansion and DXF output.
 * ShiftScaleRotate moves each corner on its own. It has no save_to_bin override, so its binary
 * record is just the tag and color written by DXF_BASE. Heights are the stored m_z values;
 * CalculateZ is not used.
 */
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_SOLID : DXF_BASE
		{
			public double m_x1;
			public double m_y1;
			public double m_z1;
			public double m_x2;
			public double m_y2;
			public double m_z2;
			public double m_x3;
			public double m_y3;
			public double m_z3;
			public double m_x4;
			public double m_y4;
			public double m_z4;

			public DXF_SOLID()
			{
				// Corners default to 0; only the tag is set here.
				m_tag = _SOLID_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_SOLID x = new DXF_SOLID();
				CopyBaseFields(this, x);
				x.DxfColor = DxfColor;
				x.m_tag = m_tag;
				x.LayerName = LayerName;
				x.Coord_Type(m_coord_type);
				x.m_x1 = this.m_x1;
				x.m_y1 = this.m_y1;
				x.m_z1 = this.m_z1;
				x.m_x2 = this.m_x2;
				x.m_y2 = this.m_y2;
				x.m_z2 = this.m_z2;
				x.m_x3 = this.m_x3;
				x.m_y3 = this.m_y3;
				x.m_z3 = this.m_z3;
				x.m_x4 = this.m_x4;
				x.m_y4 = this.m_y4;
				x.m_z4 = this.m_z4;

				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_SOLID x = this.Copy() as DXF_SOLID;
				DxfReader.ShiftScaleRotate(ref x.m_x1, ref x.m_y1, ref x.m_z1, insert);
				DxfReader.ShiftScaleRotate(ref x.m_x2, ref x.m_y2, ref x.m_z2, insert);
				DxfReader.ShiftScaleRotate(ref x.m_x3, ref x.m_y3, ref x.m_z3, insert);
				DxfReader.ShiftScaleRotate(ref x.m_x4, ref x.m_y4, ref x.m_z4, insert);
				return x;
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1, x2, y2, z2, x3, y3, z3, x4, y4, z4;

				x1 = m_x1;
				y1 = m_y1;
				z1 = m_z1;

				x2 = m_x2;
				y2 = m_y2;
				z2 = m_z2;

				x3 = m_x3;
				y3 = m_y3;
				z3 = m_z3;

				x4 = m_x4;
				y4 = m_y4;
				z4 = m_z4;

				// Transform returns its inputs, so x1 to z4 equal the fields.
				Transform(m_x1, m_y1, m_z1, out x1, out y1, out z1);
				Transform(m_x2, m_y2, m_z2, out x2, out y2, out z2);
				Transform(m_x3, m_y3, m_z3, out x3, out y3, out z3);
				Transform(m_x4, m_y4, m_z4, out x4, out y4, out z4);

				write_to_DXF(dxf, 0, "SOLID");
				base.save_to_DXF(dxf);
				// Uses the same group codes as 3DFACE, 10 to 33, written through token constants
				// whose values equal them. Unlike the face, no code 70 follows.
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
				write_to_DXF(dxf, HEAD_VAR, x2);
				write_to_DXF(dxf, INSERT, y2);
				write_to_DXF(dxf, SIX, z2);
				write_to_DXF(dxf, TEN, x3);
				write_to_DXF(dxf, CIRCLE, y3);
				write_to_DXF(dxf, TWELVE, z3);
				write_to_DXF(dxf, TWENTY, x4);
				write_to_DXF(dxf, ARC, y4);
				write_to_DXF(dxf, THIRTEEN, z4);
			}
		};
		
	}
}
