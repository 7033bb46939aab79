/*
 * Holds an ordered vertex list, built when an arc or circle is sampled under an unequal insert
 * scale. ShiftScaleRotate copies and moves each vertex. save_to_bin splits the list into straight
 * DXF_LINE records, and save_to_DXF writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_POLYLINE : DXF_BASE
		{
			public int m_flags;
			/// <summary>
			/// Must be set before Copy, ShiftScaleRotate or save_to_bin are called, because the
			/// constructor leaves it null.
			/// </summary>
			public List <DXF_VERTEX> m_vertices;

			public DXF_POLYLINE()
			{
				m_tag = _PLINE_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_POLYLINE x = new DXF_POLYLINE();
				CopyBaseFields(this, x);
				List <DXF_VERTEX> dxf_vertices = new List<DXF_VERTEX>();
				foreach (var vertex in m_vertices)
				{
					dxf_vertices.Add(vertex.Copy() as DXF_VERTEX);
				}
				x.m_vertices = dxf_vertices;
				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_POLYLINE x = (this.Copy() as DXF_POLYLINE);
				List<DXF_VERTEX> dxf_vertices = new List<DXF_VERTEX>();
				foreach (var vertex in x.m_vertices)
				{
					dxf_vertices.Add(vertex.ShiftScaleRotate(insert) as DXF_VERTEX);
				}
				x.m_vertices = dxf_vertices;
				return x;
			}

			

			public override void save_to_bin(BinWriter bin_file)
			{
				// n vertices give n - 1 line records with no closing segment: 65 sampled points
				// give 64 lines, and fewer than two give none.
				if (m_vertices.Count > 1) {
					// One line object is reused for every pair, which works because each record is
					// written before the next overwrite.
					DXF_LINE new_line = new DXF_LINE();
					new_line.Coord_Type(m_coord_type);
					new_line.DxfColor = DxfColor;

					for (int i = 0; i < m_vertices.Count - 1; i++) {
						new_line.m_x1 = m_vertices[i].m_x;
						new_line.m_y1 = m_vertices[i].m_y;
						new_line.m_z1 = m_vertices[i].m_z;
						new_line.m_x2 = m_vertices[i + 1].m_x;
						new_line.m_y2 = m_vertices[i + 1].m_y;
						new_line.m_z2 = m_vertices[i + 1].m_z;
						new_line.save_to_bin(bin_file);
					}
				}
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
			}
		};
	}
}
