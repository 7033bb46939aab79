/*
 * Exposes a kriging interpolation's parameters as typed properties over a store of string values,
 * annotated for display and editing in a property grid. Top-level properties read and write
 * entries of the inherited m_settings.Settings by key. The drift terms and the variogram models
 * are wrapped by nested classes, which are built on demand around a child TSettingsItem. Nothing
 * is cached, so every read parses the stored text and every write replaces it. Floats are
 * converted with the invariant culture, booleans are stored as True/False text, and enums as their
 * integer value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;

namespace GALMETRA.Interpolation.Settings
{
	/// <summary>
	/// Adds kriging parameters to InterpolatorSettings; the constructor only forwards the source
	/// TSettings to the base, and m_settings used below comes from that base class.
	/// </summary>
	internal class KrigingSettings : InterpolatorSettings
	{
		public KrigingSettings(TSettings sourceSettings)
			: base(sourceSettings)
		{
		}

		#region Trends
		/// <summary>
		/// Wraps the IDRIFT settings item and exposes each trend term as a yes/no flag held in a
		/// named child item. Reads parse the child's text with Convert.ToBoolean, so "True" or
		/// "false" both work, null reads as false and any other text throws FormatException. Writes
		/// store "True" or "False".
		/// </summary>
		public class DriftSettings
		{
			/// <summary>
			/// The item whose Items hold the nine drift flags; it is set once in the constructor
			/// and never replaced, so all edits go straight into the shared settings.
			/// </summary>
			TSettingsItem m_settings;

			public DriftSettings(TSettingsItem settings)
			{
				m_settings = settings;
			}

			/// <summary>
			/// The leading tabs group the display names: two for the linear terms, one for the
			/// cross terms and none for the quadratic terms, so a list sorted by character code
			/// shows them in that order.
			/// </summary>
			[DisplayName("\tXY"), Description("Cross quadratic drift XY"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool BilinearXY
			{
				get { return Convert.ToBoolean(m_settings.Items["Bilinear_XY"].Value); }
				set { m_settings.Items["Bilinear_XY"].Value = value.ToString(); }
			}

			/// <summary>
			/// Reads and writes the Bilinear_XZ item, the XZ cross term that sits between the XY
			/// and YZ terms.
			/// </summary>
			[DisplayName("\tXZ"), Description("Cross quadratic drift XZ"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool UseLogInterpolation
			{
				get { return Convert.ToBoolean(m_settings.Items["Bilinear_XZ"].Value); }
				set { m_settings.Items["Bilinear_XZ"].Value = value.ToString(); }
			}

			[DisplayName("\tYZ"), Description("Cross quadratic drift YZ"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool BilinearYZ
			{
				get { return Convert.ToBoolean(m_settings.Items["Bilinear_YZ"].Value); }
				set { m_settings.Items["Bilinear_YZ"].Value = value.ToString(); }
			}

			[DisplayName("\t\tX"), Description("Linear drift X"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool LinearX
			{
				get { return Convert.ToBoolean(m_settings.Items["Linear_X"].Value); }
				set { m_settings.Items["Linear_X"].Value = value.ToString(); }
			}

			[DisplayName("\t\tY"), Description("Linear drift Y"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool LinearY
			{
				get { return Convert.ToBoolean(m_settings.Items["Linear_Y"].Value); }
				set { m_settings.Items["Linear_Y"].Value = value.ToString(); }
			}

			[DisplayName("\t\tZ"), Description("Linear drift Z"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool LinearZ
			{
				get { return Convert.ToBoolean(m_settings.Items["Linear_Z"].Value); }
				set { m_settings.Items["Linear_Z"].Value = value.ToString(); }
			}

			[DisplayName("XQ"), Description("Quadratic drift X"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool QuadraticX
			{
				get { return Convert.ToBoolean(m_settings.Items["Quadratic_X"].Value); }
				set { m_settings.Items["Quadratic_X"].Value = value.ToString(); }
			}

			[DisplayName("YQ"), Description("Quadratic drift Y"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool QuadraticY
			{
				get { return Convert.ToBoolean(m_settings.Items["Quadratic_Y"].Value); }
				set { m_settings.Items["Quadratic_Y"].Value = value.ToString(); }
			}

			[DisplayName("ZQ"), Description("Quadratic drift Z"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool QuadraticZ
			{
				get { return Convert.ToBoolean(m_settings.Items["Quadratic_Z"].Value); }
				set { m_settings.Items["Quadratic_Z"].Value = value.ToString(); }
			}

			/// <summary>
			/// An empty string leaves the collapsed Drift row without summary text, because the
			/// expandable converter displays the object through ToString.
			/// </summary>
			public override string ToString()
			{
				return String.Empty;
			}
		}
		#endregion

		#region Variograms
		/// <summary>
		/// Wraps the Variogram_Model item, whose children Variogram1 to Variogram5 are exposed as
		/// the expandable models M1 to M5.
		/// </summary>
		public class VariogramCollection
		{
			TSettingsItem m_settings;

			public VariogramCollection(TSettingsItem settingsItem)
			{
				m_settings = settingsItem;
			}

			[DisplayName("M1"), Description("Variogram model 1"), TypeConverter(typeof(ExpandableObjectConverter))]
			public VariogramSettings M1
			{
				// Each read builds a fresh VariogramSettings over the same child item, so edits
				// made through any instance land in the shared item and no instance holds stale
				// values.
				get { return new VariogramSettings(m_settings.Items["Variogram1"]); }
			}

			[DisplayName("M2"), Description("Variogram model 2"), TypeConverter(typeof(ExpandableObjectConverter))]
			public VariogramSettings M2
			{
				get { return new VariogramSettings(m_settings.Items["Variogram2"]); }
			}

			[DisplayName("M3"), Description("Variogram model 3"), TypeConverter(typeof(ExpandableObjectConverter))]
			public VariogramSettings M3
			{
				get { return new VariogramSettings(m_settings.Items["Variogram3"]); }
			}

			[DisplayName("M4"), Description("Variogram model 4"), TypeConverter(typeof(ExpandableObjectConverter))]
			public VariogramSettings M4
			{
				get { return new VariogramSettings(m_settings.Items["Variogram4"]); }
			}

			[DisplayName("M5"), Description("Variogram model 5"), TypeConverter(typeof(ExpandableObjectConverter))]
			public VariogramSettings M5
			{
				get { return new VariogramSettings(m_settings.Items["Variogram5"]); }
			}

			/// <summary>
			/// Lists the models whose Use flag is true, in order from M1 to M5. With M1 and M3
			/// enabled it returns "[M1,M3]", and with none enabled it returns "None". Each check
			/// goes through a getter, so one call creates five wrappers.
			/// </summary>
			public override string ToString()
			{
				List<string> enabled = new List<string>();

				if (M1.Use)
					enabled.Add("M1");
				if (M2.Use)
					enabled.Add("M2");
				if (M3.Use)
					enabled.Add("M3");
				if (M4.Use)
					enabled.Add("M4");
				if (M5.Use)
					enabled.Add("M5");

				if (enabled.Count == 0)
					return "None";
				else
					return "[" + String.Join(",", enabled) + "]";
			}
		}

		/// <summary>
		/// One variogram structure: the enable flag is the item's own Value, while the ranges,
		/// anisotropy angles, coefficient and model type are its child items.
		/// </summary>
		public class VariogramSettings
		{
			/// <summary>
			/// Numbered from 1 to match the integer stored under IT. For example, a stored "3"
			/// reads as Gaussian, and writing Power stores "4".
			/// </summary>
			public enum SemivariogramModelType
			{
				Spherical = 1,
				Exponential = 2,
				Gaussian = 3,
				Power = 4,
				HoleEffect = 5
			}

			TSettingsItem m_settings;

			public VariogramSettings(TSettingsItem settingsItem)
			{
				m_settings = settingsItem;
			}

			/// <summary>
			/// Use reads the item's own Value rather than a child, so the item serves both as flag
			/// and as container. The description text is the same for all five models.
			/// </summary>
			[DisplayName("\tUse"), Description("Enable variogram model 1"), TypeConverter(typeof(YesNoTypeConverter))]
			public bool Use
			{
				get { return Convert.ToBoolean(m_settings.Value); }
				set { m_settings.Value = value.ToString(); }
			}

			/// <summary>
			/// The invariant culture keeps the stored text independent of locale: 1.5 is written as
			/// "1.5" even where the current culture uses a comma as decimal separator.
			/// </summary>
			[DisplayName("Min horizontal range"), Description("Min horizontal range")]
			public float MinHorizontalRange
			{
				get { return Convert.ToSingle(m_settings.Items["AA_HMIN"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["AA_HMIN"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Max horizontal range"), Description("Max horizontal range")]
			public float MaxHorizontalRange
			{
				get { return Convert.ToSingle(m_settings.Items["AA_HMAX"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["AA_HMAX"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Vertical range"), Description("Vertical range")]
			public float VerticalRange
			{
				get { return Convert.ToSingle(m_settings.Items["AA_VERT"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["AA_VERT"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Angle 1"), Description("Geometric anisotropy angle 1")]
			public float ANG1
			{
				get { return Convert.ToSingle(m_settings.Items["ANG1"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["ANG1"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Angle 2"), Description("Geometric anisotropy angle 2")]
			public float ANG2
			{
				get { return Convert.ToSingle(m_settings.Items["ANG2"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["ANG2"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Angle 3"), Description("Geometric anisotropy angle 3")]
			public float ANG3
			{
				get { return Convert.ToSingle(m_settings.Items["ANG3"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["ANG3"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Coefficient"), Description("The c parameter")]
			public float CC
			{
				get { return Convert.ToSingle(m_settings.Items["CC"].Value, CultureInfo.InvariantCulture); }
				set { m_settings.Items["CC"].Value = value.ToString(CultureInfo.InvariantCulture); }
			}

			[DisplayName("Semivariogram model"), Description("Semivariogram model"), TypeConverter(typeof(SemivariogramModelTypeConverter))]
			public SemivariogramModelType SemivariogramModel
			{
				// The integer is cast with no range check, so a stored value outside 1 to 5 yields
				// an unnamed enum value rather than an error; non-numeric text throws
				// FormatException.
				get { return (SemivariogramModelType)Convert.ToInt32(m_settings.Items["IT"].Value); }
				set { m_settings.Items["IT"].Value = ((int)value).ToString(); }
			}

			public override string ToString()
			{
				return String.Empty;
			}

			/// <summary>
			/// Supplies the grid label for each of the five model types. The Power label states
			/// that it is not allowed with simple kriging, but the setter does not enforce this.
			/// </summary>
			class SemivariogramModelTypeConverter : LocalizedEnumListTypeConverter<SemivariogramModelType>
			{
				public override Dictionary<SemivariogramModelType, string> InitializeValues()
				{
					return new Dictionary<SemivariogramModelType, string>
						{
							{ SemivariogramModelType.Spherical, "Spherical" },
							{ SemivariogramModelType.Exponential, "Exponential" },
							{ SemivariogramModelType.Gaussian, "Gaussian" },
							{ SemivariogramModelType.Power, "Power (not allowed with Simple Kriging)" },
							{ SemivariogramModelType.HoleEffect, "Hole effect" }
						};
				}
			}
		}
		#endregion

		#region Search region
		/// <summary>
		/// Search and trimming parameters are stored directly in the top-level Settings under their
		/// keys. Floats use the invariant culture, while integers go through Convert.ToInt32 and
		/// ToString with their defaults.
		/// </summary>
		[Category("Advanced settings"), DisplayName("Min Trimming Limit")]
		public float MinTrimmingLimit
		{
			get { return Convert.ToSingle(m_settings.Settings["TMIN"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["TMIN"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Max Trimming Limit")]
		public float MaxTrimmingLimit
		{
			get { return Convert.ToSingle(m_settings.Settings["TMAX"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["TMAX"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Points Per Block Along X")]
		public int BlockSizeX
		{
			get { return Convert.ToInt32(m_settings.Settings["NXDIS"].Value); }
			set { m_settings.Settings["NXDIS"].Value = value.ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Points Per Block Along Y")]
		public int BlockSizeY
		{
			get { return Convert.ToInt32(m_settings.Settings["NYDIS"].Value); }
			set { m_settings.Settings["NYDIS"].Value = value.ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Points Per Block Along Z")]
		public int BlockSizeZ
		{
			get { return Convert.ToInt32(m_settings.Settings["NZDIS"].Value); }
			set { m_settings.Settings["NZDIS"].Value = value.ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Min Points for Block Kriging")]
		public int MinPointsForBlockKriging
		{
			get { return Convert.ToInt32(m_settings.Settings["NDMIN"].Value); }
			set { m_settings.Settings["NDMIN"].Value = value.ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Max Points for Block Kriging")]
		public int MaxPointsForBlockKriging
		{
			get { return Convert.ToInt32(m_settings.Settings["NDMAX"].Value); }
			set { m_settings.Settings["NDMAX"].Value = value.ToString(); }
		}

		/// <summary>
		/// The display name marks 0 as not used; the property itself stores any integer unchanged,
		/// negatives included.
		/// </summary>
		[Category("Advanced settings"), DisplayName("Max per octant (0 not used)")]
		public int MaxPerOctant
		{
			get { return Convert.ToInt32(m_settings.Settings["NOCT"].Value); }
			set { m_settings.Settings["NOCT"].Value = value.ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Min radius")]
		public float MinRadius
		{
			get { return Convert.ToSingle(m_settings.Settings["Min_Radius"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["Min_Radius"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Max radius")]
		public float MaxRadius
		{
			get { return Convert.ToSingle(m_settings.Settings["Max_Radius"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["Max_Radius"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Vertical radius")]
		public float VerticalRadius
		{
			get { return Convert.ToSingle(m_settings.Settings["Vert_Radius"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["Vert_Radius"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// These angles are stored under SANG1 to SANG3, separate from the per-variogram ANG1 to
		/// ANG3 keys.
		/// </summary>
		[Category("Advanced settings"), DisplayName("Angle 1")]
		public float Angle1
		{
			get { return Convert.ToSingle(m_settings.Settings["SANG1"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["SANG1"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Angle 2")]
		public float Angle2
		{
			get { return Convert.ToSingle(m_settings.Settings["SANG2"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["SANG2"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Angle 3")]
		public float Angle3
		{
			get { return Convert.ToSingle(m_settings.Settings["SANG3"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["SANG3"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		#endregion

		#region A
		/// <summary>
		/// The members have implicit values starting at 0, matching the integer under IKRIGE: 0 is
		/// stationary, 1 ordinary, 2 nonstationary and 3 external drift. Inserting or reordering
		/// members would change how stored values are read.
		/// </summary>
		public enum KrigingMethod
		{
			Stationary,         // Stationary simple kriging with SK mean
			Ordinary,           // Ordinary kriging
			Nonstationary,      // Nonstationary simple kriging with means from external file
			ExternalDrift       // Kriging with an external drift
		}

		[Category("Advanced settings"), DisplayName("Kriging type"), TypeConverter(typeof(KrigingMethodTypeConverter))]
		public KrigingMethod KrigingType
		{
			// The cast has no range check, just as for the variogram model type, so an integer
			// outside 0 to 3 passes through unnamed.
			get { return (KrigingMethod)Convert.ToInt32(m_settings.Settings["IKRIGE"].Value); }
			set { m_settings.Settings["IKRIGE"].Value = ((int)value).ToString(); }
		}

		[Category("Advanced settings"), DisplayName("SK mean")]
		public float SKMean
		{
			get { return Convert.ToSingle(m_settings.Settings["SKMEAN"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["SKMEAN"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Drift"), Description("Trend model drift terms"), TypeConverter(typeof(ExpandableObjectConverter))]
		public DriftSettings Drift
		{
			// Builds a new DriftSettings around the IDRIFT item on each read. There is no setter
			// because edits go through the wrapper's own properties.
			get { return new DriftSettings(m_settings.Settings["IDRIFT"]); }
		}

		/// <summary>
		/// Variable is 0 and Trend is 1, the integer stored under ITREND.
		/// </summary>
		public enum EstimateMethod
		{
			Variable,
			Trend
		}

		[Category("Advanced settings"), DisplayName("Estimate variable/trend"), TypeConverter(typeof(EstimateMethodTypeConverter))]
		public EstimateMethod VariableTrendEstimate
		{
			get { return (EstimateMethod)Convert.ToInt32(m_settings.Settings["ITREND"].Value); }
			set { m_settings.Settings["ITREND"].Value = ((int)value).ToString(); }
		}

		[Category("Advanced settings"), DisplayName("Nugget constant"), Description("Nugget constant")]
		public float NuggetConstant
		{
			get { return Convert.ToSingle(m_settings.Settings["C0"].Value, CultureInfo.InvariantCulture); }
			set { m_settings.Settings["C0"].Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		[Category("Advanced settings"), DisplayName("Variograms"), TypeConverter(typeof(ExpandableObjectConverter))]
		public VariogramCollection Variograms
		{
			// Like Drift, this is rebuilt on every read over the Variogram_Model item and is
			// changed only through the models it exposes.
			get { return new VariogramCollection(m_settings.Settings["Variogram_Model"]); }
		}
		#endregion

		/// <summary>
		/// Gives each of the four KrigingMethod members its grid label.
		/// </summary>
		private class KrigingMethodTypeConverter : LocalizedEnumListTypeConverter<KrigingMethod>
		{
			public override Dictionary<KrigingMethod, string> InitializeValues()
			{
				return new Dictionary<KrigingMethod, string>
				{
					{ KrigingMethod.Stationary, "Stationary simple kriging with SK mean" },
					{ KrigingMethod.Ordinary, "Ordinary kriging" },
					{ KrigingMethod.Nonstationary, "Nonstationary simple kriging with means from external file" },
					{ KrigingMethod.ExternalDrift, "Kriging with an external drift" },
				};
			}
		}

		private class EstimateMethodTypeConverter : LocalizedEnumListTypeConverter<EstimateMethod>
		{
			public override Dictionary<EstimateMethod, string> InitializeValues()
			{
				return new Dictionary<EstimateMethod, string>
				{
					{ EstimateMethod.Variable, "Estimate variable" },
					{ EstimateMethod.Trend, "Estimate trend" }
				};
			}
		}
	}
}
