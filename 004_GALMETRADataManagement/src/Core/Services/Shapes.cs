/*
 * Defines sixteen single-letter shape codes, A through P, and tells which of them are drawn with a
 * fill colour. It can also list every code in order, and Symbol uses these codes to choose and
 * draw markers.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
	public class Shapes
	{
		public const string Triangle = "A";
		public const string UpsideDownTriangle = "B";
		public const string Circle = "C";
		public const string Square = "D";
		public const string Diamond = "E";
		public const string Plus = "F";
		public const string Cross = "G";
		public const string Asterisk = "H";
		public const string LineStar = "I";
		public const string Star = "J";
		public const string FilledReticle = "K";
		public const string Target = "L";
		public const string Reticle = "M";
		public const string HalfBox = "N";
		public const string VerticleDiamond = "O";
		public const string HorizontalDiamond = "P";

		/// <summary>
		/// Returns true for the ten filled shapes. Line-only codes such as Plus, Cross, Asterisk,
		/// LineStar, Target and Reticle return false, as do unknown and null codes.
		/// </summary>
		public static bool HasFill(string shape)
		{
			switch (shape)
			{
				case Triangle:
				case UpsideDownTriangle:
				case Circle:
				case Square:
				case Diamond:
				case Star:
				case FilledReticle:
				case HalfBox:
				case VerticleDiamond:
				case HorizontalDiamond:
					return true;
				default:
					return false;
			}
		}

		public static List<string> GetAll()
		{
			var result = new List<string>();
			// Walks the character codes 'A' through 'P', so the list holds the same sixteen codes
			// as the constants, in the same order.
			for (int i = (int)'A'; i <= (int)'P'; i++)
			{
                result.Add(((char)i).ToString());
			}
			return result;
		}
	}
}
