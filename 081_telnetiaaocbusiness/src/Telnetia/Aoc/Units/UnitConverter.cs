using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace Telnetia.Aoc.Units
{
	/// <summary>
	/// Units of measure made of base categories (Mass, Volume, Length, Time), each raised to a
	/// power: a unit is stored as three whitespace-separated lists, its categories, their powers
	/// and the id of the unit used in each category (e.g. mg/L = "Mass Volume", "1 -1", "2 1").
	/// A category of units is known by its serialized categories; each known unit of it has a
	/// caption. Conversion coefficients multiply the base factors raised to their powers.
	/// </summary>
	public class UnitConverter
	{
		/// <summary>
		/// A unit: categories, powers and ids as stored, and a factor that multiplies it.
		/// </summary>
		public class TE_Units
		{
			private readonly string serializedCategories;
			private readonly string serializedPowers;
			private readonly string serializedIds;
			private readonly double factor;

			public TE_Units(string serializedCategories, string serializedPowers, string serializedIds)
				: this(serializedCategories, serializedPowers, serializedIds, 1.0)
			{
			}

			public TE_Units(string serializedCategories, string serializedPowers, string serializedIds, double factor)
			{
				this.serializedCategories = (serializedCategories ?? "").Trim();
				this.serializedPowers = (serializedPowers ?? "").Trim();
				this.serializedIds = (serializedIds ?? "").Trim();
				this.factor = factor;
			}

			public string SerializedCategories
			{
				get { return serializedCategories; }
			}

			public string SerializedPowers
			{
				get { return serializedPowers; }
			}

			public string SerializedIds
			{
				get { return serializedIds; }
			}

			public double Factor
			{
				get { return factor; }
			}

			/// <summary>
			/// The size of the unit in base units (kg, m3, m, s).
			/// </summary>
			internal double ToBase()
			{
				string[] categories = Split(serializedCategories);
				string[] powers = Split(serializedPowers);
				string[] ids = Split(serializedIds);
				if (categories.Length != powers.Length || categories.Length != ids.Length)
					throw new ArgumentException("The unit " + serializedCategories + " needs one power and one id per category.");

				double value = factor;
				for (int i = 0; i < categories.Length; i++)
				{
					double[] factors = (double[])baseFactors[categories[i]];
					if (factors == null)
						throw new ArgumentException("Unknown unit category " + categories[i] + ".");
					int id = int.Parse(ids[i], CultureInfo.InvariantCulture);
					if (id < 0 || id >= factors.Length)
						throw new ArgumentException("Unknown unit id " + id + " in category " + categories[i] + ".");
					value *= Math.Pow(factors[id], double.Parse(powers[i], CultureInfo.InvariantCulture));
				}
				return value;
			}
		}

		/// <summary>
		/// Base categories: the factor to the base unit of each unit id.
		/// </summary>
		private static readonly Hashtable baseFactors = new Hashtable();

		/// <summary>
		/// Known categories in order: serialized categories, powers, then caption/ids pairs.
		/// </summary>
		private static readonly ArrayList knownCategories = new ArrayList();

		static UnitConverter()
		{
			// ids:                                 0     1       2       3       4        5
			baseFactors["Mass"] = new double[] { 1.0, 1e-3, 1e-6, 1e-9, 1e-12, 0.45359237 };     // kg g mg ug ng lb
			baseFactors["Volume"] = new double[] { 1.0, 1e-3, 1e-6, 1e-9, 0.003785411784 };      // m3 L mL uL gal
			baseFactors["Length"] = new double[] { 1.0, 1e3, 1e-2, 1e-3, 0.3048, 0.0254 };       // m km cm mm ft in
			baseFactors["Time"] = new double[] { 1.0, 60.0, 3600.0, 86400.0 };                    // s min h d

			AddKnown("Mass", "1", "kg", "0", "g", "1", "mg", "2", "ug", "3", "ng", "4", "lb", "5");
			AddKnown("Volume", "1", "m3", "0", "L", "1", "mL", "2", "uL", "3", "gal", "4");
			AddKnown("Length", "1", "m", "0", "km", "1", "cm", "2", "mm", "3", "ft", "4", "in", "5");
			AddKnown("Time", "1", "s", "0", "min", "1", "h", "2", "d", "3");
			AddKnown("Mass Volume", "1 -1", "kg/m3", "0 0", "g/L", "1 1", "mg/L", "2 1", "ug/L", "3 1", "ng/L", "4 1", "mg/mL", "2 2");
			AddKnown("Length Time", "1 -1", "m/s", "0 0", "m/d", "0 3", "ft/d", "4 3", "cm/s", "2 0");
			AddKnown("Volume Time", "1 -1", "m3/s", "0 0", "m3/d", "0 3", "L/s", "1 0", "L/min", "1 1", "gal/min", "4 1");
		}

		private static void AddKnown(string categories, string powers, params string[] captionsAndIds)
		{
			knownCategories.Add(new object[] { categories, powers, captionsAndIds });
		}

		private static string[] Split(string list)
		{
			return list.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		private static object[] FindCategory(string serializedCategories)
		{
			string key = string.Join(" ", Split(serializedCategories ?? ""));
			foreach (object[] category in knownCategories)
			{
				if (category[0].Equals(key))
					return category;
			}
			return null;
		}

		public UnitConverter()
		{
		}

		/// <summary>
		/// Adds the units of a list file, when there is one: lines of
		/// "categories;powers;caption;ids" (e.g. "Mass Volume;1 -1;mg/dL;2 ..."), added to the
		/// known categories. A missing file leaves the built-in units alone.
		/// </summary>
		public void Initialize(string path, string listName)
		{
			string file = Path.Combine(path ?? "", listName + ".txt");
			if (!File.Exists(file))
				return;

			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split(';');
				if (parts.Length != 4)
					continue;
				object[] category = FindCategory(parts[0]);
				if (category == null)
					AddKnown(string.Join(" ", Split(parts[0])), parts[1].Trim(), parts[2].Trim(), parts[3].Trim());
				else
				{
					ArrayList pairs = new ArrayList((string[])category[2]);
					pairs.Add(parts[2].Trim());
					pairs.Add(parts[3].Trim());
					category[2] = pairs.ToArray(typeof(string));
				}
			}
		}

		/// <summary>
		/// The serialized categories of the known categories.
		/// </summary>
		public IList GetCategories()
		{
			IList ret = new ArrayList();
			foreach (object[] category in knownCategories)
				ret.Add(category[0]);
			return ret;
		}

		/// <summary>
		/// The captions of the known units of a category, in table order or sorted.
		/// </summary>
		public IList GetCategoryUnitsCaptions(string serializedCategories, bool sorted)
		{
			ArrayList ret = new ArrayList();
			object[] category = FindCategory(serializedCategories);
			if (category == null)
				return ret;
			string[] pairs = (string[])category[2];
			for (int i = 0; i < pairs.Length; i += 2)
				ret.Add(pairs[i]);
			if (sorted)
				ret.Sort(StringComparer.Ordinal);
			return ret;
		}

		/// <summary>
		/// The known unit with that caption in that category, multiplied by factor.
		/// </summary>
		public static TE_Units CreateKnownUnitByCaption(string serializedCategories, string caption, double factor)
		{
			object[] category = FindCategory(serializedCategories);
			if (category == null)
				throw new ArgumentException("Unknown unit category " + serializedCategories + ".");
			string[] pairs = (string[])category[2];
			for (int i = 0; i < pairs.Length; i += 2)
			{
				if (pairs[i].Equals(caption))
					return new TE_Units((string)category[0], (string)category[1], pairs[i + 1], factor);
			}
			throw new ArgumentException("Unknown unit " + caption + " in category " + serializedCategories + ".");
		}

		/// <summary>
		/// The number that turns a value in units "from" into one in units "to". Both units must
		/// have the same categories and powers.
		/// </summary>
		public static double ConvertUnitsCoefficient(TE_Units from, TE_Units to)
		{
			if (!string.Join(" ", Split(from.SerializedCategories)).Equals(string.Join(" ", Split(to.SerializedCategories)))
				|| !SamePowers(from.SerializedPowers, to.SerializedPowers))
				throw new ArgumentException("Units of " + from.SerializedCategories + " cannot be converted to units of " + to.SerializedCategories + ".");
			return from.ToBase() / to.ToBase();
		}

		private static bool SamePowers(string a, string b)
		{
			string[] pa = Split(a), pb = Split(b);
			if (pa.Length != pb.Length)
				return false;
			for (int i = 0; i < pa.Length; i++)
			{
				if (double.Parse(pa[i], CultureInfo.InvariantCulture) != double.Parse(pb[i], CultureInfo.InvariantCulture))
					return false;
			}
			return true;
		}
	}
}
