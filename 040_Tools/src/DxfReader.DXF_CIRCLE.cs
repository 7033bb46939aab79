/*
 * Represents a circle by centre and radius and carries it through block expansion and output.
 * Under equal x and y insert scales it stays a circle with a scaled radius; otherwise it is
 * sampled into a DXF_POLYLINE whose ends meet. Output reads the height through CalculateZ, and the
 * binary record holds only x, y and radius.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_CIRCLE : DXF_BASE
		{
			public double m_x;
			public double m_y;
			public double m_z;

			public double Z => CalculateZ(m_x,m_y,m_z);

			public double m_radius;

			public DXF_CIRCLE()
			{
				m_x = m_y = 0.0;
				m_radius = 0.0;
				m_tag = _CIRCLE_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_CIRCLE x = new DXF_CIRCLE();
				CopyBaseFields(this, x);
				x.DxfColor = DxfColor;
				x.m_tag = m_tag;
				x.LayerName = LayerName;
				x.Coord_Type(m_coord_type);
				x.m_x = this.m_x;
				x.m_y = this.m_y;
				x.m_z = this.m_z;
				x.m_radius = this.m_radius;
				return x;

			}
			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				// Unequal scales turn the circle into an ellipse, which is approximated by
				// MAX_VERTEX segments.
				if(insert.m_scale_x != insert.m_scale_y)
				{
					DXF_POLYLINE x = new DXF_POLYLINE();
					x.DxfColor = DxfColor;
					x.Coord_Type(m_coord_type);
					List<DXF_VERTEX> dxf_vertices = new List<DXF_VERTEX>();
					for (int i = 0; i < MAX_VERTEX + 1; i++)
					{
						// Steps are 2π/64. Point 0 and point 64 both sit at angle 0, so the
						// outline closes on itself.
						double angle = 2.0 * Math.PI / MAX_VERTEX * i;
						DXF_VERTEX new_vertex = new DXF_VERTEX();
						// The scale is applied inside ShiftScaleRotate, which gives the
						// ellipse axes.
						new_vertex.m_x = m_x + m_radius * Math.Cos(angle);
						new_vertex.m_y = m_y + m_radius * Math.Sin(angle);
						new_vertex.m_z = Z;
						DxfReader.ShiftScaleRotate(ref new_vertex.m_x, ref new_vertex.m_y, ref new_vertex.m_z, insert);
						dxf_vertices.Add(new_vertex);
					}
					x.m_vertices = dxf_vertices;
					return x;

				}
				else
				{
					DXF_CIRCLE x = this.Copy() as DXF_CIRCLE;
					// The radius takes this insert's scale_x only, while the centre goes through
					// every insert in the chain.
					x.m_radius *= insert.m_scale_x;
					DxfReader.ShiftScaleRotate(ref x.m_x, ref x.m_y, ref x.m_z, insert);
					return x;
				}
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				double new_x, new_y, new_z;

				new_x = m_x;
				new_y = m_y;
				new_z = Z;

				Transform(m_x, m_y, Z, out new_x, out new_y, out new_z);

				// Record layout after the tag and color: x, y, radius, with no height.
				base.save_to_bin(bin_file);
				bin_file.Write(new_x);
				bin_file.Write(new_y);
				bin_file.Write(m_radius);
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1;

				x1 = m_x;
				y1 = m_y;
				z1 = Z;
				Transform(m_x, m_y, Z, out x1, out y1, out z1);
				write_to_DXF(dxf, 0, "CIRCLE");
				base.save_to_DXF(dxf);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
				write_to_DXF(dxf, SEQEND, m_radius);
			}
		};
	}
}
