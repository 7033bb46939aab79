/*
 * Represents single-line text with an insertion point, height, width factor, rotation and
 * alignment flags. ShiftScaleRotate finds the new height, width factor and rotation by sending two
 * unit probe points through the insert chain along with the insertion point. Binary output
 * converts the angle to radians, while DXF output keeps degrees.
 */
using System;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_TEXT : DXF_BASE
		{
			public double m_x;
			public double m_y;
			public double m_z;

			public double Z => CalculateZ(m_x,m_y,m_z);

			public double m_text_height;
			public double m_x_scale;

			/// <summary>
			/// Stored from codes 72 and 73 by casting the integer, so values outside the enum's
			/// range are kept as plain numbers.
			/// </summary>
			public enum HFlags { LeftJustified, Centered, RightJustified, Aligned, Middle, Fit};
			public HFlags m_textHFlags;
			public enum VFlags {Baseline, Bottom, Middle, Top};
			public VFlags m_textVFlags;
			public double m_angle;
			/// <summary>
			/// Written to binary just before Text; starts at 0.
			/// </summary>
			public int m_text_len;
			public string Text { get; set; }

			public DXF_TEXT()
			{

				m_x = m_y = m_z = _UNDEFINED_VALUE;
				m_text_height = 1.0;
				m_angle = 0.0;
				Text = (null);
				m_text_len = 0;
				m_x_scale = 1.0;
				m_textHFlags = HFlags.LeftJustified;
				m_textVFlags = VFlags.Baseline;
				m_tag = _TEXT_ENTITY;
			}
			public override DXF_BASE Copy()
			{
				DXF_TEXT x = new DXF_TEXT();
				CopyBaseFields(this, x);

				x.m_x           = m_x;
				x.m_y           = m_y;
				x.m_z           = m_z;
				x.m_text_height = m_text_height;
				x.m_x_scale     = m_x_scale;
				x.m_textHFlags  = m_textHFlags;
				x.m_textVFlags  = m_textVFlags;
				x.m_angle       = m_angle;
				x.m_text_len    = m_text_len;
				x.Text          = Text;
				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_TEXT x = (this.Copy() as DXF_TEXT);
				// One probe lies one unit along the text direction and the other one unit across
				// it, both measured from the insertion point.
				double x1 = x.m_x + Math.Cos(Math.PI/180.0*m_angle);
				double y1 = x.m_y + Math.Sin(Math.PI / 180.0 * m_angle);
				double z1 = x.Z;

				double x2 = x.m_x - Math.Sin(Math.PI / 180.0 * m_angle);
				double y2 = x.m_y + Math.Cos(Math.PI / 180.0 * m_angle);
				double z2 = x.Z;

				DxfReader.ShiftScaleRotate(ref x.m_x, ref x.m_y, ref x.m_z, insert);
				DxfReader.ShiftScaleRotate(ref x1, ref y1, ref z1, insert);
				DxfReader.ShiftScaleRotate(ref x2, ref y2, ref z2, insert);

				// The ratios are taken after the transform. With angle 0 and insert scales of 2 in
				// x and 1 in y, the along probe ends 2 away and the across probe 1 away. The width
				// factor therefore doubles, the height is unchanged and the angle stays 0.
				x.m_x_scale *= Math.Sqrt((x1 - x.m_x) * (x1 - x.m_x) + (y1 - x.m_y) * (y1 - x.m_y)) / Math.Sqrt((x2 - x.m_x) * (x2 - x.m_x) + (y2 - x.m_y) * (y2 - x.m_y));
				x.m_text_height *= Math.Sqrt((x2 - x.m_x) * (x2 - x.m_x) + (y2 - x.m_y) * (y2 - x.m_y));
				// Atan2 gives the new angle in degrees, between -180 and 180.
				x.m_angle = Math.Atan2((y1 - x.m_y), (x1 - x.m_x)) * 180.0 / Math.PI;

				return x;
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				double new_x, new_y, new_z, new_angle;

				new_x = m_x;
				new_y = m_y;
				new_z = Z;
				new_angle = m_angle;

				Transform(m_x, m_y, Z ,m_angle, out new_x, out new_y, out new_z, out new_angle);

				new_angle = new_angle * Math.PI / 180;
				base.save_to_bin(bin_file);
				// Record after tag and color: x, y, text length, text, height, width factor,
				// horizontal and vertical flags as ints, and the angle in radians.
				bin_file.Write(new_x);
				bin_file.Write(new_y);
				bin_file.Write(m_text_len);
				bin_file.Write(this.Text);
				bin_file.Write(m_text_height);
				bin_file.Write(m_x_scale);
				bin_file.Write((int)m_textHFlags);
				bin_file.Write((int)m_textVFlags);
				bin_file.Write(new_angle);
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1, angle1;

				x1 = m_x;
				y1 = m_y;
				z1 = Z;
				angle1 = m_angle;
				Transform(m_x, m_y, Z, m_angle, out x1, out y1, out z1, out angle1);

				write_to_DXF(dxf, 0, "TEXT");
				base.save_to_DXF(dxf);
				write_to_DXF(dxf, 1, Text);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
				write_to_DXF(dxf, SEQEND, m_text_height);
				write_to_DXF(dxf, SIXTY_SIX, m_x_scale);
				write_to_DXF(dxf, BLOCK, angle1);
				write_to_DXF(dxf, 72, (int)m_textHFlags);
				write_to_DXF(dxf, 73, (int)m_textVFlags);
			}
		};
	}
}
