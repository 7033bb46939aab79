/*
 * Writes DXF text as pairs of group-code and value lines. Helpers open and close sections, tables
 * and the file end, and are meant to be nested in that order.
 */
using System.IO;

namespace Tools
{
	partial class DxfReader
	{
		/// <summary>
		/// The code is right-aligned in three characters. Codes up to 9 take a string, 10 to 59
		/// (SEVENTY_THREE) a boxed double and higher codes a boxed int; any other boxed type makes
		/// the cast throw InvalidCastException. Numbers are formatted with ToString(), and so with
		/// the current culture.
		/// </summary>
		static void write_to_DXF(StreamWriter dxf, int tag, object value)
		{
			dxf.WriteLine("{0,3:d}", tag);
			if (tag <= 9)
				dxf.WriteLine("{0}", (string)value);
			else if (tag <= SEVENTY_THREE)
				dxf.WriteLine("{0}", ((double)value).ToString());
			else
				dxf.WriteLine("{0}", ((int)value).ToString());
		}

		static void open_section(StreamWriter dxf, string section_name)
		{
			write_to_DXF(dxf, ZERO, "SECTION");
			write_to_DXF(dxf, 2, section_name);
		}

		void close_section(StreamWriter dxf)
		{
			write_to_DXF(dxf, ZERO, "ENDSEC");
		}
		void write_EOF(StreamWriter dxf)
		{
			write_to_DXF(dxf, ZERO, "EOF");
		}

		void open_header(StreamWriter dxf)
		{
			open_section(dxf, "HEADER");
		}

		void close_header(StreamWriter dxf)
		{
			close_section(dxf);
		}

		void open_entities(StreamWriter dxf)
		{
			open_section(dxf, "ENTITIES");
		}

		void close_entities(StreamWriter dxf)
		{
			close_section(dxf);
		}

		void open_tables(StreamWriter dxf)
		{
			open_section(dxf, "TABLES");
		}

		void close_tables(StreamWriter dxf)
		{
			close_section(dxf);
		}

		void open_table_entry(StreamWriter dxf, string name)
		{
			write_to_DXF(dxf, ZERO, "TABLE");
			write_to_DXF(dxf, 2, name);
		}

		/// <summary>
		/// The count under code 70 is written as given and is not checked against the entries that
		/// follow.
		/// </summary>
		void open_layers(StreamWriter dxf, int num_layers)
		{
			open_table_entry(dxf, "LAYER");
			write_to_DXF(dxf, 70, num_layers);
		}

		void close_table_entry(StreamWriter dxf)
		{
			write_to_DXF(dxf, ZERO, "ENDTAB");
		}

		void close_layers(StreamWriter dxf)
		{
			close_table_entry(dxf);
		}

	}
}
