/*
 * Holds one polyline point. It is copied and moved like other entities but has no output beyond
 * the DXF_BASE defaults, and its m_tag stays _UNDEFINED_ENTITY.
 */
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		
		public class DXF_VERTEX : DXF_BASE
		{
			public double m_x;
			public double m_y;
			public double m_z;

			public DXF_VERTEX()
			{
				
				m_x = m_y = m_z = _UNDEFINED_VALUE;
			}
			public override DXF_BASE Copy()
			{
				DXF_VERTEX x = new DXF_VERTEX();
				CopyBaseFields(this, x);
				x.m_x = this.m_x;
				x.m_y = this.m_y;
				x.m_z = this.m_z;
				return x;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_VERTEX x = (this.Copy() as DXF_VERTEX);
				DxfReader.ShiftScaleRotate(ref x.m_x, ref x.m_y, ref x.m_z, insert);
				return x;
			}
		};
	}
}
