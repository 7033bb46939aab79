/*
 * Loads a three-dimensional grid from a text file whose first line is the keyword DSAA into a
 * [layer, column, row] array of doubles. Read checks that keyword, then ReadSurferGSAsciiGrid
 * reads three counts, six bounds and every cell value in turn through small tokenizers that skip
 * non-number characters.
 */
using System;
using System.IO;
using System.Globalization;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
	internal class Surfer3DReader
	{
		private Surfer3DReader()
		{		
		}

		// Represents an undefined elevation
		const double m_nonElevation = Double.NaN;

		// Get grids depending of file format...
		public static double[, ,] Read(string fileName)
		{
			string fileFormat = string.Empty;
			try
			{

				using (StreamReader readerHeader = new StreamReader(fileName))
				{
					string line = readerHeader.ReadLine();
					// Only spaces are trimmed, so the keyword must otherwise equal DSAA exactly,
					// case included.
					fileFormat = line.Trim(new char[] { ' ' });
				}

				if (fileFormat == "DSAA")
					return ReadSurferGSAsciiGrid(fileName);
				else
					throw new NotImplementedException("ASCII DSAA files supported only.");
			}
			catch (System.Exception exc)
			{
				throw exc;
			}
		}

		static double[, ,] ReadSurferGSAsciiGrid(string fileName)
		{
			using (TextReader reader = new StreamReader(fileName))
			{
				// Skip format keyword line
				reader.ReadLine();

				// Read dimentions and coordinates
				int cols = ReadInt(reader);
				int rows = ReadInt(reader);
				int layers = ReadInt(reader);
				// The six bounds are read only to move past them; none of them shapes the returned
				// array.
				double layer_min = ReadDouble(reader);
				double layer_max = ReadDouble(reader);
				double ymin = ReadDouble(reader);
				double ymax = ReadDouble(reader);
				double zmin = ReadDouble(reader);
				double zmax = ReadDouble(reader);
                double x_min = ReadDouble(reader);
				double x_max = ReadDouble(reader);

				// The arrays below need to be allocated after the header information has been read
				double[,,] lists = new double[layers,cols,rows];
				// Values fill [layer, column, row] with the row index changing fastest: with 2
				// columns and 3 rows, the first values go to [0,0,0], [0,0,1], [0,0,2], then
				// [0,1,0].
				for (int k = 0; k < layers; k++)
				{
					for (int i = 0; i < cols; i++)
					{
						for (int j = 0; j < rows; j++)
						{
							double val = ReadDouble(reader);
							// -999.0 is treated as no data and stored as 0.0, so such cells cannot
							// be told apart from real zeros.
							if (val == -999.0)
							{
								val = 0.0;
							}

							lists[k,i, j] = val;
						}
					}
				}
				return lists;
			}
		}

		/// <summary>
		/// Peek returns -1 at end of stream, so scanning past the last number ends with
		/// EndOfStreamException instead of looping forever.
		/// </summary>
		static private bool IsDouble(int v)
		{
			if (v == -1) throw new System.IO.EndOfStreamException();
			return ('0' <= v && v <= '9') || (v == '-') || (v == '+') || (v == ',') || (v == '.') || (v == 'E') || (v == 'e');
		}

		static private bool IsInt(int v)
		{
			if (v == -1) throw new System.IO.EndOfStreamException();
			return ('0' <= v && v <= '9');
		}

		static private bool IsWhite(int v)
		{
			return (v == 10) || (v == 13) || (v == 9) || (v == 0) || (v == -1);
		}

		// Is the next char is EOF
		static private bool Eof(TextReader r)
		{

			while (IsWhite(r.Peek()))
			{
				if (r.Read() == -1)
					return true;
			}
			return false;
		}

		static private int ReadInt(TextReader r)
		{
			int val;
			string str = "";
			// Every non-digit is skipped, a minus sign included, so the result is never negative;
			// parsing fails only when the digits overflow int.
			while (!IsInt(r.Peek()))
				r.Read();
			while (IsInt(r.Peek()))
				str += ((char)r.Read()).ToString();
			if (int.TryParse(str, out val))
				return val;
			else
				throw new System.Exception("Invalid number");
		}

		static private double ReadDouble(TextReader r)
		{
			double val;
			string str = "";
			while (!IsDouble(r.Peek()))
				r.Read();
			while (IsDouble(r.Peek()))
				str += ((char)r.Read()).ToString();
			// The first try uses the current culture; if it fails, a token whose separator is not
			// its first character is retried with '.' and ',' swapped, e.g. "1,5" becomes "1.5"
			// under a dot-decimal culture.
			if (double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture, out val))
				return val;
			if (str.IndexOf('.') > 0)
			{
				str = str.Replace('.', ',');
				if (double.TryParse(str, out val))
					return val;
			}
			if (str.IndexOf(',') > 0)
			{
				str = str.Replace(',', '.');
				if (double.TryParse(str, out val))
					return val;
			}
			throw new System.Exception("Invalid number");
		}

		private double ReadDouble24(TextReader r)
		{
			double val;
			string str = "";
			while (!IsDouble(r.Peek()))
				r.Read();
			while (IsDouble(r.Peek()))
				str += ((char)r.Read()).ToString();
			if (str.IndexOf('d') > 0)
			{
				str = str.Replace('d', 'E');
			}
			if (str.IndexOf('D') > 0)
			{
				str = str.Replace('D', 'E');
			}
			if (double.TryParse(str, out val))
				return val;
			if (str.IndexOf('.') > 0)
			{
				str = str.Replace('.', ',');
				if (double.TryParse(str, out val))
					return val;
			}
			if (str.IndexOf(',') > 0)
			{
				str = str.Replace(',', '.');
				if (double.TryParse(str, out val))
					return val;
			}
			throw new System.Exception("Invalid number");
		}
	}
}
