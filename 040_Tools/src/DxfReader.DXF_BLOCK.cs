/*
 * Holds a named group of entities read between BLOCK and ENDBLK, with its base point, so that
 * inserts can place copies of it. Copy is deep, and ShiftScaleRotate transforms each copied entity
 * for one insert. Writing binary emits only the contained entities, and save_to_DXF writes
 * nothing.
 */
using System.Collections.Generic;
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		public class DXF_BLOCK : DXF_BASE
		{
			public double m_x_base;
			public double m_y_base;
			public double m_z_base;
			public List<DXF_BASE> m_entities = new List<DXF_BASE>();

			public int m_flags;
			public string m_name;

			public DXF_BLOCK()
			{

				// The base point stays 0 (_UNDEFINED_VALUE) when codes 10, 20 or 30 are missing.
				m_x_base = m_y_base = m_z_base = _UNDEFINED_VALUE;
				m_flags = 0;
				m_name = "";
				m_tag = _BLOCK_ENTITY;
			}

			public override DXF_BASE Copy()
			{
				DXF_BLOCK x = new DXF_BLOCK();
				CopyBaseFields(this, x);
				x.m_x_base = this.m_x_base;
				x.m_y_base = this.m_y_base;
				x.m_z_base = this.m_z_base;
				x.m_flags = this.m_flags;
				x.m_name = this.m_name;
				x.m_entities = new List<DXF_BASE>();
				foreach (var entity in this.m_entities)
					x.m_entities.Add(entity.Copy());
				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_BLOCK x = (this.Copy() as DXF_BLOCK);

				for (int i = 0; i < m_entities.Count; i++)
					x.m_entities[i] = x.m_entities[i].ShiftScaleRotate(insert);

				return x;
			}

			public override void save_to_bin(BinWriter bin_file)
			{
				foreach (var entity in m_entities) {
					entity.save_to_bin(bin_file);
				}
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
			}
		};


	}
}
