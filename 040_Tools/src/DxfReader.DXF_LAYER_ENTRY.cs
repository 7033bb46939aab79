/*
 * Holds one row of the LAYER table: name, on/off flags, color and line type. Entities that carry
 * no color of their own are colored from it. It is not geometry, so ShiftScaleRotate only copies
 * it and save_to_bin writes nothing.
 */
using System.IO;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader
	{
		
		public class DXF_LAYER_ENTRY : DXF_BASE
		{
			public string LineType { get; set; }
			public int m_layer_flags;

			public static int DxfDefaultColor => 1;

			public DXF_LAYER_ENTRY()
			{
				LayerName = "0";
				m_layer_flags = 1; //on
				DxfColor = DxfDefaultColor;
				WinColor = GetWinColor(DxfDefaultColor);
				LineType = ("CONTINUOUS");

				// Each delegate is set here, so CustomZ is not null, unlike in a DxfZProvider
				// built by its own constructor.
				ZProvider = new DxfZProvider() {
					CustomZ = (x, y) => 0.0,
					UseCustomZ = () => false,
					ZFor2DEntities = (x, y) => 0.0
				};
			}
			public override DXF_BASE Copy()
			{
				var layer = new DXF_LAYER_ENTRY();
				CopyBaseFields(this, layer);
				layer.LineType      = (LineType);
				layer.m_layer_flags = m_layer_flags;
				return layer;
			}

			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				return this.Copy() as DXF_LAYER_ENTRY;
			}

			public override void save_to_DXF(StreamWriter dxf)
			{
				// There is no base call, so the layer name goes under code 2 and the code 8 and 62
				// lines of DXF_BASE are not added.
				write_to_DXF(dxf, 0, "LAYER");
				write_to_DXF(dxf, 2, LayerName);
				write_to_DXF(dxf, 70, m_layer_flags);
				write_to_DXF(dxf, 62, DxfColor);
				write_to_DXF(dxf, 6, LineType);
			}

			public override void save_to_bin(BinWriter bin_file)
			{
			}
		};

		
	}
}
