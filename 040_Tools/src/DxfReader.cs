/*
 * Reads a DXF text file as alternating group-code and value lines and turns its LAYER table,
 * blocks and entities into DXF_BASE objects. parse_dxf passes each SECTION to a parser. Every
 * entity parser reads pairs until the next code 0, consumes it, and leaves the following keyword
 * for its caller. An entity read inside a BLOCK goes into m_current_block, while a top-level one
 * goes to OnEntityParsed listeners. INSERTs are expanded at once from the static s_map_of_blocks,
 * so a block must be read before any insert that names it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using System.Drawing;
using System.Text;
using Tools.Readers;
using Tools.Writers;

namespace Tools
{
	public partial class DxfReader : IReader, IDxfReaderEvents
	{
		/// <summary>
		/// Counts the lines taken by get_tag; a peeked line is counted once, when get_tag takes it.
		/// </summary>
		private int m_dxf_line;
		/// <summary>
		/// The last line get_tag returned, before trimming; null at the end of the file.
		/// </summary>
		private string m_currentLine;
		/// <summary>
		/// Arcs and circles sampled into polylines get this many segments, so MAX_VERTEX + 1 = 65
		/// points.
		/// </summary>
		const int MAX_VERTEX = 64;
		/// <summary>
		/// The extent accumulators start inverted so that the first CHECK_MINX or CHECK_MAXX call
		/// replaces them. parse_dxf resets x and y to ±1e08, and header $EXTMIN and $EXTMAX values
		/// override them at the end of ENTITIES.
		/// </summary>
		double m_minx = +9.9999999e+07;
		double m_miny = +9.9999999e+07;
		double m_minz = +9.9999999e+07;

		double m_maxx = -9.9999999e+07;
		double m_maxy = -9.9999999e+07;
		double m_maxz = -9.9999999e+07;

		/// <summary>
		/// LAYER table rows in file order. set_entity_color searches this list, so a layer read
		/// after an entity cannot color it.
		/// </summary>
		List<DXF_LAYER_ENTRY> m_layer_list;

		/// <summary>
		/// Header $EXTMIN and $EXTMAX values; m_h_var_found tells whether any coordinate was read.
		/// </summary>
		H_VAR m_min_ext;
		H_VAR m_max_ext;
		/// <summary>
		/// Set when the header holds $DWGCODEPAGE followed by a code 3 value.
		/// </summary>
		CodePageHVar m_dxfCodePage;

		/// <summary>
		/// Set by get_tag when ReadLine returns null; each parsing loop checks it after a step and
		/// exits.
		/// </summary>
		bool m_dxf_error = false;

		/// <summary>
		/// Non-null from the first code inside a BLOCK to its ENDBLK. While it is set, entity
		/// parsers add to it instead of raising OnEntityParsed.
		/// </summary>
		DXF_BLOCK m_current_block = null;

		/// <summary>
		/// Zero doubles as the not-given marker, so IsDefined cannot tell a coordinate of 0 from a
		/// missing one.
		/// </summary>
		const int _UNDEFINED_VALUE = 0;

		/// <summary>
		/// These are internal token ids, not group codes; tag_tok maps a line's text to one of them
		/// through m_token_list. The names follow the text they stand for, so code "2" yields TWO,
		/// whose value is 1, and "1" yields ONE, whose value is 42. Some writers pass these
		/// constants as group codes where the value matches the code wanted, such as EXTMAX (10)
		/// for x.
		/// </summary>
		const int ZERO = 0;
		const int TWO = 1;
		const int SECTION = 2;
		const int ENDSEC = 3;
		const int E_O_F = 4;
		const int HEADER = 5;
		const int TABLES = 6;
		const int BLOCKS = 7;
		const int ENTITIES = 8;
		const int EXTMIN = 9;
		const int EXTMAX = 10;
		const int HEAD_VAR = 11;
		const int TEN = 12;
		const int TWENTY = 13;
		const int THIRTY = 14;
		const int ELEVEN = 15;
		const int TWENTY_ONE = 16;
		const int THIRTY_ONE = 17;
		const int LINE = 18;
		const int EIGHT = 19;
		const int SIXTY_TWO = 20;
		const int INSERT = 21;
		const int CIRCLE = 22;
		const int ARC = 23;
		const int FORTY = 24;
		const int FIFTY = 25;
		const int FIFTY_ONE = 26;
		const int LAYER = 27;
		const int TABLE = 28;
		const int ENDTAB = 29;
		const int SEVENTY = 30;
		const int SIX = 31;
		const int TWELVE = 32;
		const int THIRTEEN = 33;
		const int TWENTY_TWO = 34;
		const int TWENTY_THREE = 35;
		const int THIRTY_TWO = 36;
		const int THIRTY_THREE = 37;
		const int PLINE = 38;
		const int VERTEX = 39;
		const int SEQEND = 40;
		const int SIXTY_SIX = 41;
		const int ONE = 42;
		const int TEXT = 43;
		const int FORTY_ONE = 44;
		const int SEVENTY_TWO = 45;
		const int SOLID = 46;
		const int POINT = 47;
		const int FIVE = 48;
		const int HUNDRED = 49;
		const int BLOCK = 50;
		const int ENDBLK = 51;
		const int FORTY_TWO = 52;
		const int FORTY_THREE = 53;
		const int THREE = 54;
		const int LWPLINE = 55;
		const int LWP_THICKNESS = 56;
		const int LWP_VERT_COUNT = 57;
		const int DWGCODEPAGE = 58;
		const int SEVENTY_THREE = 59;
		const int FACE_3D = 60;
		const int UNRECOGNIZED_TAG = -1;

		/// <summary>
		/// Entity type ids; DXF_BASE.save_to_bin writes one as the first int of each binary record.
		/// </summary>
		public const int _LINE_ENTITY = 0;
		public const int _ARC_ENTITY = 1;
		public const int _CIRCLE_ENTITY = 2;
		public const int _FACE_3D_ENTITY = 3;
		public const int _TEXT_ENTITY = 4;
		public const int _SOLID_ENTITY = 5;
		public const int _POINT_ENTITY = 6;
		public const int _PLINE_ENTITY = 7;
		public const int _BLOCK_ENTITY = 8;
		public const int _INSERT_ENTITY = 9;
		public const int _UNDEFINED_ENTITY = -1;

		public const int IMPORT_DXF_FILE_WORLD = 1;
		public const int IMPORT_DXF_FILE_MODEL = 2;

		/// <summary>
		/// Keys are trimmed line texts. Group codes and keywords share one table, so whether "0" or
		/// "LINE" is read as a code or a value depends on where the caller is in the pair. Text
		/// that is not listed maps to UNRECOGNIZED_TAG through tag_tok. At the end of the file
		/// get_tag returns null, and TryGetValue with a null key throws ArgumentNullException,
		/// which parse_dxf catches.
		/// </summary>
		static Dictionary<string, int> m_token_list = new Dictionary<string, int>() {
			{"0", ZERO},
			{"2", TWO},
			{"10", TEN},
			{"20", TWENTY},
			{"30", THIRTY},
			{"11", ELEVEN},
			{"21", TWENTY_ONE},
			{"31", THIRTY_ONE},
			{"62", SIXTY_TWO},
			{"40",  FORTY},
			{"50", FIFTY},
			{"51", FIFTY_ONE},
			{"8", EIGHT},
			{"SECTION", SECTION}, {"ENDSEC", ENDSEC}, {"EOF", E_O_F},
			{"HEADER", HEADER}, {"TABLES", TABLES}, {"BLOCKS", BLOCKS}, {"ENTITIES", ENTITIES},
			{"$EXTMIN", EXTMIN}, {"$EXTMAX", EXTMAX}, {"9", HEAD_VAR},
			{ "LINE", LINE}, { "INSERT", INSERT}, {"CIRCLE", CIRCLE}, {"ARC",ARC}, { "TEXT",TEXT }, { "1",ONE },
			{ "LAYER", LAYER }, {"TABLE", TABLE }, {"ENDTAB", ENDTAB}, { "70", SEVENTY }, {"6", SIX},
			{"12", TWELVE}, {"13", THIRTEEN}, {"22", TWENTY_TWO}, {"23", TWENTY_THREE},
			{ "32", THIRTY_TWO }, { "33", THIRTY_THREE},
			{ "POLYLINE", PLINE }, { "VERTEX", VERTEX }, {"SEQEND", SEQEND}, {"66", SIXTY_SIX},
			{ "41", FORTY_ONE }, { "72", SEVENTY_TWO }, { "73",  SEVENTY_THREE },{ "SOLID", SOLID },
			{"POINT", POINT },{ "5", FIVE }, { "100", HUNDRED },
			{ "BLOCK", BLOCK },{ "ONE",ONE }, {"ENDBLK", ENDBLK},
			{ "42", FORTY_TWO }, { "43", FORTY_THREE }, { "3", THREE },
			{"LWPOLYLINE", LWPLINE }, { "39", LWP_THICKNESS }, { "90", LWP_VERT_COUNT },
			{"$DWGCODEPAGE", DWGCODEPAGE }, {"3DFACE", FACE_3D },
			{"",  UNRECOGNIZED_TAG}
		};

		/// <summary>
		/// True for every value except 0, and for NaN too, since NaN compares unequal to 0.
		/// </summary>
		public static bool IsDefined(double value)
		{
			return value != _UNDEFINED_VALUE;
		}

		/// <summary>
		/// Running minimum and maximum of x and y for the drawing extents.
		/// </summary>
		private void CHECK_MINX(double x)
		{
			m_minx = m_minx < x ? m_minx : x;
		}

		private void CHECK_MAXX(double x)
		{
			m_maxx = m_maxx > x ? m_maxx : x;
		}

		private void CHECK_MINY(double y)
		{
			m_miny = m_miny < y ? m_miny : y;
		}

		private void CHECK_MAXY(double y)
		{
			m_maxy = m_maxy > y ? m_maxy : y;
		}

		/// <summary>
		/// Applies each insert from the innermost outward along m_parent_insert. At each level the
		/// point moves by the insert point minus the block's base point, then each axis is scaled
		/// about the insert point, then x and y turn counterclockwise by m_angle degrees about it.
		/// z is scaled but not turned. Example with base (0,0), insert at (10,0), scales 2 and
		/// angle 90: (1,0) moves to (11,0), scales to (12,0) and turns to (10,2). A null insert
		/// leaves the point unchanged.
		/// </summary>
		private static void ShiftScaleRotate(ref double x, ref double y, ref double z, DXF_INSERT_BLOCK insert)
		{
			while (insert != null) {
				double angle = insert.m_angle / 180.0 * Math.PI;
				double cos_a = Math.Cos(-angle);
				double sin_a = Math.Sin(-angle);

				// Base_X, Base_Y and Base_Z look the block up in s_map_of_blocks, so the block
				// named by the insert must be stored there.
				x += insert.m_at_x - insert.Base_X;
				y += insert.m_at_y - insert.Base_Y;
				z += insert.m_at_z - insert.Base_Z;

				x = (x - insert.m_at_x) * insert.m_scale_x + insert.m_at_x;
				y = (y - insert.m_at_y) * insert.m_scale_y + insert.m_at_y;
				z = (z - insert.m_at_z) * insert.m_scale_z + insert.m_at_z;

				double dx = x - insert.m_at_x;
				double dy = y - insert.m_at_y;
				x = dx * cos_a + dy * sin_a + insert.m_at_x;
				y = -dx * sin_a + dy * cos_a + insert.m_at_y;

				insert = insert.m_parent_insert;
			}
		}

		/// <summary>
		/// Code 70 flags of the last vertex read by parse_vertex. Bit 16 decides whether a polyline
		/// with flag bit 4 emits a segment.
		/// </summary>
		private int m_vertex_flags;
		private string m_fname;
		private int m_coord_type;
		private Encoding m_forceEncoding;

		/// <summary>
		/// Only stores settings; Read does the parsing. get_double uses the en-GB culture so that a
		/// decimal point parses whatever the machine culture is.
		/// </summary>
		public DxfReader(string fname, Encoding forceEncoding = null, int coord_type = 1)
		{
			m_fname = fname; m_coord_type = coord_type;
			m_forceEncoding = forceEncoding;
			m_culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
		}

		private System.Globalization.CultureInfo m_culture;

		
		/// <summary>
		/// Rules that CalculateZ applies to an entity's height. The constructor sets ZFor2DEntities
		/// to 0 and UseCustomZ to false but leaves CustomZ null, so CustomZ must be set before
		/// UseCustomZ is made to return true.
		/// </summary>
		public class DxfZProvider
		{
			public DxfZProvider()
			{
				ZFor2DEntities = (x, y) => 0.0;

				UseCustomZ = () => false;
			}
			public Func<bool> UseCustomZ { get; set; }
			public Func<double,double,double> CustomZ { get; set; }
			public Func<double,double,double> ZFor2DEntities { get; set; }
		}

		/// <summary>
		/// State shared by every entity and table row: tag, layer, color, coordinate type and the Z
		/// rules. Subclasses implement Copy and ShiftScaleRotate, and extend save_to_DXF and
		/// save_to_bin by writing their own fields around the base call.
		/// </summary>
		public abstract class DXF_BASE
		{
			const int LAYER_NAME_LEN = 64;
			const int LINE_TYPE_LEN = 64;

			public DXF_BASE()
			{
				m_coord_type = 1;
				LayerName = ("0");
				DxfColor = 0;
				m_tag = _UNDEFINED_ENTITY;
			}

			public DxfZProvider ZProvider { get; set; }

			/// <summary>
			/// Precedence: with no provider, z is returned. When UseCustomZ is true, CustomZ(x, y)
			/// is returned even for 3D entities. Otherwise Is2D entities get ZFor2DEntities(x, y)
			/// and others keep z. With UseCustomZ false and Is2D true, a stored z of 7 is replaced
			/// by ZFor2DEntities, which gives 0 by default.
			/// </summary>
			protected double CalculateZ(double x, double y, double z)
			{
				if (ZProvider == null) return z;

				if (ZProvider.UseCustomZ())
					return ZProvider.CustomZ(x, y);

				if (Is2D)
				{
					return ZProvider.ZFor2DEntities(x, y);
				}
				else
					return z;
			}

			protected int m_coord_type;

			/// <summary>
			/// Marks entities without a height of their own; parse_lwpline sets it.
			/// </summary>
			public bool Is2D { get; set; }

			public abstract DXF_BASE Copy();

			/// <summary>
			/// The ZProvider reference is shared, not cloned, so a change to its delegates affects
			/// the source and every copy.
			/// </summary>
			public void CopyBaseFields(DXF_BASE from, DXF_BASE to)
			{
				to.m_coord_type = from.m_coord_type;
				to.LayerName = from.LayerName;
				to.DxfColor = from.DxfColor;
				to.m_tag = from.m_tag;
				to.ZProvider = from.ZProvider;
				to.Is2D = from.Is2D;
			}

			private int m_dxfColor;
			public int DxfColor
			{
				get
				{
					return m_dxfColor;
				}
				// Setting the index refreshes WinColor; setting WinColor directly leaves DxfColor
				// as it is.
				set
				{
					m_dxfColor = value;
					WinColor = GetWinColor(m_dxfColor);
				}
			}

			public Color WinColor { get; set; }

			/// <summary>
			/// Entity type id from the _..._ENTITY constants, written first in binary output.
			/// </summary>
			public int m_tag;
			private string m_layerName;
			public string LayerName
			{
				get
				{
					return m_layerName;
				}
				// Any character that is not a letter or digit becomes an underscore, so "Wall-1 A"
				// is stored as "Wall_1_A". A null value throws NullReferenceException in the loop.
				// set_entity_color compares these cleaned names, ignoring case.
				set
				{
					StringBuilder sb = new StringBuilder();

					foreach(var ch in value)
					{
						if(Char.IsLetterOrDigit(ch))
							sb.Append(ch);
						else
							sb.Append("_");
					}

					m_layerName = sb.ToString();
				}
			}

			
			public void Coord_Type(int _coord_type)
			{
				m_coord_type = _coord_type;
			}

			/// <summary>
			/// Copies the inputs unchanged; m_coord_type is not read.
			/// </summary>
			protected void Transform(double old_x, double old_y, double old_z, out double new_x, out double new_y, out double new_z)
			{
				new_x = old_x;
				new_y = old_y;

				new_z = old_z;
			}

			protected void Transform(double old_x, double old_y, double old_z, double old_angle, out double new_x, out double new_y, out double new_z, out double new_angle)
			{
				new_x = old_x;
				new_y = old_y;
				new_angle = old_angle;
				new_z = old_z;
			}

			public abstract DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert);

			/// <summary>
			/// Writes the layer (8) and color (62). Subclasses write their own "0" entity name
			/// before this call and their coordinates after it.
			/// </summary>
			public virtual void save_to_DXF(StreamWriter dxf)
			{
				write_to_DXF(dxf, 8, LayerName);
				write_to_DXF(dxf, 62, DxfColor);
			}

			/// <summary>
			/// Every binary record starts with the tag and color ints. Each subclass then appends
			/// its own fields in a fixed order, which any reader of the file must follow.
			/// </summary>
			public virtual void save_to_bin(BinWriter bin_file)
			{
				bin_file.Write(m_tag);
				bin_file.Write(DxfColor);
			}
		};

		//
		// HEADER SECTION OBJECTS
		//
		
		public class H_VAR
		{
			/// <summary>
			/// A header variable holding a point, such as $EXTMIN. The coordinate type is stored
			/// but not read by Transform.
			/// </summary>
			int m_coord_type;
			/// <summary>
			/// Set once any of codes 10, 20 or 30 is read under the variable; parse_entities copies
			/// the extents only then.
			/// </summary>
			public bool m_h_var_found;
			public double m_x;
			public double m_y;
			public double m_z;
			public string m_name;

			void Transform(double old_x, double old_y, double old_z, out double new_x, out double new_y, out double new_z)
			{
				new_x = old_x;
				new_y = old_y;

				new_z = old_z;
			}

			public H_VAR()
			{
				m_coord_type = 1;
				m_x = m_y = m_z = _UNDEFINED_VALUE;
				m_h_var_found = false;
			}

			public void Coord_Type(int _coord_type)
			{
				m_coord_type = _coord_type;
			}

			/// <summary>
			/// Writes code 9 with m_name, then the point under codes 10, 20 and 30.
			/// </summary>
			public void save_to_DXF(StreamWriter dxf)
			{
				double x1, y1, z1;

				Transform(m_x, m_y, m_z, out x1, out y1, out z1);
				write_to_DXF(dxf, 9, m_name);
				write_to_DXF(dxf, EXTMAX, x1);
				write_to_DXF(dxf, SIXTY_TWO, y1);
				write_to_DXF(dxf, SEVENTY, z1);
			}
		};

		/// <summary>
		/// Maps a $DWGCODEPAGE value to a Windows code page name: "ANSI_1251" gives "Windows-1251",
		/// and a value without "ANSI_" gives "Windows-1252".
		/// </summary>
		private class CodePageHVar
        {
			public CodePageHVar(string dxfCPName)
            {
				DxfCPName = dxfCPName;
            }

			private string DxfCPName { get; set; }

            public string WindowsCPName
            {
				get
                {
					if (DxfCPName.Contains("ANSI_"))
						return DxfCPName.Replace("ANSI_", "Windows-");
					return "Windows-1252";
                }
            }
        }

		//
		// ENTITY SECTION OBJECTS
		//
		
		public class DXF_INSERT_BLOCK : DXF_BASE
		{
			/// <summary>
			/// An INSERT: position, scales, angle and block name for one placement of a block. The
			/// constructor gives position 0, scales 1 and angle 0, so missing codes mean no change.
			/// When this insert sits inside a block, m_parent_insert links to the enclosing insert,
			/// and the static ShiftScaleRotate walks those links.
			/// </summary>
			public DXF_INSERT_BLOCK()
			{
				m_flags = 0;
				m_at_x = m_at_y = m_at_z = 0;
				m_scale_x = m_scale_y = m_scale_z = 1;
				m_angle = 0;
				m_parent_insert = null;
				m_tag = _INSERT_ENTITY;
			}

			public int m_flags;
			public double m_at_x;
			public double m_at_y;
			public double m_at_z;
			public double m_scale_x;
			public double m_scale_y;
			public double m_scale_z;
			public double m_angle;
			public string m_block_name;
			/// <summary>
			/// The outer insert in the chain; null for an insert in ENTITIES. Copy shares the same
			/// parent object.
			/// </summary>
			public DXF_INSERT_BLOCK m_parent_insert;

			public override DXF_BASE Copy()
			{
				DXF_INSERT_BLOCK x = new DXF_INSERT_BLOCK();
				CopyBaseFields(this, x);
				x.m_flags      = this.m_flags;
				x.m_at_x       = this.m_at_x;
				x.m_at_y       = this.m_at_y;
				x.m_at_z       = this.m_at_z;
				x.m_scale_x    = this.m_scale_x;
				x.m_scale_y    = this.m_scale_y;
				x.m_scale_z    = this.m_scale_z;
				x.m_angle      = this.m_angle;
				x.m_block_name = this.m_block_name;
				x.m_parent_insert = this.m_parent_insert;
				return x;
			}

			/// <summary>
			/// Does not move this insert. It only records the outer insert as parent, so expansion
			/// at write time applies the inner transform and then the outer one.
			/// </summary>
			public override DXF_BASE ShiftScaleRotate(DXF_INSERT_BLOCK insert)
			{
				DXF_INSERT_BLOCK x = this.Copy() as DXF_INSERT_BLOCK;
				x.m_parent_insert = insert;
				
				return x;
			}

			/// <summary>
			/// Each read looks the block up in s_map_of_blocks. A name that is not in the map
			/// throws KeyNotFoundException, and a null name throws ArgumentNullException.
			/// </summary>
			public double Base_X
			{
				get
				{
					return Get_Base_X();
				}
			}
            public double Base_Y
            {
                get
                {
                    return Get_Base_Y();
                }
            }
            public double Base_Z
            {
                get
                {
                    return Get_Base_Z();
                }
            }
            public override void save_to_DXF(StreamWriter dxf)
			{
			}

			private double Get_Base_X()
			{
				return DxfReader.s_map_of_blocks[m_block_name].m_x_base;
			}

            private double Get_Base_Y()
            {
                return DxfReader.s_map_of_blocks[m_block_name].m_y_base;
            }

            private double Get_Base_Z()
            {
                return DxfReader.s_map_of_blocks[m_block_name].m_z_base;
            }

            /// <summary>
            /// Expands the block at write time. A copy transformed for this insert is made, and its
            /// entities are written in place of the insert, which has no record of its own. A
            /// nested insert in the copy repeats this one level deeper.
            /// </summary>
            public override void save_to_bin(BinWriter bin_file)
			{
				var block = DxfReader.s_map_of_blocks[m_block_name];
				var copy_of_block = block.ShiftScaleRotate(this);
				copy_of_block.save_to_bin(bin_file);
				copy_of_block = null;
			}
		};

		/// <summary>
		/// Blocks by name. The map is static, so every DxfReader shares it; parse_dxf replaces it
		/// on each parse, and inserts still read it when saved.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DXF_BLOCK> s_map_of_blocks;

		/// <summary>
		/// Counts lightweight-polyline segments of zero plan length (Length2D exactly 0) that went
		/// into blocks.
		/// </summary>
		private int m_zeroLengthCountInBlocks;

		/// return 0 on error
		/// 
		private int parse_dxf(string fname, int coord_type = 1)
		{
			// Resets the extents, block map, layer list and header extents before reading. The
			// result is 0 if m_dxf_error was set or if any exception escaped, including one thrown
			// by an event handler.
			m_minx = +1e08;
			m_miny = +1e08;
			m_maxx = -1e08;
			m_maxy = -1e08;
			s_map_of_blocks = new Dictionary<string, DXF_BLOCK>();
			m_layer_list = new List<DXF_LAYER_ENTRY>();
			m_min_ext = new H_VAR();
			m_max_ext = new H_VAR();
			m_min_ext.m_h_var_found = false;
			m_max_ext.m_h_var_found = false;

			m_current_block = null;
			try {
				// Windows-1252 unless an encoding was forced in the constructor.
				using (StreamReader dxf = new StreamReader(fname, GetEncoding())) {
					string path = Environment.CurrentDirectory;
					bool done = false;
					m_dxf_line = 0;

					while (!done) {
						// At top level only a code 0 followed by SECTION or EOF matters; other
						// lines are read one at a time and dropped.
						switch (tag_tok(get_tag(dxf))) {
							case ZERO:
								switch (tag_tok(get_tag(dxf))) {
									case SECTION:    //File section
										parse_section(dxf, coord_type);
										break;
									case E_O_F:    //End
										done = true;
										break;
								}
								break;
						}
						if (m_dxf_error) done = true;
					}
				}

				return m_dxf_error ? 0 : 1;
			}
			catch {
				return 0;
			}
		}

		/// <summary>
		/// The result of parse_dxf is not checked, so OnCompleted is raised after a failed parse
		/// too.
		/// </summary>
		public void Read()
		{
			parse_dxf(m_fname, m_coord_type);
			OnCompleted?.Invoke(this, new EventArgs());
		}

		public void Run(DxfReaderObserver observer)
		{
			// The observer is detached when Read returns or throws.
			using (observer.Attach(this)) {
				Read();
			}
		}

		System.Text.Encoding GetEncoding()
        {
			if (m_forceEncoding == null)
				return System.Text.Encoding.GetEncoding("Windows-1252");

			return m_forceEncoding;
        }

		int tag_tok(string tag)
		{
			int token;

			if (m_token_list.TryGetValue(tag, out token))
				return token;
			else
				return UNRECOGNIZED_TAG;
		}

		/// <summary>
		/// Tries en-GB with NumberStyles.Any, then the current culture, and returns NaN when both
		/// fail. "12.5" gives 12.5 on any machine.
		/// </summary>
		private double get_double(string sValue)
		{
			double Value;

			if (double.TryParse(sValue, System.Globalization.NumberStyles.Any, m_culture, out Value))
			{
				return Value;
			}

			if (double.TryParse(sValue, out Value))
			{
				return Value;
			}

			return double.NaN;
		}

		/// <summary>
		/// Uses the current culture. Text that is not a plain integer, such as "7.0", gives
		/// int.MinValue.
		/// </summary>
		int get_int(string sValue)
		{
			int value;

			if (int.TryParse(sValue, out value))
			{
				return value;
			}
			else
			{
				return int.MinValue;
			}
		}
		/// <summary>
		/// One line of lookahead, filled by peek_tag and emptied by the next get_tag.
		/// </summary>
		string m_peek_buffer = null;

		/// <summary>
		/// Empty lines come back as "" and map to UNRECOGNIZED_TAG. Other lines are trimmed, so "
		/// 10" matches the key "10".
		/// </summary>
		string get_tag(StreamReader dxf)
		{
			string read_string;
			m_dxf_line++;

			// A peeked line is returned first, so peek_tag followed by get_tag reads the same line
			// only once.
			if (m_peek_buffer != null) {
				read_string = m_peek_buffer;
				m_peek_buffer = null;
			}
			else
			{
				read_string = dxf.ReadLine();
			}

			m_currentLine = read_string;

			if (read_string == null)
			{
				m_dxf_error = true;
			}

			if (!String.IsNullOrEmpty(read_string))
				read_string = read_string.Trim();

			return read_string;
		}

		/// <summary>
		/// Reads ahead without advancing m_dxf_line. Two peeks without a get_tag in between throw
		/// InvalidOperationException.
		/// </summary>
		string peek_tag(StreamReader dxf)
		{
			if (m_peek_buffer != null)
				throw new InvalidOperationException("peek_tag was called second time without calling get_tag first");

			m_peek_buffer = dxf.ReadLine();

			if (!String.IsNullOrEmpty(m_peek_buffer))
				m_peek_buffer = m_peek_buffer.Trim();
			return m_peek_buffer;
		}

		/// <summary>
		/// Called after the $EXTMIN name. It peeks so that the first code that is not 10, 20 or 30
		/// stays for parse_header. For "10","0.0","20","5.0","9" it stores x 0 and y 5, then stops
		/// at "9".
		/// </summary>
		void parse_extmin(StreamReader dxf)
		{
			bool done = false;

			while (!done) {
				switch (tag_tok(peek_tag(dxf))) {
					case TEN:
						get_tag(dxf);
						m_min_ext.m_x = get_double(get_tag(dxf));
						m_min_ext.m_h_var_found = true;
						break;
					case TWENTY:
						get_tag(dxf);
						m_min_ext.m_y = get_double(get_tag(dxf));
						m_min_ext.m_h_var_found = true;
						break;
					case THIRTY:
						get_tag(dxf);
						m_min_ext.m_z = get_double(get_tag(dxf));
						m_min_ext.m_h_var_found = true;
						break;

					default:
						done = true;
						break;
				}

				if (m_dxf_error) {
					done = true;
				}
			}
		}

		/// <summary>
		/// Same steps as parse_extmin, filling m_max_ext.
		/// </summary>
		void parse_extmax(StreamReader dxf)
		{
			bool done = false;

			while (!done) {
				switch (tag_tok(peek_tag(dxf))) {
					case TEN:
						get_tag(dxf);
						m_max_ext.m_x = get_double(get_tag(dxf));
						m_max_ext.m_h_var_found = true;
						break;
					case TWENTY:
						get_tag(dxf);
						m_max_ext.m_y = get_double(get_tag(dxf));
						m_max_ext.m_h_var_found = true;
						break;
					case THIRTY:
						get_tag(dxf);
						m_max_ext.m_z = get_double(get_tag(dxf));
						m_max_ext.m_h_var_found = true;
						break;

					default:
						done = true;
						break;
				}

				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Runs after the HEADER name until ENDSEC. Code 9 is followed by a variable name, and
		/// $EXTMIN, $EXTMAX and $DWGCODEPAGE are read. Any other variable is skipped as one code
		/// and value pair; if it has more pairs, the default branch skips one value line for each
		/// further code.
		/// </summary>
		void parse_header(StreamReader dxf, int _coord_type)
		{
			while (true) {
				switch (tag_tok(get_tag(dxf))) {
					case HEAD_VAR:
						switch (tag_tok(get_tag(dxf))) {
							case EXTMIN:
								parse_extmin(dxf);
								break;
							case EXTMAX:
								parse_extmax(dxf);
								break;
							case DWGCODEPAGE:
								parse_code_page(dxf);
								break;
							default:
								get_tag(dxf);
								get_tag(dxf);
								break;
						}
						break;

					// The 0 before ENDSEC is left alone; the next pass reads ENDSEC and returns.
					case ZERO:
						break;
					case ENDSEC:
						return;

					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) {
					return;
				}
			}
		}

		/// <summary>
		/// Expects code 3 with the code page name. Both branches end after one pass, so a different
		/// code is consumed and its value line is read by parse_header as the next code.
		/// </summary>
		void parse_code_page(StreamReader dxf)
		{
			bool done = false;

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case THREE:
						var codepage = get_tag(dxf);
						m_dxfCodePage = new CodePageHVar(codepage);
						done = true;
						break;

					default:
						done = true;
						break;
				}

				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Starts after the LAYER keyword and reads pairs until code 0, which adds the entry. The
		/// keyword after that 0 is left for parse_layers. Unlisted codes are read without their
		/// value, and the value line is then taken as the next code.
		/// </summary>
		void parse_layer(StreamReader dxf)
		{
			bool done = false;
			DXF_LAYER_ENTRY layer_entry = new DXF_LAYER_ENTRY();

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						done = true;
						m_layer_list.Add(layer_entry);
						break;

					case TWO:
						layer_entry.LayerName = get_tag(dxf);
						break;

					case SEVENTY:
						layer_entry.m_layer_flags = get_int(get_tag(dxf));
						break;

					case SIXTY_TWO:
						layer_entry.DxfColor = get_int(get_tag(dxf));
						break;

					case SIX:
						layer_entry.LineType = get_tag(dxf);
						break;
				}
				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Reads one LAYER table up to ENDTAB; the code 70 count is read and dropped.
		/// OnLayersParsed receives m_layer_list itself, which later tables keep adding to.
		/// </summary>
		void parse_layers(StreamReader dxf)
		{
			bool done = false;

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case SEVENTY:
						int _;
						_ = get_int(get_tag(dxf));
						break;

					case ZERO:
						break;

					case LAYER:
						parse_layer(dxf);
						break;

					case ENDTAB:
						done = true;
						break;

					case TABLE:
						break;
				}
				if (m_dxf_error) done = true;
			}
			
			OnLayersParsed?.Invoke(this, new DxfReaderCollectionEventArgs(m_layer_list));
		}

		/// <summary>
		/// Only a code 2 naming LAYER starts table parsing; other tables are passed over line by
		/// line until ENDSEC.
		/// </summary>
		void parse_tables(StreamReader dxf)
		{
			while (true) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						break;

					case TWO:
						switch (tag_tok(get_tag(dxf))) {
							case LAYER:
								parse_layers(dxf);
								break;
						}
						break;

					case ENDSEC:
						return;

					default:
						break;
				}
				if (m_dxf_error) return;
			}
		}

		/// <summary>
		/// Called after the BLOCK keyword. Header pairs fill the name (code 2 or 3, the later one
		/// wins), flags, layer and base point. The first code 0 starts the entity loop, which reads
		/// keywords directly because each entity parser consumes its trailing 0. At ENDBLK the
		/// block is stored under its name, replacing any earlier block of that name.
		/// m_current_block is then cleared, so later entities go to listeners.
		/// </summary>
		void parse_block(StreamReader dxf, int coord_type)
		{
			while (true) {
				if (m_current_block == null)
					m_current_block = new DXF_BLOCK();
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						while (true) {
							switch (tag_tok(get_tag(dxf))) {
								case LINE:
									parse_line(dxf, coord_type);
									break;

								case INSERT:
									parse_insert(dxf, coord_type);
									break;

								case CIRCLE:
									parse_circle(dxf, coord_type);
									break;

								case POINT:
									parse_point(dxf, coord_type);
									break;

								case SOLID:
									parse_solid(dxf, coord_type);
									break;

								case ARC:
									parse_arc(dxf, coord_type);
									break;

								case PLINE:
									parse_pline(dxf, coord_type);
									break;

								case LWPLINE:
									parse_lwpline(dxf, coord_type);
									break;

								case TEXT:
									parse_text(dxf, coord_type);
									break;

								case FACE_3D:
									parse_face_3D(dxf, coord_type);
									break;

								case ENDBLK:
									s_map_of_blocks[m_current_block.m_name] = m_current_block;
									m_current_block = null;
									return;
								default:
									// For an unknown entity, lines are read as code and value
									// pairs until a code reading 0, which is consumed.
									while (tag_tok(get_tag(dxf)) != ZERO && !m_dxf_error) {
										get_tag(dxf);
									}
									break;
							}
						}

					case FIVE:
						get_tag(dxf);
						break;
					case HUNDRED:
						get_tag(dxf);
						break;
					case TWO:    //Block name
					case THREE:
						m_current_block.m_name = get_tag(dxf);
						break;
					case SEVENTY: //flags
						try
						{
							// A flags value that int.Parse rejects becomes 0.
							m_current_block.m_flags = int.Parse(get_tag(dxf));
						}
						catch(Exception)
						{
							m_current_block.m_flags = 0;
						}
						break;
					case EIGHT:
						m_current_block.LayerName = get_tag(dxf);
						break;

					case TEN:
						try{ m_current_block.m_x_base = get_double(get_tag(dxf)); }
						catch{ m_current_block.m_x_base = 0; }
						break;

					case TWENTY:
						try{ m_current_block.m_y_base = get_double(get_tag(dxf)); }
						catch { m_current_block.m_y_base = 0; }
						break;

					case THIRTY:
						try{ m_current_block.m_z_base = get_double(get_tag(dxf)); }
						catch{ m_current_block.m_z_base = 0; }
						break;

					case ONE:
						get_tag(dxf);
						break;

					default:    //we done't recognize this tag in a block, just skip and read the whole block as is
						get_tag(dxf);
						break;
				}
				if (m_dxf_error) return;
			}
		}

		/// <summary>
		/// Finds each 0 BLOCK and hands it to parse_block. After ENDBLK, the block's remaining
		/// pairs are skipped here as code and value. Returns at ENDSEC.
		/// </summary>
		void parse_blocks(StreamReader dxf, int coord_type)
		{
			while (true) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						switch (tag_tok(get_tag(dxf))) {
							case BLOCK:
								parse_block(dxf, coord_type);
								break;

							case ENDSEC:
								return;
						}
						break;

					default:
						get_tag(dxf);
						break;
				}
				if (m_dxf_error) return;
			}
		}
		/// <summary>
		/// Skips a section that has no parser by reading lines until one reads ENDSEC.
		/// </summary>
		void parse_unknown_section(StreamReader dxf)
		{
			while (true) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						break;
					case ENDSEC:
						return;
				}

				if (m_dxf_error) return;
			}
		}

		/// <summary>
		/// Used when an entity had no code 62. It takes the color of the first layer whose cleaned
		/// name matches, ignoring case, or 0 if none does. An entity on "walls" with a layer
		/// "WALLS" of color 3 gets 3.
		/// </summary>
		void set_entity_color(DXF_BASE x)
		{
			foreach (DXF_LAYER_ENTRY entry in m_layer_list) {
				if (string.Compare(entry.LayerName, x.LayerName, true) == 0) {
					x.DxfColor = entry.DxfColor;
					return;
				}
			}
			x.DxfColor = 0;
		}

		/// <summary>
		/// Reads an INSERT until code 0. Inside a block it is stored as it is. At top level the
		/// named block is expanded now and the resulting DXF_BLOCK copy goes to OnEntityParsed.
		/// Code 8 is read and dropped, so the insert keeps layer "0", and missing scale codes keep
		/// 1.
		/// </summary>
		void parse_insert(StreamReader dxf, int _coord_type)
		{
			bool done = false;
			DXF_INSERT_BLOCK insert = new DXF_INSERT_BLOCK();

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						done = true;

						if (m_current_block != null) {
							m_current_block.m_entities.Add(insert);
						}
						else
						{
							// The block must already be in s_map_of_blocks; otherwise
							// KeyNotFoundException ends the parse through parse_dxf's catch.
							var entity = s_map_of_blocks[insert.m_block_name].ShiftScaleRotate(insert);
							OnEntityParsed(this, new DxfReaderEventArgs(entity));

						    insert = null;
						}

						break;

					case TWO:
						insert.m_block_name = get_tag(dxf);
						break;
					case EIGHT:
						get_tag(dxf);
						break;

					case TEN:
						try
						{
							insert.m_at_x = get_double(get_tag(dxf));
						}
						catch{ insert.m_at_x = 0; }
						break;

					case TWENTY:
						try
						{
							insert.m_at_y = get_double(get_tag(dxf));
						}
						catch{ insert.m_at_y = 0; }
						break;

					case THIRTY:
						try
						{
							insert.m_at_z = get_double(get_tag(dxf));
						}
						catch{ insert.m_at_z = 0; }
						break;

					case FORTY_ONE:
						try{ insert.m_scale_x = get_double(get_tag(dxf)); }
						catch{ insert.m_scale_x = 1; }
						break;
					case FORTY_TWO:
						try {insert.m_scale_y = get_double(get_tag(dxf));}
						catch { insert.m_scale_y = 1; }
						break;

					case FORTY_THREE:
						try {insert.m_scale_z = get_double(get_tag(dxf));}
						catch { insert.m_scale_z = 1; }
						break;

					case FIFTY:
						try {insert.m_angle = get_double(get_tag(dxf));}
						catch{ insert.m_angle = 0; }
						break;
					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Reads corner codes 10 to 33 until code 0. Codes 12, 22 and 32 set the third and fourth
		/// corners together, so a face listing only three corners repeats the third. Codes 13, 23
		/// and 33, read after them, overwrite the fourth corner. Codes with no case, such as 5, are
		/// read without their value line, which is then treated as a code.
		/// </summary>
		void parse_face_3D(StreamReader dxf, int coord_type)
		{
			bool done = false;
			DXF_FACE_3D face3d = new DXF_FACE_3D();
			face3d.Coord_Type(coord_type);
			bool wasColor = false;

			while (!done) {
				double tmpZ;
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						// Color comes from the layer only when no code 62 appeared.
						if (!wasColor) {
							set_entity_color(face3d);
						}
						if (m_current_block != null)
							m_current_block.m_entities.Add(face3d);
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(face3d));
						    face3d = null;
						}

						done = true;
						break;
					case EIGHT:
						face3d.LayerName = get_tag(dxf);
						break;
					case SIXTY_TWO:
						face3d.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;
					case TEN:
						face3d.m_x1 = get_double(get_tag(dxf));
						break;

					case ELEVEN:
						face3d.m_x2 = get_double(get_tag(dxf));
						break;

					case TWELVE:
						face3d.m_x4 = face3d.m_x3 = (tmpZ = get_double(get_tag(dxf)));
						break;

					case THIRTEEN:
						face3d.m_x4 = get_double(get_tag(dxf));
						break;

					case TWENTY:
						face3d.m_y1 = get_double(get_tag(dxf));
						break;

					case TWENTY_ONE:
						face3d.m_y2 = get_double(get_tag(dxf));
						break;

					case TWENTY_TWO:
						face3d.m_y4 = face3d.m_y3 = (tmpZ = get_double(get_tag(dxf)));
						break;

					case TWENTY_THREE:
						face3d.m_y4 = get_double(get_tag(dxf));
						break;

					case THIRTY:
						face3d.m_z1 = get_double(get_tag(dxf));
						break;

					case THIRTY_ONE:
						face3d.m_z2 = get_double(get_tag(dxf));
						break;

					case THIRTY_TWO:
						face3d.m_z4 = face3d.m_z3 = (tmpZ = get_double(get_tag(dxf)));
						break;

					case THIRTY_THREE:
						face3d.m_z4 = get_double(get_tag(dxf));
						break;

					case LINE:
						break;
					case INSERT:
						break;
					case CIRCLE:
						break;
					case ARC:
						break;
					case FORTY:
						break;
					case FIFTY:
						break;
					case FIFTY_ONE:
						break;
					case LAYER:
						break;
					case TABLE:
						break;
					case ENDTAB:
						break;
					case SEVENTY:
						break;
					case SIX:
						break;
				}

				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Reads a SOLID the same way parse_face_3D reads a face, including the third corner
		/// filling the fourth.
		/// </summary>
		void parse_solid(StreamReader dxf, int coord_type)
		{
			bool done = false;
			DXF_SOLID solid = new DXF_SOLID();
			solid.Coord_Type(coord_type);
			bool wasColor = false;

			while (!done) {
				double tmpZ;
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(solid);
						}
						if (m_current_block != null)
							m_current_block.m_entities.Add(solid);
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(solid));
						    solid = null;
						}

						done = true;
						break;
					case EIGHT:
						solid.LayerName = get_tag(dxf);
						break;
					case SIXTY_TWO:
						solid.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;
					case TEN:
						solid.m_x1 = get_double(get_tag(dxf));
						break;

					case ELEVEN:
						solid.m_x2 = get_double(get_tag(dxf));
						break;
					case TWELVE:
						solid.m_x4 = solid.m_x3 = (tmpZ = get_double(get_tag(dxf)));
						break;
					case THIRTEEN:
						solid.m_x4 = get_double(get_tag(dxf));
						break;

					case TWENTY:
						solid.m_y1 = get_double(get_tag(dxf));
						break;
					case TWENTY_ONE:
						solid.m_y2 = get_double(get_tag(dxf));
						break;
					case TWENTY_TWO:
						solid.m_y4 = solid.m_y3 = (tmpZ = get_double(get_tag(dxf)));
						break;
					case TWENTY_THREE:
						solid.m_y4 = get_double(get_tag(dxf));
						break;

					case THIRTY:
						solid.m_z1 = get_double(get_tag(dxf));
						break;
					case THIRTY_ONE:
						solid.m_z2 = get_double(get_tag(dxf));
						break;
					case THIRTY_TWO:
						solid.m_z4 = solid.m_z3 = (tmpZ = get_double(get_tag(dxf)));
						break;
					case THIRTY_THREE:
						solid.m_z4 = get_double(get_tag(dxf));
						break;

					case LINE:
						break;
					case INSERT:
						break;
					case CIRCLE:
						break;
					case ARC:
						break;
					case FORTY:
						break;
					case FIFTY:
						break;
					case FIFTY_ONE:
						break;
					case LAYER:
						break;
					case TABLE:
						break;
					case ENDTAB:
						break;
					case SEVENTY:
						break;
					case SIX:
						break;
				}

				if (m_dxf_error) done = true;
			}
		}

		/// <summary>
		/// Reads CIRCLE pairs until code 0 and hands the circle to the block or to listeners. The
		/// return value is always null, as in the other entity parsers below.
		/// </summary>
		DXF_BASE parse_circle(StreamReader dxf, int coord_type)
		{
			bool done = false;
			bool wasColor = false;
			DXF_CIRCLE circle = new DXF_CIRCLE();
			circle.Coord_Type(coord_type);

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(circle);
						}
						if (m_current_block != null)
							m_current_block.m_entities.Add(circle);
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(circle));
						    circle = null;
						}
						done = true;
						break;
					case EIGHT:
						circle.LayerName = get_tag(dxf);
						break;

					case TEN:
						circle.m_x = get_double(get_tag(dxf));
						break;

					case TWENTY:
						circle.m_y = get_double(get_tag(dxf));
						break;

					case THIRTY:
						circle.m_z = get_double(get_tag(dxf));
						break;

					case FORTY:
						circle.m_radius = get_double(get_tag(dxf));
						break;

					case SIXTY_TWO:
						circle.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					default:
						get_tag(dxf);
						break;
				}
				if (m_dxf_error) done = true;
			}

			return null;
		}

		/// <summary>
		/// Point fields x, y and z come from codes 10, 20 and 30; unlisted codes are skipped with
		/// their values.
		/// </summary>
		DXF_BASE parse_point(StreamReader dxf, int coord_type)
		{
			bool done = false;
			bool wasColor = false;
			DXF_POINT point = new DXF_POINT();
			point.Coord_Type(coord_type);

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(point);
						}

						if (m_current_block != null)
							m_current_block.m_entities.Add(point);
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(point));
							point = null;
						}
						done = true;
						break;

					case EIGHT:
						point.LayerName =  get_tag(dxf);
						break;
					case TEN:
						point.x = get_double(get_tag(dxf));
						break;

					case TWENTY:
						point.y = get_double(get_tag(dxf));
						break;

					case THIRTY:
						point.z = get_double(get_tag(dxf));
						break;

					case SIXTY_TWO:
						point.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					default:
						get_tag(dxf);
						break;
				}
				if (m_dxf_error) done = true;
			}

			return null;
		}

		/// <summary>
		/// Works like parse_circle and adds start and end angles in degrees from codes 50 and 51.
		/// Only this parser tests OnEntityParsed for null; the others need a handler attached.
		/// </summary>
		DXF_BASE parse_arc(StreamReader dxf, int coord_type)
		{
			bool done = false;
			DXF_ARC arc = new DXF_ARC();
			arc.Coord_Type(coord_type);
			bool wasColor = false;

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(arc);
						}
						if (m_current_block != null)
							m_current_block.m_entities.Add(arc);
						else
                        {
							OnEntityParsed?.Invoke(this, new DxfReaderEventArgs(arc));
							arc = null;
                        }

						done = true;
						break;

					case EIGHT:
						arc.LayerName = get_tag(dxf);
						break;

					case TEN:
						arc.m_x = get_double(get_tag(dxf));
						break;

					case TWENTY:
						arc.m_y = get_double(get_tag(dxf));
						break;

					case THIRTY:
						arc.m_z = get_double(get_tag(dxf));
						break;

					case FORTY:
						arc.m_radius = get_double(get_tag(dxf));
						break;

					case FIFTY:
						arc.m_sangle = get_double(get_tag(dxf));
						break;

					case FIFTY_ONE:
						arc.m_eangle = get_double(get_tag(dxf));
						break;
					case SIXTY_TWO:
						arc.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}
			return null;
		}

		/// <summary>
		/// Called after the VERTEX keyword. It reads x, y, z and the code 70 flags into
		/// m_vertex_flags, which is first reset to 0, until code 0. The keyword after that 0,
		/// VERTEX or SEQEND, is left for parse_pline.
		/// </summary>
		DXF_VERTEX parse_vertex(StreamReader dxf)
		{
			bool done = false;
			m_vertex_flags = 0;
			DXF_VERTEX vertex = new DXF_VERTEX();

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case TEN:
						vertex.m_x = get_double(get_tag(dxf));
						break;
					case TWENTY:
						vertex.m_y = get_double(get_tag(dxf));
						break;
					case THIRTY:
						vertex.m_z = get_double(get_tag(dxf));
						break;
					case ZERO:
						done = true;
						break;
					case SEVENTY:
						m_vertex_flags = get_int(get_tag(dxf));
						break;
					default:
						get_tag(dxf);
						break;
				}
				if (m_dxf_error) done = true;
			}
			return vertex;
		}

		/// <summary>
		/// The next segment of a polyline: a new line on the same layer, with the same coordinate
		/// type, as the one before.
		/// </summary>
		static DXF_LINE NextSegment(DXF_LINE previous, int coord_type)
		{
			DXF_LINE line = new DXF_LINE();
			line.LayerName = previous.LayerName;
			line.Coord_Type(coord_type);
			return line;
		}

		/// <summary>
		/// Turns a POLYLINE and its VERTEX entries into separate DXF_LINE segments; no polyline
		/// object is kept. Each vertex after the first gives a segment from itself back to the
		/// previous vertex. The segment goes to the block or to listeners and is replaced by a
		/// fresh line from NextSegment.
		/// </summary>
		DXF_BASE parse_pline(StreamReader dxf, int coord_type)
		{
			bool done = false;

			DXF_LINE _3dline = new DXF_LINE();
			_3dline.Coord_Type(coord_type);

			int vertex_count = 0;
			int pl_flag = 0;
			bool wasColor = false;

			DXF_VERTEX vertex = null;
			DXF_VERTEX first_vertex = null;
			DXF_VERTEX prev_vertex = null;

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						break;

					case SIXTY_TWO:
						_3dline.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					case FIVE:    //Handle=5
						string Handle = get_tag(dxf);
						break;
					case EIGHT:    //Layer=8
						_3dline.LayerName = get_tag(dxf);
						break;
					case SEVENTY:    //Flags=70
						pl_flag = get_int(get_tag(dxf));

						// Drops bit 128 so that the tests below see only the other bits: 137
						// becomes 9.
						if (pl_flag >= 128)
							pl_flag = pl_flag - 128;
						break;

					case VERTEX:
						//parse and save vertex
						vertex = parse_vertex(dxf);
						vertex_count++;
						if (vertex_count == 1) first_vertex = vertex.Copy() as DXF_VERTEX;

						//throw away first vertex, but need first vertex to close polyline
						if (vertex_count > 1) {
							_3dline.m_x1 = vertex.m_x;
							_3dline.m_y1 = vertex.m_y;
							_3dline.m_z1 = vertex.m_z;
							_3dline.m_x2 = prev_vertex.m_x;
							_3dline.m_y2 = prev_vertex.m_y;
							_3dline.m_z2 = prev_vertex.m_z;
							if (!wasColor) {
								set_entity_color(_3dline);
								wasColor = true;
							}

							// Segments are emitted when the flags are 0 or include Line3D (8) or
							// Closed (1). For example, 16 or 64 alone emit none, while 9 emits.
							// With bit 4 set, a vertex whose own flags have bit 16 adds no
							// segment.
							if (!(((PolylineFlags)pl_flag & PolylineFlags.Line3D) != PolylineFlags.Line3D && (PolylineFlags)pl_flag != PolylineFlags.Default) || ((PolylineFlags)pl_flag & PolylineFlags.Closed) == PolylineFlags.Closed)
							{
								if ((pl_flag & 4) == 4) {
									if ((m_vertex_flags & 16) == 0) {
										if (m_current_block != null) {
											m_current_block.m_entities.Add(_3dline);
											int dxfColor = _3dline.DxfColor;
											// A fresh line is needed because the old one now
											// belongs to a block or a listener; its layer,
											// coordinate type and color carry over.
											_3dline = NextSegment(_3dline, coord_type);
											_3dline.DxfColor = dxfColor;
										}
										else {
											OnEntityParsed(this, new DxfReaderEventArgs(_3dline));
											int dxfColor = _3dline.DxfColor;
											_3dline = NextSegment(_3dline, coord_type);
											_3dline.DxfColor = dxfColor;
										}
									}
								}
								else {
									if (m_current_block != null) {
										m_current_block.m_entities.Add(_3dline);
										int dxfColor = _3dline.DxfColor;
										_3dline = NextSegment(_3dline, coord_type);
										_3dline.DxfColor = dxfColor;
									}
									else {
										OnEntityParsed(this, new DxfReaderEventArgs(_3dline));
										int dxfColor = _3dline.DxfColor;
										_3dline = NextSegment(_3dline, coord_type);
										_3dline.DxfColor = dxfColor;
									}
								}
							}
						}
						prev_vertex = vertex.Copy() as DXF_VERTEX;
						break;

					// The SEQEND token (not group code 40) adds the closing segment
					// only for the flag values 1 or 9, then skips to the next "0".
					case SEQEND:    //CLOSED
						// When bit 1 is set, at least one vertex must have been read, since vertex
						// and first_vertex are used here.
						if ((pl_flag & 1) != 0) {
							_3dline.m_x1 = vertex.m_x;
							_3dline.m_y1 = vertex.m_y;
							_3dline.m_z1 = vertex.m_z;
							_3dline.m_x2 = first_vertex.m_x;
							_3dline.m_y2 = first_vertex.m_y;
							_3dline.m_z2 = first_vertex.m_z;

							if (pl_flag == 9 || pl_flag == 1) {
								if (m_current_block != null) {
									m_current_block.m_entities.Add(_3dline);
									int dxfColor = _3dline.DxfColor;
									_3dline = NextSegment(_3dline, coord_type);
									_3dline.DxfColor = dxfColor;
								}
								else {
									OnEntityParsed(this, new DxfReaderEventArgs(_3dline));
									int dxfColor = _3dline.DxfColor;
									_3dline = NextSegment(_3dline, coord_type);
									_3dline.DxfColor = dxfColor;
								}
							}
						}
						done = true;
						// Skips the SEQEND pairs up to and including the next code 0, leaving the
						// following keyword for the caller.
						while (tag_tok(get_tag(dxf)) != ZERO && !m_dxf_error) {
							get_tag(dxf);
						}

						break;

					// The SIXTY_SIX token (code 66): its value is skipped.
					case SIXTY_SIX:
						get_tag(dxf);
						break;

					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}

			if (_3dline != null) {
				_3dline = null;
			}

			return null;
		}

		/// <summary>
		/// Turns an LWPOLYLINE into DXF_LINE segments with z 0. Codes 10 and 20 are counted, and
		/// every second one completes a vertex, so they must alternate: 10 0, 20 0, 10 5, 20 0
		/// gives one segment from (5,0) back to (0,0). Flags 0 to 8, after bit 128 is dropped,
		/// allow segments. Other codes, such as 42 and 90, are skipped.
		/// </summary>
		DXF_BASE parse_lwpline(StreamReader dxf, int coord_type)
		{
			int coord_count = 0;
			bool done = false;
			// Only this first line is marked Is2D and given the layer and coordinate type. Lines
			// made after a segment is emitted start from new DXF_LINE() and receive only the
			// color.
			DXF_LINE line = new DXF_LINE() { Is2D = true };

			line.Coord_Type(coord_type);

			int num_vertex = 0;
			int pl_flag = 0;
			bool wasColor = false;

			DXF_VERTEX vertex = new DXF_VERTEX();
			DXF_VERTEX first_vertex = new DXF_VERTEX();
			DXF_VERTEX prev_vertex = new DXF_VERTEX();

			while (!done) {
				int tmp_tag = tag_tok(get_tag(dxf));
				switch (tmp_tag) {
					case ZERO:
						// At the closing code 0, a closed polyline gets a segment from the last
						// vertex to the first, but only when the flags are exactly 1. Only x and y
						// are set, so z stays at the new line's 0.
						if ((pl_flag & 1) == 1) {
							line.m_x1 = vertex.m_x;
							line.m_y1 = vertex.m_y;
							line.m_x2 = first_vertex.m_x;
							line.m_y2 = first_vertex.m_y;

							if (pl_flag >= 0 && pl_flag <= 1) {
								if (m_current_block != null) {
									m_current_block.m_entities.Add(line);
									// Segments of zero plan length inside blocks are counted but
									// still added.
									if(line.Length2D()==0)
										m_zeroLengthCountInBlocks++;
									int dxfColor = line.DxfColor;
									line = new DXF_LINE();
									line.DxfColor = dxfColor;
								}
								else {
									OnEntityParsed(this, new DxfReaderEventArgs(line));
									int dxfColor = line.DxfColor;
									line = new DXF_LINE();
									line.DxfColor = dxfColor;
								}
							}
						}
						done = true;
						break;
					case SIXTY_TWO:
						line.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;
					case EIGHT:
						line.LayerName = get_tag(dxf);
						break;
					case SEVENTY:
						pl_flag = get_int(get_tag(dxf));
						if (pl_flag >= 128)
							pl_flag = pl_flag - 128;
						break;
					case TEN:
					case TWENTY:
						if (tmp_tag == TEN)
							vertex.m_x = get_double(get_tag(dxf));
						else
							vertex.m_y = get_double(get_tag(dxf));
						vertex.m_z = 0.0;

						coord_count++;
						if (coord_count == 2) { //got both co-ords process them
							coord_count = 0;
							num_vertex++;
							if (num_vertex == 1) first_vertex = vertex.Copy() as DXF_VERTEX;
							if (num_vertex > 1) {
								line.m_x1 = vertex.m_x;
								line.m_y1 = vertex.m_y;
								line.m_z1 = vertex.m_z;
								line.m_x2 = prev_vertex.m_x;
								line.m_y2 = prev_vertex.m_y;
								line.m_z2 = prev_vertex.m_z;
								if (!wasColor) {
									set_entity_color(line);
									wasColor = true;
								}
								if (pl_flag >= 0 && pl_flag <= 8) {
									if ((pl_flag & 4) == 4) {
										if ((m_vertex_flags & 16) == 0) {
											if (m_current_block != null) {
												m_current_block.m_entities.Add(line);
												if (line.Length2D() == 0)
													m_zeroLengthCountInBlocks++;
												int dxfColor = line.DxfColor;
												line = new DXF_LINE();
												line.DxfColor = dxfColor;
											}
											else {
												OnEntityParsed(this, new DxfReaderEventArgs(line));
												int dxfColor = line.DxfColor;
												line = new DXF_LINE();
												line.DxfColor = dxfColor;
											}
										}
									}
									else {
										if (m_current_block != null) {
											m_current_block.m_entities.Add(line);
											if (line.Length2D() == 0)
												m_zeroLengthCountInBlocks++;
											int dxfColor = line.DxfColor;
											line = new DXF_LINE();
											line.DxfColor = dxfColor;
										}
										else {
											OnEntityParsed(this, new DxfReaderEventArgs(line));
											int dxfColor = line.DxfColor;
											line = new DXF_LINE();
											line.DxfColor = dxfColor;
										}
									}
								}
							}
							prev_vertex = vertex.Copy() as DXF_VERTEX;
						}
						break;
					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}

			if (line != null) {
				line = null;
			}
			return null;
		}

		/// <summary>
		/// Reads TEXT pairs until code 0: position, height (40), string (1), angle in degrees (50),
		/// width factor (41) and alignment (72, 73).
		/// </summary>
		DXF_BASE parse_text(StreamReader dxf, int coord_type)
		{
			bool done = false;
			bool wasColor = false;
			DXF_TEXT text = new DXF_TEXT();
			text.Coord_Type(coord_type);

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(text);
						}
						if (m_current_block != null)
							m_current_block.m_entities.Add(text);
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(text));
							text = null;
						}
						done = true;
						break;

					case EIGHT:
						text.LayerName = get_tag(dxf);
						break;

					case TEN:
						text.m_x = get_double(get_tag(dxf));
						break;

					case TWENTY:
						text.m_y = get_double(get_tag(dxf));
						break;

					case THIRTY:
						text.m_z = get_double(get_tag(dxf));
						break;

					case FORTY:
						text.m_text_height = get_double(get_tag(dxf));
						break;

					case ONE:
						text.Text = get_tag(dxf);
						break;

					case FIFTY:
						text.m_angle = get_double(get_tag(dxf));
						break;

					case FORTY_ONE:
						text.m_x_scale = get_double(get_tag(dxf));
						break;

					case SEVENTY_TWO:
						text.m_textHFlags =(DXF_TEXT.HFlags) get_int(get_tag(dxf));
						break;

					case SEVENTY_THREE:
						text.m_textVFlags = (DXF_TEXT.VFlags)get_int(get_tag(dxf));
						break;

					case SIXTY_TWO:
						text.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}
			return null;
		}

		/// <summary>
		/// Reads the LINE endpoints from codes 10, 20, 30 and 11, 21, 31 until code 0.
		/// </summary>
		DXF_BASE parse_line(StreamReader dxf, int coord_type)
		{
			bool done = false;
			bool wasColor = false;

			DXF_LINE line = new DXF_LINE();
			line.Coord_Type(coord_type);

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case ZERO:
						if (!wasColor) {
							set_entity_color(line);
						}
						if (m_current_block != null) {
							m_current_block.m_entities.Add(line);
						    line = null;
						}
						else {
							OnEntityParsed(this, new DxfReaderEventArgs(line));
							line = null;
						}
						done = true;
						break;
					case EIGHT:
						line.LayerName = get_tag(dxf);
						break;

					case TEN:
						line.m_x1 = get_double(get_tag(dxf));
						break;

					case TWENTY:
						line.m_y1 = get_double(get_tag(dxf));
						break;

					case THIRTY:
						line.m_z1 = get_double(get_tag(dxf));
						break;

					case ELEVEN:
						line.m_x2 = get_double(get_tag(dxf));
						break;

					case TWENTY_ONE:
						line.m_y2 = get_double(get_tag(dxf));
						break;

					case THIRTY_ONE:
						line.m_z2 = get_double(get_tag(dxf));
						break;

					case SIXTY_TWO:
						line.DxfColor = get_int(get_tag(dxf));
						wasColor = true;
						break;

					default:
						get_tag(dxf);
						break;
				}

				if (m_dxf_error) done = true;
			}
			return null;
		}

		/// <summary>
		/// Runs after the ENTITIES name until ENDSEC, sending each entity keyword to its parser.
		/// Each parser returns after consuming the next code 0, so the loop's next read is the
		/// following keyword.
		/// </summary>
		void parse_entities(StreamReader dxf, int coord_type)
		{
			while (true) {
				switch (tag_tok(get_tag(dxf))) {
					case LINE:
						parse_line(dxf, coord_type);
						break;
					case INSERT:
						parse_insert(dxf, coord_type);
						break;
					case CIRCLE:
						parse_circle(dxf, coord_type);
						break;
					case POINT:
						parse_point(dxf, coord_type);
						break;
					case SOLID:
						parse_solid(dxf, coord_type);
						break;
					case ARC:
						parse_arc(dxf, coord_type);
						break;
					case PLINE:
						parse_pline(dxf, coord_type);
						break;
					case LWPLINE:
						parse_lwpline(dxf, coord_type);
						break;
					case TEXT:
						parse_text(dxf, coord_type);
						break;
					case FACE_3D:
						parse_face_3D(dxf, coord_type);
						break;

					case ZERO:
						break;

					case ENDSEC:
						string tt = System.Environment.CurrentDirectory;

						// Header extents, when present, replace the running values.
						if (m_min_ext.m_h_var_found) {
							m_minx = m_min_ext.m_x;
							m_miny = m_min_ext.m_y;
							m_minz = m_min_ext.m_z;
						}
						if (m_max_ext.m_h_var_found) {
							m_maxx = m_max_ext.m_x;      //max coord of any entity in dxf file
							m_maxy = m_max_ext.m_y;
							m_maxz = m_max_ext.m_z;
						}
						double x1, y1, z1, x2, y2, z2;

						x1 = m_minx;
						y1 = m_miny;
						z1 = m_minz;

						x2 = m_maxx;
						y2 = m_maxy;
						z2 = m_maxz;

						// The static Transform copies the values, so the extents stay as they are.
						Transform(x1, y1, z1, out m_minx, out m_miny, out m_minz, coord_type);
						Transform(x2, y2, z2, out m_maxx, out m_maxy, out m_maxz, coord_type);

						return;

					default:
						// An entity type with no parser is skipped line by line up to the first
						// line reading 0, which is consumed.
						while (tag_tok(get_tag(dxf)) != ZERO && !m_dxf_error) {
							//ignore
						}
						break;
				}

				if (m_dxf_error) return;
			}
		}

		/// <summary>
		/// Called after SECTION. A code 2 naming HEADER, TABLES, BLOCKS or ENTITIES runs that
		/// parser. Any other name leaves done false, and the next line, which is not a 2, sends the
		/// rest of the section to parse_unknown_section.
		/// </summary>
		void parse_section(StreamReader dxf, int coord_type)
		{
			bool done = false;

			while (!done) {
				switch (tag_tok(get_tag(dxf))) {
					case TWO:
						switch (tag_tok(get_tag(dxf))) {
							case HEADER:
								parse_header(dxf, coord_type);
								done = true;
								break;
							case TABLES:
								parse_tables(dxf);
								done = true;
								break;

							case BLOCKS:
								parse_blocks(dxf, coord_type);
								done = true;
								break;

							case ENTITIES:
								parse_entities(dxf, coord_type);
								done = true;
								break;
						}

						break;

					default:
						parse_unknown_section(dxf);
						done = true;
						break;
				}

				if (m_dxf_error) done = true;
			}
		}
		
	}
}
