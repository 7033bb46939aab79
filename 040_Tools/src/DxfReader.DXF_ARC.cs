/*
 * Represents an arc by centre, radius and start and end angles in degrees, and carries it through
 * block expansion and output. Under equal x and y insert scales ShiftScaleRotate keeps it an arc
 * and turns it by the angles of the insert chain. Otherwise it samples the arc into a
 * DXF_POLYLINE, because an unequally scaled arc is no longer circular. save_to_bin and save_to_DXF
 * read the height through CalculateZ, so a ZProvider on the entity can replace the stored m_z.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_ARC : DXF_BASE
		{
			public double m_x;
			public double m_y;
			public double m_z;

			/// <summary>
			/// Height through CalculateZ; equals m_z when no ZProvider is set.
			/// </summary>
			public double Z => CalculateZ(m_x,m_y,m_z);

			public double m_radius;
			/// <summary>
			/// Degrees, as read from group codes 50 and 51; converted to radians only when sampling
			/// or writing binary.
			/// </summary>
			public double m_sangle;
			public double m_eangle;

			public DXF_ARC()
			{
				m_radius = m_y = m_x = 0.0;
				m_sangle = m_eangle = 0.0;
				m_tag = _ARC_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_ARC x = new DXF_ARC();
				CopyBaseFields(this, x);
				DxfColor = DxfColor;
				x.m_tag = m_tag;
				x.LayerName = LayerName;
				x.Coord_Type(m_coord_type);
				x.m_x = this.m_x;
				x.m_y = this.m_y;
				x.m_z = this.m_z;
				x.m_radius = this.m_radius;
				x.m_sangle = this.m_sangle;
				x.m_eangle = this.m_eangle;

				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				// Unequal x and y scales would stretch the arc into part of an ellipse, so it is
				// replaced by MAX_VERTEX straight pieces through MAX_VERTEX + 1 points.
				if(insert.m_scale_x!= insert.m_scale_y)
				{
					DXF_POLYLINE x = new DXF_POLYLINE();
					x.DxfColor = DxfColor;
					x.Coord_Type(m_coord_type);
					double angle_start = m_sangle * Math.PI / 180.0;
					double angle_end = m_eangle * Math.PI / 180.0;
					// Keeps the sweep counterclockwise. A start of 350 and an end of 10 degrees
					// gives an end of 370, a 20 degree sweep and steps of 20/64 = 0.3125 degrees;
					// equal angles give a full turn.
					if (angle_start >= angle_end)
						angle_end = angle_end + 2.0 * Math.PI;
					double angle_total = (angle_end - angle_start)/MAX_VERTEX;
					List<DXF_VERTEX> dxf_vertices = new List<DXF_VERTEX>();
					for (int i = 0; i < MAX_VERTEX+1; i++)
					{
						double angle = angle_start + angle_total * i;
						DXF_VERTEX new_vertex = new DXF_VERTEX();
						// The scale is applied once, in ShiftScaleRotate.
						new_vertex.m_x = m_x + m_radius * Math.Cos(angle);
						new_vertex.m_y = m_y + m_radius * Math.Sin(angle);
						// Every sampled point takes the height at the centre, not at its own x and
						// y.
						new_vertex.m_z = Z;
						DxfReader.ShiftScaleRotate(ref new_vertex.m_x, ref new_vertex.m_y, ref new_vertex.m_z, insert);
						dxf_vertices.Add(new_vertex);
					}
					x.m_vertices = dxf_vertices;
					return x;
					
				}
				else
				{
					DXF_ARC x = (this.Copy() as DXF_ARC);
					// Only this insert's scale_x is applied to the radius, while the centre goes
					// through the whole chain.
					x.m_radius *= insert.m_scale_x;
					DxfReader.ShiftScaleRotate(ref x.m_x, ref x.m_y, ref x.m_z, insert);
					// The angles turn with every insert in the chain, as the centre does.
					for (DXF_INSERT_BLOCK i = insert; i != null; i = i.m_parent_insert)
					{
						x.m_sangle += i.m_angle;
						x.m_eangle += i.m_angle;
					}
					return x;
				}
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				double new_x, new_y, new_z, new_sangle, new_eangle;

				new_x = m_x;
				new_y = m_y;
				new_z = Z;
				new_sangle = m_sangle;
				new_eangle = m_eangle;

				// Transform returns its inputs unchanged, so the second call only repeats the
				// position and fills in the end angle.
				Transform(m_x, m_y, Z, m_sangle, out new_x, out new_y, out new_z, out new_sangle);
				Transform(m_x, m_y, Z, m_eangle, out new_x, out new_y, out new_z, out new_eangle);

				// Binary output holds angles in radians: 90 becomes about 1.5708.
				new_sangle = new_sangle * Math.PI / 180;
				new_eangle = new_eangle * Math.PI / 180;

				base.save_to_bin(bin_file);
				bin_file.Write(new_x);
				bin_file.Write(new_y);
				bin_file.Write(m_radius);
				bin_file.Write(new_sangle);
				bin_file.Write(new_eangle);
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1, sangle1, eangle1;

				x1 = m_x;
				y1 = m_y;
				sangle1 = m_sangle;
				eangle1 = m_eangle;
				z1 = Z;

				Transform(m_x, m_y, Z, m_sangle, out x1, out y1, out z1, out sangle1);
				Transform(m_x, m_y, Z, m_eangle, out x1, out y1, out z1, out eangle1);

				write_to_DXF(dxf, 0, "ARC");
				base.save_to_DXF(dxf);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
				write_to_DXF(dxf, SEQEND, m_radius);

				// An end angle just below zero is pushed out to exactly -0.001. A start of 0 with
				// an end of 360 is also written with an end of -0.001.
				if (eangle1 < 0.0) {
					if (Math.Abs(eangle1) < 1.0e-3)
						eangle1 = -1.0e-3;
				}
				if (sangle1 == 0.0 && eangle1 == 360.0) eangle1 = -1.0e-3;
				write_to_DXF(dxf, BLOCK, sangle1);
				write_to_DXF(dxf, ENDBLK, eangle1);
			}
		};

		
	}
}
