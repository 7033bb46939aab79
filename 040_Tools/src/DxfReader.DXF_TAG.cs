namespace Tools
{
	public partial class DxfReader
	{
		/// <summary>
		/// Names for the entity kinds kept in DXF_BASE.m_tag. They are int constants, not an enum,
		/// because m_tag is an int and is switched on directly.
		/// </summary>
		public static class DXF_TAG
		{
			public const int DXF_TAG_UNKNOWN = _UNDEFINED_ENTITY;
			/// <summary>
			/// An inserted block, raised as one DXF_BLOCK holding the placed entities of a layer.
			/// </summary>
			public const int DXF_TAG_LAYER = _BLOCK_ENTITY;
			public const int LINE = _LINE_ENTITY;
			public const int ARC = _ARC_ENTITY;
			public const int CIRCLE = _CIRCLE_ENTITY;
			public const int FACE_3D = _FACE_3D_ENTITY;
			public const int TEXT = _TEXT_ENTITY;
			public const int SOLID = _SOLID_ENTITY;
			public const int POINT = _POINT_ENTITY;
			public const int PLINE = _PLINE_ENTITY;
			public const int BLOCK = _BLOCK_ENTITY;
			public const int INSERT = _INSERT_ENTITY;
		}
	}
}
