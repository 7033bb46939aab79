/*
 * Represents a straight segment between two points and carries it through block expansion and
 * output; polylines are reduced to these too. ShiftScaleRotate moves both endpoints, so any insert
 * applies. Output and Length3D read heights through Z1 and Z2, which can come from a ZProvider,
 * while the transform and Length2D use the raw fields.
 */
using System;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_LINE : DXF_BASE
		{
			public double m_x1;
			public double m_y1;
			public double m_z1;

			public double Z1 => CalculateZ(m_x1,m_y1,m_z1);

			public double m_x2;
			public double m_y2;
			public double m_z2;

			public double Z2 => CalculateZ(m_x2, m_y2, m_z2);

			public DXF_LINE()
			{
				// All coordinates start at 0, the _UNDEFINED_VALUE.
				m_x1 = m_y1 = m_z1 = m_x2 = m_y2 = m_z2 = _UNDEFINED_VALUE;
				m_tag = _LINE_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_LINE x = new DXF_LINE();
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

				return x;
			}

			private static Func<double, double> Sqr = (x) => (x * x);

			public double Length2D()
			{
				// Plan length from the raw x and y: (0,0) to (3,4) gives 5.
				return Math.Sqrt(Sqr(m_x1-m_x2)+Sqr(m_y1-m_y2));

			}
			public double Length3D()
			{
				// Adds the height difference from Z1 and Z2, so a ZProvider can change the result.
				return Math.Sqrt(Sqr(m_x1 - m_x2) + Sqr(m_y1 - m_y2)+Sqr(Z1-Z2));

			}
			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_LINE x = (this.Copy() as DXF_LINE);
				DxfReader.ShiftScaleRotate(ref x.m_x1, ref x.m_y1, ref x.m_z1, insert);
				DxfReader.ShiftScaleRotate(ref x.m_x2, ref x.m_y2, ref x.m_z2, insert);
				return x;
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				double x1, y1, z1, x2, y2, z2;

				x1 = m_x1;
				y1 = m_y1;
				z1 = Z1;
				x2 = m_x2;
				y2 = m_y2;
				z2 = Z2;

				Transform(m_x1, m_y1, Z1, out x1, out y1, out z1);
				Transform(m_x2, m_y2, Z2, out x2, out y2, out z2);

				// Record after tag and color: x1, y1, z1, x2, y2, z2.
				base.save_to_bin(bin_file);

				bin_file.Write(x1);
				bin_file.Write(y1);
				bin_file.Write(z1);
				bin_file.Write(x2);
				bin_file.Write(y2);
				bin_file.Write(z2);
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1, x2, y2, z2;

				x1 = m_x1;
				y1 = m_y1;
				z1 = Z1;
				x2 = m_x2;
				y2 = m_y2;
				z2 = Z2;

				Transform(m_x1, m_y1, Z1, out x1, out y1, out z1);
				Transform(m_x2, m_y2, Z2, out x2, out y2, out z2);

				write_to_DXF(dxf, 0, "LINE");
				base.save_to_DXF(dxf);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
				write_to_DXF(dxf, HEAD_VAR, x2);
				write_to_DXF(dxf, INSERT, y2);
				write_to_DXF(dxf, SIX, z2);
			}
		};

		
	}
}
